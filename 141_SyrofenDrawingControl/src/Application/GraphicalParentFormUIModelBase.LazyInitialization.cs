/*
 * Sets up and tears down the dockable panels of a graphical parent form, converts database files
 * to SQLite through a converter, and builds graph viewer forms through overridable factory
 * methods. Initialize runs once, guarded by IsFormInitialized. DoLazyInitialization calls
 * Initialize first, sets IsLazyInitializationDone, and then loads each docking proxy in a fixed
 * order, with feature flags deciding which optional panels get built. CloseParentFormUIModel
 * checks the same flags to detach UserControlProxy_ProxyActivated from those proxies, then
 * disposes the parent form model, the events and the base. IsInitializingControls is true only
 * while DoLazyInitialization runs.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Support.Win32Api;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.GraphicsLibrary.GDI;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Windows.Forms;
using Syrofen.Drawing.Control.Components;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Control.Support.Actions;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Maps.Domain;
using Syrofen.Mapping.Forms.Components;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Grid.Components;

namespace Syrofen.Drawing.Control.Application
{
	using SQLiteConverter = Syrofen.Framework.Support.SQLiteConverter;
	public abstract partial class GraphicalParentFormUIModelBase : SyrofenParentFormUIModelBase, IGraphicalParentFormUIModel
    {
        #region Methods

        /// <summary>
        /// Converts the database to SQLite if needed.
        /// </summary>
        public IList<IUserNotification> ConvertDatabaseToSQLiteIfNeeded(string fileName, string suggestedSqliteFileName, out string sqliteFileName)
        {
            // Path.GetExtension keeps the dot and the original case, while the lead extension is
            // lowercased. With a lead extension of "ABC", "net.abc" gives true and "net.ABC" gives
            // false. A name with no extension yields an empty string, which never equals "." plus
            // the extension.
            bool endsWithLeadFileExtension = Path.GetExtension(fileName) == "." + ApplicationModel.Description.LeadFileExtension.ToLowerInvariant();
            // Only works out the extension flag and hands everything to the overload below, which
            // does the conversion.
            return ConvertDatabaseToSQLiteIfNeeded(fileName, endsWithLeadFileExtension, suggestedSqliteFileName, out sqliteFileName);
        }

        /// <summary>
        /// Converts the database to SQLite if needed.
        /// </summary>
        public IList<IUserNotification> ConvertDatabaseToSQLiteIfNeeded(string fileName, bool endsWithLeadFileExtension, string suggestedSqliteFileName, out string sqliteFileName)
        {
            // Each call builds a new converter. The integer HmiProduct is cast to HmiProductBeta
            // and the application's UserInterface is passed along with it, so the converter
            // decides whether conversion is needed and reports the SQLite file name through the
            // out parameter.
            SQLiteConverter converter = new SQLiteConverter((HmiProductBeta)ApplicationModel.Description.HmiProduct, ApplicationModel.UserInterface);
            return converter.ConvertDatabaseToSQLiteIfNeeded(fileName, endsWithLeadFileExtension, suggestedSqliteFileName, out sqliteFileName);
        }

        /// <summary>
        /// Compacts a path to fit the given length.
        /// </summary>
        private string CompactPath(string sourcePath, uint maxLength)
        {
            // The builder starts with the whole source path. It keeps the full path when it
            // already fits, and it is also the buffer that the Win32 call writes the shortened
            // path into.
            StringBuilder builder = new StringBuilder(sourcePath);
            // Paths no longer than maxLength are never shortened, so a short path only goes
            // through the ampersand escaping below.
            if (builder.Length > maxLength)
            {
                // PathCompactPathExW replaces middle parts of the path with an ellipsis so that
                // the result fits in maxLength characters. It writes into the builder, whose
                // capacity already covers the longer original path.
                ShlwapiDll.PathCompactPathExW(builder, sourcePath, maxLength, 0);
            }
            // In Windows Forms text, a single ampersand marks a mnemonic, so each one is doubled
            // to show it literally; "C:\A&B\x.dat" becomes "C:\A&&B\x.dat". The doubling happens
            // after compacting, so the returned string can be longer than maxLength.
            builder.Replace("&", "&&");
            return builder.ToString();
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Initializes the statistics events.
        /// </summary>
        protected virtual void InitializeStatisticsEvents()
        {
        }

        /// <summary>
        /// Disposes the statistics events.
        /// </summary>
        protected virtual void DisposeStatisticsEvents()
        {
        }

        /// <summary>
        /// Initializes the DTM events.
        /// </summary>
        protected virtual void InitializeDTMEvents()
        {
        }

        /// <summary>
        /// Disposes the DTM events.
        /// </summary>
        protected virtual void DisposeDTMEvents()
        {
        }

        /// <summary>
        /// Create the scenario graph viewer form.
        /// </summary>
        protected virtual GraphViewerForm NewGraphViewerForm(
            GraphViewerFormModelBase graphViewerFormModel,
            GraphElement graphElement,
            ScenarioAnimationOptionsControlModel scenarioAnimationOptionsControlModel,
            bool enableAddButton, 
            bool focusDataTable, 
            bool loadOptionsForm, 
            IScenarioEventChannel scenarioEventChannel, 
            SupportElementEventChannel supportElementEventChannel, 
            string helpIDString)
        {
            // This is the creation point a subclass overrides to supply its own viewer form. The
            // base version passes every argument to the GraphViewerForm constructor unchanged and
            // in the same order.
            return new GraphViewerForm(
                graphViewerFormModel,
                graphElement,
                scenarioAnimationOptionsControlModel,
                enableAddButton,
                focusDataTable,
                loadOptionsForm,
                scenarioEventChannel,
                supportElementEventChannel,
                helpIDString);
        }

        /// <summary>
        /// This is the overridable creation point for the quick graph viewer. Besides what the
        /// plain graph viewer gets, it takes the action factory, the element type IDs and two
        /// delegates that the quick viewer can use to build animation option models and graph
        /// viewer form models.
        /// </summary>
        protected virtual QuickGraphViewerForm NewQuickGraphViewerForm(
            QuickGraphViewerFormModelBase quickGraphViewerFormModel,
            GraphElement graphElement,
            ScenarioAnimationOptionsControlModel scenarioAnimationOptionsControlModel,
            bool enableAddButton, 
            bool focusDataTable, 
            bool loadOptionsForm, 
            IScenarioEventChannel scenarioEventChannel,
            SupportElementEventChannel supportElementEventChannel, 
            string helpIDString, 
            GraphicalActionFactory graphicalActionFactory,
            HmIDCollection domainElementTypeIDs, 
            NewScenarioAnimationOptionsControlModelDelegate newScenarioAnimationOptionsControlModelDelegate,
            NewGraphViewerFormModelDelegate newGraphViewerFormModelDelegate)
        {
            // The constructor takes domainElementTypeIDs before graphicalActionFactory, which is
            // the reverse of this method's parameter order. Keep the mapping by name if the
            // signature changes.
            return new QuickGraphViewerForm(
                quickGraphViewerFormModel,
                graphElement,
                scenarioAnimationOptionsControlModel,
                enableAddButton, 
                focusDataTable, 
                loadOptionsForm, 
                scenarioEventChannel, 
                supportElementEventChannel, 
                helpIDString,
                domainElementTypeIDs, 
                graphicalActionFactory,
                newScenarioAnimationOptionsControlModelDelegate,
                newGraphViewerFormModelDelegate);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Performs the operations necessary prior to the form actually closing.
        /// </summary>
        public virtual void CloseParentFormUIModel()
        {
            // During test unit runs no handlers are detached, but the three disposal calls at the
            // end still run.
            if (!TestUnitPermission.IsTestUnitRunning())
            {
                // The proxies below are loaded in DoLazyInitialization. Detaching only happens
                // once that method has set IsLazyInitializationDone.
                if (IsLazyInitializationDone)
                {
                    // The RSS proxy is only loaded outside test runs when SupportsRssReader is
                    // set, and this check matches that condition.
                    if (!TestUnitPermission.IsTestUnitRunning() && SupportsRssReader)
                        RssReaderProxy.ProxyActivated -= new ProxyActivatedHandler(UserControlProxy_ProxyActivated);
                    ScenarioManagerProxy.ProxyActivated -= new ProxyActivatedHandler(UserControlProxy_ProxyActivated);
                    AlternativeManagerProxy.ProxyActivated -= new ProxyActivatedHandler(UserControlProxy_ProxyActivated);
                    CalculationOptionsManagerProxy.ProxyActivated -= new ProxyActivatedHandler(UserControlProxy_ProxyActivated);
                    // Statistics teardown depends on SupportsStatistics, while DTM teardown is
                    // unconditional. This matches DoLazyInitialization, which loads DTM always and
                    // statistics only when the flag is set. Both base implementations are empty.
                    if (SupportsStatistics) DisposeStatisticsEvents();
                    DisposeDTMEvents();
                    PropertyGridProxy.ProxyActivated -= new ProxyActivatedHandler(UserControlProxy_ProxyActivated);
                    if (SupportsQuickGraph) QuickGraphProxy.ProxyActivated -= new ProxyActivatedHandler(UserControlProxy_ProxyActivated);
                    ElementSymbologyProxy.ProxyActivated -= new ProxyActivatedHandler(UserControlProxy_ProxyActivated);
                    // The graph list and the EPS results browser are both loaded only under
                    // extended period simulation, so they are detached under the same flag.
                    if (SupportExtendedPeriodSimulation)
                    {
                        GraphsProxy.ProxyActivated -= new ProxyActivatedHandler(UserControlProxy_ProxyActivated);
                        EPSResultsBrowserProxy.ProxyActivated -= new ProxyActivatedHandler(UserControlProxy_ProxyActivated);
                    }
                    FlexTableProxy.ProxyActivated -= new ProxyActivatedHandler(UserControlProxy_ProxyActivated);
                    ContoursProxy.ProxyActivated -= new ProxyActivatedHandler(UserControlProxy_ProxyActivated);
                    if (SupportsAttributeProfiling) ProfilesProxy.ProxyActivated -= new ProxyActivatedHandler(UserControlProxy_ProxyActivated);
                    SelectionSetProxy.ProxyActivated -= new ProxyActivatedHandler(UserControlProxy_ProxyActivated);
                    NetworkNavigatorProxy.ProxyActivated -= new ProxyActivatedHandler(UserControlProxy_ProxyActivated);
                    // The background layer and aerial view proxies are skipped for COM clients and
                    // for one product value. This is the same test that decides whether
                    // DoLazyInitialization loads them.
                    if (!IsComClient && !(ApplicationModel.Description.HmiProduct == (int)HmiProductBeta.WaterCAD))
                    {
                        BackgroundLayerProxy.ProxyActivated -= new ProxyActivatedHandler(UserControlProxy_ProxyActivated);
                        AerialViewProxy.ProxyActivated -= new ProxyActivatedHandler(UserControlProxy_ProxyActivated);
                    }
                    // Throws InvalidCastException if the application model does not implement
                    // IMappingApplicationModelCore. DoLazyInitialization uses the same cast.
                    if (((IMappingApplicationModelCore)ApplicationModel).SupportsComputeCenter)
                    {
                        ComputeCenterProxy.ProxyActivated -= new ProxyActivatedHandler(UserControlProxy_ProxyActivated);
                    }
                    UserNotificationProxy.ProxyActivated -= new ProxyActivatedHandler(UserControlProxy_ProxyActivated);
                    QueriesProxy.ProxyActivated -= new ProxyActivatedHandler(UserControlProxy_ProxyActivated);
                    PrototypeProxy.ProxyActivated -= new ProxyActivatedHandler(UserControlProxy_ProxyActivated);
                    NamedViewProxy.ProxyActivated -= new ProxyActivatedHandler(UserControlProxy_ProxyActivated);
                    if (SupportsTooltipsCustomization) TooltipsManagerProxy.ProxyActivated -= new ProxyActivatedHandler(UserControlProxy_ProxyActivated);
                    if (SupportsWorkspaceManagement) WorkspaceManagerProxy.ProxyActivated -= new ProxyActivatedHandler(UserControlProxy_ProxyActivated);
                    if (SupportsViewAssociationsManager) ViewAssociationsManagerProxy.ProxyActivated -= new ProxyActivatedHandler(UserControlProxy_ProxyActivated);
                }
            }
            // Runs in every case, including test runs and when lazy initialization never happened.
            // The parent form model goes first, then this model's events, then the base object.
            ParentFormModel.Dispose();
            DisposeEvents();
            base.Dispose();
        }

        /// <summary>
        /// Gives the model builder's connection manager (part 177) the help file.
        /// </summary>
        partial void SetModelBuilderHelpFile();

        /// <summary>
        /// Initializes this form.
        /// </summary>
        public void Initialize()
        {
            // Repeated calls do nothing once IsFormInitialized is set. DoLazyInitialization relies
            // on this because it calls Initialize every time.
            if (!IsFormInitialized)
            {
                // The help file is set before the user controls and events are created.
                SetModelBuilderHelpFile();
                InitializeUserControls();
                InitializeEvents();

                // Library opening and registration are skipped in test runs.
                if (!TestUnitPermission.IsTestUnitRunning())
                {
                    // When IsProjectWiseAvailable is true, the graphical parent form model opens
                    // its engineering libraries before any registration happens.
                    if (ParentFormModel.IsProjectWiseAvailable)
                        GraphicalParentFormModel.OpenEngineeringLibrariesForProjectWise();
                    // DoLazyInitialization can call LazyRegisterEngineeringLibraries again under
                    // the same two conditions.
                    if (SupportsEngineeringLibraries) LazyRegisterEngineeringLibraries();
                }

                // The flag is set only after every step has finished. If a step throws, the flag
                // stays false and the next call runs all the steps again.
                IsFormInitialized = true;
            }
        }

        /// <summary>
        /// Does the lazy initialization.
        /// </summary>
        public override bool DoLazyInitialization()
        {
            // Writes a trace entry at Debug2 level on every call, including calls that return
            // early.
            TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "DoLazyInitialization");
            // The finally block resets IsInitializingControls on both the early return and on any
            // exception.
            try
            {
                // The flag is raised before Initialize so that it also covers the one-time form
                // setup.
                IsInitializingControls = true;
                // This is safe to call on every pass, because Initialize guards itself with
                // IsFormInitialized.
                Initialize();

                // Returns true when an earlier call already did the work, and false further down
                // when this call did it.
                if (IsLazyInitializationDone)
                    return true;

                // The flag is set before any panel loads. If a call throws part way, the flag
                // stays set, so later calls return true without loading the remaining panels.
                IsLazyInitializationDone = true;

                // Registration runs again here under the same conditions used in Initialize.
                if (!TestUnitPermission.IsTestUnitRunning() && SupportsEngineeringLibraries)
                    LazyRegisterEngineeringLibraries();

                //NetworkNavigator
                NetworkNavigatorProxy.DoLazyInitialization();
                ((DrawingNavigatorUserControl)NetworkNavigatorProxy.WrappedControl).LoadUserControl(
                    NewDockingUserControlModel(DockingManagerType.DrawingNavigator));
                // Each panel follows the same three steps: the proxy's DoLazyInitialization,
                // loading the wrapped control with a docking model made for its
                // DockingManagerType, then PostInitialization. Here the navigator is loaded with
                // the DrawingNavigator model.
                NetworkNavigatorProxy.PostInitialization();

                //scenario manager tree view
                ScenarioManagerProxy.DoLazyInitialization();
                ((ScenarioManagerTreeView)ScenarioManagerProxy.WrappedControl).LoadScenarioManager(ScenarioManagerControlModel, this);
                // The scenario manager tree is given ScenarioManagerControlModel and this UI
                // model, not a model from NewDockingUserControlModel.
                ScenarioManagerProxy.PostInitialization();

                // Panels that depend on extended period simulation are only built when
                // SupportExtendedPeriodSimulation is set. CloseParentFormUIModel checks the same
                // flag.
                if (SupportExtendedPeriodSimulation)
                {
                    //EPS results animation controller
                    EPSResultsBrowserProxy.DoLazyInitialization();
                    ((ScenarioAnimationControl)EPSResultsBrowserProxy.WrappedControl).DoLazyInitialization();
                    ((ScenarioAnimationControl)EPSResultsBrowserProxy.WrappedControl).LoadScenarioAnimationControl(
                        (ScenarioAnimationOptionsControlModel)NewDockingUserControlModel(DockingManagerType.EPSResultsBrowser),
                        ParentFormModel.ProjectEventChannel);
                    // The animation control needs its own DoLazyInitialization call before
                    // loading. It receives an options model cast from the EPSResultsBrowser
                    // docking model, along with the project event channel.
                    EPSResultsBrowserProxy.PostInitialization();
                }

                //alternatives tree view
                AlternativeManagerProxy.DoLazyInitialization();
                ((AlternativesTreeViewControl)AlternativeManagerProxy.WrappedControl).LoadAlternativesManager(
                    (AlternativesUserControlModelBase)NewDockingUserControlModel(DockingManagerType.Alternative));
                ((AlternativesTreeViewControl)AlternativeManagerProxy.WrappedControl).AlternativeEdited += 
                    new AlternativeEditedDelegate(AlternativeTreeViewControl_AlternativeEdited);
                // The AlternativeEdited handler is attached before PostInitialization runs.
                AlternativeManagerProxy.PostInitialization();

                //calculation options manager
                CalculationOptionsManagerProxy.DoLazyInitialization();
                ((CalculationOptionsManagerTreeViewControl)CalculationOptionsManagerProxy.WrappedControl).LoadUserControl(
                    NewDockingUserControlModel(DockingManagerType.CalculationOptions));
                // The calculation options tree gets the model made for the CalculationOptions
                // docking type.
                CalculationOptionsManagerProxy.PostInitialization();

                //statistics
                if (SupportsStatistics)
                {
                    // Statistics and DTM loading go through overridable methods, so a subclass
                    // decides what they build.
                    DoStatisticsLazyInitialization();
                }

                //DTM
                DoDTMLazyInitialization();

                //profiles
                if (SupportsAttributeProfiling)
                {
                    // The profiles panel is only built when SupportsAttributeProfiling is set.
                    // Close detaches it under the same flag.
                    ProfilesProxy.DoLazyInitialization();
                    ((ProfileUserControl)ProfilesProxy.WrappedControl).LoadUserControl(
                        NewDockingUserControlModel(DockingManagerType.Profiles));
                    // Completes the profiles panel after it has been loaded with the Profiles
                    // docking model.
                    ProfilesProxy.PostInitialization();
                }

                //element symbology
                ElementSymbologyProxy.DoLazyInitialization();
                ((ElementSymbologyUserControl)ElementSymbologyProxy.WrappedControl).LoadUserControl(
                    NewDockingUserControlModel(DockingManagerType.ElementSymbology));
                ((ElementSymbologyUserControl)ElementSymbologyProxy.WrappedControl).AnnotationPropertiesFormHelpID =
                    "35070";
                ((ElementSymbologyUserControl)ElementSymbologyProxy.WrappedControl).ColorCodingPropertiesFormHelpID =
                    "35071";
                // Both help IDs on the element symbology control are set before
                // PostInitialization.
                ElementSymbologyProxy.PostInitialization();

                //graph controller
                if (SupportExtendedPeriodSimulation)
                {
                    //GraphsProxy
                    GraphsProxy.DoLazyInitialization();
                    // WrappedControl is already typed here, so no cast is needed. The graph list
                    // event handlers are attached further down, after the user notifications
                    // panel.
                    GraphsProxy.WrappedControl.LoadUserControl(
                        NewDockingUserControlModel(DockingManagerType.Graphs));
                    // Completes the graph list panel before the selection sets are loaded.
                    GraphsProxy.PostInitialization();
                }

                //selection sets tree view
                SelectionSetProxy.DoLazyInitialization();
                ((SelectionSetManagerUserControl) SelectionSetProxy.WrappedControl).LoadUserControl(
                    NewDockingUserControlModel(DockingManagerType.SelectionSets));
                // The selection sets manager is always loaded, whatever the feature flags are.
                SelectionSetProxy.PostInitialization();

                // This condition matches the one in CloseParentFormUIModel. Background layers load
                // in test runs too, but the aerial view does not.
                if (!IsComClient && !(ApplicationModel.Description.HmiProduct == (int)HmiProductBeta.WaterCAD))
                {
                    //Background Layer
                    BackgroundLayerProxy.DoLazyInitialization();
                    ((BackgroundLayerTreeControl)BackgroundLayerProxy.WrappedControl).LoadUserControl(
                        NewDockingUserControlModel(DockingManagerType.BackgroundLayers));
                    // The background layer tree is complete before the aerial view is set up.
                    BackgroundLayerProxy.PostInitialization();

                    // In test runs the aerial view proxy is never loaded.
                    if (!TestUnitPermission.IsTestUnitRunning())
                    {
                        // This is virtual, so a subclass can change how the aerial view is built.
                        InitializeAerialView();
                    }
                }
                // Throws InvalidCastException if the application model does not implement
                // IMappingApplicationModelCore.
                if (((IMappingApplicationModelCore) ApplicationModel).SupportsComputeCenter)
                {
                    ComputeCenterProxy.DoLazyInitialization();
                    ((ComputeCenterControl)ComputeCenterProxy.WrappedControl).LoadUserControl(
                        NewDockingUserControlModel(DockingManagerType.ComputeCenter));
                    // The compute center panel is only built when the mapping model reports
                    // SupportsComputeCenter.
                    ComputeCenterProxy.PostInitialization();
                }
                //PropertyGrid
                PropertyGridProxy.DoLazyInitialization();
                ((PropertyGridUserControl)PropertyGridProxy.WrappedControl).LoadUserControl(
                    NewDockingUserControlModel(DockingManagerType.Properties));
                ((PropertyGridUserControl)PropertyGridProxy.WrappedControl).PropertyGridControl.LoadSearchHistory(DomainApplicationModel);
                ((PropertyGridUserControl)PropertyGridProxy.WrappedControl).PropertyGridControl.SetFilterPropertyGridRequestedEventChannel(
                    DomainApplicationModel.PropertyGridFieldsRequestedEventChannel);

                ((PropertyGridUserControl)PropertyGridProxy.WrappedControl).PropertyGridNavigated += GraphicalParentFormUIModelBase_PropertyGridNavigated;
                ((PropertyGridUserControl)PropertyGridProxy.WrappedControl).PropertyGridUpstreamNavigationChanged += GraphicalParentFormUIModelBase_PropertyGridUpstreamNavigationChanged;
                ((PropertyGridUserControl)PropertyGridProxy.WrappedControl).PropertyGridDownstreamNavigationChanged += GraphicalParentFormUIModelBase_PropertyGridDownstreamNavigationChanged;

                ((PropertyGridUserControl)PropertyGridProxy.WrappedControl).PropertyGridControl.ShowCustomizations = SupportsWorkspaceManagement;
                ((PropertyGridUserControl)PropertyGridProxy.WrappedControl).PropertyGridControl.HasUserDefinedAmbiguousSelectionLabel = true;
                ((PropertyGridUserControl)PropertyGridProxy.WrappedControl).PropertyGridControl.AmbiguousSelectionLabel = TextManager.Current["ambiguousNetworkSelectionLabel"];
                // Before completing, the property grid is loaded and given the search history and
                // the filter event channel from DomainApplicationModel. Three navigation handlers
                // are attached, customizations are shown only when workspace management is
                // supported, and the ambiguous selection label comes from TextManager.
                PropertyGridProxy.PostInitialization();

                // The quick graph panel is only built when SupportsQuickGraph is set.
                if (SupportsQuickGraph)
                {
                    //Quick Graph
                    QuickGraphProxy.DoLazyInitialization();
                    ((QuickGraphViewerDockingControl) QuickGraphProxy.WrappedControl).LoadUserControl(
                        NewDockingUserControlModel(DockingManagerType.QuickGraph));
                    // The quick graph docking control gets the QuickGraph docking model.
                    QuickGraphProxy.PostInitialization();
                }

                //Flex Table Manager
                FlexTableProxy.DoLazyInitialization();
                // The cast throws if the flex table proxy wraps a different control type.
                FlexTableManagerUserControl flexTableControl = (FlexTableManagerUserControl)FlexTableProxy.WrappedControl;
                // Casting through object makes the conversion a runtime check, which throws
                // InvalidCastException if ApplicationModel is not an ApplicationModelBase.
                flexTableControl.ApplicationModel = (ApplicationModelBase)(object)ApplicationModel;
                flexTableControl.FlexTableFormHelpID = "35055";
                flexTableControl.FlexTableSetupFormHelpID = "35058";
                // GetStandAloneFlexTableType decides which editor form type the flex table control
                // opens.
                flexTableControl.TableEditorFormType = GetStandAloneFlexTableType();
                
                flexTableControl.TableEditorModelProvider = EditorModelFactory;
                flexTableControl.SparklineRendererFactory = SparklineRendererFactory;
                // Zoom requests from flex tables go to the same handler as double-clicks on user
                // notifications.
                flexTableControl.ZoomToElement += new ZoomToElementHandler(SyrofenParentFormUIModel_UserNotificationDoubleClicked);
                // The editor model provider, the sparkline factory and the zoom handler are all
                // assigned before the control is loaded.
                flexTableControl.LoadUserControl(
                    NewDockingUserControlModel(DockingManagerType.FlexTables));
                // ElementType is assigned after LoadUserControl has already run.
                flexTableControl.ElementType = typeof(DomainElementType);
                // Completes the flex table panel.
                FlexTableProxy.PostInitialization();

                //UserNotifications
                DoUserNotificationsLazyInitialization();

                // The graph list events are attached only under the same flag that decided whether
                // the graph list was loaded above.
                if (SupportExtendedPeriodSimulation)
                {
                    // This reads the same control instance that was loaded earlier in this method.
                    GraphListViewUserControl graphListControl = GraphsProxy.WrappedControl;
                    // Selection edits on the graph list go to ParentFormUIModel_SelectionEdited.
                    graphListControl.SelectionEdited +=
                        new SelectionEditedEventHandler(ParentFormUIModel_SelectionEdited);
                    // New-graph requests and add-to-graph requests share the delegate type but go
                    // to separate handlers.
                    graphListControl.NewGraphRequested +=
                        new GraphRequestedEventHandler(ParentFormUIModel_NewGraphRequested);
                    // Requests to add to an existing graph are handled separately from requests
                    // for a new graph.
                    graphListControl.AddToGraphRequested +=
                        new GraphRequestedEventHandler(ParentFormUIModel_AddToGraphRequested);

                    // Deleting a graph uses the ItemsChangedEventHandler delegate type rather than
                    // a graph-request delegate.
                    graphListControl.DeleteGraphRequested +=
                        new ItemsChangedEventHandler(ParentFormUIModel_DeleteGraphRequested);
                }

                //Queries
                QueriesProxy.DoLazyInitialization();
                ((QueryTreeViewControl)QueriesProxy.WrappedControl).LoadUserControl(
                    NewDockingUserControlModel(DockingManagerType.Queries));
                ((QueryTreeViewControl) QueriesProxy.WrappedControl).FeatureManager = LayoutController.FeatureManager;
                // The query tree is given the layout controller's FeatureManager after it has been
                // loaded.
                QueriesProxy.PostInitialization();

                //Prototypes
                PrototypeProxy.DoLazyInitialization();
                ((PrototypeControl)PrototypeProxy.WrappedControl).LoadUserControl(
                    NewDockingUserControlModel(DockingManagerType.Prototypes));
                // Completes the prototype panel, which gets the Prototypes docking model.
                PrototypeProxy.PostInitialization();

                //NamedViews
                NamedViewProxy.DoLazyInitialization();
                ((NamedViewControl)NamedViewProxy.WrappedControl).LoadUserControl(
                    NewDockingUserControlModel(DockingManagerType.NamedViews));
                // Completes the named views panel, which gets the NamedViews docking model.
                NamedViewProxy.PostInitialization();

                // Tooltips
                if (SupportsTooltipsCustomization)
                {
                    // The tooltip customization tree is only built when
                    // SupportsTooltipsCustomization is set.
                    TooltipsManagerProxy.DoLazyInitialization();
                    ((TooltipCustomizationTreeViewControl)TooltipsManagerProxy.WrappedControl).LoadUserControl(
                        NewDockingUserControlModel(DockingManagerType.ToolTipCustomization));
                    // Completes the tooltip customization panel.
                    TooltipsManagerProxy.PostInitialization();
                }

                //Contours
                ContoursProxy.DoLazyInitialization();
                // The contours control is typed, so no cast is needed.
                ContoursProxy.WrappedControl.LoadUserControl(
                    NewDockingUserControlModel(DockingManagerType.Contour));
                // Contour edits are routed to HandleContourEdited before the panel completes.
                ContoursProxy.WrappedControl.ContourEdited += new ContourEditedDelegate(HandleContourEdited);

                // Completes the contours panel, which is always loaded.
                ContoursProxy.PostInitialization();

                //Workspaces
                if (SupportsWorkspaceManagement)
                {
                    // The workspace manager is only built when SupportsWorkspaceManagement is set,
                    // the same flag that shows property grid customizations.
                    WorkspaceManagerProxy.DoLazyInitialization();
                    ((WorkspaceManagerUserControl)WorkspaceManagerProxy.WrappedControl).LoadUserControl(
                        NewDockingUserControlModel(DockingManagerType.WorkspaceManager));
                    // Completes the workspace manager panel.
                    WorkspaceManagerProxy.PostInitialization();
                }

                //There is a specific reason the project manager needs to be lazy initialzied at startup.  It is in the
                //registry data that needs refreshed if we are in the process of launching the app using the WaterGEMS.wgt file.
                if (NeedToForceInitializeProjectManagerProxy)
                {
                    // Touch this property to make sure it is initialized before user gets to tab.
                    ProjectExplorerListViewControlProxy proxy = ProjectExplorerProxy;
                }

                // View Associations
                if (SupportsViewAssociationsManager)
                {
                    // The view associations panel is only built when
                    // SupportsViewAssociationsManager is set.
                    ViewAssociationsManagerProxy.DoLazyInitialization();
                    ((ViewAssociationsDockingUserControl)ViewAssociationsManagerProxy.WrappedControl).LoadUserControl(
                        NewDockingUserControlModel(DockingManagerType.ViewAssociations));
                    // Completes the view associations panel.
                    ViewAssociationsManagerProxy.PostInitialization();
                }

                // RSS Feed
                if (!TestUnitPermission.IsTestUnitRunning() && SupportsRssReader)
                {
                    // The RSS panel is skipped in test runs. This matches the condition
                    // CloseParentFormUIModel checks before detaching it.
                    RssReaderProxy.DoLazyInitialization();
                    ((RssReaderDockingControl)RssReaderProxy.WrappedControl).LoadUserControl(
                        NewDockingUserControlModel(DockingManagerType.RssFeeds));
                    // Completes the RSS panel, which gets the RssFeeds docking model.
                    RssReaderProxy.PostInitialization();
                }

                // False tells the caller that this call did the lazy initialization.
                return false;
            }
            finally
            {
                // The flag goes back to false whether the method returns or throws.
                IsInitializingControls = false;
            }
        }

        /// <summary>
        /// Called from DoLazyInitialization only for non-COM clients, for products other than the
        /// excluded one, and outside test runs. Overriding it changes how the aerial view panel is
        /// built.
        /// </summary>
        protected virtual void InitializeAerialView()
        {
            AerialViewProxy.DoLazyInitialization();
            ((AerialViewControl) AerialViewProxy.WrappedControl).LoadUserControl(
                NewDockingUserControlModel(DockingManagerType.AerialView));
            AerialViewProxy.PostInitialization();
        }

        /// <summary>
        /// This is virtual, so a subclass can replace the user notifications panel setup. The same
        /// zoom handler is attached to the double-click event and also passed through
        /// SetZoomToElementHandler.
        /// </summary>
        protected virtual void DoUserNotificationsLazyInitialization()
        {
            UserNotificationProxy.DoLazyInitialization();
            ((UserNotificationDockingListViewControl)UserNotificationProxy.WrappedControl).LoadUserControl(
                NewDockingUserControlModel(DockingManagerType.UserNotifications));
            ((UserNotificationDockingListViewControl)UserNotificationProxy.WrappedControl).
                UserNotificationDoubleClicked += new ZoomToElementHandler(SyrofenParentFormUIModel_UserNotificationDoubleClicked);
            ((UserNotificationDockingListViewControl)UserNotificationProxy.WrappedControl).
                SetZoomToElementHandler(new ZoomToElementHandler(SyrofenParentFormUIModel_UserNotificationDoubleClicked));
            // Completes the user notifications panel once both zoom paths are wired.
            UserNotificationProxy.PostInitialization();
        }

        public void UpdatRecentFileMenuItems(object[] menuItems)
        {
            // Stores a reference to the caller's array rather than a copy, so later changes to its
            // elements show through the field.
            m_recentFileMenuItems = menuItems;
        }

        /// <summary>
        /// Public interface for anyone to select an element.  Graphical parent application is the only clas that actually interfaces
        /// with this.  We started adding other graphical view, therefore I needed to break it up a little bit.
        /// 
        /// It will given command to network navigator and property grid to point to this element.
        /// </summary>
        /// <param name="elementTypeID"></param>
        /// <param name="id"></param>
        public void SelectElement(int elementTypeID, int id, bool aboolRefresh)
        {
            // Passes the request on with CurrentGraphicalProject as the project, so the selection
            // applies to whichever graphical project is current.
            SelectElement(elementTypeID, id, aboolRefresh, CurrentGraphicalProject);
        }

        #endregion

    }
}
