using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ConnectClientInteraction.UI;
using TD.SandDock;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Components;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Windows.Forms.Components;
using Syrofen.Framework.Application;
using Syrofen.Framework.Controls;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Reporting;
using Syrofen.Support.User;
using Syrofen.Domain.LibraryObjects;

using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Drawing.Control.Forms
{
	/// <summary>
	/// A form used in graphical editors and model viewers.
	/// </summary>
	public partial class GraphicalDrawingParentForm : SyrofenParentForm, IDragDropTarget
	{
		#region Class Attributes

		#region Protected Attributes

		/// <summary>
		/// The sand dock manager.
		/// </summary>
		protected TD.SandDock.SandDockManager sandDockManager;

		/// <summary>
		/// The status bar graphical.
		/// </summary>
		protected Components.StatusStripEx statusBarGraphical;

		/// <summary>
		/// The status bar panel general status.
		/// </summary>
		protected ToolStripStatusLabel statusBarPanelGeneralStatus;

		/// <summary>
		/// The status bar panel cursor location.
		/// </summary>
		protected ToolStripStatusLabel statusBarPanelCursorLocation;

		/// <summary>
		/// The status bar panel calculation results.
		/// </summary>
		protected ToolStripStatusLabel statusBarPanelCalculationResults;

		/// <summary>
		/// The status bar panel save status.
		/// </summary>
		protected ToolStripStatusLabel statusBarPanelSaveStatus;

		/// <summary>
		/// The status bar panel project wise status.
		/// </summary>
		protected ToolStripStatusLabel statusBarPanelProjectWiseStatus;

		/// <summary>
		/// The status bar panel project portal.
		/// </summary>
		protected ToolStripStatusLabel statusBarPanelProjectPortal;

		/// <summary>
		/// The connect client dropdown button.
		/// </summary>
		protected CONNECTClientDropDownButton connectClientDropDownButton;

		/// <summary>
		/// The connect client dropdown.
		/// </summary>
		protected CONNECTClientDropDown connectClientDropDown;

		/// <summary>
		/// The panel filler.
		/// </summary>
		protected Panel panelFiller;

		/// <summary>
		/// The status bar item zoom.
		/// </summary>
		protected ToolStripStatusLabel statusBarItemZoom;

		/// <summary>
		/// The dock container1.
		/// </summary>
		protected TD.SandDock.DockContainer dockContainer1;

		/// <summary>
		/// The dock control element symbology.
		/// </summary>
		protected TD.SandDock.DockableWindow dockControlElementSymbology;

		/// <summary>
		/// The dock control background layers.
		/// </summary>
		protected TD.SandDock.DockableWindow dockControlBackgroundLayers;

		/// <summary>
		/// The dock container2.
		/// </summary>
		protected TD.SandDock.DockContainer dockContainer2;

		/// <summary>
		/// The dock control user notifications.
		/// </summary>
		protected TD.SandDock.DockableWindow dockControlUserNotifications;

		/// <summary>
		/// The dock container3.
		/// </summary>
		protected TD.SandDock.DockContainer dockContainer3;

		/// <summary>
		/// The dock control workspace manager.
		/// </summary>
		protected TD.SandDock.DockableWindow dockControlWorkspaceManager;

		/// <summary>
		/// The dock control drawing navigator.
		/// </summary>
		protected TD.SandDock.DockableWindow dockControlDrawingNavigator;

		/// <summary>
		/// The dock control rss reader.
		/// </summary>
		protected TD.SandDock.DockableWindow dockControlRssReader;

		/// <summary>
		/// The dock control scenarios.
		/// </summary>
		protected TD.SandDock.DockableWindow dockControlScenarios;

		/// <summary>
		/// The dock control alternatives.
		/// </summary>
		protected TD.SandDock.DockableWindow dockControlAlternatives;

		/// <summary>
		/// The dock control calculation options.
		/// </summary>
		protected TD.SandDock.DockableWindow dockControlCalculationOptions;

		/// <summary>
		/// The dock control statistics.
		/// </summary>
		protected TD.SandDock.DockableWindow dockControlStatistics;

		/// <summary>
		/// The dock control DTM.
		/// </summary>
		protected TD.SandDock.DockableWindow dockControlDTM;

		/// <summary>
		/// The dock control selection sets.
		/// </summary>
		protected TD.SandDock.DockableWindow dockControlSelectionSets;

		/// <summary>
		/// The dock control query.
		/// </summary>
		protected TD.SandDock.DockableWindow dockControlQuery;

		/// <summary>
		/// The dock control prototypes.
		/// </summary>
		protected TD.SandDock.DockableWindow dockControlPrototypes;

		/// <summary>
		/// The dock control contour.
		/// </summary>
		protected TD.SandDock.DockableWindow dockControlContour;

		/// <summary>
		/// The dock control profiles.
		/// </summary>
		protected TD.SandDock.DockableWindow dockControlProfiles;

		/// <summary>
		/// The dock control flex tables.
		/// </summary>
		protected TD.SandDock.DockableWindow dockControlFlexTables;

		/// <summary>
		/// The dock control graphs.
		/// </summary>
		protected TD.SandDock.DockableWindow dockControlGraphs;

		/// <summary>
		/// The dock control animation control.
		/// </summary>
		protected TD.SandDock.DockableWindow dockControlAnimationControl;

		/// <summary>
		/// The dock control fire flow navigator.
		/// </summary>
		protected TD.SandDock.DockableWindow dockControlFireFlowNavigator;

		/// <summary>
		/// The dock control flushing navigator.
		/// </summary>
		protected TD.SandDock.DockableWindow dockControlFlushingNavigator;

		/// <summary>
		/// The dock control totalizing flow meter.
		/// </summary>
		protected TD.SandDock.DockableWindow dockControlTotalizingFlowMeter;

		/// <summary>
		/// The dock control HFC.
		/// </summary>
		protected TD.SandDock.DockableWindow dockControlHFC;

		/// <summary>
		/// The dock control system head curves.
		/// </summary>
		protected TD.SandDock.DockableWindow dockControlSystemHeadCurves;

		/// <summary>
		/// The dock control combination pump curves.
		/// </summary>
		protected TD.SandDock.DockableWindow dockControlCombinationPumpCurves;

		/// <summary>
		/// The dock control tooltips workspace.
		/// </summary>
		protected TD.SandDock.DockableWindow dockControlTooltipsWorkspace;

		/// <summary>
		/// The dock control view associations workspace.
		/// </summary>
		protected TD.SandDock.DockableWindow dockControlViewAssociationsWorkspace;

		/// <summary>
		/// The dock container4.
		/// </summary>
		protected TD.SandDock.DockContainer dockContainer4;

		/// <summary>
		/// The dock control named views.
		/// </summary>
		protected TD.SandDock.DockableWindow dockControlNamedViews;

		/// <summary>
		/// The dock control aerial view.
		/// </summary>
		protected TD.SandDock.DockableWindow dockControlAerialView;

		/// <summary>
		/// The dock control properties.
		/// </summary>
		protected TD.SandDock.DockableWindow dockControlProperties;

		/// <summary>
		/// The dock control quick graph.
		/// </summary>
		protected TD.SandDock.DockableWindow dockControlQuickGraph;

		/// <summary>
		/// The dock control compute center.
		/// </summary>
		protected TD.SandDock.DockableWindow dockControlComputeCenter;

		/// <summary>
		/// The status bar panel change tracking.
		/// </summary>
		protected ToolStripStatusLabel statusBarPanelTracking;

		#endregion Protected Attributes

		#region Private Attributes

		/// <summary>
		/// Set once the deferred setup has run, so that setup is not repeated.
		/// </summary>
		private bool m_boolLazyIniitalizationComplete = false;
		private ImageList m_imageListDocking = null;
		/// <summary>
		/// Maps dock managers for the form's panes; it is set to null on dispose.
		/// </summary>
		private System.Collections.IDictionary m_mapDockManagers = null;
		/// <summary>
		/// Keeps a Guid per docking manager, keyed by name.
		/// </summary>
		private IDictionary<string, Guid> m_dockingManagerGUIDs = null;

		/// <summary>
		/// The coordinate formatter and conversion handler go together for the cursor location
		/// panel.
		/// </summary>
		private NumericFormatter m_formatterCoordinate = null;
		private NumericConversionHandler m_conversionHandlerCoordinate = null;
		/// <summary>
		/// The percent formatter and conversion handler are used for the zoom display.
		/// </summary>
		private NumericFormatter m_formatterPercent = null;
		private NumericConversionHandler m_conversionHandlerPercent = null;

		private Icon m_iconComputeStatus = null;
		private Icon m_iconDiskStatus = null;
		private Icon _iconChangeTracking = null;
		private Icon m_iconProjectWiseStatus;

		private bool m_boolToolbarsInitialized = false;

		private IMenuItemEditor m_editorMenuButtonEditor = null;
		private IMenuItemEditor m_externalToolMenuButtonEditor = null;

		/// <summary>
		/// Set by event handlers to stop a nested handler from acting on an event that has already
		/// been dealt with.
		/// </summary>
		private bool m_boolHandled;
		/// <summary>
		/// The tool that was active before the current one, so it can be restored afterwards.
		/// </summary>
		private IDrawingTool m_drawingToolPrevious;
		private bool m_boolIsRefreshingDrawing;
		private bool m_boolIsLayoutMode;
		private ParentFormWrapper m_parentFormWrapper;
		private IProject m_projectNewCurrentProject = null;
		private bool m_boolIsLockedDown = false;
		private bool m_boolIsFixingSelection = false;
		/// <summary>
		/// These flags track project open and close steps so re-entrant events can tell which phase
		/// is under way.
		/// </summary>
		private bool m_boolClosingProject = false;
		private bool m_boolProjectCloseCancelled = false;
		private bool m_boolIsOpening = false;
		private bool m_boolIsRecentFileOpening = false;
		private bool m_boolIsInitialized = false;

		#endregion Private Attributes

		#endregion Class Attributes

		/// <summary>
		/// When true, the active control is used to resolve the drawing control instead of the
		/// cached instances below.
		/// </summary>
		private bool m_boolUseActiveControl = true;
		private Syrofen.Drawing.Control.Components.GLHydraulicModelControl m_cachedHydraulicModelControl = null;
		private Syrofen.Drawing.Windows.Forms.Components.GLDrawingControl m_cachedDrawingControl = null;
		/// <summary>
		/// Holds the UI model given to the chaining constructor; the base class only receives its
		/// inner model.
		/// </summary>
		SyrofenParentFormUIModelBase m_uiformmodelParent = null;
		private TD.SandDock.DockControl m_dockControlActive;
		private StatusStripItemToolTipHandler m_statusStripItemToolTipHandler;

		#region Class Construction

		/// <summary>
		/// Create an empty <see cref="GraphicalDrawingParentForm"/>.
		/// </summary>
		public GraphicalDrawingParentForm()
		{
            // The docking library has to be activated before InitializeComponent builds any
            // SandDock controls.
            TD.SandDock.SandDockManager.ActivateProduct("<SANDDOCK-DEVELOPER-KEY>");
			
            //
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#region Class Initialization Code

		public GraphicalDrawingParentForm(Syrofen.Drawing.Control.Application.GraphicalParentFormUIModelBase graphicalParentFormUIModel)
			: this((Syrofen.Framework.Windows.Forms.Application.SyrofenParentFormUIModelBase)graphicalParentFormUIModel)
		{
			// The docking library is activated again here because this constructor does not route
			// through the parameterless one; it chains to the UI-model overload instead.
			TD.SandDock.SandDockManager.ActivateProduct("<SANDDOCK-DEVELOPER-KEY>");
            // Docking button texts are static on SandDockLanguage, so they must be set before
            // InitializeComponent creates the dock windows that show them.
            TD.SandDock.SandDockLanguage.AutoHideText = TextManager.Current["AutoHideText"];
            TD.SandDock.SandDockLanguage.CloseText = TextManager.Current["CloseText"];
            TD.SandDock.SandDockLanguage.ScrollLeftText = TextManager.Current["ScrollLeftText"];
            TD.SandDock.SandDockLanguage.ScrollRightText = TextManager.Current["ScrollRightText"];

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The model gets a delegate instead of a control reference, so it always asks this
			// form for the drawing control it currently has.
			GraphicalParentFormModel.SetDrawingControlDelegate(this.GetDrawingControl);
			// The local document-management options are read once here; later changes to them are
			// not seen by this form.
			ProjectWiseIntegrationLocalOptions currOptions = ProjectWiseIntegrationLocalOptions.InstantiateCurrentOptions(ParentFormUIModel.ApplicationModel);
            // This editor always declares support for integration; whether it is actually on
            // depends on the installation directory below.
            ParentFormUIModel.ApplicationModel.ProjectWiseIntegrationOptions.CanSupportProjectWiseIntegration = true;
            ParentFormUIModel.ApplicationModel.ProjectWiseIntegrationOptions.ProjectWiseInstallationDirectory = currOptions.PWDir;
            // Integration counts as enabled only when a non-empty install directory is configured.
            // A null or empty path turns it off.
            ParentFormUIModel.ApplicationModel.ProjectWiseIntegrationOptions.ProjectWiseIntegrationEnabled = currOptions.PWDir != null && currOptions.PWDir.Length > 0 ? true : false;
            ParentFormUIModel.ApplicationModel.ProjectWiseIntegrationOptions.CaptiveEnvironmentEnabled = currOptions.UseCaptiveEnvironment;
            // Marks integration as something each model may set differently, rather than one
            // setting for the whole application.
            ParentFormUIModel.ApplicationModel.ProjectWiseIntegrationOptions.IntegrationVariesPerModel = true;
			// Drop must be allowed so that files dragged onto the window raise the drag events
			// forwarded through IDragDropTarget.
			this.AllowDrop = true;

		}

        /// <summary>
        /// The base form is built from the framework model that the UI model holds; the UI model
        /// itself is kept separately in m_uiformmodelParent.
        /// </summary>
        public GraphicalDrawingParentForm(Syrofen.Framework.Windows.Forms.Application.SyrofenParentFormUIModelBase auiformmodelParent) : base(auiformmodelParent.SyrofenParentFormModel)
        {
            m_uiformmodelParent = auiformmodelParent;
        }

		
		#endregion Class Initialization Code

		#endregion Class Construction

		/// <summary>
		/// The argument is cast straight to DragEventArgs, so a caller must pass a Windows Forms
		/// DragEventArgs or an InvalidCastException follows.
		/// </summary>
		public void DragDropTarget_OnDragEnter(object eventArgs)
		{
			OnDragEnter((DragEventArgs)eventArgs);
		}


		/// <summary>
		/// Same contract as the drag-enter entry point: the object must be a DragEventArgs.
		/// </summary>
		public void DragDropTarget_OnDragDrop(object eventArgs)
		{
			OnDragDrop((DragEventArgs)eventArgs);
		}

		#region Class Clean Up Code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{

			
                    // Runs before the disposing check, but only on an explicit Dispose call and
                    // only when the designer built the aerial view pane; during finalization the
                    // managed child controls are left alone.
                    if (disposing && dockControlAerialView != null && dockControlAerialView.Controls.Count == 1)
                    {
                        // Only a proxy is unwrapped. Its WrappedControl is disposed directly,
                        // because the proxy sitting in the pane is not what owns the overview
                        // drawing.
                        if (dockControlAerialView.Controls[0] is Syrofen.Drawing.Control.Components.AerialViewControlProxy)
                        {
                            if (((Syrofen.Drawing.Control.Components.AerialViewControlProxy)dockControlAerialView.Controls[0]).WrappedControl is Syrofen.Drawing.Control.Components.AerialViewControl)
                            {
                                // Guarding on IsDisposed keeps a second Dispose pass from
                                // disposing the wrapped control twice.
                                if(!((Syrofen.Drawing.Control.Components.AerialViewControlProxy)dockControlAerialView.Controls[0]).WrappedControl.IsDisposed)
                                ((Syrofen.Drawing.Control.Components.AerialViewControlProxy)dockControlAerialView.Controls[0]).WrappedControl.Dispose();

                            }
                        }
                    }
                   
            // Managed state is torn down only on an explicit Dispose; during finalization other
            // managed objects may already be gone.
            if( disposing )
			{
				// Clearing both conversion handlers through their properties rather than the
				// fields lets any setter logic run when the form goes away.
				CoordinateConversionHandler = null;
				PercentConversionHandler = null;
				
				// Dropping the dock-manager map releases the references the form holds to its
				// SandDock managers.
				m_mapDockManagers = null;

				if(components != null)
				{
					components.Dispose();
				}
			}
			// The base class must run last so the form's own handles are still valid while the
			// members above are cleaned up.
			base.Dispose( disposing );
		}
		#endregion Class Clean Up Code

		#region Class Designer Generated Code

		/// <summary>
		/// The designer's component container. It is disposed only on an explicit Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#endregion Class Designer Generated Code
	}
}
