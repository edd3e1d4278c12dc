/*
 * Acts as the main application window, which wires the menus, toolbars, dock windows and status
 * bar to the parent form model. The constructor builds the designer controls and sets up the
 * engineering library. It then subscribes to the project added, dirty-changed and removed events
 * on the model's event channel, and to the model's ProjectCreated event. Finally it starts with
 * project-dependent commands switched off, and applies the help file, icon and localized captions.
 * EnableProjectControls flips those commands as a group and, on its first suitable call, performs
 * the deferred setup of the engineering library explorer through the shared InitState flag.
 * Creating a worksheet runs from the index-based AddWorksheet, through a selection dialog, into
 * the type-based AddWorksheet. That method ensures a project exists first, then has the tree
 * editor model add the node, and then opens and selects it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TD.SandDock;
using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Forms.Components;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Support;
namespace Syrofen.FlowMaster.Forms
{
    public partial class FlowMasterParentForm : SyrofenParentForm
    {
        #region Data Members

        /// <summary>
        /// Docking manager that the dock containers below are laid out under.
        /// </summary>
        private SandDockManager sandDockManager;
        private DockContainer rightSandDock;
        private DockContainer bottomSandDock;
        private DockContainer topSandDock;
        private DockableWindow dockControlProjectExplorer;
        private StatusBar statusBar;
        private StatusBarPanel statusBarPanelGeneralStatus;
        private StatusBarPanel statusBarPanelCursorLocation;
        private StatusBarPanel statusBarPanelCalculationResults;
        private StatusBarPanel statusBarPanelSaveStatus;
        private StatusBarPanel statusBarPanelProjectWiseStatus;
        /// <summary>
        /// Protected so derived forms can reach it; the type-based AddWorksheet opens each newly
        /// created worksheet through this control.
        /// </summary>
        protected ProjectExplorerTreeControl projectExplorerTreeControl;
        private const string DEFAULT_DOCK_LAYOUT_KEY = "Syrofen.Ixsalio.Forms.FlowMasterParentForm.DockState.bin";
        private const string DEFAULT_TOOLBAR_LAYOUT_KEY = "Syrofen.Ixsalio.Forms.FlowMasterParentForm.ToolbarState.bin";
        /// <summary>
        /// Dock window whose Visible state decides, inside EnableProjectControls, whether the
        /// engineering library explorer is set up or shown; that method enables or disables it and
        /// activates it on every call.
        /// </summary>
        private DockableWindow dockControlMaterialLibrary;
        private MenuStrip menuStripStandard;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem fileNewToolStripMenuItem;
        private ToolStripMenuItem newProjectToolStripMenuItem;
        private ToolStripMenuItem newWorksheetToolStripMenuItem;
        private ToolStripMenuItem fileOpenToolStripMenuItem;
        private ToolStripMenuItem fileCloseToolStripMenuItem;
        private ToolStripMenuItem fileCloseAllToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem fileSaveToolStripMenuItem;
        private ToolStripMenuItem fileSaveAsToolStripMenuItem;
        private ToolStripMenuItem fileSaveAllToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem fileProjectWiseToolStripMenuItem;
        private ToolStripMenuItem fileProjectWiseOpenToolStripMenuItem;
        private ToolStripMenuItem fileProjectWiseSaveAsToolStripMenuItem;
        private ToolStripMenuItem fileProjectWiseChangeDatasourceToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem filePrintSetupToolStripMenuItem;
        private ToolStripMenuItem filePrintToolStripMenuItem;
        private ToolStripMenuItem filePrintPreviewToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripMenuItem fileProjectPropertiesToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem5;
        private ToolStripMenuItem fileRecentFilesToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem6;
        private ToolStripMenuItem fileExitToolStripMenuItem;
        private ToolStripMenuItem editToolStripMenuItem;
        private ToolStripMenuItem editUndoToolStripMenuItem;
        private ToolStripMenuItem editRedoToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem7;
        private ToolStripMenuItem editCutToolStripMenuItem;
        private ToolStripMenuItem editCopyToolStripMenuItem;
        private ToolStripMenuItem editPasteToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem8;
        private ToolStripMenuItem editCopyWorksheetDataToolStripMenuItem;
        private ToolStripMenuItem editDuplicateWorksheetDataToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem9;
        private ToolStripMenuItem editDeleteToolStripMenuItem;
        private ToolStripMenuItem analysisToolStripMenuItem;
        private ToolStripMenuItem analysisDetailedReportToolStripMenuItem;
        private ToolStripMenuItem analysisRatingTableToolStripMenuItem;
        private ToolStripMenuItem analysisRatingCurveToolStripMenuItem;
        private ToolStripMenuItem analysisCrossSectionToolStripMenuItem;
        private ToolStripMenuItem analysisGVFProfileToolStripMenuItem;
        private ToolStripMenuItem analysisGVFProfileTableToolStripMenuItem;
        private ToolStripMenuItem analysisTabularReportsToolStripMenuItem;
        private ToolStripMenuItem analysisTabularReportsChannelsToolStripMenuItem;
        private ToolStripMenuItem analysisTabularReportsChannelsRectangularToolStripMenuItem;
        private ToolStripMenuItem analysisTabularReportsChannelsTriangularToolStripMenuItem;
        private ToolStripMenuItem analysisTabularReportsChannelsTrapezoidalToolStripMenuItem;
        private ToolStripMenuItem analysisTabularReportsChannelsIrregularToolStripMenuItem;
        private ToolStripMenuItem analysisTabularReportsChannelsGutterToolStripMenuItem;
        private ToolStripMenuItem analysisTabularReportsChannelsParabolicToolStripMenuItem;
        private ToolStripMenuItem analysisTabularReportsPipesToolStripMenuItem;
        private ToolStripMenuItem analysisTabularReportsPipesPressurePipeToolStripMenuItem;
        private ToolStripMenuItem analysisTabularReportsPipesCircularToolStripMenuItem;
        private ToolStripMenuItem analysisTabularReportsPipesBoxToolStripMenuItem;
        private ToolStripMenuItem analysisTabularReportsPipesEllipticalToolStripMenuItem;
        private ToolStripMenuItem analysisTabularReportsPipesIrregularToolStripMenuItem;
        private ToolStripMenuItem analysisTabularReportsWeirsToolStripMenuItem;
        private ToolStripMenuItem analysisTabularReportsWeirsRectangularToolStripMenuItem;
        private ToolStripMenuItem analysisTabularReportsWeirsVNotchToolStripMenuItem;
        private ToolStripMenuItem analysisTabularReportsWeirsCipelletiToolStripMenuItem;
        private ToolStripMenuItem analysisTabularReportsWeirsGenericToolStripMenuItem;
        private ToolStripMenuItem analysisTabularReportsWeirsBroadCrestedToolStripMenuItem;
        private ToolStripMenuItem analysisTabularReportsOrificesToolStripMenuItem;
        private ToolStripMenuItem analysisTabularReportsOrificesGenericToolStripMenuItem;
        private ToolStripMenuItem analysisTabularReportsOrificesCircularToolStripMenuItem;
        private ToolStripMenuItem analysisTabularReportsOrificesRectangularToolStripMenuItem;
        private ToolStripMenuItem analysisTabularReportsInletsOnGradeToolStripMenuItem;
        private ToolStripMenuItem analysisTabularReportsInletsOnGradeGrateToolStripMenuItem;
        private ToolStripMenuItem analysisTabularReportsInletsOnGradeCurbToolStripMenuItem;
        private ToolStripMenuItem analysisTabularReportsInletsOnGradeDitchToolStripMenuItem;
        private ToolStripMenuItem analysisTabularReportsInletsOnGradeSlotToolStripMenuItem;
        private ToolStripMenuItem analysisTabularReportsInletsOnGradeCombinationToolStripMenuItem;
        private ToolStripMenuItem analysisTabularReportsInletsInSagToolStripMenuItem;
        private ToolStripMenuItem analysisTabularReportsInletsInSagGrateToolStripMenuItem;
        private ToolStripMenuItem analysisTabularReportsInletsInSagCurbToolStripMenuItem;
        private ToolStripMenuItem analysisTabularReportsInletsInSagDitchToolStripMenuItem;
        private ToolStripMenuItem analysisTabularReportsInletsInSagSlotToolStripMenuItem;
        private ToolStripMenuItem analysisTabularReportsInletsInSagCombinationToolStripMenuItem;
        private ToolStrip toolStripStandard;
        private ToolStripMenuItem viewToolStripMenuItem;
        private ToolStripMenuItem viewProjectExplorerToolStripMenuItem;
        private ToolStripMenuItem viewEngineeringLibrariesToolStripMenuItem;
        private ToolStripMenuItem viewStatusBarToolStripMenuItem;
        private ToolStripMenuItem viewResetDockingToolStripMenuItem;
        private ToolStripMenuItem toolsToolStripMenuItem;
        private ToolStripMenuItem toolsDatabaseUtilitiesToolStripMenuItem;
        private ToolStripMenuItem toolsCompactDatabaseToolStripMenuItem;
        private ToolStripMenuItem toolsUpdateDatabaseCacheToolStripMenuItem;
        private ToolStripMenuItem toolsOptionsToolStripMenuItem;
        private ToolStripMenuItem windowToolStripMenuItem;
        private ToolStripMenuItem windowCascadeToolStripMenuItem;
        private ToolStripMenuItem windowTileHorizontallyToolStripMenuItem;
        private ToolStripMenuItem windowTileVerticallyToolStripMenuItem;
        private ToolStripMenuItem windowMinimizeAllToolStripMenuItem;
        private ToolStripMenuItem windowCloseAllToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem helpContentsToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem10;
        private ToolStripMenuItem helpWelcomeDialogToolStripMenuItem;
        private ToolStripMenuItem helpTutorialsToolStripMenuItem;
        private ToolStripMenuItem helpCheckForUpdatesToolStripMenuItem;
        private ToolStripMenuItem helpBentleyInstituteTrainingToolStripMenuItem;
        private ToolStripMenuItem helpBentleyServicesToolStripMenuItem;
        private ToolStripMenuItem helpOnlineSupportToolStripMenuItem;
        private ToolStripMenuItem helpOnlineForumsToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem12;
        private ToolStripMenuItem helpBentleyDotComToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem13;
        private ToolStripMenuItem helpAboutToolStripMenuItem;
        private ToolStripDropDownButton toolStripDropDownButtonFileNew;
        private ToolStripMenuItem toolStripDropDownNewProjectToolStripMenuItem;
        private ToolStripMenuItem toolStripDropDownNewWorksheetToolStripMenuItem;
        private ToolStripButton toolStripButtonFileOpen;
        private ToolStripButton toolStripButtonFileClose;
        private ToolStripButton toolStripButtonFileCloseAll;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButtonFileSave;
        private ToolStripButton toolStripButtonFileSaveAll;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton toolStripButtonFilePrint;
        private ToolStripButton toolStripButtonFilePrintPreview;
        private ToolStripButton toolStripButtonEditUndo;
        private ToolStripButton toolStripButtonEditRedo;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton toolStripButtonEditCut;
        private ToolStripButton toolStripButtonEditCopy;
        private ToolStripButton toolStripButtonEditPaste;
        private ToolStripButton toolStripButtonHelpCheckForUpdates;
        private ToolStripButton toolStripButtonHelpContents;
        private ToolStrip toolStripAnalysis;
        private ToolStripDropDownButton toolStripDropDownButtonTabularReports;
        private ToolStripMenuItem tabularReportsOpenChannelsToolStripMenuItem;
        private ToolStripMenuItem tabularReportsOpenChannelsRectangularToolStripMenuItem;
        private ToolStripMenuItem tabularReportsOpenChannelsTriangularToolStripMenuItem;
        private ToolStripMenuItem tabularReportsOpenChannelsTrapezoidalToolStripMenuItem;
        private ToolStripMenuItem tabularReportsOpenChannelsIrregularToolStripMenuItem;
        private ToolStripMenuItem tabularReportsOpenChannelsGutterToolStripMenuItem;
        private ToolStripMenuItem tabularReportsOpenChannelsParabolicToolStripMenuItem;
        private ToolStripMenuItem tabularReportsPipesToolStripMenuItem;
        private ToolStripMenuItem tabularReportsPipesPressurePipeToolStripMenuItem;
        private ToolStripMenuItem tabularReportsPipesCircularPipeToolStripMenuItem;
        private ToolStripMenuItem tabularReportsPipesBoxPipeToolStripMenuItem;
        private ToolStripMenuItem tabularReportsPipesEllipticalPipeToolStripMenuItem;
        private ToolStripMenuItem tabularReportsPipesIrregularToolStripMenuItem;
        private ToolStripMenuItem tabularReportsWeirsToolStripMenuItem;
        private ToolStripMenuItem tabularReportsWeirsRectangularToolStripMenuItem;
        private ToolStripMenuItem tabularReportsWeirsVNotchToolStripMenuItem;
        private ToolStripMenuItem tabularReportsWeirsCipolletiToolStripMenuItem;
        private ToolStripMenuItem tabularReportsWeirsGenericToolStripMenuItem;
        private ToolStripMenuItem tabularReportsWeirsBroadCrestedToolStripMenuItem;
        private ToolStripMenuItem tabularReportsOrificesToolStripMenuItem;
        private ToolStripMenuItem tabularReportsOrificesRectangularToolStripMenuItem;
        private ToolStripMenuItem tabularReportsOrificesCircularToolStripMenuItem;
        private ToolStripMenuItem tabularReportsOrificesGenericToolStripMenuItem;
        private ToolStripMenuItem tabularReportsInletsOnGradeToolStripMenuItem;
        private ToolStripMenuItem tabularReportsInletOnGradeGrateToolStripMenuItem;
        private ToolStripMenuItem tabularReportsInletOnGradeCurbToolStripMenuItem;
        private ToolStripMenuItem tabularReportsInletOnGradeDitchToolStripMenuItem;
        private ToolStripMenuItem tabularReportsInletOnGradeSlotToolStripMenuItem;
        private ToolStripMenuItem tabularReportsInletOnGradeCombinationToolStripMenuItem;
        private ToolStripMenuItem tabularReportsInletsInSagToolStripMenuItem;
        private ToolStripMenuItem tabularReportsInletsInSagGrateToolStripMenuItem;
        private ToolStripMenuItem tabularReportsInletsInSagCurbToolStripMenuItem;
        private ToolStripMenuItem tabularReportsInletsInSagDitchToolStripMenuItem;
        private ToolStripMenuItem tabularReportsInletsInSagSlotToolStripMenuItem;
        private ToolStripMenuItem tabularReportsInletsInSagCombinationToolStripMenuItem;
        private ToolStripButton toolStripButtonDetailedReport;
        private ToolStripButton toolStripButtonRatingTable;
        private ToolStripButton toolStripButtonRatingCurve;
        private ToolStripButton toolStripButtonCrossSection;
        private ToolStripButton toolStripButtonGVFProfile;
        private ToolStripButton toolStripButtonGVFProfileTable;
        private ToolStrip toolStripWorksheets;
        private DockContainer dockContainer2;
        private ToolStripSplitButton toolStripSplitButtonChannels;
        private ToolStripMenuItem worksheetsChannelsRectangularToolStripMenuItem;
        private ToolStripMenuItem worksheetsChannelsTriangularToolStripMenuItem;
        private ToolStripMenuItem worksheetsChannelsTrapezoidalToolStripMenuItem;
        private ToolStripMenuItem worksheetsChannelsGutterToolStripMenuItem;
        private ToolStripMenuItem worksheetsChannelsParabolicToolStripMenuItem;
        private ToolStripMenuItem worksheetsChannelsIrregularToolStripMenuItem;
        private ToolStripSplitButton toolStripSplitButtonPipes;
        private ToolStripMenuItem worksheetsPipesPressurePipeToolStripMenuItem;
        private ToolStripMenuItem worksheetsPipesCircularToolStripMenuItem;
        private ToolStripMenuItem worksheetsPipesBoxToolStripMenuItem;
        private ToolStripMenuItem worksheetsPipesEllipticalToolStripMenuItem;
        private ToolStripMenuItem worksheetsPipesIrregularToolStripMenuItem;
        private ToolStripSplitButton toolStripSplitButtonWeirs;
        private ToolStripMenuItem worksheetsWeirsRectangularToolStripMenuItem;
        private ToolStripMenuItem worksheetsWeirsVNotchToolStripMenuItem;
        private ToolStripMenuItem worksheetsWeirsCipolletiToolStripMenuItem;
        private ToolStripMenuItem worksheetsWeirsBroadCrestedToolStripMenuItem;
        private ToolStripMenuItem worksheetsWeirsGenericToolStripMenuItem;
        private ToolStripSplitButton toolStripSplitButtonOrifices;
        private ToolStripMenuItem worksheetsOrificesRectangularToolStripMenuItem;
        private ToolStripMenuItem worksheetsOrificesCircularToolStripMenuItem;
        private ToolStripMenuItem worksheetsOrificesGenericToolStripMenuItem;
        private ToolStripSplitButton toolStripSplitButtonInlets;
        private ToolStripMenuItem worksheetsInletsGrateInSagToolStripMenuItem;
        private ToolStripMenuItem worksheetsInletsGrateOnGradeToolStripMenuItem;
        private ToolStripMenuItem worksheetsInletsCurbInSagToolStripMenuItem;
        private ToolStripMenuItem worksheetsInletsCurbOnGradeToolStripMenuItem;
        private ToolStripMenuItem worksheetsInletsDitchInsagToolStripMenuItem;
        private ToolStripMenuItem worksheetsInletsDitchOnGradeToolStripMenuItem;
        private ToolStripMenuItem worksheetsInletsSlottedInSagToolStripMenuItem;
        private ToolStripMenuItem worksheetsInletsSlottedOnGradeToolStripMenuItem;
        private ToolStripMenuItem worksheetsInletsCombinationInSagToolStripMenuItem;
        private ToolStripMenuItem worksheetsInletsCombinationOnGradeToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripSeparator toolStripSeparator6;

        /// <summary>
        /// Designer component container, null until the designer code assigns it.
        /// </summary>
        private IContainer components = null;
        /// <summary>
        /// Null until the constructor builds it from ParentFormModel.HelpFile, so it is only usable
        /// once construction has finished.
        /// </summary>
        private HtmlHelp m_HelpDocument = null;
        /// <summary>
        /// Starts null; EnableProjectControls reads and clears the first-time library flag through
        /// the InitState property rather than through this field.
        /// </summary>
        private InitializationState m_InitState = null;
        /// <summary>
        /// Starts null; EnableProjectControls shows and hides this control through the
        /// FlowMasterEngineeringLibraryExplorerPropertiesControl property, not through the field.
        /// </summary>
        private FlowMasterEngineeringLibraryExplorerPropertiesControl m_FlowMasterEngineeringLibraryExplorerPropertiesControl = null;
        private string m_startupFile = "";
        private bool m_isActiveWindow = false;
        private bool m_EngineeringModelLoaded = false;
        private IMenuItemEditor menuItemEditor = null;
        private bool m_IsLazyInitialized = false;

        #endregion

        // FlowMasterParentFormModel and Cursor are built from FlowMasterParentForm.MenuCommands.cs
        // (written there too).

        #region Create, Dispose & Form Load

        public FlowMasterParentForm(SyrofenParentFormModel amodel)
            : base(amodel)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Called only after InitializeComponent, so every designer-created control it might
            // touch already exists.
            InitializeEngineeringLibrary();

            ((SyrofenParentFormModel)FormModel).ProjectEventChannel.ProjectAdded +=
               new ProjectEventHandler(HandleProjectAdded);
            // Creation of a project is observed through the model's own ProjectCreated event,
            // while add, dirty-change and remove arrive on the shared project event channel; both
            // sources must stay hooked for the window to follow the project list.
            FlowMasterParentFormModel.ProjectCreated +=
                new EventHandler(FlowMasterParentForm_ProjectCreated);
            ((SyrofenParentFormModel)FormModel).ProjectEventChannel.ProjectDirtyChanged +=
                new ProjectEventHandler(HandleProjectDirtyChanged);
            ((SyrofenParentFormModel)FormModel).ProjectEventChannel.ProjectRemoved +=
                new ProjectEventHandler(HandleProjectRemoved);

            // No project is open while the form is being built, so the project-dependent commands
            // start disabled. With enable false, the library block inside runs only if the library
            // dock window is currently hidden. In that case, while the first-time flag is set,
            // only InitializeEngineeringLibraryControl is called and the flag stays set.
            EnableProjectControls(false);
            LoadLocation();
            // One help object per form, built from the path the model supplies.
            m_HelpDocument = new HtmlHelp(ParentFormModel.HelpFile);

            // The explicit cast throws InvalidCastException if the resource found under this key
            // is not an Icon; a null lookup result simply leaves the icon null.
            Icon = (Icon)GraphicResourceManager.Current["flowmastericon"];

            // Window title comes from the localized text table, so the caption set by the designer
            // is replaced here.
            Text = TextManager.Current["fmProduct"];

            // These two captions are overwritten at run time with localized strings, so editing
            // them in the designer has no lasting effect.
            helpCheckForUpdatesToolStripMenuItem.Text = TextManager.Current["fmUpdateFromCompany"];
            helpAboutToolStripMenuItem.Text = TextManager.Current["fmAboutProduct"];

        }

        /// <summary>
        /// Single switch for every menu and toolbar command that needs an open project: pass true
        /// once one is open and false when none is. Undo/redo, cut/copy/paste, delete, analysis and
        /// window commands are not touched here; DisableMenuItems covers those.
        /// </summary>
        public void EnableProjectControls(bool enable)
        {

            fileCloseToolStripMenuItem.Enabled = enable;
            fileCloseAllToolStripMenuItem.Enabled = enable;
            fileSaveToolStripMenuItem.Enabled = enable;
            fileSaveAllToolStripMenuItem.Enabled = enable;
            fileSaveAsToolStripMenuItem.Enabled = enable;
            filePrintToolStripMenuItem.Enabled = enable;
            filePrintSetupToolStripMenuItem.Enabled = enable;
            filePrintPreviewToolStripMenuItem.Enabled = enable;
            fileProjectPropertiesToolStripMenuItem.Enabled = enable;
            fileProjectWiseSaveAsToolStripMenuItem.Enabled = enable;
            // Options sits under Tools but is still treated as project-dependent and toggled with
            // the File commands.
            toolsOptionsToolStripMenuItem.Enabled = enable;
            // Disabling the parent Tabular Reports menu makes all of its nested report items
            // unreachable without toggling each one.
            analysisTabularReportsToolStripMenuItem.Enabled = enable;

            //Toolbar
            toolStripButtonFileSave.Enabled = enable;
            // Toolbar buttons mirror the matching File menu items, so both entry points agree on
            // what is available.
            toolStripButtonFileSaveAll.Enabled = enable;
            toolStripButtonFilePrint.Enabled = enable;
            toolStripButtonFilePrintPreview.Enabled = enable;
            toolStripDropDownButtonTabularReports.Enabled = enable;
            toolStripButtonFileClose.Enabled = enable;
            toolStripButtonFileCloseAll.Enabled = enable;
            
            // Cache update is also tied to having a project open, unlike the rest of the database
            // utilities.
            toolsUpdateDatabaseCacheToolStripMenuItem.Enabled = enable;
            // The block runs only when the library window's visibility already matches the
            // request. For example, enable true with the window visible, or enable false with it
            // hidden, enters it; enable true with the window hidden skips straight to the Enabled
            // and Activate lines below.
            if (dockControlMaterialLibrary.Visible == enable)
            {
                // First-time path: the shared flag stays true until an enabling call completes the
                // deferred setup, so a disabling call does not use it up.
                if (InitState.m_EnggLibraryExplorerFirstTime)
                {
                    // Only an enabling call performs the expensive setup: it activates the window,
                    // runs the lazy control initialization for the library-explorer step, shows
                    // the properties control and then clears the flag.
                    if (enable)
                    {
                        dockControlMaterialLibrary.Activate();
                        // Lazy initialization runs after Activate, so the dock window is active
                        // when its controls are created.
                        DoLazyInitializationOfControls(InitializationOrder.EngineeringLibraryExplorerViewMenuClicked);
                        FlowMasterEngineeringLibraryExplorerPropertiesControl.Visible = enable;
                        // The flag is cleared only after setup succeeds in order, so a later call
                        // will not repeat the lazy initialization.
                        InitState.m_EnggLibraryExplorerFirstTime = false;
                    }
                    // Sits outside the inner test, so it runs on every first-time pass, whether
                    // enabling or disabling.
                    InitializeEngineeringLibraryControl();
                }
                else
                {
                    // After the first-time setup, later calls only show or hide the properties
                    // control to match the request.
                    FlowMasterEngineeringLibraryExplorerPropertiesControl.Visible = enable;
                }

            }
            // Enabled follows the request whichever branch ran, even when the visibility check
            // skipped the block.
            dockControlMaterialLibrary.Enabled = enable;
            // Activate runs on every call, including disabling ones, so the library window is
            // brought forward each time.
            dockControlMaterialLibrary.Activate();
        }

        /// <summary>
        /// Turns off the editing, analysis and window commands in one call by passing false to each
        /// helper. It complements EnableProjectControls, which leaves these groups alone.
        /// </summary>
        public void DisableMenuItems()
        {
            EnableCutCopyPaste(false);
            EnableCopyAndDuplicateWorksheet(false);
            EnableDelete(false);
            EnableUndoRedo(false);
            EnableAnalysis(false);
            EnableWindowOptions(false);
        }
        #endregion

        #region Private methods

        // InitState and FlowMasterEngineeringLibraryExplorerPropertiesControl are built from
        // FlowMasterParentForm.WorksheetMenusAndProjectEvents.cs (written there too; the control
        // has only a parameterless constructor).
        #endregion

        #region Form Event Handlers

        #region File
        public void AddWorksheet(ProjectExplorerTreeNodeType atype)
        {
            // The toolbar is updated with the type as requested, before the irregular pipe remap
            // below. For example, IrregularPipeWorksheet reaches the toolbar unchanged, while the
            // created worksheet is IrregularWorksheet.
            SetToolBarWorksheetState(atype);
            // With an empty project list, the file-new handler is called first, with null sender
            // and arguments, so the worksheet has a project to go into; that handler must accept
            // nulls.
            if (ParentFormModel.ProjectList.Count == 0)
                HandleFileNew(null, null);

            // Irregular pipe requests are built as plain irregular worksheets; every other type
            // passes through unchanged.
            if (atype == ProjectExplorerTreeNodeType.IrregularPipeWorksheet)
                atype = ProjectExplorerTreeNodeType.IrregularWorksheet;
           
            // The tree editor model creates the worksheet node and returns it; the same node is
            // then opened and selected.
            ITreeNodeModel newWorksheet = FlowMasterParentFormModel.ProjectExplorerTreeEditorModel.HandleAddWorksheet(
                atype);
            FlowMasterFormModel flowMasterEditorModel;
            // The editor model returned through the out parameter is not used further here.
            projectExplorerTreeControl.OpenWorksheet(newWorksheet, out flowMasterEditorModel);
            // Selection is set after the worksheet is opened, so the tree highlights the worksheet
            // just shown.
            FlowMasterParentFormModel.ProjectExplorerTreeEditorModel.SelectedNodeModel = newWorksheet;
        }

        /// <summary>
        /// Index-based entry point: the index is handed on to the selection dialog, and the chosen
        /// type then goes through the type-based overload above.
        /// </summary>
        public void AddWorksheet(int aSelectedIndex)
        {
            // Wait cursor covers building and showing the dialog; it is reset below once the
            // dialog closes and any worksheet has been added.
            Cursor.Current = Cursors.WaitCursor;

            CreateWorksheetForm newWorksheetForm = new CreateWorksheetForm(FlowMasterParentFormModel, aSelectedIndex);
            // Only OK creates a worksheet; Cancel or closing the dialog leaves the project list
            // untouched, apart from the cursor reset.
            if (newWorksheetForm.ShowDialog(this) == DialogResult.OK)
            {
                // The dialog's selected type feeds the type-based overload, which may first create
                // a project if none is open.
                AddWorksheet(newWorksheetForm.SelectedWorksheet);
            }

            // Reached after both accepted and cancelled dialogs, restoring the normal cursor.
            Cursor.Current = Cursors.Default;
        }
        #endregion
        #endregion
    }
}
