namespace Syrofen.Water.Forms.Forms.SCADA
{
  partial class QuickAddShutdownCollectionForm
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
        if (disposing && (components != null)) {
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
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuickAddShutdownCollectionForm));
        this.toolStripQuickAddPipeBreak = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
        this.toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
        this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
        this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
        this.toolStripButtonZoomTo = new System.Windows.Forms.ToolStripButton();
        this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
        this.toolStripButtonIsolateShutdown = new System.Windows.Forms.ToolStripButton();
        this.buttonCancel = new System.Windows.Forms.Button();
        this.buttonOK = new System.Windows.Forms.Button();
        this.buttonHelp = new System.Windows.Forms.Button();
        this.quickAddShutdownCollectionControl = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
        this.panelTopLevelClientArea.SuspendLayout();
        this.toolStripQuickAddPipeBreak.SuspendLayout();
        this.SuspendLayout();
        // 
        // panelTopLevelClientArea
        // 
        this.panelTopLevelClientArea.Controls.Add(this.buttonCancel);
        this.panelTopLevelClientArea.Controls.Add(this.buttonOK);
        this.panelTopLevelClientArea.Controls.Add(this.buttonHelp);
        this.panelTopLevelClientArea.Controls.Add(this.quickAddShutdownCollectionControl);
        this.panelTopLevelClientArea.Controls.Add(this.toolStripQuickAddPipeBreak);
        this.helpProviderSyrofenForm.SetShowHelp(this.panelTopLevelClientArea, ((bool)(resources.GetObject("panelTopLevelClientArea.ShowHelp"))));
        resources.ApplyResources(this.panelTopLevelClientArea, "panelTopLevelClientArea");
        // 
        // toolStripQuickAddPipeBreak
        // 
        this.toolStripQuickAddPipeBreak.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
        this.toolStripQuickAddPipeBreak.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNew,
            this.toolStripButtonDelete,
            this.toolStripSeparator1,
            this.toolStripButtonZoomTo,
            this.toolStripSeparator2,
            this.toolStripButtonIsolateShutdown});
        resources.ApplyResources(this.toolStripQuickAddPipeBreak, "toolStripQuickAddPipeBreak");
        this.toolStripQuickAddPipeBreak.Name = "toolStripQuickAddPipeBreak";
        // 
        // toolStripButtonNew
        // 
        this.toolStripButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        resources.ApplyResources(this.toolStripButtonNew, "toolStripButtonNew");
        this.toolStripButtonNew.Name = "toolStripButtonNew";
        this.toolStripButtonNew.Tag = "New";
        this.toolStripButtonNew.Click += new System.EventHandler(this.toolStripButtonNew_Click);
        // 
        // toolStripButtonDelete
        // 
        this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        resources.ApplyResources(this.toolStripButtonDelete, "toolStripButtonDelete");
        this.toolStripButtonDelete.Name = "toolStripButtonDelete";
        this.toolStripButtonDelete.Tag = "Delete";
        this.toolStripButtonDelete.Click += new System.EventHandler(this.toolStripButtonDelete_Click);
        // 
        // toolStripSeparator1
        // 
        this.toolStripSeparator1.Name = "toolStripSeparator1";
        resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
        // 
        // toolStripButtonZoomTo
        // 
        this.toolStripButtonZoomTo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        resources.ApplyResources(this.toolStripButtonZoomTo, "toolStripButtonZoomTo");
        this.toolStripButtonZoomTo.Name = "toolStripButtonZoomTo";
        this.toolStripButtonZoomTo.Click += new System.EventHandler(this.toolStripButtonZoomTo_Click);
        // 
        // toolStripSeparator2
        // 
        this.toolStripSeparator2.Name = "toolStripSeparator2";
        resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
        // 
        // toolStripButtonIsolateShutdown
        // 
        resources.ApplyResources(this.toolStripButtonIsolateShutdown, "toolStripButtonIsolateShutdown");
        this.toolStripButtonIsolateShutdown.Name = "toolStripButtonIsolateShutdown";
        this.toolStripButtonIsolateShutdown.Click += new System.EventHandler(this.toolStripButtonIsolateShutdown_Click);
        // 
        // buttonCancel
        // 
        resources.ApplyResources(this.buttonCancel, "buttonCancel");
        this.buttonCancel.Name = "buttonCancel";
        this.buttonCancel.UseVisualStyleBackColor = true;
        this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
        // 
        // buttonOK
        // 
        resources.ApplyResources(this.buttonOK, "buttonOK");
        this.buttonOK.Name = "buttonOK";
        this.buttonOK.UseVisualStyleBackColor = true;
        this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
        // 
        // buttonHelp
        // 
        resources.ApplyResources(this.buttonHelp, "buttonHelp");
        this.buttonHelp.Name = "buttonHelp";
        this.buttonHelp.UseVisualStyleBackColor = true;
        // 
        // quickAddShutdownCollectionControl
        // 
        resources.ApplyResources(this.quickAddShutdownCollectionControl, "quickAddShutdownCollectionControl");
        this.quickAddShutdownCollectionControl.CollectionDomainFieldDefinition = null;
        this.quickAddShutdownCollectionControl.Name = "quickAddShutdownCollectionControl";
        this.quickAddShutdownCollectionControl.NoCollectionDisplayText = "<No Collection>";
        this.quickAddShutdownCollectionControl.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.overrideControlsCollectionControl_PositionChanged);
        // 
        // QuickAddShutdownCollectionForm
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
        this.Name = "QuickAddShutdownCollectionForm";
        this.panelTopLevelClientArea.ResumeLayout(false);
        this.panelTopLevelClientArea.PerformLayout();
        this.toolStripQuickAddPipeBreak.ResumeLayout(false);
        this.toolStripQuickAddPipeBreak.PerformLayout();
        this.ResumeLayout(false);

    }

    #endregion

    private Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripQuickAddPipeBreak;
    private System.Windows.Forms.ToolStripButton toolStripButtonNew;
    private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripButton toolStripButtonZoomTo;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    private System.Windows.Forms.ToolStripButton toolStripButtonIsolateShutdown;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.Button buttonOK;
    private System.Windows.Forms.Button buttonHelp;
    private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl quickAddShutdownCollectionControl;
  }
}
