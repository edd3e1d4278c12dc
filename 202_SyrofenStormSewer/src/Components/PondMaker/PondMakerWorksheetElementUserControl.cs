/*
 * Shows a worksheet element as a split pane, with a text message on one side and an attributes
 * group on the other holding the pond field and the notes field. LoadUserControl loads the base
 * model, marks the control loaded, then loads the message control with a lazily created message
 * model. InitializeBindings attaches the two field controls to the editor model's
 * "PondMaker_PondID" and "Notes" fields, and RefreshUserControl refreshes only those two controls.
 * The splitter position is saved and restored under one fixed settings key.
 */
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewer.Application.PondMaker;
using Syrofen.Support.Support;
using System.ComponentModel;
using System.Windows.Forms;

namespace Syrofen.StormSewer.Components.PondMaker
{
  public class PondMakerWorksheetElementUserControl : SyrofenUserControl, IPondMakerUserControl
  {
    /// <summary>
    /// Both the save and the load methods use this key, so it has to stay the same for stored
    /// layouts to be found again.
    /// </summary>
    const string WORKSHEET_STEP_SPLITTER_NAME = "WorksheetStepSplitter";

    #region Constructors (1) 

    public PondMakerWorksheetElementUserControl()
    {
      InitializeComponent();
    }

    #endregion Constructors 

    #region Methods (3)

    public void SaveLayoutSettingsOn(Syrofen.Framework.Application.FormSettingsStorageElement formSettings)
    {
      formSettings.AddSplitContainerControl(WORKSHEET_STEP_SPLITTER_NAME, this.splitContainer1.SplitterDistance);
    }

    public void LoadLayoutSettings(Syrofen.Framework.Application.FormSettingsStorageElement formSettings)
    {
      Syrofen.Framework.Application.SplitContainerControlSettingsElement splitContainerSettings = formSettings.GetSplitContainerControl(WORKSHEET_STEP_SPLITTER_NAME);
      // When nothing is stored under the key, the designer's splitter distance is kept.
      if (splitContainerSettings != null)
      {
        this.splitContainer1.SplitterDistance = splitContainerSettings.SplitterDistance;
      }
    }

    public override void LoadUserControl(Syrofen.Framework.Application.SyrofenContainerControlModel amodelUserControl)
    {
      base.LoadUserControl(amodelUserControl);

      IsLoaded = true;

      // Runs after base.LoadUserControl because the message model getter reaches AppModel through
      // this control's own model.
      m_TextBoxMessageUserControl.LoadUserControl(TextboxMessageUserControlModel);
    }

    public override void RefreshUserControl()
    {
      RefreshBoundControls();
    }

    public bool IsLoaded
    {
      get { return m_IsLoaded; }
      private set { m_IsLoaded = value; }
    }

    #endregion Methods 

    #region Overridden Methods (4) 

    protected override void InitializeBindings()
    {
      base.InitializeBindings();
      // Both fields are looked up by name on the worksheet editor model, and the controls are
      // refreshed through RefreshBoundControls.
      m_fdcPond.FieldDefinition = PondMakerWorksheetElementUserControlModel.PondMakerWorksheetEditorModel.BindingFieldDefinitionNamed("PondMaker_PondID");
      m_WorksheetNotesFDC.FieldDefinition = PondMakerWorksheetElementUserControlModel.PondMakerWorksheetEditorModel.BindingFieldDefinitionNamed("Notes");
    }

    protected override void InitializeText()
    {
      this.groupBoxAttributes.Text = TextManager.Current["groupWorksheetAttributes"];
    }


    protected override void RefreshBoundControls()
    {
      m_fdcPond.RefreshControls();
      m_WorksheetNotesFDC.RefreshControls();
    }

    #endregion Overridden Methods

    #region Properties (2) 

    private Syrofen.StormSewer.Application.TextboxMessageUserControlModel m_WorksheetUserControlModel;
    private Syrofen.StormSewer.Application.TextboxMessageUserControlModel TextboxMessageUserControlModel
    {
      get
      {
        // The model is created once and then reused.
        if (m_WorksheetUserControlModel == null)
        {
          m_WorksheetUserControlModel = new TextboxMessageUserControlModel("WorksheetTextUserControlModel", PondMakerWorksheetElementUserControlModel.AppModel);
        }

        // The message is reassigned on every get, so it always carries the current TextManager
        // text.
        m_WorksheetUserControlModel.Message = TextManager.Current["PondMakerWorksheetPaneMessage"];

        return m_WorksheetUserControlModel;
      }
    }


    private PondMakerWorksheetElementUserControlModel PondMakerWorksheetElementUserControlModel
    {
      get { return (PondMakerWorksheetElementUserControlModel)UserControlModel; }
    }


    #endregion Properties 

    #region Cleanup (2) 

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #endregion Cleanup

    #region Fields (1)

    private bool m_IsLoaded;

    #endregion Fields

    #region Generated

    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(PondMakerWorksheetElementUserControl));
      this.splitContainer1 = new System.Windows.Forms.SplitContainer();
      this.m_TextBoxMessageUserControl = new TextboxMessageUserControl();
      this.groupBoxAttributes = new System.Windows.Forms.GroupBox();
      this.m_WorksheetNotesFDC = new Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl();
      this.m_fdcPond = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.splitContainer1.Panel1.SuspendLayout();
      this.splitContainer1.Panel2.SuspendLayout();
      this.splitContainer1.SuspendLayout();
      this.groupBoxAttributes.SuspendLayout();
      this.SuspendLayout();
      // 
      // splitContainer1
      // 
      resources.ApplyResources(this.splitContainer1, "splitContainer1");
      this.splitContainer1.Name = "splitContainer1";
      // 
      // splitContainer1.Panel1
      // 
      this.splitContainer1.Panel1.Controls.Add(this.m_TextBoxMessageUserControl);
      resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
      // 
      // splitContainer1.Panel2
      // 
      this.splitContainer1.Panel2.Controls.Add(this.groupBoxAttributes);
      resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
      // 
      // m_TextBoxMessageUserControl
      // 
      resources.ApplyResources(this.m_TextBoxMessageUserControl, "m_TextBoxMessageUserControl");
      this.m_TextBoxMessageUserControl.SyrofenContainerControlModel = null;
      this.m_TextBoxMessageUserControl.Name = "m_TextBoxMessageUserControl";
      // 
      // groupBoxAttributes
      // 
      this.groupBoxAttributes.Controls.Add(this.m_WorksheetNotesFDC);
      this.groupBoxAttributes.Controls.Add(this.m_fdcPond);
      resources.ApplyResources(this.groupBoxAttributes, "groupBoxAttributes");
      this.groupBoxAttributes.Name = "groupBoxAttributes";
      this.groupBoxAttributes.TabStop = false;
      // 
      // m_WorksheetNotesFDC
      // 
      resources.ApplyResources(this.m_WorksheetNotesFDC, "m_WorksheetNotesFDC");
      this.m_WorksheetNotesFDC.FieldDefinition = null;
      this.m_WorksheetNotesFDC.Name = "m_WorksheetNotesFDC";
      // 
      // m_fdcPond
      // 
      this.m_fdcPond.BackColor = System.Drawing.SystemColors.Control;
      this.m_fdcPond.ExpandInputControlOverUnitLabel = true;
      this.m_fdcPond.FieldDefinition = null;
      this.m_fdcPond.FieldDefinitionName = null;
      this.m_fdcPond.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.m_fdcPond, "m_fdcPond");
      this.m_fdcPond.Name = "m_fdcPond";
      this.m_fdcPond.ReadOnlyDelegate = null;
      this.m_fdcPond.UnitWidth = 0;
      // 
      // PondMakerWorksheetElementUserControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.splitContainer1);
      this.Name = "PondMakerWorksheetElementUserControl";
      this.splitContainer1.Panel1.ResumeLayout(false);
      this.splitContainer1.Panel2.ResumeLayout(false);
      this.splitContainer1.ResumeLayout(false);
      this.groupBoxAttributes.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    private SplitContainer splitContainer1;
    private TextboxMessageUserControl m_TextBoxMessageUserControl;
    private GroupBox groupBoxAttributes;
    private FieldDefinitionControl m_fdcPond;
    private Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl m_WorksheetNotesFDC;

    #endregion Generated
  }
}
