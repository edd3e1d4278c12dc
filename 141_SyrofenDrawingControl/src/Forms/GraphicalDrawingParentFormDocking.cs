/*
 * Sets up the dockable panels, event subscriptions and localized text of the graphical drawing
 * parent form, and declares empty menu and toolbar hooks for subclasses to override.
 * InitializeVisually runs the form's own visual setup, then registers each docking panel through
 * InitializeProxyControl with an icon name and a help ID, gating several panels on capability
 * flags of the UI model, and finally creates the status strip tooltip handler. InitializeEvents
 * subscribes the form to the UI model and to the model's event channels, and DisposeEvents removes
 * those same subscriptions. DisposeEvents also detaches handlers from the wrapped background layer
 * tree, the property grid, the CONNECT drop-down button and the quick graph viewer.
 * DisplayDockedControl finds a registered dock control by name and makes it visible and active,
 * optionally opening it and bringing it to the front.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing.Control.Components;
using TD.SandDock;
using BLL = Syrofen.Drawing.Control.Application;

namespace Syrofen.Drawing.Control.Forms
{
	partial class GraphicalDrawingParentForm
	{
		#region Methods - Initialize

		/// <summary>
		/// Initializes the docking managers.
		/// </summary>
		protected virtual void InitializeDockingManagers()
		{
			// The RSS panel is registered only when the UI model supports it; when the flag is
			// false, this method leaves dockControlRssReader uninitialized.
			if (GraphicalParentFormUIModel.SupportsRssReader)
			{
				// Unlike the other panels, which pass literal numeric strings, this one takes its
				// help ID from StandardHelpIDs.Rss converted to text.
				InitializeProxyControl(GraphicalParentFormUIModel.RssReaderProxy, dockControlRssReader, "rss", Syrofen.Framework.Application.StandardHelpIDs.Rss.ToString());
			}

			// Each call passes the proxy, the dock control that hosts it, an icon name and a help
			// ID string. The scenario and calculation options panels are registered
			// unconditionally.
			InitializeProxyControl(GraphicalParentFormUIModel.ScenarioManagerProxy, dockControlScenarios, "scenarios16", "35002");
			InitializeProxyControl(GraphicalParentFormUIModel.CalculationOptionsManagerProxy, dockControlCalculationOptions, "calculationoptions", "9007");

			if (GraphicalParentFormUIModel.SupportsStatistics)
			{
				InitializeProxyControl(GraphicalParentFormUIModel.StatisticsProxy, dockControlStatistics, "stats", "9008");
			}

			if (GraphicalParentFormUIModel.SupportDTM)
			{
				// This panel uses help ID "32500", the same ID that the contours panel passes
				// further down.
				InitializeProxyControl(GraphicalParentFormUIModel.DTMProxy, dockControlDTM, "dtm",
					"32500");
			}

			InitializeProxyControl(GraphicalParentFormUIModel.ElementSymbologyProxy, dockControlElementSymbology, "elementsymbology", "35069");
			InitializeProxyControl(GraphicalParentFormUIModel.BackgroundLayerProxy, dockControlBackgroundLayers, "backgroundlayers", "35001");

			if (GraphicalParentFormUIModel.SupportsComputeCenter)
			{
				InitializeProxyControl(GraphicalParentFormUIModel.ComputeCenterProxy, dockControlComputeCenter, "computecenter", "1000");
			}

			// The product of the application description is cast to HmiProductBeta so that it can
			// be compared with that enum's members.
			HmiProductBeta product = (HmiProductBeta)ParentFormModel.ApplicationDescription.HmiProduct;
			// For example, WaterGEMS gives "profilepressure" and any product other than WaterCAD,
			// WaterGEMS or Hammer gives "profile". The result is used only as the profiles panel
			// icon.
			string resultIconName = HmiProductBeta.WaterCAD == product || HmiProductBeta.WaterGEMS == product || HmiProductBeta.Hammer == product
				? "profilepressure"
				: "profile";

			InitializeProxyControl(GraphicalParentFormUIModel.ProfilesProxy, dockControlProfiles, resultIconName, "35075");

			// Both the graphs panel and the animation panel depend on extended period simulation
			// support; without that support neither is registered.
			if (GraphicalParentFormUIModel.SupportExtendedPeriodSimulation)
			{
				InitializeProxyControl(GraphicalParentFormUIModel.GraphsProxy, dockControlGraphs, "graphmanager16", "35081");
				InitializeProxyControl(GraphicalParentFormUIModel.EPSResultsBrowserProxy, dockControlAnimationControl, "animationcontrol", "35062");
			}

			if (GraphicalParentFormUIModel.SupportsQuickGraph)
			{
				InitializeProxyControl(GraphicalParentFormUIModel.QuickGraphProxy, dockControlQuickGraph, "quickgraph", "81250");
			}

			// The panels from here through contours are registered for every product and
			// configuration.
			InitializeProxyControl(GraphicalParentFormUIModel.SelectionSetProxy, dockControlSelectionSets, "selectionsets", "35068");
			InitializeProxyControl(GraphicalParentFormUIModel.FlexTableProxy, dockControlFlexTables, "flextable", "35057");
			InitializeProxyControl(GraphicalParentFormUIModel.NetworkNavigatorProxy, dockControlDrawingNavigator, "drawingnavigator", "35052");
			InitializeProxyControl(GraphicalParentFormUIModel.PropertyGridProxy, dockControlProperties, "properties", "35059");
			InitializeProxyControl(GraphicalParentFormUIModel.AlternativeManagerProxy, dockControlAlternatives, "alternatives", "35003");
			InitializeProxyControl(GraphicalParentFormUIModel.UserNotificationProxy, dockControlUserNotifications, "usernotifications", "9024");
			InitializeProxyControl(GraphicalParentFormUIModel.QueriesProxy, dockControlQuery, "queries", "9009");
			InitializeProxyControl(GraphicalParentFormUIModel.PrototypeProxy, dockControlPrototypes, "prototypes", "30800");
			InitializeProxyControl(GraphicalParentFormUIModel.NamedViewProxy, dockControlNamedViews, "namedview", "9000");
			InitializeProxyControl(GraphicalParentFormUIModel.AerialViewProxy, dockControlAerialView, "aerialview", "9001");
			InitializeProxyControl(GraphicalParentFormUIModel.ContoursProxy, dockControlContour, "contours", "32500");
			
			if (GraphicalParentFormUIModel.SupportsWorkspaceManagement)
			{
				// The workspace manager and the tooltips manager both pass the "worksheet" icon
				// name.
				InitializeProxyControl(GraphicalParentFormUIModel.WorkspaceManagerProxy, dockControlWorkspaceManager, "worksheet", "45004");
			}

	        if (GraphicalParentFormUIModel.SupportsTooltipsCustomization)
	        {
	            // The tooltips and view associations panels pass an empty help ID.
	            InitializeProxyControl(GraphicalParentFormUIModel.TooltipsManagerProxy, dockControlTooltipsWorkspace, "worksheet", "");
	        }

	        if (GraphicalParentFormUIModel.SupportsViewAssociationsManager)
	        {
	            InitializeProxyControl(GraphicalParentFormUIModel.ViewAssociationsManagerProxy, dockControlViewAssociationsWorkspace, "blankicon", "");
	        }
	    }

	    /// <summary>
	    /// The control is looked up by its Name in DockList, so a control that was never added
	    /// there under that name is silently ignored. Visible is always set to true, but Open runs
	    /// only when aboolVisible is set and BringToFront only when aboolBringToTop is set. Select,
	    /// Focus and Activate then run for every registered control.
	    /// </summary>
	    protected void DisplayDockedControl(System.Windows.Forms.Control acontrol, bool aboolVisible, bool aboolBringToTop)
		{
			// acontrol must not be null, because its Name is read before any check.
			if (DockList.Contains(acontrol.Name))
			{
				DockControl control = (DockControl)DockList[acontrol.Name];
				control.Visible = true;

				// When IsOnScreen rejects the stored floating location, the control is moved to
				// the top-left corner of the primary screen's working area, for example (0, 40)
				// when the working area begins below a 40-pixel taskbar at the top.
				if (!IsOnScreen(control.FloatingLocation))
				{
					control.FloatingLocation = new Point(Screen.PrimaryScreen.WorkingArea.Left, Screen.PrimaryScreen.WorkingArea.Top);
				}

				// The dock situation is tested before Open runs below, so feature tracking is
				// decided on the state the control had when this method was entered.
				if (DockSituation.None == control.DockSituation)
				{
					Guid featureID = Guid.Empty;
					// A control starts tracking only when DockingManagerGUIDs holds an entry for
					// its name that is not Guid.Empty.
					if (DockingManagerGUIDs.TryGetValue(acontrol.Name, out featureID))
					{
						if (Guid.Empty != featureID)
						{
							ParentFormModel.LicensedFeatureSet.StartFeatureTracking(null, featureID);
						}
					}
				}

				if (aboolVisible)
				{
					control.Open();
				}

				if (aboolBringToTop)
				{
					control.BringToFront();
				}

				control.Select();
				control.Focus();
				control.Activate();
			}
		}

		#endregion Methods - Initialize

		#region Methods - Init Virtual

		/// <summary>
		/// Initialize the bindings based on the current model.
		/// </summary>
		protected override void InitializeBindings()
		{
			// Help is set up before base.InitializeBindings runs.
			SetupHelp();

            base.InitializeBindings();
		}

		/// <summary>
		/// Initialize the event handlers.
		/// </summary>
		protected override void InitializeEvents()
		{
			// Every subscription added here has a matching removal in DisposeEvents. Any new
			// subscription needs its own removal there, or the event source keeps a reference to
			// this form.
			GraphicalParentFormUIModel.OpenCompleted += GraphicalParentFormUIModel_OpenCompleted;
			GraphicalParentFormUIModel.ImportCompleted += GraphicalParentFormUIModel_ImportCompleted;
			GraphicalParentFormUIModel.OpenFailed += GraphicalParentFormUIModel_OpenFailed;

			GraphicalParentFormModel.ProjectEventChannel.ProjectOpening += ProjectEventChannel_ProjectOpening;
			GraphicalParentFormModel.ProjectEventChannel.ProjectOpened += ProjectEventChannel_ProjectOpened;
            GraphicalParentFormModel.ProjectEventChannel.ProjectChanged += ProjectEventChannel_ProjectChanged;
			GraphicalParentFormModel.ProjectEventChannel.ProjectDirtyChanged += ProjectEventChannel_ProjectDirtyChanged;
			GraphicalParentFormModel.ProjectEventChannel.ProjectRenamed += ProjectEventChannel_ProjectRenamed;
			GraphicalParentFormModel.ProjectEventChannel.ProjectClosing += ProjectEventChannel_ProjectClosing;
	        GraphicalParentFormModel.ProjectEventChannel.ProjectClosed += ProjectEventChannel_ProjectClosed;

            GraphicalParentFormModel.DomainElementEventChannel.ElementsChanged += DomainElementEventChannel_ElementsChanged;
            GraphicalParentFormModel.SearchResultsEventChannel.SearchResultsChanged += SearchResultsEventChannel_SearchResultsChanged;
            GraphicalParentFormModel.DomainSelectionEventChannel.SelectionChanged += DomainSelectionEventChannel_SelectionChanged;           
            GraphicalParentFormModel.ActiveSelectionEventChannel.ActiveSelectionChanged += ActiveSelectionEventChannel_ActiveSelectionChanged;            
			GraphicalParentFormModel.ScenarioEventChannel.ScenarioChanged += ScenarioEventChannel_ScenarioChanged;
			GraphicalParentFormModel.ApplicationEventChannel.ApplicationChanged += ApplicationEventChannel_ApplicationChanged;		
			GraphicalParentFormModel.ShowDockingManagerRequestedEventChannel.ShowDockingManagerRequested += ShowDockingManagerRequestedEventChannel_ShowDockingManagerRequested;	
			LayoutController.ToolSelected += LayoutController_ToolSelected;			
		}

		/// <summary>
		/// Dispose the event handlers.
		/// </summary>
		protected override void DisposeEvents()
		{
			// These removals mirror the subscriptions made in InitializeEvents, one for one.
			GraphicalParentFormUIModel.OpenCompleted -= GraphicalParentFormUIModel_OpenCompleted;
			GraphicalParentFormUIModel.ImportCompleted -= GraphicalParentFormUIModel_ImportCompleted;
			GraphicalParentFormUIModel.OpenFailed -= GraphicalParentFormUIModel_OpenFailed;

			GraphicalParentFormModel.ProjectEventChannel.ProjectOpening -= ProjectEventChannel_ProjectOpening;
			GraphicalParentFormModel.ProjectEventChannel.ProjectOpened -= ProjectEventChannel_ProjectOpened;
		    GraphicalParentFormModel.ProjectEventChannel.ProjectChanged -= ProjectEventChannel_ProjectChanged;
			GraphicalParentFormModel.ProjectEventChannel.ProjectDirtyChanged -= ProjectEventChannel_ProjectDirtyChanged;
			GraphicalParentFormModel.ProjectEventChannel.ProjectRenamed -= ProjectEventChannel_ProjectRenamed;
			GraphicalParentFormModel.ProjectEventChannel.ProjectClosing -= ProjectEventChannel_ProjectClosing;
	        GraphicalParentFormModel.ProjectEventChannel.ProjectClosed -= ProjectEventChannel_ProjectClosed;

            GraphicalParentFormModel.DomainElementEventChannel.ElementsChanged -= DomainElementEventChannel_ElementsChanged;
			GraphicalParentFormModel.SearchResultsEventChannel.SearchResultsChanged -= SearchResultsEventChannel_SearchResultsChanged;
            GraphicalParentFormModel.DomainSelectionEventChannel.SelectionChanged -= DomainSelectionEventChannel_SelectionChanged;
            GraphicalParentFormModel.ActiveSelectionEventChannel.ActiveSelectionChanged -= ActiveSelectionEventChannel_ActiveSelectionChanged;
            GraphicalParentFormModel.ScenarioEventChannel.ScenarioChanged -= ScenarioEventChannel_ScenarioChanged;			
			GraphicalParentFormModel.ApplicationEventChannel.ApplicationChanged -= ApplicationEventChannel_ApplicationChanged;
			GraphicalParentFormModel.ShowDockingManagerRequestedEventChannel.ShowDockingManagerRequested -= ShowDockingManagerRequestedEventChannel_ShowDockingManagerRequested;
			LayoutController.ToolSelected -= LayoutController_ToolSelected;

            // The background layer handlers are not attached in InitializeEvents. They are
            // detached here only when both the proxy and its wrapped control exist. The direct
            // cast requires the wrapped control to be a BackgroundLayerTreeControl. Removing a new
            // delegate instance works because delegate equality compares the target and the
            // method.
            if (GraphicalParentFormUIModel.BackgroundLayerProxy != null && GraphicalParentFormUIModel.BackgroundLayerProxy.WrappedControl != null)
            {
                ((BackgroundLayerTreeControl)GraphicalParentFormUIModel.BackgroundLayerProxy.WrappedControl).TreeNodeAdded -= new TreeNodeAddedEventHandler(BackgroundLayerTreeControl_TreeNodeAdded);
                ((BackgroundLayerTreeControl)GraphicalParentFormUIModel.BackgroundLayerProxy.WrappedControl).TreeNodeRemoved -= new TreeNodeRemovedEventHandler(BackgroundLayerTreeControl_TreeNodeRemoved);
                ((BackgroundLayerTreeControl)GraphicalParentFormUIModel.BackgroundLayerProxy.WrappedControl).TreeNodeChanged -= new TreeNodeChangedEventHandler(BackgroundLayerTreeControl_TreeNodeChanged);
                ((BackgroundLayerTreeControl)GraphicalParentFormUIModel.BackgroundLayerProxy.WrappedControl).TreeNodeSelectionEdited -= new SelectionEditedEventHandler(BackgroundLayerTreeControl_TreeNodeSelectionEdited);
                ((BackgroundLayerTreeControl)GraphicalParentFormUIModel.BackgroundLayerProxy.WrappedControl).BackgroundLayerAdded -= new Control.Adapting.BackgroundLayerAddedDelegate(BackgroundLayerTreeControl_BackgroundLayerAdded);
                ((BackgroundLayerTreeControl)GraphicalParentFormUIModel.BackgroundLayerProxy.WrappedControl).BackgroundLayerRemoved -= new Control.Adapting.BackgroundLayerRemovedDelegate(BackgroundLayerTreeControl_BackgroundLayerRemoved);
                ((BackgroundLayerTreeControl)GraphicalParentFormUIModel.BackgroundLayerProxy.WrappedControl).BackgroundLayerVirtualMapRefresh -= new Control.Adapting.BackgroundLayerVirtualMapRefreshDelegate(BackgroundLayerTreeControl_BackgroundLayerVirtualMapRefresh);
                ((BackgroundLayerTreeControl)GraphicalParentFormUIModel.BackgroundLayerProxy.WrappedControl).BackgroundLayerVirtualMapReset -= new Control.Adapting.BackgroundLayerVirtualMapResetDelegate(BackgroundLayerTreeControl_BackgroundLayerVirtualMapReset);
            }
			// The condition checks PropertyGridProxy, but the handler is removed from
			// PropertyGridControl.
			if (GraphicalParentFormUIModel.PropertyGridProxy != null && GraphicalParentFormUIModel.PropertyGridControl != null)
			{
				GraphicalParentFormUIModel.PropertyGridControl.PropertyEditorModelChanged -= new PropertyEditorModelChangedHandler(PropertyGridControl_PropertyEditorModelChanged);
			}
			
			// The drop-down button may not exist, so its handler is removed only when the field is
			// set.
			if (null != connectClientDropDownButton)
				connectClientDropDownButton.DropDownItemClicked -= CONNECTClientDropDownButton_Clicked;

            // The quick graph handler is removed only when the feature is supported and a proxy
            // exists. The "as" cast skips the removal when the wrapped control is not a
            // QuickGraphViewerDockingControl.
            if (GraphicalParentFormUIModel.SupportsQuickGraph)
            {
                if (GraphicalParentFormUIModel.QuickGraphProxy != null)
                {
                    QuickGraphViewerDockingControl quickView = GraphicalParentFormUIModel.QuickGraphProxy.WrappedControl as QuickGraphViewerDockingControl;
                    if (quickView != null)
                        quickView.TitleUpdateRequested -= new TitleUpdateRequestedEventHandler(QuickViewGraph_TitleUpdateRequested);
                }
            }
		}

		/// <summary>
		/// Initialize the text with the current language.
		/// </summary>
		protected override void InitializeText()
		{
			// Menu and toolbar text go through the overridable hooks first; both hooks are empty
			// in this class.
			InitializeMenuText();
			InitializeToolbarText();

			// Each label is looked up by key in TextManager.Current, so the text follows the
			// current language.
			statusBarItemZoom.ToolTipText = TextManager.Current["ZoomLevelToltip"];

			dockControlElementSymbology.Text = TextManager.Current["ElementSymbologyUserControlProxyLabel"];
			dockControlBackgroundLayers.Text = TextManager.Current["BackgroundLayerUserControlProxyLabel"];
			dockControlUserNotifications.Text = TextManager.Current["UserNotificationUserControlProxyLabel"];
			dockControlWorkspaceManager.Text = TextManager.Current["CustomizationsManagerProxyLabel"];
			dockControlPrototypes.Text = TextManager.Current["agis.Prototypes"];
			dockControlAnimationControl.Text = TextManager.Current["ScenarioAnimationUserControlProxyLabel"];
			dockControlDrawingNavigator.Text = TextManager.Current["DrawingNavigatorUserControlProxyLabel"];
			dockControlSelectionSets.Text = TextManager.Current["SelectionSetManagerUserControlProxyLabel"];
			dockControlQuery.Text = TextManager.Current["agis.Queries"];
			dockControlScenarios.Text = TextManager.Current["ScenarioManagerUserControlProxyLabel"];
			dockControlAlternatives.Text = TextManager.Current["AlternativeManagerUserControlProxyLabel"];
			dockControlCalculationOptions.Text = TextManager.Current["CalculationOptionsUserControlProxyLabel"];

			// The statistics, DTM and quick graph labels are set only when the matching panel was
			// registered. Other labels, such as graphs and compute center, are set whatever the
			// capability flags say.
			if (GraphicalParentFormUIModel.SupportsStatistics)
				dockControlStatistics.Text = TextManager.Current["StatisticsControlProxyLabel"];

			if (GraphicalParentFormUIModel.SupportDTM)
			{
				dockControlDTM.Text = TextManager.Current["DTMControlProxyLabel"];
			}

			dockControlFlexTables.Text = TextManager.Current["FlexTableManagerUserControlProxyLabel"];
			dockControlGraphs.Text = TextManager.Current["GraphListViewUserControlProxyLabel"];
			if (GraphicalParentFormUIModel.SupportsQuickGraph)
				dockControlQuickGraph.Text = TextManager.Current["QuickViewGraph"];
			dockControlProfiles.Text = TextManager.Current["ProfileUserControlProxyLabel"];
			dockControlContour.Text = TextManager.Current["ContourProxyLabel"];
			dockControlNamedViews.Text = TextManager.Current["m_namedViewControlProxyLabel"];
			dockControlProperties.Text = TextManager.Current["Properties"];
			dockControlAerialView.Text = TextManager.Current["AerialViewControlProxyLabel"];
			dockControlComputeCenter.Text = TextManager.Current["ComputeCenterUserControlProxyLabel"];			
		}

        /// <summary>
        /// Empty hook for subclasses that supply their own menu text.
        /// </summary>
        virtual protected void InitializeMenuText()
		{			
		}

		virtual protected void InitializeToolbarText()
		{			
		}

		/// <summary>
		/// Initialize the visual properties of the form.
		/// </summary>
		protected override void InitializeVisually()
		{
			// InitializeVisuallyImpl runs first, then the docking panels are registered, and the
			// status strip tooltip handler is created last.
			InitializeVisuallyImpl();
			InitializeDockingManagers();
			InitializeStatusStripTooltipHandler();
            // The tracking panel is shown only when the application model supports change logging
            // for domain elements.
            statusBarPanelTracking.Visible = ParentFormUIModel.ApplicationModel.SupportsDomainElementChangeLogging;
		}

		#endregion Methods - Init Virtual

		#region Methods - Init MenusAndToolbars

		/// <summary>
		/// The menu hooks run in a fixed order, and the common menus and toolbars run last. No
		/// toolbar-specific hook is called from here.
		/// </summary>
		protected void InitializeDefaultMenus()
		{
			InitializeEditMenu();
			InitializeAnalysisMenu();
			InitializeComponentsMenu();
			InitializeReportMenu();
			InitializeToolsMenu();
			InitializeHelpMenu();
			InitializeCommonMenusAndToolbars();
		}

		/// <summary>
		/// Empty in this class; a subclass supplies the default toolbars.
		/// </summary>
		virtual protected void InitializeDefaultToolbars()
		{			
		}

		virtual protected void InitializeEditMenu()
		{			
		}

		virtual protected void InitializeSelectToolbar()
		{			
		}

		virtual protected void InitializeAnalysisMenu()
		{
		}

		virtual protected void InitializeAnalysisToolbar()
		{
		}

		virtual protected void InitializeComputeToolbar()
		{			
		}

        virtual protected void InitializeComponentsMenu()
		{			
		}

		virtual protected void InitializeComponentsToolbar()
		{			
		}

		virtual protected void InitializeReportMenu()
		{			
		}

		virtual protected void InitializeReportToolbar()
		{			
		}

        virtual protected void InitializeToolsMenu()
        {
        }

		virtual protected void InitializeToolsToolbar()
		{			
		}

		virtual protected void InitializeHelpMenu()
		{						
		}

		virtual protected void InitializeHelpToolbar()
		{			
		}

		virtual protected void InitializeCommonMenusAndToolbars()
		{			
		}

        /// <summary>
        /// Empty hook for subclasses to reset their drawing toolbar buttons.
        /// </summary>
        virtual protected void ResetDrawingToolbarButtons()
        {
        }

        virtual protected void SetupFlexTableDropdown()
        {
        }

        /// <summary>
        /// The New... factory hooks return null in this class; an override supplies the actual list
        /// of items.
        /// </summary>
        virtual protected IList NewLayoutMenuItems()
        {
            return null;
        }

        virtual protected IList NewDrawingToolbarButtons()
        {
            return null;
        }

        virtual protected IList NewSelectByElementMenuItems()
        {
            return null;
        }

        virtual protected IList NewSelectByElementToolbarMenuItems()
        {
            return null;
        }
        
        virtual protected IList NewSelectByAttributeMenuItems()
        {
            return null;
        }

        virtual protected IList NewSelectByAttributeToolbarMenuItems()
        {
            return null;
        }

        virtual protected IList NewFlexTableMenuItems()
        {
            return null;
        }

        virtual protected IList NewFlexTableToolbarMenuItems()
        {
            return null;
        }

		#endregion Methods - Init MenusAndToolbars

		#region Methods - Status Tip Handler

		/// <summary>
		/// Creates a status strip item tool tip handler.
		/// </summary>
		private void InitializeStatusStripTooltipHandler()
		{
			// The handler is built over statusBarGraphical and the form's components container and
			// is stored in m_statusStripItemToolTipHandler. A second call replaces the stored
			// handler.
			m_statusStripItemToolTipHandler = new StatusStripItemToolTipHandler(statusBarGraphical, components);
		}
		#endregion Methods - Status Tip Handler
	}
}
