namespace Syrofen.StormSewer.Forms.Support
{
    partial class WeirDepthCoefficientEditorForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WeirDepthCoefficientEditorForm));
            this.panelOuter = new System.Windows.Forms.SplitContainer();
            this.supportElementListViewControlWeirDepthCoefficient = new Syrofen.Framework.Windows.Forms.Components.SupportElementListViewControl();
            this.buttonFocus = new System.Windows.Forms.Button();
            this.tabControlWeirDepth = new System.Windows.Forms.TabControl();
            this.tabPageWeirDepth = new System.Windows.Forms.TabPage();
            this.panelRight = new System.Windows.Forms.SplitContainer();
            this.cfdcWeirDepthCoefficient = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.toolBarWeirDepthCoefficient = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            this.toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.lineChartControlWeirDepthCoefficient = new Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl();
            this.tabPageNotes = new System.Windows.Forms.TabPage();
            this.notesFieldDefinitionControl = new Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl();
            this.tabPageLibrary = new System.Windows.Forms.TabPage();
            this.listViewControlLibrary = new Syrofen.Framework.Windows.Forms.Components.ListViewControlEx();
            this.panelOuter.Panel1.SuspendLayout();
            this.panelOuter.Panel2.SuspendLayout();
            this.panelOuter.SuspendLayout();
            this.tabControlWeirDepth.SuspendLayout();
            this.tabPageWeirDepth.SuspendLayout();
            this.panelRight.Panel1.SuspendLayout();
            this.panelRight.Panel2.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.toolBarWeirDepthCoefficient.SuspendLayout();
            this.tabPageNotes.SuspendLayout();
            this.tabPageLibrary.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelOuter
            // 
            resources.ApplyResources(this.panelOuter, "panelOuter");
            this.panelOuter.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.panelOuter.Name = "panelOuter";
            // 
            // panelOuter.Panel1
            // 
            this.panelOuter.Panel1.Controls.Add(this.supportElementListViewControlWeirDepthCoefficient);
            this.panelOuter.Panel1.Controls.Add(this.buttonFocus);
            // 
            // panelOuter.Panel2
            // 
            this.panelOuter.Panel2.Controls.Add(this.tabControlWeirDepth);
            // 
            // supportElementListViewControlWeirDepthCoefficient
            // 
            this.supportElementListViewControlWeirDepthCoefficient.CanEditDelegate = null;
            this.supportElementListViewControlWeirDepthCoefficient.ClearContextMenu = true;
            resources.ApplyResources(this.supportElementListViewControlWeirDepthCoefficient, "supportElementListViewControlWeirDepthCoefficient");
            this.supportElementListViewControlWeirDepthCoefficient.SyrofenContainerControlModel = null;
            this.supportElementListViewControlWeirDepthCoefficient.IsDuplicable = true;
            this.supportElementListViewControlWeirDepthCoefficient.IsEditable = false;
            this.supportElementListViewControlWeirDepthCoefficient.IsGraphable = false;
            this.supportElementListViewControlWeirDepthCoefficient.IsReportable = true;
            this.supportElementListViewControlWeirDepthCoefficient.IsSynchronizableObject = true;
            this.supportElementListViewControlWeirDepthCoefficient.Name = "supportElementListViewControlWeirDepthCoefficient";
            this.supportElementListViewControlWeirDepthCoefficient.SupportsBatchLibraryImport = false;
            this.supportElementListViewControlWeirDepthCoefficient.SupportsComputations = false;
            this.supportElementListViewControlWeirDepthCoefficient.SupportsHelpButton = true;
            this.supportElementListViewControlWeirDepthCoefficient.SupportsImport = false;
            this.supportElementListViewControlWeirDepthCoefficient.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.WeirDepthCoefficientListViewEditorModel_PositionChanged);
            this.supportElementListViewControlWeirDepthCoefficient.ToolbarClicked += new System.EventHandler(this.supportElementListViewControlWeirDepthCoefficient_ToolbarClicked);
            this.supportElementListViewControlWeirDepthCoefficient.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.WeirDepthCoefficientListViewEditorModel_ItemsChanged);
            this.supportElementListViewControlWeirDepthCoefficient.HelpClicked += new System.EventHandler(this.supportElementListViewControlWeirDepthCoefficient_HelpClicked);
            this.supportElementListViewControlWeirDepthCoefficient.NewClicked += new System.EventHandler(this.supportElementListViewControlWeirDepthCoefficient_NewClicked);
            this.supportElementListViewControlWeirDepthCoefficient.SynchronizationExecuted += new System.EventHandler(this.supportElementListViewControlWeirDepthCoefficient_SynchronizationExecuted);
            // 
            // buttonFocus
            // 
            resources.ApplyResources(this.buttonFocus, "buttonFocus");
            this.buttonFocus.Name = "buttonFocus";
            this.buttonFocus.UseVisualStyleBackColor = true;
            // 
            // tabControlWeirDepth
            // 
            this.tabControlWeirDepth.Controls.Add(this.tabPageWeirDepth);
            this.tabControlWeirDepth.Controls.Add(this.tabPageNotes);
            this.tabControlWeirDepth.Controls.Add(this.tabPageLibrary);
            resources.ApplyResources(this.tabControlWeirDepth, "tabControlWeirDepth");
            this.tabControlWeirDepth.Name = "tabControlWeirDepth";
            this.tabControlWeirDepth.SelectedIndex = 0;
            // 
            // tabPageWeirDepth
            // 
            this.tabPageWeirDepth.Controls.Add(this.panelRight);
            resources.ApplyResources(this.tabPageWeirDepth, "tabPageWeirDepth");
            this.tabPageWeirDepth.Name = "tabPageWeirDepth";
            // 
            // panelRight
            // 
            resources.ApplyResources(this.panelRight, "panelRight");
            this.panelRight.Name = "panelRight";
            // 
            // panelRight.Panel1
            // 
            this.panelRight.Panel1.Controls.Add(this.cfdcWeirDepthCoefficient);
            this.panelRight.Panel1.Controls.Add(this.toolBarWeirDepthCoefficient);
            // 
            // panelRight.Panel2
            // 
            this.panelRight.Panel2.Controls.Add(this.lineChartControlWeirDepthCoefficient);
            // 
            // cfdcWeirDepthCoefficient
            // 
            this.cfdcWeirDepthCoefficient.CollectionDomainFieldDefinition = null;
            resources.ApplyResources(this.cfdcWeirDepthCoefficient, "cfdcWeirDepthCoefficient");
            this.cfdcWeirDepthCoefficient.Name = "cfdcWeirDepthCoefficient";
            this.cfdcWeirDepthCoefficient.NoCollectionDisplayText = "<No Collection>";
            this.cfdcWeirDepthCoefficient.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.cfdcWeirDepthCoefficient_PositionChanged);
            // 
            // toolBarWeirDepthCoefficient
            // 
            this.toolBarWeirDepthCoefficient.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNew,
            this.toolStripButtonDelete});
            resources.ApplyResources(this.toolBarWeirDepthCoefficient, "toolBarWeirDepthCoefficient");
            this.toolBarWeirDepthCoefficient.Name = "toolBarWeirDepthCoefficient";
            // 
            // toolStripButtonNew
            // 
            this.toolStripButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonNew, "toolStripButtonNew");
            this.toolStripButtonNew.Name = "toolStripButtonNew";
            this.toolStripButtonNew.Click += new System.EventHandler(this.toolStripButtonNew_Click);
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDelete, "toolStripButtonDelete");
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Click += new System.EventHandler(this.toolStripButtonDelete_Click);
            // 
            // lineChartControlWeirDepthCoefficient
            // 
            this.lineChartControlWeirDepthCoefficient.ClearSeriesOnInitialization = false;
            resources.ApplyResources(this.lineChartControlWeirDepthCoefficient, "lineChartControlWeirDepthCoefficient");
            this.lineChartControlWeirDepthCoefficient.FactorySettingsStream = null;
            this.lineChartControlWeirDepthCoefficient.GraphModel = null;
            this.lineChartControlWeirDepthCoefficient.IsComponentGraph = true;
            this.lineChartControlWeirDepthCoefficient.IsStepWiseFormat = false;
            this.lineChartControlWeirDepthCoefficient.LegendAlignment = Steema.TeeChart.LegendAlignments.Right;
            this.lineChartControlWeirDepthCoefficient.MergeChart = false;
            this.lineChartControlWeirDepthCoefficient.Name = "lineChartControlWeirDepthCoefficient";
            this.lineChartControlWeirDepthCoefficient.OverrideUserSettings = false;
            this.lineChartControlWeirDepthCoefficient.SettingsStream = null;
            // 
            // tabPageNotes
            // 
            this.tabPageNotes.Controls.Add(this.notesFieldDefinitionControl);
            resources.ApplyResources(this.tabPageNotes, "tabPageNotes");
            this.tabPageNotes.Name = "tabPageNotes";
            // 
            // notesFieldDefinitionControl
            // 
            resources.ApplyResources(this.notesFieldDefinitionControl, "notesFieldDefinitionControl");
            this.notesFieldDefinitionControl.FieldDefinition = null;
            this.notesFieldDefinitionControl.Name = "notesFieldDefinitionControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.notesFieldDefinitionControl, ((bool)(resources.GetObject("notesFieldDefinitionControl.ShowHelp"))));
            // 
            // tabPageLibrary
            // 
            this.tabPageLibrary.Controls.Add(this.listViewControlLibrary);
            resources.ApplyResources(this.tabPageLibrary, "tabPageLibrary");
            this.tabPageLibrary.Name = "tabPageLibrary";
            // 
            // listViewControlLibrary
            // 
            this.listViewControlLibrary.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.listViewControlLibrary, "listViewControlLibrary");
            this.listViewControlLibrary.ListViewLargeImageList = null;
            this.listViewControlLibrary.ListViewModel = null;
            this.listViewControlLibrary.ListViewSmallImageList = null;
            this.listViewControlLibrary.Name = "listViewControlLibrary";
            this.listViewControlLibrary.OverrideDoubleClick = false;
            // 
            // WeirDepthCoefficientEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelOuter);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WeirDepthCoefficientEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.panelOuter.Panel1.ResumeLayout(false);
            this.panelOuter.Panel2.ResumeLayout(false);
            this.panelOuter.ResumeLayout(false);
            this.tabControlWeirDepth.ResumeLayout(false);
            this.tabPageWeirDepth.ResumeLayout(false);
            this.panelRight.Panel1.ResumeLayout(false);
            this.panelRight.Panel1.PerformLayout();
            this.panelRight.Panel2.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.toolBarWeirDepthCoefficient.ResumeLayout(false);
            this.toolBarWeirDepthCoefficient.PerformLayout();
            this.tabPageNotes.ResumeLayout(false);
            this.tabPageLibrary.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.SplitContainer panelOuter;
        private System.Windows.Forms.SplitContainer panelRight;
        private Framework.Windows.Forms.Components.ToolStripEx toolBarWeirDepthCoefficient;
        private System.Windows.Forms.ToolStripButton toolStripButtonNew;
        private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
        private Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl cfdcWeirDepthCoefficient;
        private Framework.Windows.Forms.Steema.Components.LineChartControl lineChartControlWeirDepthCoefficient;
        private Framework.Windows.Forms.Components.SupportElementListViewControl supportElementListViewControlWeirDepthCoefficient;
        private System.Windows.Forms.TabControl tabControlWeirDepth;
        private System.Windows.Forms.TabPage tabPageWeirDepth;
        private System.Windows.Forms.TabPage tabPageNotes;
        private System.Windows.Forms.TabPage tabPageLibrary;
        private Framework.Windows.Forms.Components.NotesFieldDefinitionControl notesFieldDefinitionControl;
        private Framework.Windows.Forms.Components.ListViewControlEx listViewControlLibrary;
        private System.Windows.Forms.Button buttonFocus;
    }
}
