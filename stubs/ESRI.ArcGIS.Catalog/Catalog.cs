// Stand-in for ESRI ArcObjects' Catalog (outside GIS host library, not rebuilt): the declarations that
// 177's geodatabase sources name.
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Catalog
{
	public interface IGxObject { }

	public interface IGxDataset : IGxObject
	{
		IDatasetName DatasetName { get; }
		esriDatasetType Type { get; }
	}

	public interface IEnumGxObject
	{
		IGxObject Next();
		void Reset();
	}

	public interface IGxObjectFilter { }

	public class GxFilterFeatureClassesClass : IGxObjectFilter { }

	public class GxFilterGeometricNetworksClass : IGxObjectFilter { }
}
