/*
 * Lists logical controls in a virtual list view on the left and edits the selected one on the
 * right: its condition editor, then-action and else-action editors, the evaluate-as-simple,
 * has-else, has-priority and priority fields, and a description tab. Every read and write goes
 * through the ControlListViewEditorModel reached from the cast UserControlModel, using
 * BindingFieldDefinitionNamed, SetField and Commit. The base lifecycle overrides bind the child
 * controls and subscribe handlers; project events undo this with DisposeEvents and then reload
 * through LoadUserControl. Toolbar clicks are dispatched on each item's Tag string. Flags guard
 * the has-else and filter handlers against running again while they are still working.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;

using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Reporting;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.LicensingFacade;
using Syrofen.Support.Library;
using Syrofen.Support.Units;

using Syrofen.Water.Forms;
using Syrofen.Water.Forms.EditorModel.Components.LogicalControls;
using Syrofen.Water.Forms.Forms.Components.LogicalControls;
using Syrofen.Water.Forms.Support.Components.LogicalControls;
using Syrofen.Water.Forms.Application.Components;
using Syrofen.Water.Forms.Application.Components.LogicalControls;


namespace Syrofen.Water.Forms.UserControls.Components.LogicalControls
{
    /// <summary>
    /// Hosts the list, the toolbar and the editors, and keeps them in step with the list model's
    /// current position. It raises its own events so a containing form can react to refreshes,
    /// filtering and the control wizard.
    /// </summary>
    public class LogicalControlTabPageUserControl : SyrofenUserControl
    {
        #region member variables

        private System.Windows.Forms.Panel panelControlsLeft;
        private System.Windows.Forms.Panel panelControlsRight;
        /// <summary>
        /// Virtual list of logical controls. Its ListViewModel is the editor model, so its Position
        /// is the row that every editor and field on the right shows.
        /// </summary>
        private VirtualListViewControl listViewControlControls;
        private FieldDefinitionControl fieldDefinitionControlHasPriority;
        private FieldDefinitionControl fieldDefinitionControlPriority;
        private LogicalControlsDescriptionSummaryUserControl logicalControlsDescriptionSummaryUserControl;
        private FieldDefinitionControl fieldDefinitionControlEvaluateAsSimple;
        private System.Windows.Forms.Panel panelHint;
        private System.Windows.Forms.Label labelLogicalControlsHint;
        private ControlFilterToolbarControl filterToolbar;
        private System.Windows.Forms.TabControl tabControlLogicalControl;
        private System.Windows.Forms.TabPage tabPageLogicalControl;
        private System.Windows.Forms.TabPage tabPageDescription;
        /// <summary>
        /// Condition editor for the current row. Its SummaryRefreshed and ItemsChanged events
        /// repaint the list row and the description summary.
        /// </summary>
        private LogicalControlConditionEditorUserControl logicalControlConditionEditorUserControl;
        private LogicalControlActionEditorUserControl logicalControlActionEditorUserControl;
        /// <summary>
        /// Else-branch action editor. It is enabled only while the row's LogicalType_HasElse value
        /// is true and evaluate-as-simple is off.
        /// </summary>
        private LogicalControlActionEditorUserControl logicalControlActionEditorUserControlElse;
        private System.Windows.Forms.SplitContainer splitContainerConditionAction;
        private System.Windows.Forms.SplitContainer splitContainerActions;
        private FieldDefinitionControl fieldDefintiionControlHasElse;
        /// <summary>
        /// Toolbar whose ItemClicked handler switches on each item's Tag. Items whose Tag is empty
        /// or unmatched are handled by their own click events.
        /// </summary>
        private ToolStripEx toolStripControls;
        private System.Windows.Forms.ToolStripButton toolStripButtonNew;
        private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
        private System.Windows.Forms.ToolStripButton toolStripButtonRefresh;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonControlWizard;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton toolStripButtonImport;
        private System.Windows.Forms.ToolStripButton toolStripButtonExport;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton toolStripButtonReport;
        private System.Windows.Forms.ToolStripButton toolStripButtonHelp;
        private System.Windows.Forms.ToolStripSplitButton toolStripSplitButtonControlSets;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemControlSets;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAddRemoveControlSets;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemEditControlSetsForSelection;
        private System.Windows.Forms.ToolStripSplitButton toolStripSplitButtonDuplicate;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDuplicateFull;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDuplicatePartial;
        /// <summary>
        /// Designer container, disposed in Dispose when disposing is true.
        /// </summary>
        private System.ComponentModel.Container components;

        /// <summary>
        /// Starts true; CustomInitializeControls only adjusts the field controls while it is true,
        /// and HandleProjectEventLoad sets it back to true after each reload.
        /// </summary>
        private bool m_boolCustomSizeControls = true;

        /// <summary>
        /// Cleared by LoadUserControl and set by DisposeEvents, so handlers are removed at most
        /// once per load and a second DisposeEvents returns at once.
        /// </summary>
        private bool m_boolIsControlDisposed = false;
        /// <summary>
        /// Set only between StartAnimation and StopAnimation; a non-null value stops StartAnimation
        /// from opening a second progress form.
        /// </summary>
        private ProcessAnimationForm m_processanimationform;

        /// <summary>
        /// When true, PositionChanged also re-applies the else editor's Enabled state from the
        /// has-else field.
        /// </summary>
        private bool m_boolForceRefresh;
        /// <summary>
        /// Re-entry guard for HasElse_ValueSet, which commits and writes the same field whose
        /// ValueSet event invoked it.
        /// </summary>
        private bool m_boolCommitting;
        /// <summary>
        /// While true, UpdateUI leaves the hint panel's visibility and enabled state as they are.
        /// </summary>
        private bool m_boolIsDeactivating;
        /// <summary>
        /// Re-entry guard for filterToolbar_FilterExecuted around the toolbar refresh and the model
        /// Filter call.
        /// </summary>
        private bool m_boolIsFiltering;
        #endregion member variables

        #region events
        /// <summary>
        /// Raised by FullUIRefresh before the filter toolbar reloads.
        /// </summary>
        public event EventHandler LogicalControlsRefreshed;

        /// <summary>
        /// Forwards the editor model's ControlsFiltered events, and fires once with zero counts
        /// when bindings are initialised.
        /// </summary>
        public event ControlsFilteredDelegate ControlsFiltered;

        /// <summary>
        /// Raised just before the control wizard form is shown.
        /// </summary>
        public event EventHandler ControlWizardOpened;

        /// <summary>
        /// Raised from the wizard's Closing handler with CancelEventArgs whose Cancel is true only
        /// for DialogResult.Cancel.
        /// </summary>
        public event EventHandler ControlWizardClosed;
        #endregion events

        #region constructors
        /// <summary>
        /// Builds only the designer layout; model binding and event wiring happen later in
        /// InitializeBindings and InitializeEvents.
        /// </summary>
        public LogicalControlTabPageUserControl()
        {
            InitializeComponent();
        }
        #endregion constructors

        #region methods
        #region public methods
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is released here; event unhooking is done separately in
            // DisposeEvents.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
        #endregion public methods

        #region Private Methods and Functions

        /// <summary>
        /// This method is called from the constructor to initialize the form.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Syrofen.Water.Forms.UserControls.Components.LogicalControls.LogicalControlTabPageUserControl));
            this.splitContainerActions = new System.Windows.Forms.SplitContainer();
            this.logicalControlActionEditorUserControl = new Syrofen.Water.Forms.UserControls.Components.LogicalControls.LogicalControlActionEditorUserControl();
            this.logicalControlActionEditorUserControlElse = new Syrofen.Water.Forms.UserControls.Components.LogicalControls.LogicalControlActionEditorUserControl();
            this.panelControlsLeft = new System.Windows.Forms.Panel();
            this.listViewControlControls = new Syrofen.Framework.Windows.Forms.Components.VirtualListViewControl();
            this.filterToolbar = new Syrofen.Water.Forms.UserControls.Components.LogicalControls.ControlFilterToolbarControl();
            this.toolStripControls = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            this.toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSplitButtonDuplicate = new System.Windows.Forms.ToolStripSplitButton();
            this.toolStripMenuItemDuplicateFull = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemDuplicatePartial = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSplitButtonControlSets = new System.Windows.Forms.ToolStripSplitButton();
            this.toolStripMenuItemControlSets = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemEditControlSetsForSelection = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemAddRemoveControlSets = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButtonRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonControlWizard = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonImport = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonExport = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonReport = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
            this.panelControlsRight = new System.Windows.Forms.Panel();
            this.tabControlLogicalControl = new System.Windows.Forms.TabControl();
            this.tabPageLogicalControl = new System.Windows.Forms.TabPage();
            this.fieldDefintiionControlHasElse = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.splitContainerConditionAction = new System.Windows.Forms.SplitContainer();
            this.logicalControlConditionEditorUserControl = new Syrofen.Water.Forms.UserControls.Components.LogicalControls.LogicalControlConditionEditorUserControl();
            this.fieldDefinitionControlPriority = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlHasPriority = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlEvaluateAsSimple = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.tabPageDescription = new System.Windows.Forms.TabPage();
            this.logicalControlsDescriptionSummaryUserControl = new Syrofen.Water.Forms.UserControls.Components.LogicalControls.LogicalControlsDescriptionSummaryUserControl();
            this.panelHint = new System.Windows.Forms.Panel();
            this.labelLogicalControlsHint = new System.Windows.Forms.Label();
            this.splitContainerActions.Panel1.SuspendLayout();
            this.splitContainerActions.Panel2.SuspendLayout();
            this.splitContainerActions.SuspendLayout();
            this.panelControlsLeft.SuspendLayout();
            this.toolStripControls.SuspendLayout();
            this.panelControlsRight.SuspendLayout();
            this.tabControlLogicalControl.SuspendLayout();
            this.tabPageLogicalControl.SuspendLayout();
            this.splitContainerConditionAction.Panel1.SuspendLayout();
            this.splitContainerConditionAction.Panel2.SuspendLayout();
            this.splitContainerConditionAction.SuspendLayout();
            this.tabPageDescription.SuspendLayout();
            this.panelHint.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainerActions
            // 
            resources.ApplyResources(this.splitContainerActions, "splitContainerActions");
            this.splitContainerActions.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerActions.Name = "splitContainerActions";
            // 
            // splitContainerActions.Panel1
            // 
            this.splitContainerActions.Panel1.Controls.Add(this.logicalControlActionEditorUserControl);
            this.helpProviderSyrofenForm.SetShowHelp(this.splitContainerActions.Panel1, ((bool)(resources.GetObject("splitContainerActions.Panel1.ShowHelp"))));
            // 
            // splitContainerActions.Panel2
            // 
            this.splitContainerActions.Panel2.Controls.Add(this.logicalControlActionEditorUserControlElse);
            this.helpProviderSyrofenForm.SetShowHelp(this.splitContainerActions.Panel2, ((bool)(resources.GetObject("splitContainerActions.Panel2.ShowHelp"))));
            this.helpProviderSyrofenForm.SetShowHelp(this.splitContainerActions, ((bool)(resources.GetObject("splitContainerActions.ShowHelp"))));
            // 
            // logicalControlActionEditorUserControl
            // 
            this.logicalControlActionEditorUserControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.logicalControlActionEditorUserControl, "logicalControlActionEditorUserControl");
            this.logicalControlActionEditorUserControl.SyrofenContainerControlModel = null;
            this.logicalControlActionEditorUserControl.Name = "logicalControlActionEditorUserControl";
            this.logicalControlActionEditorUserControl.RefreshCollection = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.logicalControlActionEditorUserControl, ((bool)(resources.GetObject("logicalControlActionEditorUserControl.ShowHelp"))));
            this.logicalControlActionEditorUserControl.SummaryRefreshed += new System.EventHandler(this.logicalControlConditionEditorUserControl_SummaryRefreshed);
            // 
            // logicalControlActionEditorUserControlElse
            // 
            this.logicalControlActionEditorUserControlElse.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.logicalControlActionEditorUserControlElse, "logicalControlActionEditorUserControlElse");
            this.logicalControlActionEditorUserControlElse.SyrofenContainerControlModel = null;
            this.logicalControlActionEditorUserControlElse.Name = "logicalControlActionEditorUserControlElse";
            this.logicalControlActionEditorUserControlElse.RefreshCollection = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.logicalControlActionEditorUserControlElse, ((bool)(resources.GetObject("logicalControlActionEditorUserControlElse.ShowHelp"))));
            this.logicalControlActionEditorUserControlElse.SummaryRefreshed += new System.EventHandler(this.logicalControlConditionEditorUserControl_SummaryRefreshed);
            // 
            // panelControlsLeft
            // 
            this.panelControlsLeft.Controls.Add(this.listViewControlControls);
            this.panelControlsLeft.Controls.Add(this.filterToolbar);
            this.panelControlsLeft.Controls.Add(this.toolStripControls);
            resources.ApplyResources(this.panelControlsLeft, "panelControlsLeft");
            this.panelControlsLeft.Name = "panelControlsLeft";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelControlsLeft, ((bool)(resources.GetObject("panelControlsLeft.ShowHelp"))));
            // 
            // listViewControlControls
            // 
            resources.ApplyResources(this.listViewControlControls, "listViewControlControls");
            this.listViewControlControls.BackColor = System.Drawing.SystemColors.Window;
            this.listViewControlControls.ListViewLargeImageList = null;
            this.listViewControlControls.ListViewModel = null;
            this.listViewControlControls.ListViewSmallImageList = null;
            this.listViewControlControls.Name = "listViewControlControls";
            this.listViewControlControls.OverrideDoubleClick = false;
            this.listViewControlControls.Position = -1;
            this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlControls, ((bool)(resources.GetObject("listViewControlControls.ShowHelp"))));
            this.listViewControlControls.HeaderMenuRequested += new Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuRequestedHandler(this.listViewControlControls_HeaderMenuRequested);
            this.listViewControlControls.MenuRequested += new Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuRequestedHandler(this.listViewControlControls_MenuRequested);
            this.listViewControlControls.ConfirmDeleteRequested += new System.ComponentModel.CancelEventHandler(this.listViewControlControls_ConfirmDeleteRequested);
            // 
            // filterToolbar
            // 
            resources.ApplyResources(this.filterToolbar, "filterToolbar");
            this.filterToolbar.SyrofenContainerControlModel = null;
            this.filterToolbar.Name = "filterToolbar";
            this.helpProviderSyrofenForm.SetShowHelp(this.filterToolbar, ((bool)(resources.GetObject("filterToolbar.ShowHelp"))));
            this.filterToolbar.FilterExecuted += new Syrofen.Water.Forms.UserControls.Components.LogicalControls.ControlFilterToolbarControl.FilterExecutedDelegate(this.filterToolbar_FilterExecuted);
            // 
            // toolStripControls
            // 
            this.toolStripControls.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripControls.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNew,
            this.toolStripButtonDelete,
            this.toolStripSplitButtonDuplicate,
            this.toolStripSplitButtonControlSets,
            this.toolStripButtonRefresh,
            this.toolStripSeparator1,
            this.toolStripButtonControlWizard,
            this.toolStripSeparator2,
            this.toolStripButtonImport,
            this.toolStripButtonExport,
            this.toolStripSeparator3,
            this.toolStripButtonReport,
            this.toolStripButtonHelp});
            resources.ApplyResources(this.toolStripControls, "toolStripControls");
            this.toolStripControls.Name = "toolStripControls";
            this.helpProviderSyrofenForm.SetShowHelp(this.toolStripControls, ((bool)(resources.GetObject("toolStripControls.ShowHelp"))));
            this.toolStripControls.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripControls_ItemClicked);
            // 
            // toolStripButtonNew
            // 
            this.toolStripButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonNew, "toolStripButtonNew");
            this.toolStripButtonNew.Name = "toolStripButtonNew";
            this.toolStripButtonNew.Tag = "New";
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDelete, "toolStripButtonDelete");
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Tag = "Delete";
            // 
            // toolStripSplitButtonDuplicate
            // 
            this.toolStripSplitButtonDuplicate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSplitButtonDuplicate.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemDuplicateFull,
            this.toolStripMenuItemDuplicatePartial});
            resources.ApplyResources(this.toolStripSplitButtonDuplicate, "toolStripSplitButtonDuplicate");
            this.toolStripSplitButtonDuplicate.Name = "toolStripSplitButtonDuplicate";
            this.toolStripSplitButtonDuplicate.Tag = "";
            this.toolStripSplitButtonDuplicate.ButtonClick += new System.EventHandler(this.toolStripSplitButtonDuplicate_ButtonClick);
            // 
            // toolStripMenuItemDuplicateFull
            // 
            this.toolStripMenuItemDuplicateFull.Name = "toolStripMenuItemDuplicateFull";
            resources.ApplyResources(this.toolStripMenuItemDuplicateFull, "toolStripMenuItemDuplicateFull");
            this.toolStripMenuItemDuplicateFull.Tag = "";
            this.toolStripMenuItemDuplicateFull.Click += new System.EventHandler(this.toolStripMenuItemDuplicateFull_Click);
            // 
            // toolStripMenuItemDuplicatePartial
            // 
            this.toolStripMenuItemDuplicatePartial.Name = "toolStripMenuItemDuplicatePartial";
            resources.ApplyResources(this.toolStripMenuItemDuplicatePartial, "toolStripMenuItemDuplicatePartial");
            this.toolStripMenuItemDuplicatePartial.Click += new System.EventHandler(this.toolStripMenuItemDuplicatePartial_Click);
            // 
            // toolStripSplitButtonControlSets
            // 
            this.toolStripSplitButtonControlSets.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSplitButtonControlSets.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemControlSets,
            this.toolStripMenuItemEditControlSetsForSelection,
            this.toolStripMenuItemAddRemoveControlSets});
            resources.ApplyResources(this.toolStripSplitButtonControlSets, "toolStripSplitButtonControlSets");
            this.toolStripSplitButtonControlSets.Name = "toolStripSplitButtonControlSets";
            this.toolStripSplitButtonControlSets.Tag = "ControlSets";
            this.toolStripSplitButtonControlSets.DropDownOpening += new System.EventHandler(this.toolStripSplitButtonControlSets_DropDownOpening);
            // 
            // toolStripMenuItemControlSets
            // 
            this.toolStripMenuItemControlSets.Name = "toolStripMenuItemControlSets";
            resources.ApplyResources(this.toolStripMenuItemControlSets, "toolStripMenuItemControlSets");
            this.toolStripMenuItemControlSets.Click += new System.EventHandler(this.toolStripMenuItemControlSets_Click);
            // 
            // toolStripMenuItemEditControlSetsForSelection
            // 
            this.toolStripMenuItemEditControlSetsForSelection.Name = "toolStripMenuItemEditControlSetsForSelection";
            resources.ApplyResources(this.toolStripMenuItemEditControlSetsForSelection, "toolStripMenuItemEditControlSetsForSelection");
            this.toolStripMenuItemEditControlSetsForSelection.Click += new System.EventHandler(this.toolStripMenuItemEditControlSetsForSelection_Click);
            // 
            // toolStripMenuItemAddRemoveControlSets
            // 
            this.toolStripMenuItemAddRemoveControlSets.Name = "toolStripMenuItemAddRemoveControlSets";
            resources.ApplyResources(this.toolStripMenuItemAddRemoveControlSets, "toolStripMenuItemAddRemoveControlSets");
            this.toolStripMenuItemAddRemoveControlSets.Click += new System.EventHandler(this.toolStripMenuItemAddRemoveControlSets_Click);
            // 
            // toolStripButtonRefresh
            // 
            this.toolStripButtonRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonRefresh, "toolStripButtonRefresh");
            this.toolStripButtonRefresh.Name = "toolStripButtonRefresh";
            this.toolStripButtonRefresh.Tag = "Refresh";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonControlWizard
            // 
            this.toolStripButtonControlWizard.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonControlWizard, "toolStripButtonControlWizard");
            this.toolStripButtonControlWizard.Name = "toolStripButtonControlWizard";
            this.toolStripButtonControlWizard.Tag = "ControlWizard";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripButtonImport
            // 
            this.toolStripButtonImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonImport.Name = "toolStripButtonImport";
            resources.ApplyResources(this.toolStripButtonImport, "toolStripButtonImport");
            this.toolStripButtonImport.Tag = "Import";
            // 
            // toolStripButtonExport
            // 
            this.toolStripButtonExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonExport.Name = "toolStripButtonExport";
            resources.ApplyResources(this.toolStripButtonExport, "toolStripButtonExport");
            this.toolStripButtonExport.Tag = "Export";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // toolStripButtonReport
            // 
            this.toolStripButtonReport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonReport, "toolStripButtonReport");
            this.toolStripButtonReport.Name = "toolStripButtonReport";
            this.toolStripButtonReport.Tag = "Report";
            // 
            // toolStripButtonHelp
            // 
            this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonHelp, "toolStripButtonHelp");
            this.toolStripButtonHelp.Name = "toolStripButtonHelp";
            this.toolStripButtonHelp.Tag = "Help";
            // 
            // panelControlsRight
            // 
            this.panelControlsRight.Controls.Add(this.tabControlLogicalControl);
            this.panelControlsRight.Controls.Add(this.panelHint);
            resources.ApplyResources(this.panelControlsRight, "panelControlsRight");
            this.panelControlsRight.Name = "panelControlsRight";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelControlsRight, ((bool)(resources.GetObject("panelControlsRight.ShowHelp"))));
            // 
            // tabControlLogicalControl
            // 
            this.tabControlLogicalControl.Controls.Add(this.tabPageLogicalControl);
            this.tabControlLogicalControl.Controls.Add(this.tabPageDescription);
            resources.ApplyResources(this.tabControlLogicalControl, "tabControlLogicalControl");
            this.tabControlLogicalControl.Name = "tabControlLogicalControl";
            this.tabControlLogicalControl.SelectedIndex = 0;
            this.helpProviderSyrofenForm.SetShowHelp(this.tabControlLogicalControl, ((bool)(resources.GetObject("tabControlLogicalControl.ShowHelp"))));
            this.tabControlLogicalControl.SelectedIndexChanged += new System.EventHandler(this.tabControlLogicalControl_SelectedIndexChanged);
            // 
            // tabPageLogicalControl
            // 
            this.tabPageLogicalControl.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageLogicalControl.Controls.Add(this.fieldDefintiionControlHasElse);
            this.tabPageLogicalControl.Controls.Add(this.splitContainerConditionAction);
            this.tabPageLogicalControl.Controls.Add(this.fieldDefinitionControlPriority);
            this.tabPageLogicalControl.Controls.Add(this.fieldDefinitionControlHasPriority);
            this.tabPageLogicalControl.Controls.Add(this.fieldDefinitionControlEvaluateAsSimple);
            resources.ApplyResources(this.tabPageLogicalControl, "tabPageLogicalControl");
            this.tabPageLogicalControl.Name = "tabPageLogicalControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageLogicalControl, ((bool)(resources.GetObject("tabPageLogicalControl.ShowHelp"))));
            // 
            // fieldDefintiionControlHasElse
            // 
            this.fieldDefintiionControlHasElse.FieldDefinition = null;
            this.fieldDefintiionControlHasElse.FieldDefinitionName = null;
            this.fieldDefintiionControlHasElse.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefintiionControlHasElse, "fieldDefintiionControlHasElse");
            this.fieldDefintiionControlHasElse.Name = "fieldDefintiionControlHasElse";
            this.fieldDefintiionControlHasElse.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefintiionControlHasElse, ((bool)(resources.GetObject("fieldDefintiionControlHasElse.ShowHelp"))));
            this.fieldDefintiionControlHasElse.SupportsTooltips = false;
            this.fieldDefintiionControlHasElse.TooltipAutoPopDelay = 0;
            this.fieldDefintiionControlHasElse.UseDropdownButton = false;
            this.fieldDefintiionControlHasElse.UseExtraEditButton2 = false;
            // 
            // splitContainerConditionAction
            // 
            resources.ApplyResources(this.splitContainerConditionAction, "splitContainerConditionAction");
            this.splitContainerConditionAction.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerConditionAction.Name = "splitContainerConditionAction";
            // 
            // splitContainerConditionAction.Panel1
            // 
            this.splitContainerConditionAction.Panel1.Controls.Add(this.logicalControlConditionEditorUserControl);
            this.helpProviderSyrofenForm.SetShowHelp(this.splitContainerConditionAction.Panel1, ((bool)(resources.GetObject("splitContainerConditionAction.Panel1.ShowHelp"))));
            // 
            // splitContainerConditionAction.Panel2
            // 
            this.splitContainerConditionAction.Panel2.Controls.Add(this.splitContainerActions);
            this.helpProviderSyrofenForm.SetShowHelp(this.splitContainerConditionAction.Panel2, ((bool)(resources.GetObject("splitContainerConditionAction.Panel2.ShowHelp"))));
            this.helpProviderSyrofenForm.SetShowHelp(this.splitContainerConditionAction, ((bool)(resources.GetObject("splitContainerConditionAction.ShowHelp"))));
            // 
            // logicalControlConditionEditorUserControl
            // 
            this.logicalControlConditionEditorUserControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.logicalControlConditionEditorUserControl, "logicalControlConditionEditorUserControl");
            this.logicalControlConditionEditorUserControl.SyrofenContainerControlModel = null;
            this.logicalControlConditionEditorUserControl.IsControlEditing = false;
            this.logicalControlConditionEditorUserControl.Name = "logicalControlConditionEditorUserControl";
            this.logicalControlConditionEditorUserControl.RefreshCollection = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.logicalControlConditionEditorUserControl, ((bool)(resources.GetObject("logicalControlConditionEditorUserControl.ShowHelp"))));
            this.logicalControlConditionEditorUserControl.SummaryRefreshed += new System.EventHandler(this.logicalControlConditionEditorUserControl_SummaryRefreshed);
            this.logicalControlConditionEditorUserControl.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.logicalControlConditionEditorUserControl_ItemsChanged);
            // 
            // fieldDefinitionControlPriority
            // 
            this.fieldDefinitionControlPriority.ControlWidthPercent = 55;
            this.fieldDefinitionControlPriority.FieldDefinition = null;
            this.fieldDefinitionControlPriority.FieldDefinitionName = null;
            this.fieldDefinitionControlPriority.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlPriority.LabelWidthPercent = 45;
            resources.ApplyResources(this.fieldDefinitionControlPriority, "fieldDefinitionControlPriority");
            this.fieldDefinitionControlPriority.ManualSizing = true;
            this.fieldDefinitionControlPriority.Name = "fieldDefinitionControlPriority";
            this.fieldDefinitionControlPriority.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlPriority, ((bool)(resources.GetObject("fieldDefinitionControlPriority.ShowHelp"))));
            this.fieldDefinitionControlPriority.SupportsTooltips = false;
            this.fieldDefinitionControlPriority.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlPriority.UnitWidth = 0;
            this.fieldDefinitionControlPriority.UseDropdownButton = false;
            this.fieldDefinitionControlPriority.UseExtraEditButton2 = false;
            this.fieldDefinitionControlPriority.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlPriority_ComboSelectionCommitted);
            // 
            // fieldDefinitionControlHasPriority
            // 
            this.fieldDefinitionControlHasPriority.FieldDefinition = null;
            this.fieldDefinitionControlHasPriority.FieldDefinitionName = null;
            this.fieldDefinitionControlHasPriority.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlHasPriority, "fieldDefinitionControlHasPriority");
            this.fieldDefinitionControlHasPriority.Name = "fieldDefinitionControlHasPriority";
            this.fieldDefinitionControlHasPriority.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlHasPriority, ((bool)(resources.GetObject("fieldDefinitionControlHasPriority.ShowHelp"))));
            this.fieldDefinitionControlHasPriority.SupportsTooltips = false;
            this.fieldDefinitionControlHasPriority.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlHasPriority.UseDropdownButton = false;
            this.fieldDefinitionControlHasPriority.UseExtraEditButton2 = false;
            // 
            // fieldDefinitionControlEvaluateAsSimple
            // 
            this.fieldDefinitionControlEvaluateAsSimple.FieldDefinition = null;
            this.fieldDefinitionControlEvaluateAsSimple.FieldDefinitionName = null;
            this.fieldDefinitionControlEvaluateAsSimple.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fieldDefinitionControlEvaluateAsSimple, "fieldDefinitionControlEvaluateAsSimple");
            this.fieldDefinitionControlEvaluateAsSimple.Name = "fieldDefinitionControlEvaluateAsSimple";
            this.fieldDefinitionControlEvaluateAsSimple.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlEvaluateAsSimple, ((bool)(resources.GetObject("fieldDefinitionControlEvaluateAsSimple.ShowHelp"))));
            this.fieldDefinitionControlEvaluateAsSimple.SupportsTooltips = false;
            this.fieldDefinitionControlEvaluateAsSimple.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlEvaluateAsSimple.UseDropdownButton = false;
            this.fieldDefinitionControlEvaluateAsSimple.UseExtraEditButton2 = false;
            // 
            // tabPageDescription
            // 
            this.tabPageDescription.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageDescription.Controls.Add(this.logicalControlsDescriptionSummaryUserControl);
            resources.ApplyResources(this.tabPageDescription, "tabPageDescription");
            this.tabPageDescription.Name = "tabPageDescription";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageDescription, ((bool)(resources.GetObject("tabPageDescription.ShowHelp"))));
            // 
            // logicalControlsDescriptionSummaryUserControl
            // 
            resources.ApplyResources(this.logicalControlsDescriptionSummaryUserControl, "logicalControlsDescriptionSummaryUserControl");
            this.logicalControlsDescriptionSummaryUserControl.SyrofenContainerControlModel = null;
            this.logicalControlsDescriptionSummaryUserControl.Name = "logicalControlsDescriptionSummaryUserControl";
            this.logicalControlsDescriptionSummaryUserControl.ResetToDefaultValue = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.logicalControlsDescriptionSummaryUserControl, ((bool)(resources.GetObject("logicalControlsDescriptionSummaryUserControl.ShowHelp"))));
            this.logicalControlsDescriptionSummaryUserControl.DefineDescriptionChanged += new System.EventHandler(this.logicalControlsDescriptionSummaryUserControl_DefineDescriptionChanged);
            this.logicalControlsDescriptionSummaryUserControl.DescriptionChanged += new System.EventHandler(this.logicalControlsDescriptionSummaryUserControl_DescriptionChanged);
            // 
            // panelHint
            // 
            this.panelHint.Controls.Add(this.labelLogicalControlsHint);
            resources.ApplyResources(this.panelHint, "panelHint");
            this.panelHint.Name = "panelHint";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelHint, ((bool)(resources.GetObject("panelHint.ShowHelp"))));
            // 
            // labelLogicalControlsHint
            // 
            resources.ApplyResources(this.labelLogicalControlsHint, "labelLogicalControlsHint");
            this.labelLogicalControlsHint.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelLogicalControlsHint.Name = "labelLogicalControlsHint";
            this.helpProviderSyrofenForm.SetShowHelp(this.labelLogicalControlsHint, ((bool)(resources.GetObject("labelLogicalControlsHint.ShowHelp"))));
            // 
            // LogicalControlTabPageUserControl
            // 
            this.Controls.Add(this.panelControlsLeft);
            this.Controls.Add(this.panelControlsRight);
            this.Name = "LogicalControlTabPageUserControl";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            resources.ApplyResources(this, "$this");
            this.splitContainerActions.Panel1.ResumeLayout(false);
            this.splitContainerActions.Panel2.ResumeLayout(false);
            this.splitContainerActions.ResumeLayout(false);
            this.panelControlsLeft.ResumeLayout(false);
            this.panelControlsLeft.PerformLayout();
            this.toolStripControls.ResumeLayout(false);
            this.toolStripControls.PerformLayout();
            this.panelControlsRight.ResumeLayout(false);
            this.tabControlLogicalControl.ResumeLayout(false);
            this.tabPageLogicalControl.ResumeLayout(false);
            this.splitContainerConditionAction.Panel1.ResumeLayout(false);
            this.splitContainerConditionAction.Panel2.ResumeLayout(false);
            this.splitContainerConditionAction.ResumeLayout(false);
            this.tabPageDescription.ResumeLayout(false);
            this.panelHint.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion private methods

        /// <summary>
        /// The stored-confirmation prompt's result becomes e.Cancel, so a true return stops the
        /// list view from deleting the selected rows.
        /// </summary>
        private void listViewControlControls_ConfirmDeleteRequested(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = listViewControlControls.StandardStoredConfirmationUndoDeletePromptHandler();
        }

        /// <summary>
        /// Detaches the list view from its model before the base unload, so the list stops reading
        /// from a model that is being torn down.
        /// </summary>
        public override void UnloadUserControl()
        {
            listViewControlControls.UnbindToListViewModel();
            base.UnloadUserControl();
        }

        /// <summary>
        /// Completely reload the data in the UI.
        /// </summary>
        public void FullUIRefresh()
        {
            // The wait cursor is restored in the finally block, even if a listener or the toolbar
            // refresh throws.
            this.Cursor = Cursors.WaitCursor;

            try
            {
                // Listeners of LogicalControlsRefreshed run first; the filter toolbar then does a
                // full refresh against whatever they reloaded.
                OnLogicalControlsRefreshed();
                filterToolbar.FullRefresh();
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Re-applies the model's current filter, then refreshes the filter toolbar so its display
        /// matches the filtered rows.
        /// </summary>
        public void Filter()
        {
            LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.Filter();
            filterToolbar.RefreshUserControl();
        }

        /// <summary>
        /// The control set id is read before the condition filter is applied, and that earlier
        /// value is what the filter toolbar receives along with the element id.
        /// </summary>
        public void SetConditionFilter(int elementID, bool refresh)
        {
            int setId = this.LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.GetControlSetID();

            this.LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.SetConditionFilter(elementID);

            this.filterToolbar.SetConditionFilter(elementID, setId, refresh);
        }

        /// <summary>
        /// Same order as SetConditionFilter: read the control set id, filter the model by action
        /// element, then pass both ids to the toolbar.
        /// </summary>
        public void SetActionFilter(int elementID, bool refresh)
        {
            int setId = this.LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.GetControlSetID();

            this.LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.SetActionFilter(elementID);

            this.filterToolbar.SetActionFilter(elementID, setId, refresh);
        }

        /// <summary>
        /// Returns the editor model's answer unchanged; this control adds no selection logic of its
        /// own.
        /// </summary>
        public int SelectElementId(int aintElementId)
        {
            return LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.SelectElementId(aintElementId);

        }

        public void SetRefreshConditionsActionsList()
        {

        }

        /// <summary>
        /// Refreshes the field and editor controls first, then forces a full repaint of the list.
        /// </summary>
        public override void RefreshUserControl()
        {
            RefreshBoundControls();
            this.listViewControlControls.FullRefresh();
        }

        /// <summary>
        /// The base call runs first so that LogicalControlsControlModel and the list view model are
        /// available to the steps below.
        /// </summary>
        public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
        {
            base.LoadUserControl(amodelUserControl);

            // Cleared so that the next DisposeEvents actually removes the handlers subscribed
            // during this load.
            this.IsControlDisposed = false;
            // A Position of -1 here, meaning no row is selected, makes UpdateUI show the hint
            // panel instead of the editors.
            UpdateUI(new PositionEventArgs(this.listViewControlControls.ListViewModel.Position), true);

            this.filterToolbar.RefreshUserControl();

            this.listViewControlControls.ListView.Focus();

            
        }

        /// <summary>
        /// Unloads against the old project, lets the model switch projects, then reloads so
        /// bindings and handlers attach to the new data.
        /// </summary>
        public void HandleProjectOpened(ProjectEventArgs apea)
        {
            HandleProjectEventUnload();
            LogicalControlsControlModel.HandleProjectOpened(apea);
            HandleProjectEventLoad();
        }

        /// <summary>
        /// Same unload, update and reload sequence as HandleProjectOpened, for a changed project.
        /// </summary>
        public void HandleProjectChanged(ProjectEventArgs apea)
        {
            HandleProjectEventUnload();
            LogicalControlsControlModel.HandleProjectChanged(apea);
            HandleProjectEventLoad();
        }

        /// <summary>
        /// Unloads and updates the model but does not reload, because there is no project left to
        /// bind to.
        /// </summary>
        public void HandleProjectClosed(ProjectEventArgs apea)
        {
            HandleProjectEventUnload();
            LogicalControlsControlModel.HandleProjectClosed(apea);
        }

        /// <summary>
        /// Passing an empty id collection to SelectPositions deselects every row.
        /// </summary>
        public void ClearSelection()
        {
            this.listViewControlControls.SelectPositions(new HmIDCollection(), true);
        }
        #endregion methods

        #region Properties
        /// <summary>
        /// Set by callers; while true, UpdateUI skips showing or hiding the hint panel.
        /// </summary>
        public bool IsDeactivating
        {
            get { return m_boolIsDeactivating; }
            set { m_boolIsDeactivating = value; }
        }

        /// <summary>
        /// Casts the base model on every access, so an InvalidCastException results if the base
        /// model is of another type.
        /// </summary>
        private LogicalControlTabPageUserControlModel LogicalControlsControlModel
        {
            get { return (LogicalControlTabPageUserControlModel)base.UserControlModel; }
        }

        private bool CustomSizeControls
        {
            get { return m_boolCustomSizeControls; }
            set { m_boolCustomSizeControls = value; }
        }

        private bool IsControlDisposed
        {
            get { return m_boolIsControlDisposed; }
            set { m_boolIsControlDisposed = value; }
        }

        private bool ForceRefresh
        {
            get { return m_boolForceRefresh; }
            set { m_boolForceRefresh = value; }
        }
        #endregion Properties

        #region ISyrofenController Members

        /// <summary>
        /// Help is initialised only if HtmlHelp is still null, so repeated loads do not set it up
        /// again.
        /// </summary>
        protected override void InitializeBindings()
        {
            if (HtmlHelp == null)
            {
                InitializeHelpEx(this, "31208");
            }

            // Binds the list to the editor model, so list Position and the model's current row are
            // one value.
            this.listViewControlControls.ListViewModel = LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel;
            this.listViewControlControls.BindToListViewModel();
            this.listViewControlControls.ListView.FullRowSelect = true;
            this.listViewControlControls.ListView.MultiSelect = true;

            // Each field control takes its binding definition from the editor model by field name.
            // InitializeEvents then subscribes to these definitions' ValueSet events, so this
            // method must run first.
            this.fieldDefinitionControlEvaluateAsSimple.FieldDefinition =
                LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.BindingFieldDefinitionNamed(LogicalControlTypeField.LogicalControlEvaluateAsSimple);
            this.fieldDefintiionControlHasElse.FieldDefinition =
                LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.BindingFieldDefinitionNamed("LogicalType_HasElse");
            this.fieldDefinitionControlHasPriority.FieldDefinition =
                LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.BindingFieldDefinitionNamed("LogicalType_HasPriority");
            this.fieldDefinitionControlPriority.FieldDefinition =
                LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.BindingFieldDefinitionNamed("ControlPriority");

            // The description, condition and two action editors each load their own sub-model from
            // this control's model.
            logicalControlsDescriptionSummaryUserControl.LoadUserControl(LogicalControlsControlModel.DescriptionSummaryControlModel);
            logicalControlConditionEditorUserControl.LoadUserControl(LogicalControlsControlModel.LogicalControlConditionEditorUserControlModel);
            logicalControlActionEditorUserControl.LoadUserControl(LogicalControlsControlModel.LogicalControlActionEditorUserControlModel);
            logicalControlActionEditorUserControlElse.LoadUserControl(LogicalControlsControlModel.LogicalControlElseActionEditorUserControlModel);

            // Reads base.Handle, which makes Windows Forms create the window handle if it does not
            // exist yet.
            CustomInitializeControls();
            filterToolbar.LoadUserControl(this.LogicalControlsControlModel.LogicalControlListViewControlModel.FilterToolbarControlModel);

            // Reports an initial unfiltered state with zero counts so listeners start from a known
            // value.
            OnControlsFiltered(new ControlsFilteredEventArgs(ControlToolbarType.Controls, 0, 0, false));
            logicalControlConditionEditorUserControl.IsControlEditing = true;

            // Enables the toolbar buttons from the freshly bound list's row count and position.
            SetupControlsToolbar();
        }

        /// <summary>
        /// Depends on InitializeBindings having set the FieldDefinition properties; with null
        /// definitions the ValueSet subscriptions would throw.
        /// </summary>
        protected override void InitializeEvents()
        {
            this.listViewControlControls.PositionChanged += new PositionChangeHandler(listViewControlControls_PositionChanged);
            this.listViewControlControls.ItemsChanged += new ItemsChangedEventHandler(listViewControlControls_ItemsChanged);

            this.fieldDefinitionControlHasPriority.FieldDefinition.ValueSet += new EventHandler(HasPriority_ValueSet);
            this.fieldDefintiionControlHasElse.FieldDefinition.ValueSet += new EventHandler(HasElse_ValueSet);
            // The label click is taken from the priority field control, but the handler toggles
            // the has-priority value.
            this.fieldDefinitionControlPriority.FieldLabel.Click += new EventHandler(HasPriorityFieldLabel_Click);
            this.fieldDefinitionControlEvaluateAsSimple.FieldDefinition.ValueSet += new EventHandler(EvaluateAsSimple_ValueSet);

            // Editor model events: filter results are forwarded, and the sort-and-filter pair
            // switches the wait cursor on and off.
            this.LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.ControlsFiltered += new Syrofen.Water.Forms.EditorModel.Components.LogicalControls.ControlsFilteredDelegate(ControlListViewEditorModel_ControlsFiltered);
            LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.BeforeSortAndFilter += new EventHandler(ControlListViewEditorModel_BeforeSortAndFilter);
            LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.AfterSortAndFilter += new EventHandler(ControlListViewEditorModel_AfterSortAndFilter);
        }

        /// <summary>
        /// Mirrors InitializeEvents by removing every handler it added, using the same handler
        /// methods.
        /// </summary>
        protected override void DisposeEvents()
        {
            // A second call after disposal returns here, so handlers are not removed twice and the
            // child controls are not reset twice.
            if (IsControlDisposed)
            {
                return;
            }

            this.listViewControlControls.PositionChanged -= new PositionChangeHandler(listViewControlControls_PositionChanged);
            this.listViewControlControls.ItemsChanged -= new Syrofen.Framework.Adapting.ItemsChangedEventHandler(listViewControlControls_ItemsChanged);

            this.fieldDefinitionControlHasPriority.FieldDefinition.ValueSet -= new EventHandler(HasPriority_ValueSet);
            this.fieldDefintiionControlHasElse.FieldDefinition.ValueSet -= new EventHandler(HasElse_ValueSet);
            this.fieldDefinitionControlPriority.FieldLabel.Click -= new EventHandler(HasPriorityFieldLabel_Click);
            this.fieldDefinitionControlEvaluateAsSimple.FieldDefinition.ValueSet -= new EventHandler(EvaluateAsSimple_ValueSet);


            // Model events are detached only while the list view model still exists.
            if (!LogicalControlsControlModel.LogicalControlListViewControlModel.IsDisposed)
            {
                LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.ControlsFiltered -= new Syrofen.Water.Forms.EditorModel.Components.LogicalControls.ControlsFilteredDelegate(ControlListViewEditorModel_ControlsFiltered);
                LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.BeforeSortAndFilter -= new EventHandler(ControlListViewEditorModel_BeforeSortAndFilter);
                LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.AfterSortAndFilter -= new EventHandler(ControlListViewEditorModel_AfterSortAndFilter);
            }

            logicalControlsDescriptionSummaryUserControl.UnloadUserControl();
            // Walks all child controls and clears each field definition control's binding.
            ResetFieldDefinitions(this);

            // Marks this load as torn down; LoadUserControl clears the flag again.
            this.IsControlDisposed = true;
        }
        #endregion
        #region visual helper methods

        /// <summary>
        /// Import and export buttons and their separator stay visible only for the three product
        /// ids listed; any other ProductId hides them.
        /// </summary>
        protected override void InitializeVisually()
        {
            var acceptableToolbarProducts = new[] { 1225, 1248, 1249 };
            if (!acceptableToolbarProducts.Contains((int)UserControlModel.ApplicationDescription.ProductId))
            {
                this.toolStripSeparator2.Visible = false;
                this.toolStripButtonImport.Visible = false;
                this.toolStripButtonExport.Visible = false;
            }

            // The order of images added here must match the ImageIndex values set below; for
            // example "refresh" is the fourth image, so the Refresh button uses index 3.
            ImageList imageList = new ImageList();
            imageList.Images.Add((Icon)GraphicResourceManager.Current["new"]);
            imageList.Images.Add((Icon)GraphicResourceManager.Current["delete"]);
            imageList.Images.Add((Icon)GraphicResourceManager.Current["report"]);
            imageList.Images.Add((Icon)GraphicResourceManager.Current["refresh"]);
            imageList.Images.Add((Icon)GraphicResourceManager.Current["controlset"]);
            imageList.Images.Add((Icon)GraphicResourceManager.Current["duplicate"]);
            imageList.Images.Add((Icon)GraphicResourceManager.Current["help"]);
            imageList.Images.Add((Icon)GraphicResourceManager.Current["wizard"]);
            imageList.Images.Add((Icon)GraphicResourceManager.Current["import"]);
            imageList.Images.Add((Icon)GraphicResourceManager.Current["export"]);
            this.toolStripControls.ImageList = imageList;
            this.toolStripButtonNew.ImageIndex = 0;
            this.toolStripButtonDelete.ImageIndex = 1;
            this.toolStripButtonReport.ImageIndex = 2;
            this.toolStripButtonRefresh.ImageIndex = 3;
            this.toolStripSplitButtonControlSets.ImageIndex = 4;
            this.toolStripSplitButtonDuplicate.ImageIndex = 5;
            this.toolStripButtonHelp.ImageIndex = 6;
            this.toolStripButtonControlWizard.ImageIndex = 7;
            this.toolStripButtonImport.ImageIndex = 8;
            this.toolStripButtonExport.ImageIndex = 9;

            // The list view uses a single small icon for all rows.
            ImageList smallLvImageList = new ImageList();
            smallLvImageList.Images.Add((Icon)GraphicResourceManager.Current["logicalcontrol"]);
            this.listViewControlControls.ListViewSmallImageList = smallLvImageList;
        }

        /// <summary>
        /// Tooltips and menu captions come from TextManager keys; several entries use the item's
        /// Name as the lookup key.
        /// </summary>
        protected override void InitializeText()
        {
            toolStripButtonNew.ToolTipText = TextManager.Current["toolBarButtonNew"];
            toolStripButtonDelete.ToolTipText = TextManager.Current["toolBarButtonDelete"];
            this.toolStripSplitButtonDuplicate.ToolTipText = TextManager.Current["toolBarButtonDuplicate"];
            this.toolStripMenuItemDuplicateFull.Text = TextManager.Current["toolStripMenuItemDuplicateFull.Text"];
            this.toolStripMenuItemDuplicatePartial.Text = TextManager.Current["toolStripMenuItemDuplicatePartial.Text"];
            toolStripButtonReport.ToolTipText = TextManager.Current["toolBarButtonReport"];
            toolStripButtonRefresh.ToolTipText = TextManager.Current["toolBarButtonRefresh"];
            this.toolStripButtonControlWizard.ToolTipText = TextManager.Current["toolBarButtonControlWizard"];
            this.toolStripButtonImport.ToolTipText = TextManager.Current["toolBarButtonImport"];
            this.toolStripButtonExport.ToolTipText = TextManager.Current["toolBarButtonExport"];
            toolStripButtonHelp.ToolTipText = TextManager.Current["toolBarButtonHelp"];
            // Uses the control's Name, so renaming the item in the designer also changes the text
            // key.
            toolStripMenuItemAddRemoveControlSets.Text = TextManager.Current[toolStripMenuItemAddRemoveControlSets.Name];
            toolStripMenuItemControlSets.Text = TextManager.Current[toolStripMenuItemControlSets.Name];
            this.toolStripSplitButtonControlSets.ToolTipText = TextManager.Current["toolBarButtonControlSets"];
            labelLogicalControlsHint.Text = TextManager.Current[labelLogicalControlsHint.Name];
            this.toolStripMenuItemEditControlSetsForSelection.Text = TextManager.Current[toolStripMenuItemEditControlSetsForSelection.Name];
        }

        /// <summary>
        /// Refreshes every bound field and child editor from the current row. PositionChanged, the
        /// value-set handlers and the description handlers all call it after writing to the model.
        /// </summary>
        protected override void RefreshBoundControls()
        {
            // Restores the control sets menu item as the split button's default, so a click on the
            // button part runs that item's action.
            this.toolStripSplitButtonControlSets.DefaultItem = this.toolStripMenuItemControlSets;

            fieldDefinitionControlEvaluateAsSimple.RefreshControls();
            fieldDefintiionControlHasElse.RefreshControls();
            fieldDefinitionControlHasPriority.RefreshControls();
            fieldDefinitionControlPriority.RefreshControls();
            this.logicalControlsDescriptionSummaryUserControl.RefreshUserControl();
            // RefreshCollection is true only for the length of one RefreshUserControl call and is
            // reset in finally, even if the refresh throws.
            try
            {
                logicalControlConditionEditorUserControl.RefreshCollection = true;
                this.logicalControlConditionEditorUserControl.RefreshUserControl();
            }
            finally
            {
                logicalControlConditionEditorUserControl.RefreshCollection = false;
            }

            try
            {
                logicalControlActionEditorUserControl.RefreshCollection = true;
                this.logicalControlActionEditorUserControl.RefreshUserControl();
            }
            finally
            {
                logicalControlActionEditorUserControl.RefreshCollection = false;
            }

            try
            {
                logicalControlActionEditorUserControlElse.RefreshCollection = true;
                this.logicalControlActionEditorUserControlElse.RefreshUserControl();
                
                // The else editor's enabled state comes from the has-else field value, so a row
                // without an else branch shows that editor disabled.
                IBindingFieldDefinition fieldDefinitionHasElse =
                    LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.BindingFieldDefinitionNamed("LogicalType_HasElse");
                this.logicalControlActionEditorUserControlElse.Enabled = (bool)fieldDefinitionHasElse.Value;
                
                // Keeps the extra edit controls of the else editor in step with its Enabled state.
                this.logicalControlActionEditorUserControlElse.SetExtraEditEnableStatus(this.logicalControlActionEditorUserControlElse.Enabled);
            }
            finally
            {
                logicalControlActionEditorUserControlElse.RefreshCollection = false;
            }
        }

        /// <summary>
        /// Subclasses can return false to suppress the progress form; StartAnimation and
        /// UpdateAnimationTask check this value.
        /// </summary>
        protected virtual bool ShouldAnimate
        {
            get { return true; }
        }

        /// <summary>
        /// Creates the progress form only if none is open and animation is allowed. It then pumps
        /// messages so the form paints before long-running work blocks the UI thread.
        /// </summary>
        protected virtual void StartAnimation(string currentTask)
        {
            if (m_processanimationform == null && ShouldAnimate)
            {
                m_processanimationform = new ProcessAnimationForm(this, currentTask);
                m_processanimationform.StartPosition = FormStartPosition.CenterScreen;
                ShowAnimationForm();
                m_processanimationform.Cursor = Cursors.WaitCursor;
                System.Windows.Forms.Application.DoEvents();
                Cursor.Current = Cursors.WaitCursor;
            }
        }

        protected virtual void ShowAnimationForm()
        {
            FormLibrary.Show(m_processanimationform, this);
        }

        /// <summary>
        /// Changes the text of an open progress form; it does nothing when no form is open.
        /// </summary>
        protected void UpdateAnimationTask(string newTask)
        {
            if (m_processanimationform != null && ShouldAnimate)
            {
                m_processanimationform.CurrentTask = newTask;
            }
        }

        /// <summary>
        /// Closes the form, restores the cursor, pumps messages so the close is painted, and clears
        /// the field so StartAnimation can open a new form.
        /// </summary>
        protected virtual void StopAnimation()
        {
            if (m_processanimationform != null)
            {
                m_processanimationform.Close();
                Cursor.Current = Cursors.Default;
                System.Windows.Forms.Application.DoEvents();
                m_processanimationform = null;
            }
        }
        #endregion visual helper methods

        #region event handlers
        /// <summary>
        /// Duplicate and Delete need at least one row and a selected position; Report and Refresh
        /// follow Delete. For example, with Count 3 and Position -1 all four are disabled.
        /// </summary>
        private void SetupControlsToolbar()
        {
            this.toolStripSplitButtonDuplicate.Enabled = this.listViewControlControls.ListViewModel.Count > 0 && this.listViewControlControls.ListViewModel.Position > -1;
            this.toolStripButtonDelete.Enabled = this.listViewControlControls.ListViewModel.Count > 0 && this.listViewControlControls.ListViewModel.Position > -1;
            this.toolStripButtonReport.Enabled = this.toolStripButtonDelete.Enabled;
            this.toolStripButtonRefresh.Enabled = this.toolStripButtonDelete.Enabled;
        }

        /// <summary>
        /// Runs only while CustomSizeControls is true. It hides the unit labels and the
        /// has-priority caption and clears the has-priority input text.
        /// </summary>
        private void CustomInitializeControls()
        {
            if (CustomSizeControls)
            {
                using (Graphics g = Graphics.FromHwnd(base.Handle))
                {
                    this.fieldDefintiionControlHasElse.UnitLabel.Visible = false;
                    this.fieldDefinitionControlHasPriority.UnitLabel.Visible = false;
                    this.fieldDefinitionControlHasPriority.FieldLabel.Visible = false;
                    this.fieldDefinitionControlHasPriority.ActiveInputControl.Text = String.Empty;
                }
            }
        }

        /// <summary>
        /// Ensure priority is sync'ed up with whether or not priority is used
        /// </summary>
        private void SetPriority()
        {
            // Keeps priority consistent with has-priority. If has-priority is false and priority
            // is 3, priority is set to 0; if has-priority is true and priority is 0, it is set to
            // 1. Any other combination is left as it is.
            IBindingFieldDefinition fieldDefinitionHasPriority = LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.BindingFieldDefinitionNamed("LogicalType_HasPriority");
            IBindingFieldDefinition fieldDefinitionPriority = LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.BindingFieldDefinitionNamed("ControlPriority");

            // Only a missing has-priority definition is checked; the priority definition is
            // assumed to exist whenever has-priority does.
            if (fieldDefinitionHasPriority == null)
            {
                return;
            }

            if (!((bool)fieldDefinitionHasPriority.Value))
            {
                if ((int)fieldDefinitionPriority.Value != 0)
                {
                    LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.SetField("ControlPriority", 0);
                }
            }
            else
            {
                if ((int)fieldDefinitionPriority.Value == 0)
                {
                    LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.SetField("ControlPriority", 1);
                }
            }
        }

        /// <summary>
        /// Writes the committed combo value to the named field, then refreshes the description
        /// summary, which reflects these fields.
        /// </summary>
        private void RefreshFromComboBox(string astringFieldName, ComboSelectionCommittedEventArgs e)
        {
            LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.SetField(astringFieldName, e.Value);

            this.logicalControlsDescriptionSummaryUserControl.RefreshUserControl();
        }

        /// <summary>
        /// Resets the description summary model before detaching handlers, so the reload that
        /// follows starts from a fresh summary.
        /// </summary>
        private void HandleProjectEventUnload()
        {
            LogicalControlsControlModel.ResetDescriptionSummaryControlModel();
            DisposeEvents();
        }

        /// <summary>
        /// Reloads through the normal LoadUserControl path with the same base model, then
        /// re-enables custom sizing.
        /// </summary>
        private void HandleProjectEventLoad()
        {
            LoadUserControl(base.UserControlModel);
            this.CustomSizeControls = true;
        }

        /// <summary>
        /// Recurses into every child, whatever its type, so field definition controls nested in
        /// panels, tab pages and split containers are all reached.
        /// </summary>
        private void ResetFieldDefinitions(Control acontrol)
        {
            Control.ControlCollection controlcollection = acontrol.Controls;

            foreach (Control control in controlcollection)
            {
                if (control is FieldDefinitionControl)
                {
                    ((FieldDefinitionControl)control).FieldDefinition = null;
                }

                

                else if (control is NotesFieldDefinitionControl)
                {
                    ((NotesFieldDefinitionControl)control).FieldDefinition = null;
                    
                }
               
                ResetFieldDefinitions(control);
            }
        }

        /// <summary>
        /// Shortcut that always refreshes the bound controls.
        /// </summary>
        private void UpdateUI(PositionEventArgs apea)
        {
            this.UpdateUI(apea, true);
        }

        /// <summary>
        /// Optionally refreshes bound controls, syncs priority when a row is selected, updates the
        /// toolbar, and toggles the hint panel. Focus always returns to the list in finally.
        /// </summary>
        private void UpdateUI(PositionEventArgs apea, bool refreshControls)
        {
            try
            {
                if (refreshControls)
                {
                    RefreshBoundControls();
                }

                // Priority is synced only for a real row; -1 means there is no current element to
                // write to.
                if (apea.Position != -1)
                {
                    SetPriority();
                }

                SetupControlsToolbar();

                if (!this.IsDeactivating)
                {
                    // The hint panel is shown and enabled only with no selection, and brought to
                    // the front so it covers the editors.
                    this.panelHint.Visible = apea.Position == -1;
                    this.panelHint.Enabled = (apea.Position == -1);

                    if (panelHint.Visible)
                    {
                        this.panelHint.BringToFront();
                    }
                }

            }
            finally
            {
                // Runs even when a step above throws, so keyboard focus always goes back to the
                // list.
                this.listViewControlControls.ListView.Select();
                this.listViewControlControls.ListView.Focus();
            }


        }

        private void OnLogicalControlsRefreshed()
        {
            if (LogicalControlsRefreshed != null)
            {
                LogicalControlsRefreshed(this, EventArgs.Empty);
            }
        }

        private void OnControlsFiltered(ControlsFilteredEventArgs e)
        {
            if (ControlsFiltered != null)
            {
                ControlsFiltered(e);
            }
        }

        private void OnControlWizardOpened()
        {
            if (ControlWizardOpened != null)
            {
                ControlWizardOpened(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The handler receives CancelEventArgs whose Cancel reports whether the wizard was
        /// cancelled, even though the event is declared as a plain EventHandler.
        /// </summary>
        private void OnControlWizardClosed(bool cancelled)
        {
            if (ControlWizardClosed != null)
            {
                CancelEventArgs e = new CancelEventArgs();
                e.Cancel = cancelled;
                ControlWizardClosed(this, e);
            }
        }

        /// <summary>
        /// The wizard is shown without blocking; the results are handled later in
        /// ControlWizardForm_Closing, and listeners are told it opened before it appears.
        /// </summary>
        private void OpenControlWizardForm()
        {
            var cwforNew = LogicalControlsControlModel.NewControlWizardFormModel();
            var form = new ControlWizardForm(cwforNew);
            form.Closing += ControlWizardForm_Closing;
            OnControlWizardOpened();

            FormLibrary.Show(form, this);
        }

        /// <summary>
        /// Invalidate and Update repaint the visible list at once, then the current row is redrawn
        /// on its own, but only when a row is selected.
        /// </summary>
        private void RefreshListView()
        {
            listViewControlControls.ListView.Invalidate();
            listViewControlControls.ListView.Update();
            if (this.listViewControlControls.ListViewModel.Position > -1)
            {
                listViewControlControls.ListView.RedrawItems(this.listViewControlControls.ListViewModel.Position, this.listViewControlControls.ListViewModel.Position, false);
            }
        }

        /// <summary>
        /// The selected indices are copied into an array before any Copy call, so the loop works on
        /// a fixed set. For example, with rows 2 and 5 selected, ElementIdAt(2) and ElementIdAt(5)
        /// are each copied once, and then the whole control refreshes.
        /// </summary>
        private void DuplicateFull()
        {
            if (LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.CanDuplicate())
            {
                int [] selectedIndices = new int[listViewControlControls.ListView.SelectedIndices.Count];

                for (int i = 0; i < listViewControlControls.ListView.SelectedIndices.Count; ++i)
                {
                    selectedIndices[i] = listViewControlControls.ListView.SelectedIndices[i];
                }

                for (int i = 0; i < selectedIndices.Length; ++i)
                {
                    int listViewIndex = selectedIndices[i];
                    int id = LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.ElementIdAt(listViewIndex);
                    LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.Copy(id);
                }

                RefreshUserControl();
            }
        }

        /// <summary>
        /// Same selection snapshot and loop as DuplicateFull, but each element goes through
        /// CopyPartial instead of Copy.
        /// </summary>
        private void DuplicatePartial()
        {
            if (LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.CanDuplicate())
            {
                int[] selectedIndices = new int[listViewControlControls.ListView.SelectedIndices.Count];

                for (int i = 0; i < listViewControlControls.ListView.SelectedIndices.Count; ++i)
                {
                    selectedIndices[i] = listViewControlControls.ListView.SelectedIndices[i];
                }

                for (int i = 0; i < selectedIndices.Length; ++i)
                {
                    int listViewIndex = selectedIndices[i];
                    int id = LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.ElementIdAt(listViewIndex);
                    LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.CopyPartial(id);
                }

                RefreshUserControl();
            }
        }

        /// <summary>
        /// A position at or beyond Count, left over after rows were removed, is only traced and
        /// ignored.
        /// </summary>
        private void listViewControlControls_PositionChanged(object aobject, PositionEventArgs apea)
        {
            if (apea.Position >= this.listViewControlControls.ListViewModel.Count)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Detail, this, "listViewControlControls_PositionChanged", "Position no longer valid.");
                return;
            }

            TraceLibrary.WriteLine(HmTraceLevel.Detail, this, "listViewControlControls_PositionChanged");

            // All three editors commit their pending edits before anything is reloaded, so edits
            // to the previous row are written to the model before the new row's values replace
            // them.
            logicalControlConditionEditorUserControl.Commit();
            logicalControlActionEditorUserControl.Commit();
            logicalControlActionEditorUserControlElse.Commit();

            // Passes false so UpdateUI skips its refresh; the single RefreshBoundControls at the
            // end does it after the else-enabled adjustment.
            UpdateUI(apea, false);

            if (ForceRefresh)
            {
                IBindingFieldDefinition fieldDefinitionHasElse = LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.BindingFieldDefinitionNamed("LogicalType_HasElse");
                this.logicalControlActionEditorUserControlElse.Enabled = (bool)fieldDefinitionHasElse.Value;
            }

            RefreshBoundControls();
        }

        /// <summary>
        /// Disables the toolbar while the list changes. Removals refresh the editors and filter
        /// toolbar; additions re-run the filter so new rows appear under the current filter.
        /// </summary>
        private void listViewControlControls_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            TraceLibrary.WriteLine(HmTraceLevel.Detail, this, "listViewControlControls_ItemsChanged");

            // Uses the same monitor as the Delete toolbar case, which also disables and re-enables
            // the toolbar around its work.
            lock (listViewControlControls)
            {
                try
                {
                    this.toolStripControls.Enabled = false;

                    if (e.ItemChangeType == ItemChangeType.ItemsRemoved)
                    {
                        RefreshBoundControls();
                        filterToolbar.RefreshUserControl();
                        // Returning inside try still runs the finally block, so the toolbar is
                        // re-enabled on this path too.
                        return;
                    }

                    if (e.ItemChangeType == ItemChangeType.ItemsAdded)
                    {
                        Filter();

                    }
                }
                finally 
                {
                    this.toolStripControls.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Commits the toggled has-priority value, adjusts priority to match, then refreshes both
        /// priority fields, the summary and the current list row.
        /// </summary>
        private void HasPriority_ValueSet(object sender, EventArgs e)
        {
            LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.Commit();
            SetPriority();
            this.fieldDefinitionControlHasPriority.RefreshControls();
            this.fieldDefinitionControlPriority.RefreshControls();
            this.logicalControlsDescriptionSummaryUserControl.RefreshUserControl();

            RefreshListView();

        }

        /// <summary>
        /// Commits, then writes the has-else value back through SetField and enables the else
        /// editor to match. The flag drops any ValueSet raised while this runs.
        /// </summary>
        private void HasElse_ValueSet(object sender, EventArgs e)
        {
            if (!m_boolCommitting)
            {
                m_boolCommitting = true;
                try
                {
                    LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.Commit();
                    IBindingFieldDefinition fieldDefinitionHasElse = LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.BindingFieldDefinitionNamed("LogicalType_HasElse");
                    LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.SetField("LogicalType_HasElse", (bool)fieldDefinitionHasElse.Value);
                    this.logicalControlActionEditorUserControlElse.Enabled = (bool)fieldDefinitionHasElse.Value;
                    RefreshBoundControls();
                }
                finally
                {
                    m_boolCommitting = false;
                }
            }
        }

        /// <summary>
        /// Only toggles has-else when the control is not evaluated as simple; the toggled value is
        /// written back and the editors refresh.
        /// </summary>
        private void ElseFieldLabel_Click(object sender, EventArgs e)
        {
            if (!(Boolean) fieldDefinitionControlEvaluateAsSimple.FieldDefinition.Value)
            {
                IBindingFieldDefinition fieldDefinitionHasElse = LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.BindingFieldDefinitionNamed("LogicalType_HasElse");
                fieldDefinitionHasElse.Value = !((bool)fieldDefinitionHasElse.Value);
                LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.SetField("LogicalType_HasElse", (bool)fieldDefinitionHasElse.Value);
                RefreshBoundControls();
            }
        }

        /// <summary>
        /// Each combo handler writes one named field and then repaints the current list row so the
        /// row text shows the new value.
        /// </summary>
        private void fieldDefintiionControlIf_ComboSelectionCommitted(object sender, Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs e)
        {
            RefreshFromComboBox("IdahoControl_ControlCondition", e);
            RefreshListView();
        }

        private void fieldDefinitionControlThen_ComboSelectionCommitted(object sender, Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs e)
        {
            RefreshFromComboBox("IdahoControl_ControlAction", e);
            RefreshListView();
        }

        private void fieldDefintiionControlElse_ComboSelectionCommitted(object sender, Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs e)
        {
            RefreshFromComboBox("LogicalType_ElseAction", e);
            RefreshListView();
        }

        private void fieldDefinitionControlPriority_ComboSelectionCommitted(object sender, Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs e)
        {
            RefreshFromComboBox("ControlPriority", e);
            RefreshListView();
        }

        /// <summary>
        /// Dispatches on the clicked item's Tag. Separators and the control sets button match no
        /// case here, and the duplicate button has an empty Tag and uses its own ButtonClick
        /// handler.
        /// </summary>
        private void toolStripControls_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            string stringClicked = (string)e.ClickedItem.Tag;

            switch (stringClicked)
            {
                case "New":
                    // The new control type is set before AddNew so that the added row is a logical
                    // type.
                    LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.NewControlType = ControlTypeEnum.LogicalType;
                    LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.AddNew();
                    break;
                case "Delete":
                    lock (listViewControlControls)
                    {
                        try
                        {
                            this.toolStripControls.Enabled = false;
                            this.listViewControlControls.DeleteSelectedItems();
                        }
                        finally
                        {
                            this.toolStripControls.Enabled = true;
                        }
                    }
                    break;
                case "Duplicate":
                    DuplicateFull();
                    break;
                case "Refresh":
                    FullUIRefresh();
                    break;
                case "Import":
                    // A full UI refresh follows import so that the list and filter toolbar show
                    // the imported controls.
                    LogicalControlsControlModel.ImportLogicalControls(this);
                    FullUIRefresh();
                    break;
                case "Export":
                    LogicalControlsControlModel.ExportLogicalControls(this);
                    break;
                case "Report":
                    // IsReporting is true only while OpenReport runs, so control summaries can
                    // render differently for the report.
                    ControlSummaryFieldBase.IsReporting = true;
                    LogicalControlsControlModel.OpenReport(this);
                    ControlSummaryFieldBase.IsReporting = false;
                    break;
                case "ControlWizard":
                    OpenControlWizardForm();
                    break;
                case "Help":
                    HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TOC, "31208");
                    break;
            }

        }

        /// <summary>
        /// The sender carries the new bool value itself, not the raising control. It is written to
        /// the field, and the current row's documentation column is redrawn.
        /// </summary>
        private void logicalControlsDescriptionSummaryUserControl_DefineDescriptionChanged(object sender, EventArgs e)
        {
            LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.SetField("IdahoControl_DefineDescription", (bool)sender);
            this.listViewControlControls.RefreshListView(this.listViewControlControls.ListViewModel.Position, ListViewRedrawMode.Documentation);
            RefreshBoundControls();
        }

        /// <summary>
        /// As with the define-description handler, the sender is the new description string.
        /// </summary>
        private void logicalControlsDescriptionSummaryUserControl_DescriptionChanged(object sender, EventArgs e)
        {
            LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.SetField("IdahoControl_Description", (string)sender);
            this.listViewControlControls.RefreshListView(this.listViewControlControls.ListViewModel.Position, ListViewRedrawMode.Documentation);
            RefreshBoundControls();
        }

        /// <summary>
        /// Replays the stored define-description value through its handler on each tab switch, so
        /// the list row and the bound controls are redrawn.
        /// </summary>
        private void tabControlLogicalControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool definedescription = (bool)LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.BindingFieldDefinitionNamed("IdahoControl_DefineDescription").Value;
            logicalControlsDescriptionSummaryUserControl_DefineDescriptionChanged(definedescription, EventArgs.Empty);
        }

        private void aformLogicalControlSets_ReportStarted(object sender, EventArgs e)
        {
            Syrofen.Water.Forms.Support.Components.LogicalControls.ControlSummaryFieldBase.IsReporting = true;
        }

        private void aformLogicalControlSets_ReportFinished(object sender, EventArgs e)
        {
            Syrofen.Water.Forms.Support.Components.LogicalControls.ControlSummaryFieldBase.IsReporting = false;
        }

        /// <summary>
        /// Sets ControlType to SimpleType or LogicalType from the checkbox. It redraws the row's
        /// conditions and documentation, and disables the else editor when simple.
        /// </summary>
        private void EvaluateAsSimple_ValueSet(object sender, EventArgs e)
        {
            bool evaluateAsSimple = (bool)fieldDefinitionControlEvaluateAsSimple.FieldDefinition.Value;

            if (evaluateAsSimple)
            {
                LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.SetField("ControlType", ControlTypeEnum.SimpleType);
            }
            else
            {
                LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.SetField("ControlType", ControlTypeEnum.LogicalType);
            }

            this.listViewControlControls.RefreshListView(this.listViewControlControls.ListViewModel.Position, ListViewRedrawMode.Conditions);
            this.listViewControlControls.RefreshListView(this.listViewControlControls.ListViewModel.Position, ListViewRedrawMode.Documentation);

            this.logicalControlActionEditorUserControlElse.Enabled = !evaluateAsSimple;
            RefreshBoundControls();
        }

        /// <summary>
        /// If the menu has more than two items, its last two are removed. One item is then
        /// appended: with one row selected it names that row, with several it uses generic text,
        /// and with none nothing is added.
        /// </summary>
        private void listViewControlControls_MenuRequested(object aobject, ListViewControlMenuEventArgs e)
        {
            if (e.ContextMenu.MenuItems.Count > 2)
            {
                e.ContextMenu.MenuItems.RemoveAt(e.ContextMenu.MenuItems.Count - 1);
                e.ContextMenu.MenuItems.RemoveAt(e.ContextMenu.MenuItems.Count - 1);
            }

            MenuItem menuitem = null;

            if (this.listViewControlControls.ListView.SelectedIndices.Count == 1)
            {
                menuitem = new MenuItem(TextManager.Current[this.toolStripMenuItemEditControlSetsForSelection.Name, this.listViewControlControls.ListViewModel.GetRowLabelAt(this.listViewControlControls.ListViewModel.Position)], EditControlSetsForSingleSelection);
            }
            else if (this.listViewControlControls.ListView.SelectedIndices.Count > 1)
            {
                menuitem = new MenuItem(TextManager.Current[this.toolStripMenuItemEditControlSetsForSelection.Name, TextManager.Current["SelectedControlsMenuText"]], EditControlSetsForSelection);
            }

            if (menuitem != null)
            {
                e.ContextMenu.MenuItems.Add(menuitem);
            }
        }

        private void splitterControls_SplitterMoved(object sender, SplitterEventArgs e)
        {
            
        }

        /// <summary>
        /// Attached to the priority field's label. It flips has-priority only when the control is
        /// not evaluated as simple, then syncs priority and redraws the row.
        /// </summary>
        private void HasPriorityFieldLabel_Click(object sender, EventArgs e)
        {
            if (!(Boolean)fieldDefinitionControlEvaluateAsSimple.FieldDefinition.Value)
            {
                IBindingFieldDefinition fieldDefinitionHasPriority = LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.BindingFieldDefinitionNamed("LogicalType_HasPriority");
                fieldDefinitionHasPriority.Value = !((bool)fieldDefinitionHasPriority.Value);
                LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.SetField("LogicalType_HasPriority", (bool)fieldDefinitionHasPriority.Value);
                SetPriority();
                RefreshBoundControls();
                this.listViewControlControls.RefreshListView(this.listViewControlControls.ListViewModel.Position, ListViewRedrawMode.Documentation);
            }
        }

        /// <summary>
        /// The flag makes a FilterExecuted raised during the toolbar refresh or the model Filter
        /// call return at once, instead of filtering again.
        /// </summary>
        private void filterToolbar_FilterExecuted(Syrofen.Water.Forms.EditorModel.Components.LogicalControls.FilterExecutedEventArgs e)
        {
            if (!m_boolIsFiltering)
            {
                m_boolIsFiltering = true;
                try
                {
                    if (e.RequiresRefresh)
                    {
                        filterToolbar.RefreshUserControl();
                    }
                    LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.Filter();
                }
                finally
                {
                    m_boolIsFiltering = false;
                }
            }
        }

        private void ControlListViewEditorModel_ControlsFiltered(Syrofen.Water.Forms.EditorModel.Components.LogicalControls.ControlsFilteredEventArgs e)
        {
            OnControlsFiltered(e);
        }

        /// <summary>
        /// The wait cursor covers the model's sort and filter; AfterSortAndFilter restores the
        /// default cursor.
        /// </summary>
        private void ControlListViewEditorModel_BeforeSortAndFilter(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
        }

        private void ControlListViewEditorModel_AfterSortAndFilter(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Shared by the condition editor and both action editors; any summary change refreshes the
        /// description and repaints the current row.
        /// </summary>
        private void logicalControlConditionEditorUserControl_SummaryRefreshed(object sender, EventArgs e)
        {
            logicalControlsDescriptionSummaryUserControl.RefreshUserControl();
            RefreshListView();
        }

        /// <summary>
        /// Only an OK result rebuilds the data. Condition IDs are reset, and each condition's
        /// summary is regenerated by moving Position from 0 to Count-1. Action IDs are then reset
        /// and every view is refreshed under the progress form.
        /// </summary>
        private void ControlWizardForm_Closing(object sender, CancelEventArgs e)
        {
            if ((sender as Form).DialogResult == DialogResult.OK)
            {
                try
                {
                    StartAnimation(TextManager.Current["PleaseWait"]);
                    ShowAnimationForm();

                    LogicalControlsControlModel.LogicalControlConditionEditorUserControlModel.ControlConditionEditorUserControlModel.ControlConditionEditorModel.ResetIDs();

                    int maxElements = LogicalControlsControlModel.LogicalControlConditionEditorUserControlModel.ControlConditionEditorUserControlModel.ControlConditionEditorModel.Count;

                    // For example, with three conditions, Position is set to 0, 1 and 2 in turn,
                    // and RefreshSummary(false) runs at each.
                    for (int i = 0; i < maxElements; ++i)
                    {
                        LogicalControlsControlModel.LogicalControlConditionEditorUserControlModel.ControlConditionEditorUserControlModel.ControlConditionEditorModel.Position = i;
                        LogicalControlsControlModel.LogicalControlConditionEditorUserControlModel.ControlConditionEditorUserControlModel.ControlConditionEditorModel.RefreshSummary(false);
                    }

                    LogicalControlsControlModel.LogicalControlActionEditorUserControlModel.ControlActionEditorUserControlModel.ControlActionEditorModel.ResetIDs();
                    this.filterToolbar.FullRefresh();
                    RefreshUserControl();
                    this.filterToolbar.RefreshUserControl();
                    this.filterToolbar.FullRefresh();
                    this.logicalControlConditionEditorUserControl.RefreshCollection = true;
                    this.logicalControlConditionEditorUserControl.RefreshUserControl();
                    this.logicalControlActionEditorUserControl.RefreshCollection = true;
                    this.logicalControlActionEditorUserControl.RefreshUserControl();
                }
                finally
                {
                    // The progress form closes even if the rebuild throws.
                    StopAnimation();
                }
            }

            // Raised for every close result; only DialogResult.Cancel reports as cancelled, so for
            // example Abort reports false.
            OnControlWizardClosed((sender as Form).DialogResult == DialogResult.Cancel);

        }

        /// <summary>
        /// Condition changes only repaint the current list row; the list's model is not reloaded.
        /// </summary>
        private void logicalControlConditionEditorUserControl_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            RefreshListView();
        }

        /// <summary>
        /// Clearing the items means the column header shows an empty context menu.
        /// </summary>
        private void listViewControlControls_HeaderMenuRequested(object aobject, ListViewControlMenuEventArgs e)
        {
            e.ContextMenu.MenuItems.Clear();
        }

        /// <summary>
        /// When no control sets exist, the user is offered to create one first; otherwise the set
        /// editor opens directly.
        /// </summary>
        private void toolStripMenuItemControlSets_Click(object sender, EventArgs e)
        {
            if (!LogicalControlsControlModel.ControlSetsAvailable())
            {
                this.CheckForControlSets();
            }
            else
            {
                OpenControlSetEditor();
            }

        }

        /// <summary>
        /// Opens the control set editor modally for all controls, with no preselected ids.
        /// </summary>
        private void OpenControlSetEditor()
        {
            SyrofenFormModel syrofenformmodel = LogicalControlsControlModel.NewControlSetEditorFormModel();
            ControlSetEditorForm form = new ControlSetEditorForm(syrofenformmodel);
            FormLibrary.ShowDialog(form, this, true);
        }

        private void toolStripMenuItemEditControlSetsForSelection_Click(object sender, EventArgs e)
        {
            EditControlSetsForSelection(sender, e);
        }

        /// <summary>
        /// After the modal manager closes, the filter toolbar refreshes so added or removed sets
        /// appear.
        /// </summary>
        private void toolStripMenuItemAddRemoveControlSets_Click(object sender, EventArgs e)
        {
            LogicalControlSetManagerEditorForm form = new LogicalControlSetManagerEditorForm(LogicalControlsControlModel.LogicalControlSetManagerFormModel);
            FormLibrary.ShowDialog(form, this, true);
            this.filterToolbar.RefreshUserControl();
        }

        /// <summary>
        /// Builds a one-id collection from the element at the list's Position and opens the set
        /// editor for it.
        /// </summary>
        private void EditControlSetsForSingleSelection(Object sender, EventArgs e)
        {
            if (!LogicalControlsControlModel.ControlSetsAvailable())
            {
                this.CheckForControlSets();
            }
            else
            {
                HmIDCollection idCollection = new HmIDCollection();
                idCollection.Add(this.LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.ElementIdAt(this.listViewControlControls.ListViewModel.Position));

                SyrofenFormModel syrofenformmodel = LogicalControlsControlModel.NewControlSetEditorFormModel(idCollection);
                ControlSetEditorForm form = new ControlSetEditorForm(syrofenformmodel);
                FormLibrary.ShowDialog(form, this, true);
            }
        }

        /// <summary>
        /// Collects the element id of every selected row, in selection order, and opens one set
        /// editor for all of them.
        /// </summary>
        private void EditControlSetsForSelection(Object sender, EventArgs e)
        {
            if (!LogicalControlsControlModel.ControlSetsAvailable())
            {
                this.CheckForControlSets();
            }
            else
            {
                HmIDCollection idCollection = new HmIDCollection();

                for (int i = 0; i < this.listViewControlControls.ListView.SelectedIndices.Count; ++i)
                {
                    int selectedidx = this.listViewControlControls.ListView.SelectedIndices[i];
                    idCollection.Add(this.LogicalControlsControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.ElementIdAt(selectedidx));
                }

                SyrofenFormModel syrofenformmodel = LogicalControlsControlModel.NewControlSetEditorFormModel(idCollection);
                ControlSetEditorForm form = new ControlSetEditorForm(syrofenformmodel);
                FormLibrary.ShowDialog(form, this, true);
            }
        }

        /// <summary>
        /// Asks whether to create a set. On Yes, it prompts for a label with the model's default
        /// prefilled; on OK it adds the set, refreshes the toolbar and opens the set editor.
        /// </summary>
        void CheckForControlSets()
        {
            if (MessageBoxLibrary.ShowQuestion(this,
                                               TextManager.Current["NoControlsAvailableEditThem"],
                                               TextManager.Current["NoControlsAvailableTitle"]) == DialogResult.Yes)
            {
                InputBoxForm inputboxform =
                    new InputBoxForm(TextManager.Current["ControlSetInputBoxLabel"],
                                     TextManager.Current["ControlSetInputBoxGroup"],
                                     LogicalControlsControlModel.DefaultControlSetLabel(),
                                     256,
                                     null,
                                     false,
                                     false
                        );

                if (FormLibrary.ShowDialog(inputboxform, this, false) == DialogResult.OK)
                {
                    this.LogicalControlsControlModel.AddControlSet(inputboxform.InputText);
                    this.filterToolbar.RefreshUserControl();
                    OpenControlSetEditor();
                }
            }
        }

        /// <summary>
        /// Before the drop-down shows, the selection item's text and enabled state are set from the
        /// selection count. One row uses its label, several use generic text, and none disables the
        /// item.
        /// </summary>
        private void toolStripSplitButtonControlSets_DropDownOpening(object sender, EventArgs e)
        {
            if (this.listViewControlControls.ListView.SelectedIndices.Count == 1)
            {
                this.toolStripMenuItemEditControlSetsForSelection.Enabled = true;
                this.toolStripMenuItemEditControlSetsForSelection.Text = TextManager.Current[this.toolStripMenuItemEditControlSetsForSelection.Name, this.listViewControlControls.ListViewModel.GetRowLabelAt(this.listViewControlControls.ListViewModel.Position)];
            }
            else if (this.listViewControlControls.ListView.SelectedIndices.Count > 1)
            {
                this.toolStripMenuItemEditControlSetsForSelection.Enabled = true;
                this.toolStripMenuItemEditControlSetsForSelection.Text = TextManager.Current[this.toolStripMenuItemEditControlSetsForSelection.Name, TextManager.Current["SelectedControlsMenuText"]];
            }
            else
            {
                this.toolStripMenuItemEditControlSetsForSelection.Enabled = false;
            }
        }

        private void toolStripMenuItemDuplicateFull_Click(object sender, EventArgs e)
        {
            DuplicateFull();
        }

        private void toolStripMenuItemDuplicatePartial_Click(object sender, EventArgs e)
        {
            DuplicatePartial();
        }

        /// <summary>
        /// Both the button part of the split button and its Full item duplicate fully; only the
        /// Partial item uses CopyPartial.
        /// </summary>
        private void toolStripSplitButtonDuplicate_ButtonClick(object sender, EventArgs e)
        {
            DuplicateFull();
        }

        #endregion event handlers
    }
}
