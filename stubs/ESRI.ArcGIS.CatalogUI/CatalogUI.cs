// Stand-in for ESRI ArcObjects' CatalogUI (outside GIS host library): the declarations 177 names.
namespace ESRI.ArcGIS.CatalogUI
{
	public interface IGxDialog { }
}
