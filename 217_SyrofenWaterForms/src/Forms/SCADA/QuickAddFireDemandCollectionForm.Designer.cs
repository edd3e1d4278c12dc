namespace Syrofen.Water.Forms.Forms.SCADA
{
  /// <summary>
  /// The layout of the quick-add fire demand list (as its power outage sibling's: the toolbar
  /// over the grid, Help, OK and Cancel below).
  /// </summary>
  partial class QuickAddFireDemandCollectionForm
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.toolStripQuickAddFireDemand = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
      this.toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButtonZoomTo = new System.Windows.Forms.ToolStripButton();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.buttonOK = new System.Windows.Forms.Button();
      this.buttonHelp = new System.Windows.Forms.Button();
      this.quickAddFireDemandCollectionControl = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
      this.panelTopLevelClientArea.SuspendLayout();
      this.toolStripQuickAddFireDemand.SuspendLayout();
      this.SuspendLayout();
      // 
      // panelTopLevelClientArea
      // 
      this.panelTopLevelClientArea.Controls.Add(this.buttonCancel);
      this.panelTopLevelClientArea.Controls.Add(this.buttonOK);
      this.panelTopLevelClientArea.Controls.Add(this.buttonHelp);
      this.panelTopLevelClientArea.Controls.Add(this.quickAddFireDemandCollectionControl);
      this.panelTopLevelClientArea.Controls.Add(this.toolStripQuickAddFireDemand);
      this.panelTopLevelClientArea.Size = new System.Drawing.Size(640, 360);
      // 
      // toolStripQuickAddFireDemand
      // 
      this.toolStripQuickAddFireDemand.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStripQuickAddFireDemand.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNew,
            this.toolStripButtonDelete,
            this.toolStripSeparator1,
            this.toolStripButtonZoomTo});
      this.toolStripQuickAddFireDemand.Dock = System.Windows.Forms.DockStyle.Top;
      this.toolStripQuickAddFireDemand.Name = "toolStripQuickAddFireDemand";
      // 
      // toolStripButtonNew
      // 
      this.toolStripButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonNew.Name = "toolStripButtonNew";
      this.toolStripButtonNew.Tag = "New";
      this.toolStripButtonNew.Click += new System.EventHandler(this.toolStripButtonNew_Click);
      // 
      // toolStripButtonDelete
      // 
      this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonDelete.Name = "toolStripButtonDelete";
      this.toolStripButtonDelete.Tag = "Delete";
      this.toolStripButtonDelete.Click += new System.EventHandler(this.toolStripButtonDelete_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      // 
      // toolStripButtonZoomTo
      // 
      this.toolStripButtonZoomTo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.toolStripButtonZoomTo.Name = "toolStripButtonZoomTo";
      this.toolStripButtonZoomTo.Click += new System.EventHandler(this.toolStripButtonZoomTo_Click);
      // 
      // quickAddFireDemandCollectionControl
      // 
      this.quickAddFireDemandCollectionControl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.quickAddFireDemandCollectionControl.Location = new System.Drawing.Point(4, 28);
      this.quickAddFireDemandCollectionControl.Size = new System.Drawing.Size(632, 292);
      this.quickAddFireDemandCollectionControl.TabIndex = 0;
      this.quickAddFireDemandCollectionControl.CollectionDomainFieldDefinition = null;
      this.quickAddFireDemandCollectionControl.Name = "quickAddFireDemandCollectionControl";
      this.quickAddFireDemandCollectionControl.NoCollectionDisplayText = "<No Collection>";
      this.quickAddFireDemandCollectionControl.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.quickAddFireDemandCollectionControl_PositionChanged);
      // 
      // buttonOK
      // 
      this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      this.buttonOK.Location = new System.Drawing.Point(398, 328);
      this.buttonOK.Size = new System.Drawing.Size(75, 23);
      this.buttonOK.TabIndex = 1;
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.UseVisualStyleBackColor = true;
      this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
      // 
      // buttonCancel
      // 
      this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      this.buttonCancel.Location = new System.Drawing.Point(479, 328);
      this.buttonCancel.Size = new System.Drawing.Size(75, 23);
      this.buttonCancel.TabIndex = 2;
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.UseVisualStyleBackColor = true;
      this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
      // 
      // buttonHelp
      // 
      this.buttonHelp.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      this.buttonHelp.Location = new System.Drawing.Point(560, 328);
      this.buttonHelp.Size = new System.Drawing.Size(75, 23);
      this.buttonHelp.TabIndex = 3;
      this.buttonHelp.Name = "buttonHelp";
      this.buttonHelp.UseVisualStyleBackColor = true;
      // 
      // QuickAddFireDemandCollectionForm
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(640, 360);
      this.MinimumSize = new System.Drawing.Size(420, 240);
      this.Name = "QuickAddFireDemandCollectionForm";
      this.ShowInTaskbar = false;
      this.panelTopLevelClientArea.ResumeLayout(false);
      this.panelTopLevelClientArea.PerformLayout();
      this.toolStripQuickAddFireDemand.ResumeLayout(false);
      this.toolStripQuickAddFireDemand.PerformLayout();
      this.ResumeLayout(false);
    }

    private Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripQuickAddFireDemand;
    private System.Windows.Forms.ToolStripButton toolStripButtonNew;
    private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripButton toolStripButtonZoomTo;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.Button buttonOK;
    private System.Windows.Forms.Button buttonHelp;
    private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl quickAddFireDemandCollectionControl;
  }
}
