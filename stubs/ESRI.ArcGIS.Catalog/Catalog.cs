// Stand-in for ESRI ArcObjects' Catalog (outside GIS host library, not rebuilt): the declarations that
// 177's geodatabase sources name.
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Catalog
{
	public interface IGxObject
	{
		string FullName { get; }
		string Category { get; }
	}

	public interface IGxDataset : IGxObject
	{
		IDatasetName DatasetName { get; }
		esriDatasetType Type { get; }
		IDataset Dataset { get; }
	}

	/// <summary>The catalog's dataset entry (the class's default interface).</summary>
	public interface GxDataset : IGxDataset { }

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

namespace ESRI.ArcGIS.Catalog
{
	// The catalog browse's file types and filters, as 211's ArcGIS terrain sources set them up: kept by the
	// dialog that is given them.
	public enum esriDoubleClickResult { esriDCRDefault = 0 }

	public interface IGxFileFilter
	{
		void AddFileType(string extension, string description, string imagePath);
	}

	public interface IGxCatalog
	{
		IGxFileFilter FileFilter { get; }
	}

	public interface IGxObjectFilterCollection
	{
		void AddFilter(IGxObjectFilter filter, bool isDefault);
	}

	public class GxFilterTINDatasetsClass : IGxObjectFilter { }

	public class GxFilterRasterDatasetsClass : IGxObjectFilter { }

	public class GxFilterShapefilesClass : IGxObjectFilter { }
}
