/*
 * Builds the dockable tool panels of a graphical editor's main form and keeps the drawing in step
 * with the open project. InitializeUserControls creates one proxy per panel, some only when a
 * feature flag allows, and routes each proxy's ProxyActivated event to the shared
 * UserControlProxy_ProxyActivated handler. NewDockingUserControlModel maps each DockingManagerType
 * to the matching model from GraphicalEditorFormModelFactory. UpdateDatabaseCaches clears undo
 * history, then recentres the drawing on the midpoint of the base alternative's stored bounding
 * box. InitializeEvents adds domain, scenario, selection, application and project subscriptions
 * after the base ones, and empty virtual hooks let derived classes add statistics, DTM and
 * catchment behaviour.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Syrofen.Drawing.Control;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Components;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Drawing.Control.Application
{
    public abstract partial class GraphicalParentFormUIModelBase
        : Syrofen.Framework.Windows.Forms.Application.SyrofenParentFormUIModelBase, IGraphicalParentFormUIModel, IGraphicalUIAdapter, IParentFormHelper, IPresentationSettingsHelper
    {
        #region Methods
        /// <summary>
        /// Chooses the panel model for a docking manager type by delegating to the graphical
        /// editor's factory. Any type without a case falls to default and yields null, so callers
        /// must handle a null model.
        /// </summary>
        protected override Syrofen.Framework.Application.SyrofenDockingUserControlModel NewDockingUserControlModel(Syrofen.Framework.Application.DockingManagerType atypeDockingManager)
        {
            switch (atypeDockingManager)
            {
                case DockingManagerType.Scenario:
                    return GraphicalParentFormModel.GraphicalEditorFormModelFactory.NewScenarioManagerUserControlModel();

                case DockingManagerType.Alternative:
                    // The alternatives model gets a ZoomToElementHandler bound to the notification
                    // double-click handler, so a zoom request from that panel runs the same code
                    // as double-clicking a user notification.
                    return GraphicalParentFormModel.GraphicalEditorFormModelFactory.NewAlternativesUserControlModel(new ZoomToElementHandler(SyrofenParentFormUIModel_UserNotificationDoubleClicked));

                case DockingManagerType.CalculationOptions:
                    return GraphicalParentFormModel.GraphicalEditorFormModelFactory.NewCalculationOptionsManagerUserControlModel();

                case DockingManagerType.ElementSymbology:
                    return GraphicalParentFormModel.GraphicalEditorFormModelFactory.NewElementSymbologyUserControlModel();

                case DockingManagerType.BackgroundLayers:
                    return GraphicalParentFormModel.GraphicalEditorFormModelFactory.NewBackgroundLayerTreeUserControlModel();

                case DockingManagerType.ComputeCenter:
                    return GraphicalParentFormModel.GraphicalEditorFormModelFactory.NewComputeCenterControlModel();

                case DockingManagerType.DrawingNavigator:
                // Both navigator types fall through to the same case and get the same drawing
                // navigator model.
                case DockingManagerType.PlanningModelNavigatorTreeUserControl:
                    return GraphicalParentFormModel.GraphicalEditorFormModelFactory.NewDrawingNavigatorUserControlModel();

                case DockingManagerType.SelectionSets:
                    return GraphicalParentFormModel.GraphicalEditorFormModelFactory.NewSelectionSetUserControlModel();

                case DockingManagerType.Queries:
                    return GraphicalParentFormModel.GraphicalEditorFormModelFactory.NewQueryUserControlModel();

                case DockingManagerType.Prototypes:
                    return GraphicalParentFormModel.GraphicalEditorFormModelFactory.NewPrototypeUserControlModel(DomainElementTypeIds);

                case DockingManagerType.FlexTables:
                    return GraphicalParentFormModel.GraphicalEditorFormModelFactory.NewFlexTableManagerUserControlModel();

                case DockingManagerType.Graphs:
                    return GraphicalParentFormModel.GraphicalEditorFormModelFactory.NewGraphListViewUserControlModel();

                case DockingManagerType.Profiles:
                    return GraphicalParentFormModel.GraphicalEditorFormModelFactory.NewProfileManagerListViewControlModel();

                case DockingManagerType.Contour:
                    return GraphicalParentFormModel.GraphicalEditorFormModelFactory.NewContourControlModel();

                case DockingManagerType.NamedViews:
                    return GraphicalParentFormModel.GraphicalEditorFormModelFactory.NewNamedViewUserControlModel();

                case DockingManagerType.AerialView:
                    return GraphicalParentFormModel.GraphicalEditorFormModelFactory.NewAerialViewUserControlModel();

                case DockingManagerType.Properties:
                    return GraphicalParentFormModel.GraphicalEditorFormModelFactory.NewPropertyGridUserControlModel();

                case DockingManagerType.AnimationControl:
                    return GraphicalParentFormModel.GraphicalEditorFormModelFactory.NewScenarioAnimationOptionsControlModel();

                case DockingManagerType.UserNotifications:
                    return GraphicalParentFormModel.GraphicalEditorFormModelFactory.NewUserNotificationUserControlModel();

                case DockingManagerType.WorkspaceManager:
                    return GraphicalParentFormModel.GraphicalEditorFormModelFactory.NewWorkspaceManagerUserControlModel();

                case DockingManagerType.ToolTipCustomization:
                    return GraphicalParentFormModel.GraphicalEditorFormModelFactory.NewToolTipsCustomizationUserControlModel();

                case DockingManagerType.ViewAssociations:
                    return GraphicalParentFormModel.GraphicalEditorFormModelFactory.NewViewAssociationsDockingUserControlModel();

                case DockingManagerType.RssFeeds:
                    return GraphicalParentFormModel.GraphicalEditorFormModelFactory.NewRSSFeedsUserControlModel();

                case DockingManagerType.QuickGraph:
                    // NewQuickGraphViewerFormModel and NewScenarioAnimationOptionsControlModel are
                    // passed as method groups, not invoked here, so the quick graph panel can
                    // build viewer and animation models later when it needs them; this form model
                    // is passed alongside them.
                    return GraphicalParentFormModel.GraphicalEditorFormModelFactory.NewQuickGraphDockingUserControlModel(NewQuickGraphViewerFormModel, this, NewScenarioAnimationOptionsControlModel);

                default:
                    return null;
            }
        }

        /// <summary>
        /// Builds a quick graph viewer model for an automatic chart type, from a GraphElement
        /// created with 0 as its first argument and the current project's graph element manager,
        /// numeric presentation manager and domain data set. CurrentGraphicalProject must be set,
        /// or reading its managers throws a NullReferenceException.
        /// </summary>
        protected virtual QuickGraphViewerFormModelBase GetQuickGraphViewerFormModel()
        {
            return NewQuickGraphViewerFormModel(
                new GraphElement(0, CurrentGraphicalProject.GraphElementManager, CurrentGraphicalProject.NumericPresentationManager, CurrentGraphicalProject.DomainDataSet), new GraphRequestedEventArgs(ChartType.Auto));
        }

        #region IParentForm Members

        /// <summary>
        /// Raises OpenCompleted with no arguments; the null check skips the call when no handler is
        /// attached, which would otherwise throw.
        /// </summary>
        protected void OnOpenCompleted()
        {
            if (OpenCompleted != null) OpenCompleted();
        }

        /// <summary>
        /// Raises ImportCompleted only when a handler is attached, the same way OnOpenCompleted
        /// does.
        /// </summary>
        protected void OnImportCompleted()
        {
            if (ImportCompleted != null) ImportCompleted();
        }

        /// <summary>
        /// Raises OpenFailed only when a handler is attached, the same way OnOpenCompleted does.
        /// </summary>
        protected void OnOpenFailed()
        {
            if (OpenFailed != null) OpenFailed();
        }

        #endregion //IParentFormUI Members
        
        #region ActiveWindow IUIAdapter members

        /// <summary>
        /// Refreshes caches for a project and then, for a graphical project with a drawing, moves
        /// the drawing offset to the centre of the model extents. The feature manager is told of
        /// the undo reset at the end in every case.
        /// </summary>
        protected override void UpdateDatabaseCaches(IDomainProject project)
        {
            // Only an open, non-null project has its undo history reset; a null or closed project
            // goes straight to the base cache update.
            if (project != null && project.IsOpen)
            {
                project.UndoManager.Reset();
            }
            base.UpdateDatabaseCaches(project);

            // Non-graphical projects and graphical projects without a drawing skip the offset step
            // entirely and keep their current offset.
            if (project is IGraphicalProject)
            {
                IGraphicalProject gproject = (IGraphicalProject)project;

                if (gproject.Drawing != null)
                {
                    IDrawing d = gproject.Drawing;

                    // The active scenario supplies the alternative ID for index 1, and the
                    // alternative manager for the same index 1 resolves it, so both lookups must
                    // use the same index to find the matching alternative.
                    int activeScenario = project.DomainDataSet.ScenarioManager.ActiveScenarioID;
                    IScenario activeScen = (IScenario)project.DomainDataSet.ScenarioManager.Element(activeScenario);
                    int baseAltID = activeScen.AlternativeID(1);
                    IAlternative activeBaseAlt = (IAlternative)project.DomainDataSet.AlternativeManager(1).Element(baseAltID);

                    IUnitizedField geometryField = (IUnitizedField)activeBaseAlt.SystemRecordField("HMIGeometryBoundingBox");
                    // The working unit is set to feet before reading, so the corner points
                    // returned by GetValue are in feet.
                    geometryField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

                    GeometryPoint[] modelExtents = geometryField.GetValue(baseAltID) as GeometryPoint[];
                    // The stored extents must be exactly two corner points; a null value, a value
                    // of another type or any other length leaves the drawing offset unchanged.
                    if ((modelExtents != null) && (modelExtents.Length == 2))
                    {
                        // Min and Max make the result independent of corner order. Example:
                        // corners (10, 40) and (2, 8) give minX 2, maxX 10, minY 8, maxY 40, so
                        // the offset is 2 + 0.5 × 8 = 6 and 8 + 0.5 × 32 = 24, that is (6, 24).
                        double minX = Math.Min(modelExtents[0].X, modelExtents[1].X);
                        double maxX = Math.Max(modelExtents[0].X, modelExtents[1].X);

                        double minY = Math.Min(modelExtents[0].Y, modelExtents[1].Y);
                        double maxY = Math.Max(modelExtents[0].Y, modelExtents[1].Y);
                        
                        double dblOffsetX = minX + (0.5*(maxX - minX));
                        double dblOffsetY = minY + (0.5*(maxY - minY));

                        // If either midpoint is NaN or infinite, the offset is set to
                        // GeometryPoint.Empty instead of a non-finite point.
                        if (MathLibrary.IsFinite(dblOffsetX) && MathLibrary.IsFinite(dblOffsetY))
                        {
                            d.SetDrawingOffset(new GeometryPoint(dblOffsetX, dblOffsetY));
                        }
                        else
                        {
                            d.SetDrawingOffset(GeometryPoint.Empty);
                        }

                    }
                }
            }
            // Runs for every call, including a null or closed project, after any offset change.
            LayoutController.FeatureManager.NotifyUndoManagerReset(project);
        }
        #endregion

        #region Initialization

        /// <summary>
        /// Creates the docking proxies in a fixed order, each with its name and a ProxyActivated
        /// subscription to UserControlProxy_ProxyActivated. Proxies behind a false feature flag or
        /// condition are not assigned here at all.
        /// </summary>
        protected virtual void InitializeUserControls()
        {
            // The RSS reader proxy is skipped while a test unit is running, even when
            // SupportsRssReader is true.
            if (!TestUnitPermission.IsTestUnitRunning() && SupportsRssReader)
            {
                RssReaderProxy = new Syrofen.Drawing.Control.Components.RssReaderUserControlProxy();
                RssReaderProxy.ProxyActivated += new ProxyActivatedHandler(UserControlProxy_ProxyActivated);
            }
                
            ScenarioManagerProxy = new ScenarioManagerUserControlProxy("ScenarioManagerUserControlProxy");
            ScenarioManagerProxy.ProxyActivated += new ProxyActivatedHandler(UserControlProxy_ProxyActivated);

            // SupportExtendedPeriodSimulation gates two proxies: this animation proxy and, further
            // down, the graphs proxy.
            if (SupportExtendedPeriodSimulation)
            {
                EPSResultsBrowserProxy = new ScenarioAnimationUserControlProxy("ScenarioAnimationUserControlProxy");
                EPSResultsBrowserProxy.ProxyActivated += new ProxyActivatedHandler(UserControlProxy_ProxyActivated);
            }

            AlternativeManagerProxy = new AlternativeManagerUserControlProxy("AlternativeManagerUserControlProxy");
            AlternativeManagerProxy.ProxyActivated += new ProxyActivatedHandler(UserControlProxy_ProxyActivated);

            CalculationOptionsManagerProxy = new CalculationOptionsTreeUserControlProxy("CalculationOptionsUserControlProxy");
            CalculationOptionsManagerProxy.ProxyActivated += new ProxyActivatedHandler(UserControlProxy_ProxyActivated);

            // Both statistics hooks run only when SupportsStatistics is true;
            // InitializeStatisticsProxy is empty here, so statistics panels appear only through
            // overrides.
            if (SupportsStatistics)
            {
                InitializeStatisticsProxy();
                InitializeStatisticsEvents();
            }

            // The DTM hooks run unconditionally but are empty by default, so only overrides create
            // a DTM panel.
            InitializeDTMProxy();
            InitializeDTMEvents();

            PropertyGridProxy = new PropertyGridUserControlProxy("PropertyGridUserControlProxy");
            PropertyGridProxy.ProxyActivated += new ProxyActivatedHandler(UserControlProxy_ProxyActivated);

            if (SupportsQuickGraph)
            {
                QuickGraphProxy = new QuickGraphViewerDockingControlProxy("QuickGraphViewerControlProxy");
                QuickGraphProxy.ProxyActivated += new ProxyActivatedHandler(UserControlProxy_ProxyActivated);
            }

            ElementSymbologyProxy = new ElementSymbologyUserControlProxy("ElementSymbologyUserControlProxy");
            ElementSymbologyProxy.ProxyActivated += new ProxyActivatedHandler(UserControlProxy_ProxyActivated);

            if (SupportExtendedPeriodSimulation)
            {
                GraphsProxy = new GraphListViewUserControlProxy("GraphListViewUserControlProxy");
                GraphsProxy.ProxyActivated += new ProxyActivatedHandler(UserControlProxy_ProxyActivated);
            }

            FlexTableProxy = new FlexTableManagerUserControlProxy("FlexTableManagerUserControlProxy");
            FlexTableProxy.ProxyActivated += new ProxyActivatedHandler(UserControlProxy_ProxyActivated);

            ContoursProxy = new ContourProxy("ContourProxy");
            ContoursProxy.ProxyActivated += new ProxyActivatedHandler(UserControlProxy_ProxyActivated);

            if (SupportsAttributeProfiling)
            {
                ProfilesProxy = new ProfileUserControlProxy("ProfileUserControlProxy");
                ProfilesProxy.ProxyActivated += new ProxyActivatedHandler(UserControlProxy_ProxyActivated);
            }

            SelectionSetProxy = new SelectionSetManagerUserControlProxy("SelectionSetManagerUserControlProxy");
            SelectionSetProxy.ProxyActivated += new ProxyActivatedHandler(UserControlProxy_ProxyActivated);

            NetworkNavigatorProxy = new DrawingNavigatorUserControlProxy("DrawingNavigatorUserControlProxy");
            NetworkNavigatorProxy.ProxyActivated += new ProxyActivatedHandler(UserControlProxy_ProxyActivated);

            // Background layers and the aerial view are both skipped for COM clients and when
            // HmiProduct equals 16. The aerial view is constructed with ParentOwnerWindow cast
            // with as, so an owner that is not a Form is passed as null; its name is set
            // afterwards rather than through the constructor.
            if (!IsComClient && ApplicationModel.Description.HmiProduct != 16)
            {
                BackgroundLayerProxy = new BackgroundLayerUserControlProxy("BackgroundLayerUserControlProxy");
                BackgroundLayerProxy.ProxyActivated += new ProxyActivatedHandler(UserControlProxy_ProxyActivated);

                AerialViewProxy = new AerialViewControlProxy(ParentOwnerWindow as System.Windows.Forms.Form);
                AerialViewProxy.Name = "AerialViewControlProxy";
                AerialViewProxy.ProxyActivated += new ProxyActivatedHandler(UserControlProxy_ProxyActivated);
            }

            // ApplicationModel is cast directly, so an application model that does not implement
            // IMappingApplicationModelCore throws an InvalidCastException here.
            if (((IMappingApplicationModelCore)ApplicationModel).SupportsComputeCenter)
            {
                ComputeCenterProxy = new ComputeCenterUserControlProxy("ComputeCenterUserControlProxy");
                ComputeCenterProxy.ProxyActivated += new ProxyActivatedHandler(UserControlProxy_ProxyActivated);
            }

            // Created through the virtual NewUserNotificationUserControlProxy so a derived class
            // can return its own subclass; the subscription below still applies to whatever it
            // returns.
            UserNotificationProxy = this.NewUserNotificationUserControlProxy("UserNotificationUserControlProxy");
            UserNotificationProxy.ProxyActivated += new ProxyActivatedHandler(UserControlProxy_ProxyActivated);

            QueriesProxy = new QueryControlProxy("m_proxyQueryTreeView");
            QueriesProxy.ProxyActivated += new ProxyActivatedHandler(UserControlProxy_ProxyActivated);

            // The prototype and named view proxies are constructed without a name, so their Name
            // is set as a separate step.
            PrototypeProxy = new PrototypeControlProxy();
            PrototypeProxy.Name = "m_prototypeControlProxy";
            PrototypeProxy.ProxyActivated += new ProxyActivatedHandler(UserControlProxy_ProxyActivated);

            NamedViewProxy = new NamedViewControlProxy();
            NamedViewProxy.Name = "m_namedViewControlProxy";
            NamedViewProxy.ProxyActivated += new ProxyActivatedHandler(UserControlProxy_ProxyActivated);

            if (SupportsWorkspaceManagement)
            {
                // The workspace, tooltips and view association proxies come from factory methods
                // and are created only when their Supports flag is true.
                WorkspaceManagerProxy = NewWorkspaceManagerProxy();
                WorkspaceManagerProxy.ProxyActivated += new ProxyActivatedHandler(UserControlProxy_ProxyActivated);
            }

            if (SupportsTooltipsCustomization)
            {
                TooltipsManagerProxy = NewTooltipsManagerProxy();
                TooltipsManagerProxy.ProxyActivated += new ProxyActivatedHandler(UserControlProxy_ProxyActivated);
            }

            if (SupportsViewAssociationsManager)
            {
                ViewAssociationsManagerProxy = NewViewAssociationsManagerProxy();
                ViewAssociationsManagerProxy.ProxyActivated += new ProxyActivatedHandler(UserControlProxy_ProxyActivated);
            }
        }

        /// <summary>
        /// Default factory for the notification proxy; overrides may return a subclass with the
        /// given name.
        /// </summary>
        protected virtual UserNotificationUserControlProxy NewUserNotificationUserControlProxy(string name)
        {
            return new UserNotificationUserControlProxy(name);
        }

        /// <summary>
        /// Empty by default; InitializeUserControls calls it together with
        /// InitializeStatisticsEvents only when SupportsStatistics is true.
        /// </summary>
        protected virtual void InitializeStatisticsProxy()
        {
        }

        protected virtual void UnloadStatisticsUserControl()
        {
        }

        protected virtual void DoStatisticsLazyInitialization()
        {
        }

        /// <summary>
        /// Empty by default; InitializeUserControls calls it on every run, right before
        /// InitializeDTMEvents.
        /// </summary>
        protected virtual void InitializeDTMProxy()
        {
        }

        protected virtual void UnloadDTMUserControl()
        {
        }

        protected virtual void DoDTMLazyInitialization()
        {
        }

        /// <summary>
        /// Empty by default; InitializeEvents calls it last, after every subscription has been
        /// added.
        /// </summary>
        protected virtual void InitializeCreateCatchment()
        {
        }

        
        protected virtual void DisposeInitializeCreateCatchment()
        {
        }


        /// <summary>
        /// Returns ContourFieldChoiceList itself, so changes made to the returned list affect that
        /// list.
        /// </summary>
        protected virtual IList InitializeFieldsList()
        {
            return ContourFieldChoiceList;
        }

        /// <summary>
        /// Default factory for the multiple-select helper over the domain data set, current
        /// selection and selection event channel; overrides can supply another IMultipleSelectEx.
        /// </summary>
        protected virtual IMultipleSelectEx NewActiveTopologyMultipleSelect(IDomainDataSet domainDataSet, SelectionSetItemCollection currentSelection, DomainSelectionEventChannel domainSelectionEventChannel)
        {
            return new ActiveTopologyMultipleSelect(domainDataSet, currentSelection, domainSelectionEventChannel);
        }

        /// <summary>
        /// Implement all events that will be listened to for IParentFormUI
        /// </summary>
        protected override void InitializeEvents()
        {
            // Base subscriptions are added first. Every handler is attached with +=, so calling
            // InitializeEvents more than once would attach each handler again and run it once per
            // call.
            base.InitializeEvents();
            GraphicalParentFormModel.DomainElementEventChannel.ElementsChanged += HandleDomainElementEventChannel_ElementsChanged;
            GraphicalParentFormModel.SupportElementEventChannel.ElementsChanged += HandleSupportElementEventChannel_ElementsChanged;
            GraphicalParentFormModel.ModelingElementEventChannel.ElementsChanged += HandleModelingElementEventChannel_ElementsChanged;

            // Scenario, active selection and application changes are observed through the
            // graphical parent form model's event channels.
            GraphicalParentFormModel.ScenarioEventChannel.ScenarioChanged += ScenarioEventChannel_ScenarioChanged;
            GraphicalParentFormModel.ActiveSelectionEventChannel.ActiveSelectionChanged += HandleActiveSelectionEventChannel_ActiveSelectionChanged;
            GraphicalParentFormModel.ApplicationEventChannel.ApplicationChanged += ApplicationEventChannel_ApplicationChanged;
            // Project lifecycle events come from the application model's project manager rather
            // than from the form model's channels.
            ApplicationModel.ProjectManager.ProjectClosed += ProjectManager_ProjectClosed;
            ApplicationModel.ProjectManager.ProjectOpening += ProjectManager_ProjectOpening;
            ApplicationModel.ProjectManager.ProjectOpened += ProjectManager_ProjectOpened;
            ApplicationModel.ProjectManager.ProjectChanged += ProjectManager_ProjectChanged;
            InitializeCreateCatchment();
        }

        #endregion //Initialization

        #endregion //Methods
    }
}
