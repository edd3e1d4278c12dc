// Stand-in for ESRI ArcObjects' CatalogUI (outside GIS host library, not rebuilt): the catalog browse
// dialog that 177's geodatabase sources and 211's ArcGIS terrain sources open, and the spatial
// reference dialog 211 opens. Without the ArcGIS host there is no catalog to browse and no coordinate
// system to pick, so both dialogs return as cancelled; the file types and filters set up for a browse
// are kept.
using ESRI.ArcGIS.Catalog;

namespace ESRI.ArcGIS.CatalogUI
{
	public interface IGxDialog
	{
		bool AllowMultiSelect { get; set; }
		string ButtonCaption { get; set; }
		string Title { get; set; }
		IGxObjectFilter ObjectFilter { get; set; }
		IGxCatalog InternalCatalog { get; }
		bool DoModalOpen(int parentWindow, out IEnumGxObject selection);
	}

	public class GxDialogClass : IGxDialog, IGxObjectFilterCollection, IGxCatalog, IGxFileFilter
	{
		private readonly System.Collections.Generic.List<IGxObjectFilter> m_Filters = new System.Collections.Generic.List<IGxObjectFilter>();
		private readonly System.Collections.Generic.List<string> m_FileTypes = new System.Collections.Generic.List<string>();

		public IGxCatalog InternalCatalog { get { return this; } }
		public IGxFileFilter FileFilter { get { return this; } }

		public void AddFileType(string extension, string description, string imagePath)
		{
			m_FileTypes.Add(extension);
		}

		public void AddFilter(IGxObjectFilter filter, bool isDefault)
		{
			m_Filters.Add(filter);
		}

		public bool AllowMultiSelect { get; set; }
		public string ButtonCaption { get; set; }
		public string Title { get; set; }
		public IGxObjectFilter ObjectFilter { get; set; }

		public bool DoModalOpen(int parentWindow, out IEnumGxObject selection)
		{
			selection = null;
			return false;
		}
	}
}

namespace ESRI.ArcGIS.CatalogUI
{
	public interface ISpatialReferenceDialog
	{
		ESRI.ArcGIS.Geometry.ISpatialReference DoModalEdit(ESRI.ArcGIS.Geometry.ISpatialReference spatialReference, bool isNewSpatialReference,
			bool isXYOnly, bool isZOnly, bool isMOnly, bool isXYDomainRequired, int hWnd);
	}

	public class SpatialReferenceDialogClass : ISpatialReferenceDialog
	{
		public ESRI.ArcGIS.Geometry.ISpatialReference DoModalEdit(ESRI.ArcGIS.Geometry.ISpatialReference spatialReference, bool isNewSpatialReference,
			bool isXYOnly, bool isZOnly, bool isMOnly, bool isXYDomainRequired, int hWnd)
		{
			return null;
		}
	}
}
