/*
 * Routes the main window's element selection into the property grid, and answers other components'
 * requests about open projects, docking panes and optional product features. SelectElement decides
 * from the opening, closing and lock-down flags and the current editor model whether to clear the
 * grid, refresh it or bind a new editor model, and records the choice on the project. Docking
 * panes are identified by string names that GetGuidFor, GetProxyNamed and GetProxyHelpID each map
 * separately, so a name can be known to one lookup and rejected by another. The proxy properties
 * only hold references, and the virtual feature flags and empty or default-returning methods are
 * hooks for subclasses. Modeless editors are opened here too: collection editors are cached one
 * per field name, and the time-series form disables the owner window before it is shown.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Drawing;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Drawing.Control.Support;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Forms.Components;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Drawing.Control.Library;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.XtraReports.Forms;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Drawing.Control.Components;
//WAITUSING using Syrofen.Framework.ChangeLog;
using Syrofen.GraphicsLibrary.GDI;
using Syrofen.Drawing.Support;
using Syrofen.Support.Library;
using Syrofen.Framework.Windows.Forms.Forms;
using System.Globalization;
using System.Linq.Expressions;


namespace Syrofen.Drawing.Control.Application
{
    #region GraphicalParentFormUIModelBase
    public abstract partial class GraphicalParentFormUIModelBase : SyrofenParentFormUIModelBase, IGraphicalParentFormUIModel, IGraphicalUIAdapter, IParentFormHelper, IPresentationSettingsHelper
    {
        #region Selection Methods
        /// <summary>
        /// Select a element in the grid for modification
        /// </summary>
        public void SelectElement(int elementTypeID, int id, bool aboolRefresh, IProject project)
        {
            //make sure the grid allows model changes
            if (PropertyGridControl != null && !PropertyGridControl.AllowModelChange) return;


            //clear property grid while opening or closing
            if ((IsOpening || ClosingProject) && !IsLockedDown && PropertyGridControl != null)
                PropertyGridControl.ElementEditorModel = null;
           
            // Once the grid has been cleared above, opening and closing stop here, so nothing is
            // bound while project state is in flux.
            if (IsOpening)
            {
                return;
            }

            if (ClosingProject) return;

            // The remaining guards each return silently: no grid to bind to, no current graphical
            // project, or a caller-supplied project that is not open. A null project passes this
            // test and is handed on to the editor model factory.
            if (PropertyGridControl == null)
            {
                return;
            }

            if (CurrentGraphicalProject == null)
            {
                return;
            }

            if (project != null && !project.IsOpen)
            {
                return;
            }


            // An id of -1 or a negative type clears the grid. That path still runs the code below,
            // so a non-null project ends up with SelectedElementId -1 and the given type id.
            if (id == -1 || elementTypeID < 0)
            {
                PropertyGridControl.ElementEditorModel = null;
            }
            else
            {
                //check to see if this element type is already being edited... if it is refresh rows, but don't rebind
                if (PropertyGridControl.ElementEditorModel != null)
                {
                    // Only domain editor models can be compared by type and id. Any other model in
                    // the grid is always replaced by the newly built one.
                    if (PropertyGridControl.ElementEditorModel is IDomainElementEditorModel)
                    {
                        // The zero defaults double as "unknown": if either read throws, the value
                        // stays 0 and the match check below is skipped, so the grid is rebound
                        // rather than refreshed.
                        int editorElementTypeId = 0;
                        try { editorElementTypeId = (PropertyGridControl.ElementEditorModel as IDomainElementEditorModel).ElementTypeID; }
                        catch { } // in case of database exception, when being handed rapid button selections. 
                        int elementId = 0;
                        try { elementId = (PropertyGridControl.ElementEditorModel as IDomainElementEditorModel).ElementId; }
                        catch { } // in case of database exception, when being handed rapid button selections. 
                       

                        if(editorElementTypeId != 0 && elementId != 0)
                        {
                            // Refresh-only happens just when type and id both match and
                            // aboolRefresh is set. For example, with type 5 and id 12 in the grid,
                            // SelectElement(5, 12, true, p) only calls RefreshControls and returns
                            // early, leaving the project's selected ids as they were.
                            // SelectElement(5, 12, false, p) builds and binds a fresh editor
                            // model.
                            if(editorElementTypeId == elementTypeID && elementId == id)
                            {
                                if (aboolRefresh)
                                {
                                    PropertyGridControl.RefreshControls();
                                    return;
                                }
                            }
                        }
                    }
                }

                // The integer type id is cast straight to DomainElementType with no range check.
                // After binding, the project is cast to GraphicalDomainProjectBase, so any
                // non-null project passed in must be of that type.
                PropertyGridControl.ElementEditorModel = (IDomainElementEditorModel)EditorModelFactory.PropertyGridEditorModelFor((DomainElementType)elementTypeID, id, project);
            }

            //some code checks selectedElementId above to get the current editor... so we need to update the value when we select an element - otherwise you can't view elements in the grid
            //you don't have to do this when there is no id, because ElementEditorModel == null will prevent any code from checking this value

            if (project != null)
            {
                ((GraphicalDomainProjectBase)project).SelectedElementId = id;
                ((GraphicalDomainProjectBase)project).SelectedElementTypeId = elementTypeID;
            }
        }
        #endregion

        #region IGraphicalParentFormUIModel Members

        /// <summary>
        /// Compares FullPath with == on strings, which is ordinal and case-sensitive; IsAlreadyOpen
        /// further down ignores case instead. This one reads the list from
        /// DomainApplicationModel.ProjectManager.
        /// </summary>
        public virtual bool IsProjectOpen(string fileName)
        {
            IList projects = DomainApplicationModel.ProjectManager.Projects;
            for (int i = 0; i < projects.Count; i++)
            {
                IProject project = (IProject)projects[i];
                if (project.FullPath == fileName)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A given filename goes straight to the base implementation. Null means "ask the user":
        /// the save dialog's choice is handed to NewFile.
        /// </summary>
        public override bool NewProject(string filename)
        {
            if (filename != null)
            {
                return base.NewProject(filename);
            }

            SaveFileDialog saveFileDialog = NewSaveFileDialog(null);

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                NewFile(saveFileDialog.FileName);
                // Returns true as soon as the user accepts the dialog. A cancelled dialog gives
                // false and creates nothing.
                return true;
            }
            return false;
        }

        public bool AllowImport()
        {
            // An import counts as one more open project. With MaxProjects 3 and 3 projects open, 3
            // + 1 > 3 shows the warning and returns false; with 2 open, 3 is not greater than 3
            // and the import is allowed.
            int maxProjects = ParentFormModel.ApplicationDescription.MaxProjects;

            if (this.ApplicationModel.ProjectManager.Count + 1 > maxProjects)
            {
                // The limit is formatted with the invariant culture before it is inserted into the
                // localized warning text, and the application label becomes the message box
                // caption.
                MessageBoxLibrary.ShowWarning(this.ParentOwnerWindow, TextManager.Current["frameworkCannotOpenMoreProjects", maxProjects.ToString(CultureInfo.InvariantCulture)], ParentFormModel.ApplicationDescription.Label);
                return false;
            }

            return true;
        }

        public Syrofen.Support.Support.HmIDCollection GetValidGraphElementTypeIDs()
        {
            return ValidGraphElementTypeIDs;
        }
        #endregion

        #region ParentFormUIModelBase overrides

        /// <summary>
        /// Maps a docking pane name to the fixed Guid that identifies it. Matching is exact and
        /// case-sensitive, and an unknown name throws NotImplementedException rather than returning
        /// an empty Guid.
        /// </summary>
        public virtual Guid GetGuidFor(string name)
        {
            switch (name)
            {
                case "DockAlternatives": return new Guid("df954739-18b0-43f1-a2ca-995a1df8e76a");
                case "DockQueries": return new Guid("bd4ac268-a02a-40e3-8561-8be342097e18");
                case "DockProperties": return new Guid("34048d9d-8917-48be-b53a-3d00aed41d84");
                case "DockFlexTables": return new Guid("9109f66e-b8c7-4bf0-b0e8-7af5768c984b");
                case "DockUserNotifications": return new Guid("15d52e00-e179-47a0-b99a-d55081354feb");
                case "DockHydrantFlowCurve": return new Guid("8e2c2758-8173-4142-8a6d-c77f529b5654");
                case "DockScenarios": return new Guid("fc59aa78-1975-4403-b3cf-a5037d2769ba");
                case "DockTotalizingFlowMeter": return new Guid("d6a4c296-b0d8-49ee-94d5-85b2d9d1f29d");

                case "DockGraphs": return new Guid("88754a38-5e64-4b3e-8efe-e6daedc05276");
                case "DockSelectionSets": return new Guid("5f27ebb0-0056-4de4-916d-a816baa57251");
                case "DockContours": return new Guid("bc762933-7770-490b-ba57-c221b5b54538");
                case "DockFlushingNavigator": return new Guid("a18d8ceb-843f-4139-8acf-0f7c22e22369");
                case "DockSystemHeadCurve": return new Guid("98f53d93-0018-46da-a953-c81d216c39d7");
                case "DockCalculationOptions": return new Guid("9ce54615-35dc-4065-a6a7-1f9ec568986f");
                case "DockPrototypes": return new Guid("0e2f884d-52bc-464b-b56c-af098f0e9893");
                case "DockElementSymbology": return new Guid("a87b4db8-6cfb-451f-aa95-c35de290eed2");
                case "DockAnimationControl": return new Guid("4b5b677f-d529-4f75-a0cb-e6fbff863e3b");
                case "DockBackgroundLayers": return new Guid("3680983b-e40b-4a44-8c50-460e96d90010");
                case "DockNetworkNavigator": return new Guid("c1f88e05-4229-4fa3-8199-89525aa95b61");
                case "DockWorkspaceManager": return new Guid("c1f5d901-5f6e-4955-bc73-7f8742872ba8");
                case "DockAerialView": return new Guid("43b97318-ca1f-46aa-83ad-2c243050807e");
                case "DockNamedViews": return new Guid("1036c4e2-26dd-4337-bc4d-a3a6f074de5d");
                case "DockProfiles": return new Guid("7d3b40b7-7616-4710-8595-5f0f215c7a21");
                case "DockFireFlowNavigator": return new Guid("2d48bdcf-7788-4d2c-9b63-74d05955752a");
                // This literal is upper case while the others are lower case. Guid parsing ignores
                // case, so the value is the same either way.
                case "DockDTM": return new Guid("07F737CC-2435-4931-B656-1F1C8A9D0843");
                case "DockStatistics": return new Guid("3db74bf7-bf01-4820-a26d-cd37222185e5");
                case "DockComputeCenter": return new Guid("fb42e508-715a-4a19-9ae9-4c605eafab16");
                case "DockCombinationPumpCurve": return new Guid("0da3892c-bbf1-4010-b625-99cc5235da3a");
                default: throw new NotImplementedException(name);
            }
        }

        /// <summary>
        /// Covers a different set of names than GetGuidFor. DockQuickGraphViewer and RSSFeeds have
        /// proxies here but no Guid, while names such as DockComputeCenter, DockStatistics and
        /// DockDTM have a Guid but throw NotSupportedException here. The returned proxy is whatever
        /// the property holds and may be null if it was never assigned.
        /// </summary>
        public virtual SyrofenDockingUserControlProxy GetProxyNamed(string name)
        {
            switch (name)
            {
                case "DockElementSymbology": return ElementSymbologyProxy;
                case "DockBackgroundLayers": return BackgroundLayerProxy;
                case "DockScenarios": return ScenarioManagerProxy;
                case "DockAlternatives": return AlternativeManagerProxy;
                case "DockCalculationOptions": return CalculationOptionsManagerProxy;
                case "DockProperties": return PropertyGridProxy;
                case "DockQuickGraphViewer": return QuickGraphProxy;
                case "DockPrototypes": return PrototypeProxy;
                case "DockWorkspaceManager": return WorkspaceManagerProxy;
                case "DockFlexTables": return FlexTableProxy;

                case "DockGraphs": return GraphsProxy;
                case "DockProfiles": return ProfilesProxy;
                case "DockContours": return ContoursProxy;
                case "DockAerialView": return AerialViewProxy;
                case "DockNamedViews": return NamedViewProxy;
                case "DockAnimationControl": return EPSResultsBrowserProxy;
                case "DockNetworkNavigator": return NetworkNavigatorProxy;
                case "DockSelectionSets": return SelectionSetProxy;
                // Returns the same field that backs QueriesProxy, so assigning QueriesProxy
                // changes what this name resolves to.
                case "DockQueries": return m_proxyQuery;
                case "DockUserNotifications": return UserNotificationProxy;
                case "RSSFeeds": return RssReaderProxy;
                default: throw new NotSupportedException(name + " not yet supported");
            }
        }

        /// <summary>
        /// Help topic ids are returned as strings. The name set differs again: DockComputeCenter
        /// has an id here, while DockQuickGraphViewer and RSSFeeds throw NotSupportedException.
        /// </summary>
        public virtual string GetProxyHelpID(string name)
        {
            switch (name)
            {
                case "DockElementSymbology": return "35069";
                case "DockBackgroundLayers": return "35001";
                case "DockComputeCenter": return "1000";
                case "DockScenarios": return "35002";
                case "DockAlternatives": return "35003";
                case "DockCalculationOptions": return "9007";
                case "DockProperties": return "35059";
                case "DockFlexTables": return "35055";
                case "DockGraphs": return "35081";
                case "DockProfiles": return "35075";
                case "DockContours": return "32500";
                case "DockAerialView": return "9001";
                case "DockNamedViews": return "9000";
                case "DockAnimationControl": return "35062";
                case "DockNetworkNavigator": return "35052";
                case "DockSelectionSets": return "35068";
                case "DockQueries": return "9009";
                case "DockPrototypes": return "30800";
                case "DockUserNotifications": return "9024";
                case "DockWorkspaceManager": return "45004";
                default: throw new NotSupportedException(name + " not yet supported");
            }
        }


        #endregion ParentFormUIModelBase overrides


        public void PreviewSelectedGraphToQuickGraphViewer(int graphListIndex)
        {
            // Returns without doing anything when the application model reports no quick graph
            // support.
            if (!SupportsQuickGraph)
            {
                return;
            }

            //make sure form is loaded and shown
            if (!IsLockedDown && !IsOpening && !ClosingProject && !IsInitializingControls && ParentFormModel.CurrentProject != null && ParentFormModel.CurrentProject.IsOpen)
            {
                // The wait cursor is reset in the finally block, so an exception from the viewer
                // does not leave it showing.
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    GraphElementManager graphManager = ((ProjectBase)ParentFormModel.CurrentProject).GraphElementManager;
                    // A new graph with id 0 is the fallback when the index is outside 0..Count-1.
                    // Whether anything is previewed then depends only on that placeholder's
                    // GraphTreeNodeType passing the check below.
                    var graph = new GraphElement(0, CurrentGraphicalProject.GraphElementManager, CurrentGraphicalProject.NumericPresentationManager, CurrentGraphicalProject.DomainDataSet);
                    if (graphListIndex >= 0 && graphListIndex < graphManager.Count)
                    {
                        graph = (GraphElement)graphManager.ElementAt(graphListIndex);
                    }

                    // Only graph nodes are previewed; other tree node types from the list are
                    // ignored.
                    if (graph != null && graph.GraphTreeNodeType == GraphTreeNodeType.Graph)
                    {
                        ((QuickGraphViewerDockingControl)QuickGraphProxy.WrappedControl).PreviewFromGraphManager(graph, m_graphDeletedFromGraphList);
                        // The deleted-from-list flag is handed to the viewer once and then
                        // cleared, so it affects only the next successful preview.
                        m_graphDeletedFromGraphList = false;
                    }
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        public virtual HmIDCollection GetGraphableElementTypeIDs()
        {
            // The base treats the whole DomainElementTypeIds collection as graphable; subclasses
            // can narrow it.
            return DomainElementTypeIds;
        }

        #region Properties

        #region Data and Lists
        /// <summary>
        /// Gets the current graphical project.
        /// </summary>
        /// <value>The current graphical project.</value>
        public GraphicalDomainProjectBase CurrentGraphicalProject
        {
            // Hard cast of the parent form model's current project. It is null when no project is
            // current and throws InvalidCastException if the project is not a
            // GraphicalDomainProjectBase.
            get{ return ((GraphicalDomainProjectBase)ParentFormModel.CurrentProject); }
        }

        /// <summary>
        /// Gets the zoom extents on open.
        /// </summary>
        /// <value>The zoom extents on open.</value>
        public bool ZoomExtentsOnOpen
        {
            // Reads the user option through two casts, so ApplicationModel must be a
            // DomainApplicationModel whose UserOptions implement IGraphicalGlobalUserOptions.
            get { return ((IGraphicalGlobalUserOptions)((DomainApplicationModel)ApplicationModel).UserOptions).ZoomExtentsOnOpen; }
        }

        public RecentFilesListManager RecentFiles
        {
            get { return RecentFilesListManager; }
        }

        public RecentDocumentsListManager RecentDocuments
        {
            get { return RecentDocumentsListManager; }
        }

        public ScenarioManagerUserControlModel ToolStripDropDownScenarioManagerControlModel
        {
            get
            {
                // Created lazily on first read for the tool-strip drop-down docking type and
                // cached in the field, so every later read returns the same model instance.
                if (m_toolStripScenarioManagerControlModel == null)
                    m_toolStripScenarioManagerControlModel = (ScenarioManagerUserControlModel)
                        NewDockingUserControlModel(DockingManagerType.ToolStripDropDown);
                return m_toolStripScenarioManagerControlModel;
            }
        }
        #endregion

        #region DockingControlProxy
        #region Content Controls

        public DrawingNavigatorUserControlProxy NetworkNavigatorProxy
        {
            // The proxy properties below are plain get/set wrappers over fields. Nothing is
            // created on read, so each one is null until something assigns it.
            get { return m_drawingNavigatorUserControlProxy; }
            set { m_drawingNavigatorUserControlProxy = value; }
        }

        public PropertyGridUserControlProxy PropertyGridProxy
        {
            get { return m_propertyGridUserControlProxy; }
            set { m_propertyGridUserControlProxy = value; }
        }

        public QuickGraphViewerDockingControlProxy QuickGraphProxy { get; set; }

        public PropertyGridControl PropertyGridControl
        {
            // Reaches through proxy, then wrapped control, then its inner grid. It yields null
            // when either the proxy or its wrapped control is absent, and SelectElement relies on
            // that null to skip binding.
            get { return (PropertyGridProxy != null && PropertyGridProxy.WrappedControl != null) ? (PropertyGridProxy.WrappedControl as PropertyGridUserControl).PropertyGridControl : null; }
        }

        public RssReaderUserControlProxy RssReaderProxy
        {
            get { return m_rssReaderProxy; }
            set { m_rssReaderProxy = value; }
        }
        #endregion


        #region Docking Controls

        #region Scenario/Calc Controls
        public ScenarioManagerUserControlProxy ScenarioManagerProxy
        {
            get { return m_scenarioManagerUserControlProxy; }
            set { m_scenarioManagerUserControlProxy = value; }
        }

        public AlternativeManagerUserControlProxy AlternativeManagerProxy
        {
            get { return m_alternativeManagerUserControlProxy; }
            set { m_alternativeManagerUserControlProxy = value; }
        }

        public CalculationOptionsTreeUserControlProxy CalculationOptionsManagerProxy
        {
            get { return m_calculationOptionsUserControlProxy; }
            set { m_calculationOptionsUserControlProxy = value; }
        }
        #endregion

        #region Statistics/DTM
        public SyrofenDockingUserControlProxy StatisticsProxy
        {
            get { return m_proxyStatistics; }
            set { m_proxyStatistics = value; }
        }

        public SyrofenDockingUserControlProxy DTMProxy
        {
            get { return m_proxyDTM; }
            set { m_proxyDTM = value; }
        }

        #endregion

        public ElementSymbologyUserControlProxy ElementSymbologyProxy
        {
            get { return m_elementSymbologyUserControlProxy; }
            set { m_elementSymbologyUserControlProxy = value; }
        }

        public FlexTableManagerUserControlProxy FlexTableProxy
        {
            get { return m_flexTableManagerUserControlProxy; }
            set { m_flexTableManagerUserControlProxy = value; }
        }

        public ScenarioAnimationUserControlProxy EPSResultsBrowserProxy
        {
            get { return m_scenarioAnimationUserControlProxy; }
            set { m_scenarioAnimationUserControlProxy = value; }
        }

        public SelectionSetManagerUserControlProxy SelectionSetProxy
        {
            get { return m_selectionSetManagerUserControlProxy; }
            set { m_selectionSetManagerUserControlProxy = value; }
        }

       

        public BackgroundLayerUserControlProxy BackgroundLayerProxy
        {
            get { return m_backgroundLayerUserControlProxy; }
            set { m_backgroundLayerUserControlProxy = value; }
        }

        public ComputeCenterUserControlProxy ComputeCenterProxy
        {
            get { return m_computeCenterUserControlProxy; }
            set { m_computeCenterUserControlProxy = value; }
        }

        public AerialViewControlProxy AerialViewProxy
        {
            get { return m_aerialViewControlProxy; }
            set { m_aerialViewControlProxy = value; }
        }

        public UserNotificationUserControlProxy UserNotificationProxy
        {
            get { return m_proxyUserNotificationUserControl; }
            set { m_proxyUserNotificationUserControl = value; }
        }

        public QueryControlProxy QueriesProxy
        {
            get { return m_proxyQuery; }
            set { m_proxyQuery = value; }
        }

        public PrototypeControlProxy PrototypeProxy
        {
            get { return m_proxyPrototypes; }
            set { m_proxyPrototypes = value; }
        }

        public NamedViewControlProxy NamedViewProxy
        {
            get { return m_proxyNamedViews; }
            set { m_proxyNamedViews = value; }
        }

        public ProfileUserControlProxy ProfilesProxy
        {
            get { return m_profilemanagerProxy; }
            set { m_profilemanagerProxy = value; }
        }

        public ContourProxy ContoursProxy
        {
            get { return m_proxyContour; }
            set { m_proxyContour = value; }
        }

        public WorkspaceManagerProxy WorkspaceManagerProxy
        {
            get { return m_workspaceManagerProxy; }
            set { m_workspaceManagerProxy = value; }
        }

        public TooltipsCustomizationManagerProxy TooltipsManagerProxy
        {
            get { return m_tooltipsManagerProxy; }
            set { m_tooltipsManagerProxy = value; }
        }

        public ViewAssociationsManagerProxy ViewAssociationsManagerProxy
        {
            get { return m_viewAssociationsManagerProxy; }
            set { m_viewAssociationsManagerProxy = value; }
        }

        public GraphListViewUserControlProxy GraphsProxy
        {
            get { return m_graphListViewUserControlProxy; }
            set { m_graphListViewUserControlProxy = value; }
        }
        #endregion
        #endregion


        #region Virtual Properties (features)

        /// <summary>
        /// The virtual flags below return constants in this class and are meant to be overridden by
        /// product-specific subclasses. Each base value is fixed: true here, false for DTM.
        /// </summary>
        public virtual bool SupportsAttributeProfiling { get { return true; } }

        public virtual bool SupportExtendedPeriodSimulation { get { return true; } }

        #endregion

        #region Concrete Properties (features)
        /// <summary>
        /// Gets a value indicating whether [supports quick graph].
        /// </summary>
        public virtual bool SupportsQuickGraph { get { return ((Syrofen.Mapping.Support.IMappingApplicationModel)ApplicationModel).SupportsQuickGraph; } }
        /// <summary>
        /// These two flags defer to the application model through an as-cast to
        /// IMappingApplicationModelCore, so the model must implement that interface for the read to
        /// succeed.
        /// </summary>
        public bool SupportsComputeCenter { get { return (ApplicationModel as IMappingApplicationModelCore).SupportsComputeCenter; } }
        public bool SupportsStatistics { get { return (ApplicationModel as IMappingApplicationModelCore).SupportsStatistics; } }

        /// <summary>
        /// Determines whether RSS Reader option should be created and displayed in GUI.
        /// </summary>
        public bool SupportsRssReader { get { return !IsComClient && ApplicationModel.Description.HmiProduct != 16; } }

        /// <summary>
        /// DTM is the only feature switched off by default in this group.
        /// </summary>
        public virtual bool SupportDTM { get { return false; } }

        public virtual bool SupportsWorkspaceManagement { get { return true; } }

        public virtual bool SupportsTooltipsCustomization { get { return true; } }

        public virtual bool SupportsEngineeringLibraries { get { return true; } }

        public virtual bool SupportsContouring { get { return true; } }

        /// <summary>
        /// Only derived from, setting will have no impact
        /// </summary>
        public virtual bool NeedToForceInitializeProjectManagerProxy
        {
            get
            {
                // Reports true only when a layout controller and its feature manager both exist
                // and the platform type is FreeView. In every other case, including a missing
                // controller, it reports false.
                if (LayoutController != null && LayoutController.FeatureManager != null)
                {
                    if (LayoutController.FeatureManager.PlatformType == PlatformType.FreeView)
                        return true;
                }

                return false;
            }
        }

        public virtual bool SupportsViewAssociationsManager
        {
            get
            {
                // Same guard pattern as above, but keyed on the InventoryMgmtUI platform type.
                if (LayoutController != null && LayoutController.FeatureManager != null)
                {
                    if (LayoutController.FeatureManager.PlatformType == PlatformType.InventoryMgmtUI)
                        return true;
                }

                return false;
            }
        }
        #endregion
        #endregion

        #region IGraphicalUIAdapter Members

        Graphics IGraphicalUIAdapter.NewGraphics()
        {
            // The Graphics object comes from CreateGraphics on this model, and the caller receives
            // it through the interface.
            return this.CreateGraphics();
        }

        IPresentationSettingsHelper IGraphicalUIAdapter.PresentationSettingsHelper
        {
            // The model is its own presentation settings helper, so the adapter hands back this
            // same instance.
            get { return this; }
        }

        TParentFormHelperType IGraphicalUIAdapter.QueryParentFormHelper<TParentFormHelperType>()
        {
            // Lets callers ask for any helper interface by type. The result is this object when it
            // implements that type and null otherwise, with no exception.
            return this as TParentFormHelperType;
        }

        #endregion

        #region IParentFormHelper Members

        bool IParentFormHelper.IsLazyInitializationDone
        {
            get { return IsLazyInitializationDone; }
        }

        ContourUserControlModel IParentFormHelper.ContourUserControlModel
        {
            // Null-safe path to the contour model: it returns null when the contour proxy or its
            // wrapped control has not been created yet.
            get { return (ContoursProxy != null && ContoursProxy.WrappedControl != null) ? ContoursProxy.WrappedControl.ContourUserControlModel : null; }
        }

        void IParentFormHelper.ReloadLayoutController(IProgressIndicator progressIndicator)
        {
            // Delegates straight to the graphical parent form model, passing the caller's progress
            // indicator through.
            GraphicalParentFormModel.ReloadLayoutController(progressIndicator);
        }
        #endregion

        #region IPresentationSettingsHelper Members

        bool IPresentationSettingsHelper.ImportPresentationSettingsXml(string fileName)
        {
            // Explicit interface member that forwards to ImportPresentationSettingsFromXmlFile and
            // returns its success flag unchanged.
            return ImportPresentationSettingsFromXmlFile(fileName);
        }

        #endregion

        /// <summary>
        /// Empty hook; in the base class, opening a component editor does nothing.
        /// </summary>
        protected virtual void OpenComponentEditor(int elementId, SupportElementType supportElementType)
        {
        }

        protected virtual IDXFLayerSettingsLoader NewDXFLayerSettingsLoader()
        {
            // Returns null, so the base class provides no DXF layer settings loader unless a
            // subclass overrides this.
            return null;
        }

        protected virtual bool IsGenericDomainDataSource(string filename)
        {
            try
            {
                // Builds a throwaway data source set to the application's connection type and the
                // given file, then asks whether the file is a data source of that kind.
                GenericDataSource genericData = new GenericDataSource();
                genericData.SetConnectionProperty(ConnectionProperty.ConnectionType, Syrofen.Framework.Application.DomainApplicationModel.GetDataSourceConnectionType());
                genericData.SetConnectionProperty(ConnectionProperty.FileName, filename);

                return genericData.IsDataSource();
            }
            catch (FileLoadException)
            {
                // Only FileLoadException is turned into false; any other exception from the probe
                // reaches the caller.
                return false;
            }
        }

        protected virtual Type GetStandAloneFlexTableType()
        {
            // The base uses XtraReportFlexTableForm as the stand-alone flex table window type;
            // subclasses can return a different form type.
            return typeof(XtraReportFlexTableForm);
        }

        protected bool IsAlreadyOpen(string fileName)
        {
            IList projects = ApplicationModel.ProjectManager.Projects;
            for (int i = 0; i < projects.Count; i++)
            {
                IProject project = (IProject)projects[i];
                // Both sides are lower-cased with the invariant culture, so "C:\Models\A" and
                // "c:\models\a" count as the same project, unlike the ordinal compare in
                // IsProjectOpen.
                if (project.FullPath.ToLowerInvariant() == fileName.ToLowerInvariant())
                {
                    return true;
                }
            }
            return false;
        }

        protected void OpenModelessCollectionEditor(string collectionFieldName, IDomainElementEditorModel collectionEditorParentDomainEditorModel)
        {
            //Use the modeless collection editor parent domain editor model to fetch or create the corresponding domain element 
            //editor model needed for its editing. We can't operate within the confines of a single editor model per form model
            //because the dynamic editor models will each open multiple form models. Furthermore, the flex editor has to be able
            //to edit arbitrary element collections from arbitrary sources. 
            InitialCollectionEditorParentDomainEditorModel = collectionEditorParentDomainEditorModel;

            // One editor form is kept per collection field name. A second request for the same
            // name brings the existing window back instead of opening another, although the parent
            // editor model above is still replaced on every call.
            if (m_ModelessCollectionEditorFormMap.Contains(collectionFieldName) == false)
            {
                SyrofenModelessCollectionFormModel modelessCollectionEditorFormModel =
                    new SyrofenModelessCollectionFormModel("SyrofenModelessCollectionFormModel",
                        ApplicationModel,
                        HandleCollectionEditorParentDomainEditorModel,
                        m_supportedModelessCollectionEditorDomainElementTypes,
                        collectionFieldName);

                // The new form takes its element type id from the parent editor model passed in,
                // so that model must be non-null on this path.
                SyrofenModelessCollectionForm form = new SyrofenModelessCollectionForm(modelessCollectionEditorFormModel, collectionEditorParentDomainEditorModel.ElementTypeID, LayoutController.FeatureManager);

                // The Closed handler is attached before the form is stored and shown.
                form.Closed += ModelessCollectionEditorForm_Closed;

                // The form is stored before it is shown, so a lookup made while it opens already
                // finds it.
                m_ModelessCollectionEditorFormMap[collectionFieldName] = form;
                FormLibrary.Show(form, ApplicationModel.UserInterface.OwnerWindow);
                // Restoring right after Show brings the window to its normal state even if it
                // would otherwise open minimized.
                FormLibrary.RestoreWindow(form);
            }
            else
            {
                // The cached entry is cast back to Form and restored.
                FormLibrary.RestoreWindow((Form)m_ModelessCollectionEditorFormMap[collectionFieldName]);
            }
        }

        protected virtual void DisplayPrintPreview(object data)
        {
            // Anything other than a boxed bool, including null, counts as true. For example, data
            // = false gives false, while data = "x" or null gives true. The result is assigned to
            // FitToPage.
            bool preserveScale = data == null || !(data is bool) ? true : (bool)data;

            NetworkScaledPrintPreviewReportFormModel networkScaledPrintPreviewReportFormModel
                = GraphicalParentFormModel.GraphicalEditorFormModelFactory.NewNetworkPrintPreviewReportFormModel();
            networkScaledPrintPreviewReportFormModel.FitToPage = preserveScale;

          
            // The report model is disposed when the using block ends, after the report has been
            // run and opened.
            using (XtraReportModelBase xtraReportModelBase = (XtraReportModelBase)networkScaledPrintPreviewReportFormModel.GenericReport)
            {
                EyeCandyProgressForm form = new EyeCandyProgressForm(xtraReportModelBase,this.ApplicationModel.UserInterface.OwnerWindow);
      
                try
                {
                    // OpenReport is only called if RunReport returns true; otherwise nothing is
                    // shown.
                    if (xtraReportModelBase.RunReport()) xtraReportModelBase.OpenReport();
                }
                finally
                {
                    // Every form tracked by the form manager is closed in finally, whether the
                    // report succeeded, was declined or threw.
                    FormManager.Current.CloseAll();
                }
            }
        }

        protected virtual void DisplayTimeSeriesFieldData()
        {
            TimeSeriesFormModel timeSeriesFormModel = GraphicalParentFormModel.GraphicalEditorFormModelFactory.NewTimeSeriesFormModel();

            TimeSeriesForm timeSeriesForm = new TimeSeriesForm(timeSeriesFormModel);
            // Kept out of the taskbar so it does not appear as a separate application window.
            timeSeriesForm.ShowInTaskbar = false;

            // The application's owner window is disabled before the form is shown, so the user
            // cannot work in the main window while the time-series form is open. The form itself
            // is shown with ParentOwnerWindow as its owner.
            FormLibrary.DisableOwnerWindow(ApplicationModel.UserInterface.OwnerWindow);
            // The Closed handler is attached before Show, so it is in place for the first close.
            timeSeriesForm.Closed += TimeSeriesForm_Closed;
            
            FormLibrary.Show(timeSeriesForm, ParentOwnerWindow);
        }

        protected virtual bool ImportDatabaseImpl(string fileName, bool isLocal)
        {
            // The file name and the local flag travel together as the command's data; the
            // product's UI model handles the command. A result that is not true (no handler
            // gives null) counts as failure; OnImportCompleted runs only on success.
            object result = ExecuteCommand(CommandType.ImportDatabase, new object[] { fileName, isLocal });
            // A null result, a non-bool result or false all give false here.
            bool wasSuccessful = result is bool && (bool)result;

            if (wasSuccessful) OnImportCompleted();

            return wasSuccessful;
        }

        /// <summary>
        /// This method opens a file with specified extension. If it is not implemented in derived
        /// classes, a base implementation returns false. Extension is not specified in arguments 
        /// because the information about supported extensions is redundant in many places.
        /// </summary>
        /// <param name="fileName">File name.</param>
        /// <param name="aboolAsDatabase">If set to <see langword="true"/>, it will open the file as a data source.</param>
        /// <returns></returns>
        protected virtual bool OpenFileWithSpecifiedExtensionImpl(string fileName, bool aboolAsDatabase)
        {
            // In the base, every file is reported as not opened, whether or not it is opened as a
            // database.
            return false;
        }


        /// <summary>
        /// Empty hook that subclasses override to add user notifications for a domain project; the
        /// base adds none.
        /// </summary>
        protected virtual void AddIntermediateUserNotifications(IDomainProject project)
        {
        }
    }

    #endregion

}
