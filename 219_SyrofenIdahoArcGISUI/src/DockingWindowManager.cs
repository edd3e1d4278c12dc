/*
 * Coordinates the extension's ArcMap dockable windows. One shared instance, created by
 * GetInstance, subscribes on construction to the product's active-selection, search-results and
 * show-docking-manager event channels and turns those events into Show calls. Each Show method
 * looks up an ArcMap dockable window by its ProgId string through IDockableWindowManager, which is
 * obtained lazily from the running application. It then switches a lazily created form to the
 * wanted tab and shows the window. Several request types share one host window and differ only in
 * the tab selected, and Dispose unsubscribes the handlers when they are attached.
 */
using System;
using ESRI.ArcGIS.esriSystem;
using Syrofen.Support.Support;
using ESRI.ArcGIS.Display;

namespace Syrofen.Idaho.ArcGIS.UI
{
    using ArcMapUI = ESRI.ArcGIS.ArcMapUI;
    using Display = ESRI.ArcGIS.Display;
    using Framework = ESRI.ArcGIS.Framework;
    using SystemUI = ESRI.ArcGIS.SystemUI;

    /// <summary>
    /// Disposable because it holds subscriptions on application-wide event channels; Dispose is
    /// what detaches them.
    /// </summary>
    public class DockingWindowManager : IDisposable
    {
        /// <summary>
        /// Shared instance returned by GetInstance; it is created on the first call and nothing in
        /// this class clears it afterwards.
        /// </summary>
        static DockingWindowManager m_instance;
        /// <summary>
        /// Cached ArcMap dockable window manager, filled by the DockableWindowManager property the
        /// first time it is read; the Show methods use this field directly only after reading that
        /// property.
        /// </summary>
        Framework.IDockableWindowManager m_dockableWindowManager = null;

        /// <summary>
        /// Tab-owning forms, each created on first access through the matching property and then
        /// reused, so repeated Show calls select tabs on the same instance.
        /// </summary>
        PropertyGridForm m_propertyGridForm;
        QuickGraphForm m_quickGraphForm;
        ModelingPropertiesForm m_modelingPropertiesForm;
        ModelingForm m_modelingForm;
        UserNotificationForm m_userNotificationForm;
        AnimationForm m_animationForm;
        ProfilesForm m_profilesForm;
        MetersAndCurvesForm m_metersAndCurvesForm;

        /// <summary>
        /// True while the three event handlers are attached; set at the end of
        /// InitializeEventChannel and cleared by RemoveEventChannel, it keeps Dispose from
        /// unsubscribing twice.
        /// </summary>
        bool m_isEventChannelInitialized = false;

        #region Constructor

        /// <summary>
        /// Private so that instances come only from GetInstance. A new object always starts with
        /// the flag false, so construction always attaches the handlers, and it needs
        /// ApplicationManagerBase to already hold a parent form UI model of the WaterGEMS type.
        /// </summary>
        private DockingWindowManager() 
        {
            if (!m_isEventChannelInitialized)
            {
                InitializeEventChannel();
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Created with its constructor on first read; ShowProperties and ShowCustomizations both
        /// select tabs on this one instance.
        /// </summary>
        public PropertyGridForm PropertyGridForm
        {
            get
            {
                if (m_propertyGridForm == null)
                {
                    m_propertyGridForm = new PropertyGridForm();
                }
                return m_propertyGridForm;
            }
        }

        /// <summary>
        /// Lazily created on first read and used only by ShowQuickGraph in this class.
        /// </summary>
        public QuickGraphForm QuickGraphForm
        {
            get
            {
                if (m_quickGraphForm == null)
                {
                    m_quickGraphForm = new QuickGraphForm();
                }
                return m_quickGraphForm;
            }
        }

        /// <summary>
        /// Shared by five Show methods (selection sets, drawing navigator, queries, prototypes,
        /// named views), all of which reuse the one instance created here.
        /// </summary>
        public ModelingPropertiesForm ModelingPropertiesForm
        {
            get
            {
                if (m_modelingPropertiesForm == null)
                {
                    m_modelingPropertiesForm = new ModelingPropertiesForm();
                }
                return m_modelingPropertiesForm;
            }
        }

        /// <summary>
        /// Lazily created; projects, scenarios, alternatives and calculation options all select
        /// their tabs on this instance.
        /// </summary>
        public ModelingForm ModelingForm
        {
            get
            {
                if (m_modelingForm == null)
                {
                    m_modelingForm = new ModelingForm();
                }
                return m_modelingForm;
            }
        }

        /// <summary>
        /// Lazily created on first read; only ShowUserNotifications uses it here.
        /// </summary>
        public UserNotificationForm UserNotificationForm
        {
            get
            {
                if (m_userNotificationForm == null)
                {
                    m_userNotificationForm = new UserNotificationForm();
                }
                return m_userNotificationForm;
            }
        }

        /// <summary>
        /// Backs three Show methods: animation, fire flow navigator and flushing results navigator.
        /// </summary>
        public AnimationForm AnimationForm
        {
            get
            {
                if (m_animationForm == null)
                {
                    m_animationForm = new AnimationForm();
                }
                return m_animationForm;
            }
        }
        /// <summary>
        /// Backs the flex tables, graphs, profiles and contours tabs; created at most once per
        /// manager instance.
        /// </summary>
        public ProfilesForm ProfilesForm
        {
            get
            {
                if (m_profilesForm == null)
                {
                    m_profilesForm = new ProfilesForm();
                }

                return m_profilesForm;
            }
        }

        /// <summary>
        /// Backs the totalizing flow meter, hydrant flow curve, system head curve and combination
        /// pump curve tabs.
        /// </summary>
        public MetersAndCurvesForm MetersAndCurvesForm
        {
            get
            {
                if (m_metersAndCurvesForm == null)
                {
                    m_metersAndCurvesForm = new MetersAndCurvesForm();
                }

                return m_metersAndCurvesForm;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Lazy singleton accessor. The first call builds the manager, which subscribes to the
        /// event channels, so that call must come after the application manager and its parent form
        /// model exist. Later calls return the same object.
        /// </summary>
        static public DockingWindowManager GetInstance() 
        {
            if (m_instance == null)
            {
                m_instance = new DockingWindowManager();
            }
            return m_instance; 
        }

        /// <summary>
        /// Shows nothing itself. It fetches the show-docking-manager action for the given tracking
        /// GUID and type from the application model's action factory and executes it. Requests
        /// arriving on the ShowDockingManagerRequested channel are routed to a Show method by the
        /// handler below.
        /// </summary>
        public void ShowDockingWindow(Guid featureTrackingGUID, Syrofen.Framework.Application.DockingManagerType dockingManagerType)
        {
            Syrofen.Framework.Application.IApplicationModel appModel = Syrofen.ArcGIS.ApplicationManagerBase.GetInstance().ApplicationModel;
            appModel.GetActionFactory<Syrofen.Framework.Support.Actions.ActionFactory>().GetShowDockingManagerAction(featureTrackingGUID, dockingManagerType).Execute();
        }

        #endregion //Public Methods

        /// <summary>
        /// gets the dockable window manager lazily
        /// </summary>
        private Framework.IDockableWindowManager DockableWindowManager
        {

            // The COM casts run only until one read succeeds; after that the cached interface is
            // returned. A failing cast throws InvalidCastException and leaves the field null, so a
            // later read tries again.
            get
            {
                if (m_dockableWindowManager == null)
                {
                    // get the framework dockable window interface
                    Syrofen.ArcGIS.IApplicationManager appMgr = Syrofen.ArcGIS.ApplicationManagerBase.GetInstance();
                    // The host application object is cast to IMxApplication and then, through COM,
                    // to IDockableWindowManager; both casts apply to the one application object.
                    ArcMapUI.IMxApplication mxApp = (ArcMapUI.IMxApplication)appMgr.Application;
                    m_dockableWindowManager = (Framework.IDockableWindowManager)mxApp;
                }
                return m_dockableWindowManager;
            }
        }

        #region Private Methods

        /// <summary>
        /// Reaches the product's parent form model through the application manager; the cast to
        /// WaterGEMSParentFormUIModel throws if another model type is installed. The flag is set
        /// only after all three subscriptions succeed, so a throw part way leaves it false.
        /// </summary>
        private void InitializeEventChannel()
        {
            Syrofen.ArcGIS.IApplicationManager appMgr = Syrofen.ArcGIS.ApplicationManagerBase.GetInstance();
            Syrofen.Idaho.Application.WaterGEMSParentFormUIModel waterGemsParentFormUIModel = (Syrofen.Idaho.Application.WaterGEMSParentFormUIModel)appMgr.ParentFormSurrogate.ParentFormUIModel;
            Syrofen.WaterProduct.Application.WaterProductParentFormModel waterProductParentFormUIModel = waterGemsParentFormUIModel.IdahoParentFormModel;
            waterProductParentFormUIModel.ActiveSelectionEventChannel.ActiveSelectionChanged += new Syrofen.Framework.Support.ActiveSelectionChangedEventHandler(HandleActiveSelectionChanged);
            waterProductParentFormUIModel.SearchResultsEventChannel.SearchResultsChanged += new Syrofen.Framework.Support.SearchResultsChangedHandler(HandleSearchResultsChanged);
            // This channel lives on the application model itself, not on the product parent form
            // model like the two channels above.
            appMgr.ApplicationModel.ShowDockingManagerRequestedEventChannel.ShowDockingManagerRequested += new Syrofen.Framework.Support.ShowDockingManagerRequestedHandler(ShowDockingManagerRequestedEventChannel_ShowDockingManagerRequested);
            m_isEventChannelInitialized = true;
        }

        /// <summary>
        /// Mirrors InitializeEventChannel: it walks the same path to the same channels and must
        /// reach the same model objects, otherwise the removals find nothing to detach.
        /// </summary>
        private void RemoveEventChannel()
        {
            Syrofen.ArcGIS.IApplicationManager appMgr = Syrofen.ArcGIS.ApplicationManagerBase.GetInstance();
            Syrofen.Idaho.Application.WaterGEMSParentFormUIModel waterGemsParentFormUIModel = (Syrofen.Idaho.Application.WaterGEMSParentFormUIModel)appMgr.ParentFormSurrogate.ParentFormUIModel;
            Syrofen.WaterProduct.Application.WaterProductParentFormModel waterProductParentFormUIModel = waterGemsParentFormUIModel.IdahoParentFormModel;
            // Removing with a new delegate works because delegates compare equal when they wrap
            // the same method on the same target, here this instance.
            waterProductParentFormUIModel.ActiveSelectionEventChannel.ActiveSelectionChanged -= new Syrofen.Framework.Support.ActiveSelectionChangedEventHandler(HandleActiveSelectionChanged);
            waterProductParentFormUIModel.SearchResultsEventChannel.SearchResultsChanged -= new Syrofen.Framework.Support.SearchResultsChangedHandler(HandleSearchResultsChanged);
            appMgr.ApplicationModel.ShowDockingManagerRequestedEventChannel.ShowDockingManagerRequested -= new Syrofen.Framework.Support.ShowDockingManagerRequestedHandler(ShowDockingManagerRequestedEventChannel_ShowDockingManagerRequested);
            // Cleared so that a second Dispose call does not try to unsubscribe again.
            m_isEventChannelInitialized = false;
        }

        /// <summary>
        /// Events with EnsureVisible false are ignored; true brings up the property grid window on
        /// its Properties tab.
        /// </summary>
        private void HandleActiveSelectionChanged(object sender, Syrofen.Framework.Support.ActiveSelectionChangedEventArgs e)
        {
            if (e.EnsureVisible)
            {
                ShowProperties();
            }
        }

        /// <summary>
        /// Search result changes that must be visible open the drawing navigator tab of the
        /// modeling properties window; all others are ignored.
        /// </summary>
        private void HandleSearchResultsChanged(object sender, Syrofen.Framework.Support.SearchResultsChangedEventArgs e)
        {
            if (e.EnsureVisible)
            {
                ShowDrawingNavigator();
            }
        }

        /// <summary>
        /// Maps each DockingManagerType to its Show method, and every Show method does nothing if
        /// ArcMap has no dockable window with the expected ProgId. For example, a FlexTables
        /// request calls ShowFlexTables, which selects the flex tables tab of the profiles window
        /// before showing it.
        /// </summary>
        private void ShowDockingManagerRequestedEventChannel_ShowDockingManagerRequested(object sender, Syrofen.Framework.Support.DockingManagerEventArgs e)
        {
            switch (e.DockingManagerType)
            {
                case Syrofen.Framework.Application.DockingManagerType.Alternative:
                    ShowAlternatives();
                    break;
                case Syrofen.Framework.Application.DockingManagerType.AnimationControl:
                    ShowAnimation();
                    break;
                case Syrofen.Framework.Application.DockingManagerType.CalculationOptions:
                    ShowCalculationOptions();
                    break;
                case Syrofen.Framework.Application.DockingManagerType.CombinationPumpCurve:
                    ShowCombinationPumpCurves();
                    break;
                case Syrofen.Framework.Application.DockingManagerType.Contour:
                    ShowContours();
                    break;
                case Syrofen.Framework.Application.DockingManagerType.DrawingNavigator:
                    ShowDrawingNavigator();
                    break;
                case Syrofen.Framework.Application.DockingManagerType.FireFlowNavigator:
                    ShowFireFlowNav();
                    break;
                case Syrofen.Framework.Application.DockingManagerType.FlexTables:
                    ShowFlexTables();
                    break;
                case Syrofen.Framework.Application.DockingManagerType.FlushingNavigator:
                    ShowFlushingResultsNav();
                    break;
                case Syrofen.Framework.Application.DockingManagerType.Graphs:
                    ShowGraphs();
                    break;
                case Syrofen.Framework.Application.DockingManagerType.HydrantFlowCurve:
                    ShowHydrantFlowCurves();
                    break;
                case Syrofen.Framework.Application.DockingManagerType.NamedViews:
                    ShowNamedViews();
                    break;
                case Syrofen.Framework.Application.DockingManagerType.Profiles:
                    ShowProfiles();
                    break;
                case Syrofen.Framework.Application.DockingManagerType.Properties:
                    ShowProperties();
                    break;
                case Syrofen.Framework.Application.DockingManagerType.Prototypes:
                    ShowPrototypes();
                    break;
                case Syrofen.Framework.Application.DockingManagerType.ProjectManager:
                    ShowProjects();
                    break;
                case Syrofen.Framework.Application.DockingManagerType.Queries:
                    ShowQueries();
                    break;
                case Syrofen.Framework.Application.DockingManagerType.QuickGraph:
                    ShowQuickGraph();
                    break;
                case Syrofen.Framework.Application.DockingManagerType.Scenario:
                    ShowScenarios();
                    break;
                case Syrofen.Framework.Application.DockingManagerType.SelectionSets:
                    ShowSelectionSets();
                    break;
                case Syrofen.Framework.Application.DockingManagerType.SystemHeadCurve:
                    ShowSystemHeadCurves();
                    break;
                case Syrofen.Framework.Application.DockingManagerType.TotalizingFlowMeter:
                    ShowTotalizingFlowMeters();
                    break;
                case Syrofen.Framework.Application.DockingManagerType.UserNotifications:
                    ShowUserNotifications();
                    break;
                // A WorkspaceManager request opens the Customizations tab of the property grid
                // window, not a separate window.
                case Syrofen.Framework.Application.DockingManagerType.WorkspaceManager:
                    ShowCustomizations();
                    break;

                // Any type not listed above throws a plain Exception, which propagates to the code
                // that raised the event.
                default:
                    {
                        throw new Exception("Docking window is not handled.");
                    }
            }
        }

        /// <summary>
        /// Reading the DockableWindowManager property first is what fills m_dockableWindowManager,
        /// so the direct field use on the following lines depends on this check coming first. Every
        /// Show method below follows the same steps: resolve the manager, build a UID, look up the
        /// window, select a tab, then show.
        /// </summary>
        public void ShowProperties()
        {
            if (this.DockableWindowManager != null)
            {
                // The UID value is the ProgId of the dockable window class; the null check below
                // covers a lookup that finds no window.
                UID uid = new UIDClass();
                uid.Value = "Syrofen.Idaho.ArcGIS.UI.PropertyGridDockWin";
                Framework.IDockableWindow dockableWindow = m_dockableWindowManager.GetDockableWindow(uid);
                // When no window is found the method returns without touching the form, so the
                // form is not even created.
                if (dockableWindow != null)
                {
                    // The tab is chosen before Show(true), so the window appears already on
                    // Properties.
                    this.PropertyGridForm.SelectPropertiesTab();
                    dockableWindow.Show(true);
                }
            }
        }

        /// <summary>
        /// Uses the same host window and form as ShowProperties and differs only in the tab, so
        /// switching between the two never opens a second window.
        /// </summary>
        public void ShowCustomizations()
        {
            if (this.DockableWindowManager != null)
            {
                UID uid = new UIDClass();
                uid.Value = "Syrofen.Idaho.ArcGIS.UI.PropertyGridDockWin";
                Framework.IDockableWindow dockableWindow = m_dockableWindowManager.GetDockableWindow(uid);
                if (dockableWindow != null)
                {
                    this.PropertyGridForm.SelectCustomizationsTab();
                    dockableWindow.Show(true);
                }
            }
        }

        /// <summary>
        /// Uses its own host window, QuickGraphDockWin, and selects the quick graph tab before
        /// showing.
        /// </summary>
        public void ShowQuickGraph()
        {
            if (this.DockableWindowManager != null)
            {
                UID uid = new UIDClass();
                uid.Value = "Syrofen.Idaho.ArcGIS.UI.QuickGraphDockWin";
                Framework.IDockableWindow dockableWindow = m_dockableWindowManager.GetDockableWindow(uid);
                if (dockableWindow != null)
                {
                    this.QuickGraphForm.SelectQuickGraphTab();
                    dockableWindow.Show(true);
                }
            }
        }

        /// <summary>
        /// First of five methods sharing ModelingPropertiesDockWin and ModelingPropertiesForm; each
        /// shows the same window and differs only in the tab it selects, here selection sets.
        /// </summary>
        public void ShowSelectionSets()
        {
            if (this.DockableWindowManager != null)
            {
                UID uid = new UIDClass();
                uid.Value = "Syrofen.Idaho.ArcGIS.UI.ModelingPropertiesDockWin";
                Framework.IDockableWindow dockableWindow = m_dockableWindowManager.GetDockableWindow(uid);
                if (dockableWindow != null)
                {
                    this.ModelingPropertiesForm.SelectSelectionSetsTab();
                    dockableWindow.Show(true);
                }
            }
        }

        /// <summary>
        /// Also reached from HandleSearchResultsChanged when search results must be made visible.
        /// </summary>
        public void ShowDrawingNavigator()
        {
            if (this.DockableWindowManager != null)
            {
                UID uid = new UIDClass();
                uid.Value = "Syrofen.Idaho.ArcGIS.UI.ModelingPropertiesDockWin";
                Framework.IDockableWindow dockableWindow = m_dockableWindowManager.GetDockableWindow(uid);
                if (dockableWindow != null)
                {
                    this.ModelingPropertiesForm.SelectDrawingNavigatorTab();
                    dockableWindow.Show(true);
                }
            }
        }

        /// <summary>
        /// Selects the queries tab of the shared modeling properties window.
        /// </summary>
        public void ShowQueries()
        {
            if (this.DockableWindowManager != null)
            {
                UID uid = new UIDClass();
                uid.Value = "Syrofen.Idaho.ArcGIS.UI.ModelingPropertiesDockWin";
                Framework.IDockableWindow dockableWindow = m_dockableWindowManager.GetDockableWindow(uid);
                if (dockableWindow != null)
                {
                    this.ModelingPropertiesForm.SelectQueriesTab();
                    dockableWindow.Show(true);
                }
            }
        }

        /// <summary>
        /// Selects the prototypes tab; same window and form as the selection sets method.
        /// </summary>
        public void ShowPrototypes()
        {
            if (this.DockableWindowManager != null)
            {
                UID uid = new UIDClass();
                uid.Value = "Syrofen.Idaho.ArcGIS.UI.ModelingPropertiesDockWin";
                Framework.IDockableWindow dockableWindow = m_dockableWindowManager.GetDockableWindow(uid);
                if (dockableWindow != null)
                {
                    this.ModelingPropertiesForm.SelectPrototypesTab();
                    dockableWindow.Show(true);
                }
            }
        }

        /// <summary>
        /// Last of the modeling properties group; selects the named views tab.
        /// </summary>
        public void ShowNamedViews()
        {
            if (this.DockableWindowManager != null)
            {
                UID uid = new UIDClass();
                uid.Value = "Syrofen.Idaho.ArcGIS.UI.ModelingPropertiesDockWin";
                Framework.IDockableWindow dockableWindow = m_dockableWindowManager.GetDockableWindow(uid);
                if (dockableWindow != null)
                {
                    this.ModelingPropertiesForm.SelectNamedViewsTab();
                    dockableWindow.Show(true);
                }
            }
        }

        /// <summary>
        /// First of four methods sharing ModelingDockWin and ModelingForm; ProjectManager requests
        /// land here and select the projects tab.
        /// </summary>
        public void ShowProjects()
        {
            if (this.DockableWindowManager != null)
            {
                UID uid = new UIDClass();
                uid.Value = "Syrofen.Idaho.ArcGIS.UI.ModelingDockWin";
                Framework.IDockableWindow dockableWindow = m_dockableWindowManager.GetDockableWindow(uid);
                if (dockableWindow != null)
                {
                    this.ModelingForm.SelectProjectsTab();
                    dockableWindow.Show(true);
                }
            }
        }
        /// <summary>
        /// Selects the scenarios tab of the modeling window.
        /// </summary>
        public void ShowScenarios()
        {
            if (this.DockableWindowManager != null)
            {
                UID uid = new UIDClass();
                uid.Value = "Syrofen.Idaho.ArcGIS.UI.ModelingDockWin";
                Framework.IDockableWindow dockableWindow = m_dockableWindowManager.GetDockableWindow(uid);
                if (dockableWindow != null)
                {
                    this.ModelingForm.SelectScenariosTab();
                    dockableWindow.Show(true);
                }
            }
        }

        /// <summary>
        /// Selects the alternatives tab of the modeling window.
        /// </summary>
        public void ShowAlternatives()
        {
            if (this.DockableWindowManager != null)
            {
                UID uid = new UIDClass();
                uid.Value = "Syrofen.Idaho.ArcGIS.UI.ModelingDockWin";
                Framework.IDockableWindow dockableWindow = m_dockableWindowManager.GetDockableWindow(uid);
                if (dockableWindow != null)
                {
                    this.ModelingForm.SelectAlternativesTab();
                    dockableWindow.Show(true);
                }
            }
        }

        /// <summary>
        /// Selects the calculation options tab; the window shown is the same one the projects
        /// method shows.
        /// </summary>
        public void ShowCalculationOptions()
        {
            if (this.DockableWindowManager != null)
            {
                UID uid = new UIDClass();
                uid.Value = "Syrofen.Idaho.ArcGIS.UI.ModelingDockWin";
                Framework.IDockableWindow dockableWindow = m_dockableWindowManager.GetDockableWindow(uid);
                if (dockableWindow != null)
                {
                    this.ModelingForm.SelectCalculationOptionsTab();
                    dockableWindow.Show(true);
                }
            }
        }

        /// <summary>
        /// Uses its own host window, UserNotificationDockWin; the form is reached through the
        /// property, which creates it on first use.
        /// </summary>
        public void ShowUserNotifications()
        {
            if (this.DockableWindowManager != null)
            {
                UID uid = new UIDClass();
                uid.Value = "Syrofen.Idaho.ArcGIS.UI.UserNotificationDockWin";
                Framework.IDockableWindow dockableWindow = m_dockableWindowManager.GetDockableWindow(uid);
                if (dockableWindow != null)
                {
                    UserNotificationForm.SelectUserNotificationsTab();
                    dockableWindow.Show(true);
                }
            }
        }

        /// <summary>
        /// First of three methods sharing AnimationDockWin and AnimationForm; this one selects the
        /// animation tab.
        /// </summary>
        public void ShowAnimation()
        {
            if (this.DockableWindowManager != null)
            {
                UID uid = new UIDClass();
                uid.Value = "Syrofen.Idaho.ArcGIS.UI.AnimationDockWin";
                Framework.IDockableWindow dockableWindow = m_dockableWindowManager.GetDockableWindow(uid);
                if (dockableWindow != null)
                {
                    this.AnimationForm.SelectAnimationTab();
                    dockableWindow.Show(true);
                }
            }
        }

        /// <summary>
        /// Selects the fire flow navigator tab of the animation window.
        /// </summary>
        public void ShowFireFlowNav()
        {
            if (this.DockableWindowManager != null)
            {
                UID uid = new UIDClass();
                uid.Value = "Syrofen.Idaho.ArcGIS.UI.AnimationDockWin";
                Framework.IDockableWindow dockableWindow = m_dockableWindowManager.GetDockableWindow(uid);
                if (dockableWindow != null)
                {
                    this.AnimationForm.SelectFireFlowNavTab();
                    dockableWindow.Show(true);
                }
            }
        }

        /// <summary>
        /// Selects the flushing results navigator tab of the animation window.
        /// </summary>
        public void ShowFlushingResultsNav()
        {
            if (this.DockableWindowManager != null)
            {
                UID uid = new UIDClass();
                uid.Value = "Syrofen.Idaho.ArcGIS.UI.AnimationDockWin";
                Framework.IDockableWindow dockableWindow = m_dockableWindowManager.GetDockableWindow(uid);
                if (dockableWindow != null)
                {
                    this.AnimationForm.SelectFlushingResultsNavTab();
                    dockableWindow.Show(true);
                }
            }
        }

        /// <summary>
        /// First of four methods sharing ProfilesDockWin and ProfilesForm; FlexTables requests
        /// select the flex tables tab here.
        /// </summary>
        public void ShowFlexTables()
        {
            if (this.DockableWindowManager != null)
            {
                UID uid = new UIDClass();
                uid.Value = "Syrofen.Idaho.ArcGIS.UI.ProfilesDockWin";
                Framework.IDockableWindow dockableWindow = m_dockableWindowManager.GetDockableWindow(uid);
                if (dockableWindow != null)
                {
                    ProfilesForm.SelectFlexTablesTab();
                    dockableWindow.Show(true);
                }
            }
        }

        /// <summary>
        /// Selects the graphs tab of the profiles window.
        /// </summary>
        public void ShowGraphs()
        {
            if (this.DockableWindowManager != null)
            {
                UID uid = new UIDClass();
                uid.Value = "Syrofen.Idaho.ArcGIS.UI.ProfilesDockWin";
                Framework.IDockableWindow dockableWindow = m_dockableWindowManager.GetDockableWindow(uid);
                if (dockableWindow != null)
                {
                    ProfilesForm.SelectGraphsTab();
                    dockableWindow.Show(true);
                }
            }
        }

        /// <summary>
        /// Selects the profiles tab of the same profiles window.
        /// </summary>
        public void ShowProfiles()
        {
            if (this.DockableWindowManager != null)
            {
                UID uid = new UIDClass();
                uid.Value = "Syrofen.Idaho.ArcGIS.UI.ProfilesDockWin";
                Framework.IDockableWindow dockableWindow = m_dockableWindowManager.GetDockableWindow(uid);
                if (dockableWindow != null)
                {
                    ProfilesForm.SelectProfilesTab();
                    dockableWindow.Show(true);
                }
            }
        }

        /// <summary>
        /// Contour requests end here, on the contours tab of the profiles window.
        /// </summary>
        public void ShowContours()
        {
            if (this.DockableWindowManager != null)
            {
                UID uid = new UIDClass();
                uid.Value = "Syrofen.Idaho.ArcGIS.UI.ProfilesDockWin";
                Framework.IDockableWindow dockableWindow = m_dockableWindowManager.GetDockableWindow(uid);
                if (dockableWindow != null)
                {
                    ProfilesForm.SelectContoursTab();
                    dockableWindow.Show(true);
                }
            }
        }

        /// <summary>
        /// First of four methods sharing MetersAndCurvesDockWin and MetersAndCurvesForm; this one
        /// selects the totalizing flow meters tab.
        /// </summary>
        public void ShowTotalizingFlowMeters()
        {
            if (this.DockableWindowManager != null)
            {
                UID uid = new UIDClass();
                uid.Value = "Syrofen.Idaho.ArcGIS.UI.MetersAndCurvesDockWin";
                Framework.IDockableWindow dockableWindow = m_dockableWindowManager.GetDockableWindow(uid);
                if (dockableWindow != null)
                {
                    MetersAndCurvesForm.SelectTotalizingFlowMetersTab();
                    dockableWindow.Show(true);
                }
            }
        }

        /// <summary>
        /// Selects the hydrant flow curves tab of the meters and curves window.
        /// </summary>
        public void ShowHydrantFlowCurves()
        {
            if (this.DockableWindowManager != null)
            {
                UID uid = new UIDClass();
                uid.Value = "Syrofen.Idaho.ArcGIS.UI.MetersAndCurvesDockWin";
                Framework.IDockableWindow dockableWindow = m_dockableWindowManager.GetDockableWindow(uid);
                if (dockableWindow != null)
                {
                    MetersAndCurvesForm.SelectHydrantFlowCurvesTab();
                    dockableWindow.Show(true);
                }
            }
        }

        /// <summary>
        /// Selects the system head curves tab of the meters and curves window.
        /// </summary>
        public void ShowSystemHeadCurves()
        {
            if (this.DockableWindowManager != null)
            {
                UID uid = new UIDClass();
                uid.Value = "Syrofen.Idaho.ArcGIS.UI.MetersAndCurvesDockWin";
                Framework.IDockableWindow dockableWindow = m_dockableWindowManager.GetDockableWindow(uid);
                if (dockableWindow != null)
                {
                    MetersAndCurvesForm.SelectSystemHeadCurvesTab();
                    dockableWindow.Show(true);
                }
            }
        }

        /// <summary>
        /// Selects the combination pump curves tab; like the others, it does nothing when the
        /// window lookup returns null.
        /// </summary>
        public void ShowCombinationPumpCurves()
        {
            if (this.DockableWindowManager != null)
            {
                UID uid = new UIDClass();
                uid.Value = "Syrofen.Idaho.ArcGIS.UI.MetersAndCurvesDockWin";
                Framework.IDockableWindow dockableWindow = m_dockableWindowManager.GetDockableWindow(uid);
                if (dockableWindow != null)
                {
                    MetersAndCurvesForm.SelectCombinationPumpCurvesTab();
                    dockableWindow.Show(true);
                }
            }
        }

        #endregion //Private Methods

        #region IDisposable Members

        /// <summary>
        /// Detaches the event handlers only while they are attached, so a second call does nothing.
        /// The form fields and m_instance are left as they are.
        /// </summary>
        public void Dispose()
        {
            if (m_isEventChannelInitialized)
            {
                RemoveEventChannel();
            }
        }

        #endregion
    }
}
