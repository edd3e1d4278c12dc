/*
 * Wizard page that asks whether to forge now and, when the caller allows it, lets the user pick
 * the import scope (entire model or selection) from a combo box. The constructor sets the Yes/No
 * pair from the incoming forge operation, fills the combo with two ModelImportOption items, then
 * copies three flags from the external database link into the check boxes. Each check box handler
 * writes its new state straight back to the link, so the link holds those settings. The caller
 * reads ForgeOperation and ModelImportScope from this page afterwards.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Syrofen.ModelBuilder.Forms
{
  public class HmExternalDatabasePage4 : UserControl, Syrofen.Framework.Windows.Forms.Components.IWizardPageControl
  {
    #region Fields
    private HelpProvider m_helpProvider;
    private Label m_labelForgeNow;
    private Label m_labelPanel;
    private RadioButton m_radioButtonYes;
    private RadioButton m_radioButtonNo;
    private Panel m_panelGroup1;
    private System.ComponentModel.Container components;
    private CheckBox m_checkBoxSelectionSetWithAdded;
    private CheckBox m_checkBoxSelectionSetModified;
    private Label m_labelCreateSelectionSets;
    private Label m_labelLimitMessages;
    private CheckBox m_checkBoxLimitMessages;
    private ComboBox comboBox1;
    private Label label1;

    /// <summary>
    /// Must be assigned before UpdateStatus runs, because UpdateStatus and the check box handlers
    /// read and write its three flags.
    /// </summary>
    private IExternalDatabaseLink m_externalDBLink;
    /// <summary>
    /// Gates the Yes handler. It is still false while the constructor sets the radio buttons, so
    /// that handler returns early during construction.
    /// </summary>
    private bool m_showSelectionSetOption;
    #endregion

    public HmExternalDatabasePage4(HmEnumForgeOperation aforgeOperation, IExternalDatabaseLink aextdblink, bool showSelectionSetOption)
    {
      InitializeComponent();

      #region  initialize status of controls
      m_externalDBLink = aextdblink;
      // Setting Checked here raises the CheckedChanged handlers wired in InitializeComponent.
      // ForgeNewModel and ForgeExistingModel both select Yes.
      switch (aforgeOperation)
      {
        case HmEnumForgeOperation.None:
          m_radioButtonNo.Checked = true;
          break;
        case HmEnumForgeOperation.ForgeNewModel:
          m_radioButtonYes.Checked = true;
          break;
        case HmEnumForgeOperation.ForgeExistingModel:
          m_radioButtonYes.Checked = true;
          break;
      }
      m_labelPanel.Image = (System.Drawing.Image)Syrofen.Support.Support.GraphicResourceManager.Current["ModelBuilderWizardPanelImage"];
      #endregion  

      m_showSelectionSetOption = showSelectionSetOption;
      // Stays EntireModel unless the combo's SelectedIndexChanged handler reports another value.
      ModelImportScope = ModelImportScope.EntireModel;

      // Hides the combo first, then shows it again only when selection sets are allowed and Yes is
      // checked.
      HideComboBox();
      if (showSelectionSetOption)
      {
        if (m_radioButtonYes.Checked)
        {
          ShowComboBox();
        }
        this.comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
        ModelImportOption[] importOptions = {
                                              new ModelImportOption(Syrofen.Support.Support.TextManager.Current["mbEntireModel"], ModelImportScope.EntireModel),
                                              new ModelImportOption(Syrofen.Support.Support.TextManager.Current["mbSelection"],  ModelImportScope.Selection)
                                            };


        // These strings must match the ModelImportOption property names; SelectedValue then yields
        // the chosen item's ModelImportScope.
        this.comboBox1.DisplayMember = "Text";
        this.comboBox1.ValueMember = "ModelImportScope";
        this.comboBox1.DataSource = importOptions;
      }
      UpdateStatus();
    }

    private void ShowComboBox()
    {
      // The chained assignment gives the combo and its label the same visible and enabled state in
      // one expression.
      this.comboBox1.Visible = this.comboBox1.Enabled = this.label1.Visible = this.label1.Visible = true;
      
    }
    private void HideComboBox()
    {
      this.comboBox1.Visible = this.comboBox1.Enabled = this.label1.Visible = this.label1.Visible = false; 
    }

    private bool IsThereASelection()
    {
      return true;

    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
          components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HmExternalDatabasePage4));

      this.m_labelForgeNow = new Label();
      this.m_helpProvider = new HelpProvider();
      this.m_labelPanel = new Label();
      this.m_panelGroup1 = new Panel();
      this.m_radioButtonYes = new RadioButton();
      this.m_radioButtonNo = new RadioButton();
      this.m_checkBoxSelectionSetWithAdded = new CheckBox();
      this.m_checkBoxSelectionSetModified = new CheckBox();
      this.m_labelCreateSelectionSets = new System.Windows.Forms.Label();
      this.m_labelLimitMessages = new System.Windows.Forms.Label();
      this.m_checkBoxLimitMessages = new System.Windows.Forms.CheckBox();
      this.label1 = new System.Windows.Forms.Label();
      this.comboBox1 = new System.Windows.Forms.ComboBox();
      this.m_panelGroup1.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_labelForgeNow
      // 
      resources.ApplyResources(this.m_labelForgeNow, "m_labelForgeNow");
      this.m_labelForgeNow.FlatStyle = FlatStyle.System;
      this.m_labelForgeNow.Name = "m_labelForgeNow";
      this.m_helpProvider.SetShowHelp(this.m_labelForgeNow, ((bool)(resources.GetObject("m_labelForgeNow.ShowHelp"))));
      // 
      // m_labelPanel
      // 
      resources.ApplyResources(this.m_labelPanel, "m_labelPanel");
      this.m_labelPanel.BackColor = System.Drawing.Color.Transparent;
      this.m_labelPanel.BorderStyle = BorderStyle.Fixed3D;
      this.m_labelPanel.Name = "m_labelPanel";
      this.m_helpProvider.SetShowHelp(this.m_labelPanel, ((bool)(resources.GetObject("m_labelPanel.ShowHelp"))));
      // 
      // m_panelGroup1
      // 
      this.m_panelGroup1.Controls.Add(this.comboBox1);
      this.m_panelGroup1.Controls.Add(this.label1);
      this.m_panelGroup1.Controls.Add(this.m_radioButtonYes);
      this.m_panelGroup1.Controls.Add(this.m_radioButtonNo);
      resources.ApplyResources(this.m_panelGroup1, "m_panelGroup1");
      this.m_panelGroup1.Name = "m_panelGroup1";
      this.m_helpProvider.SetShowHelp(this.m_panelGroup1, ((bool)(resources.GetObject("m_panelGroup1.ShowHelp"))));
      // 
      // m_radioButtonYes
      // 
      this.m_radioButtonYes.Checked = true;
      resources.ApplyResources(this.m_radioButtonYes, "m_radioButtonYes");
      this.m_radioButtonYes.Name = "m_radioButtonYes";
      this.m_helpProvider.SetShowHelp(this.m_radioButtonYes, ((bool)(resources.GetObject("m_radioButtonYes.ShowHelp"))));
      this.m_radioButtonYes.TabStop = true;
      this.m_radioButtonYes.CheckedChanged += new EventHandler(m_radioButtonYes_CheckedChanged);
      // 
      // m_radioButtonNo
      // 
      resources.ApplyResources(this.m_radioButtonNo, "m_radioButtonNo");
      this.m_radioButtonNo.Name = "m_radioButtonNo";
      this.m_helpProvider.SetShowHelp(this.m_radioButtonNo, ((bool)(resources.GetObject("m_radioButtonNo.ShowHelp"))));
      this.m_radioButtonNo.CheckedChanged += new EventHandler(m_radioButtonNo_CheckedChanged);

      // 
      // m_labelCreateSelectionSets
      // 
      resources.ApplyResources(this.m_labelCreateSelectionSets, "m_labelCreateSelectionSets");
      this.m_labelCreateSelectionSets.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.m_labelCreateSelectionSets.Name = "m_labelCreateSelectionSets";
      this.m_helpProvider.SetShowHelp(this.m_labelCreateSelectionSets, ((bool)(resources.GetObject("m_labelCreateSelectionSets.ShowHelp"))));
      // 
      // m_labelLimitMessages
      // 
      resources.ApplyResources(this.m_labelLimitMessages, "m_labelLimitMessages");
      this.m_labelLimitMessages.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.m_labelLimitMessages.Name = "m_labelLimitMessages";
      this.m_helpProvider.SetShowHelp(this.m_labelLimitMessages, ((bool)(resources.GetObject("m_labelLimitMessages.ShowHelp"))));
      // 
      // m_checkBoxLimitMessages
      // 
      resources.ApplyResources(this.m_checkBoxLimitMessages, "m_checkBoxLimitMessages");
      this.m_checkBoxLimitMessages.Name = "m_checkBoxLimitMessages";
      this.m_helpProvider.SetShowHelp(this.m_checkBoxLimitMessages, ((bool)(resources.GetObject("m_checkBoxLimitMessages.ShowHelp"))));
      this.m_checkBoxLimitMessages.UseVisualStyleBackColor = true;
      this.m_checkBoxLimitMessages.CheckedChanged += new EventHandler(m_checkBoxLimitMessages_CheckedChanged);
      // 
      // m_checkBoxSelectionSetWithAdded
      // 
      resources.ApplyResources(this.m_checkBoxSelectionSetWithAdded, "m_checkBoxSelectionSetWithAdded");
      this.m_checkBoxSelectionSetWithAdded.Checked = true;
      this.m_checkBoxSelectionSetWithAdded.CheckState = CheckState.Checked;
      this.m_checkBoxSelectionSetWithAdded.Name = "m_checkBoxSelectionSetWithAdded";
      this.m_checkBoxSelectionSetWithAdded.UseVisualStyleBackColor = true;
      this.m_checkBoxSelectionSetWithAdded.CheckedChanged += new EventHandler(m_checkBoxSelectionSetWithAdded_CheckedChanged);
      // 
      // m_checkBoxSelectionSetModified
      // 
      resources.ApplyResources(this.m_checkBoxSelectionSetModified, "m_checkBoxSelectionSetModified");
      this.m_checkBoxSelectionSetModified.Checked = true;
      this.m_checkBoxSelectionSetModified.CheckState = CheckState.Checked;
      this.m_checkBoxSelectionSetModified.Name = "m_checkBoxSelectionSetModified";
      this.m_checkBoxSelectionSetModified.UseVisualStyleBackColor = true;
      this.m_checkBoxSelectionSetModified.CheckedChanged += new EventHandler(m_checkBoxSelectionSetModified_CheckedChanged);

      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // comboBox1
      // 
      this.comboBox1.FormattingEnabled = true;
      resources.ApplyResources(this.comboBox1, "comboBox1");
      this.comboBox1.Name = "comboBox1";
      this.comboBox1.SelectedIndexChanged += new EventHandler(comboBox1_SelectedIndexChanged);


      // Add components to the control
      // 
      this.Controls.Add(this.m_checkBoxSelectionSetModified);
      this.Controls.Add(this.m_checkBoxLimitMessages);
      this.Controls.Add(this.m_checkBoxSelectionSetWithAdded);
      this.Controls.Add(this.m_panelGroup1);
      this.Controls.Add(this.m_labelLimitMessages);
      this.Controls.Add(this.m_labelCreateSelectionSets);
      this.Controls.Add(this.m_labelForgeNow);
      this.Controls.Add(this.m_labelPanel);
      this.m_helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
      this.Name = "HmExternalDatabasePage4";
      this.m_helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
      resources.ApplyResources(this, "$this");
      this.m_panelGroup1.ResumeLayout(false);
      this.m_panelGroup1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #region IWizardPageControl Members
    public bool QueryDeactivate()
    {
      return true;
    }
    public bool QueryBackButtonEnable()
    {
      return true;
    }
    public void OnPreDeactivate()
    {
    }

    public void OnPreActivate(bool aboolforward)
    {
    }

    public void OnPostActivate(bool aboolforward)
    {
    }

    public string HelpKeyword
    {
      get
      {
        return "40023";
      }
    }
    #endregion

    #region properties
    /// <summary>
    /// No maps to None. Any other state reports ForgeExistingModel, even when the page was
    /// constructed with ForgeNewModel.
    /// </summary>
    public HmEnumForgeOperation ForgeOperation
    {
      get
      {
        if (m_radioButtonNo.Checked)
          return HmEnumForgeOperation.None;
        return HmEnumForgeOperation.ForgeExistingModel;
      }
    }


    public Syrofen.Framework.Windows.Forms.Application.IWizardPageControlModel WizardPageControlModel
    {
      get
      {
        throw new NotSupportedException();
      }
    }

    #endregion
    public ModelImportScope ModelImportScope
    {
      get;
      private set;
    }
    #region private functions
    /// <summary>
    /// Setting Checked raises each box's CheckedChanged handler, which writes the same value back
    /// to the link.
    /// </summary>
    private void UpdateStatus()
    {
      m_checkBoxSelectionSetWithAdded.Checked = m_externalDBLink.ShouldCreateSelectionSetWithAdded;
      m_checkBoxSelectionSetModified.Checked = m_externalDBLink.ShouldCreateSelectionSetWithModified;
      m_checkBoxLimitMessages.Checked = m_externalDBLink.ShouldLimitSynchronizationMessages;
    }
    #endregion
    #region event handlers
    void m_checkBoxSelectionSetWithAdded_CheckedChanged(object sender, EventArgs e)
    {
      m_externalDBLink.ShouldCreateSelectionSetWithAdded = m_checkBoxSelectionSetWithAdded.Checked;
    }

    void m_checkBoxSelectionSetModified_CheckedChanged(object sender, EventArgs e)
    {

      m_externalDBLink.ShouldCreateSelectionSetWithModified = m_checkBoxSelectionSetModified.Checked;
    }

    void m_checkBoxLimitMessages_CheckedChanged(object sender, EventArgs e)
    {
      m_externalDBLink.ShouldLimitSynchronizationMessages = m_checkBoxLimitMessages.Checked;
    }

    /// <summary>
    /// Shows the combo only when the constructor allowed the selection-set option.
    /// </summary>
    void m_radioButtonYes_CheckedChanged(object sender, EventArgs e)
    {
      if (m_showSelectionSetOption == false)
        return;
      ShowComboBox();
    }

    void m_radioButtonNo_CheckedChanged(object sender, EventArgs e)
    {
      HideComboBox();
    }
    private void m_radioButtonForgeNew_CheckedChanged(object sender, EventArgs e)
    {
    }

    private void m_radioButtonForgeExisting_CheckedChanged(object sender, EventArgs e)
    {
    }
    void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
    {
      // SelectedValue is boxed, and the cast unboxes it. Choosing "mbSelection" gives Selection,
      // and any other value gives EntireModel.
      if (((ModelImportScope)this.comboBox1.SelectedValue) == ModelImportScope.EntireModel)
      {
        this.ModelImportScope = ModelImportScope.EntireModel;
      }
      else
      {
        this.ModelImportScope = ModelImportScope.Selection;
      }
    }
    #endregion
  }
  /// <summary>
  /// Item bound into the combo box. Text is what the combo displays, and ModelImportScope is the
  /// value it returns, as named by DisplayMember and ValueMember.
  /// </summary>
  public class ModelImportOption
  {
    public ModelImportOption(string text, ModelImportScope modelImportScope)
    {
      Text = text;
      ModelImportScope = modelImportScope;
    }
    public string Text { get; private set; }

    public ModelImportScope ModelImportScope { get; private set; }
  }
}
