// Stand-in for ESRI ArcObjects' Geometry (outside GIS host library): the declarations 177 names.
namespace ESRI.ArcGIS.Geometry
{
	public enum esriGeometryType { esriGeometryNull = 0, esriGeometryPoint = 1, esriGeometryMultipoint = 2, esriGeometryPolyline = 3, esriGeometryPolygon = 4 }
	public interface IGeometry { }
	public interface IPoint : IGeometry { }
	public interface IPointCollection { }
	public interface IGeometryCollection { }
	public interface ISegmentCollection { }
	public interface IEnumVertex { }
}
