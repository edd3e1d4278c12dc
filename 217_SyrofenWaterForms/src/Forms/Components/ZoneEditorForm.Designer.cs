namespace Syrofen.Water.Forms.Forms.Components
{
  partial class ZoneEditorForm
  {
    private System.Windows.Forms.Button buttonClose;
    private System.Windows.Forms.Button buttonHelp;
    private Syrofen.Framework.Windows.Forms.Components.SupportElementListViewControl supportElementListViewControlZones;
    private System.Windows.Forms.StatusStrip statusStripZones;
    private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelZones;
    private Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl notesFieldDefinitionControl;
    private System.ComponentModel.Container components = null;
    
    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() 
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ZoneEditorForm));
      this.buttonClose = new System.Windows.Forms.Button();
      this.buttonHelp = new System.Windows.Forms.Button();
      this.supportElementListViewControlZones = new Syrofen.Framework.Windows.Forms.Components.SupportElementListViewControl();
      this.statusStripZones = new System.Windows.Forms.StatusStrip();
      this.toolStripStatusLabelZones = new System.Windows.Forms.ToolStripStatusLabel();
      this.notesFieldDefinitionControl = new Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl();
      this.statusStripZones.SuspendLayout();
      this.SuspendLayout();
      // 
      // buttonClose
      // 
      resources.ApplyResources(this.buttonClose, "buttonClose");
      this.buttonClose.Name = "buttonClose";
      this.helpProviderSyrofenForm.SetShowHelp(this.buttonClose, ((bool)(resources.GetObject("buttonClose.ShowHelp"))));
      this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
      // 
      // buttonHelp
      // 
      resources.ApplyResources(this.buttonHelp, "buttonHelp");
      this.buttonHelp.Name = "buttonHelp";
      this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
      // 
      // supportElementListViewControlZones
      // 
      resources.ApplyResources(this.supportElementListViewControlZones, "supportElementListViewControlZones");
      this.supportElementListViewControlZones.CanEditDelegate = null;
      this.supportElementListViewControlZones.ClearContextMenu = true;
      this.supportElementListViewControlZones.SyrofenContainerControlModel = null;
      this.supportElementListViewControlZones.IsDuplicable = true;
      this.supportElementListViewControlZones.IsEditable = true;
      this.supportElementListViewControlZones.IsGraphable = false;
      this.supportElementListViewControlZones.IsReportable = false;
      this.supportElementListViewControlZones.IsSynchronizableObject = false;
      this.supportElementListViewControlZones.Name = "supportElementListViewControlZones";
      this.helpProviderSyrofenForm.SetShowHelp(this.supportElementListViewControlZones, ((bool)(resources.GetObject("supportElementListViewControlZones.ShowHelp"))));
      this.supportElementListViewControlZones.SupportsBatchLibraryImport = false;
      this.supportElementListViewControlZones.SupportsComputations = false;
      this.supportElementListViewControlZones.SupportsHelpButton = false;
      this.supportElementListViewControlZones.SupportsImport = false;
      this.supportElementListViewControlZones.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.supportElementListViewControlZones_PositionChanged);
      this.supportElementListViewControlZones.SelectionEdited += new Syrofen.Framework.Adapting.SelectionEditedEventHandler(this.supportElementListViewControlZones_SelectionEdited);
      this.supportElementListViewControlZones.ElementsSelected += new Syrofen.Framework.Windows.Forms.Components.ElementSelectedDelegate(this.supportElementListViewControlZones_ElementsSelected);
      // 
      // statusStripZones
      // 
      this.statusStripZones.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelZones});
      resources.ApplyResources(this.statusStripZones, "statusStripZones");
      this.statusStripZones.Name = "statusStripZones";
      this.statusStripZones.SizingGrip = false;
      // 
      // toolStripStatusLabelZones
      // 
      this.toolStripStatusLabelZones.Name = "toolStripStatusLabelZones";
      resources.ApplyResources(this.toolStripStatusLabelZones, "toolStripStatusLabelZones");
      // 
      // notesFieldDefinitionControl
      // 
      resources.ApplyResources(this.notesFieldDefinitionControl, "notesFieldDefinitionControl");
      this.notesFieldDefinitionControl.FieldDefinition = null;
      this.notesFieldDefinitionControl.Name = "notesFieldDefinitionControl";
      this.notesFieldDefinitionControl.NotesLabel = "<label>";
      this.helpProviderSyrofenForm.SetShowHelp(this.notesFieldDefinitionControl, ((bool)(resources.GetObject("notesFieldDefinitionControl.ShowHelp"))));
      // 
      // ZoneEditorForm
      // 
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.statusStripZones);
      this.Controls.Add(this.notesFieldDefinitionControl);
      this.Controls.Add(this.supportElementListViewControlZones);
      this.Controls.Add(this.buttonHelp);
      this.Controls.Add(this.buttonClose);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ZoneEditorForm";
      this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
      this.ShowInTaskbar = false;
      this.statusStripZones.ResumeLayout(false);
      this.statusStripZones.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
