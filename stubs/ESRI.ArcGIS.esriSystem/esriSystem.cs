// Stand-in for ESRI ArcObjects' esriSystem (outside GIS host library): the declarations 177 names.
namespace ESRI.ArcGIS.esriSystem
{
	public interface IPropertySet { }
	public interface IName { }
}
