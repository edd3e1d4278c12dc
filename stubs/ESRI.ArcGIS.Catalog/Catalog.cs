// Stand-in for ESRI ArcObjects' Catalog (outside GIS host library): the declarations 177 names.
namespace ESRI.ArcGIS.Catalog
{
	public interface IGxObject { }
	public interface IGxDataset : IGxObject { }
	public interface IEnumGxObject { }
}
