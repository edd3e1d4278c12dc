/*
 * Runs a stepwise pond design workflow. A tree of worksheets and their steps sits on the left, one
 * step user control at a time is shown on the right, and a summary tab control below holds the
 * options, design grid and routing grid. Selecting a tree node commits pending data, switches the
 * form model to another worksheet when the node id changes, then loads the matching step control
 * on first use and brings it to the front. The compute button dispatches to per-step computations
 * on the form model, each run with the form disabled and followed by grid refreshes. Loading the
 * form locks the application and disables the owner window, and closing reverses both after
 * committing data.
 */
namespace Syrofen.StormSewer.Forms.PondMaker
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Windows.Forms.Forms;
    using Syrofen.Framework.Windows.Forms.Library;
    using static Syrofen.Framework.Windows.Forms.Support.HtmlHelp;
    using Syrofen.Framework.Manager;
    using Syrofen.Support.Support;
    using Syrofen.Support.User;
    using Syrofen.StormSewer.Application.Components;
    using Syrofen.StormSewer.EditorModel.PondMaker;
    using Syrofen.StormSewer.Application.PondMaker;

    using TreeNode = System.Windows.Forms.TreeNode;

    #endregion

    /// <summary>
    /// Form for editing pond maker attributes
    /// </summary>
    public class PondMakerWorksheetForm : Syrofen.Framework.Windows.Forms.Forms.SyrofenForm
    {
        #region UI Controls

        private System.Windows.Forms.TabControl m_WorksheetSummaryTabControl;
        private System.Windows.Forms.TabPage m_WorksheetSummaryOptions;
        private System.Windows.Forms.TabPage m_WorksheetSummaryDesign;
        private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl m_WorksheetSummaryDesignGrid;
        private System.Windows.Forms.GroupBox m_WorksheetDesignFlowToleranceGroupbox;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl m_fdcWorksheetOptionsToleranceDisplay;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl m_fdcWorksheetOptionsDesignFlowBelowTarget;
        private System.Windows.Forms.GroupBox m_groupBoxRoutingOptions;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl m_fdcWorksheetOptionsRoutingFlowBelowTarget;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl m_fdcWorksheetOptionsRoutingVolumeBelowTarget;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl m_fdcWorksheetOptionsRequiredFreeboard;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl m_fdcWorksheetOptionsRoutingVolumeAboveTarget;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl m_fdcWorksheetOptionsRoutingFlowAboveTarget;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl m_fdcWorksheetOptionsDesignFlowAboveTarget;
        private System.Windows.Forms.GroupBox m_WorksheetSummaryGroupbox;
        private System.Windows.Forms.TabPage m_WorksheetSummaryRouting;
        /// <summary>
        /// The step user controls below are stacked in the right panel of the top splitter, and
        /// ShowUserControlForStep keeps only one of them visible at a time.
        /// </summary>
        private Syrofen.StormSewer.Components.PondMaker.PondMakerScenarioSetupUserControl m_PondMakerScenarioSetupUserControl;
        private Syrofen.StormSewer.Components.PondMaker.PondMakerEstimatedStorageUserControl m_PondMakerEstimatedStorageUserControl;
        private Syrofen.StormSewer.Components.PondMaker.PondMakerPondDimensionsUserControl m_PondMakerPondDimensionsUserControl;
        private Syrofen.StormSewer.Components.PondMaker.PondMakerOutletStructureUserControl m_pondMakerOutletStructureUserControl;
        private Syrofen.StormSewer.Components.PondMaker.PondMakerCompletedUserControl m_pondMakerCompletedUserControl;
        private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl m_WorksheetSummaryRoutingGrid;
        /// <summary>
        /// Holds the tree and its toolbar in Panel1, and the step user controls plus the compute
        /// panel in Panel2.
        /// </summary>
        private System.Windows.Forms.SplitContainer m_splitContainerTop;
        private Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl m_DesignTrialNotesFDC;
        private Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl m_RoutingTrialNotesFDC;
        private Syrofen.Framework.Windows.Forms.Components.ToolStripEx m_toolStripWorksheets;
        private System.Windows.Forms.ToolStripButton m_toolStripButtonNew;
        private System.Windows.Forms.ToolStripButton m_toolStripButtonDelete;
        private System.Windows.Forms.ToolStripButton m_toolStripButtonRename;
        private System.Windows.Forms.ToolStripButton m_toolStripButtonHelp;
        /// <summary>
        /// Puts the top splitter above the worksheet summary group box.
        /// </summary>
        private System.Windows.Forms.SplitContainer m_splitContainerMain;
        private System.Windows.Forms.ToolStripButton m_toolStripButtonDuplicate;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private Syrofen.Framework.Windows.Forms.Components.TreeViewControl m_treeViewControl;
        private System.Windows.Forms.Button m_buttonComputeStep;
        /// <summary>
        /// Stays hidden until UpdateComputeStepButton sees a node for steps 1 to 5.
        /// </summary>
        private System.Windows.Forms.Panel m_panelComputeStep;
        private Syrofen.StormSewer.Components.PondMaker.PondMakerWorksheetElementUserControl m_WorksheetUserControl;
        /// <summary>
        /// Checked by default and read only through ShouldAlwaysRecomputeOutletStructure when steps
        /// 4 and 5 are computed.
        /// </summary>
        private System.Windows.Forms.CheckBox m_checkBoxAlwaysRecomputeOutletStructure;
        private Syrofen.StormSewer.Components.TextboxMessageUserControl m_WelcomeUserControl;

        /// <summary>
        /// Keys under which splitter distances are stored in the form settings. If a key changes,
        /// previously saved distances are no longer found and the designer distances are kept.
        /// </summary>
        private const string WORKSHEET_FORM_SPLITTER_MAIN_NAME = "WorksheetFormSplitterMain";
        private const string WORKSHEET_FORM_SPLITTER_TOP_NAME = "WorksheetFormSplitterTop";

        #region Member Variables 

        /// <summary>
        /// The step control currently in front. It is null until ShowUserControlForStep first
        /// assigns it, and it is used to commit that control's data and to hide it when another
        /// step is shown.
        /// </summary>
        private Syrofen.Framework.Windows.Forms.Components.SyrofenUserControl m_VisibleStepControl;
        /// <summary>
        /// Reentrancy flag for the design grid ItemsChanged handler. While that handler commits and
        /// refreshes, any nested ItemsChanged is ignored.
        /// </summary>
        private bool m_IsCommiting;

        /// <summary>
        /// Tab indexes that must follow the order in which InitializeComponent adds the pages:
        /// options first, then design, then routing.
        /// </summary>
        private const int OPTIONS_TAB_INDEX = 0;
        private const int DESIGN_TAB_INDEX = 1;
        private const int ROUTING_TAB_INDEX = 2;

        #endregion
        #endregion

        #region Constructors and Destructors
        /// <summary>
        /// Constructor for Pond Maker worksheet form
        /// </summary>
        public PondMakerWorksheetForm(SyrofenFormModel aformModel)
            : base(aformModel)
        {
            // The designer-built layout is in place at this point, so the compute panel can be
            // forced hidden until a computable step is selected.
            InitializeComponent();
            // Make sure it's hidden
            m_panelComputeStep.Visible = false;
        }

        /// <summary>
        /// Designer-style layout code. Most property values come from the form's resources, and it
        /// wires the tab, tolerance combo, design grid, tree, toolbar, compute button and form
        /// lifetime events to handlers in this class.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PondMakerWorksheetForm));
            this.m_WorksheetSummaryTabControl = new System.Windows.Forms.TabControl();
            this.m_WorksheetSummaryOptions = new System.Windows.Forms.TabPage();
            this.m_fdcWorksheetOptionsRequiredFreeboard = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.m_groupBoxRoutingOptions = new System.Windows.Forms.GroupBox();
            this.m_fdcWorksheetOptionsRoutingVolumeAboveTarget = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.m_fdcWorksheetOptionsRoutingVolumeBelowTarget = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.m_fdcWorksheetOptionsRoutingFlowAboveTarget = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.m_fdcWorksheetOptionsRoutingFlowBelowTarget = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.m_WorksheetDesignFlowToleranceGroupbox = new System.Windows.Forms.GroupBox();
            this.m_fdcWorksheetOptionsDesignFlowAboveTarget = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.m_fdcWorksheetOptionsDesignFlowBelowTarget = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.m_fdcWorksheetOptionsToleranceDisplay = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.m_WorksheetSummaryDesign = new System.Windows.Forms.TabPage();
            this.m_DesignTrialNotesFDC = new Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl();
            this.m_WorksheetSummaryDesignGrid = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.m_WorksheetSummaryRouting = new System.Windows.Forms.TabPage();
            this.m_RoutingTrialNotesFDC = new Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl();
            this.m_WorksheetSummaryRoutingGrid = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.m_WorksheetSummaryGroupbox = new System.Windows.Forms.GroupBox();
            this.m_splitContainerTop = new System.Windows.Forms.SplitContainer();
            this.m_treeViewControl = new Syrofen.Framework.Windows.Forms.Components.TreeViewControl();
            this.m_toolStripWorksheets = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            this.m_toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
            this.m_toolStripButtonDuplicate = new System.Windows.Forms.ToolStripButton();
            this.m_toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.m_toolStripButtonRename = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.m_toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
            this.m_panelComputeStep = new System.Windows.Forms.Panel();
            this.m_checkBoxAlwaysRecomputeOutletStructure = new System.Windows.Forms.CheckBox();
            this.m_buttonComputeStep = new System.Windows.Forms.Button();
            this.m_PondMakerScenarioSetupUserControl = new Syrofen.StormSewer.Components.PondMaker.PondMakerScenarioSetupUserControl();
            this.m_PondMakerEstimatedStorageUserControl = new Syrofen.StormSewer.Components.PondMaker.PondMakerEstimatedStorageUserControl();
            this.m_PondMakerPondDimensionsUserControl = new Syrofen.StormSewer.Components.PondMaker.PondMakerPondDimensionsUserControl();
            this.m_pondMakerOutletStructureUserControl = new Syrofen.StormSewer.Components.PondMaker.PondMakerOutletStructureUserControl();
            this.m_WorksheetUserControl = new Syrofen.StormSewer.Components.PondMaker.PondMakerWorksheetElementUserControl();
            this.m_WelcomeUserControl = new Syrofen.StormSewer.Components.TextboxMessageUserControl();
            this.m_pondMakerCompletedUserControl = new Syrofen.StormSewer.Components.PondMaker.PondMakerCompletedUserControl();
            this.m_splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.m_WorksheetSummaryTabControl.SuspendLayout();
            this.m_WorksheetSummaryOptions.SuspendLayout();
            this.m_groupBoxRoutingOptions.SuspendLayout();
            this.m_WorksheetDesignFlowToleranceGroupbox.SuspendLayout();
            this.m_WorksheetSummaryDesign.SuspendLayout();
            this.m_WorksheetSummaryRouting.SuspendLayout();
            this.m_WorksheetSummaryGroupbox.SuspendLayout();
            this.m_splitContainerTop.Panel1.SuspendLayout();
            this.m_splitContainerTop.Panel2.SuspendLayout();
            this.m_splitContainerTop.SuspendLayout();
            this.m_toolStripWorksheets.SuspendLayout();
            this.m_panelComputeStep.SuspendLayout();
            this.m_splitContainerMain.Panel1.SuspendLayout();
            this.m_splitContainerMain.Panel2.SuspendLayout();
            this.m_splitContainerMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_WorksheetSummaryTabControl
            // 
            resources.ApplyResources(this.m_WorksheetSummaryTabControl, "m_WorksheetSummaryTabControl");
            this.m_WorksheetSummaryTabControl.Controls.Add(this.m_WorksheetSummaryOptions);
            this.m_WorksheetSummaryTabControl.Controls.Add(this.m_WorksheetSummaryDesign);
            this.m_WorksheetSummaryTabControl.Controls.Add(this.m_WorksheetSummaryRouting);
            this.m_WorksheetSummaryTabControl.Name = "m_WorksheetSummaryTabControl";
            this.m_WorksheetSummaryTabControl.SelectedIndex = 0;
            this.m_WorksheetSummaryTabControl.SelectedIndexChanged += new System.EventHandler(this.m_WorksheetSummaryTabControl_SelectedIndexChanged);
            this.helpProviderSyrofenForm.SetShowHelp(this.m_WorksheetSummaryTabControl, ((bool)(resources.GetObject("m_WorksheetSummaryTabControl.ShowHelp"))));
            // 
            // m_WorksheetSummaryOptions
            // 
            resources.ApplyResources(this.m_WorksheetSummaryOptions, "m_WorksheetSummaryOptions");
            this.m_WorksheetSummaryOptions.BackColor = System.Drawing.SystemColors.Control;
            this.m_WorksheetSummaryOptions.Controls.Add(this.m_fdcWorksheetOptionsRequiredFreeboard);
            this.m_WorksheetSummaryOptions.Controls.Add(this.m_groupBoxRoutingOptions);
            this.m_WorksheetSummaryOptions.Controls.Add(this.m_WorksheetDesignFlowToleranceGroupbox);
            this.m_WorksheetSummaryOptions.Controls.Add(this.m_fdcWorksheetOptionsToleranceDisplay);
            this.m_WorksheetSummaryOptions.Name = "m_WorksheetSummaryOptions";
            this.helpProviderSyrofenForm.SetShowHelp(this.m_WorksheetSummaryOptions, ((bool)(resources.GetObject("m_WorksheetSummaryOptions.ShowHelp"))));
            // 
            // m_fdcWorksheetOptionsRequiredFreeboard
            // 
            this.m_fdcWorksheetOptionsRequiredFreeboard.FieldDefinition = null;
            this.m_fdcWorksheetOptionsRequiredFreeboard.FieldDefinitionName = null;
            this.m_fdcWorksheetOptionsRequiredFreeboard.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.m_fdcWorksheetOptionsRequiredFreeboard, "m_fdcWorksheetOptionsRequiredFreeboard");
            this.m_fdcWorksheetOptionsRequiredFreeboard.Name = "m_fdcWorksheetOptionsRequiredFreeboard";
            this.m_fdcWorksheetOptionsRequiredFreeboard.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.m_fdcWorksheetOptionsRequiredFreeboard, ((bool)(resources.GetObject("m_fdcWorksheetOptionsRequiredFreeboard.ShowHelp"))));
            // 
            // m_groupBoxRoutingOptions
            // 
            this.m_groupBoxRoutingOptions.Controls.Add(this.m_fdcWorksheetOptionsRoutingVolumeAboveTarget);
            this.m_groupBoxRoutingOptions.Controls.Add(this.m_fdcWorksheetOptionsRoutingVolumeBelowTarget);
            this.m_groupBoxRoutingOptions.Controls.Add(this.m_fdcWorksheetOptionsRoutingFlowAboveTarget);
            this.m_groupBoxRoutingOptions.Controls.Add(this.m_fdcWorksheetOptionsRoutingFlowBelowTarget);
            resources.ApplyResources(this.m_groupBoxRoutingOptions, "m_groupBoxRoutingOptions");
            this.m_groupBoxRoutingOptions.Name = "m_groupBoxRoutingOptions";
            this.helpProviderSyrofenForm.SetShowHelp(this.m_groupBoxRoutingOptions, ((bool)(resources.GetObject("m_groupBoxRoutingOptions.ShowHelp"))));
            this.m_groupBoxRoutingOptions.TabStop = false;
            // 
            // m_fdcWorksheetOptionsRoutingVolumeAboveTarget
            // 
            this.m_fdcWorksheetOptionsRoutingVolumeAboveTarget.FieldDefinition = null;
            this.m_fdcWorksheetOptionsRoutingVolumeAboveTarget.FieldDefinitionName = null;
            this.m_fdcWorksheetOptionsRoutingVolumeAboveTarget.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.m_fdcWorksheetOptionsRoutingVolumeAboveTarget, "m_fdcWorksheetOptionsRoutingVolumeAboveTarget");
            this.m_fdcWorksheetOptionsRoutingVolumeAboveTarget.Name = "m_fdcWorksheetOptionsRoutingVolumeAboveTarget";
            this.m_fdcWorksheetOptionsRoutingVolumeAboveTarget.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.m_fdcWorksheetOptionsRoutingVolumeAboveTarget, ((bool)(resources.GetObject("m_fdcWorksheetOptionsRoutingVolumeAboveTarget.ShowHelp"))));
            // 
            // m_fdcWorksheetOptionsRoutingVolumeBelowTarget
            // 
            this.m_fdcWorksheetOptionsRoutingVolumeBelowTarget.FieldDefinition = null;
            this.m_fdcWorksheetOptionsRoutingVolumeBelowTarget.FieldDefinitionName = null;
            this.m_fdcWorksheetOptionsRoutingVolumeBelowTarget.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.m_fdcWorksheetOptionsRoutingVolumeBelowTarget, "m_fdcWorksheetOptionsRoutingVolumeBelowTarget");
            this.m_fdcWorksheetOptionsRoutingVolumeBelowTarget.Name = "m_fdcWorksheetOptionsRoutingVolumeBelowTarget";
            this.m_fdcWorksheetOptionsRoutingVolumeBelowTarget.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.m_fdcWorksheetOptionsRoutingVolumeBelowTarget, ((bool)(resources.GetObject("m_fdcWorksheetOptionsRoutingVolumeBelowTarget.ShowHelp"))));
            // 
            // m_fdcWorksheetOptionsRoutingFlowAboveTarget
            // 
            this.m_fdcWorksheetOptionsRoutingFlowAboveTarget.FieldDefinition = null;
            this.m_fdcWorksheetOptionsRoutingFlowAboveTarget.FieldDefinitionName = null;
            this.m_fdcWorksheetOptionsRoutingFlowAboveTarget.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.m_fdcWorksheetOptionsRoutingFlowAboveTarget, "m_fdcWorksheetOptionsRoutingFlowAboveTarget");
            this.m_fdcWorksheetOptionsRoutingFlowAboveTarget.Name = "m_fdcWorksheetOptionsRoutingFlowAboveTarget";
            this.m_fdcWorksheetOptionsRoutingFlowAboveTarget.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.m_fdcWorksheetOptionsRoutingFlowAboveTarget, ((bool)(resources.GetObject("m_fdcWorksheetOptionsRoutingFlowAboveTarget.ShowHelp"))));
            // 
            // m_fdcWorksheetOptionsRoutingFlowBelowTarget
            // 
            this.m_fdcWorksheetOptionsRoutingFlowBelowTarget.FieldDefinition = null;
            this.m_fdcWorksheetOptionsRoutingFlowBelowTarget.FieldDefinitionName = null;
            this.m_fdcWorksheetOptionsRoutingFlowBelowTarget.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.m_fdcWorksheetOptionsRoutingFlowBelowTarget, "m_fdcWorksheetOptionsRoutingFlowBelowTarget");
            this.m_fdcWorksheetOptionsRoutingFlowBelowTarget.Name = "m_fdcWorksheetOptionsRoutingFlowBelowTarget";
            this.m_fdcWorksheetOptionsRoutingFlowBelowTarget.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.m_fdcWorksheetOptionsRoutingFlowBelowTarget, ((bool)(resources.GetObject("m_fdcWorksheetOptionsRoutingFlowBelowTarget.ShowHelp"))));
            // 
            // m_WorksheetDesignFlowToleranceGroupbox
            // 
            this.m_WorksheetDesignFlowToleranceGroupbox.Controls.Add(this.m_fdcWorksheetOptionsDesignFlowAboveTarget);
            this.m_WorksheetDesignFlowToleranceGroupbox.Controls.Add(this.m_fdcWorksheetOptionsDesignFlowBelowTarget);
            resources.ApplyResources(this.m_WorksheetDesignFlowToleranceGroupbox, "m_WorksheetDesignFlowToleranceGroupbox");
            this.m_WorksheetDesignFlowToleranceGroupbox.Name = "m_WorksheetDesignFlowToleranceGroupbox";
            this.helpProviderSyrofenForm.SetShowHelp(this.m_WorksheetDesignFlowToleranceGroupbox, ((bool)(resources.GetObject("m_WorksheetDesignFlowToleranceGroupbox.ShowHelp"))));
            this.m_WorksheetDesignFlowToleranceGroupbox.TabStop = false;
            // 
            // m_fdcWorksheetOptionsDesignFlowAboveTarget
            // 
            this.m_fdcWorksheetOptionsDesignFlowAboveTarget.FieldDefinition = null;
            this.m_fdcWorksheetOptionsDesignFlowAboveTarget.FieldDefinitionName = null;
            this.m_fdcWorksheetOptionsDesignFlowAboveTarget.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.m_fdcWorksheetOptionsDesignFlowAboveTarget, "m_fdcWorksheetOptionsDesignFlowAboveTarget");
            this.m_fdcWorksheetOptionsDesignFlowAboveTarget.Name = "m_fdcWorksheetOptionsDesignFlowAboveTarget";
            this.m_fdcWorksheetOptionsDesignFlowAboveTarget.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.m_fdcWorksheetOptionsDesignFlowAboveTarget, ((bool)(resources.GetObject("m_fdcWorksheetOptionsDesignFlowAboveTarget.ShowHelp"))));
            // 
            // m_fdcWorksheetOptionsDesignFlowBelowTarget
            // 
            this.m_fdcWorksheetOptionsDesignFlowBelowTarget.FieldDefinition = null;
            this.m_fdcWorksheetOptionsDesignFlowBelowTarget.FieldDefinitionName = null;
            this.m_fdcWorksheetOptionsDesignFlowBelowTarget.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.m_fdcWorksheetOptionsDesignFlowBelowTarget, "m_fdcWorksheetOptionsDesignFlowBelowTarget");
            this.m_fdcWorksheetOptionsDesignFlowBelowTarget.Name = "m_fdcWorksheetOptionsDesignFlowBelowTarget";
            this.m_fdcWorksheetOptionsDesignFlowBelowTarget.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.m_fdcWorksheetOptionsDesignFlowBelowTarget, ((bool)(resources.GetObject("m_fdcWorksheetOptionsDesignFlowBelowTarget.ShowHelp"))));
            // 
            // m_fdcWorksheetOptionsToleranceDisplay
            // 
            this.m_fdcWorksheetOptionsToleranceDisplay.ControlWidthPercent = 66;
            this.m_fdcWorksheetOptionsToleranceDisplay.FieldDefinition = null;
            this.m_fdcWorksheetOptionsToleranceDisplay.FieldDefinitionName = null;
            this.m_fdcWorksheetOptionsToleranceDisplay.InputBackColor = System.Drawing.Color.Empty;
            this.m_fdcWorksheetOptionsToleranceDisplay.LabelWidthPercent = 34;
            resources.ApplyResources(this.m_fdcWorksheetOptionsToleranceDisplay, "m_fdcWorksheetOptionsToleranceDisplay");
            this.m_fdcWorksheetOptionsToleranceDisplay.ManualSizing = true;
            this.m_fdcWorksheetOptionsToleranceDisplay.Name = "m_fdcWorksheetOptionsToleranceDisplay";
            this.m_fdcWorksheetOptionsToleranceDisplay.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.m_fdcWorksheetOptionsToleranceDisplay, ((bool)(resources.GetObject("m_fdcWorksheetOptionsToleranceDisplay.ShowHelp"))));
            this.m_fdcWorksheetOptionsToleranceDisplay.UnitWidth = 0;
            this.m_fdcWorksheetOptionsToleranceDisplay.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.m_fdcWorksheetOptionsToleranceDisplay_ComboSelectionCommitted);
            // 
            // m_WorksheetSummaryDesign
            // 
            this.m_WorksheetSummaryDesign.Controls.Add(this.m_DesignTrialNotesFDC);
            this.m_WorksheetSummaryDesign.Controls.Add(this.m_WorksheetSummaryDesignGrid);
            resources.ApplyResources(this.m_WorksheetSummaryDesign, "m_WorksheetSummaryDesign");
            this.m_WorksheetSummaryDesign.Name = "m_WorksheetSummaryDesign";
            this.helpProviderSyrofenForm.SetShowHelp(this.m_WorksheetSummaryDesign, ((bool)(resources.GetObject("m_WorksheetSummaryDesign.ShowHelp"))));
            this.m_WorksheetSummaryDesign.UseVisualStyleBackColor = true;
            // 
            // m_DesignTrialNotesFDC
            // 
            resources.ApplyResources(this.m_DesignTrialNotesFDC, "m_DesignTrialNotesFDC");
            this.m_DesignTrialNotesFDC.FieldDefinition = null;
            this.m_DesignTrialNotesFDC.Name = "m_DesignTrialNotesFDC";
            this.helpProviderSyrofenForm.SetShowHelp(this.m_DesignTrialNotesFDC, ((bool)(resources.GetObject("m_DesignTrialNotesFDC.ShowHelp"))));
            // 
            // m_WorksheetSummaryDesignGrid
            // 
            this.m_WorksheetSummaryDesignGrid.CollectionDomainFieldDefinition = null;
            resources.ApplyResources(this.m_WorksheetSummaryDesignGrid, "m_WorksheetSummaryDesignGrid");
            this.m_WorksheetSummaryDesignGrid.Name = "m_WorksheetSummaryDesignGrid";
            this.m_WorksheetSummaryDesignGrid.NoCollectionDisplayText = "<No Collection>";
            this.helpProviderSyrofenForm.SetShowHelp(this.m_WorksheetSummaryDesignGrid, ((bool)(resources.GetObject("m_WorksheetSummaryDesignGrid.ShowHelp"))));
            this.m_WorksheetSummaryDesignGrid.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.m_WorksheetSummaryDesignGrid_ItemsChanged);
            // 
            // m_WorksheetSummaryRouting
            // 
            this.m_WorksheetSummaryRouting.Controls.Add(this.m_RoutingTrialNotesFDC);
            this.m_WorksheetSummaryRouting.Controls.Add(this.m_WorksheetSummaryRoutingGrid);
            resources.ApplyResources(this.m_WorksheetSummaryRouting, "m_WorksheetSummaryRouting");
            this.m_WorksheetSummaryRouting.Name = "m_WorksheetSummaryRouting";
            this.helpProviderSyrofenForm.SetShowHelp(this.m_WorksheetSummaryRouting, ((bool)(resources.GetObject("m_WorksheetSummaryRouting.ShowHelp"))));
            this.m_WorksheetSummaryRouting.UseVisualStyleBackColor = true;
            // 
            // m_RoutingTrialNotesFDC
            // 
            resources.ApplyResources(this.m_RoutingTrialNotesFDC, "m_RoutingTrialNotesFDC");
            this.m_RoutingTrialNotesFDC.FieldDefinition = null;
            this.m_RoutingTrialNotesFDC.Name = "m_RoutingTrialNotesFDC";
            this.helpProviderSyrofenForm.SetShowHelp(this.m_RoutingTrialNotesFDC, ((bool)(resources.GetObject("m_RoutingTrialNotesFDC.ShowHelp"))));
            // 
            // m_WorksheetSummaryRoutingGrid
            // 
            this.m_WorksheetSummaryRoutingGrid.CollectionDomainFieldDefinition = null;
            resources.ApplyResources(this.m_WorksheetSummaryRoutingGrid, "m_WorksheetSummaryRoutingGrid");
            this.m_WorksheetSummaryRoutingGrid.Name = "m_WorksheetSummaryRoutingGrid";
            this.m_WorksheetSummaryRoutingGrid.NoCollectionDisplayText = "<No Collection>";
            this.helpProviderSyrofenForm.SetShowHelp(this.m_WorksheetSummaryRoutingGrid, ((bool)(resources.GetObject("m_WorksheetSummaryRoutingGrid.ShowHelp"))));
            // 
            // m_WorksheetSummaryGroupbox
            // 
            resources.ApplyResources(this.m_WorksheetSummaryGroupbox, "m_WorksheetSummaryGroupbox");
            this.m_WorksheetSummaryGroupbox.Controls.Add(this.m_WorksheetSummaryTabControl);
            this.m_WorksheetSummaryGroupbox.Name = "m_WorksheetSummaryGroupbox";
            this.helpProviderSyrofenForm.SetShowHelp(this.m_WorksheetSummaryGroupbox, ((bool)(resources.GetObject("m_WorksheetSummaryGroupbox.ShowHelp"))));
            this.m_WorksheetSummaryGroupbox.TabStop = false;
            // 
            // m_splitContainerTop
            // 
            this.m_splitContainerTop.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.m_splitContainerTop, "m_splitContainerTop");
            this.m_splitContainerTop.Name = "m_splitContainerTop";
            // 
            // m_splitContainerTop.Panel1
            // 
            this.m_splitContainerTop.Panel1.Controls.Add(this.m_treeViewControl);
            this.m_splitContainerTop.Panel1.Controls.Add(this.m_toolStripWorksheets);
            this.helpProviderSyrofenForm.SetShowHelp(this.m_splitContainerTop.Panel1, ((bool)(resources.GetObject("m_splitContainerTop.Panel1.ShowHelp"))));
            // 
            // m_splitContainerTop.Panel2
            // 
            this.m_splitContainerTop.Panel2.Controls.Add(this.m_panelComputeStep);
            this.m_splitContainerTop.Panel2.Controls.Add(this.m_PondMakerScenarioSetupUserControl);
            this.m_splitContainerTop.Panel2.Controls.Add(this.m_PondMakerEstimatedStorageUserControl);
            this.m_splitContainerTop.Panel2.Controls.Add(this.m_PondMakerPondDimensionsUserControl);
            this.m_splitContainerTop.Panel2.Controls.Add(this.m_pondMakerOutletStructureUserControl);
            this.m_splitContainerTop.Panel2.Controls.Add(this.m_WorksheetUserControl);
            this.m_splitContainerTop.Panel2.Controls.Add(this.m_WelcomeUserControl);
            this.m_splitContainerTop.Panel2.Controls.Add(this.m_pondMakerCompletedUserControl);
            this.helpProviderSyrofenForm.SetShowHelp(this.m_splitContainerTop.Panel2, ((bool)(resources.GetObject("m_splitContainerTop.Panel2.ShowHelp"))));
            this.helpProviderSyrofenForm.SetShowHelp(this.m_splitContainerTop, ((bool)(resources.GetObject("m_splitContainerTop.ShowHelp"))));
            // 
            // m_treeViewControl
            // 
            this.m_treeViewControl.BackColor = System.Drawing.SystemColors.Window;
            this.m_treeViewControl.CustomDrageEffects = System.Windows.Forms.DragDropEffects.Move;
            resources.ApplyResources(this.m_treeViewControl, "m_treeViewControl");
            this.m_treeViewControl.EditAfterAdd = true;
            this.m_treeViewControl.Name = "m_treeViewControl";
            this.m_treeViewControl.ReflectChildOrder = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.m_treeViewControl, ((bool)(resources.GetObject("m_treeViewControl.ShowHelp"))));
            this.m_treeViewControl.TreeModel = null;
            this.m_treeViewControl.TreeViewImageList = null;
            this.m_treeViewControl.ConfirmDeleteRequested += new System.ComponentModel.CancelEventHandler(this.m_treeViewControl_ConfirmDeleteRequested);
            this.m_treeViewControl.TreeNodeSelectionChanged += new Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventHandler(this.m_treeViewControl_TreeNodeSelectionChanged);
            // 
            // m_toolStripWorksheets
            // 
            this.m_toolStripWorksheets.BackColor = System.Drawing.Color.Transparent;
            this.m_toolStripWorksheets.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_toolStripWorksheets.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_toolStripButtonNew,
            this.m_toolStripButtonDuplicate,
            this.m_toolStripButtonDelete,
            this.m_toolStripButtonRename,
            this.toolStripSeparator2,
            this.m_toolStripButtonHelp});
            resources.ApplyResources(this.m_toolStripWorksheets, "m_toolStripWorksheets");
            this.m_toolStripWorksheets.Name = "m_toolStripWorksheets";
            this.m_toolStripWorksheets.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.helpProviderSyrofenForm.SetShowHelp(this.m_toolStripWorksheets, ((bool)(resources.GetObject("m_toolStripWorksheets.ShowHelp"))));
            this.m_toolStripWorksheets.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.m_toolStripWorksheets_ItemClicked);
            // 
            // m_toolStripButtonNew
            // 
            this.m_toolStripButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.m_toolStripButtonNew, "m_toolStripButtonNew");
            this.m_toolStripButtonNew.Name = "m_toolStripButtonNew";
            this.m_toolStripButtonNew.Tag = "New";
            // 
            // m_toolStripButtonDuplicate
            // 
            this.m_toolStripButtonDuplicate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.m_toolStripButtonDuplicate, "m_toolStripButtonDuplicate");
            this.m_toolStripButtonDuplicate.Name = "m_toolStripButtonDuplicate";
            this.m_toolStripButtonDuplicate.Tag = "Duplicate";
            // 
            // m_toolStripButtonDelete
            // 
            this.m_toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.m_toolStripButtonDelete, "m_toolStripButtonDelete");
            this.m_toolStripButtonDelete.Name = "m_toolStripButtonDelete";
            this.m_toolStripButtonDelete.Tag = "Delete";
            // 
            // m_toolStripButtonRename
            // 
            this.m_toolStripButtonRename.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.m_toolStripButtonRename, "m_toolStripButtonRename");
            this.m_toolStripButtonRename.Name = "m_toolStripButtonRename";
            this.m_toolStripButtonRename.Tag = "Rename";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // m_toolStripButtonHelp
            // 
            this.m_toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.m_toolStripButtonHelp, "m_toolStripButtonHelp");
            this.m_toolStripButtonHelp.Name = "m_toolStripButtonHelp";
            this.m_toolStripButtonHelp.Tag = "Help";
            // 
            // m_panelComputeStep
            // 
            resources.ApplyResources(this.m_panelComputeStep, "m_panelComputeStep");
            this.m_panelComputeStep.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_panelComputeStep.Controls.Add(this.m_checkBoxAlwaysRecomputeOutletStructure);
            this.m_panelComputeStep.Controls.Add(this.m_buttonComputeStep);
            this.m_panelComputeStep.Name = "m_panelComputeStep";
            this.helpProviderSyrofenForm.SetShowHelp(this.m_panelComputeStep, ((bool)(resources.GetObject("m_panelComputeStep.ShowHelp"))));
            // 
            // m_checkBoxAlwaysRecomputeOutletStructure
            // 
            resources.ApplyResources(this.m_checkBoxAlwaysRecomputeOutletStructure, "m_checkBoxAlwaysRecomputeOutletStructure");
            this.m_checkBoxAlwaysRecomputeOutletStructure.Checked = true;
            this.m_checkBoxAlwaysRecomputeOutletStructure.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_checkBoxAlwaysRecomputeOutletStructure.Name = "m_checkBoxAlwaysRecomputeOutletStructure";
            this.helpProviderSyrofenForm.SetShowHelp(this.m_checkBoxAlwaysRecomputeOutletStructure, ((bool)(resources.GetObject("m_checkBoxAlwaysRecomputeOutletStructure.ShowHelp"))));
            this.m_checkBoxAlwaysRecomputeOutletStructure.UseVisualStyleBackColor = true;
            // 
            // m_buttonComputeStep
            // 
            resources.ApplyResources(this.m_buttonComputeStep, "m_buttonComputeStep");
            this.m_buttonComputeStep.Name = "m_buttonComputeStep";
            this.helpProviderSyrofenForm.SetShowHelp(this.m_buttonComputeStep, ((bool)(resources.GetObject("m_buttonComputeStep.ShowHelp"))));
            this.m_buttonComputeStep.UseVisualStyleBackColor = true;
            this.m_buttonComputeStep.Click += new System.EventHandler(this.m_buttonComputeStep_Click);
            // 
            // m_PondMakerScenarioSetupUserControl
            // 
            resources.ApplyResources(this.m_PondMakerScenarioSetupUserControl, "m_PondMakerScenarioSetupUserControl");
            this.m_PondMakerScenarioSetupUserControl.SyrofenContainerControlModel = null;
            this.m_PondMakerScenarioSetupUserControl.Name = "m_PondMakerScenarioSetupUserControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.m_PondMakerScenarioSetupUserControl, ((bool)(resources.GetObject("m_PondMakerScenarioSetupUserControl.ShowHelp"))));
            this.m_PondMakerScenarioSetupUserControl.ScenarioSetupChanged += new System.EventHandler(this.m_PondMakerScenarioSetupUserControl_ScenarioSetupChanged);
            // 
            // m_PondMakerEstimatedStorageUserControl
            // 
            resources.ApplyResources(this.m_PondMakerEstimatedStorageUserControl, "m_PondMakerEstimatedStorageUserControl");
            this.m_PondMakerEstimatedStorageUserControl.SyrofenContainerControlModel = null;
            this.m_PondMakerEstimatedStorageUserControl.Name = "m_PondMakerEstimatedStorageUserControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.m_PondMakerEstimatedStorageUserControl, ((bool)(resources.GetObject("m_PondMakerEstimatedStorageUserControl.ShowHelp"))));
            // 
            // m_PondMakerPondDimensionsUserControl
            // 
            resources.ApplyResources(this.m_PondMakerPondDimensionsUserControl, "m_PondMakerPondDimensionsUserControl");
            this.m_PondMakerPondDimensionsUserControl.SyrofenContainerControlModel = null;
            this.m_PondMakerPondDimensionsUserControl.Name = "m_PondMakerPondDimensionsUserControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.m_PondMakerPondDimensionsUserControl, ((bool)(resources.GetObject("m_PondMakerPondDimensionsUserControl.ShowHelp"))));
            // 
            // m_pondMakerOutletStructureUserControl
            // 
            resources.ApplyResources(this.m_pondMakerOutletStructureUserControl, "m_pondMakerOutletStructureUserControl");
            this.m_pondMakerOutletStructureUserControl.SyrofenContainerControlModel = null;
            this.m_pondMakerOutletStructureUserControl.Name = "m_pondMakerOutletStructureUserControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.m_pondMakerOutletStructureUserControl, ((bool)(resources.GetObject("m_pondMakerOutletStructureUserControl.ShowHelp"))));
            // 
            // m_WorksheetUserControl
            // 
            resources.ApplyResources(this.m_WorksheetUserControl, "m_WorksheetUserControl");
            this.m_WorksheetUserControl.SyrofenContainerControlModel = null;
            this.m_WorksheetUserControl.Name = "m_WorksheetUserControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.m_WorksheetUserControl, ((bool)(resources.GetObject("m_WorksheetUserControl.ShowHelp"))));
            // 
            // m_WelcomeUserControl
            // 
            resources.ApplyResources(this.m_WelcomeUserControl, "m_WelcomeUserControl");
            this.m_WelcomeUserControl.SyrofenContainerControlModel = null;
            this.m_WelcomeUserControl.Name = "m_WelcomeUserControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.m_WelcomeUserControl, ((bool)(resources.GetObject("m_WelcomeUserControl.ShowHelp"))));
            // 
            // m_pondMakerCompletedUserControl
            // 
            resources.ApplyResources(this.m_pondMakerCompletedUserControl, "m_pondMakerCompletedUserControl");
            this.m_pondMakerCompletedUserControl.SyrofenContainerControlModel = null;
            this.m_pondMakerCompletedUserControl.Name = "m_pondMakerCompletedUserControl";
            this.m_pondMakerCompletedUserControl.OutletStructureAdditionalSeriesData = null;
            this.m_pondMakerCompletedUserControl.OutletStructureDesignData = null;
            this.m_pondMakerCompletedUserControl.PondMakerDesignWorksheet = null;
            this.m_pondMakerCompletedUserControl.PondMakerRoutingWorksheet = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.m_pondMakerCompletedUserControl, ((bool)(resources.GetObject("m_pondMakerCompletedUserControl.ShowHelp"))));
            // 
            // m_splitContainerMain
            // 
            resources.ApplyResources(this.m_splitContainerMain, "m_splitContainerMain");
            this.m_splitContainerMain.Name = "m_splitContainerMain";
            // 
            // m_splitContainerMain.Panel1
            // 
            this.m_splitContainerMain.Panel1.Controls.Add(this.m_splitContainerTop);
            this.helpProviderSyrofenForm.SetShowHelp(this.m_splitContainerMain.Panel1, ((bool)(resources.GetObject("m_splitContainerMain.Panel1.ShowHelp"))));
            // 
            // m_splitContainerMain.Panel2
            // 
            this.m_splitContainerMain.Panel2.Controls.Add(this.m_WorksheetSummaryGroupbox);
            this.helpProviderSyrofenForm.SetShowHelp(this.m_splitContainerMain.Panel2, ((bool)(resources.GetObject("m_splitContainerMain.Panel2.ShowHelp"))));
            this.helpProviderSyrofenForm.SetShowHelp(this.m_splitContainerMain, ((bool)(resources.GetObject("m_splitContainerMain.ShowHelp"))));
            // 
            // PondMakerWorksheetForm
            // 
            this.AcceptButton = this.m_buttonComputeStep;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_splitContainerMain);
            this.MinimizeBox = false;
            this.Name = "PondMakerWorksheetForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.Load += new System.EventHandler(this.PondMakerWorksheetForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.PondMakerWorksheetForm_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PondMakerWorksheetForm_FormClosing);
            this.m_WorksheetSummaryTabControl.ResumeLayout(false);
            this.m_WorksheetSummaryOptions.ResumeLayout(false);
            this.m_groupBoxRoutingOptions.ResumeLayout(false);
            this.m_WorksheetDesignFlowToleranceGroupbox.ResumeLayout(false);
            this.m_WorksheetSummaryDesign.ResumeLayout(false);
            this.m_WorksheetSummaryRouting.ResumeLayout(false);
            this.m_WorksheetSummaryGroupbox.ResumeLayout(false);
            this.m_splitContainerTop.Panel1.ResumeLayout(false);
            this.m_splitContainerTop.Panel1.PerformLayout();
            this.m_splitContainerTop.Panel2.ResumeLayout(false);
            this.m_splitContainerTop.ResumeLayout(false);
            this.m_toolStripWorksheets.ResumeLayout(false);
            this.m_toolStripWorksheets.PerformLayout();
            this.m_panelComputeStep.ResumeLayout(false);
            this.m_panelComputeStep.PerformLayout();
            this.m_splitContainerMain.Panel1.ResumeLayout(false);
            this.m_splitContainerMain.Panel2.ResumeLayout(false);
            this.m_splitContainerMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Only the options page carries the tolerance and freeboard field controls, so their bound
        /// values are refreshed only when that page becomes the selected one.
        /// </summary>
        private void m_WorksheetSummaryTabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_WorksheetSummaryTabControl.SelectedIndex == OPTIONS_TAB_INDEX)
            {
                RefreshBoundControls(sender, e);
            }
        }

        /// <summary>
        /// The tree control's standard delete prompt decides the outcome. Its boolean becomes
        /// Cancel, so a true result stops the delete.
        /// </summary>
        private void m_treeViewControl_ConfirmDeleteRequested(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = m_treeViewControl.StandardStoredConfirmationDeletePromptHandler();
        }

        /// <summary>
        /// Subscribed when the completed step control is first loaded in ShowUserControlForStep,
        /// and removed in DisposeEvents.
        /// </summary>
        private void m_pondMakerCompletedUserControl_RequestExportToScenarios()
        {
            ExportToDesignScenarios();
        }
        #endregion

        #region Overrides and Events

        /// <summary>
        /// Locks the application.
        /// </summary>
        public void LockApplication()
        {
            // Called on load, after steps 1 and 5, after an outlet structure recompute and when a
            // selection ends. The modal-started notice is re-sent several times, while
            // UnlockApplication runs only once, on FormClosed.
            PondMakerWorksheetFormModel.AppModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ModalOperationStarted);
        }

        /// <summary>
        /// Unlocks the application.
        /// </summary>
        public void UnlockApplication()
        {
            // Paired with the lock taken in PondMakerWorksheetForm_Load. Only FormClosed calls it.
            PondMakerWorksheetFormModel.AppModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ModalOperationEnded);
        }

        /// <summary>
        /// Owner window of the form
        /// </summary>
        public override object OwnerWindow
        {
            get
            {
                // Taken from the application's user interface. Load, close and the selection
                // handlers pass it to FormLibrary to disable, enable and own this form.
                return PondMakerWorksheetFormModel.AppModel.UserInterface.OwnerWindow;
            }
        }

        /// <summary>
        /// Initialize form text.
        /// </summary>
        protected override void InitializeText()
        {
            // Every caption and tooltip comes from TextManager by key, so renaming a key in the
            // text resources without changing it here leaves that control without its localized
            // text.
            this.Text = TextManager.Current["PondMakerWorksheetForm"];

            m_checkBoxAlwaysRecomputeOutletStructure.Text = TextManager.Current["alwaysRecomputeOuletStructure"];

            m_toolStripButtonDuplicate.ToolTipText = TextManager.Current["tooltipDuplicate"];
            m_toolStripButtonNew.ToolTipText = TextManager.Current["toolTipNew"];
            m_toolStripButtonDelete.ToolTipText = TextManager.Current["toolTipDelete"];
            m_toolStripButtonRename.ToolTipText = TextManager.Current["toolTipRename"];
            m_toolStripButtonHelp.ToolTipText = TextManager.Current["tooltipHelp"];

            m_WorksheetSummaryGroupbox.Text = TextManager.Current["groupWorksheetSummary"];

            m_WorksheetSummaryOptions.Text = TextManager.Current["tabOptions"];
            m_WorksheetSummaryDesign.Text = TextManager.Current["tabDesign"];
            m_WorksheetSummaryRouting.Text = TextManager.Current["tabRouting"];

            m_WorksheetDesignFlowToleranceGroupbox.Text = TextManager.Current["groupDesignOptions"];
            m_groupBoxRoutingOptions.Text = TextManager.Current["groupRoutingOptions"];
        }

        /// <summary>
        /// Initialize visual settings.
        /// </summary>
        protected override void InitializeVisually()
        {
            // If the form is at least as wide or as tall as the screen, it is shrunk to the full
            // screen size. For example, on a 1366x768 screen a 1200x800 form matches on height
            // (768 <= 800) and becomes 1366x768.
            Size screenresulotion = ScreenResolution();
            // fit the window to the screen if the screen is not larger than the form
            if (screenresulotion.Width <= Size.Width || screenresulotion.Height <= Size.Height)
            {
                Size = screenresulotion;
            }

            Icon = (System.Drawing.Icon)GraphicResourceManager.Current["pondmaker"];

            #region Image List
            // A fresh image list is built for the toolbar; the order of these Add calls fixes each
            // icon's index.
            m_toolStripWorksheets.ImageList = new ImageList();
            m_toolStripWorksheets.ImageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["new"]);
            m_toolStripWorksheets.ImageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["delete"]);
            m_toolStripWorksheets.ImageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["rename"]);
            m_toolStripWorksheets.ImageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["duplicate"]);
            m_toolStripWorksheets.ImageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["export"]);
            m_toolStripWorksheets.ImageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["help"]);

            // These indexes must track the Add order above: new 0, delete 1, rename 2, duplicate
            // 3, help 5. Reordering the list without updating them shows the wrong icons.
            m_toolStripButtonNew.ImageIndex = 0;
            m_toolStripButtonDelete.ImageIndex = 1;
            m_toolStripButtonRename.ImageIndex = 2;
            m_toolStripButtonDuplicate.ImageIndex = 3;
            m_toolStripButtonHelp.ImageIndex = 5;
            #endregion

            // Both notes controls are kept hidden here, although RefreshBoundControls still
            // refreshes them.
            m_DesignTrialNotesFDC.Visible = false;
            m_RoutingTrialNotesFDC.Visible = false;

            // The tree image list is set before the base class finishes its visual setup.
            InitializeTreeVisually();
            base.InitializeVisually();
        }

        /// <summary>
        /// Sets up the bindings.
        /// </summary>
        protected override void InitializeBindings()
        {
            // Setup field definitions.
            InitializeHelpEx(this, FormModel.HelpId);
            // Each field control is bound by looking up a named field definition on the worksheet
            // editor model, so these strings must match the names that model exposes.
            m_fdcWorksheetOptionsToleranceDisplay.FieldDefinition = PondMakerWorksheetEditorModel.BindingFieldDefinitionNamed("PondMaker_ToleranceDisplay");
            m_fdcWorksheetOptionsRequiredFreeboard.FieldDefinition = PondMakerWorksheetEditorModel.BindingFieldDefinitionNamed("PondMaker_RequiredFreeboard");
            m_fdcWorksheetOptionsDesignFlowBelowTarget.FieldDefinition = PondMakerWorksheetEditorModel.BindingFieldDefinitionNamed("PondMaker_DesignFlowBelowTargetTolerance");
            m_fdcWorksheetOptionsDesignFlowAboveTarget.FieldDefinition = PondMakerWorksheetEditorModel.BindingFieldDefinitionNamed("PondMaker_DesignFlowAboveTargetTolerance");
            m_fdcWorksheetOptionsRoutingFlowBelowTarget.FieldDefinition = PondMakerWorksheetEditorModel.BindingFieldDefinitionNamed("PondMaker_RoutingFlowBelowTargetTolerance");
            m_fdcWorksheetOptionsRoutingFlowAboveTarget.FieldDefinition = PondMakerWorksheetEditorModel.BindingFieldDefinitionNamed("PondMaker_RoutingFlowAboveTargetTolerance");
            m_fdcWorksheetOptionsRoutingVolumeBelowTarget.FieldDefinition = PondMakerWorksheetEditorModel.BindingFieldDefinitionNamed("PondMaker_RoutingVolumeBelowTargetTolerance");
            m_fdcWorksheetOptionsRoutingVolumeAboveTarget.FieldDefinition = PondMakerWorksheetEditorModel.BindingFieldDefinitionNamed("PondMaker_RoutingVolumeAboveTargetTolerance");

            // The explicit casts require these two definitions to be collection definitions; any
            // other type throws InvalidCastException here.
            m_WorksheetSummaryDesignGrid.CollectionDomainFieldDefinition = (Syrofen.Framework.Adapting.CollectionDomainFieldDefinition)PondMakerWorksheetEditorModel.BindingFieldDefinitionNamed("DesignWorksheet");
            m_WorksheetSummaryRoutingGrid.CollectionDomainFieldDefinition = (Syrofen.Framework.Adapting.CollectionDomainFieldDefinition)PondMakerWorksheetEditorModel.BindingFieldDefinitionNamed("RoutingWorksheet");

            // Initialize tree.
            m_treeViewControl.InitializeTree(PondMakerWorksheetFormModel.PondMakerWorksheetTreeEditorModel);
            // The tree will select a node by default if it is available so see if it has selected the current node and if not
            // then show the splash screen.  This logic might be better placed in the tree initialization code.
            bool bHasSelectedWorksheetNode = 
                (m_treeViewControl.TreeModel as PondMakerWorksheetTreeEditorModel).FindWorksheetNode(PondMakerWorksheetFormModel.InitialPondMakerId);
            // When the initial pond maker id has no worksheet node, no tree selection event will
            // show a step control, so the Welcome control is shown directly.
            if (!bHasSelectedWorksheetNode)
            {
                ShowUserControlForStep(PondMakerTreeNodeModelType.Welcome);
            }
            // Sets the delete, rename and duplicate buttons for whatever node the tree has
            // selected after initialization.
            UpdateToolbarStatus();
        }

        /// <summary>
        /// Subscribe to events.
        /// </summary>
        protected override void InitializeEvents()
        {
            #region PondMakerWorksheetForm_EventSubscriptions

            // Every subscription here has a matching removal in DisposeEvents. A new one needs its
            // removal added there too, or the model keeps a delegate to this form and its handlers
            // can fire after the form is disposed.
            PondMakerWorksheetFormModel.InvokeShowUserNotifications += new EventHandler(ShowUserNotifications);

            PondMakerWorksheetEditorModel.FormatChanged += new Syrofen.Framework.Support.FormatChangeHandler(PondMakerWorksheetEditorModel_FormatChanged);
            PondMakerWorksheetEditorModel.DesignOptionsChanged += new EventHandler(HandleDesignOptionsChanged);
            PondMakerWorksheetEditorModel.RoutingOptionsChanged += new EventHandler(HandleRoutingOptionsChanged);
            PondMakerWorksheetFormModel.SelectionStarted += new EventHandler(SelectionStarted);
            PondMakerWorksheetFormModel.SelectionEnded += new EventHandler(SelectionEnded);
            PondMakerWorksheetFormModel.ForceUpdateGrids += new EventHandler(ForceUpdateGrids);
            PondMakerWorksheetFormModel.RefreshUI += new Syrofen.Framework.Support.CommandDelegate(RefreshUI);

            m_treeViewControl.TreeNodeAdded += new Syrofen.Framework.Adapting.TreeNodeAddedEventHandler(m_treeViewControl_TreeNodeAdded);
            #endregion
        }

        /// <summary>
        /// Unhook events.
        /// </summary>
        protected override void DisposeEvents()
        {
            #region PondMakerWorksheetForm_EventRemovals

            // Removing with a new delegate instance works because delegate equality compares
            // target object and method, not the instance.
            PondMakerWorksheetFormModel.InvokeShowUserNotifications -= new EventHandler(ShowUserNotifications);

            // PondMakerWorksheetEditorModel
            PondMakerWorksheetEditorModel.FormatChanged -= new Syrofen.Framework.Support.FormatChangeHandler(PondMakerWorksheetEditorModel_FormatChanged);
            PondMakerWorksheetEditorModel.DesignOptionsChanged -= new System.EventHandler(HandleDesignOptionsChanged);
            PondMakerWorksheetEditorModel.RoutingOptionsChanged -= new System.EventHandler(HandleRoutingOptionsChanged);

            PondMakerWorksheetFormModel.SelectionStarted -= new System.EventHandler(SelectionStarted);
            PondMakerWorksheetFormModel.SelectionEnded -= new System.EventHandler(SelectionEnded);
            PondMakerWorksheetFormModel.ForceUpdateGrids -= new System.EventHandler(ForceUpdateGrids);
            PondMakerWorksheetFormModel.RefreshUI -= new Syrofen.Framework.Support.CommandDelegate(RefreshUI);

            m_treeViewControl.TreeNodeAdded -= new Syrofen.Framework.Adapting.TreeNodeAddedEventHandler(m_treeViewControl_TreeNodeAdded);

            // These two handlers are attached only when their user controls are first loaded, so
            // they are removed only if IsLoaded shows that the attach happened.
            if (m_WorksheetUserControl.IsLoaded)
            {
                PondMakerWorksheetEditorModel.ItemsChanged -= new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.PondMakerWorksheetEditorModel_ItemsChanged);
            }

            if (m_pondMakerCompletedUserControl.IsLoaded)
            {
                m_pondMakerCompletedUserControl.RequestExportToScenarios -= new Syrofen.Framework.Support.CommandDelegate(this.m_pondMakerCompletedUserControl_RequestExportToScenarios);
            }

            #endregion
        }

        /// <summary>
        /// Refreshes bound controls on the form.
        /// </summary>
        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            //note: Refreshing ToleranceDisplay antagonizes the window, forcing a move to the top instead of behind Project Explorer.
            if (m_fdcWorksheetOptionsToleranceDisplay.Visible)
            {
                m_fdcWorksheetOptionsToleranceDisplay.RefreshControls();
            }

            // Unlike the tolerance display, the remaining option fields and both notes controls
            // are refreshed unconditionally, including the hidden notes controls.
            m_fdcWorksheetOptionsDesignFlowAboveTarget.RefreshControls();
            m_fdcWorksheetOptionsDesignFlowBelowTarget.RefreshControls();

            m_fdcWorksheetOptionsRoutingFlowAboveTarget.RefreshControls();
            m_fdcWorksheetOptionsRoutingFlowBelowTarget.RefreshControls();
            m_fdcWorksheetOptionsRoutingVolumeAboveTarget.RefreshControls();
            m_fdcWorksheetOptionsRoutingVolumeBelowTarget.RefreshControls();

            m_fdcWorksheetOptionsRequiredFreeboard.RefreshControls();

            m_DesignTrialNotesFDC.RefreshControls();
            m_RoutingTrialNotesFDC.RefreshControls();
        }

        /// <summary>
        /// Disables the whole form. Each ComputeStep method pairs this with EnablePondMaker in a
        /// finally block so the form is re-enabled even when the computation throws.
        /// </summary>
        protected void DisablePondMaker()
        {
            Enabled = false;
        }

        /// <summary>
        /// Counterpart of DisablePondMaker, always reached through the finally blocks of the
        /// compute steps.
        /// </summary>
        protected void EnablePondMaker()
        {
            Enabled = true;
        }

        /// <summary>
        /// The base settings are saved first. A failure in the layout save is only traced, so
        /// closing continues.
        /// </summary>
        protected override void SaveSettings()
        {
            base.SaveSettings();

            try
            {
                SaveLayoutSettings();
            }
            catch (Exception ex)
            {
                Syrofen.Support.Library.TraceLibrary.WriteLine(Syrofen.Support.Library.HmTraceLevel.Error, "Error in PondMakerWorksheetForm::SaveLayoutSettings -- " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// The base load runs first. Any exception from LoadSettings is traced and swallowed so the
        /// form still opens with designer layout.
        /// </summary>
        protected override void SyrofenForm_Load(object sender, EventArgs e)
        {
            // Make sure the framework does what is expected, see bug 14723.
            base.SyrofenForm_Load(sender, e);

            try
            {
                LoadSettings();
            }
            catch (Exception ex)
            {
                Syrofen.Support.Library.TraceLibrary.WriteLine(Syrofen.Support.Library.HmTraceLevel.Error, "Error in PondMakerWorksheetForm::LoadSettings -- " + ex.Message.ToString());
            }
        }

        protected override void LoadSettings()
        {
            // Returns when DesignMode is true so that the designer never reads persisted settings
            // through the form model.
            if (DesignMode)
            {
                return;
            }

            base.LoadSettings();
            LoadLayoutSettings();
        }

        private void SaveLayoutSettings()
        {
            // Stores both splitter distances under fixed keys, then lets four of the step controls
            // add their own layout, then persists everything through SaveFormSettings.
            FormModel.FormSettings.AddSplitContainerControl(WORKSHEET_FORM_SPLITTER_MAIN_NAME, m_splitContainerMain.SplitterDistance);
            FormModel.FormSettings.AddSplitContainerControl(WORKSHEET_FORM_SPLITTER_TOP_NAME, m_splitContainerTop.SplitterDistance);

            m_WorksheetUserControl.SaveLayoutSettingsOn(FormModel.FormSettings);
            m_PondMakerEstimatedStorageUserControl.SaveLayoutSettingsOn(FormModel.FormSettings);
            m_PondMakerPondDimensionsUserControl.SaveLayoutSettingsOn(FormModel.FormSettings);
            m_pondMakerOutletStructureUserControl.SaveLayoutSettingsOn(FormModel.FormSettings);

            SaveFormSettings();
        }

        private void LoadLayoutSettings()
        {
            // Stored settings are loaded first so that the splitter lookups below can find values.
            // A null element means nothing was saved, and the designer distance stays.
            LoadFormSettings();

            Syrofen.Framework.Application.SplitContainerControlSettingsElement mainSplitterElement = FormModel.FormSettings.GetSplitContainerControl(WORKSHEET_FORM_SPLITTER_MAIN_NAME);
            if (mainSplitterElement != null)
            {
                m_splitContainerMain.SplitterDistance = mainSplitterElement.SplitterDistance;
            }
            Syrofen.Framework.Application.SplitContainerControlSettingsElement topSplitterElement = FormModel.FormSettings.GetSplitContainerControl(WORKSHEET_FORM_SPLITTER_TOP_NAME);
            if (topSplitterElement != null)
            {
                m_splitContainerTop.SplitterDistance = topSplitterElement.SplitterDistance;
            }
            // Restores layout for the same four controls that SaveLayoutSettings writes.
            m_WorksheetUserControl.LoadLayoutSettings(FormModel.FormSettings);
            m_PondMakerEstimatedStorageUserControl.LoadLayoutSettings(FormModel.FormSettings);
            m_PondMakerPondDimensionsUserControl.LoadLayoutSettings(FormModel.FormSettings);
            m_pondMakerOutletStructureUserControl.LoadLayoutSettings(FormModel.FormSettings);
        }

        #endregion

        #region Private Methods

        private PondMakerWorksheetFormModel PondMakerWorksheetFormModel
        {
            get
            {
                // Assumes the form was constructed with a PondMakerWorksheetFormModel; any other
                // model makes this cast throw InvalidCastException.
                return (PondMakerWorksheetFormModel)FormModel;
            }
        }

        private PondMakerWorksheetEditorModel PondMakerWorksheetEditorModel
        {
            get
            {
                // Every editor-model access in this form goes through the form model, so it
                // follows whichever worksheet the form model currently holds.
                return PondMakerWorksheetFormModel.PondMakerWorksheetEditorModel;
            }
        }

        private void UpdateWorksheetGrids()
        {
            // Refreshes the design grid, then the routing grid, each rereading its collection from
            // the database.
            UpdateDesignWorksheetGrid();
            UpdateRoutingWorksheetGrid();
        }

        private void UpdateDesignWorksheetGrid()
        {
            (m_WorksheetSummaryDesignGrid.CollectionDomainFieldDefinition.EditorModel as PondMakerWorksheetEditorModel).ForceCollectionRefreshFromDatabase();
            // The editor model behind the grid must be a PondMakerWorksheetEditorModel for the
            // reread above to run. After it, the grid rebinds so its rows reflect the reread
            // collection.
            m_WorksheetSummaryDesignGrid.ForceRefreshBindings();
        }

        private void UpdateRoutingWorksheetGrid()
        {
            (m_WorksheetSummaryRoutingGrid.CollectionDomainFieldDefinition.EditorModel as PondMakerWorksheetEditorModel).ForceCollectionRefreshFromDatabase();
            // Same reread-then-rebind sequence as the design grid, applied to the routing summary.
            m_WorksheetSummaryRoutingGrid.ForceRefreshBindings();
        }

        private void UpdateScenarioSetupGrid()
        {
            // Delegates to the scenario setup control, which owns its own grid.
            m_PondMakerScenarioSetupUserControl.UpdateGrid();
        }

        private void RefreshGrids()
        {
            // Used after computations and on ForceUpdateGrids, so both summary grids and the
            // scenario grid are refreshed together.
            UpdateWorksheetGrids();
            UpdateScenarioSetupGrid();
        }

        private void UpdateComputeStepButton(PondMakerTreeNodeModelType newStep)
        {
            // Maps a step to its number for the button text key and panel visibility.
            // Step3_PondDimensions gives 3 and the key "pondMakerComputeStep_3". Worksheet,
            // Welcome, Completed and any other type give -1, and the whole compute panel is
            // hidden. The recompute checkbox is shown only for steps 4 and 5. DoEvents then
            // processes pending window messages, so queued handlers may run before the caller
            // continues.
            int stepIndex = -1;
            switch (newStep)
            {
                case PondMakerTreeNodeModelType.Step1_DesignScenarios:
                    stepIndex = 1;
                    break;
                case PondMakerTreeNodeModelType.Step2_StorageEstimate:
                    stepIndex = 2;
                    break;
                case PondMakerTreeNodeModelType.Step3_PondDimensions:
                    stepIndex = 3;
                    break;
                case PondMakerTreeNodeModelType.Step4_OutletDesign:
                    stepIndex = 4;
                    break;
                case PondMakerTreeNodeModelType.Step5_Routing:
                    stepIndex = 5;
                    break;
                case PondMakerTreeNodeModelType.Worksheet:
                case PondMakerTreeNodeModelType.Welcome:
                case PondMakerTreeNodeModelType.Step6_Completed:
                default:
                    stepIndex = -1;
                    break;
            }

            // Localize.
            m_buttonComputeStep.Text = TextManager.Current["pondMakerComputeStep_", stepIndex.ToString()];

            // Hide the entire pane if there is no computation necessary.
            m_panelComputeStep.Visible = (stepIndex != -1);
            // Only visible for the outlet and routing controls.
            m_checkBoxAlwaysRecomputeOutletStructure.Visible = (newStep == PondMakerTreeNodeModelType.Step4_OutletDesign ||
                newStep == PondMakerTreeNodeModelType.Step5_Routing);

            // Doing event handling here to keep things working.  Ideally, the outlet structure
            // controls are completely autonomous visually as well.  See bug 17406.
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// Keeps the previous visible control, updates the compute panel, then loads the target
        /// control with its model from the form model on first visit only. The target is then made
        /// the visible control, brought to the front, shown and refreshed, and the previous control
        /// is hidden. For CannotBeVisited or an unknown type the method returns early: the compute
        /// panel has already been updated, but the previous control stays visible and current.
        /// </summary>
        private void ShowUserControlForStep(PondMakerTreeNodeModelType newStep)
        {
            Syrofen.Framework.Windows.Forms.Components.SyrofenUserControl oldStepControl = VisibleStepControl;

            // Tell the tree view to update the compute button.
            UpdateComputeStepButton(newStep);

            // Initialize and show the appropriate user controls.
            switch (newStep)
            {
                case PondMakerTreeNodeModelType.Step1_DesignScenarios:
                    {
                        if (!m_PondMakerScenarioSetupUserControl.IsLoaded)
                        {
                            m_PondMakerScenarioSetupUserControl.LoadUserControl(PondMakerWorksheetFormModel.PondMakerScenarioSetupUserControlModel);
                        }
                        VisibleStepControl = m_PondMakerScenarioSetupUserControl;
                    }
                    break;
                case PondMakerTreeNodeModelType.Step2_StorageEstimate:
                    {
                        if (!m_PondMakerEstimatedStorageUserControl.IsLoaded)
                        {
                            m_PondMakerEstimatedStorageUserControl.LoadUserControl(PondMakerWorksheetFormModel.PondMakerEstimatedStorageUserControlModel);
                        }
                        VisibleStepControl = m_PondMakerEstimatedStorageUserControl;
                    } 
                    break;
                case PondMakerTreeNodeModelType.Step3_PondDimensions:
                    {
                        if (!m_PondMakerPondDimensionsUserControl.IsLoaded)
                        {
                            m_PondMakerPondDimensionsUserControl.LoadUserControl(PondMakerWorksheetFormModel.PondMakerPondDimensionsUserControlModel);
                        }
                        VisibleStepControl = m_PondMakerPondDimensionsUserControl;
                    }
                    break;
                case PondMakerTreeNodeModelType.Step4_OutletDesign:
                // Steps 4 and 5 share one outlet structure control. Only the additional graphs
                // assigned to it differ, so they are reassigned on every visit according to
                // newStep.
                case PondMakerTreeNodeModelType.Step5_Routing:
                    {
                        if (!m_pondMakerOutletStructureUserControl.IsLoaded)
                        {
                            m_pondMakerOutletStructureUserControl.LoadUserControl(PondMakerWorksheetFormModel.PondMakerOutletStructureUserControlModel);
                        }
                        PondMakerWorksheetFormModel.AssignAdditionalGraphsToOutletStructure(m_pondMakerOutletStructureUserControl.CompositeOutletStructureUserControl, newStep);
                        VisibleStepControl = m_pondMakerOutletStructureUserControl;
                    }
                    break;
                case PondMakerTreeNodeModelType.Step6_Completed:
                    {
                        if (!m_pondMakerCompletedUserControl.IsLoaded)
                        {
                            m_pondMakerCompletedUserControl.LoadUserControl(PondMakerWorksheetFormModel.PondMakerCompletedUserControlModel);
                            // The export request is subscribed only on first load, so repeat
                            // visits never add a second handler.
                            m_pondMakerCompletedUserControl.RequestExportToScenarios += new Syrofen.Framework.Support.CommandDelegate(this.m_pondMakerCompletedUserControl_RequestExportToScenarios);
                        }

                        // Handle updating the graphs here for now but it should logically be handled
                        // inside the user control model.
                        m_pondMakerCompletedUserControl.OutletStructureDesignData = PondMakerWorksheetFormModel.GetAdditionalGraphDataForOutletStructureGraph(PondMakerTreeNodeModelType.Step4_OutletDesign);
                        // Graph data for both steps is fetched again on each visit, so the
                        // completed view reflects the latest outlet design and routing results.
                        m_pondMakerCompletedUserControl.OutletStructureAdditionalSeriesData = PondMakerWorksheetFormModel.GetAdditionalGraphDataForOutletStructureGraph(PondMakerTreeNodeModelType.Step5_Routing);
                        // The grids' table models are passed on every visit because
                        // ChangeToNewWorksheet clears and rebinds them when the worksheet changes.
                        m_pondMakerCompletedUserControl.PondMakerDesignWorksheet = m_WorksheetSummaryDesignGrid.CollectionTableModel;
                        m_pondMakerCompletedUserControl.PondMakerRoutingWorksheet = m_WorksheetSummaryRoutingGrid.CollectionTableModel;
                        VisibleStepControl = m_pondMakerCompletedUserControl;
                        break;
                    }
                case PondMakerTreeNodeModelType.Worksheet:
                    {
                        if (!m_WorksheetUserControl.IsLoaded)
                        {
                            m_WorksheetUserControl.LoadUserControl(PondMakerWorksheetFormModel.WorksheetUserControlModel);

                            // Handle updating the target graphs here for now but it should logically be handled
                            // inside the user control model.
                            PondMakerWorksheetEditorModel.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.PondMakerWorksheetEditorModel_ItemsChanged);
                        }

                        VisibleStepControl = m_WorksheetUserControl;
                    }
                    break;
                case PondMakerTreeNodeModelType.Welcome:
                    {
                        if (!m_WelcomeUserControl.IsLoaded)
                        {
                            m_WelcomeUserControl.LoadUserControl(PondMakerWorksheetFormModel.WelcomeUserControlModel);
                        }

                        VisibleStepControl = m_WelcomeUserControl;
                    }
                    break;
                case PondMakerTreeNodeModelType.CannotBeVisited:
                default:
                    return;
            }

            // BringToFront comes before showing, so the new control sits above the other controls
            // stacked in the same panel.
            VisibleStepControl.BringToFront();
            VisibleStepControl.Visible = true;
            VisibleStepControl.RefreshUserControl();

            // The old control is hidden only when it differs from the new one. Moving from step 4
            // to step 5 keeps the shared outlet control visible.
            if (oldStepControl != null && oldStepControl != VisibleStepControl)
            {
                oldStepControl.Visible = false;
            }
        }

        private void SelectWorksheetTabForStep(PondMakerTreeNodeModelType selectionType)
        {
            // Welcome and Worksheet select the options tab and Step5_Routing selects the routing
            // tab; every other step, including 1 to 4 and Completed, falls through to the design
            // tab.
            int selectedTab = DESIGN_TAB_INDEX;
            switch (selectionType)
            {
                case PondMakerTreeNodeModelType.Welcome :
                case PondMakerTreeNodeModelType.Worksheet :
                    selectedTab = OPTIONS_TAB_INDEX;
                    break;
                case PondMakerTreeNodeModelType.Step5_Routing :
                    selectedTab = ROUTING_TAB_INDEX;
                    break;
            }

            m_WorksheetSummaryTabControl.SelectedIndex = selectedTab;
        }

        private void CommitCurrentUserControlData()
        {
            // Bug 18824 - Before destroying the old user control, commit any of its data.
            if (VisibleStepControl != null)
            {
                // Only controls whose container model implements IPondMakerUserControlModel have
                // data to commit; any other control is skipped.
                IPondMakerUserControlModel controlModel = VisibleStepControl.SyrofenContainerControlModel as IPondMakerUserControlModel;
                if (controlModel != null)
                {
                    controlModel.Commit();
                }
            }
        }

        private void AddPondMakerWorksheet()
        {
            // Pond selection and worksheet creation both happen in the form model; this form
            // reacts afterwards through its tree and model events.
            PondMakerWorksheetFormModel.SelectPondIdAndCreateWorksheet();
        }

        private void DeletePondMakerWorksheet()
        {
            // This will call the ConfirmDeleteRequested event if the user fails to 
            // delete the node (say bring the form to the front).
            m_treeViewControl.DeleteSelectedNode();
        }

        private void UpdateToolbarStatus()
        {
            // Delete, rename and duplicate apply only to a worksheet node. New and Help are never
            // disabled here.
            bool isOnWorksheetNode = IsOnWorksheetNode();
            m_toolStripButtonDelete.Enabled = isOnWorksheetNode;
            m_toolStripButtonRename.Enabled = isOnWorksheetNode;
            m_toolStripButtonDuplicate.Enabled = isOnWorksheetNode;
        }

        private bool IsOnWorksheetNode()
        {
            // No selected node, or one that is not a pond maker node, counts as not being on a
            // worksheet.
            if (SelectedPondMakerTreeNodeModel == null)
            {
                return false;
            }

            if (SelectedPondMakerTreeNodeModel.NodeModelType == PondMakerTreeNodeModelType.Worksheet)
            {
                return true;
            }

            return false;
        }

        private void InitializeTreeVisually()
        {
            // The position of each image in this list is its index: pondmaker 0, report 1, error
            // 2.
            m_treeViewControl.TreeViewImageList = new ImageList();
            m_treeViewControl.TreeViewImageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["pondmaker"]);
            m_treeViewControl.TreeViewImageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["report"]);
            m_treeViewControl.TreeViewImageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["error"]);
        }

        private void ChangeToNewWorksheet(int newWorksheetId, int previousWorksheetId)
        {
            try
            {
                // Commit the current worksheet.
                HandleWorksheetCompleted();

                // Unsaved edits on the previous worksheet were committed just above, before the
                // form model switches worksheets.
                PondMakerWorksheetFormModel.ChangeToNewWorksheet(newWorksheetId, previousWorksheetId);

                //Fixing Bug # 18203: Disposing the collection editor model and setting flexgridcontrol table
                //model as null, to fix below issue
                //when routing worksheet grid is active and another summary tab is shown then routing summary collection
                //gets indexed.
                m_WorksheetSummaryDesignGrid.CollectionDomainFieldDefinition.DisposeInternalEditorModel();
                // The internal editor model is disposed and the table model cleared so that
                // rebinding builds fresh state for the new worksheet instead of reusing the
                // previous collection.
                m_WorksheetSummaryDesignGrid.FlexGridControl.TableModel = null;

                //Previously summary design is not getting forced to re-evaluate the collection, so re-created the bindings
                //to fix the above mentioned issue
                m_WorksheetSummaryDesignGrid.ForceRefreshBindings();

                // The routing grid is reset in the same three steps as the design grid.
                m_WorksheetSummaryRoutingGrid.CollectionDomainFieldDefinition.DisposeInternalEditorModel();
                m_WorksheetSummaryRoutingGrid.FlexGridControl.TableModel = null;
                m_WorksheetSummaryRoutingGrid.ForceRefreshBindings();

                // Worksheet tables will change with new worksheet
                RefreshBoundControls(null, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                // Any failure in the switch is traced and shown as a warning; it does not
                // propagate to the tree selection handler.
                Syrofen.Support.Library.TraceLibrary.WriteLine(Syrofen.Support.Library.HmTraceLevel.Error, this, "ChangeToNewWorksheet", ex);
                MessageBoxLibrary.ShowWarning(this, ex.Message, TextManager.Current["PondMakerCaption"]);
            }
        }

        private void CommitCurrentData()
        {
            // Commit any current data from the user controls.
            CommitCurrentUserControlData();

            // Forcing the grid to commit will commit and thus save child nodes.
            m_WorksheetSummaryDesignGrid.HandleLeave();
            // The order matters: the visible control's model is committed first, then both grids
            // push pending edits, then the worksheet editor model commits, when one is present.
            m_WorksheetSummaryRoutingGrid.HandleLeave();

            if (PondMakerWorksheetEditorModel != null)
            {
                PondMakerWorksheetEditorModel.Commit();
            }
        }

        /// <summary>
        /// Exports the design and routing collections to
        /// their respective design scenarios.
        /// </summary>
        private void ExportToDesignScenarios()
        {
            // Only an explicit No cancels. Any other answer goes on to the export.
            DialogResult userResult = MessageBoxLibrary.ShowQuestion(
                this, TextManager.Current["ExportPondMakerDataToScenariosPrompt"], TextManager.Current["PondMakerCaption"]);
            if (userResult == DialogResult.No)
            {
                return;
            }

            try
            {
                // The wait cursor is restored in the finally block. An export failure is shown as
                // a warning and not rethrown.
                Cursor.Current = Cursors.WaitCursor;
                PondMakerWorksheetFormModel.ExportToDesignScenarios();
            }
            catch (Exception ex)
            {
                MessageBoxLibrary.ShowWarning(this, ex.Message, TextManager.Current["PondMakerCaption"]);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private PondMakerTreeNodeModelBase SelectedPondMakerTreeNodeModel
        {
            get
            {
                // Null when nothing is selected or the selected node is not a pond maker node;
                // callers check for null before using it.
                return m_treeViewControl.TreeModel.SelectedNodeModel as PondMakerTreeNodeModelBase;
            }
        }

        private Syrofen.Framework.Windows.Forms.Components.SyrofenUserControl VisibleStepControl
        {
            get
            {
                // Plain backing-field access to m_VisibleStepControl.
                return m_VisibleStepControl;
            }
            set
            {
                m_VisibleStepControl = value;
            }
        }

        private bool ShouldAlwaysRecomputeOutletStructure
        {
            get
            {
                // Reads the checkbox live, so the state at compute time decides whether the outlet
                // structure is recomputed.
                return m_checkBoxAlwaysRecomputeOutletStructure.Checked;
            }
        }

        private Size ScreenResolution()
        {
            // Get bounds of the screen.
            Screen workingScreen = Screen.FromControl(this);
            // Uses Screen.Bounds, the full size of the screen holding the form including areas
            // such as the taskbar, not WorkingArea.
            Rectangle scrnWorkingArea = workingScreen.Bounds;
            return new Size(scrnWorkingArea.Width, scrnWorkingArea.Height);
        }

        #region PondMakerScenarioSetupUserControl Event Handlers

        private void m_PondMakerScenarioSetupUserControl_ScenarioSetupChanged(object sender, System.EventArgs e)
        {
            // Changes in scenario setup feed both summary grids, so both are reread from the
            // database.
            UpdateWorksheetGrids();
        }

        #endregion

        private void ComputeCurrentStep()
        {
            // The selection is read from the tree editor model. With no selection nothing is
            // computed and the cursor is not changed.
            Syrofen.Framework.Adapting.ITreeNodeModel selectedNodeModel = PondMakerWorksheetFormModel.PondMakerWorksheetTreeEditorModel.SelectedNodeModel;
            if (selectedNodeModel == null)
            {
                return;
            }

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            try
            {
                // The direct cast throws InvalidCastException if the selected node is not a pond
                // maker node. Only steps 1 to 5 dispatch; any other type just toggles the cursor.
                // Steps 1 to 3 let exceptions reach the caller, while steps 4 and 5 show them as
                // warnings.
                PondMakerTreeNodeModelType stepType = ((PondMakerTreeNodeModelBase)selectedNodeModel).NodeModelType;
                switch (stepType)
                {
                    case PondMakerTreeNodeModelType.Step1_DesignScenarios:
                        ComputeStep1();
                        break;
                    case PondMakerTreeNodeModelType.Step2_StorageEstimate:
                        ComputeStep2();
                        break;
                    case PondMakerTreeNodeModelType.Step3_PondDimensions:
                        ComputeStep3();
                        break;
                    case PondMakerTreeNodeModelType.Step4_OutletDesign:
                        ComputeStep4();
                        break;
                    case PondMakerTreeNodeModelType.Step5_Routing:
                        ComputeStep5();
                        break;
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Compute the initial target cost calculations.
        /// </summary>
        private void ComputeStep1()
        {
            try
            {
                // The form stays disabled from here until the finally block, even when the
                // computation throws.
                DisablePondMaker();

                PondMakerWorksheetFormModel.ComputeTargetFlowAndVolume();
                // The lock notice is re-sent after the target computation, before the grids are
                // refreshed.
                LockApplication();

                RefreshGrids();
            }
            finally
            {
                EnablePondMaker();
            }
        }

        /// <summary>
        /// Compute the initial pond volume.
        /// </summary>
        private void ComputeStep2()
        {
            try
            {
                DisablePondMaker();

                // Results are written to the worksheet first, so the grid and control refreshes
                // below show them.
                PondMakerWorksheetFormModel.ComputeEstimatedPondVolume();

                RefreshGrids();
                // Besides the grids, the storage control is refreshed directly because it shows
                // this step's result.
                m_PondMakerEstimatedStorageUserControl.RefreshUserControl();
            }
            finally
            {
                EnablePondMaker();
            }
        }

        /// <summary>
        /// Compute the initial pond dimensions and initial stage storage.
        /// </summary>
        private void ComputeStep3()
        {
            try
            {
                DisablePondMaker();

                // As in step 2, computation precedes the grid and pond dimension control
                // refreshes.
                PondMakerWorksheetFormModel.ComputeEstimatedWaterLevel();

                RefreshGrids();
                m_PondMakerPondDimensionsUserControl.RefreshUserControl();
            }
            finally
            {
                EnablePondMaker();
            }
        }

        private void ComputeStep4()
        {
            try
            {
                DisablePondMaker();

                // Bug 18886 - Outlet Structure has its own results.
                PondMakerWorksheetFormModel.CloseResults();
                // A false result means no valid outlet structure or a failed recompute. The method
                // then returns without computing peak outflow, and finally still re-enables the
                // form.
                if (ComputeOutletStructureIfNeeded() == false)
                {
                    return;
                }

                // Runs only after the outlet structure is valid and, when requested, recomputed.
                PondMakerWorksheetFormModel.ComputeEstimatedPeakOutflow();

                RefreshGrids();
                // Bound option fields are refreshed too, as the computation may change values they
                // display.
                RefreshBoundControls(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                MessageBoxLibrary.ShowWarning(this, ex.Message, TextManager.Current["PondMakerCaption"]);
            }
            finally
            {
                EnablePondMaker();
            }
        }

        /// <summary>
        /// Compute the selected tailwater for the above rating curve.
        /// </summary>
        private void ComputeStep5()
        {
            try
            {
                DisablePondMaker();

                // Routing depends on the outlet structure in the same way as Step 4. As in Step 4,
                // an exception here is shown as a warning and the form is re-enabled.
                if (ComputeOutletStructureIfNeeded() == false)
                {
                    return;
                }

                // The outlet structure graphs are reassigned only when the routing computation
                // reports true; otherwise the graphs keep their previous series.
                if (PondMakerWorksheetFormModel.ComputeActualRoutingResults())
                {
                    // Bug 18824/18886 - Refresh the outlet structure results if they have already computed.
                    PondMakerWorksheetFormModel.AssignAdditionalGraphsToOutletStructure(m_pondMakerOutletStructureUserControl.CompositeOutletStructureUserControl, PondMakerTreeNodeModelType.Step5_Routing);
                }
                // Re-asserts the lock after routing, whatever the routing result.
                LockApplication();

                RefreshGrids();
                RefreshBoundControls(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                MessageBoxLibrary.ShowWarning(this, ex.Message, TextManager.Current["PondMakerCaption"]);
            }
            finally
            {
                EnablePondMaker();
            }
        }

        /// <summary>
        /// Compute the outlet structure if needed based on the PondMaker and OutletStructure values.
        /// </summary>
        /// <returns>True if the outlet was computed or does not need to be computed; otherwise false.</returns>
        private bool ComputeOutletStructureIfNeeded()
        {
            // If there is no valid outlet structure, show the error tab.
            int outletStructureId = PondMakerWorksheetFormModel.GetSelectedOutletStructure();
            // A non-positive id means no outlet structure is selected. The outlet control switches
            // to its structure tab and false tells the caller to stop.
            if (outletStructureId <= 0)
            {
                m_pondMakerOutletStructureUserControl.SelectCompositeOutletStructureControl();
                return false;
            }

            // Recompute the outlet structure if the user asked for it.
            if (ShouldAlwaysRecomputeOutletStructure)
            {
                // The lock notice is re-sent whether or not the recompute succeeds. When the
                // checkbox is cleared this block is skipped and the stored outlet results are used
                // as they are.
                bool outletResult = m_pondMakerOutletStructureUserControl.ComputeCompositeOutletStructure(outletStructureId);
                LockApplication();

                if (!outletResult)
                {
                    MessageBoxLibrary.ShowWarning(this, TextManager.Current["pondmaker.OutletStructureCalculationFailed"], TextManager.Current["PondMakerCaption"]);
                    return false;
                }
            }

            return true;
        }

        private void m_WorksheetSummaryDesignGrid_ItemsChanged(object aobject, Syrofen.Framework.Adapting.ItemsChangedEventArgs e)
        {
            // The flag blocks reentry: an ItemsChanged raised while this handler commits or
            // refreshes is ignored. The finally block clears it even if a step throws.
            if (m_IsCommiting == false)
            {
                m_IsCommiting = true;
                try
                {
                    // Forcing the grid to commit will commit and thus save child nodes.
                    m_WorksheetSummaryDesignGrid.HandleLeave();
                    // The grid pushes its edits first, then the editor model commits, so the
                    // target graphs and scenario grid below see committed data.
                    PondMakerWorksheetEditorModel.Commit();

                    UpdateTargetGraphSeries();

                    UpdateScenarioSetupGrid();
                }
                finally
                {
                    m_IsCommiting = false;
                }
            }
        }

        private void ShowUserNotifications(object notifications, EventArgs args)
        {
            // Skipped entirely while a test unit is running, so no notification form appears.
            if (Syrofen.Support.Support.TestUnitPermission.IsTestUnitRunning() == true)
            {
                return;
            }

            Syrofen.Framework.Manager.IUserNotificationManager userNotificationManager;

            userNotificationManager = new Syrofen.Framework.Manager.UserNotificationManager(PondMakerWorksheetFormModel.Project.ProjectManager, PondMakerWorksheetFormModel.Project);

            // The sender argument carries the notifications; it must be an IUserNotification array
            // or the cast throws InvalidCastException.
            userNotificationManager.AddRange((Syrofen.Support.User.IUserNotification[])notifications);

            StandardUserNotificationUserControlModel userControlModel = new StandardUserNotificationNoLockUserControlModel(PondMakerWorksheetFormModel.AppModel, userNotificationManager, null);
            // NOTE: the notification editor form can subsequently check to see if there are notifications that
            // have been changed via a command (i.e. "Change data and rerun analyis") and
            // then may in response queue up a RequestCloseInParentThread on the frame template form.

            UserNotificationDetailEditorFormModel formModel = new UserNotificationDetailEditorNoLockFormModel(userControlModel, userNotificationManager, null);
            Syrofen.Framework.Windows.Forms.Forms.UserNotificationDetailEditorForm form = new Syrofen.Framework.Windows.Forms.Forms.UserNotificationDetailEditorForm(formModel);
            // The detail form is shown with this form passed as its owner.
            FormLibrary.Show(form, this);       
        }

        private void PondMakerWorksheetEditorModel_FormatChanged(object sender, Syrofen.Framework.Support.FormatChangeEventArgs args)
        {
            // A format change affects displayed units and values, so all bound option fields are
            // refreshed.
            RefreshBoundControls(sender, EventArgs.Empty);
        }

        private void m_fdcWorksheetOptionsToleranceDisplay_ComboSelectionCommitted(object sender, Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs e)
        {
            if (PondMakerWorksheetEditorModel != null)
            {
                // The commit comes first because the grid update below rereads its collections
                // from the database.
                PondMakerWorksheetEditorModel.Commit();
            }

            //Update grids to reflect new unit selections.
            UpdateWorksheetGrids();
        }

        // Updating design options changed,
        private void HandleDesignOptionsChanged(object sender, EventArgs args)
        {
            // Only the design grid depends on design options, so only it is reread.
            UpdateDesignWorksheetGrid();
        }

        // Updating routing options changed,
        private void HandleRoutingOptionsChanged(object sender, EventArgs args)
        {
            // Only the routing grid depends on routing options, so only it is reread.
            UpdateRoutingWorksheetGrid();
        }

        private void SelectionStarted(object sender, EventArgs e)
        {
            // The owner window is re-enabled and this form hidden so the user can pick in the
            // owner window during a selection.
            FormLibrary.EnableOwnerWindow(OwnerWindow);
            Hide();
        }

        private void SelectionEnded(object sender, EventArgs e)
        {
            // Reverses SelectionStarted: the form is shown and focused again, and the owner is
            // disabled before the lock is re-sent.
            FormLibrary.Show(this, OwnerWindow);
            FormLibrary.BringToFrontAndFocus(this);
            FormLibrary.DisableOwnerWindow(OwnerWindow);
            //Verify that we did not Unlock somewhere.
            LockApplication();
        }

        private void ForceUpdateGrids(object sender, EventArgs e)
        {
            // Lets the form model request a refresh of both summary grids and the scenario grid.
            RefreshGrids();
        }

        private void m_treeViewControl_TreeNodeSelectionChanged(object aobject, Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventArgs e)
        {
            // A null previous or current selection maps to id 0. For example, a first selection of
            // a node with identifier 7 gives previous 0 and current 7, so the worksheet switch
            // runs with (7, 0).
            int previousSelectedPondMakerId = (e.PreviousSelection != null) ? (int)e.PreviousSelection.Identifier : 0;
            int selectedPondMakerId = (e.Selection != null) ? (int)e.Selection.Identifier : 0;
            PondMakerTreeNodeModelType nodeType = PondMakerTreeNodeModelType.Welcome;

            // Before changing the selected id, commit any data for the current node.
            CommitCurrentData();

            // Only change the worksheet if the selected id changed.
            if (selectedPondMakerId != previousSelectedPondMakerId)
            {
                ChangeToNewWorksheet(selectedPondMakerId, previousSelectedPondMakerId);
            }

            // Initialize the user controls.
            if (e.Selection != null)
            {
                nodeType = ((PondMakerTreeNodeModelBase)e.Selection).NodeModelType;
            }
            // A null selection leaves nodeType as Welcome, so the welcome control and options tab
            // are shown.
            ShowUserControlForStep(nodeType);
            SelectWorksheetTabForStep(nodeType);

            // Enable/disable toolbar buttons.
            UpdateToolbarStatus();
        }

        private void m_toolStripButtonCompute_Click()
        {
            // Runs the same dispatch as the compute button, but without the CommitCurrentData call
            // that the button makes first.
            ComputeCurrentStep();
        }

        private void PondMakerWorksheetForm_Load(object sender, EventArgs e)
        {
            // Synchronize the application.
            LockApplication();

            // Disable the project panel and follow conventions....
            FormLibrary.DisableOwnerWindow(OwnerWindow);
        }

        private void PondMakerWorksheetForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Synchronize the application.
            UnlockApplication();

            // Enable the project panel and follow conventions....
            FormLibrary.EnableOwnerWindow(OwnerWindow);
        }

        private void PondMakerWorksheetForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Data is committed before the form model handles pond changes; this runs before
            // FormClosed.
            HandleWorksheetCompleted();
            PondMakerWorksheetFormModel.HandlePondChanges();
        }

        private void HandleWorksheetCompleted()
        {
            // Commits the visible control, both grids and the editor model through
            // CommitCurrentData.
            CommitCurrentData();
        }

        private void m_toolStripWorksheets_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Focus moves to the tree and the visible control's data is committed before any
            // command runs.
            m_treeViewControl.Select();
            CommitCurrentUserControlData();

            // Get the command text (easier to do in a switch/case).
            string commandText = (string)e.ClickedItem.Tag;

            // Tags set in InitializeComponent are New, Duplicate, Delete, Rename and Help. A null
            // tag casts to null and, like any unmatched tag, matches no case.
            switch (commandText)
            {
                case "New":
                    // New makes the full commit, including the grids and editor model, before a
                    // worksheet is created.
                    HandleWorksheetCompleted();
                    AddPondMakerWorksheet();
                    break;
                case "Delete":
                    DeletePondMakerWorksheet();
                    break;
                case "Compute":
                    ComputeCurrentStep();
                    break;
                case "Rename":
                    // Starts label editing on the selected tree node; with no selection nothing
                    // happens.
                    if (m_treeViewControl.TreeView.SelectedNode != null)
                    {
                        m_treeViewControl.TreeView.SelectedNode.BeginEdit();
                    }
                    break;
                case "Export":
                    ExportToDesignScenarios();
                    break;
                case "Duplicate":
                    if (m_treeViewControl.TreeView.SelectedNode != null)
                    {
                        // Duplicates through the tree editor model, then starts label editing on
                        // whatever node is selected afterwards.
                        PondMakerWorksheetFormModel.PondMakerWorksheetTreeEditorModel.DuplicateElement(m_treeViewControl.TreeModel.SelectedNodeModel);

                        m_treeViewControl.TreeView.SelectedNode.BeginEdit();
                    }
                    break;
                case "Help":
                    // Opens the help topic identified by the form model's HelpId.
                    HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TopicOnly, FormModel.HelpId);
                    break;
            }
        }

        private void m_buttonComputeStep_Click(object sender, EventArgs e)
        {
            // Committing first means the computation works on the inputs currently entered in the
            // controls and grids.
            CommitCurrentData();
            ComputeCurrentStep();
        }

        //Inputs Changed.
        private void PondMakerWorksheetEditorModel_ItemsChanged(object sender, Syrofen.Framework.Adapting.ItemsChangedEventArgs args)
        {
            // Bug 18754 - Both the PondMakerWorksheetElementUserControl and PondMakeOutletUserControl
            // contain the Target Graph.
            if (VisibleStepControl is Syrofen.StormSewer.Components.PondMaker.PondMakerWorksheetElementUserControl)
            {
                // Only the worksheet element control is refreshed here; any other visible control
                // ignores editor-model item changes.
                VisibleStepControl.RefreshUserControl();
            }
        }

        private void RefreshUI()
        {
            // Refreshes bound option fields and then the visible step control, if any.
            RefreshBoundControls(this, EventArgs.Empty);

            // Additionally, refresh the visible user control.
            if (VisibleStepControl != null)
            {
                VisibleStepControl.RefreshUserControl();
            }
        }

        private void m_treeViewControl_TreeNodeAdded(object aobject, Syrofen.Framework.Adapting.TreeNodeAddedEventArgs e)
        {
            // A newly added tree node switches the summary to the options tab.
            m_WorksheetSummaryTabControl.SelectedIndex = OPTIONS_TAB_INDEX;
        }

        private void UpdateTargetGraphSeries()
        {
            // Nothing is updated without a selected pond maker node.
            if (this.SelectedPondMakerTreeNodeModel == null)
            {
                return;
            }


            // Steps 4 and 5 reassign graphs on the shared outlet control, and Completed refetches
            // both graph data sets. Any other step returns without refreshing the visible control.
            switch (this.SelectedPondMakerTreeNodeModel.NodeModelType)
            {
                case PondMakerTreeNodeModelType.Step4_OutletDesign:
                case PondMakerTreeNodeModelType.Step5_Routing:
                    PondMakerWorksheetFormModel.AssignAdditionalGraphsToOutletStructure(m_pondMakerOutletStructureUserControl.CompositeOutletStructureUserControl, this.SelectedPondMakerTreeNodeModel.NodeModelType);
                    break;
                case PondMakerTreeNodeModelType.Step6_Completed:
                    m_pondMakerCompletedUserControl.OutletStructureDesignData = PondMakerWorksheetFormModel.GetAdditionalGraphDataForOutletStructureGraph(PondMakerTreeNodeModelType.Step4_OutletDesign);
                    m_pondMakerCompletedUserControl.OutletStructureAdditionalSeriesData = PondMakerWorksheetFormModel.GetAdditionalGraphDataForOutletStructureGraph(PondMakerTreeNodeModelType.Step5_Routing);
                    break;
                default:
                    return;
            }

            //Update the current display.
            if (VisibleStepControl != null)
            {
                // The visible control is refreshed so that the reassigned graph data is drawn.
                VisibleStepControl.RefreshUserControl();
            }
        }
        #endregion
    }
}
