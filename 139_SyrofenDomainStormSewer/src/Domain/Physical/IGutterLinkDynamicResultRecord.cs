/*
 * Describes one gutter link's dynamic result: its end node IDs, per-section results, total length,
 * and depth, spread, flow and velocity on entry.
 */
namespace Syrofen.Domain.StormSewer.Domain.Physical
{
	public interface IGutterLinkDynamicResultRecord
	{
		int HmiID { get; set; }
		int StartNodeID { get; set; }
		int StopNodeID { get; set; }
		IGutterSectionDynamicResultRecord[] GutterSections { get; set; }
		double TotalLength { get; set; }

		double DepthIn { get; set; }
		double SpreadIn { get; set; }
		double FlowIn { get; set; }
		double VelocityIn { get; set; }
	}
}
