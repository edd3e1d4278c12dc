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

namespace ESRI.ArcGIS.Catalog
{
	/// <summary>A catalog entry for a geodatabase or folder: the workspace it opens (075's output target).</summary>
	public interface IGxDatabase : IGxObject
	{
		ESRI.ArcGIS.Geodatabase.IWorkspace Workspace { get; }
	}
}
