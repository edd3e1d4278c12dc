namespace Syrofen.StormSewerProduct.UserControls.Tools.Analysis.Wizard
{
    partial class ScenarioWizardStormEventGroupPageControl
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScenarioWizardStormEventGroupPageControl));
            this.listViewDurations = new Syrofen.Framework.Windows.Forms.Components.ListViewControlEx();
            this.fieldDefinitionControlConsiderClimateChange = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.listViewControlReturnPeriods = new Syrofen.Framework.Windows.Forms.Components.ListViewControlEx();
            this.flexGridControlClimateChanges = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.panelClimateChanges = new System.Windows.Forms.Panel();
            this.toolStripClimateChanges = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonNewClimateChange = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDeleteClimateChange = new System.Windows.Forms.ToolStripButton();
            this.panelReturnPeriods = new System.Windows.Forms.Panel();
            this.toolStripReturnPeriods = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonCheckReturnPeriods = new System.Windows.Forms.ToolStripButton();
            this.panelDurations = new System.Windows.Forms.Panel();
            this.toolStripDurations = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonCheckDurations = new System.Windows.Forms.ToolStripButton();
            this.fieldDefinitionControlStormEventGroups = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.panelConsiderClimateChange = new System.Windows.Forms.Panel();
            this.panelClimateChanges.SuspendLayout();
            this.toolStripClimateChanges.SuspendLayout();
            this.panelReturnPeriods.SuspendLayout();
            this.toolStripReturnPeriods.SuspendLayout();
            this.panelDurations.SuspendLayout();
            this.toolStripDurations.SuspendLayout();
            this.panelConsiderClimateChange.SuspendLayout();
            this.SuspendLayout();
            // 
            // listViewDurations
            // 
            this.listViewDurations.BackColor = System.Drawing.SystemColors.Window;
            this.listViewDurations.CanEditDelegate = null;
            this.listViewDurations.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewDurations.IncludeEditContextMenuItem = true;
            this.listViewDurations.ListViewLargeImageList = null;
            this.listViewDurations.ListViewModel = null;
            this.listViewDurations.ListViewSmallImageList = null;
            this.listViewDurations.Location = new System.Drawing.Point(0, 25);
            this.listViewDurations.Name = "listViewDurations";
            this.listViewDurations.OverrideDoubleClick = false;
            this.listViewDurations.Position = -1;
            this.listViewDurations.Size = new System.Drawing.Size(130, 234);
            this.listViewDurations.TabIndex = 1;
            // 
            // fieldDefinitionControlConsiderClimateChange
            // 
            this.fieldDefinitionControlConsiderClimateChange.ControlWidthPercent = 100;
            this.fieldDefinitionControlConsiderClimateChange.FieldDefinition = null;
            this.fieldDefinitionControlConsiderClimateChange.FieldDefinitionName = null;
            this.fieldDefinitionControlConsiderClimateChange.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlConsiderClimateChange.LabelWidthPercent = 0;
            this.fieldDefinitionControlConsiderClimateChange.Location = new System.Drawing.Point(3, 3);
            this.fieldDefinitionControlConsiderClimateChange.ManualSizing = true;
            this.fieldDefinitionControlConsiderClimateChange.Name = "fieldDefinitionControlConsiderClimateChange";
            this.fieldDefinitionControlConsiderClimateChange.ReadOnlyDelegate = null;
            this.fieldDefinitionControlConsiderClimateChange.Size = new System.Drawing.Size(169, 24);
            this.fieldDefinitionControlConsiderClimateChange.SupportsTooltips = false;
            this.fieldDefinitionControlConsiderClimateChange.TabIndex = 0;
            this.fieldDefinitionControlConsiderClimateChange.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlConsiderClimateChange.UnitsContextMenu = false;
            this.fieldDefinitionControlConsiderClimateChange.UnitWidth = 0;
            this.fieldDefinitionControlConsiderClimateChange.UseDropdownButton = false;
            this.fieldDefinitionControlConsiderClimateChange.UseExtraEditButton2 = false;
            // 
            // listViewControlReturnPeriods
            // 
            this.listViewControlReturnPeriods.BackColor = System.Drawing.SystemColors.Window;
            this.listViewControlReturnPeriods.CanEditDelegate = null;
            this.listViewControlReturnPeriods.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewControlReturnPeriods.IncludeEditContextMenuItem = true;
            this.listViewControlReturnPeriods.ListViewLargeImageList = null;
            this.listViewControlReturnPeriods.ListViewModel = null;
            this.listViewControlReturnPeriods.ListViewSmallImageList = null;
            this.listViewControlReturnPeriods.Location = new System.Drawing.Point(0, 25);
            this.listViewControlReturnPeriods.Name = "listViewControlReturnPeriods";
            this.listViewControlReturnPeriods.OverrideDoubleClick = false;
            this.listViewControlReturnPeriods.Position = -1;
            this.listViewControlReturnPeriods.Size = new System.Drawing.Size(130, 234);
            this.listViewControlReturnPeriods.TabIndex = 1;
            // 
            // flexGridControlClimateChanges
            // 
            this.flexGridControlClimateChanges.AllowGlobalEdit = true;
            this.flexGridControlClimateChanges.AllowQueryBasedFiltering = false;
            this.flexGridControlClimateChanges.ApplicationModel = null;
            this.flexGridControlClimateChanges.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlClimateChanges.CausesValidation = false;
            this.flexGridControlClimateChanges.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flexGridControlClimateChanges.IsDockingWindow = false;
            this.flexGridControlClimateChanges.ListViewMode = false;
            this.flexGridControlClimateChanges.Location = new System.Drawing.Point(0, 25);
            this.flexGridControlClimateChanges.Name = "flexGridControlClimateChanges";
            this.flexGridControlClimateChanges.QueryModelingElementType = Syrofen.Domain.ModelingElementType.None;
            this.flexGridControlClimateChanges.RefreshAfterGlobalEdit = false;
            this.flexGridControlClimateChanges.Size = new System.Drawing.Size(169, 109);
            this.flexGridControlClimateChanges.SupportsColumnTooltips = false;
            this.flexGridControlClimateChanges.TabIndex = 1;
            this.flexGridControlClimateChanges.TableModel = null;
            // 
            // panelClimateChanges
            // 
            this.panelClimateChanges.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelClimateChanges.Controls.Add(this.flexGridControlClimateChanges);
            this.panelClimateChanges.Controls.Add(this.toolStripClimateChanges);
            this.panelClimateChanges.Enabled = false;
            this.panelClimateChanges.Location = new System.Drawing.Point(3, 28);
            this.panelClimateChanges.Name = "panelClimateChanges";
            this.panelClimateChanges.Size = new System.Drawing.Size(169, 134);
            this.panelClimateChanges.TabIndex = 4;
            // 
            // toolStripClimateChanges
            // 
            this.toolStripClimateChanges.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripClimateChanges.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNewClimateChange,
            this.toolStripButtonDeleteClimateChange});
            this.toolStripClimateChanges.Location = new System.Drawing.Point(0, 0);
            this.toolStripClimateChanges.Name = "toolStripClimateChanges";
            this.toolStripClimateChanges.Size = new System.Drawing.Size(169, 25);
            this.toolStripClimateChanges.TabIndex = 0;
            this.toolStripClimateChanges.Text = "toolStrip1";
            // 
            // toolStripButtonNewClimateChange
            // 
            this.toolStripButtonNewClimateChange.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonNewClimateChange.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonNewClimateChange.Image")));
            this.toolStripButtonNewClimateChange.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonNewClimateChange.Name = "toolStripButtonNewClimateChange";
            this.toolStripButtonNewClimateChange.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonNewClimateChange.Text = "toolStripButton1";
            this.toolStripButtonNewClimateChange.Click += new System.EventHandler(this.toolStripButtonNewClimateChange_Click);
            // 
            // toolStripButtonDeleteClimateChange
            // 
            this.toolStripButtonDeleteClimateChange.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDeleteClimateChange.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDeleteClimateChange.Image")));
            this.toolStripButtonDeleteClimateChange.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDeleteClimateChange.Name = "toolStripButtonDeleteClimateChange";
            this.toolStripButtonDeleteClimateChange.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonDeleteClimateChange.Text = "toolStripButton2";
            this.toolStripButtonDeleteClimateChange.Click += new System.EventHandler(this.toolStripButtonDeleteClimateChange_Click);
            // 
            // panelReturnPeriods
            // 
            this.panelReturnPeriods.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.panelReturnPeriods.Controls.Add(this.listViewControlReturnPeriods);
            this.panelReturnPeriods.Controls.Add(this.toolStripReturnPeriods);
            this.panelReturnPeriods.Enabled = false;
            this.panelReturnPeriods.Location = new System.Drawing.Point(3, 33);
            this.panelReturnPeriods.Name = "panelReturnPeriods";
            this.panelReturnPeriods.Size = new System.Drawing.Size(130, 259);
            this.panelReturnPeriods.TabIndex = 5;
            // 
            // toolStripReturnPeriods
            // 
            this.toolStripReturnPeriods.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripReturnPeriods.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonCheckReturnPeriods});
            this.toolStripReturnPeriods.Location = new System.Drawing.Point(0, 0);
            this.toolStripReturnPeriods.Name = "toolStripReturnPeriods";
            this.toolStripReturnPeriods.Size = new System.Drawing.Size(130, 25);
            this.toolStripReturnPeriods.TabIndex = 0;
            this.toolStripReturnPeriods.Text = "toolStrip1";
            // 
            // toolStripButtonCheckReturnPeriods
            // 
            this.toolStripButtonCheckReturnPeriods.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonCheckReturnPeriods.Image")));
            this.toolStripButtonCheckReturnPeriods.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonCheckReturnPeriods.Name = "toolStripButtonCheckReturnPeriods";
            this.toolStripButtonCheckReturnPeriods.Size = new System.Drawing.Size(83, 22);
            this.toolStripButtonCheckReturnPeriods.Text = "[Select All]";
            this.toolStripButtonCheckReturnPeriods.Click += new System.EventHandler(this.toolStripButtonCheckReturnPeriods_Click);
            // 
            // panelDurations
            // 
            this.panelDurations.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.panelDurations.Controls.Add(this.listViewDurations);
            this.panelDurations.Controls.Add(this.toolStripDurations);
            this.panelDurations.Enabled = false;
            this.panelDurations.Location = new System.Drawing.Point(139, 33);
            this.panelDurations.Name = "panelDurations";
            this.panelDurations.Size = new System.Drawing.Size(130, 259);
            this.panelDurations.TabIndex = 6;
            // 
            // toolStripDurations
            // 
            this.toolStripDurations.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripDurations.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonCheckDurations});
            this.toolStripDurations.Location = new System.Drawing.Point(0, 0);
            this.toolStripDurations.Name = "toolStripDurations";
            this.toolStripDurations.Size = new System.Drawing.Size(130, 25);
            this.toolStripDurations.TabIndex = 0;
            this.toolStripDurations.Text = "toolStrip2";
            // 
            // toolStripButtonCheckDurations
            // 
            this.toolStripButtonCheckDurations.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonCheckDurations.Image")));
            this.toolStripButtonCheckDurations.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonCheckDurations.Name = "toolStripButtonCheckDurations";
            this.toolStripButtonCheckDurations.Size = new System.Drawing.Size(83, 22);
            this.toolStripButtonCheckDurations.Text = "[Select All]";
            this.toolStripButtonCheckDurations.Click += new System.EventHandler(this.toolStripButtonCheckDurations_Click);
            // 
            // fieldDefinitionControlStormEventGroups
            // 
            this.fieldDefinitionControlStormEventGroups.ControlWidthPercent = 70;
            this.fieldDefinitionControlStormEventGroups.FieldDefinition = null;
            this.fieldDefinitionControlStormEventGroups.FieldDefinitionName = null;
            this.fieldDefinitionControlStormEventGroups.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlStormEventGroups.LabelWidthPercent = 30;
            this.fieldDefinitionControlStormEventGroups.Location = new System.Drawing.Point(3, 3);
            this.fieldDefinitionControlStormEventGroups.ManualSizing = true;
            this.fieldDefinitionControlStormEventGroups.Name = "fieldDefinitionControlStormEventGroups";
            this.fieldDefinitionControlStormEventGroups.ReadOnlyDelegate = null;
            this.fieldDefinitionControlStormEventGroups.Size = new System.Drawing.Size(447, 24);
            this.fieldDefinitionControlStormEventGroups.SupportsTooltips = false;
            this.fieldDefinitionControlStormEventGroups.TabIndex = 0;
            this.fieldDefinitionControlStormEventGroups.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlStormEventGroups.UnitsContextMenu = false;
            this.fieldDefinitionControlStormEventGroups.UnitWidth = 0;
            this.fieldDefinitionControlStormEventGroups.UseDropdownButton = false;
            this.fieldDefinitionControlStormEventGroups.UseExtraEditButton2 = false;
            this.fieldDefinitionControlStormEventGroups.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlStormEventGroups_ComboSelectionCommitted);
            // 
            // panelConsiderClimateChange
            // 
            this.panelConsiderClimateChange.Controls.Add(this.panelClimateChanges);
            this.panelConsiderClimateChange.Controls.Add(this.fieldDefinitionControlConsiderClimateChange);
            this.panelConsiderClimateChange.Enabled = false;
            this.panelConsiderClimateChange.Location = new System.Drawing.Point(275, 33);
            this.panelConsiderClimateChange.Name = "panelConsiderClimateChange";
            this.panelConsiderClimateChange.Size = new System.Drawing.Size(175, 165);
            this.panelConsiderClimateChange.TabIndex = 1;
            // 
            // ScenarioWizardStormEventGroupPageControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelConsiderClimateChange);
            this.Controls.Add(this.fieldDefinitionControlStormEventGroups);
            this.Controls.Add(this.panelDurations);
            this.Controls.Add(this.panelReturnPeriods);
            this.Name = "ScenarioWizardStormEventGroupPageControl";
            this.Size = new System.Drawing.Size(580, 295);
            this.panelClimateChanges.ResumeLayout(false);
            this.panelClimateChanges.PerformLayout();
            this.toolStripClimateChanges.ResumeLayout(false);
            this.toolStripClimateChanges.PerformLayout();
            this.panelReturnPeriods.ResumeLayout(false);
            this.panelReturnPeriods.PerformLayout();
            this.toolStripReturnPeriods.ResumeLayout(false);
            this.toolStripReturnPeriods.PerformLayout();
            this.panelDurations.ResumeLayout(false);
            this.panelDurations.PerformLayout();
            this.toolStripDurations.ResumeLayout(false);
            this.toolStripDurations.PerformLayout();
            this.panelConsiderClimateChange.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlConsiderClimateChange;
        private Syrofen.Framework.Windows.Forms.Components.ListViewControlEx listViewDurations;
        private Syrofen.Framework.Windows.Forms.Components.ListViewControlEx listViewControlReturnPeriods;
        private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlClimateChanges;
        private System.Windows.Forms.Panel panelClimateChanges;
        private System.Windows.Forms.ToolStrip toolStripClimateChanges;
        private System.Windows.Forms.ToolStripButton toolStripButtonNewClimateChange;
        private System.Windows.Forms.ToolStripButton toolStripButtonDeleteClimateChange;
        private System.Windows.Forms.Panel panelReturnPeriods;
        private System.Windows.Forms.ToolStrip toolStripReturnPeriods;
        private System.Windows.Forms.ToolStripButton toolStripButtonCheckReturnPeriods;
        private System.Windows.Forms.Panel panelDurations;
        private System.Windows.Forms.ToolStrip toolStripDurations;
        private System.Windows.Forms.ToolStripButton toolStripButtonCheckDurations;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlStormEventGroups;
        private System.Windows.Forms.Panel panelConsiderClimateChange;
    }
}
