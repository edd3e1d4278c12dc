// The other half of ApplicationManager (ApplicationManager.cs holds the commands and the project
// lifecycle): its fields, the docked-panel proxies that 198's COM controls take, the product's models
// it runs on, and the IWin32Window, IUserInterface, IDisposable and message handler members. It holds
// only the members its callers (ApplicationManager.cs, 198's *Ccw controls, 199's component) call.
using System;
using System.Collections;
using System.Windows.Forms;

using Syrofen.Support.User;

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;

using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Components;
using Syrofen.Drawing.Domain;

using Syrofen.LicensingFacade;
using Syrofen.Mapping.Support;

using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Drawing;
using Syrofen.StormSewerProduct.Library;
using Syrofen.StormSewerProduct.Support.Application;

namespace Syrofen.Melrevik.AutoCAD
{
    public partial class ApplicationManager
    {
        #region Private Fields

        private readonly IntPtr m_hostWindow;
        private readonly StormSewerProductApplicationModel m_ProductApplicationModel;
        private readonly StormSewerProductParentFormModel m_ProductParentFormModel;
        private readonly StormSewerProductParentFormUIModel m_ProductParentFormUIModel;
        private readonly WinFormMessageHandler m_messageHandler;

        /// <summary>
        /// Old element ID to new element ID while an older project file is drawn
        /// (OpenOldVersionFile to FinishOldVersionFileOpen); null otherwise.
        /// </summary>
        private Hashtable gemsMap;

        #endregion

        #region Docked Panel Proxies
        // The panels the host embeds as palettes (198's *Ccw controls read these). They are the
        // product's own docking proxies, made by its parent form UI model; a panel the product does
        // not support stays null, and its palette is shown empty.

        public ScenarioManagerUserControlProxy scenariomanagerProxy;
        public AlternativeManagerUserControlProxy alternativemanagerProxy;
        public CalculationOptionsTreeUserControlProxy calculationoptionsmanagerProxy;
        public PropertyGridUserControlProxy propertygridProxy;
        public LayerControl layerControlLayers;
        public ProfileUserControlProxy profilemanagerProxy;
        public ElementSymbologyUserControlProxy elementThemeUserControlProxy;
        public FlexTableManagerUserControlProxy flexTableManagerUserControlProxy;
        public ScenarioAnimationUserControlProxy scenarioanimationsmanagerProxy;
        public NamedViewControlProxy namedViewControlProxy;
        public SelectionSetManagerUserControlProxy selectionsetmanagerProxy;
        public DrawingNavigatorUserControlProxy drawingNavigatorUserControlProxy;
        public UserNotificationUserControlProxy userNotificationListViewControlProxy;
        public GraphListViewUserControlProxy graphListViewUserControlProxy;
        public QuickGraphViewerDockingControlProxy quickGraphViewUserControlProxy;
        public PrototypeControlProxy prototypesManagerViewUserControlProxy;
        public QueryControlProxy queryManagerViewUserControlProxy;
        public ContourProxy contourUserControlProxy;
        public WorkspaceManagerProxy customizationControlProxy;
        public ComputeCenterUserControlProxy computeCenterUserControlProxy;

        #endregion

        #region Constructors & Finalizers

        /// <summary>
        /// Builds the storm product the way its own program starts it (application model from the
        /// product's description, parent form model, parent form UI model), but as a client of the
        /// host: the UI model is made for a COM client, this facade is its user interface, and the
        /// application is started in the host's context.
        /// </summary>
        /// <param name="hostWindow">The host's main window, owner of every dialog.</param>
        public ApplicationManager(IntPtr hostWindow)
            : this(hostWindow, null, null)
        {
        }

        /// <summary>
        /// As above, with the feature managers of the host's component (199's SyrofenComFeatureManager
        /// and its batch manager, which draw in the host): they are handed to the product's layout
        /// controller before the UI model is made, so its editor factories and panels take the host's
        /// (the product's own parent form model makes the stand-alone ones, which draw in a window of
        /// their own). Without them the stand-alone ones stay.
        /// </summary>
        public ApplicationManager(IntPtr hostWindow, IFeatureManager hostFeatureManager, IBatchFeatureManager hostBatchFeatureManager)
        {
            m_hostWindow = hostWindow;
            m_messageHandler = new WinFormMessageHandler(this);

            Version version = typeof(StormSewerProductApplicationModel).Assembly.GetName().Version;
            m_ProductApplicationModel = new StormSewerProductApplicationModel(new string[0], ProductizationLibrary.NewStormCADApplicationDescription(
                version, LicensePlatformType.AutoCAD, version.ToString()));
            m_ProductParentFormModel = new StormSewerProductParentFormModel(m_ProductApplicationModel);
            if (hostFeatureManager != null)
            {
                m_ProductParentFormModel.LayoutController.FeatureManager = hostFeatureManager;
                m_ProductParentFormModel.LayoutController.BatchFeatureManager = hostBatchFeatureManager;
            }
            m_ProductParentFormUIModel = new StormSewerProductParentFormUIModel(m_ProductParentFormModel, true);
            // A layout controller made before the UI model was made without it.
            m_ProductParentFormModel.LayoutController.SetParentFormUIModel(m_ProductParentFormUIModel);
            m_ProductParentFormUIModel.InitializeOnStartUp();
            m_messageHandler.ApplicationLabel = m_ProductParentFormModel.ApplicationDescription.Label;

            m_ProductParentFormUIModel.SetCOMUserInterface(this);
            m_ProductParentFormModel.Start(this, new ApplicationContextBase(ApplicationMode.Show, true));

            InitializeUserControlProxies();
        }

        ~ApplicationManager()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Public Properties

        public StormSewerProductParentFormModel ProductParentFormModel
        {
            get { return m_ProductParentFormModel; }
        }

        public StormSewerProductApplicationModel ProductApplicationModel
        {
            get { return m_ProductApplicationModel; }
        }

        /// <summary>
        /// The layer list palette. It is made and bound to a layer definition form model the first
        /// time the host asks for it.
        /// </summary>
        public LayerControl LayerControl
        {
            get
            {
                if (layerControlLayers == null)
                {
                    layerControlLayers = new LayerControl();
                    layerControlLayers.LoadLayerControl(
                        ((StormSewerProductEditorModelFactory)m_ProductApplicationModel.EditorModelFactory).NewLayerDefinitionFormModel());
                }
                return layerControlLayers;
            }
        }

        /// <summary>
        /// The global option the host reads and sets from its own options: whether annotations are
        /// refreshed as the model changes.
        /// </summary>
        public bool AutoRefresh
        {
            get { return ((IGraphicalGlobalUserOptions)m_ProductParentFormModel.LazyGlobalUserOptions).AutoRefresh; }
            set { ((IGraphicalGlobalUserOptions)m_ProductParentFormModel.LazyGlobalUserOptions).AutoRefresh = value; }
        }

        /// <summary>Whether the host draws the inactive elements (a global option).</summary>
        public bool DisplayInactiveTopology
        {
            get { return ((IGraphicalGlobalUserOptions)m_ProductParentFormModel.LazyGlobalUserOptions).DisplayInactiveTopology; }
        }

        /// <summary>The current project's drawing options (scale, symbol and text sizes), which the host draws with.</summary>
        public DrawingOptions DrawingOptions
        {
            get { return ((IGraphicalProject)m_ProductParentFormModel.CurrentProject).DrawingOptions; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Takes the product's docking proxies, made by the parent form UI model's start-up, so the
        /// host's palettes show the same panels the product's own window docks, loaded on the same
        /// models.
        /// </summary>
        private void InitializeUserControlProxies()
        {
            m_ProductParentFormUIModel.DoLazyInitialization();

            scenariomanagerProxy = m_ProductParentFormUIModel.ScenarioManagerProxy;
            alternativemanagerProxy = m_ProductParentFormUIModel.AlternativeManagerProxy;
            calculationoptionsmanagerProxy = m_ProductParentFormUIModel.CalculationOptionsManagerProxy;
            propertygridProxy = m_ProductParentFormUIModel.PropertyGridProxy;
            profilemanagerProxy = m_ProductParentFormUIModel.ProfilesProxy;
            elementThemeUserControlProxy = m_ProductParentFormUIModel.ElementSymbologyProxy;
            flexTableManagerUserControlProxy = m_ProductParentFormUIModel.FlexTableProxy;
            scenarioanimationsmanagerProxy = m_ProductParentFormUIModel.EPSResultsBrowserProxy;
            namedViewControlProxy = m_ProductParentFormUIModel.NamedViewProxy;
            selectionsetmanagerProxy = m_ProductParentFormUIModel.SelectionSetProxy;
            drawingNavigatorUserControlProxy = m_ProductParentFormUIModel.NetworkNavigatorProxy;
            userNotificationListViewControlProxy = m_ProductParentFormUIModel.UserNotificationProxy;
            graphListViewUserControlProxy = m_ProductParentFormUIModel.GraphsProxy;
            quickGraphViewUserControlProxy = m_ProductParentFormUIModel.QuickGraphProxy;
            prototypesManagerViewUserControlProxy = m_ProductParentFormUIModel.PrototypeProxy;
            queryManagerViewUserControlProxy = m_ProductParentFormUIModel.QueriesProxy;
            contourUserControlProxy = m_ProductParentFormUIModel.ContoursProxy;
            customizationControlProxy = m_ProductParentFormUIModel.WorkspaceManagerProxy;
            computeCenterUserControlProxy = m_ProductParentFormUIModel.ComputeCenterProxy;
        }

        /// <summary>
        /// Undoes the facade's own event subscriptions. In this build the facade subscribes to no
        /// product event (the host's project and undo events are wired by 199's
        /// SyrofenFrameworkUIEvents), so there is nothing to undo.
        /// </summary>
        private void DisposeEvents()
        {
        }

        private bool SaveAsProject(string fileName, bool showAnimation)
        {
            return m_ProductParentFormUIModel.SaveAsProject(fileName, showAnimation);
        }

        private void ProductLayoutController_UpdateAllConnectionDecorations(int[] scenarioIds)
        {
            ((StormSewerProductLayoutController)ProductParentFormModel.LayoutController).UpdateAllConnectionDecorations(scenarioIds);
        }

        #endregion

        #region IWin32Window Members

        public IntPtr Handle
        {
            get { return m_hostWindow; }
        }

        #endregion

        #region IUserInterface Members

        /// <summary>
        /// The host's window is already open and shows the palettes itself, so there is no window
        /// of the product's own to open.
        /// </summary>
        public void Open(IApplicationContext acontext)
        {
        }

        public object OwnerWindow
        {
            get { return this; }
        }

        public void ModelessFormClosing()
        {
        }

        #endregion

        #region IStoredResponseMessageQuestionHandler Members

        public void ShowWarning(string astringMessage)
        {
            m_messageHandler.ShowWarning(astringMessage);
        }

        public MessageHandlerResult ShowQuestion(string question, string caption, bool allowCancel)
        {
            return m_messageHandler.ShowQuestion(question, caption, allowCancel);
        }

        public MessageHandlerResult ShowQuestion(PromptKey key, MessageHandlerResult defaultResult, string question, string caption, bool allowCancel)
        {
            return m_messageHandler.ShowQuestion(key, defaultResult, question, caption, allowCancel);
        }

        #endregion
    }
}
