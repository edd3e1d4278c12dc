using Syrofen.Domain.StormSewer.Domain.Physical;

namespace Syrofen.Calculations.Melrevik.GVF
{
	/// <summary>
	/// A gutter link as the gutter reader (GutterDataReader.LoadNonPrismaticGutters) hands it to the engine: the
	/// gutter's id, its start and stop nodes and its sections.
	/// </summary>
	public interface IGutterLink
	{
		int HmiID { get; }
		int StartNodeID { get; }
		int StopNodeID { get; }
		IGutterSection[] GutterSections { get; }
	}

	public class GutterLink : IGutterLink
	{
		public int HmiID { get; set; }
		public int StartNodeID { get; set; }
		public int StopNodeID { get; set; }
		public IGutterSection[] GutterSections { get; set; }
	}
}
