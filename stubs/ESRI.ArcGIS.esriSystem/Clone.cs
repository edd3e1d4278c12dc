// Stand-in for ESRI ArcObjects' esriSystem (outside GIS host library, not rebuilt): the cloning and
// class-id declarations that 075's Thiessen-polygon sources name.
namespace ESRI.ArcGIS.esriSystem
{
	public interface IClone
	{
		IClone Clone();
	}

	public interface UID
	{
		object Value { get; set; }
	}

	/// <summary>A class id: keeps the value set on it.</summary>
	public class UIDClass : UID
	{
		public object Value { get; set; }
	}
}
