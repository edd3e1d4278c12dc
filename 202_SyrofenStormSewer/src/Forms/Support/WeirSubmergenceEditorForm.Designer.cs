namespace Syrofen.StormSewer.Forms.Support
{
    partial class WeirSubmergenceEditorForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WeirSubmergenceEditorForm));
            this.panelOuter = new System.Windows.Forms.SplitContainer();
            this.supportElementListViewControlWeirSubmergence = new Syrofen.Framework.Windows.Forms.Components.SupportElementListViewControl();
            this.buttonFocus = new System.Windows.Forms.Button();
            this.tabControlWeirSubmergence = new System.Windows.Forms.TabControl();
            this.tabPageWeirSubmergence = new System.Windows.Forms.TabPage();
            this.panelRight = new System.Windows.Forms.SplitContainer();
            this.cfdcWeirSubmergence = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.toolBarWeirSubmergence = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            this.toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.lineChartControlWeirSubmergence = new Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl();
            this.tabPageNotes = new System.Windows.Forms.TabPage();
            this.notesFieldDefinitionControl = new Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl();
            this.tabPageLibrary = new System.Windows.Forms.TabPage();
            this.listViewControlLibrary = new Syrofen.Framework.Windows.Forms.Components.ListViewControlEx();
            this.panelOuter.Panel1.SuspendLayout();
            this.panelOuter.Panel2.SuspendLayout();
            this.panelOuter.SuspendLayout();
            this.tabControlWeirSubmergence.SuspendLayout();
            this.tabPageWeirSubmergence.SuspendLayout();
            this.panelRight.Panel1.SuspendLayout();
            this.panelRight.Panel2.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.toolBarWeirSubmergence.SuspendLayout();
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
            this.panelOuter.Panel1.Controls.Add(this.supportElementListViewControlWeirSubmergence);
            this.panelOuter.Panel1.Controls.Add(this.buttonFocus);
            // 
            // panelOuter.Panel2
            // 
            this.panelOuter.Panel2.Controls.Add(this.tabControlWeirSubmergence);
            // 
            // supportElementListViewControlWeirSubmergence
            // 
            this.supportElementListViewControlWeirSubmergence.CanEditDelegate = null;
            this.supportElementListViewControlWeirSubmergence.ClearContextMenu = true;
            resources.ApplyResources(this.supportElementListViewControlWeirSubmergence, "supportElementListViewControlWeirSubmergence");
            this.supportElementListViewControlWeirSubmergence.SyrofenContainerControlModel = null;
            this.supportElementListViewControlWeirSubmergence.IsDuplicable = true;
            this.supportElementListViewControlWeirSubmergence.IsEditable = false;
            this.supportElementListViewControlWeirSubmergence.IsGraphable = false;
            this.supportElementListViewControlWeirSubmergence.IsReportable = true;
            this.supportElementListViewControlWeirSubmergence.IsSynchronizableObject = true;
            this.supportElementListViewControlWeirSubmergence.Name = "supportElementListViewControlWeirSubmergence";
            this.supportElementListViewControlWeirSubmergence.SupportsBatchLibraryImport = false;
            this.supportElementListViewControlWeirSubmergence.SupportsComputations = false;
            this.supportElementListViewControlWeirSubmergence.SupportsHelpButton = true;
            this.supportElementListViewControlWeirSubmergence.SupportsImport = false;
            this.supportElementListViewControlWeirSubmergence.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.WeirSubmergenceListViewEditorModel_PositionChanged);
            this.supportElementListViewControlWeirSubmergence.ToolbarClicked += new System.EventHandler(this.supportElementListViewControlWeirSubmergence_ToolbarClicked);
            this.supportElementListViewControlWeirSubmergence.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.WeirSubmergenceListViewEditorModel_ItemsChanged);
            this.supportElementListViewControlWeirSubmergence.HelpClicked += new System.EventHandler(this.supportElementListViewControlWeirSubmergence_HelpClicked);
            this.supportElementListViewControlWeirSubmergence.FormatChanged += new Syrofen.Framework.Support.FormatChangeHandler(this.supportElementListViewControlWeirSubmergence_FormatChanged);
            this.supportElementListViewControlWeirSubmergence.NewClicked += new System.EventHandler(this.supportElementListViewControlWeirSubmergence_NewClicked);
            this.supportElementListViewControlWeirSubmergence.SynchronizationExecuted += new System.EventHandler(this.supportElementListViewControlWeirSubmergence_SynchronizationExecuted);
            // 
            // buttonFocus
            // 
            resources.ApplyResources(this.buttonFocus, "buttonFocus");
            this.buttonFocus.Name = "buttonFocus";
            this.buttonFocus.UseVisualStyleBackColor = true;
            // 
            // tabControlWeirSubmergence
            // 
            this.tabControlWeirSubmergence.Controls.Add(this.tabPageWeirSubmergence);
            this.tabControlWeirSubmergence.Controls.Add(this.tabPageNotes);
            this.tabControlWeirSubmergence.Controls.Add(this.tabPageLibrary);
            resources.ApplyResources(this.tabControlWeirSubmergence, "tabControlWeirSubmergence");
            this.tabControlWeirSubmergence.Name = "tabControlWeirSubmergence";
            this.tabControlWeirSubmergence.SelectedIndex = 0;
            // 
            // tabPageWeirSubmergence
            // 
            this.tabPageWeirSubmergence.Controls.Add(this.panelRight);
            resources.ApplyResources(this.tabPageWeirSubmergence, "tabPageWeirSubmergence");
            this.tabPageWeirSubmergence.Name = "tabPageWeirSubmergence";
            // 
            // panelRight
            // 
            resources.ApplyResources(this.panelRight, "panelRight");
            this.panelRight.Name = "panelRight";
            // 
            // panelRight.Panel1
            // 
            this.panelRight.Panel1.Controls.Add(this.cfdcWeirSubmergence);
            this.panelRight.Panel1.Controls.Add(this.toolBarWeirSubmergence);
            // 
            // panelRight.Panel2
            // 
            this.panelRight.Panel2.Controls.Add(this.lineChartControlWeirSubmergence);
            // 
            // cfdcWeirSubmergence
            // 
            this.cfdcWeirSubmergence.CollectionDomainFieldDefinition = null;
            resources.ApplyResources(this.cfdcWeirSubmergence, "cfdcWeirSubmergence");
            this.cfdcWeirSubmergence.Name = "cfdcWeirSubmergence";
            this.cfdcWeirSubmergence.NoCollectionDisplayText = "<No Collection>";
            this.cfdcWeirSubmergence.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.cfdcWeirSubmergence_PositionChanged);
            // 
            // toolBarWeirSubmergence
            // 
            this.toolBarWeirSubmergence.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNew,
            this.toolStripButtonDelete});
            resources.ApplyResources(this.toolBarWeirSubmergence, "toolBarWeirSubmergence");
            this.toolBarWeirSubmergence.Name = "toolBarWeirSubmergence";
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
            // lineChartControlWeirSubmergence
            // 
            this.lineChartControlWeirSubmergence.ClearSeriesOnInitialization = false;
            resources.ApplyResources(this.lineChartControlWeirSubmergence, "lineChartControlWeirSubmergence");
            this.lineChartControlWeirSubmergence.FactorySettingsStream = null;
            this.lineChartControlWeirSubmergence.GraphModel = null;
            this.lineChartControlWeirSubmergence.IsComponentGraph = true;
            this.lineChartControlWeirSubmergence.IsStepWiseFormat = false;
            this.lineChartControlWeirSubmergence.LegendAlignment = Steema.TeeChart.LegendAlignments.Right;
            this.lineChartControlWeirSubmergence.MergeChart = false;
            this.lineChartControlWeirSubmergence.Name = "lineChartControlWeirSubmergence";
            this.lineChartControlWeirSubmergence.OverrideUserSettings = false;
            this.lineChartControlWeirSubmergence.SettingsStream = null;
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
            // WeirSubmergenceEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelOuter);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WeirSubmergenceEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.panelOuter.Panel1.ResumeLayout(false);
            this.panelOuter.Panel2.ResumeLayout(false);
            this.panelOuter.ResumeLayout(false);
            this.tabControlWeirSubmergence.ResumeLayout(false);
            this.tabPageWeirSubmergence.ResumeLayout(false);
            this.panelRight.Panel1.ResumeLayout(false);
            this.panelRight.Panel1.PerformLayout();
            this.panelRight.Panel2.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.toolBarWeirSubmergence.ResumeLayout(false);
            this.toolBarWeirSubmergence.PerformLayout();
            this.tabPageNotes.ResumeLayout(false);
            this.tabPageLibrary.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer panelOuter;
        private Framework.Windows.Forms.Components.SupportElementListViewControl supportElementListViewControlWeirSubmergence;
        private System.Windows.Forms.SplitContainer panelRight;
        private Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl cfdcWeirSubmergence;
        private Framework.Windows.Forms.Components.ToolStripEx toolBarWeirSubmergence;
        private System.Windows.Forms.ToolStripButton toolStripButtonNew;
        private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
        private Framework.Windows.Forms.Steema.Components.LineChartControl lineChartControlWeirSubmergence;
        private System.Windows.Forms.TabControl tabControlWeirSubmergence;
        private System.Windows.Forms.TabPage tabPageWeirSubmergence;
        private System.Windows.Forms.TabPage tabPageNotes;
        private System.Windows.Forms.TabPage tabPageLibrary;
        private Framework.Windows.Forms.Components.NotesFieldDefinitionControl notesFieldDefinitionControl;
        private Framework.Windows.Forms.Components.ListViewControlEx listViewControlLibrary;
        private System.Windows.Forms.Button buttonFocus;
    }
}
