namespace Syrofen.FlowMaster.Forms
{
    /// <summary>
    /// Parent form for FlowMaster.
    /// </summary>
    public partial class FlowMasterParentForm
    {
        #region Windows Form Designer generated code
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FlowMasterParentForm));
            this.sandDockManager = new TD.SandDock.SandDockManager();
            this.menuStripStandard = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileNewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newWorksheetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileOpenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileCloseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileCloseAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.fileSaveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileSaveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileSaveAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.fileProjectWiseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileProjectWiseOpenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileProjectWiseSaveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileProjectWiseChangeDatasourceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.filePrintSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.filePrintToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.filePrintPreviewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.fileProjectPropertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.fileRecentFilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.fileExitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editUndoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editRedoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this.editCutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editCopyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editPasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this.editCopyWorksheetDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editDuplicateWorksheetDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
            this.editDeleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisDetailedReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisRatingTableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisRatingCurveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisCrossSectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisGVFProfileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisGVFProfileTableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisTabularReportsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisTabularReportsChannelsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisTabularReportsChannelsRectangularToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisTabularReportsChannelsTriangularToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisTabularReportsChannelsTrapezoidalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisTabularReportsChannelsIrregularToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisTabularReportsChannelsGutterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisTabularReportsChannelsParabolicToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisTabularReportsPipesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisTabularReportsPipesPressurePipeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisTabularReportsPipesCircularToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisTabularReportsPipesBoxToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisTabularReportsPipesEllipticalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisTabularReportsPipesIrregularToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisTabularReportsWeirsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisTabularReportsWeirsRectangularToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisTabularReportsWeirsVNotchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisTabularReportsWeirsCipelletiToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisTabularReportsWeirsGenericToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisTabularReportsWeirsBroadCrestedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisTabularReportsOrificesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisTabularReportsOrificesGenericToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisTabularReportsOrificesCircularToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisTabularReportsOrificesRectangularToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisTabularReportsInletsOnGradeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisTabularReportsInletsOnGradeGrateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisTabularReportsInletsOnGradeCurbToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisTabularReportsInletsOnGradeDitchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisTabularReportsInletsOnGradeSlotToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisTabularReportsInletsOnGradeCombinationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisTabularReportsInletsInSagToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisTabularReportsInletsInSagGrateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisTabularReportsInletsInSagCurbToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisTabularReportsInletsInSagDitchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisTabularReportsInletsInSagSlotToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.analysisTabularReportsInletsInSagCombinationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewProjectExplorerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewEngineeringLibrariesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewStatusBarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewResetDockingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsDatabaseUtilitiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsCompactDatabaseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsUpdateDatabaseCacheToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsOptionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.windowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.windowCascadeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.windowTileHorizontallyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.windowTileVerticallyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.windowMinimizeAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.windowCloseAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpContentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripSeparator();
            this.helpWelcomeDialogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpTutorialsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpCheckForUpdatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpBentleyInstituteTrainingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpBentleyServicesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpOnlineSupportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpOnlineForumsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();
            this.helpBentleyDotComToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripSeparator();
            this.helpAboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripStandard = new System.Windows.Forms.ToolStrip();
            this.toolStripDropDownButtonFileNew = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripDropDownNewProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripDropDownNewWorksheetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButtonFileOpen = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonFileClose = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonFileCloseAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonFileSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonFileSaveAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonFilePrint = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonFilePrintPreview = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonEditUndo = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonEditRedo = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonEditCut = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonEditCopy = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonEditPaste = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonHelpCheckForUpdates = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonHelpContents = new System.Windows.Forms.ToolStripButton();
            this.toolStripAnalysis = new System.Windows.Forms.ToolStrip();
            this.toolStripDropDownButtonTabularReports = new System.Windows.Forms.ToolStripDropDownButton();
            this.tabularReportsOpenChannelsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabularReportsOpenChannelsRectangularToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabularReportsOpenChannelsTriangularToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabularReportsOpenChannelsTrapezoidalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabularReportsOpenChannelsIrregularToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabularReportsOpenChannelsGutterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabularReportsOpenChannelsParabolicToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabularReportsPipesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabularReportsPipesPressurePipeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabularReportsPipesCircularPipeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabularReportsPipesBoxPipeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabularReportsPipesEllipticalPipeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabularReportsPipesIrregularToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabularReportsWeirsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabularReportsWeirsRectangularToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabularReportsWeirsVNotchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabularReportsWeirsCipolletiToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabularReportsWeirsGenericToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabularReportsWeirsBroadCrestedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabularReportsOrificesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabularReportsOrificesRectangularToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabularReportsOrificesCircularToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabularReportsOrificesGenericToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabularReportsInletsOnGradeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabularReportsInletOnGradeGrateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabularReportsInletOnGradeCurbToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabularReportsInletOnGradeDitchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabularReportsInletOnGradeSlotToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabularReportsInletOnGradeCombinationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabularReportsInletsInSagToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabularReportsInletsInSagGrateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabularReportsInletsInSagCurbToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabularReportsInletsInSagDitchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabularReportsInletsInSagSlotToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabularReportsInletsInSagCombinationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButtonDetailedReport = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRatingTable = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRatingCurve = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonCrossSection = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonGVFProfile = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonGVFProfileTable = new System.Windows.Forms.ToolStripButton();
            this.dockControlProjectExplorer = new TD.SandDock.DockableWindow();
            this.projectExplorerTreeControl = new Syrofen.FlowMaster.Forms.Components.ProjectExplorerTreeControl();
            this.dockControlMaterialLibrary = new TD.SandDock.DockableWindow();
            this.rightSandDock = new TD.SandDock.DockContainer();
            this.bottomSandDock = new TD.SandDock.DockContainer();
            this.topSandDock = new TD.SandDock.DockContainer();
            this.toolStripWorksheets = new System.Windows.Forms.ToolStrip();
            this.toolStripSplitButtonChannels = new System.Windows.Forms.ToolStripSplitButton();
            this.worksheetsChannelsRectangularToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.worksheetsChannelsTriangularToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.worksheetsChannelsTrapezoidalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.worksheetsChannelsGutterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.worksheetsChannelsParabolicToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.worksheetsChannelsIrregularToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSplitButtonPipes = new System.Windows.Forms.ToolStripSplitButton();
            this.worksheetsPipesPressurePipeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.worksheetsPipesCircularToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.worksheetsPipesBoxToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.worksheetsPipesEllipticalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.worksheetsPipesIrregularToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSplitButtonWeirs = new System.Windows.Forms.ToolStripSplitButton();
            this.worksheetsWeirsRectangularToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.worksheetsWeirsVNotchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.worksheetsWeirsCipolletiToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.worksheetsWeirsBroadCrestedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.worksheetsWeirsGenericToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSplitButtonOrifices = new System.Windows.Forms.ToolStripSplitButton();
            this.worksheetsOrificesRectangularToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.worksheetsOrificesCircularToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.worksheetsOrificesGenericToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSplitButtonInlets = new System.Windows.Forms.ToolStripSplitButton();
            this.worksheetsInletsGrateInSagToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.worksheetsInletsGrateOnGradeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.worksheetsInletsCurbInSagToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.worksheetsInletsCurbOnGradeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.worksheetsInletsDitchInsagToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.worksheetsInletsDitchOnGradeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.worksheetsInletsSlottedInSagToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.worksheetsInletsSlottedOnGradeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.worksheetsInletsCombinationInSagToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.worksheetsInletsCombinationOnGradeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.statusBarPanelGeneralStatus = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanelCursorLocation = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanelCalculationResults = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanelSaveStatus = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanelProjectWiseStatus = new System.Windows.Forms.StatusBarPanel();
            this.dockContainer2 = new TD.SandDock.DockContainer();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.menuStripStandard.SuspendLayout();
            this.toolStripStandard.SuspendLayout();
            this.toolStripAnalysis.SuspendLayout();
            this.dockControlProjectExplorer.SuspendLayout();
            this.toolStripWorksheets.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelGeneralStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelCursorLocation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelCalculationResults)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelSaveStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelProjectWiseStatus)).BeginInit();
            this.dockContainer2.SuspendLayout();
            this.SuspendLayout();
            // 
            // sandDockManager
            // 
            this.sandDockManager.DockSystemContainer = this;
            this.sandDockManager.OwnerForm = this;
            // 
            // menuStripStandard
            // 
            this.menuStripStandard.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.analysisToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.windowToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStripStandard.Location = new System.Drawing.Point(0, 0);
            this.menuStripStandard.MdiWindowListItem = this.windowToolStripMenuItem;
            this.menuStripStandard.Name = "menuStripStandard";
            this.menuStripStandard.Size = new System.Drawing.Size(1171, 24);
            this.menuStripStandard.TabIndex = 0;
            this.menuStripStandard.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileNewToolStripMenuItem,
            this.fileOpenToolStripMenuItem,
            this.fileCloseToolStripMenuItem,
            this.fileCloseAllToolStripMenuItem,
            this.toolStripMenuItem1,
            this.fileSaveToolStripMenuItem,
            this.fileSaveAsToolStripMenuItem,
            this.fileSaveAllToolStripMenuItem,
            this.toolStripMenuItem2,
            this.fileProjectWiseToolStripMenuItem,
            this.toolStripMenuItem3,
            this.filePrintSetupToolStripMenuItem,
            this.filePrintToolStripMenuItem,
            this.filePrintPreviewToolStripMenuItem,
            this.toolStripMenuItem4,
            this.fileProjectPropertiesToolStripMenuItem,
            this.toolStripMenuItem5,
            this.fileRecentFilesToolStripMenuItem,
            this.toolStripMenuItem6,
            this.fileExitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // fileNewToolStripMenuItem
            // 
            this.fileNewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newProjectToolStripMenuItem,
            this.newWorksheetToolStripMenuItem});
            this.fileNewToolStripMenuItem.Name = "fileNewToolStripMenuItem";
            this.fileNewToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.fileNewToolStripMenuItem.Text = "FileNew";
            // 
            // newProjectToolStripMenuItem
            // 
            this.newProjectToolStripMenuItem.Name = "newProjectToolStripMenuItem";
            this.newProjectToolStripMenuItem.Size = new System.Drawing.Size(154, 22);
            this.newProjectToolStripMenuItem.Text = "NewProject";
            this.newProjectToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemFileNewProject_Click);
            // 
            // newWorksheetToolStripMenuItem
            // 
            this.newWorksheetToolStripMenuItem.Name = "newWorksheetToolStripMenuItem";
            this.newWorksheetToolStripMenuItem.Size = new System.Drawing.Size(154, 22);
            this.newWorksheetToolStripMenuItem.Text = "NewWorksheet";
            this.newWorksheetToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemFileNewWorksheet_Click);
            // 
            // fileOpenToolStripMenuItem
            // 
            this.fileOpenToolStripMenuItem.Name = "fileOpenToolStripMenuItem";
            this.fileOpenToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.fileOpenToolStripMenuItem.Text = "FileOpen";
            this.fileOpenToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemFileOpen_Click);
            // 
            // fileCloseToolStripMenuItem
            // 
            this.fileCloseToolStripMenuItem.Name = "fileCloseToolStripMenuItem";
            this.fileCloseToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.fileCloseToolStripMenuItem.Text = "FileClose";
            this.fileCloseToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemFileClose_Click);
            // 
            // fileCloseAllToolStripMenuItem
            // 
            this.fileCloseAllToolStripMenuItem.Name = "fileCloseAllToolStripMenuItem";
            this.fileCloseAllToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.fileCloseAllToolStripMenuItem.Text = "FileCloseAll";
            this.fileCloseAllToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemFileCloseAll_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(179, 6);
            // 
            // fileSaveToolStripMenuItem
            // 
            this.fileSaveToolStripMenuItem.Name = "fileSaveToolStripMenuItem";
            this.fileSaveToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.fileSaveToolStripMenuItem.Text = "FileSave";
            this.fileSaveToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemFileSave_Click);
            // 
            // fileSaveAsToolStripMenuItem
            // 
            this.fileSaveAsToolStripMenuItem.Name = "fileSaveAsToolStripMenuItem";
            this.fileSaveAsToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.fileSaveAsToolStripMenuItem.Text = "FileSaveAs";
            this.fileSaveAsToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemFileSaveAs_Click);
            // 
            // fileSaveAllToolStripMenuItem
            // 
            this.fileSaveAllToolStripMenuItem.Name = "fileSaveAllToolStripMenuItem";
            this.fileSaveAllToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.fileSaveAllToolStripMenuItem.Text = "FileSaveAll";
            this.fileSaveAllToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemFileSaveAll_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(179, 6);
            // 
            // fileProjectWiseToolStripMenuItem
            // 
            this.fileProjectWiseToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileProjectWiseOpenToolStripMenuItem,
            this.fileProjectWiseSaveAsToolStripMenuItem,
            this.fileProjectWiseChangeDatasourceToolStripMenuItem});
            this.fileProjectWiseToolStripMenuItem.Name = "fileProjectWiseToolStripMenuItem";
            this.fileProjectWiseToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.fileProjectWiseToolStripMenuItem.Text = "FileProjectWise";
            // 
            // fileProjectWiseOpenToolStripMenuItem
            // 
            this.fileProjectWiseOpenToolStripMenuItem.Name = "fileProjectWiseOpenToolStripMenuItem";
            this.fileProjectWiseOpenToolStripMenuItem.Size = new System.Drawing.Size(254, 22);
            this.fileProjectWiseOpenToolStripMenuItem.Text = "FileProjectWiseOpen";
            this.fileProjectWiseOpenToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemFileProjectWiseOpen_Click);
            // 
            // fileProjectWiseSaveAsToolStripMenuItem
            // 
            this.fileProjectWiseSaveAsToolStripMenuItem.Name = "fileProjectWiseSaveAsToolStripMenuItem";
            this.fileProjectWiseSaveAsToolStripMenuItem.Size = new System.Drawing.Size(254, 22);
            this.fileProjectWiseSaveAsToolStripMenuItem.Text = "FileProjectWiseSaveAs";
            this.fileProjectWiseSaveAsToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemFileProjectWiseSaveAs_Click);
            // 
            // fileProjectWiseChangeDatasourceToolStripMenuItem
            // 
            this.fileProjectWiseChangeDatasourceToolStripMenuItem.Name = "fileProjectWiseChangeDatasourceToolStripMenuItem";
            this.fileProjectWiseChangeDatasourceToolStripMenuItem.Size = new System.Drawing.Size(254, 22);
            this.fileProjectWiseChangeDatasourceToolStripMenuItem.Text = "FileProjectWiseChangeDatasource";
            this.fileProjectWiseChangeDatasourceToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemFileProjectWiseChangeDatasource_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(179, 6);
            // 
            // filePrintSetupToolStripMenuItem
            // 
            this.filePrintSetupToolStripMenuItem.Name = "filePrintSetupToolStripMenuItem";
            this.filePrintSetupToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.filePrintSetupToolStripMenuItem.Text = "FilePrintSetup";
            this.filePrintSetupToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemFilePrintSetup_Click);
            // 
            // filePrintToolStripMenuItem
            // 
            this.filePrintToolStripMenuItem.Name = "filePrintToolStripMenuItem";
            this.filePrintToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.filePrintToolStripMenuItem.Text = "FilePrint";
            this.filePrintToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemFilePrint_Click);
            // 
            // filePrintPreviewToolStripMenuItem
            // 
            this.filePrintPreviewToolStripMenuItem.Name = "filePrintPreviewToolStripMenuItem";
            this.filePrintPreviewToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.filePrintPreviewToolStripMenuItem.Text = "FilePrintPreview";
            this.filePrintPreviewToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemFilePrintPreview_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(179, 6);
            // 
            // fileProjectPropertiesToolStripMenuItem
            // 
            this.fileProjectPropertiesToolStripMenuItem.Name = "fileProjectPropertiesToolStripMenuItem";
            this.fileProjectPropertiesToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.fileProjectPropertiesToolStripMenuItem.Text = "FileProjectProperties";
            this.fileProjectPropertiesToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemFileProjectProperties_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(179, 6);
            // 
            // fileRecentFilesToolStripMenuItem
            // 
            this.fileRecentFilesToolStripMenuItem.Name = "fileRecentFilesToolStripMenuItem";
            this.fileRecentFilesToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.fileRecentFilesToolStripMenuItem.Text = "FileRecentFiles";
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(179, 6);
            // 
            // fileExitToolStripMenuItem
            // 
            this.fileExitToolStripMenuItem.Name = "fileExitToolStripMenuItem";
            this.fileExitToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.fileExitToolStripMenuItem.Text = "FileExit";
            this.fileExitToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemFileExit_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editUndoToolStripMenuItem,
            this.editRedoToolStripMenuItem,
            this.toolStripMenuItem7,
            this.editCutToolStripMenuItem,
            this.editCopyToolStripMenuItem,
            this.editPasteToolStripMenuItem,
            this.toolStripMenuItem8,
            this.editCopyWorksheetDataToolStripMenuItem,
            this.editDuplicateWorksheetDataToolStripMenuItem,
            this.toolStripMenuItem9,
            this.editDeleteToolStripMenuItem});
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new System.Drawing.Size(39, 20);
            this.editToolStripMenuItem.Text = "&Edit";
            // 
            // editUndoToolStripMenuItem
            // 
            this.editUndoToolStripMenuItem.Name = "editUndoToolStripMenuItem";
            this.editUndoToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
            this.editUndoToolStripMenuItem.Text = "EditUndo";
            this.editUndoToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemEditUndo_Click);
            // 
            // editRedoToolStripMenuItem
            // 
            this.editRedoToolStripMenuItem.Name = "editRedoToolStripMenuItem";
            this.editRedoToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
            this.editRedoToolStripMenuItem.Text = "EditRedo";
            this.editRedoToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemEditRedo_Click);
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(221, 6);
            // 
            // editCutToolStripMenuItem
            // 
            this.editCutToolStripMenuItem.Name = "editCutToolStripMenuItem";
            this.editCutToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
            this.editCutToolStripMenuItem.Text = "EditCut";
            this.editCutToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemEditCut_Click);
            // 
            // editCopyToolStripMenuItem
            // 
            this.editCopyToolStripMenuItem.Name = "editCopyToolStripMenuItem";
            this.editCopyToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
            this.editCopyToolStripMenuItem.Text = "EditCopy";
            this.editCopyToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemEditCopy_Click);
            // 
            // editPasteToolStripMenuItem
            // 
            this.editPasteToolStripMenuItem.Name = "editPasteToolStripMenuItem";
            this.editPasteToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
            this.editPasteToolStripMenuItem.Text = "EditPaste";
            this.editPasteToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemEditPaste_Click);
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(221, 6);
            // 
            // editCopyWorksheetDataToolStripMenuItem
            // 
            this.editCopyWorksheetDataToolStripMenuItem.Name = "editCopyWorksheetDataToolStripMenuItem";
            this.editCopyWorksheetDataToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
            this.editCopyWorksheetDataToolStripMenuItem.Text = "EditCopyWorksheetData";
            this.editCopyWorksheetDataToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemEditCopyWorksheetData_Click);
            // 
            // editDuplicateWorksheetDataToolStripMenuItem
            // 
            this.editDuplicateWorksheetDataToolStripMenuItem.Name = "editDuplicateWorksheetDataToolStripMenuItem";
            this.editDuplicateWorksheetDataToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
            this.editDuplicateWorksheetDataToolStripMenuItem.Text = "EditDuplicateWorksheetData";
            this.editDuplicateWorksheetDataToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemEditDuplicateData_Click);
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(221, 6);
            // 
            // editDeleteToolStripMenuItem
            // 
            this.editDeleteToolStripMenuItem.Name = "editDeleteToolStripMenuItem";
            this.editDeleteToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
            this.editDeleteToolStripMenuItem.Text = "EditDelete";
            this.editDeleteToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemEditDelete_Click);
            // 
            // analysisToolStripMenuItem
            // 
            this.analysisToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.analysisDetailedReportToolStripMenuItem,
            this.analysisRatingTableToolStripMenuItem,
            this.analysisRatingCurveToolStripMenuItem,
            this.analysisCrossSectionToolStripMenuItem,
            this.analysisGVFProfileToolStripMenuItem,
            this.analysisGVFProfileTableToolStripMenuItem,
            this.analysisTabularReportsToolStripMenuItem});
            this.analysisToolStripMenuItem.Name = "analysisToolStripMenuItem";
            this.analysisToolStripMenuItem.Size = new System.Drawing.Size(62, 20);
            this.analysisToolStripMenuItem.Text = "&Analysis";
            // 
            // analysisDetailedReportToolStripMenuItem
            // 
            this.analysisDetailedReportToolStripMenuItem.Name = "analysisDetailedReportToolStripMenuItem";
            this.analysisDetailedReportToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.analysisDetailedReportToolStripMenuItem.Text = "AnalysisDetailedReport";
            this.analysisDetailedReportToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisDetailedReport_Click);
            // 
            // analysisRatingTableToolStripMenuItem
            // 
            this.analysisRatingTableToolStripMenuItem.Name = "analysisRatingTableToolStripMenuItem";
            this.analysisRatingTableToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.analysisRatingTableToolStripMenuItem.Text = "AnalysisRatingTable";
            this.analysisRatingTableToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisRatingTable_Click);
            // 
            // analysisRatingCurveToolStripMenuItem
            // 
            this.analysisRatingCurveToolStripMenuItem.Name = "analysisRatingCurveToolStripMenuItem";
            this.analysisRatingCurveToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.analysisRatingCurveToolStripMenuItem.Text = "AnalysisRatingCurve";
            this.analysisRatingCurveToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisRatingCurve_Click);
            // 
            // analysisCrossSectionToolStripMenuItem
            // 
            this.analysisCrossSectionToolStripMenuItem.Name = "analysisCrossSectionToolStripMenuItem";
            this.analysisCrossSectionToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.analysisCrossSectionToolStripMenuItem.Text = "AnalysisCrossSection";
            this.analysisCrossSectionToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisCrossSection_Click);
            // 
            // analysisGVFProfileToolStripMenuItem
            // 
            this.analysisGVFProfileToolStripMenuItem.Name = "analysisGVFProfileToolStripMenuItem";
            this.analysisGVFProfileToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.analysisGVFProfileToolStripMenuItem.Text = "AnalaysisGVFProfile";
            this.analysisGVFProfileToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisGVFProfile_Click);
            // 
            // analysisGVFProfileTableToolStripMenuItem
            // 
            this.analysisGVFProfileTableToolStripMenuItem.Name = "analysisGVFProfileTableToolStripMenuItem";
            this.analysisGVFProfileTableToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.analysisGVFProfileTableToolStripMenuItem.Text = "AnalysisGVFProfileTable";
            this.analysisGVFProfileTableToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisGVFProfileTable_Click);
            // 
            // analysisTabularReportsToolStripMenuItem
            // 
            this.analysisTabularReportsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.analysisTabularReportsChannelsToolStripMenuItem,
            this.analysisTabularReportsPipesToolStripMenuItem,
            this.analysisTabularReportsWeirsToolStripMenuItem,
            this.analysisTabularReportsOrificesToolStripMenuItem,
            this.analysisTabularReportsInletsOnGradeToolStripMenuItem,
            this.analysisTabularReportsInletsInSagToolStripMenuItem});
            this.analysisTabularReportsToolStripMenuItem.Name = "analysisTabularReportsToolStripMenuItem";
            this.analysisTabularReportsToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.analysisTabularReportsToolStripMenuItem.Text = "AnalysisTabularReports";
            // 
            // analysisTabularReportsChannelsToolStripMenuItem
            // 
            this.analysisTabularReportsChannelsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.analysisTabularReportsChannelsRectangularToolStripMenuItem,
            this.analysisTabularReportsChannelsTriangularToolStripMenuItem,
            this.analysisTabularReportsChannelsTrapezoidalToolStripMenuItem,
            this.analysisTabularReportsChannelsIrregularToolStripMenuItem,
            this.analysisTabularReportsChannelsGutterToolStripMenuItem,
            this.analysisTabularReportsChannelsParabolicToolStripMenuItem});
            this.analysisTabularReportsChannelsToolStripMenuItem.Name = "analysisTabularReportsChannelsToolStripMenuItem";
            this.analysisTabularReportsChannelsToolStripMenuItem.Size = new System.Drawing.Size(271, 22);
            this.analysisTabularReportsChannelsToolStripMenuItem.Text = "AnalysisTabularReportsChannels";
            // 
            // analysisTabularReportsChannelsRectangularToolStripMenuItem
            // 
            this.analysisTabularReportsChannelsRectangularToolStripMenuItem.Name = "analysisTabularReportsChannelsRectangularToolStripMenuItem";
            this.analysisTabularReportsChannelsRectangularToolStripMenuItem.Size = new System.Drawing.Size(308, 22);
            this.analysisTabularReportsChannelsRectangularToolStripMenuItem.Text = "AnalysisTabularReportsChannelsRectangular";
            this.analysisTabularReportsChannelsRectangularToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsChannelsRectangular_Click);
            // 
            // analysisTabularReportsChannelsTriangularToolStripMenuItem
            // 
            this.analysisTabularReportsChannelsTriangularToolStripMenuItem.Name = "analysisTabularReportsChannelsTriangularToolStripMenuItem";
            this.analysisTabularReportsChannelsTriangularToolStripMenuItem.Size = new System.Drawing.Size(308, 22);
            this.analysisTabularReportsChannelsTriangularToolStripMenuItem.Text = "AnalysisTabularReportsChannelsTriangular";
            this.analysisTabularReportsChannelsTriangularToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsChannelsTriangular_Click);
            // 
            // analysisTabularReportsChannelsTrapezoidalToolStripMenuItem
            // 
            this.analysisTabularReportsChannelsTrapezoidalToolStripMenuItem.Name = "analysisTabularReportsChannelsTrapezoidalToolStripMenuItem";
            this.analysisTabularReportsChannelsTrapezoidalToolStripMenuItem.Size = new System.Drawing.Size(308, 22);
            this.analysisTabularReportsChannelsTrapezoidalToolStripMenuItem.Text = "AnalysisTabularReportsChannelsTrapezoidal";
            this.analysisTabularReportsChannelsTrapezoidalToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsChannelsTrapezoidal_Click);
            // 
            // analysisTabularReportsChannelsIrregularToolStripMenuItem
            // 
            this.analysisTabularReportsChannelsIrregularToolStripMenuItem.Name = "analysisTabularReportsChannelsIrregularToolStripMenuItem";
            this.analysisTabularReportsChannelsIrregularToolStripMenuItem.Size = new System.Drawing.Size(308, 22);
            this.analysisTabularReportsChannelsIrregularToolStripMenuItem.Text = "AnalysisTabularReportsChannelsIrregular";
            this.analysisTabularReportsChannelsIrregularToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsChannelsIrregular_Click);
            // 
            // analysisTabularReportsChannelsGutterToolStripMenuItem
            // 
            this.analysisTabularReportsChannelsGutterToolStripMenuItem.Name = "analysisTabularReportsChannelsGutterToolStripMenuItem";
            this.analysisTabularReportsChannelsGutterToolStripMenuItem.Size = new System.Drawing.Size(308, 22);
            this.analysisTabularReportsChannelsGutterToolStripMenuItem.Text = "AnalysisTabularReportsChannelsGutter";
            this.analysisTabularReportsChannelsGutterToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsChannelsGutter_Click);
            // 
            // analysisTabularReportsChannelsParabolicToolStripMenuItem
            // 
            this.analysisTabularReportsChannelsParabolicToolStripMenuItem.Name = "analysisTabularReportsChannelsParabolicToolStripMenuItem";
            this.analysisTabularReportsChannelsParabolicToolStripMenuItem.Size = new System.Drawing.Size(308, 22);
            this.analysisTabularReportsChannelsParabolicToolStripMenuItem.Text = "AnalysisTabularReportsChannelsParabolic";
            this.analysisTabularReportsChannelsParabolicToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsChannelsParabolic_Click);
            // 
            // analysisTabularReportsPipesToolStripMenuItem
            // 
            this.analysisTabularReportsPipesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.analysisTabularReportsPipesPressurePipeToolStripMenuItem,
            this.analysisTabularReportsPipesCircularToolStripMenuItem,
            this.analysisTabularReportsPipesBoxToolStripMenuItem,
            this.analysisTabularReportsPipesEllipticalToolStripMenuItem,
            this.analysisTabularReportsPipesIrregularToolStripMenuItem});
            this.analysisTabularReportsPipesToolStripMenuItem.Name = "analysisTabularReportsPipesToolStripMenuItem";
            this.analysisTabularReportsPipesToolStripMenuItem.Size = new System.Drawing.Size(271, 22);
            this.analysisTabularReportsPipesToolStripMenuItem.Text = "AnalysisTabularReportsPipes";
            // 
            // analysisTabularReportsPipesPressurePipeToolStripMenuItem
            // 
            this.analysisTabularReportsPipesPressurePipeToolStripMenuItem.Name = "analysisTabularReportsPipesPressurePipeToolStripMenuItem";
            this.analysisTabularReportsPipesPressurePipeToolStripMenuItem.Size = new System.Drawing.Size(291, 22);
            this.analysisTabularReportsPipesPressurePipeToolStripMenuItem.Text = "AnalysisTabularReportsPipesPressurePipe";
            this.analysisTabularReportsPipesPressurePipeToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsPipePressurePipe_Click);
            // 
            // analysisTabularReportsPipesCircularToolStripMenuItem
            // 
            this.analysisTabularReportsPipesCircularToolStripMenuItem.Name = "analysisTabularReportsPipesCircularToolStripMenuItem";
            this.analysisTabularReportsPipesCircularToolStripMenuItem.Size = new System.Drawing.Size(291, 22);
            this.analysisTabularReportsPipesCircularToolStripMenuItem.Text = "AnalysisTabularReportsPipesCircular";
            this.analysisTabularReportsPipesCircularToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsPipesCircular_Click);
            // 
            // analysisTabularReportsPipesBoxToolStripMenuItem
            // 
            this.analysisTabularReportsPipesBoxToolStripMenuItem.Name = "analysisTabularReportsPipesBoxToolStripMenuItem";
            this.analysisTabularReportsPipesBoxToolStripMenuItem.Size = new System.Drawing.Size(291, 22);
            this.analysisTabularReportsPipesBoxToolStripMenuItem.Text = "AnalysisTabularReportsPipesBox";
            this.analysisTabularReportsPipesBoxToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsPipesBox_Click);
            // 
            // analysisTabularReportsPipesEllipticalToolStripMenuItem
            // 
            this.analysisTabularReportsPipesEllipticalToolStripMenuItem.Name = "analysisTabularReportsPipesEllipticalToolStripMenuItem";
            this.analysisTabularReportsPipesEllipticalToolStripMenuItem.Size = new System.Drawing.Size(291, 22);
            this.analysisTabularReportsPipesEllipticalToolStripMenuItem.Text = "AnalysisTabularReportsPipesElliptical";
            this.analysisTabularReportsPipesEllipticalToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsPipesElliptical_Click);
            // 
            // analysisTabularReportsPipesIrregularToolStripMenuItem
            // 
            this.analysisTabularReportsPipesIrregularToolStripMenuItem.Name = "analysisTabularReportsPipesIrregularToolStripMenuItem";
            this.analysisTabularReportsPipesIrregularToolStripMenuItem.Size = new System.Drawing.Size(291, 22);
            this.analysisTabularReportsPipesIrregularToolStripMenuItem.Text = "AnalysisTabularReportsPipesIrregular";
            this.analysisTabularReportsPipesIrregularToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsPipesIrregular_Click);
            // 
            // analysisTabularReportsWeirsToolStripMenuItem
            // 
            this.analysisTabularReportsWeirsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.analysisTabularReportsWeirsRectangularToolStripMenuItem,
            this.analysisTabularReportsWeirsVNotchToolStripMenuItem,
            this.analysisTabularReportsWeirsCipelletiToolStripMenuItem,
            this.analysisTabularReportsWeirsGenericToolStripMenuItem,
            this.analysisTabularReportsWeirsBroadCrestedToolStripMenuItem});
            this.analysisTabularReportsWeirsToolStripMenuItem.Name = "analysisTabularReportsWeirsToolStripMenuItem";
            this.analysisTabularReportsWeirsToolStripMenuItem.Size = new System.Drawing.Size(271, 22);
            this.analysisTabularReportsWeirsToolStripMenuItem.Text = "AnalysisTabularReportsWeirs";
            // 
            // analysisTabularReportsWeirsRectangularToolStripMenuItem
            // 
            this.analysisTabularReportsWeirsRectangularToolStripMenuItem.Name = "analysisTabularReportsWeirsRectangularToolStripMenuItem";
            this.analysisTabularReportsWeirsRectangularToolStripMenuItem.Size = new System.Drawing.Size(296, 22);
            this.analysisTabularReportsWeirsRectangularToolStripMenuItem.Text = "AnalysisTabularReportsWeirsRectangular";
            this.analysisTabularReportsWeirsRectangularToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsWeirsRectangular_Click);
            // 
            // analysisTabularReportsWeirsVNotchToolStripMenuItem
            // 
            this.analysisTabularReportsWeirsVNotchToolStripMenuItem.Name = "analysisTabularReportsWeirsVNotchToolStripMenuItem";
            this.analysisTabularReportsWeirsVNotchToolStripMenuItem.Size = new System.Drawing.Size(296, 22);
            this.analysisTabularReportsWeirsVNotchToolStripMenuItem.Text = "AnalysisTabularReportsWeirsVNotch";
            this.analysisTabularReportsWeirsVNotchToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsWeirsVNotch_Click);
            // 
            // analysisTabularReportsWeirsCipelletiToolStripMenuItem
            // 
            this.analysisTabularReportsWeirsCipelletiToolStripMenuItem.Name = "analysisTabularReportsWeirsCipelletiToolStripMenuItem";
            this.analysisTabularReportsWeirsCipelletiToolStripMenuItem.Size = new System.Drawing.Size(296, 22);
            this.analysisTabularReportsWeirsCipelletiToolStripMenuItem.Text = "AnalysisTabularReportsWeirsCipelleti";
            this.analysisTabularReportsWeirsCipelletiToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsWeirsCipolletti_Click);
            // 
            // analysisTabularReportsWeirsGenericToolStripMenuItem
            // 
            this.analysisTabularReportsWeirsGenericToolStripMenuItem.Name = "analysisTabularReportsWeirsGenericToolStripMenuItem";
            this.analysisTabularReportsWeirsGenericToolStripMenuItem.Size = new System.Drawing.Size(296, 22);
            this.analysisTabularReportsWeirsGenericToolStripMenuItem.Text = "AnalysisTabularReportsWeirsGeneric";
            this.analysisTabularReportsWeirsGenericToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsWeirsGeneric_Click);
            // 
            // analysisTabularReportsWeirsBroadCrestedToolStripMenuItem
            // 
            this.analysisTabularReportsWeirsBroadCrestedToolStripMenuItem.Name = "analysisTabularReportsWeirsBroadCrestedToolStripMenuItem";
            this.analysisTabularReportsWeirsBroadCrestedToolStripMenuItem.Size = new System.Drawing.Size(296, 22);
            this.analysisTabularReportsWeirsBroadCrestedToolStripMenuItem.Text = "AnalysisTabularReportsWeirsBroadCrested";
            this.analysisTabularReportsWeirsBroadCrestedToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsWeirsBroadCrested_Click);
            // 
            // analysisTabularReportsOrificesToolStripMenuItem
            // 
            this.analysisTabularReportsOrificesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.analysisTabularReportsOrificesGenericToolStripMenuItem,
            this.analysisTabularReportsOrificesCircularToolStripMenuItem,
            this.analysisTabularReportsOrificesRectangularToolStripMenuItem});
            this.analysisTabularReportsOrificesToolStripMenuItem.Name = "analysisTabularReportsOrificesToolStripMenuItem";
            this.analysisTabularReportsOrificesToolStripMenuItem.Size = new System.Drawing.Size(271, 22);
            this.analysisTabularReportsOrificesToolStripMenuItem.Text = "AnalysisTabularReportsOrifices";
            // 
            // analysisTabularReportsOrificesGenericToolStripMenuItem
            // 
            this.analysisTabularReportsOrificesGenericToolStripMenuItem.Name = "analysisTabularReportsOrificesGenericToolStripMenuItem";
            this.analysisTabularReportsOrificesGenericToolStripMenuItem.Size = new System.Drawing.Size(299, 22);
            this.analysisTabularReportsOrificesGenericToolStripMenuItem.Text = "AnalysisTabularReportsOrificesGeneric";
            this.analysisTabularReportsOrificesGenericToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsOrificesGeneric_Click);
            // 
            // analysisTabularReportsOrificesCircularToolStripMenuItem
            // 
            this.analysisTabularReportsOrificesCircularToolStripMenuItem.Name = "analysisTabularReportsOrificesCircularToolStripMenuItem";
            this.analysisTabularReportsOrificesCircularToolStripMenuItem.Size = new System.Drawing.Size(299, 22);
            this.analysisTabularReportsOrificesCircularToolStripMenuItem.Text = "AnalysisTabularReportsOrificesCircular";
            this.analysisTabularReportsOrificesCircularToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsOrificesCircular_Click);
            // 
            // analysisTabularReportsOrificesRectangularToolStripMenuItem
            // 
            this.analysisTabularReportsOrificesRectangularToolStripMenuItem.Name = "analysisTabularReportsOrificesRectangularToolStripMenuItem";
            this.analysisTabularReportsOrificesRectangularToolStripMenuItem.Size = new System.Drawing.Size(299, 22);
            this.analysisTabularReportsOrificesRectangularToolStripMenuItem.Text = "AnalysisTabularReportsOrificesRectangular";
            this.analysisTabularReportsOrificesRectangularToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsOrificesRectangular_Click);
            // 
            // analysisTabularReportsInletsOnGradeToolStripMenuItem
            // 
            this.analysisTabularReportsInletsOnGradeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.analysisTabularReportsInletsOnGradeGrateToolStripMenuItem,
            this.analysisTabularReportsInletsOnGradeCurbToolStripMenuItem,
            this.analysisTabularReportsInletsOnGradeDitchToolStripMenuItem,
            this.analysisTabularReportsInletsOnGradeSlotToolStripMenuItem,
            this.analysisTabularReportsInletsOnGradeCombinationToolStripMenuItem});
            this.analysisTabularReportsInletsOnGradeToolStripMenuItem.Name = "analysisTabularReportsInletsOnGradeToolStripMenuItem";
            this.analysisTabularReportsInletsOnGradeToolStripMenuItem.Size = new System.Drawing.Size(271, 22);
            this.analysisTabularReportsInletsOnGradeToolStripMenuItem.Text = "AnalysisTabularReportsInletsOnGrade";
            // 
            // analysisTabularReportsInletsOnGradeGrateToolStripMenuItem
            // 
            this.analysisTabularReportsInletsOnGradeGrateToolStripMenuItem.Name = "analysisTabularReportsInletsOnGradeGrateToolStripMenuItem";
            this.analysisTabularReportsInletsOnGradeGrateToolStripMenuItem.Size = new System.Drawing.Size(341, 22);
            this.analysisTabularReportsInletsOnGradeGrateToolStripMenuItem.Text = "AnalysisTabularReportsInletsOnGradeGrate";
            this.analysisTabularReportsInletsOnGradeGrateToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsInletsOnGradeGrate_Click);
            // 
            // analysisTabularReportsInletsOnGradeCurbToolStripMenuItem
            // 
            this.analysisTabularReportsInletsOnGradeCurbToolStripMenuItem.Name = "analysisTabularReportsInletsOnGradeCurbToolStripMenuItem";
            this.analysisTabularReportsInletsOnGradeCurbToolStripMenuItem.Size = new System.Drawing.Size(341, 22);
            this.analysisTabularReportsInletsOnGradeCurbToolStripMenuItem.Text = "AnalysisTabularReportsInletsOnGradeCurb";
            this.analysisTabularReportsInletsOnGradeCurbToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsInletsOnGradeCurb_Click);
            // 
            // analysisTabularReportsInletsOnGradeDitchToolStripMenuItem
            // 
            this.analysisTabularReportsInletsOnGradeDitchToolStripMenuItem.Name = "analysisTabularReportsInletsOnGradeDitchToolStripMenuItem";
            this.analysisTabularReportsInletsOnGradeDitchToolStripMenuItem.Size = new System.Drawing.Size(341, 22);
            this.analysisTabularReportsInletsOnGradeDitchToolStripMenuItem.Text = "AnalysisTabularReportsInletsOnGradeDitch";
            this.analysisTabularReportsInletsOnGradeDitchToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsInletsOnGradeDitch_Click);
            // 
            // analysisTabularReportsInletsOnGradeSlotToolStripMenuItem
            // 
            this.analysisTabularReportsInletsOnGradeSlotToolStripMenuItem.Name = "analysisTabularReportsInletsOnGradeSlotToolStripMenuItem";
            this.analysisTabularReportsInletsOnGradeSlotToolStripMenuItem.Size = new System.Drawing.Size(341, 22);
            this.analysisTabularReportsInletsOnGradeSlotToolStripMenuItem.Text = "AnalysisTabularReportsInletsOnGradeSlot";
            this.analysisTabularReportsInletsOnGradeSlotToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsInletsOnGradeSlot_Click);
            // 
            // analysisTabularReportsInletsOnGradeCombinationToolStripMenuItem
            // 
            this.analysisTabularReportsInletsOnGradeCombinationToolStripMenuItem.Name = "analysisTabularReportsInletsOnGradeCombinationToolStripMenuItem";
            this.analysisTabularReportsInletsOnGradeCombinationToolStripMenuItem.Size = new System.Drawing.Size(341, 22);
            this.analysisTabularReportsInletsOnGradeCombinationToolStripMenuItem.Text = "AnalysisTabularReportsInletsOnGradeCombination";
            this.analysisTabularReportsInletsOnGradeCombinationToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsInletsOnGradeCombination_Click);
            // 
            // analysisTabularReportsInletsInSagToolStripMenuItem
            // 
            this.analysisTabularReportsInletsInSagToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.analysisTabularReportsInletsInSagGrateToolStripMenuItem,
            this.analysisTabularReportsInletsInSagCurbToolStripMenuItem,
            this.analysisTabularReportsInletsInSagDitchToolStripMenuItem,
            this.analysisTabularReportsInletsInSagSlotToolStripMenuItem,
            this.analysisTabularReportsInletsInSagCombinationToolStripMenuItem});
            this.analysisTabularReportsInletsInSagToolStripMenuItem.Name = "analysisTabularReportsInletsInSagToolStripMenuItem";
            this.analysisTabularReportsInletsInSagToolStripMenuItem.Size = new System.Drawing.Size(271, 22);
            this.analysisTabularReportsInletsInSagToolStripMenuItem.Text = "AnalysisTabularReportsInletsInSag";
            // 
            // analysisTabularReportsInletsInSagGrateToolStripMenuItem
            // 
            this.analysisTabularReportsInletsInSagGrateToolStripMenuItem.Name = "analysisTabularReportsInletsInSagGrateToolStripMenuItem";
            this.analysisTabularReportsInletsInSagGrateToolStripMenuItem.Size = new System.Drawing.Size(323, 22);
            this.analysisTabularReportsInletsInSagGrateToolStripMenuItem.Text = "AnalysisTabularReportsInletsInSagGrate";
            this.analysisTabularReportsInletsInSagGrateToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsInletsInSagGrate_Click);
            // 
            // analysisTabularReportsInletsInSagCurbToolStripMenuItem
            // 
            this.analysisTabularReportsInletsInSagCurbToolStripMenuItem.Name = "analysisTabularReportsInletsInSagCurbToolStripMenuItem";
            this.analysisTabularReportsInletsInSagCurbToolStripMenuItem.Size = new System.Drawing.Size(323, 22);
            this.analysisTabularReportsInletsInSagCurbToolStripMenuItem.Text = "AnalysisTabularReportsInletsInSagCurb";
            this.analysisTabularReportsInletsInSagCurbToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsInletsInSagCurb_Click);
            // 
            // analysisTabularReportsInletsInSagDitchToolStripMenuItem
            // 
            this.analysisTabularReportsInletsInSagDitchToolStripMenuItem.Name = "analysisTabularReportsInletsInSagDitchToolStripMenuItem";
            this.analysisTabularReportsInletsInSagDitchToolStripMenuItem.Size = new System.Drawing.Size(323, 22);
            this.analysisTabularReportsInletsInSagDitchToolStripMenuItem.Text = "AnalysisTabularReportsInletsInSagDitch";
            this.analysisTabularReportsInletsInSagDitchToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsInletsInSagDitch_Click);
            // 
            // analysisTabularReportsInletsInSagSlotToolStripMenuItem
            // 
            this.analysisTabularReportsInletsInSagSlotToolStripMenuItem.Name = "analysisTabularReportsInletsInSagSlotToolStripMenuItem";
            this.analysisTabularReportsInletsInSagSlotToolStripMenuItem.Size = new System.Drawing.Size(323, 22);
            this.analysisTabularReportsInletsInSagSlotToolStripMenuItem.Text = "AnalysisTabularReportsInletsInSagSlot";
            this.analysisTabularReportsInletsInSagSlotToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsInletsInSagSlot_Click);
            // 
            // analysisTabularReportsInletsInSagCombinationToolStripMenuItem
            // 
            this.analysisTabularReportsInletsInSagCombinationToolStripMenuItem.Name = "analysisTabularReportsInletsInSagCombinationToolStripMenuItem";
            this.analysisTabularReportsInletsInSagCombinationToolStripMenuItem.Size = new System.Drawing.Size(323, 22);
            this.analysisTabularReportsInletsInSagCombinationToolStripMenuItem.Text = "AnalysisTabularReportsInletsInSagCombination";
            this.analysisTabularReportsInletsInSagCombinationToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsInletsInSagCombination_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewProjectExplorerToolStripMenuItem,
            this.viewEngineeringLibrariesToolStripMenuItem,
            this.viewStatusBarToolStripMenuItem,
            this.viewResetDockingToolStripMenuItem});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.viewToolStripMenuItem.Text = "&View";
            // 
            // viewProjectExplorerToolStripMenuItem
            // 
            this.viewProjectExplorerToolStripMenuItem.Name = "viewProjectExplorerToolStripMenuItem";
            this.viewProjectExplorerToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
            this.viewProjectExplorerToolStripMenuItem.Text = "ViewProjectExplorer";
            this.viewProjectExplorerToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemViewProjectExplorer_Click);
            // 
            // viewEngineeringLibrariesToolStripMenuItem
            // 
            this.viewEngineeringLibrariesToolStripMenuItem.Name = "viewEngineeringLibrariesToolStripMenuItem";
            this.viewEngineeringLibrariesToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
            this.viewEngineeringLibrariesToolStripMenuItem.Text = "ViewEngineeringLibraries";
            this.viewEngineeringLibrariesToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemViewEngineeringLibraries_Click);
            // 
            // viewStatusBarToolStripMenuItem
            // 
            this.viewStatusBarToolStripMenuItem.Checked = true;
            this.viewStatusBarToolStripMenuItem.CheckOnClick = true;
            this.viewStatusBarToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.viewStatusBarToolStripMenuItem.Name = "viewStatusBarToolStripMenuItem";
            this.viewStatusBarToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
            this.viewStatusBarToolStripMenuItem.Text = "ViewStatusBar";
            this.viewStatusBarToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemViewStatusBar_Click);
            // 
            // viewResetDockingToolStripMenuItem
            // 
            this.viewResetDockingToolStripMenuItem.Name = "viewResetDockingToolStripMenuItem";
            this.viewResetDockingToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
            this.viewResetDockingToolStripMenuItem.Text = "ViewResetDocking";
            this.viewResetDockingToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemViewResetDocking_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolsDatabaseUtilitiesToolStripMenuItem,
            this.toolsOptionsToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new System.Drawing.Size(47, 20);
            this.toolsToolStripMenuItem.Text = "&Tools";
            // 
            // toolsDatabaseUtilitiesToolStripMenuItem
            // 
            this.toolsDatabaseUtilitiesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolsCompactDatabaseToolStripMenuItem,
            this.toolsUpdateDatabaseCacheToolStripMenuItem});
            this.toolsDatabaseUtilitiesToolStripMenuItem.Name = "toolsDatabaseUtilitiesToolStripMenuItem";
            this.toolsDatabaseUtilitiesToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.toolsDatabaseUtilitiesToolStripMenuItem.Text = "ToolsDatabaseUtilities";
            // 
            // toolsCompactDatabaseToolStripMenuItem
            // 
            this.toolsCompactDatabaseToolStripMenuItem.Name = "toolsCompactDatabaseToolStripMenuItem";
            this.toolsCompactDatabaseToolStripMenuItem.Size = new System.Drawing.Size(221, 22);
            this.toolsCompactDatabaseToolStripMenuItem.Text = "ToolsCompactDatabase";
            this.toolsCompactDatabaseToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemToolsCompactDatabase_Click);
            // 
            // toolsUpdateDatabaseCacheToolStripMenuItem
            // 
            this.toolsUpdateDatabaseCacheToolStripMenuItem.Name = "toolsUpdateDatabaseCacheToolStripMenuItem";
            this.toolsUpdateDatabaseCacheToolStripMenuItem.Size = new System.Drawing.Size(221, 22);
            this.toolsUpdateDatabaseCacheToolStripMenuItem.Text = "ToolsUpdateDatabaseCache";
            this.toolsUpdateDatabaseCacheToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemToolsUpdateDatabaseCache_Click);
            // 
            // toolsOptionsToolStripMenuItem
            // 
            this.toolsOptionsToolStripMenuItem.Name = "toolsOptionsToolStripMenuItem";
            this.toolsOptionsToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.toolsOptionsToolStripMenuItem.Text = "ToolsOptions";
            this.toolsOptionsToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemToolsOptions_Click);
            // 
            // windowToolStripMenuItem
            // 
            this.windowToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.windowCascadeToolStripMenuItem,
            this.windowTileHorizontallyToolStripMenuItem,
            this.windowTileVerticallyToolStripMenuItem,
            this.windowMinimizeAllToolStripMenuItem,
            this.windowCloseAllToolStripMenuItem});
            this.windowToolStripMenuItem.Name = "windowToolStripMenuItem";
            this.windowToolStripMenuItem.Size = new System.Drawing.Size(63, 20);
            this.windowToolStripMenuItem.Text = "&Window";
            // 
            // windowCascadeToolStripMenuItem
            // 
            this.windowCascadeToolStripMenuItem.Name = "windowCascadeToolStripMenuItem";
            this.windowCascadeToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
            this.windowCascadeToolStripMenuItem.Text = "WindowCascade";
            this.windowCascadeToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemWindowCascade_Click);
            // 
            // windowTileHorizontallyToolStripMenuItem
            // 
            this.windowTileHorizontallyToolStripMenuItem.Name = "windowTileHorizontallyToolStripMenuItem";
            this.windowTileHorizontallyToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
            this.windowTileHorizontallyToolStripMenuItem.Text = "WindowTileHorizontally";
            this.windowTileHorizontallyToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemWindowTileHorizontally_Click);
            // 
            // windowTileVerticallyToolStripMenuItem
            // 
            this.windowTileVerticallyToolStripMenuItem.Name = "windowTileVerticallyToolStripMenuItem";
            this.windowTileVerticallyToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
            this.windowTileVerticallyToolStripMenuItem.Text = "WindowTileVertically";
            this.windowTileVerticallyToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemWindowTileVertically_Click);
            // 
            // windowMinimizeAllToolStripMenuItem
            // 
            this.windowMinimizeAllToolStripMenuItem.Name = "windowMinimizeAllToolStripMenuItem";
            this.windowMinimizeAllToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
            this.windowMinimizeAllToolStripMenuItem.Text = "WindowMinimizeAll";
            this.windowMinimizeAllToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemWindowMinimizeAll_Click);
            // 
            // windowCloseAllToolStripMenuItem
            // 
            this.windowCloseAllToolStripMenuItem.Name = "windowCloseAllToolStripMenuItem";
            this.windowCloseAllToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
            this.windowCloseAllToolStripMenuItem.Text = "WindowCloseAll";
            this.windowCloseAllToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemWindowCloseAll_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpContentsToolStripMenuItem,
            this.helpTutorialsToolStripMenuItem,
            this.toolStripMenuItem10,
            this.helpWelcomeDialogToolStripMenuItem,
            this.toolStripSeparator6,
            this.helpCheckForUpdatesToolStripMenuItem,
            this.helpBentleyInstituteTrainingToolStripMenuItem,
            this.helpBentleyServicesToolStripMenuItem,
            this.helpOnlineSupportToolStripMenuItem,
            this.toolStripMenuItem12,
            this.helpOnlineForumsToolStripMenuItem,
            this.helpBentleyDotComToolStripMenuItem,
            this.toolStripMenuItem13,
            this.helpAboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // helpContentsToolStripMenuItem
            // 
            this.helpContentsToolStripMenuItem.Name = "helpContentsToolStripMenuItem";
            this.helpContentsToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
            this.helpContentsToolStripMenuItem.Text = "HelpContents";
            this.helpContentsToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemHelpContents_Click);
            // 
            // toolStripMenuItem10
            // 
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            this.toolStripMenuItem10.Size = new System.Drawing.Size(221, 6);
            // 
            // helpWelcomeDialogToolStripMenuItem
            // 
            this.helpWelcomeDialogToolStripMenuItem.Name = "helpWelcomeDialogToolStripMenuItem";
            this.helpWelcomeDialogToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
            this.helpWelcomeDialogToolStripMenuItem.Text = "HelpWelcomeDialog";
            this.helpWelcomeDialogToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemWelcomeDialog_Click);
            // 
            // helpTutorialsToolStripMenuItem
            // 
            this.helpTutorialsToolStripMenuItem.Name = "helpTutorialsToolStripMenuItem";
            this.helpTutorialsToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
            this.helpTutorialsToolStripMenuItem.Text = "HelpTutorials";
            this.helpTutorialsToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemHelpTutorials_Click);
            // 
            // helpCheckForUpdatesToolStripMenuItem
            // 
            this.helpCheckForUpdatesToolStripMenuItem.Name = "helpCheckForUpdatesToolStripMenuItem";
            this.helpCheckForUpdatesToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
            this.helpCheckForUpdatesToolStripMenuItem.Text = "HelpCheckForUpdates";
            this.helpCheckForUpdatesToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemHelpCheckForUpdates_Click);
            // 
            // helpBentleyInstituteTrainingToolStripMenuItem
            // 
            this.helpBentleyInstituteTrainingToolStripMenuItem.Name = "helpBentleyInstituteTrainingToolStripMenuItem";
            this.helpBentleyInstituteTrainingToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
            this.helpBentleyInstituteTrainingToolStripMenuItem.Text = "HelpBentleyInstituteTraining";
            this.helpBentleyInstituteTrainingToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemHelpBentleyInstituteTraining_Click);
            // 
            // helpBentleyServicesToolStripMenuItem
            // 
            this.helpBentleyServicesToolStripMenuItem.Name = "helpBentleyServicesToolStripMenuItem";
            this.helpBentleyServicesToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
            this.helpBentleyServicesToolStripMenuItem.Text = "HelpBentleyServices";
            this.helpBentleyServicesToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemHelpBentleyServices_Click);
            // 
            // helpOnlineSupportToolStripMenuItem
            // 
            this.helpOnlineSupportToolStripMenuItem.Name = "helpOnlineSupportToolStripMenuItem";
            this.helpOnlineSupportToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
            this.helpOnlineSupportToolStripMenuItem.Text = "HelpOnlineSupport";
            this.helpOnlineSupportToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemHelpOnlineSupport_Click);
            // 
            // helpOnlineForumsToolStripMenuItem
            // 
            this.helpOnlineForumsToolStripMenuItem.Name = "helpOnlineForumsToolStripMenuItem";
            this.helpOnlineForumsToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
            this.helpOnlineForumsToolStripMenuItem.Text = "HelpOnlineForums";
            this.helpOnlineForumsToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemHelpOnlineForums_Click);
            // 
            // toolStripMenuItem12
            // 
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            this.toolStripMenuItem12.Size = new System.Drawing.Size(221, 6);
            // 
            // helpBentleyDotComToolStripMenuItem
            // 
            this.helpBentleyDotComToolStripMenuItem.Name = "helpBentleyDotComToolStripMenuItem";
            this.helpBentleyDotComToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
            this.helpBentleyDotComToolStripMenuItem.Text = "HelpBentleyDotCom";
            this.helpBentleyDotComToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemHelpBentleyDotCom_Click);
            // 
            // toolStripMenuItem13
            // 
            this.toolStripMenuItem13.Name = "toolStripMenuItem13";
            this.toolStripMenuItem13.Size = new System.Drawing.Size(221, 6);
            // 
            // helpAboutToolStripMenuItem
            // 
            this.helpAboutToolStripMenuItem.Name = "helpAboutToolStripMenuItem";
            this.helpAboutToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
            this.helpAboutToolStripMenuItem.Text = "HelpAbout";
            this.helpAboutToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemHelpAbout_Click);
            // 
            // toolStripStandard
            // 
            this.toolStripStandard.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripStandard.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownButtonFileNew,
            this.toolStripButtonFileOpen,
            this.toolStripButtonFileClose,
            this.toolStripButtonFileCloseAll,
            this.toolStripSeparator1,
            this.toolStripButtonFileSave,
            this.toolStripButtonFileSaveAll,
            this.toolStripSeparator2,
            this.toolStripButtonFilePrint,
            this.toolStripButtonFilePrintPreview,
            this.toolStripSeparator4,
            this.toolStripButtonEditUndo,
            this.toolStripButtonEditRedo,
            this.toolStripSeparator3,
            this.toolStripButtonEditCut,
            this.toolStripButtonEditCopy,
            this.toolStripButtonEditPaste,
            this.toolStripSeparator5,
            this.toolStripButtonHelpCheckForUpdates,
            this.toolStripButtonHelpContents});
            this.toolStripStandard.Location = new System.Drawing.Point(0, 24);
            this.toolStripStandard.Name = "toolStripStandard";
            this.toolStripStandard.Size = new System.Drawing.Size(1171, 25);
            this.toolStripStandard.TabIndex = 1;
            // 
            // toolStripDropDownButtonFileNew
            // 
            this.toolStripDropDownButtonFileNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDropDownButtonFileNew.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownNewProjectToolStripMenuItem,
            this.toolStripDropDownNewWorksheetToolStripMenuItem});
            this.toolStripDropDownButtonFileNew.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButtonFileNew.Image")));
            this.toolStripDropDownButtonFileNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButtonFileNew.Name = "toolStripDropDownButtonFileNew";
            this.toolStripDropDownButtonFileNew.Size = new System.Drawing.Size(29, 22);
            this.toolStripDropDownButtonFileNew.Text = "FileNew";
            this.toolStripDropDownButtonFileNew.ToolTipText = " ";
            // 
            // toolStripDropDownNewProjectToolStripMenuItem
            // 
            this.toolStripDropDownNewProjectToolStripMenuItem.Name = "toolStripDropDownNewProjectToolStripMenuItem";
            this.toolStripDropDownNewProjectToolStripMenuItem.Size = new System.Drawing.Size(154, 22);
            this.toolStripDropDownNewProjectToolStripMenuItem.Text = "NewProject";
            this.toolStripDropDownNewProjectToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemFileNewProject_Click);
            // 
            // toolStripDropDownNewWorksheetToolStripMenuItem
            // 
            this.toolStripDropDownNewWorksheetToolStripMenuItem.Name = "toolStripDropDownNewWorksheetToolStripMenuItem";
            this.toolStripDropDownNewWorksheetToolStripMenuItem.Size = new System.Drawing.Size(154, 22);
            this.toolStripDropDownNewWorksheetToolStripMenuItem.Text = "NewWorksheet";
            this.toolStripDropDownNewWorksheetToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemFileNewWorksheet_Click);
            // 
            // toolStripButtonFileOpen
            // 
            this.toolStripButtonFileOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonFileOpen.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonFileOpen.Image")));
            this.toolStripButtonFileOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonFileOpen.Name = "toolStripButtonFileOpen";
            this.toolStripButtonFileOpen.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonFileOpen.Text = "FileOpen";
            this.toolStripButtonFileOpen.ToolTipText = " ";
            this.toolStripButtonFileOpen.Click += new System.EventHandler(this.menuButtonItemFileOpen_Click);
            // 
            // toolStripButtonFileClose
            // 
            this.toolStripButtonFileClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonFileClose.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonFileClose.Image")));
            this.toolStripButtonFileClose.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonFileClose.Name = "toolStripButtonFileClose";
            this.toolStripButtonFileClose.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonFileClose.Text = "FileClose";
            this.toolStripButtonFileClose.ToolTipText = " ";
            this.toolStripButtonFileClose.Click += new System.EventHandler(this.menuButtonItemFileClose_Click);
            // 
            // toolStripButtonFileCloseAll
            // 
            this.toolStripButtonFileCloseAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonFileCloseAll.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonFileCloseAll.Image")));
            this.toolStripButtonFileCloseAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonFileCloseAll.Name = "toolStripButtonFileCloseAll";
            this.toolStripButtonFileCloseAll.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonFileCloseAll.Text = "FileCloseAll";
            this.toolStripButtonFileCloseAll.ToolTipText = " ";
            this.toolStripButtonFileCloseAll.Click += new System.EventHandler(this.menuButtonItemFileCloseAll_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonFileSave
            // 
            this.toolStripButtonFileSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonFileSave.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonFileSave.Image")));
            this.toolStripButtonFileSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonFileSave.Name = "toolStripButtonFileSave";
            this.toolStripButtonFileSave.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonFileSave.Text = "FileSave";
            this.toolStripButtonFileSave.ToolTipText = " ";
            this.toolStripButtonFileSave.Click += new System.EventHandler(this.menuButtonItemFileSave_Click);
            // 
            // toolStripButtonFileSaveAll
            // 
            this.toolStripButtonFileSaveAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonFileSaveAll.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonFileSaveAll.Image")));
            this.toolStripButtonFileSaveAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonFileSaveAll.Name = "toolStripButtonFileSaveAll";
            this.toolStripButtonFileSaveAll.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonFileSaveAll.Text = "FileSaveAll";
            this.toolStripButtonFileSaveAll.ToolTipText = " ";
            this.toolStripButtonFileSaveAll.Click += new System.EventHandler(this.menuButtonItemFileSaveAll_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonFilePrint
            // 
            this.toolStripButtonFilePrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonFilePrint.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonFilePrint.Image")));
            this.toolStripButtonFilePrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonFilePrint.Name = "toolStripButtonFilePrint";
            this.toolStripButtonFilePrint.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonFilePrint.Text = "FilePrint";
            this.toolStripButtonFilePrint.ToolTipText = " ";
            this.toolStripButtonFilePrint.Click += new System.EventHandler(this.menuButtonItemFilePrint_Click);
            // 
            // toolStripButtonFilePrintPreview
            // 
            this.toolStripButtonFilePrintPreview.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonFilePrintPreview.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonFilePrintPreview.Image")));
            this.toolStripButtonFilePrintPreview.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonFilePrintPreview.Name = "toolStripButtonFilePrintPreview";
            this.toolStripButtonFilePrintPreview.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonFilePrintPreview.Text = "FilePrintPreview";
            this.toolStripButtonFilePrintPreview.ToolTipText = " ";
            this.toolStripButtonFilePrintPreview.Click += new System.EventHandler(this.menuButtonItemFilePrintPreview_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonEditUndo
            // 
            this.toolStripButtonEditUndo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonEditUndo.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonEditUndo.Image")));
            this.toolStripButtonEditUndo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonEditUndo.Name = "toolStripButtonEditUndo";
            this.toolStripButtonEditUndo.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonEditUndo.Text = "toolStripButton1";
            this.toolStripButtonEditUndo.ToolTipText = " ";
            this.toolStripButtonEditUndo.Click += new System.EventHandler(this.menuButtonItemEditUndo_Click);
            // 
            // toolStripButtonEditRedo
            // 
            this.toolStripButtonEditRedo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonEditRedo.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonEditRedo.Image")));
            this.toolStripButtonEditRedo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonEditRedo.Name = "toolStripButtonEditRedo";
            this.toolStripButtonEditRedo.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonEditRedo.Text = "toolStripButton1";
            this.toolStripButtonEditRedo.ToolTipText = " ";
            this.toolStripButtonEditRedo.Click += new System.EventHandler(this.menuButtonItemEditRedo_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonEditCut
            // 
            this.toolStripButtonEditCut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonEditCut.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonEditCut.Image")));
            this.toolStripButtonEditCut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonEditCut.Name = "toolStripButtonEditCut";
            this.toolStripButtonEditCut.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonEditCut.Text = "toolStripButton1";
            this.toolStripButtonEditCut.ToolTipText = " ";
            this.toolStripButtonEditCut.Click += new System.EventHandler(this.menuButtonItemEditCut_Click);
            // 
            // toolStripButtonEditCopy
            // 
            this.toolStripButtonEditCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonEditCopy.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonEditCopy.Image")));
            this.toolStripButtonEditCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonEditCopy.Name = "toolStripButtonEditCopy";
            this.toolStripButtonEditCopy.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonEditCopy.Text = "toolStripButton1";
            this.toolStripButtonEditCopy.ToolTipText = " ";
            this.toolStripButtonEditCopy.Click += new System.EventHandler(this.menuButtonItemEditCopy_Click);
            // 
            // toolStripButtonEditPaste
            // 
            this.toolStripButtonEditPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonEditPaste.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonEditPaste.Image")));
            this.toolStripButtonEditPaste.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonEditPaste.Name = "toolStripButtonEditPaste";
            this.toolStripButtonEditPaste.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonEditPaste.Text = "toolStripButton1";
            this.toolStripButtonEditPaste.ToolTipText = " ";
            this.toolStripButtonEditPaste.Click += new System.EventHandler(this.menuButtonItemEditPaste_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonHelpCheckForUpdates
            // 
            this.toolStripButtonHelpCheckForUpdates.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonHelpCheckForUpdates.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonHelpCheckForUpdates.Image")));
            this.toolStripButtonHelpCheckForUpdates.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonHelpCheckForUpdates.Name = "toolStripButtonHelpCheckForUpdates";
            this.toolStripButtonHelpCheckForUpdates.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonHelpCheckForUpdates.Text = "toolStripButton1";
            this.toolStripButtonHelpCheckForUpdates.ToolTipText = " ";
            this.toolStripButtonHelpCheckForUpdates.Click += new System.EventHandler(this.menuButtonItemHelpCheckForUpdates_Click);
            // 
            // toolStripButtonHelpContents
            // 
            this.toolStripButtonHelpContents.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonHelpContents.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonHelpContents.Image")));
            this.toolStripButtonHelpContents.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonHelpContents.Name = "toolStripButtonHelpContents";
            this.toolStripButtonHelpContents.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonHelpContents.Text = "toolStripButton1";
            this.toolStripButtonHelpContents.ToolTipText = " ";
            this.toolStripButtonHelpContents.Click += new System.EventHandler(this.menuButtonItemHelpContents_Click);
            // 
            // toolStripAnalysis
            // 
            this.toolStripAnalysis.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripAnalysis.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownButtonTabularReports,
            this.toolStripButtonDetailedReport,
            this.toolStripButtonRatingTable,
            this.toolStripButtonRatingCurve,
            this.toolStripButtonCrossSection,
            this.toolStripButtonGVFProfile,
            this.toolStripButtonGVFProfileTable});
            this.toolStripAnalysis.Location = new System.Drawing.Point(0, 49);
            this.toolStripAnalysis.Name = "toolStripAnalysis";
            this.toolStripAnalysis.Size = new System.Drawing.Size(1171, 25);
            this.toolStripAnalysis.TabIndex = 4;
            // 
            // toolStripDropDownButtonTabularReports
            // 
            this.toolStripDropDownButtonTabularReports.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tabularReportsOpenChannelsToolStripMenuItem,
            this.tabularReportsPipesToolStripMenuItem,
            this.tabularReportsWeirsToolStripMenuItem,
            this.tabularReportsOrificesToolStripMenuItem,
            this.tabularReportsInletsOnGradeToolStripMenuItem,
            this.tabularReportsInletsInSagToolStripMenuItem});
            this.toolStripDropDownButtonTabularReports.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButtonTabularReports.Image")));
            this.toolStripDropDownButtonTabularReports.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButtonTabularReports.Name = "toolStripDropDownButtonTabularReports";
            this.toolStripDropDownButtonTabularReports.Size = new System.Drawing.Size(126, 22);
            this.toolStripDropDownButtonTabularReports.Text = "[Tabular Reports]";
            // 
            // tabularReportsOpenChannelsToolStripMenuItem
            // 
            this.tabularReportsOpenChannelsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tabularReportsOpenChannelsRectangularToolStripMenuItem,
            this.tabularReportsOpenChannelsTriangularToolStripMenuItem,
            this.tabularReportsOpenChannelsTrapezoidalToolStripMenuItem,
            this.tabularReportsOpenChannelsIrregularToolStripMenuItem,
            this.tabularReportsOpenChannelsGutterToolStripMenuItem,
            this.tabularReportsOpenChannelsParabolicToolStripMenuItem});
            this.tabularReportsOpenChannelsToolStripMenuItem.Name = "tabularReportsOpenChannelsToolStripMenuItem";
            this.tabularReportsOpenChannelsToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.tabularReportsOpenChannelsToolStripMenuItem.Text = "TabularReportsOpenChannels";
            // 
            // tabularReportsOpenChannelsRectangularToolStripMenuItem
            // 
            this.tabularReportsOpenChannelsRectangularToolStripMenuItem.Name = "tabularReportsOpenChannelsRectangularToolStripMenuItem";
            this.tabularReportsOpenChannelsRectangularToolStripMenuItem.Size = new System.Drawing.Size(294, 22);
            this.tabularReportsOpenChannelsRectangularToolStripMenuItem.Text = "TabularReportsOpenChannelsRectangular";
            this.tabularReportsOpenChannelsRectangularToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsChannelsRectangular_Click);
            // 
            // tabularReportsOpenChannelsTriangularToolStripMenuItem
            // 
            this.tabularReportsOpenChannelsTriangularToolStripMenuItem.Name = "tabularReportsOpenChannelsTriangularToolStripMenuItem";
            this.tabularReportsOpenChannelsTriangularToolStripMenuItem.Size = new System.Drawing.Size(294, 22);
            this.tabularReportsOpenChannelsTriangularToolStripMenuItem.Text = "TabularReportsOpenChannelsTriangular";
            this.tabularReportsOpenChannelsTriangularToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsChannelsTriangular_Click);
            // 
            // tabularReportsOpenChannelsTrapezoidalToolStripMenuItem
            // 
            this.tabularReportsOpenChannelsTrapezoidalToolStripMenuItem.Name = "tabularReportsOpenChannelsTrapezoidalToolStripMenuItem";
            this.tabularReportsOpenChannelsTrapezoidalToolStripMenuItem.Size = new System.Drawing.Size(294, 22);
            this.tabularReportsOpenChannelsTrapezoidalToolStripMenuItem.Text = "TabularReportsOpenChannelsTrapezoidal";
            this.tabularReportsOpenChannelsTrapezoidalToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsChannelsTrapezoidal_Click);
            // 
            // tabularReportsOpenChannelsIrregularToolStripMenuItem
            // 
            this.tabularReportsOpenChannelsIrregularToolStripMenuItem.Name = "tabularReportsOpenChannelsIrregularToolStripMenuItem";
            this.tabularReportsOpenChannelsIrregularToolStripMenuItem.Size = new System.Drawing.Size(294, 22);
            this.tabularReportsOpenChannelsIrregularToolStripMenuItem.Text = "TabularReportsOpenChannelsIrregular";
            this.tabularReportsOpenChannelsIrregularToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsChannelsIrregular_Click);
            // 
            // tabularReportsOpenChannelsGutterToolStripMenuItem
            // 
            this.tabularReportsOpenChannelsGutterToolStripMenuItem.Name = "tabularReportsOpenChannelsGutterToolStripMenuItem";
            this.tabularReportsOpenChannelsGutterToolStripMenuItem.Size = new System.Drawing.Size(294, 22);
            this.tabularReportsOpenChannelsGutterToolStripMenuItem.Text = "TabularReportsOpenChannelsGutter";
            this.tabularReportsOpenChannelsGutterToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsChannelsGutter_Click);
            // 
            // tabularReportsOpenChannelsParabolicToolStripMenuItem
            // 
            this.tabularReportsOpenChannelsParabolicToolStripMenuItem.Name = "tabularReportsOpenChannelsParabolicToolStripMenuItem";
            this.tabularReportsOpenChannelsParabolicToolStripMenuItem.Size = new System.Drawing.Size(294, 22);
            this.tabularReportsOpenChannelsParabolicToolStripMenuItem.Text = "TabularReportsOpenChannelsParabolic";
            this.tabularReportsOpenChannelsParabolicToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsChannelsParabolic_Click);
            // 
            // tabularReportsPipesToolStripMenuItem
            // 
            this.tabularReportsPipesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tabularReportsPipesPressurePipeToolStripMenuItem,
            this.tabularReportsPipesCircularPipeToolStripMenuItem,
            this.tabularReportsPipesBoxPipeToolStripMenuItem,
            this.tabularReportsPipesEllipticalPipeToolStripMenuItem,
            this.tabularReportsPipesIrregularToolStripMenuItem});
            this.tabularReportsPipesToolStripMenuItem.Name = "tabularReportsPipesToolStripMenuItem";
            this.tabularReportsPipesToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.tabularReportsPipesToolStripMenuItem.Text = "TabularReportsPipes";
            // 
            // tabularReportsPipesPressurePipeToolStripMenuItem
            // 
            this.tabularReportsPipesPressurePipeToolStripMenuItem.Name = "tabularReportsPipesPressurePipeToolStripMenuItem";
            this.tabularReportsPipesPressurePipeToolStripMenuItem.Size = new System.Drawing.Size(248, 22);
            this.tabularReportsPipesPressurePipeToolStripMenuItem.Text = "TabularReportsPipesPressurePipe";
            this.tabularReportsPipesPressurePipeToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsPipePressurePipe_Click);
            // 
            // tabularReportsPipesCircularPipeToolStripMenuItem
            // 
            this.tabularReportsPipesCircularPipeToolStripMenuItem.Name = "tabularReportsPipesCircularPipeToolStripMenuItem";
            this.tabularReportsPipesCircularPipeToolStripMenuItem.Size = new System.Drawing.Size(248, 22);
            this.tabularReportsPipesCircularPipeToolStripMenuItem.Text = "TabularReportsPipesCircularPipe";
            this.tabularReportsPipesCircularPipeToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsPipesCircular_Click);
            // 
            // tabularReportsPipesBoxPipeToolStripMenuItem
            // 
            this.tabularReportsPipesBoxPipeToolStripMenuItem.Name = "tabularReportsPipesBoxPipeToolStripMenuItem";
            this.tabularReportsPipesBoxPipeToolStripMenuItem.Size = new System.Drawing.Size(248, 22);
            this.tabularReportsPipesBoxPipeToolStripMenuItem.Text = "TabularReportsPipesBoxPipe";
            this.tabularReportsPipesBoxPipeToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsPipesBox_Click);
            // 
            // tabularReportsPipesEllipticalPipeToolStripMenuItem
            // 
            this.tabularReportsPipesEllipticalPipeToolStripMenuItem.Name = "tabularReportsPipesEllipticalPipeToolStripMenuItem";
            this.tabularReportsPipesEllipticalPipeToolStripMenuItem.Size = new System.Drawing.Size(248, 22);
            this.tabularReportsPipesEllipticalPipeToolStripMenuItem.Text = "TabularReportsPipesEllipticalPipe";
            this.tabularReportsPipesEllipticalPipeToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsPipesElliptical_Click);
            // 
            // tabularReportsPipesIrregularToolStripMenuItem
            // 
            this.tabularReportsPipesIrregularToolStripMenuItem.Name = "tabularReportsPipesIrregularToolStripMenuItem";
            this.tabularReportsPipesIrregularToolStripMenuItem.Size = new System.Drawing.Size(248, 22);
            this.tabularReportsPipesIrregularToolStripMenuItem.Text = "TabularReportsPipesIrregular";
            this.tabularReportsPipesIrregularToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsPipesIrregular_Click);
            // 
            // tabularReportsWeirsToolStripMenuItem
            // 
            this.tabularReportsWeirsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tabularReportsWeirsRectangularToolStripMenuItem,
            this.tabularReportsWeirsVNotchToolStripMenuItem,
            this.tabularReportsWeirsCipolletiToolStripMenuItem,
            this.tabularReportsWeirsGenericToolStripMenuItem,
            this.tabularReportsWeirsBroadCrestedToolStripMenuItem});
            this.tabularReportsWeirsToolStripMenuItem.Name = "tabularReportsWeirsToolStripMenuItem";
            this.tabularReportsWeirsToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.tabularReportsWeirsToolStripMenuItem.Text = "TabularReportsWeirs";
            // 
            // tabularReportsWeirsRectangularToolStripMenuItem
            // 
            this.tabularReportsWeirsRectangularToolStripMenuItem.Name = "tabularReportsWeirsRectangularToolStripMenuItem";
            this.tabularReportsWeirsRectangularToolStripMenuItem.Size = new System.Drawing.Size(253, 22);
            this.tabularReportsWeirsRectangularToolStripMenuItem.Text = "TabularReportsWeirsRectangular";
            this.tabularReportsWeirsRectangularToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsWeirsRectangular_Click);
            // 
            // tabularReportsWeirsVNotchToolStripMenuItem
            // 
            this.tabularReportsWeirsVNotchToolStripMenuItem.Name = "tabularReportsWeirsVNotchToolStripMenuItem";
            this.tabularReportsWeirsVNotchToolStripMenuItem.Size = new System.Drawing.Size(253, 22);
            this.tabularReportsWeirsVNotchToolStripMenuItem.Text = "TabularReportsWeirsVNotch";
            this.tabularReportsWeirsVNotchToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsWeirsVNotch_Click);
            // 
            // tabularReportsWeirsCipolletiToolStripMenuItem
            // 
            this.tabularReportsWeirsCipolletiToolStripMenuItem.Name = "tabularReportsWeirsCipolletiToolStripMenuItem";
            this.tabularReportsWeirsCipolletiToolStripMenuItem.Size = new System.Drawing.Size(253, 22);
            this.tabularReportsWeirsCipolletiToolStripMenuItem.Text = "TabularReportsWeirsCipolleti";
            this.tabularReportsWeirsCipolletiToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsWeirsCipolletti_Click);
            // 
            // tabularReportsWeirsGenericToolStripMenuItem
            // 
            this.tabularReportsWeirsGenericToolStripMenuItem.Name = "tabularReportsWeirsGenericToolStripMenuItem";
            this.tabularReportsWeirsGenericToolStripMenuItem.Size = new System.Drawing.Size(253, 22);
            this.tabularReportsWeirsGenericToolStripMenuItem.Text = "TabularReportsWeirsGeneric";
            this.tabularReportsWeirsGenericToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsWeirsGeneric_Click);
            // 
            // tabularReportsWeirsBroadCrestedToolStripMenuItem
            // 
            this.tabularReportsWeirsBroadCrestedToolStripMenuItem.Name = "tabularReportsWeirsBroadCrestedToolStripMenuItem";
            this.tabularReportsWeirsBroadCrestedToolStripMenuItem.Size = new System.Drawing.Size(253, 22);
            this.tabularReportsWeirsBroadCrestedToolStripMenuItem.Text = "TabularReportsWeirsBroadCrested";
            this.tabularReportsWeirsBroadCrestedToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsWeirsBroadCrested_Click);
            // 
            // tabularReportsOrificesToolStripMenuItem
            // 
            this.tabularReportsOrificesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tabularReportsOrificesRectangularToolStripMenuItem,
            this.tabularReportsOrificesCircularToolStripMenuItem,
            this.tabularReportsOrificesGenericToolStripMenuItem});
            this.tabularReportsOrificesToolStripMenuItem.Name = "tabularReportsOrificesToolStripMenuItem";
            this.tabularReportsOrificesToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.tabularReportsOrificesToolStripMenuItem.Text = "TabularReportsOrifices";
            // 
            // tabularReportsOrificesRectangularToolStripMenuItem
            // 
            this.tabularReportsOrificesRectangularToolStripMenuItem.Name = "tabularReportsOrificesRectangularToolStripMenuItem";
            this.tabularReportsOrificesRectangularToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.tabularReportsOrificesRectangularToolStripMenuItem.Text = "TabularReportsOrificesRectangular";
            this.tabularReportsOrificesRectangularToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsOrificesRectangular_Click);
            // 
            // tabularReportsOrificesCircularToolStripMenuItem
            // 
            this.tabularReportsOrificesCircularToolStripMenuItem.Name = "tabularReportsOrificesCircularToolStripMenuItem";
            this.tabularReportsOrificesCircularToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.tabularReportsOrificesCircularToolStripMenuItem.Text = "TabularReportsOrificesCircular";
            this.tabularReportsOrificesCircularToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsOrificesCircular_Click);
            // 
            // tabularReportsOrificesGenericToolStripMenuItem
            // 
            this.tabularReportsOrificesGenericToolStripMenuItem.Name = "tabularReportsOrificesGenericToolStripMenuItem";
            this.tabularReportsOrificesGenericToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.tabularReportsOrificesGenericToolStripMenuItem.Text = "TabularReportsOrificesGeneric";
            this.tabularReportsOrificesGenericToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsOrificesGeneric_Click);
            // 
            // tabularReportsInletsOnGradeToolStripMenuItem
            // 
            this.tabularReportsInletsOnGradeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tabularReportsInletOnGradeGrateToolStripMenuItem,
            this.tabularReportsInletOnGradeCurbToolStripMenuItem,
            this.tabularReportsInletOnGradeDitchToolStripMenuItem,
            this.tabularReportsInletOnGradeSlotToolStripMenuItem,
            this.tabularReportsInletOnGradeCombinationToolStripMenuItem});
            this.tabularReportsInletsOnGradeToolStripMenuItem.Name = "tabularReportsInletsOnGradeToolStripMenuItem";
            this.tabularReportsInletsOnGradeToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.tabularReportsInletsOnGradeToolStripMenuItem.Text = "TabularReportsInletOnGrade";
            // 
            // tabularReportsInletOnGradeGrateToolStripMenuItem
            // 
            this.tabularReportsInletOnGradeGrateToolStripMenuItem.Name = "tabularReportsInletOnGradeGrateToolStripMenuItem";
            this.tabularReportsInletOnGradeGrateToolStripMenuItem.Size = new System.Drawing.Size(293, 22);
            this.tabularReportsInletOnGradeGrateToolStripMenuItem.Text = "TabularReportsInletOnGradeGrate";
            this.tabularReportsInletOnGradeGrateToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsInletsOnGradeGrate_Click);
            // 
            // tabularReportsInletOnGradeCurbToolStripMenuItem
            // 
            this.tabularReportsInletOnGradeCurbToolStripMenuItem.Name = "tabularReportsInletOnGradeCurbToolStripMenuItem";
            this.tabularReportsInletOnGradeCurbToolStripMenuItem.Size = new System.Drawing.Size(293, 22);
            this.tabularReportsInletOnGradeCurbToolStripMenuItem.Text = "TabularReportsInletOnGradeCurb";
            this.tabularReportsInletOnGradeCurbToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsInletsOnGradeCurb_Click);
            // 
            // tabularReportsInletOnGradeDitchToolStripMenuItem
            // 
            this.tabularReportsInletOnGradeDitchToolStripMenuItem.Name = "tabularReportsInletOnGradeDitchToolStripMenuItem";
            this.tabularReportsInletOnGradeDitchToolStripMenuItem.Size = new System.Drawing.Size(293, 22);
            this.tabularReportsInletOnGradeDitchToolStripMenuItem.Text = "TabularReportsInletOnGradeDitch";
            this.tabularReportsInletOnGradeDitchToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsInletsOnGradeDitch_Click);
            // 
            // tabularReportsInletOnGradeSlotToolStripMenuItem
            // 
            this.tabularReportsInletOnGradeSlotToolStripMenuItem.Name = "tabularReportsInletOnGradeSlotToolStripMenuItem";
            this.tabularReportsInletOnGradeSlotToolStripMenuItem.Size = new System.Drawing.Size(293, 22);
            this.tabularReportsInletOnGradeSlotToolStripMenuItem.Text = "TabularReportsInletOnGradeSlot";
            this.tabularReportsInletOnGradeSlotToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsInletsOnGradeSlot_Click);
            // 
            // tabularReportsInletOnGradeCombinationToolStripMenuItem
            // 
            this.tabularReportsInletOnGradeCombinationToolStripMenuItem.Name = "tabularReportsInletOnGradeCombinationToolStripMenuItem";
            this.tabularReportsInletOnGradeCombinationToolStripMenuItem.Size = new System.Drawing.Size(293, 22);
            this.tabularReportsInletOnGradeCombinationToolStripMenuItem.Text = "TabularReportsInletOnGradeCombination";
            this.tabularReportsInletOnGradeCombinationToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsInletsOnGradeCombination_Click);
            // 
            // tabularReportsInletsInSagToolStripMenuItem
            // 
            this.tabularReportsInletsInSagToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tabularReportsInletsInSagGrateToolStripMenuItem,
            this.tabularReportsInletsInSagCurbToolStripMenuItem,
            this.tabularReportsInletsInSagDitchToolStripMenuItem,
            this.tabularReportsInletsInSagSlotToolStripMenuItem,
            this.tabularReportsInletsInSagCombinationToolStripMenuItem});
            this.tabularReportsInletsInSagToolStripMenuItem.Name = "tabularReportsInletsInSagToolStripMenuItem";
            this.tabularReportsInletsInSagToolStripMenuItem.Size = new System.Drawing.Size(231, 22);
            this.tabularReportsInletsInSagToolStripMenuItem.Text = "TabularReportsInletsInSag";
            // 
            // tabularReportsInletsInSagGrateToolStripMenuItem
            // 
            this.tabularReportsInletsInSagGrateToolStripMenuItem.Name = "tabularReportsInletsInSagGrateToolStripMenuItem";
            this.tabularReportsInletsInSagGrateToolStripMenuItem.Size = new System.Drawing.Size(280, 22);
            this.tabularReportsInletsInSagGrateToolStripMenuItem.Text = "TabularReportsInletsInSagGrate";
            this.tabularReportsInletsInSagGrateToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsInletsInSagGrate_Click);
            // 
            // tabularReportsInletsInSagCurbToolStripMenuItem
            // 
            this.tabularReportsInletsInSagCurbToolStripMenuItem.Name = "tabularReportsInletsInSagCurbToolStripMenuItem";
            this.tabularReportsInletsInSagCurbToolStripMenuItem.Size = new System.Drawing.Size(280, 22);
            this.tabularReportsInletsInSagCurbToolStripMenuItem.Text = "TabularReportsInletsInSagCurb";
            this.tabularReportsInletsInSagCurbToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsInletsInSagCurb_Click);
            // 
            // tabularReportsInletsInSagDitchToolStripMenuItem
            // 
            this.tabularReportsInletsInSagDitchToolStripMenuItem.Name = "tabularReportsInletsInSagDitchToolStripMenuItem";
            this.tabularReportsInletsInSagDitchToolStripMenuItem.Size = new System.Drawing.Size(280, 22);
            this.tabularReportsInletsInSagDitchToolStripMenuItem.Text = "TabularReportsInletsInSagDitch";
            this.tabularReportsInletsInSagDitchToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsInletsInSagDitch_Click);
            // 
            // tabularReportsInletsInSagSlotToolStripMenuItem
            // 
            this.tabularReportsInletsInSagSlotToolStripMenuItem.Name = "tabularReportsInletsInSagSlotToolStripMenuItem";
            this.tabularReportsInletsInSagSlotToolStripMenuItem.Size = new System.Drawing.Size(280, 22);
            this.tabularReportsInletsInSagSlotToolStripMenuItem.Text = "TabularReportsInletsInSagSlot";
            this.tabularReportsInletsInSagSlotToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsInletsInSagSlot_Click);
            // 
            // tabularReportsInletsInSagCombinationToolStripMenuItem
            // 
            this.tabularReportsInletsInSagCombinationToolStripMenuItem.Name = "tabularReportsInletsInSagCombinationToolStripMenuItem";
            this.tabularReportsInletsInSagCombinationToolStripMenuItem.Size = new System.Drawing.Size(280, 22);
            this.tabularReportsInletsInSagCombinationToolStripMenuItem.Text = "TabularReportsInletsInSagCombination";
            this.tabularReportsInletsInSagCombinationToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemAnalysisTabularReportsInletsInSagCombination_Click);
            // 
            // toolStripButtonDetailedReport
            // 
            this.toolStripButtonDetailedReport.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDetailedReport.Image")));
            this.toolStripButtonDetailedReport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDetailedReport.Name = "toolStripButtonDetailedReport";
            this.toolStripButtonDetailedReport.Size = new System.Drawing.Size(116, 22);
            this.toolStripButtonDetailedReport.Text = "[Detailed Report]";
            this.toolStripButtonDetailedReport.Click += new System.EventHandler(this.menuButtonItemAnalysisDetailedReport_Click);
            // 
            // toolStripButtonRatingTable
            // 
            this.toolStripButtonRatingTable.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonRatingTable.Image")));
            this.toolStripButtonRatingTable.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonRatingTable.Name = "toolStripButtonRatingTable";
            this.toolStripButtonRatingTable.Size = new System.Drawing.Size(100, 22);
            this.toolStripButtonRatingTable.Text = "[Rating Table]";
            this.toolStripButtonRatingTable.Click += new System.EventHandler(this.menuButtonItemAnalysisRatingTable_Click);
            // 
            // toolStripButtonRatingCurve
            // 
            this.toolStripButtonRatingCurve.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonRatingCurve.Image")));
            this.toolStripButtonRatingCurve.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonRatingCurve.Name = "toolStripButtonRatingCurve";
            this.toolStripButtonRatingCurve.Size = new System.Drawing.Size(103, 22);
            this.toolStripButtonRatingCurve.Text = "[Rating Curve]";
            this.toolStripButtonRatingCurve.Click += new System.EventHandler(this.menuButtonItemAnalysisRatingCurve_Click);
            // 
            // toolStripButtonCrossSection
            // 
            this.toolStripButtonCrossSection.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonCrossSection.Image")));
            this.toolStripButtonCrossSection.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonCrossSection.Name = "toolStripButtonCrossSection";
            this.toolStripButtonCrossSection.Size = new System.Drawing.Size(106, 22);
            this.toolStripButtonCrossSection.Text = "[Cross Section]";
            this.toolStripButtonCrossSection.Click += new System.EventHandler(this.menuButtonItemAnalysisCrossSection_Click);
            // 
            // toolStripButtonGVFProfile
            // 
            this.toolStripButtonGVFProfile.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonGVFProfile.Image")));
            this.toolStripButtonGVFProfile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonGVFProfile.Name = "toolStripButtonGVFProfile";
            this.toolStripButtonGVFProfile.Size = new System.Drawing.Size(93, 22);
            this.toolStripButtonGVFProfile.Text = "[GVF Profile]";
            this.toolStripButtonGVFProfile.Click += new System.EventHandler(this.menuButtonItemAnalysisGVFProfile_Click);
            // 
            // toolStripButtonGVFProfileTable
            // 
            this.toolStripButtonGVFProfileTable.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonGVFProfileTable.Image")));
            this.toolStripButtonGVFProfileTable.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonGVFProfileTable.Name = "toolStripButtonGVFProfileTable";
            this.toolStripButtonGVFProfileTable.Size = new System.Drawing.Size(124, 22);
            this.toolStripButtonGVFProfileTable.Text = "[GVF Profile Table]";
            this.toolStripButtonGVFProfileTable.Click += new System.EventHandler(this.menuButtonItemAnalysisGVFProfileTable_Click);
            // 
            // dockControlProjectExplorer
            // 
            this.dockControlProjectExplorer.Controls.Add(this.projectExplorerTreeControl);
            this.dockControlProjectExplorer.Guid = new System.Guid("d7c6b4e8-aab6-4bc1-80f0-5f0192140393");
            this.dockControlProjectExplorer.Location = new System.Drawing.Point(0, 23);
            this.dockControlProjectExplorer.Name = "dockControlProjectExplorer";
            this.dockControlProjectExplorer.Size = new System.Drawing.Size(250, 273);
            this.dockControlProjectExplorer.TabImage = ((System.Drawing.Image)(resources.GetObject("dockControlProjectExplorer.TabImage")));
            this.dockControlProjectExplorer.TabIndex = 0;
            this.dockControlProjectExplorer.Text = "Project Explorer";
            this.dockControlProjectExplorer.ToolTipText = "Project Explorer";
            // 
            // projectExplorerTreeControl
            // 
            this.projectExplorerTreeControl.BackColor = System.Drawing.SystemColors.Window;
            this.projectExplorerTreeControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.projectExplorerTreeControl.Location = new System.Drawing.Point(0, 0);
            this.projectExplorerTreeControl.Name = "projectExplorerTreeControl";
            this.projectExplorerTreeControl.ProjectExplorerTreeEditorModel = null;
            this.projectExplorerTreeControl.Size = new System.Drawing.Size(250, 273);
            this.projectExplorerTreeControl.TabIndex = 0;
            // 
            // dockControlMaterialLibrary
            // 
            this.dockControlMaterialLibrary.Guid = new System.Guid("f625a74c-89eb-43f0-a287-9d2fc5655a63");
            this.dockControlMaterialLibrary.Location = new System.Drawing.Point(0, 347);
            this.dockControlMaterialLibrary.Name = "dockControlMaterialLibrary";
            this.dockControlMaterialLibrary.Size = new System.Drawing.Size(250, 182);
            this.dockControlMaterialLibrary.TabImage = ((System.Drawing.Image)(resources.GetObject("dockControlMaterialLibrary.TabImage")));
            this.dockControlMaterialLibrary.TabIndex = 2;
            this.dockControlMaterialLibrary.Text = "dockControlMaterialLibrary";
            // 
            // rightSandDock
            // 
            this.rightSandDock.ContentSize = 250;
            this.rightSandDock.Dock = System.Windows.Forms.DockStyle.Right;
            this.rightSandDock.LayoutSystem = new TD.SandDock.SplitLayoutSystem(new System.Drawing.SizeF(250F, 400F), System.Windows.Forms.Orientation.Horizontal, new TD.SandDock.LayoutSystemBase[0]);
            this.rightSandDock.Location = new System.Drawing.Point(1171, 74);
            this.rightSandDock.Manager = this.sandDockManager;
            this.rightSandDock.Name = "rightSandDock";
            this.rightSandDock.Size = new System.Drawing.Size(0, 575);
            this.rightSandDock.TabIndex = 5;
            // 
            // bottomSandDock
            // 
            this.bottomSandDock.ContentSize = 400;
            this.bottomSandDock.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bottomSandDock.LayoutSystem = new TD.SandDock.SplitLayoutSystem(new System.Drawing.SizeF(250F, 400F), System.Windows.Forms.Orientation.Horizontal, new TD.SandDock.LayoutSystemBase[0]);
            this.bottomSandDock.Location = new System.Drawing.Point(0, 649);
            this.bottomSandDock.Manager = this.sandDockManager;
            this.bottomSandDock.Name = "bottomSandDock";
            this.bottomSandDock.Size = new System.Drawing.Size(1171, 0);
            this.bottomSandDock.TabIndex = 6;
            // 
            // topSandDock
            // 
            this.topSandDock.ContentSize = 400;
            this.topSandDock.Dock = System.Windows.Forms.DockStyle.Top;
            this.topSandDock.LayoutSystem = new TD.SandDock.SplitLayoutSystem(new System.Drawing.SizeF(250F, 400F), System.Windows.Forms.Orientation.Horizontal, new TD.SandDock.LayoutSystemBase[0]);
            this.topSandDock.Location = new System.Drawing.Point(0, 74);
            this.topSandDock.Manager = this.sandDockManager;
            this.topSandDock.Name = "topSandDock";
            this.topSandDock.Size = new System.Drawing.Size(1171, 0);
            this.topSandDock.TabIndex = 7;
            // 
            // toolStripWorksheets
            // 
            this.toolStripWorksheets.Dock = System.Windows.Forms.DockStyle.Left;
            this.toolStripWorksheets.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripWorksheets.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSplitButtonChannels,
            this.toolStripSplitButtonPipes,
            this.toolStripSplitButtonWeirs,
            this.toolStripSplitButtonOrifices,
            this.toolStripSplitButtonInlets});
            this.toolStripWorksheets.Location = new System.Drawing.Point(0, 74);
            this.toolStripWorksheets.Name = "toolStripWorksheets";
            this.toolStripWorksheets.Size = new System.Drawing.Size(33, 553);
            this.toolStripWorksheets.TabIndex = 0;
            // 
            // toolStripSplitButtonChannels
            // 
            this.toolStripSplitButtonChannels.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSplitButtonChannels.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.worksheetsChannelsRectangularToolStripMenuItem,
            this.worksheetsChannelsTriangularToolStripMenuItem,
            this.worksheetsChannelsTrapezoidalToolStripMenuItem,
            this.worksheetsChannelsGutterToolStripMenuItem,
            this.worksheetsChannelsParabolicToolStripMenuItem,
            this.worksheetsChannelsIrregularToolStripMenuItem});
            this.toolStripSplitButtonChannels.Image = ((System.Drawing.Image)(resources.GetObject("toolStripSplitButtonChannels.Image")));
            this.toolStripSplitButtonChannels.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripSplitButtonChannels.Name = "toolStripSplitButtonChannels";
            this.toolStripSplitButtonChannels.Size = new System.Drawing.Size(30, 20);
            this.toolStripSplitButtonChannels.Text = "toolStripSplitButton1";
            this.toolStripSplitButtonChannels.ToolTipText = " ";
            this.toolStripSplitButtonChannels.Click += new System.EventHandler(this.toolStripSplitButtonChannels_Click);
            // 
            // worksheetsChannelsRectangularToolStripMenuItem
            // 
            this.worksheetsChannelsRectangularToolStripMenuItem.Name = "worksheetsChannelsRectangularToolStripMenuItem";
            this.worksheetsChannelsRectangularToolStripMenuItem.Size = new System.Drawing.Size(247, 22);
            this.worksheetsChannelsRectangularToolStripMenuItem.Text = "WorksheetsChannelsRectangular";
            this.worksheetsChannelsRectangularToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemChannelsRectangular_Click);
            // 
            // worksheetsChannelsTriangularToolStripMenuItem
            // 
            this.worksheetsChannelsTriangularToolStripMenuItem.Name = "worksheetsChannelsTriangularToolStripMenuItem";
            this.worksheetsChannelsTriangularToolStripMenuItem.Size = new System.Drawing.Size(247, 22);
            this.worksheetsChannelsTriangularToolStripMenuItem.Text = "WorksheetsChannelsTriangular";
            this.worksheetsChannelsTriangularToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemChannelsTriangular_Click);
            // 
            // worksheetsChannelsTrapezoidalToolStripMenuItem
            // 
            this.worksheetsChannelsTrapezoidalToolStripMenuItem.Name = "worksheetsChannelsTrapezoidalToolStripMenuItem";
            this.worksheetsChannelsTrapezoidalToolStripMenuItem.Size = new System.Drawing.Size(247, 22);
            this.worksheetsChannelsTrapezoidalToolStripMenuItem.Text = "WorksheetsChannelsTrapezoidal";
            this.worksheetsChannelsTrapezoidalToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemChannelsTrapezoidal_Click);
            // 
            // worksheetsChannelsGutterToolStripMenuItem
            // 
            this.worksheetsChannelsGutterToolStripMenuItem.Name = "worksheetsChannelsGutterToolStripMenuItem";
            this.worksheetsChannelsGutterToolStripMenuItem.Size = new System.Drawing.Size(247, 22);
            this.worksheetsChannelsGutterToolStripMenuItem.Text = "WorksheetsChannelsGutter";
            this.worksheetsChannelsGutterToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemChannelsGutter_Click);
            // 
            // worksheetsChannelsParabolicToolStripMenuItem
            // 
            this.worksheetsChannelsParabolicToolStripMenuItem.Name = "worksheetsChannelsParabolicToolStripMenuItem";
            this.worksheetsChannelsParabolicToolStripMenuItem.Size = new System.Drawing.Size(247, 22);
            this.worksheetsChannelsParabolicToolStripMenuItem.Text = "WorksheetsChannelsParabolic";
            this.worksheetsChannelsParabolicToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemChannelsParabolic_Click);
            // 
            // worksheetsChannelsIrregularToolStripMenuItem
            // 
            this.worksheetsChannelsIrregularToolStripMenuItem.Name = "worksheetsChannelsIrregularToolStripMenuItem";
            this.worksheetsChannelsIrregularToolStripMenuItem.Size = new System.Drawing.Size(247, 22);
            this.worksheetsChannelsIrregularToolStripMenuItem.Text = "WorksheetsChannelsIrregular";
            this.worksheetsChannelsIrregularToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemChannelsIrregular_Click);
            // 
            // toolStripSplitButtonPipes
            // 
            this.toolStripSplitButtonPipes.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSplitButtonPipes.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.worksheetsPipesPressurePipeToolStripMenuItem,
            this.worksheetsPipesCircularToolStripMenuItem,
            this.worksheetsPipesBoxToolStripMenuItem,
            this.worksheetsPipesEllipticalToolStripMenuItem,
            this.worksheetsPipesIrregularToolStripMenuItem});
            this.toolStripSplitButtonPipes.Image = ((System.Drawing.Image)(resources.GetObject("toolStripSplitButtonPipes.Image")));
            this.toolStripSplitButtonPipes.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripSplitButtonPipes.Name = "toolStripSplitButtonPipes";
            this.toolStripSplitButtonPipes.Size = new System.Drawing.Size(30, 20);
            this.toolStripSplitButtonPipes.Text = "toolStripSplitButton2";
            this.toolStripSplitButtonPipes.ToolTipText = " ";
            this.toolStripSplitButtonPipes.Click += new System.EventHandler(this.toolStripSplitButtonPipes_Click);
            // 
            // worksheetsPipesPressurePipeToolStripMenuItem
            // 
            this.worksheetsPipesPressurePipeToolStripMenuItem.Name = "worksheetsPipesPressurePipeToolStripMenuItem";
            this.worksheetsPipesPressurePipeToolStripMenuItem.Size = new System.Drawing.Size(230, 22);
            this.worksheetsPipesPressurePipeToolStripMenuItem.Text = "WorksheetsPipesPressurePipe";
            this.worksheetsPipesPressurePipeToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemPipesPressurePipes_Click);
            // 
            // worksheetsPipesCircularToolStripMenuItem
            // 
            this.worksheetsPipesCircularToolStripMenuItem.Name = "worksheetsPipesCircularToolStripMenuItem";
            this.worksheetsPipesCircularToolStripMenuItem.Size = new System.Drawing.Size(230, 22);
            this.worksheetsPipesCircularToolStripMenuItem.Text = "WorksheetsPipesCircular";
            this.worksheetsPipesCircularToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemPipesCircular_Click);
            // 
            // worksheetsPipesBoxToolStripMenuItem
            // 
            this.worksheetsPipesBoxToolStripMenuItem.Name = "worksheetsPipesBoxToolStripMenuItem";
            this.worksheetsPipesBoxToolStripMenuItem.Size = new System.Drawing.Size(230, 22);
            this.worksheetsPipesBoxToolStripMenuItem.Text = "WorksheetsPipesBox";
            this.worksheetsPipesBoxToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemPipesBox_Click);
            // 
            // worksheetsPipesEllipticalToolStripMenuItem
            // 
            this.worksheetsPipesEllipticalToolStripMenuItem.Name = "worksheetsPipesEllipticalToolStripMenuItem";
            this.worksheetsPipesEllipticalToolStripMenuItem.Size = new System.Drawing.Size(230, 22);
            this.worksheetsPipesEllipticalToolStripMenuItem.Text = "WorksheetsPipesElliptical";
            this.worksheetsPipesEllipticalToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemPipesElliptical_Click);
            // 
            // worksheetsPipesIrregularToolStripMenuItem
            // 
            this.worksheetsPipesIrregularToolStripMenuItem.Name = "worksheetsPipesIrregularToolStripMenuItem";
            this.worksheetsPipesIrregularToolStripMenuItem.Size = new System.Drawing.Size(230, 22);
            this.worksheetsPipesIrregularToolStripMenuItem.Text = "WorksheetsPipesIrregular";
            this.worksheetsPipesIrregularToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemPipesIrregular_Click);
            // 
            // toolStripSplitButtonWeirs
            // 
            this.toolStripSplitButtonWeirs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSplitButtonWeirs.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.worksheetsWeirsRectangularToolStripMenuItem,
            this.worksheetsWeirsVNotchToolStripMenuItem,
            this.worksheetsWeirsCipolletiToolStripMenuItem,
            this.worksheetsWeirsBroadCrestedToolStripMenuItem,
            this.worksheetsWeirsGenericToolStripMenuItem});
            this.toolStripSplitButtonWeirs.Image = ((System.Drawing.Image)(resources.GetObject("toolStripSplitButtonWeirs.Image")));
            this.toolStripSplitButtonWeirs.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripSplitButtonWeirs.Name = "toolStripSplitButtonWeirs";
            this.toolStripSplitButtonWeirs.Size = new System.Drawing.Size(30, 20);
            this.toolStripSplitButtonWeirs.Text = "toolStripSplitButton3";
            this.toolStripSplitButtonWeirs.ToolTipText = " ";
            this.toolStripSplitButtonWeirs.Click += new System.EventHandler(this.toolStripSplitButtonWeirs_Click);
            // 
            // worksheetsWeirsRectangularToolStripMenuItem
            // 
            this.worksheetsWeirsRectangularToolStripMenuItem.Name = "worksheetsWeirsRectangularToolStripMenuItem";
            this.worksheetsWeirsRectangularToolStripMenuItem.Size = new System.Drawing.Size(235, 22);
            this.worksheetsWeirsRectangularToolStripMenuItem.Text = "WorksheetsWeirsRectangular";
            this.worksheetsWeirsRectangularToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemWeirsRectangular_Click);
            // 
            // worksheetsWeirsVNotchToolStripMenuItem
            // 
            this.worksheetsWeirsVNotchToolStripMenuItem.Name = "worksheetsWeirsVNotchToolStripMenuItem";
            this.worksheetsWeirsVNotchToolStripMenuItem.Size = new System.Drawing.Size(235, 22);
            this.worksheetsWeirsVNotchToolStripMenuItem.Text = "WorksheetsWeirsVNotch";
            this.worksheetsWeirsVNotchToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemWeirsVNotch_Click);
            // 
            // worksheetsWeirsCipolletiToolStripMenuItem
            // 
            this.worksheetsWeirsCipolletiToolStripMenuItem.Name = "worksheetsWeirsCipolletiToolStripMenuItem";
            this.worksheetsWeirsCipolletiToolStripMenuItem.Size = new System.Drawing.Size(235, 22);
            this.worksheetsWeirsCipolletiToolStripMenuItem.Text = "WorksheetsWeirsCipolleti";
            this.worksheetsWeirsCipolletiToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemWeirsCipolletti_Click);
            // 
            // worksheetsWeirsBroadCrestedToolStripMenuItem
            // 
            this.worksheetsWeirsBroadCrestedToolStripMenuItem.Name = "worksheetsWeirsBroadCrestedToolStripMenuItem";
            this.worksheetsWeirsBroadCrestedToolStripMenuItem.Size = new System.Drawing.Size(235, 22);
            this.worksheetsWeirsBroadCrestedToolStripMenuItem.Text = "WorksheetsWeirsBroadCrested";
            this.worksheetsWeirsBroadCrestedToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemWeirsBroadCrested_Click);
            // 
            // worksheetsWeirsGenericToolStripMenuItem
            // 
            this.worksheetsWeirsGenericToolStripMenuItem.Name = "worksheetsWeirsGenericToolStripMenuItem";
            this.worksheetsWeirsGenericToolStripMenuItem.Size = new System.Drawing.Size(235, 22);
            this.worksheetsWeirsGenericToolStripMenuItem.Text = "WorksheetsWeirsGeneric";
            this.worksheetsWeirsGenericToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemWeirsGeneric_Click);
            // 
            // toolStripSplitButtonOrifices
            // 
            this.toolStripSplitButtonOrifices.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSplitButtonOrifices.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.worksheetsOrificesRectangularToolStripMenuItem,
            this.worksheetsOrificesCircularToolStripMenuItem,
            this.worksheetsOrificesGenericToolStripMenuItem});
            this.toolStripSplitButtonOrifices.Image = ((System.Drawing.Image)(resources.GetObject("toolStripSplitButtonOrifices.Image")));
            this.toolStripSplitButtonOrifices.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripSplitButtonOrifices.Name = "toolStripSplitButtonOrifices";
            this.toolStripSplitButtonOrifices.Size = new System.Drawing.Size(30, 20);
            this.toolStripSplitButtonOrifices.Text = "toolStripSplitButton4";
            this.toolStripSplitButtonOrifices.ToolTipText = " ";
            this.toolStripSplitButtonOrifices.Click += new System.EventHandler(this.toolStripSplitButtonOrifices_Click);
            // 
            // worksheetsOrificesRectangularToolStripMenuItem
            // 
            this.worksheetsOrificesRectangularToolStripMenuItem.Name = "worksheetsOrificesRectangularToolStripMenuItem";
            this.worksheetsOrificesRectangularToolStripMenuItem.Size = new System.Drawing.Size(238, 22);
            this.worksheetsOrificesRectangularToolStripMenuItem.Text = "WorksheetsOrificesRectangular";
            this.worksheetsOrificesRectangularToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemOrificesRectangular_Click);
            // 
            // worksheetsOrificesCircularToolStripMenuItem
            // 
            this.worksheetsOrificesCircularToolStripMenuItem.Name = "worksheetsOrificesCircularToolStripMenuItem";
            this.worksheetsOrificesCircularToolStripMenuItem.Size = new System.Drawing.Size(238, 22);
            this.worksheetsOrificesCircularToolStripMenuItem.Text = "WorksheetsOrificesCircular";
            this.worksheetsOrificesCircularToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemOrificesCircular_Click);
            // 
            // worksheetsOrificesGenericToolStripMenuItem
            // 
            this.worksheetsOrificesGenericToolStripMenuItem.Name = "worksheetsOrificesGenericToolStripMenuItem";
            this.worksheetsOrificesGenericToolStripMenuItem.Size = new System.Drawing.Size(238, 22);
            this.worksheetsOrificesGenericToolStripMenuItem.Text = "WorksheetsOrificesGeneric";
            this.worksheetsOrificesGenericToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemOrificesGeneric_Click);
            // 
            // toolStripSplitButtonInlets
            // 
            this.toolStripSplitButtonInlets.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSplitButtonInlets.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.worksheetsInletsGrateInSagToolStripMenuItem,
            this.worksheetsInletsGrateOnGradeToolStripMenuItem,
            this.worksheetsInletsCurbInSagToolStripMenuItem,
            this.worksheetsInletsCurbOnGradeToolStripMenuItem,
            this.worksheetsInletsDitchInsagToolStripMenuItem,
            this.worksheetsInletsDitchOnGradeToolStripMenuItem,
            this.worksheetsInletsSlottedInSagToolStripMenuItem,
            this.worksheetsInletsSlottedOnGradeToolStripMenuItem,
            this.worksheetsInletsCombinationInSagToolStripMenuItem,
            this.worksheetsInletsCombinationOnGradeToolStripMenuItem});
            this.toolStripSplitButtonInlets.Image = ((System.Drawing.Image)(resources.GetObject("toolStripSplitButtonInlets.Image")));
            this.toolStripSplitButtonInlets.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripSplitButtonInlets.Name = "toolStripSplitButtonInlets";
            this.toolStripSplitButtonInlets.Size = new System.Drawing.Size(30, 20);
            this.toolStripSplitButtonInlets.Text = "toolStripSplitButton5";
            this.toolStripSplitButtonInlets.ToolTipText = " ";
            this.toolStripSplitButtonInlets.Click += new System.EventHandler(this.toolStripSplitButtonInlets_Click);
            // 
            // worksheetsInletsGrateInSagToolStripMenuItem
            // 
            this.worksheetsInletsGrateInSagToolStripMenuItem.Name = "worksheetsInletsGrateInSagToolStripMenuItem";
            this.worksheetsInletsGrateInSagToolStripMenuItem.Size = new System.Drawing.Size(280, 22);
            this.worksheetsInletsGrateInSagToolStripMenuItem.Text = "WorksheetsInletsGrateInSag";
            this.worksheetsInletsGrateInSagToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemInletsGrateInletInSag_Click);
            // 
            // worksheetsInletsGrateOnGradeToolStripMenuItem
            // 
            this.worksheetsInletsGrateOnGradeToolStripMenuItem.Name = "worksheetsInletsGrateOnGradeToolStripMenuItem";
            this.worksheetsInletsGrateOnGradeToolStripMenuItem.Size = new System.Drawing.Size(280, 22);
            this.worksheetsInletsGrateOnGradeToolStripMenuItem.Text = "WorksheetsInletsGrateOnGrade";
            this.worksheetsInletsGrateOnGradeToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemInletsGrateInletOnGrade_Click);
            // 
            // worksheetsInletsCurbInSagToolStripMenuItem
            // 
            this.worksheetsInletsCurbInSagToolStripMenuItem.Name = "worksheetsInletsCurbInSagToolStripMenuItem";
            this.worksheetsInletsCurbInSagToolStripMenuItem.Size = new System.Drawing.Size(280, 22);
            this.worksheetsInletsCurbInSagToolStripMenuItem.Text = "WorksheetsInletsCurbInSag";
            this.worksheetsInletsCurbInSagToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemInletsCurbInletInSag_Click);
            // 
            // worksheetsInletsCurbOnGradeToolStripMenuItem
            // 
            this.worksheetsInletsCurbOnGradeToolStripMenuItem.Name = "worksheetsInletsCurbOnGradeToolStripMenuItem";
            this.worksheetsInletsCurbOnGradeToolStripMenuItem.Size = new System.Drawing.Size(280, 22);
            this.worksheetsInletsCurbOnGradeToolStripMenuItem.Text = "WorksheetsInletsCurbOnGrade";
            this.worksheetsInletsCurbOnGradeToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemInletsCurbInletOnGrade_Click);
            // 
            // worksheetsInletsDitchInsagToolStripMenuItem
            // 
            this.worksheetsInletsDitchInsagToolStripMenuItem.Name = "worksheetsInletsDitchInsagToolStripMenuItem";
            this.worksheetsInletsDitchInsagToolStripMenuItem.Size = new System.Drawing.Size(280, 22);
            this.worksheetsInletsDitchInsagToolStripMenuItem.Text = "WorksheetsInletsDitchInSag";
            this.worksheetsInletsDitchInsagToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemInletsDitchInletInSag_Click);
            // 
            // worksheetsInletsDitchOnGradeToolStripMenuItem
            // 
            this.worksheetsInletsDitchOnGradeToolStripMenuItem.Name = "worksheetsInletsDitchOnGradeToolStripMenuItem";
            this.worksheetsInletsDitchOnGradeToolStripMenuItem.Size = new System.Drawing.Size(280, 22);
            this.worksheetsInletsDitchOnGradeToolStripMenuItem.Text = "WorksheetsInletsDitchOnGrade";
            this.worksheetsInletsDitchOnGradeToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemInletsDitchInletOnGrade_Click);
            // 
            // worksheetsInletsSlottedInSagToolStripMenuItem
            // 
            this.worksheetsInletsSlottedInSagToolStripMenuItem.Name = "worksheetsInletsSlottedInSagToolStripMenuItem";
            this.worksheetsInletsSlottedInSagToolStripMenuItem.Size = new System.Drawing.Size(280, 22);
            this.worksheetsInletsSlottedInSagToolStripMenuItem.Text = "WorksheetsInletsSlottedInSag";
            this.worksheetsInletsSlottedInSagToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemInletsSlottedDrainInletInSag_Click);
            // 
            // worksheetsInletsSlottedOnGradeToolStripMenuItem
            // 
            this.worksheetsInletsSlottedOnGradeToolStripMenuItem.Name = "worksheetsInletsSlottedOnGradeToolStripMenuItem";
            this.worksheetsInletsSlottedOnGradeToolStripMenuItem.Size = new System.Drawing.Size(280, 22);
            this.worksheetsInletsSlottedOnGradeToolStripMenuItem.Text = "WorksheetsInletsSlottedOnGrade";
            this.worksheetsInletsSlottedOnGradeToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemInletsSlottedDrainInletOnGrade_Click);
            // 
            // worksheetsInletsCombinationInSagToolStripMenuItem
            // 
            this.worksheetsInletsCombinationInSagToolStripMenuItem.Name = "worksheetsInletsCombinationInSagToolStripMenuItem";
            this.worksheetsInletsCombinationInSagToolStripMenuItem.Size = new System.Drawing.Size(280, 22);
            this.worksheetsInletsCombinationInSagToolStripMenuItem.Text = "WorksheetsInletsCombinationInSag";
            this.worksheetsInletsCombinationInSagToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemInletsCombinationInletInSag_Click);
            // 
            // worksheetsInletsCombinationOnGradeToolStripMenuItem
            // 
            this.worksheetsInletsCombinationOnGradeToolStripMenuItem.Name = "worksheetsInletsCombinationOnGradeToolStripMenuItem";
            this.worksheetsInletsCombinationOnGradeToolStripMenuItem.Size = new System.Drawing.Size(280, 22);
            this.worksheetsInletsCombinationOnGradeToolStripMenuItem.Text = "WorksheetsInletsCombinationOnGrade";
            this.worksheetsInletsCombinationOnGradeToolStripMenuItem.Click += new System.EventHandler(this.menuButtonItemInletsCombinationOnGrade_Click);
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 627);
            this.statusBar.Name = "statusBar";
            this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.statusBarPanelGeneralStatus,
            this.statusBarPanelCursorLocation,
            this.statusBarPanelCalculationResults,
            this.statusBarPanelSaveStatus,
            this.statusBarPanelProjectWiseStatus});
            this.statusBar.ShowPanels = true;
            this.statusBar.Size = new System.Drawing.Size(1171, 22);
            this.statusBar.TabIndex = 8;
            // 
            // statusBarPanelGeneralStatus
            // 
            this.statusBarPanelGeneralStatus.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            this.statusBarPanelGeneralStatus.Name = "statusBarPanelGeneralStatus";
            this.statusBarPanelGeneralStatus.Width = 846;
            // 
            // statusBarPanelCursorLocation
            // 
            this.statusBarPanelCursorLocation.MinWidth = 188;
            this.statusBarPanelCursorLocation.Name = "statusBarPanelCursorLocation";
            this.statusBarPanelCursorLocation.Width = 200;
            // 
            // statusBarPanelCalculationResults
            // 
            this.statusBarPanelCalculationResults.MinWidth = 60;
            this.statusBarPanelCalculationResults.Name = "statusBarPanelCalculationResults";
            this.statusBarPanelCalculationResults.Width = 60;
            // 
            // statusBarPanelSaveStatus
            // 
            this.statusBarPanelSaveStatus.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.None;
            this.statusBarPanelSaveStatus.MinWidth = 24;
            this.statusBarPanelSaveStatus.Name = "statusBarPanelSaveStatus";
            this.statusBarPanelSaveStatus.Width = 24;
            // 
            // statusBarPanelProjectWiseStatus
            // 
            this.statusBarPanelProjectWiseStatus.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.None;
            this.statusBarPanelProjectWiseStatus.MinWidth = 24;
            this.statusBarPanelProjectWiseStatus.Name = "statusBarPanelProjectWiseStatus";
            this.statusBarPanelProjectWiseStatus.Width = 24;
            // 
            // dockContainer2
            // 
            this.dockContainer2.ContentSize = 250;
            this.dockContainer2.Controls.Add(this.dockControlProjectExplorer);
            this.dockContainer2.Controls.Add(this.dockControlMaterialLibrary);
            this.dockContainer2.Dock = System.Windows.Forms.DockStyle.Left;
            this.dockContainer2.LayoutSystem = new TD.SandDock.SplitLayoutSystem(new System.Drawing.SizeF(250F, 400F), System.Windows.Forms.Orientation.Horizontal, new TD.SandDock.LayoutSystemBase[] {
            new TD.SandDock.ControlLayoutSystem(new System.Drawing.SizeF(250F, 323F), new TD.SandDock.DockControl[] {
                        this.dockControlProjectExplorer}, this.dockControlProjectExplorer),
            new TD.SandDock.ControlLayoutSystem(new System.Drawing.SizeF(250F, 231F), new TD.SandDock.DockControl[] {
                        this.dockControlMaterialLibrary}, this.dockControlMaterialLibrary)});
            this.dockContainer2.Location = new System.Drawing.Point(33, 74);
            this.dockContainer2.Manager = this.sandDockManager;
            this.dockContainer2.Name = "dockContainer2";
            this.dockContainer2.Size = new System.Drawing.Size(254, 553);
            this.dockContainer2.TabIndex = 16;
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(221, 6);
            // 
            // FlowMasterParentForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            // Mono measures its default font wider than 5 pixels and would widen the window by a
            // quarter, past the screen; the window keeps its designed size.
            this.AutoScale = false;
            this.ClientSize = new System.Drawing.Size(1171, 649);
            this.Controls.Add(this.dockContainer2);
            this.Controls.Add(this.toolStripWorksheets);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.rightSandDock);
            this.Controls.Add(this.bottomSandDock);
            this.Controls.Add(this.topSandDock);
            this.Controls.Add(this.toolStripAnalysis);
            this.Controls.Add(this.toolStripStandard);
            this.Controls.Add(this.menuStripStandard);
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.menuStripStandard;
            this.Name = "FlowMasterParentForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, false);
            this.Text = "FlowMaster";
            this.Activated += new System.EventHandler(this.FlowMasterParentForm_Activated);
            this.Deactivate += new System.EventHandler(this.FlowMasterParentForm_Deactivate);
            this.Load += new System.EventHandler(this.FlowMasterParentForm_Load);
            this.MdiChildActivate += new System.EventHandler(this.FlowMasterParentForm_MdiChildActivate);
            this.menuStripStandard.ResumeLayout(false);
            this.menuStripStandard.PerformLayout();
            this.toolStripStandard.ResumeLayout(false);
            this.toolStripStandard.PerformLayout();
            this.toolStripAnalysis.ResumeLayout(false);
            this.toolStripAnalysis.PerformLayout();
            this.dockControlProjectExplorer.ResumeLayout(false);
            this.toolStripWorksheets.ResumeLayout(false);
            this.toolStripWorksheets.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelGeneralStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelCursorLocation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelCalculationResults)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelSaveStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelProjectWiseStatus)).EndInit();
            this.dockContainer2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
