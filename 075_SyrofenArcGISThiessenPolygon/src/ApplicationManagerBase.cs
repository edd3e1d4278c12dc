// The GIS host integration's application manager (namespace Syrofen.ArcGIS), with only the members its
// callers use: the Thiessen polygon tool here and the water model's ArcMap commands and tools (219; the
// load builder and Thiessen polygon commands also reach the project's feature dataset and undo history).
// The GIS core's manager derives from it; the one made last is the one they reach through GetInstance().
// One copy for both parts (219 builds on this one).
using System;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using Syrofen.Framework.Application;
using Syrofen.Mapping.Support;

namespace Syrofen.ArcGIS
{
	/// <summary>
	/// The parent form the core shows its windows from inside the GIS host: the window that owns the
	/// core's dialogs there.
	/// </summary>
	public interface IParentFormSurrogate : System.Windows.Forms.IWin32Window
	{
		IParentFormUIModel ParentFormUIModel { get; }
	}

	/// <summary>A feature of the project's geodatabase: the model element it draws.</summary>
	public interface IArcGISFeature
	{
		int ElementTypeId { get; }
		int ElementId { get; }
	}

	/// <summary>A layer of the host's map that draws one of the project's feature classes.</summary>
	public interface IArcGISLayer
	{
		IFeatureLayer Layer { get; }

		/// <summary>Has the layer drawn by the renderer, keeping the renderer it had.</summary>
		void SetRenderer(IFeatureRenderer renderer);

		/// <summary>Gives the layer back the renderer it had before SetRenderer.</summary>
		void RestoreRenderer();
	}

	/// <summary>A feature class of the project's geodatabase with the layers of the host's map that draw it.</summary>
	public interface IArcGISFeatureClass
	{
		/// <summary>The layer at the index; null where the map has none.</summary>
		IArcGISLayer GetLayer(int index);
	}

	/// <summary>The project's geodatabase: one feature class for each element type (its domain id).</summary>
	public interface IArcGISProjectGeodatabase
	{
		/// <summary>The element types that have a feature class.</summary>
		int[] GetDomainIds();

		/// <summary>The feature class of an element type with its layers.</summary>
		IArcGISFeatureClass get_FeatureClass(int domainId);

		/// <summary>The element types whose feature classes hold shapes of the given geometry.</summary>
		int[] GetDomainIdsByGeometry(esriGeometryType geometryType);

		/// <summary>The feature class of an element type; null where the geodatabase has none.</summary>
		IFeatureClass GetFeatureClass(int domainId);

		/// <summary>The model element a feature of the map draws (a negative element id for none).</summary>
		IArcGISFeature FindFeature(IFeature feature);

		/// <summary>The feature dataset that holds the project's feature classes.</summary>
		IFeatureDataset FeatureDataset { get; }
	}

	/// <summary>The features selected in the host's map, as the model elements they draw.</summary>
	public interface IArcGISSelection
	{
		int SelectedElementCount();
		int SelectedElementCountByType(int elementTypeId);
		/// <summary>The one feature selected (the commands that ask show only while one is).</summary>
		IArcGISFeature GetSingleSelectedFeature();
		/// <summary>Adds the ids of the selected elements to the collection.</summary>
		void GetSelectedHmIDCollection(Syrofen.Support.Support.HmIDCollection ids);
		/// <summary>Adds each selected element's id, with its element type as the value, to the dictionary.</summary>
		void GetSelectedHmIDandTypeIDHashtable(System.Collections.IDictionary elements);
	}

	/// <summary>
	/// The undo history of the project open in the GIS host (the GIS core's project keeps it): a tool
	/// that changes the project's data behind the host's edit operations resets it.
	/// </summary>
	public interface IArcGISUndoManager
	{
		/// <summary>Clears the history, so that no earlier step is undone against the changed data.</summary>
		void Reset();
	}

	/// <summary>The water model's project open in the GIS host, over its geodatabase.</summary>
	public interface IArcGISProject
	{
		/// <summary>The domain project behind it.</summary>
		IDomainProject Project { get; }
		/// <summary>The domain project's data set (the model the features draw).</summary>
		Syrofen.Domain.IDomainDataSet DomainDataSet { get; }
		IArcGISProjectGeodatabase ArcGISProjectGeodatabase { get; }
		IWorkspace Workspace { get; }
		/// <summary>The features selected in the host's map.</summary>
		IArcGISSelection Selection { get; }
		/// <summary>Whether the project's units are SI: the host's map is then in meters, the model's coordinates in feet.</summary>
		bool IsSI { get; }
	}

	/// <summary>The plug-in's application manager as the commands and tools reach it.</summary>
	public interface IApplicationManager
	{
		IArcGISProject CurrentProject { get; }
		IApplication Application { get; }
		/// <summary>The map the host's document shows; null while the host shows none.</summary>
		IMap FocusMap { get; }
		IParentFormSurrogate ParentFormSurrogate { get; }
		/// <summary>The core's application model: the dockable windows follow its docking requests.</summary>
		IDomainApplicationModel ApplicationModel { get; }
		/// <summary>The core's parent form model: its sign-in client model.</summary>
		SyrofenParentFormModel ParentFormModel { get; }
		/// <summary>The core's domain manager, which lays out elements in the model.</summary>
		IDomainManager DomainManager { get; }
		/// <summary>The core's project manager (the GIS core's is an ArcGISProjectManagerBase).</summary>
		IProjectManager ProjectManager { get; }
		/// <summary>The core's layout controller: its feature manager runs the product's picks in the host's map.</summary>
		Syrofen.Drawing.Domain.ILayoutController LayoutController { get; }
		/// <summary>Whether the map is left undrawn when the project's renderer is installed or removed.</summary>
		bool BlockActiveViewRefreshOnRendererStateChange { get; }
		/// <summary>The open and save dialogs' filter of the core's project files.</summary>
		string ProjectFileFilter { get; }
		/// <summary>The name of the product the core is.</summary>
		string ProductName { get; }

		/// <summary>
		/// Runs one of the GIS core's own commands (new and open project, selection in the map, ...), named
		/// by its number (the value of the plug-in's ArcGISCommandType), with its data (an element type id
		/// or none).
		/// </summary>
		void ExecuteArcGISCommand(int commandType, IntPtr data);
	}

	public abstract class ApplicationManagerBase : IApplicationManager
	{
		private static ApplicationManagerBase s_instance;

		protected ApplicationManagerBase()
		{
			s_instance = this;
		}

		public static ApplicationManagerBase GetInstance()
		{
			return s_instance;
		}

		/// <summary>The core's parent form; null while the core has none.</summary>
		public virtual IParentFormSurrogate ParentFormSurrogate { get { return null; } }

		/// <summary>The project open in the host; null while none is.</summary>
		public virtual IArcGISProject CurrentProject { get { return null; } }

		/// <summary>The host application the plug-in was loaded into.</summary>
		public virtual IApplication Application { get { return null; } }

		public IMap FocusMap
		{
			get
			{
				IMxDocument document = Application == null ? null : Application.Document as IMxDocument;
				return document == null ? null : document.FocusMap;
			}
		}

		public virtual IDomainManager DomainManager { get { return null; } }

		/// <summary>The project manager of the core's application model; null while the core has none.</summary>
		public IProjectManager ProjectManager
		{
			get
			{
				IDomainApplicationModel model = ApplicationModel;
				return model == null ? null : model.ProjectManager;
			}
		}

		/// <summary>The core's layout controller; null while the core has none.</summary>
		public virtual Syrofen.Drawing.Domain.ILayoutController LayoutController { get { return null; } }

		public bool BlockActiveViewRefreshOnRendererStateChange { get; set; }

		/// <summary>The GIS core runs its own commands; a manager without one runs none.</summary>
		public virtual void ExecuteArcGISCommand(int commandType, IntPtr data)
		{
			throw new NotSupportedException("The GIS host's core runs no command " + commandType + ".");
		}

		public string ProjectFileFilter
		{
			get { return ApplicationModel.Description.ProjectFileFilter; }
		}

		public string ProductName
		{
			get { return ApplicationModel.Description.Label; }
		}

		public IDomainApplicationModel ApplicationModel
		{
			get
			{
				IParentFormSurrogate surrogate = ParentFormSurrogate;
				return surrogate == null || surrogate.ParentFormUIModel == null ? null : surrogate.ParentFormUIModel.ApplicationModel as IDomainApplicationModel;
			}
		}

		public SyrofenParentFormModel ParentFormModel
		{
			get
			{
				IParentFormSurrogate surrogate = ParentFormSurrogate;
				return surrogate == null || surrogate.ParentFormUIModel == null ? null : surrogate.ParentFormUIModel.SyrofenParentFormModel;
			}
		}
	}
}
