using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Water.Forms.EditorModel.Components.LogicalControls;
using Syrofen.Water.Forms.Application.Components.LogicalControls;


namespace Syrofen.Water.Forms.UserControls.Components.LogicalControls
{
  public partial class ControlConditionTabPageUserControl : SyrofenUserControl
  {
    private System.Windows.Forms.Panel panelConditionsLeft;
    private Syrofen.Framework.Windows.Forms.Components.VirtualListViewControl listViewControlConditions;
    private System.Windows.Forms.Panel panelConditionsRight;
    private LogicalControlsDescriptionSummaryUserControl logicalControlsDescriptionSummaryUserControl;
    private System.Windows.Forms.Panel panelConditionsInnerLeft;
    private System.Windows.Forms.Splitter splitterVertical;
    private System.Windows.Forms.Panel panelConditionsInnerRight;
    private ControlFilterToolbarControl filterToolbar;
    private ControlConditionEditorUserControl controlConditionEditorUserControl;
    private Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripConditions;
    private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonNew;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSimple;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemComposite;
    private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
    private System.Windows.Forms.ToolStripButton toolStripButtonDuplicate;
    private System.Windows.Forms.ToolStripButton toolStripButtonRefresh;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator;
    private System.Windows.Forms.ToolStripButton toolStripButtonReport;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripButton toolStripButtonHelp;
    private System.ComponentModel.Container components = null;

    // Events

    public event        EventHandler        	ToolbarClicked;
    public event        ControlsFilteredDelegate ControlsFiltered;
        

		public ControlConditionTabPageUserControl()
    {
      InitializeComponent();
    }
    protected override void Dispose(bool disposing)
    {
      if(disposing && (components != null))
      {
        components.Dispose();
        IsControlDisposed = true;
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlConditionTabPageUserControl));
			this.panelConditionsLeft = new System.Windows.Forms.Panel();
			this.listViewControlConditions = new Syrofen.Framework.Windows.Forms.Components.VirtualListViewControl();
			this.filterToolbar = new Syrofen.Water.Forms.UserControls.Components.LogicalControls.ControlFilterToolbarControl();
			this.toolStripConditions = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
			this.toolStripDropDownButtonNew = new System.Windows.Forms.ToolStripDropDownButton();
			this.toolStripMenuItemSimple = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemComposite = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonDuplicate = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonRefresh = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonReport = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
			this.panelConditionsRight = new System.Windows.Forms.Panel();
			this.panelConditionsInnerRight = new System.Windows.Forms.Panel();
			this.logicalControlsDescriptionSummaryUserControl = new Syrofen.Water.Forms.UserControls.Components.LogicalControls.LogicalControlsDescriptionSummaryUserControl();
			this.splitterVertical = new System.Windows.Forms.Splitter();
			this.panelConditionsInnerLeft = new System.Windows.Forms.Panel();
			this.controlConditionEditorUserControl = new Syrofen.Water.Forms.UserControls.Components.LogicalControls.ControlConditionEditorUserControl();
			this.panelConditionsLeft.SuspendLayout();
			this.toolStripConditions.SuspendLayout();
			this.panelConditionsRight.SuspendLayout();
			this.panelConditionsInnerRight.SuspendLayout();
			this.panelConditionsInnerLeft.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelConditionsLeft
			// 
			this.panelConditionsLeft.Controls.Add(this.listViewControlConditions);
			this.panelConditionsLeft.Controls.Add(this.filterToolbar);
			this.panelConditionsLeft.Controls.Add(this.toolStripConditions);
			resources.ApplyResources(this.panelConditionsLeft, "panelConditionsLeft");
			this.panelConditionsLeft.Name = "panelConditionsLeft";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelConditionsLeft, ((bool)(resources.GetObject("panelConditionsLeft.ShowHelp"))));
			// 
			// listViewControlConditions
			// 
			this.listViewControlConditions.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.listViewControlConditions, "listViewControlConditions");
			this.listViewControlConditions.ListViewLargeImageList = null;
			this.listViewControlConditions.ListViewModel = null;
			this.listViewControlConditions.ListViewSmallImageList = null;
			this.listViewControlConditions.Name = "listViewControlConditions";
			this.listViewControlConditions.OverrideDoubleClick = false;
			this.listViewControlConditions.Position = -1;
			this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlConditions, ((bool)(resources.GetObject("listViewControlConditions.ShowHelp"))));
			this.listViewControlConditions.HeaderMenuRequested += new Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuRequestedHandler(this.listViewControlConditions_HeaderMenuRequested);
			this.listViewControlConditions.MenuRequested += new Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuRequestedHandler(this.listViewControlConditions_MenuRequested);
			this.listViewControlConditions.ConfirmDeleteRequested += new System.ComponentModel.CancelEventHandler(this.listViewControlConditions_ConfirmDeleteRequested);
			// 
			// filterToolbar
			// 
			resources.ApplyResources(this.filterToolbar, "filterToolbar");
			this.filterToolbar.SyrofenContainerControlModel = null;
			this.filterToolbar.Name = "filterToolbar";
			this.helpProviderSyrofenForm.SetShowHelp(this.filterToolbar, ((bool)(resources.GetObject("filterToolbar.ShowHelp"))));
			this.filterToolbar.FilterExecuted += new Syrofen.Water.Forms.UserControls.Components.LogicalControls.ControlFilterToolbarControl.FilterExecutedDelegate(this.filterToolbar_FilterExecuted);
			// 
			// toolStripConditions
			// 
			this.toolStripConditions.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripConditions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownButtonNew,
            this.toolStripButtonDelete,
            this.toolStripButtonDuplicate,
            this.toolStripButtonRefresh,
            this.toolStripSeparator,
            this.toolStripButtonReport,
            this.toolStripSeparator1,
            this.toolStripButtonHelp});
			resources.ApplyResources(this.toolStripConditions, "toolStripConditions");
			this.toolStripConditions.Name = "toolStripConditions";
			this.toolStripConditions.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripConditions_ItemClicked);
			// 
			// toolStripDropDownButtonNew
			// 
			this.toolStripDropDownButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripDropDownButtonNew.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemSimple,
            this.toolStripMenuItemComposite});
			resources.ApplyResources(this.toolStripDropDownButtonNew, "toolStripDropDownButtonNew");
			this.toolStripDropDownButtonNew.Name = "toolStripDropDownButtonNew";
			this.toolStripDropDownButtonNew.Tag = "New";
			// 
			// toolStripMenuItemSimple
			// 
			this.toolStripMenuItemSimple.Name = "toolStripMenuItemSimple";
			resources.ApplyResources(this.toolStripMenuItemSimple, "toolStripMenuItemSimple");
			// 
			// toolStripMenuItemComposite
			// 
			this.toolStripMenuItemComposite.Name = "toolStripMenuItemComposite";
			resources.ApplyResources(this.toolStripMenuItemComposite, "toolStripMenuItemComposite");
			// 
			// toolStripButtonDelete
			// 
			this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonDelete, "toolStripButtonDelete");
			this.toolStripButtonDelete.Name = "toolStripButtonDelete";
			this.toolStripButtonDelete.Tag = "Delete";
			// 
			// toolStripButtonDuplicate
			// 
			this.toolStripButtonDuplicate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonDuplicate, "toolStripButtonDuplicate");
			this.toolStripButtonDuplicate.Name = "toolStripButtonDuplicate";
			this.toolStripButtonDuplicate.Tag = "Duplicate";
			// 
			// toolStripButtonRefresh
			// 
			this.toolStripButtonRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonRefresh, "toolStripButtonRefresh");
			this.toolStripButtonRefresh.Name = "toolStripButtonRefresh";
			this.toolStripButtonRefresh.Tag = "Refresh";
			// 
			// toolStripSeparator
			// 
			this.toolStripSeparator.Name = "toolStripSeparator";
			resources.ApplyResources(this.toolStripSeparator, "toolStripSeparator");
			// 
			// toolStripButtonReport
			// 
			this.toolStripButtonReport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonReport, "toolStripButtonReport");
			this.toolStripButtonReport.Name = "toolStripButtonReport";
			this.toolStripButtonReport.Tag = "Report";
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// toolStripButtonHelp
			// 
			this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonHelp, "toolStripButtonHelp");
			this.toolStripButtonHelp.Name = "toolStripButtonHelp";
			this.toolStripButtonHelp.Click += new System.EventHandler(this.toolStripButtonHelp_Click);
			// 
			// panelConditionsRight
			// 
			resources.ApplyResources(this.panelConditionsRight, "panelConditionsRight");
			this.panelConditionsRight.Controls.Add(this.panelConditionsInnerRight);
			this.panelConditionsRight.Controls.Add(this.splitterVertical);
			this.panelConditionsRight.Controls.Add(this.panelConditionsInnerLeft);
			this.panelConditionsRight.Name = "panelConditionsRight";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelConditionsRight, ((bool)(resources.GetObject("panelConditionsRight.ShowHelp"))));
			// 
			// panelConditionsInnerRight
			// 
			this.panelConditionsInnerRight.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelConditionsInnerRight.Controls.Add(this.logicalControlsDescriptionSummaryUserControl);
			resources.ApplyResources(this.panelConditionsInnerRight, "panelConditionsInnerRight");
			this.panelConditionsInnerRight.Name = "panelConditionsInnerRight";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelConditionsInnerRight, ((bool)(resources.GetObject("panelConditionsInnerRight.ShowHelp"))));
			// 
			// logicalControlsDescriptionSummaryUserControl
			// 
			resources.ApplyResources(this.logicalControlsDescriptionSummaryUserControl, "logicalControlsDescriptionSummaryUserControl");
			this.logicalControlsDescriptionSummaryUserControl.SyrofenContainerControlModel = null;
			this.logicalControlsDescriptionSummaryUserControl.Name = "logicalControlsDescriptionSummaryUserControl";
			this.logicalControlsDescriptionSummaryUserControl.ResetToDefaultValue = true;
			this.helpProviderSyrofenForm.SetShowHelp(this.logicalControlsDescriptionSummaryUserControl, ((bool)(resources.GetObject("logicalControlsDescriptionSummaryUserControl.ShowHelp"))));
			// 
			// splitterVertical
			// 
			resources.ApplyResources(this.splitterVertical, "splitterVertical");
			this.splitterVertical.Name = "splitterVertical";
			this.helpProviderSyrofenForm.SetShowHelp(this.splitterVertical, ((bool)(resources.GetObject("splitterVertical.ShowHelp"))));
			this.splitterVertical.TabStop = false;
			// 
			// panelConditionsInnerLeft
			// 
			this.panelConditionsInnerLeft.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelConditionsInnerLeft.Controls.Add(this.controlConditionEditorUserControl);
			resources.ApplyResources(this.panelConditionsInnerLeft, "panelConditionsInnerLeft");
			this.panelConditionsInnerLeft.Name = "panelConditionsInnerLeft";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelConditionsInnerLeft, ((bool)(resources.GetObject("panelConditionsInnerLeft.ShowHelp"))));
			// 
			// controlConditionEditorUserControl
			// 
			resources.ApplyResources(this.controlConditionEditorUserControl, "controlConditionEditorUserControl");
			this.controlConditionEditorUserControl.SyrofenContainerControlModel = null;
			this.controlConditionEditorUserControl.IsBinding = false;
			this.controlConditionEditorUserControl.IsControlEditing = false;
			this.controlConditionEditorUserControl.Name = "controlConditionEditorUserControl";
			this.controlConditionEditorUserControl.SummaryRefreshed += new System.EventHandler(this.controlConditionEditorUserControl_SummaryRefreshed);
			// 
			// ControlConditionTabPageUserControl
			// 
			this.Controls.Add(this.panelConditionsLeft);
			this.Controls.Add(this.panelConditionsRight);
			this.Name = "ControlConditionTabPageUserControl";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			resources.ApplyResources(this, "$this");
			this.panelConditionsLeft.ResumeLayout(false);
			this.panelConditionsLeft.PerformLayout();
			this.toolStripConditions.ResumeLayout(false);
			this.toolStripConditions.PerformLayout();
			this.panelConditionsRight.ResumeLayout(false);
			this.panelConditionsInnerRight.ResumeLayout(false);
			this.panelConditionsInnerLeft.ResumeLayout(false);
			this.ResumeLayout(false);
    }
  }
}
