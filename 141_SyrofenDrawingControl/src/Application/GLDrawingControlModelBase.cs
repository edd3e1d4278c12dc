/*
 * Supplies the model behind a drawing control. It exposes graphical and global user options as
 * properties that read and write straight through to the application's user options. It keeps one
 * available-scenario collection per open project and relays application, scenario and selection
 * changes. Project open and close handlers add and drop dictionary entries, and the
 * AvailableScenarioCollection getter also creates an entry on demand for the current project. The
 * constructor subscribes to the scenario channel and Dispose unsubscribes, so each instance should
 * be disposed once it is no longer used. Derived classes supply the collection type through
 * NewAvailableScenarioCollection and raise the change events through the protected On methods.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Linq;

using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Drawing.Control.Library;
using Syrofen.Drawing.Control.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.Application
{
	/// <summary>
	/// Base class for the drawing control model.
	/// </summary>
	abstract public class GLDrawingControlModelBase : SyrofenDockingUserControlModel, ITextOptionsQuery
	{
		/// <summary>
		/// Keyed by project instance. Entries are created lazily through
		/// NewAvailableScenarioCollection and removed only when HandleProjectClosed receives that
		/// project.
		/// </summary>
		private IDictionary<IProject, IAvailableScenarioCollection> availableScenariosByProject = new Dictionary<IProject, IAvailableScenarioCollection>();

		public GLDrawingControlModelBase(string name, IDomainApplicationModel applicationModel)
			: base(name, applicationModel)
		{
			// -1 marks that no scenario is active yet. This class only stores the index and never
			// checks it against AvailableScenarioCollection.
			ActiveScenarioIndex = -1;
			// Subscribes to the scenario channel. DisposeEvents removes the same handler, so the
			// two must stay matched.
			InitializeEvents();
		}

		/// <summary>
		/// Factory called whenever a project needs its own scenario collection, either from
		/// HandleProjectOpened or from the AvailableScenarioCollection getter.
		/// </summary>
		abstract protected IAvailableScenarioCollection NewAvailableScenarioCollection();

		public event EventHandler DrawingObjectSelectionColorChanged;

		public event EventHandler DrawingObjectSelectionHandleSizeInPixelsChanged;

		public event EventHandler DrawingObjectSelectionSizeMultiplierChanged;

		public event EventHandler StickyToolPaletteChanged;

		public event EventHandler WindowColorChanged;

		public event EventHandler DisplayInactiveTopologyChanged;

		public event EventHandler InactiveTopologyLineColorChanged;

		public event ApplicationChangedHandler DisplayStyleChanged;

		public event ApplicationChangedHandler SymbolSizeMultiplierChanged;

		public event EventHandler SelectPolygonsByEdgeChanged;

		public event EventHandler ZoomExtentsOnOpenChanged;

		public event Action<bool> InternationalTextSupportEnabledChanged;

		public event Syrofen.Framework.Support.ScenarioManagerChangeHandler ScenarioChanged;

		/// <summary>
		/// Both casts throw InvalidCastException if the application model is not a
		/// DomainApplicationModel or if its user options do not implement
		/// IGraphicalGlobalUserOptions. Every graphical option property below reads through here.
		/// </summary>
		private IGraphicalGlobalUserOptions GraphicalGlobalUserOptions { get { return (IGraphicalGlobalUserOptions)((Syrofen.Framework.Application.DomainApplicationModel)ApplicationModel).UserOptions; } }

		IGlobalUserOptions GlobalUserOptions { get { return ((Syrofen.Framework.Application.DomainApplicationModel)ApplicationModel).UserOptions; } }

		private IDictionary<IProject, IAvailableScenarioCollection> AvailableScenariosByProject { get { return availableScenariosByProject; } }

		#region Event Handlers
		public override void HandleProjectOpened(ProjectEventArgs e)
		{
			// The guard lets a project opened twice keep its existing collection instead of
			// throwing on a duplicate key.
			if (!AvailableScenariosByProject.ContainsKey(e.Project))
				AvailableScenariosByProject.Add(e.Project, NewAvailableScenarioCollection());
		}

		public override void HandleProjectChanged(ProjectEventArgs e)
		{
			// No Op
		}

		public override void HandleProjectClosed(ProjectEventArgs e)
		{
			// Dropping the entry discards that project's collection. If the project is later read
			// as current, the getter builds a fresh one.
			if (AvailableScenariosByProject.ContainsKey(e.Project))
				AvailableScenariosByProject.Remove(e.Project);
		}

		public override Syrofen.Framework.Adapting.IPropertyGridEditorModel GetActiveSelectionEditorModel()
		{
			// No selection editor model is supplied by this class, so callers always receive null.
			return null;
		}

		public ZoomCenterFormModel NewZoomCenterFormModel()
		{
			return new ZoomCenterFormModel(ApplicationModel);
		}

		public void ShowScenariosDockingManager()
		{
			ApplicationModel.GetActionFactory<Syrofen.Framework.Support.Actions.ActionFactory>()
				.GetShowDockingManagerAction(FeatureTrackingGUIDs.AnalysisScenarios, DockingManagerType.Managed)
				.Execute();
		}

		public bool IsCurrent(IProject project)
		{
			return DomainApplicationModel.ProjectManager.CurrentProject == project;
		}
		#endregion

		public IAvailableScenarioCollection AvailableScenarioCollection
		{
			get
			{
				// Creates the collection on first access for the current project, so this works
				// even if HandleProjectOpened never ran for it.
				if (!AvailableScenariosByProject.ContainsKey(DomainApplicationModel.ProjectManager.CurrentProject))
					AvailableScenariosByProject.Add(DomainApplicationModel.ProjectManager.CurrentProject,
					                                NewAvailableScenarioCollection());

				return AvailableScenariosByProject[DomainApplicationModel.ProjectManager.CurrentProject];
			}
		}

		public int ActiveScenarioIndex { get; set; }

		/// <summary>
		/// The option setters write straight to the shared user options and raise no event
		/// themselves. The matching Changed events fire only when a caller invokes the protected On
		/// methods.
		/// </summary>
		public DrawingColor DrawingObjectSelectionColor
		{
			get { return GraphicalGlobalUserOptions.DrawingObjectSelectionColor; }
			set { GraphicalGlobalUserOptions.DrawingObjectSelectionColor = value; }
		}

		public int DrawingObjectSelectionHandleSizeInPixels
		{
			get { return GraphicalGlobalUserOptions.DrawingObjectSelectionHandleSizeInPixels; }
			set { GraphicalGlobalUserOptions.DrawingObjectSelectionHandleSizeInPixels = value; }
		}

		public double DrawingObjectSelectionSizeMultiplier
		{
			get { return GraphicalGlobalUserOptions.DrawingObjectSelectionSizeMultiplier; }
			set { GraphicalGlobalUserOptions.DrawingObjectSelectionSizeMultiplier = value; }
		}

		public bool StickyToolPalette
		{
			get { return GraphicalGlobalUserOptions.StickyToolPalette; }
			set { GraphicalGlobalUserOptions.StickyToolPalette = value; }
		}

		public bool ZoomExtentsOnOpen
		{
			get { return GraphicalGlobalUserOptions.ZoomExtentsOnOpen; }
			set { GraphicalGlobalUserOptions.ZoomExtentsOnOpen = value; }
		}

		public DrawingColor WindowBack
		{
			get { return GlobalUserOptions.WindowBack; }
			set { GlobalUserOptions.WindowBack = value; }
		}

		public DrawingColor WindowFore
		{
			get { return GlobalUserOptions.WindowFore; }
			set { GlobalUserOptions.WindowFore = value; }
		}

		public bool DisplayInactiveTopology
		{
			get { return GraphicalGlobalUserOptions.DisplayInactiveTopology; }
			set { GraphicalGlobalUserOptions.DisplayInactiveTopology = value; }
		}

		public DrawingColor InactiveTopologyLineColor
		{
			get { return GraphicalGlobalUserOptions.InactiveTopologyLineColor; }
			set { GraphicalGlobalUserOptions.InactiveTopologyLineColor = value; }
		}

		public DrawingColor AfterDrawDefaultColor
		{
			get { return GraphicalGlobalUserOptions.AfterDrawDefaultColor; }
			set { GraphicalGlobalUserOptions.AfterDrawDefaultColor = value; }
		}

		public string GraphicalEditorFontFamilyName
		{
			get { return GraphicalGlobalUserOptions.GraphicalEditorFontFamilyName; }
			set { GraphicalGlobalUserOptions.GraphicalEditorFontFamilyName = value; }
		}

		public float GraphicalEditorFontSize
		{
			get { return GraphicalGlobalUserOptions.GraphicalEditorFontSize; }
			set { GraphicalGlobalUserOptions.GraphicalEditorFontSize = value; }
		}

		public int GraphicalEditorFontStyle
		{
			get { return GraphicalGlobalUserOptions.GraphicalEditorFontStyle; }
			set { GraphicalGlobalUserOptions.GraphicalEditorFontStyle = value; }
		}

		public bool SelectPolygonsByEdge
		{
			get { return GraphicalGlobalUserOptions.SelectPolygonsByEdge; }
			set { GraphicalGlobalUserOptions.SelectPolygonsByEdge = value; }
		}

		public bool AllowPartialRedraw
		{
			get { return GraphicalGlobalUserOptions.AllowPartialRedraw; }
			set { GraphicalGlobalUserOptions.AllowPartialRedraw = value; }
		}

		public bool DoPartialDrawPreparation
		{
			get { return false; }
			set { }
		}

		public bool InternationalTextSupportEnabled
		{
			get { return GraphicalGlobalUserOptions.InternationalTextSupportEnabled; }
			set
			{
				// Holds whether the new value differs from the stored one. For example, stored
				// true and value false gives true, so the event fires with false; setting true
				// again over true gives false and nothing is raised.
				bool oldValue = GraphicalGlobalUserOptions.InternationalTextSupportEnabled != value;
				GraphicalGlobalUserOptions.InternationalTextSupportEnabled = value;
				if (oldValue)
					OnInternationalTextSupportEnabledChanged(value);
			}
		}

		public ApplicationEventChannel ApplicationEventChannel
		{
			get { return DomainApplicationModel.ApplicationEventChannel; }
		}

		public bool ShowZoomToolbar
		{
			// Reads through LazyGlobalUserOptions rather than GraphicalGlobalUserOptions, and
			// throws InvalidCastException if those options lack the graphical interface.
			get { return ((IGraphicalGlobalUserOptions)LazyGlobalUserOptions).ShowZoomToolbar; }
		}

		#region Extensions to Drawing Library

		public void DoScenarioChange(int scenarioID)
		{
			// The current project is passed with as, so a project that is not an IDomainProject
			// arrives as null. The feature-manager cast throws if the model is not an
			// IMappingApplicationModel.
			DrawingLibrary.DoScenarioChange(DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject, ((IMappingApplicationModel)DomainApplicationModel).FeatureManager, DomainApplicationModel.ScenarioEventChannel, ApplicationModel.UserInterface.OwnerWindow, scenarioID);
		}

		#endregion

		public void RefreshAnnotation()
		{
			ApplicationModel.GetActionFactory<Syrofen.Drawing.Control.Support.Actions.GraphicalActionFactory>()
			                .GetRefreshAnnotationAction()
			                .Execute();
		}

		public override void Dispose()
		{
			// Unhooks the scenario handler added in the constructor, so the channel stops calling
			// into this model after disposal.
			DisposeEvents();
			base.Dispose();
		}

		public void OnSelectionChanged(IList selection)
		{
			// Groups selected IDs by element type. For example, objects of types 1, 1 and 2 end as
			// two entries: type 1 holding two IDs and type 2 holding one.
			var collectionsByElementTypeID = new System.Collections.Hashtable();

			for (int selectionIndex = 0; selectionIndex < selection.Count; selectionIndex++)
			{
				// Each item must be an IDrawingObject; otherwise the cast throws and no
				// notification is sent.
				IDrawingObject drawingObject = (IDrawingObject)selection[selectionIndex];

				if (!collectionsByElementTypeID.Contains(drawingObject.ElementTypeID))
					collectionsByElementTypeID.Add(drawingObject.ElementTypeID, new HmIDCollection());

				HmIDCollection hmCollection = (HmIDCollection)collectionsByElementTypeID[drawingObject.ElementTypeID];
				hmCollection.Add(drawingObject.ID);
			}

			// Builds one SelectionSetItem per element type. Hashtable order is unspecified, so the
			// items need not follow the order of the selection.
			var selectionSet = new Syrofen.Framework.Support.SelectionSetItemCollection();
			var enumerator = collectionsByElementTypeID.GetEnumerator();

			while (enumerator.MoveNext())
			{
				var selectionSetItem = new Syrofen.Framework.Support.SelectionSetItem((int)enumerator.Key, (HmIDCollection)enumerator.Value);
				selectionSet.Add(selectionSetItem);
			}

			// An empty selection still notifies, with an empty set.
			DomainApplicationModel.DomainSelectionEventChannel.NotifySelectionChanged(selectionSet);
		}


		/// <summary>
		/// The three handled change types become this model's own events and are not passed to the
		/// base handler. Any other type goes only to the base.
		/// </summary>
		protected override void ApplicationEventChannel_ApplicationChanged(object sender, ApplicationChangedArgs aaea)
		{
			// Delegate the handling of the change based on the change type.
			switch (aaea.ChangeType)
			{
				case ApplicationChangeType.WindowColor:
					OnWindowColorChanged();
					break;

				case ApplicationChangeType.DisplayStyle:
					OnDisplayStyleChanged(aaea);
					break;

				case ApplicationChangeType.SymbolSizeMultiplier:
					OnSymbolSizeMultiplierChanged(aaea);
					break;

				default:
					base.ApplicationEventChannel_ApplicationChanged(sender, aaea);
					break;
			}
		}

		/// <summary>
		/// Each On method checks for subscribers before raising, because an event with no handlers
		/// is null.
		/// </summary>
		protected void OnDrawingObjectSelectionColorChanged()
		{
			if (DrawingObjectSelectionColorChanged != null)
				DrawingObjectSelectionColorChanged(this, EventArgs.Empty);
		}

		protected void OnDrawingObjectSelectionHandleSizeInPixelsChanged()
		{
			if (DrawingObjectSelectionHandleSizeInPixelsChanged != null)
				DrawingObjectSelectionHandleSizeInPixelsChanged(this, EventArgs.Empty);
		}

		protected void OnDrawingObjectSelectionSizeMultiplierChanged()
		{
			if (DrawingObjectSelectionSizeMultiplierChanged != null)
				DrawingObjectSelectionSizeMultiplierChanged(this, EventArgs.Empty);
		}

		protected void OnStickyToolPaletteChanged()
		{
			if (StickyToolPaletteChanged != null)
				StickyToolPaletteChanged(this, EventArgs.Empty);
		}

		protected void OnWindowColorChanged()
		{
			if (WindowColorChanged != null)
				WindowColorChanged(this, EventArgs.Empty);
		}

		protected void OnDisplayInactiveTopologyChanged()
		{
			if (DisplayInactiveTopologyChanged != null)
				DisplayInactiveTopologyChanged(this, EventArgs.Empty);
		}

		protected void OnInactiveTopologyLineColorChanged()
		{
			if (InactiveTopologyLineColorChanged != null)
				InactiveTopologyLineColorChanged(this, EventArgs.Empty);
		}

		protected void OnDisplayStyleChanged(ApplicationChangedArgs aaca)
		{
			if (DisplayStyleChanged != null)
				DisplayStyleChanged(this, aaca);
		}

		protected void OnSymbolSizeMultiplierChanged(ApplicationChangedArgs aaca)
		{
			if (SymbolSizeMultiplierChanged != null)
				SymbolSizeMultiplierChanged(this, aaca);
		}

		protected void OnSelectPolygonsByEdgeChanged()
		{
			if (SelectPolygonsByEdgeChanged != null)
				SelectPolygonsByEdgeChanged(this, EventArgs.Empty);
		}

		protected void OnZoomExtentsOnOpenChanged()
		{
			if (ZoomExtentsOnOpenChanged != null)
				ZoomExtentsOnOpenChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Unlike the other events, this one passes only the new value, with no sender.
		/// </summary>
		protected void OnInternationalTextSupportEnabledChanged(bool newValue)
		{
			if (InternationalTextSupportEnabledChanged != null)
				InternationalTextSupportEnabledChanged(newValue);
		}

		private void InitializeEvents()
		{
			DomainApplicationModel.ScenarioEventChannel.ScenarioChanged += ScenarioEventChannel_ScenarioChanged;
		}

		/// <summary>
		/// Re-raises the channel's event with the original sender and arguments, so subscribers see
		/// the channel, not this model, as the sender.
		/// </summary>
		void ScenarioEventChannel_ScenarioChanged(object sender, Syrofen.Framework.Support.ScenarioChangedEventArgs e)
		{
			if (ScenarioChanged != null)
				ScenarioChanged(sender, e);
		}

		private void DisposeEvents()
		{
			DomainApplicationModel.ScenarioEventChannel.ScenarioChanged -= ScenarioEventChannel_ScenarioChanged;
		}
	}
}
