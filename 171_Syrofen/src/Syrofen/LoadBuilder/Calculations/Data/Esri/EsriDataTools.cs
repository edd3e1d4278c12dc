using System;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using Syrofen.Domain;
using Syrofen.ProjectWiseFacade;

namespace Syrofen.LoadBuilder.Calculations.Data.Esri
{
	/// <summary>
	/// The load builder's data tools inside the GIS host (their callers: the load
	/// builder's library, which 219's load builder command sets to them, and the Thiessen polygon
	/// command, which hands them on). A layer path is a workspace's path name and a feature class
	/// name (EsriDataSet's Path and a layer's name); the host opens the workspace and its class. A
	/// path no workspace of the host holds names model elements, which the domain tools open, as the
	/// standard tools send them.
	/// </summary>
	public sealed class EsriDataTools : IDataTools
	{
		private readonly Domain.DomainDataTools m_DomainDataTools = new Domain.DomainDataTools();

		public bool LayerExists(string path)
		{
			return FeatureClass(path) != null || m_DomainDataTools.LayerExists(path);
		}

		public IDataLayer OpenLayer(string path)
		{
			IFeatureClass featureClass = FeatureClass(path);
			if (featureClass == null)
			{
				return m_DomainDataTools.OpenLayer(path);
			}
			EsriDataLayer layer = new EsriDataLayer();
			layer.Open(featureClass);
			return layer;
		}

		/// <summary>
		/// Model elements are picked as the standard tools pick them; a feature class through the
		/// host's catalog, whose full name is the layer's path (null when the user cancels).
		/// </summary>
		public string OpenWithDialogPrompting(IntPtr ownerWindowHandle, string dialogTitle, string startPath, DomainElementShapeType[] filter, IDomainElementManager[] domainElementManagers, bool isMultipleDomainElementsAllowed)
		{
			if (domainElementManagers != null)
			{
				return m_DomainDataTools.OpenWithDialogPrompting(ownerWindowHandle, dialogTitle, startPath, filter, domainElementManagers, isMultipleDomainElementsAllowed);
			}
			IGxDialog dialog = new GxDialogClass();
			dialog.Title = dialogTitle;
			dialog.AllowMultiSelect = false;
			dialog.ObjectFilter = new GxFilterFeatureClassesClass();
			IEnumGxObject selection;
			if (!dialog.DoModalOpen(ownerWindowHandle.ToInt32(), out selection))
			{
				return null;
			}
			return selection.Next().FullName;
		}

		public string OpenWithDialogPrompting(IntPtr ownerWindowHandle, string dialogTitle, string startPath, DomainElementShapeType[] filter, IDomainElementManager[] domainElementManagers)
		{
			return OpenWithDialogPrompting(ownerWindowHandle, dialogTitle, startPath, filter, domainElementManagers, false);
		}

		// The load builder neither makes nor saves a layer in the host's geodatabase (nothing calls these).
		public void CreateLayer(string path, DomainElementShapeType type, IDataLayer pTemplate)
		{
			throw new NotSupportedException("The load builder makes no layer in the GIS host's geodatabase.");
		}

		public IFileProxy SaveWithDialogPrompting(IntPtr ownerWindowHandler, string dialogTitle, string startPath, DomainElementShapeType filter, SaveDelegate saveDelegate)
		{
			throw new NotSupportedException("The load builder saves no layer in the GIS host's geodatabase.");
		}

		/// <summary>The feature class the path names; null when no workspace of the host holds it.</summary>
		private static IFeatureClass FeatureClass(string path)
		{
			string workspacePath = System.IO.Path.GetDirectoryName(path);
			if (string.IsNullOrEmpty(workspacePath))
			{
				return null;
			}
			try
			{
				IWorkspaceName workspaceName = new WorkspaceNameClass();
				workspaceName.PathName = workspacePath;
				IFeatureWorkspace workspace = (IFeatureWorkspace)((IName)workspaceName).Open();
				return workspace.OpenFeatureClass(System.IO.Path.GetFileName(path));
			}
			catch (Exception)
			{
				return null;
			}
		}
	}
}
