// Stand-in for ESRI ArcObjects' CatalogUI (outside GIS host library, not rebuilt): the catalog browse
// dialog that 177's geodatabase sources open. Without the ArcGIS host there is no catalog to browse,
// so the dialog returns as cancelled.
using ESRI.ArcGIS.Catalog;

namespace ESRI.ArcGIS.CatalogUI
{
	public interface IGxDialog
	{
		bool AllowMultiSelect { get; set; }
		string ButtonCaption { get; set; }
		string Title { get; set; }
		IGxObjectFilter ObjectFilter { get; set; }
		bool DoModalOpen(int parentWindow, out IEnumGxObject selection);
	}

	public class GxDialogClass : IGxDialog
	{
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
