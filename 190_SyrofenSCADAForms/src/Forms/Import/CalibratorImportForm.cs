/*
 * A modal dialog that gathers the options for a calibrator import and then runs it. The options
 * are historical or realtime mode, a historical date and time, whether to ignore inactive
 * elements, and a field data set label. Inputs are bound by name to field definitions of the
 * editor model, and the radio buttons write the mode flags straight onto the import element.
 * Unless the user chooses to type the label, it is regenerated from the historical time or the
 * current time whenever the mode or date changes. OK hides the dialog, runs the import through the
 * form model, shows a summary and closes every managed form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.SCADA.Forms.EditorModel.Import;
using Syrofen.SCADA.Forms.Manager.Import;
using System.Globalization;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.SCADA.Forms.Application.Import;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using System.ComponentModel;
using Syrofen.Framework.Application;

namespace Syrofen.SCADA.Forms.Forms.Import
{
  public class CalibratorImportForm : Syrofen.Framework.Windows.Forms.Forms.SyrofenForm
  {
    #region Constructors

    // Constructors

    public CalibratorImportForm()
      : base()
    {
      InitializeComponent();
      // This constructor does not call the model's Begin, unlike the one taking a form model.
      InitializeHelpEx(buttonHelp, FormModel.HelpId);
    }

    public CalibratorImportForm(Syrofen.Framework.Application.SyrofenFormModel formModel)
      : base(formModel)
    {
      // Begin runs on the model before any control is created.
      FormModel.Begin();
      InitializeComponent();
      InitializeHelpEx(buttonHelp, FormModel.HelpId);
    }

    #endregion // Constructors

    #region Initialization

    protected override void InitializeVisually()
    {
      // The date input spans the unit-label area and takes the full width of its field control.
      fieldDefinitionControlHistoricalDateTime.ExpandInputControlOverUnitLabel = true;
      fieldDefinitionControlHistoricalDateTime.ControlWidthPercent = 100;
      fieldDefinitionControlHistoricalDateTime.ManualSizing = true;

      fieldDefinitionControlFieldDataSetLabel.ExpandInputControlOverUnitLabel = true;
      fieldDefinitionControlFieldDataSetLabel.ControlWidthPercent = 100;
      fieldDefinitionControlFieldDataSetLabel.ManualSizing = true;
      // The label input starts disabled and is enabled only while checkBoxSpecifyFDSLabel is
      // checked.
      fieldDefinitionControlFieldDataSetLabel.Enabled = false;
    }

    protected override void InitializeBindings()
    {
      // Names passed to BindingFieldDefinition must match the field definitions exposed by the
      // editor model.
      fieldDefinitionControlHistoricalDateTime.FieldDefinition =
        BindingFieldDefinition("HistoricalDateTime");
      // The HistoricalDateTime field must produce a DateTimePicker as its active input control,
      // because dtp is dereferenced without a null check.
      DateTimePicker dtp = fieldDefinitionControlHistoricalDateTime.ActiveInputControl as DateTimePicker;
      dtp.Format = DateTimePickerFormat.Custom;
      // Joins the culture's short date and long time patterns, for example "M/d/yyyy h:mm:ss tt"
      // under en-US, so seconds can be edited.
      dtp.CustomFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " +
        CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;

      fieldDefinitionControlIgnoreInactiveElements.FieldDefinition =
        BindingFieldDefinition("IgnoreInactiveElements");

      fieldDefinitionControlFieldDataSetLabel.FieldDefinition = 
        BindingFieldDefinition("FieldDataSetLabel");
      // The input control's Left is relative to its field control, so adding both aligns the
      // checkbox with the label's input box.
      checkBoxSpecifyFDSLabel.Left = fieldDefinitionControlFieldDataSetLabel.Left +
        fieldDefinitionControlFieldDataSetLabel.ActiveInputControl.Left;
    }

    protected override void InitializeText()
    {
      // The caption is looked up under the form's Name, which InitializeComponent sets to
      // "CalibratorImportForm".
      Text = TextManager.Current[Name];

      Textify(groupBoxImportOptions);
      Textify(groupBoxFieldDataSet);

      Textify(radioButtonHistorical);
      Textify(radioButtonRealtime);

      Textify(labelFieldDataSetLabel);

      Textify(buttonOK);
      Textify(buttonCancel);
      Textify(buttonHelp);

      Textify(checkBoxSpecifyFDSLabel);
    }

    protected override void InitializeEvents()
    {
      // The field definition's ValueSet is also hooked, so editing the date regenerates the label.
      radioButtonHistorical.CheckedChanged += new EventHandler(radioButtonHistorical_CheckedChanged);
      radioButtonRealtime.CheckedChanged += new EventHandler(radioButtonRealtime_CheckedChanged);
      ((FieldDefinitionBase)BindingFieldDefinition("HistoricalDateTime")).ValueSet += new EventHandler(CalibratorImportForm_ValueSet);

      buttonOK.Click += new EventHandler(this.buttonOK_Click);
      buttonCancel.Click += new EventHandler(buttonCancel_Click);

      checkBoxSpecifyFDSLabel.CheckedChanged += new EventHandler(checkBoxSpecifyFDSLabel_CheckedChanged);
    }

    protected override void DisposeEvents()
    {
      // Removal works with fresh delegate instances because delegates with the same target and
      // method compare equal.
      radioButtonHistorical.CheckedChanged -= new EventHandler(radioButtonHistorical_CheckedChanged);
      radioButtonRealtime.CheckedChanged -= new EventHandler(radioButtonRealtime_CheckedChanged);
      ((FieldDefinitionBase)BindingFieldDefinition("HistoricalDateTime")).ValueSet -= new EventHandler(CalibratorImportForm_ValueSet);

      buttonOK.Click -= new EventHandler(this.buttonOK_Click);
      buttonCancel.Click -= new EventHandler(buttonCancel_Click);

      checkBoxSpecifyFDSLabel.CheckedChanged -= new EventHandler(checkBoxSpecifyFDSLabel_CheckedChanged);
    }

    protected override void RefreshBoundControls(object sender, EventArgs e)
    {
      base.RefreshBoundControls(sender, e);

      // After the base refresh, each field control re-reads its bound value.
      fieldDefinitionControlHistoricalDateTime.RefreshControls();
      fieldDefinitionControlIgnoreInactiveElements.RefreshControls();
      fieldDefinitionControlFieldDataSetLabel.RefreshControls();
    }

    #endregion // Initialization

    /// <summary>
    /// Leaves a user-typed label untouched. Otherwise the element derives the label from the
    /// historical time, or from DateTime.Now in realtime mode, and the control is refreshed so the
    /// new text shows.
    /// </summary>
    private void UpdateFieldDataSetLabel()
    {
      if (checkBoxSpecifyFDSLabel.Checked)
      {
        return;
      }

      if (CalibratorImportElement.HistoricalImport)
      {
        CalibratorImportElement.UpdateFieldDataSetLabel(CalibratorImportElement.HistoricalDateTime);
      }
      else
      {
        CalibratorImportElement.UpdateFieldDataSetLabel(DateTime.Now);
      }
      fieldDefinitionControlFieldDataSetLabel.RefreshControls();
    }

    private void InitializeRadioButtons()
    {
      // Assigning Checked raises CheckedChanged when the value differs, so the handlers below may
      // rewrite the element's flags and the label.
      radioButtonHistorical.Checked = CalibratorImportElement.HistoricalImport;
      radioButtonRealtime.Checked = CalibratorImportElement.RealtimeImport;
    }

    private void Textify(Control control)
    {
      // Text resources are keyed by control Name.
      control.Text = TextManager.Current[control.Name];
    }

    private IBindingFieldDefinition BindingFieldDefinition(string fieldDefinitionName)
    {
      return CalibratorImportEditorModel.BindingFieldDefinitionNamed(fieldDefinitionName);
    }

    #region Properties

    // Properties

    private CalibratorImportFormModel CalibratorImportFormModel
    {
      // FormModel must be a CalibratorImportFormModel, otherwise this cast throws
      // InvalidCastException.
      get { return (CalibratorImportFormModel)FormModel; }
    }

    private CalibratorImportEditorModel CalibratorImportEditorModel
    {
      get { return CalibratorImportFormModel.CalibratorImportEditorModel; }
    }

    private CalibratorImportElement CalibratorImportElement
    {
      // Yields null when the editor model's import element is not a CalibratorImportElement.
      get { return CalibratorImportEditorModel.ImportElement as CalibratorImportElement; }
    }

    #endregion // Properties

    #region Event Handlers
    #region Form Event Handlers

    // Overriden Form Event Handlers

    protected override void SyrofenForm_Load(object sender, System.EventArgs e)
    {
      // Stored settings are loaded before the base load runs; the radio buttons are synced from
      // the element afterwards.
      LoadFormSettings(true);
      base.SyrofenForm_Load(sender, e);

      InitializeRadioButtons();
    }

    protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      base.SyrofenForm_Closing(sender, e);
      // Settings are saved after the base closing logic has run.
      SaveFormSettings();
    }

    #endregion // Form Event Handlers
    #region Control Event Handlers

    // Control Event Handlers

    #region radioButtonHistorical

    private void radioButtonHistorical_CheckedChanged(object sender, EventArgs e)
    {
      // Both radio buttons share groupBoxImportOptions, so switching modes in either direction
      // also raises this handler. That is why only this handler regenerates the label, which keeps
      // the two import flags opposite.
      fieldDefinitionControlHistoricalDateTime.Enabled = radioButtonHistorical.Checked;
      CalibratorImportElement.HistoricalImport = radioButtonHistorical.Checked;
      CalibratorImportElement.RealtimeImport = !CalibratorImportElement.HistoricalImport;

      UpdateFieldDataSetLabel();
    }

    #endregion // radioButtonHistorical

    #region radioButtonRealtime

    private void radioButtonRealtime_CheckedChanged(object sender, EventArgs e)
    {
      // Mirrors the historical handler but leaves the label alone, since the historical handler
      // fires on the same switch.
      fieldDefinitionControlHistoricalDateTime.Enabled = !radioButtonRealtime.Checked;
      CalibratorImportElement.RealtimeImport = radioButtonRealtime.Checked;
      CalibratorImportElement.HistoricalImport = !CalibratorImportElement.RealtimeImport;
    }

    #endregion // radioButtonRealtime

    #region buttonCancel

    private void buttonCancel_Click(object sender, EventArgs e)
    {
      // buttonCancel also carries DialogResult.Cancel from the designer; the handler sets it
      // explicitly before closing.
      DialogResult = DialogResult.Cancel;
      Close();
    }

    #endregion // buttonCancel

    #region buttonOK

    private void buttonOK_Click(object sender, EventArgs e)
    {
      // The dialog is hidden before the import starts, and DialogResult is set to OK even when the
      // import reports failure.
      Visible = false;
      DialogResult = DialogResult.OK;

      try
      {
        // The importer must be initialized before the progress form attaches to ImportProgress and
        // before DoImport runs.
        CalibratorImportFormModel.InitializeSCADAImporter();
        EyeCandyProgressForm eyeCandyForm = 
          new EyeCandyProgressForm(CalibratorImportFormModel.ImportProgress, this);
        bool fail = false;
        // DoImport returns the summary text and reports failure through fail, which selects a
        // warning box instead of an info box.
        string summaryMessage = CalibratorImportFormModel.DoImport(out fail);
        if (!fail)
        {
          MessageBoxLibrary.ShowInfo(this, summaryMessage,
            TextManager.Current["scadaCalibratorImport_SummaryCaption"]);
        }
        else
        {
          MessageBoxLibrary.ShowWarning(this, summaryMessage,
            TextManager.Current["scadaCalibratorImport_SummaryCaption"]);
        }
      }
      finally
      {
        // Runs even when the import throws, so all managed forms and this dialog close before the
        // exception propagates.
        FormManager.Current.CloseAll();
        Close();
      }
    }

    #endregion // buttonOK

    #region checkBoxSpecifyFDSLabel

    private void checkBoxSpecifyFDSLabel_CheckedChanged(object sender, EventArgs e)
    {
      if (checkBoxSpecifyFDSLabel.Checked)
      {
        // Enabling the field lets the user type a label, which UpdateFieldDataSetLabel then leaves
        // alone.
        fieldDefinitionControlFieldDataSetLabel.Enabled = true;
      }
      else
      {
        fieldDefinitionControlFieldDataSetLabel.Enabled = false;
        // Unchecking discards manual control, so the label is regenerated from the current mode
        // right away.
        UpdateFieldDataSetLabel();
      }
    }

    #endregion // checkBoxSpecifyFDSLabel

    #endregion // Control Event Handlers
    #region Field Definition Event Handlers

    // Field Definition Event Handlers

    void CalibratorImportForm_ValueSet(object sender, EventArgs e)
    {
      // Raised when HistoricalDateTime receives a new value, so a historical label follows the
      // chosen date.
      UpdateFieldDataSetLabel();
    }

    #endregion // Field Definition Event Handlers
    #endregion // Event Handlers
    #region Windows Form Designer generated code

    // Windows Form Designer generated code

    private System.ComponentModel.IContainer components;
    protected internal System.Windows.Forms.Button buttonHelp;
    protected internal System.Windows.Forms.Button buttonCancel;
    protected internal System.Windows.Forms.Button buttonOK;
    private System.Windows.Forms.GroupBox groupBoxImportOptions;
    private System.Windows.Forms.GroupBox groupBoxFieldDataSet;
    private System.Windows.Forms.RadioButton radioButtonRealtime;
    private System.Windows.Forms.RadioButton radioButtonHistorical;
    /// <summary>
    /// The designer leaves each FieldDefinitionControl's FieldDefinition null; InitializeBindings
    /// assigns it.
    /// </summary>
    private FieldDefinitionControl fieldDefinitionControlHistoricalDateTime;
    private System.Windows.Forms.Label labelFieldDataSetLabel;
    private System.Windows.Forms.CheckBox checkBoxSpecifyFDSLabel;
    private FieldDefinitionControl fieldDefinitionControlIgnoreInactiveElements;
    private FieldDefinitionControl fieldDefinitionControlFieldDataSetLabel;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout: the historical radio starts checked, buttonOK is the AcceptButton and
    /// buttonCancel the CancelButton. Sizes and texts come from the resource file, and
    /// InitializeText overwrites the texts.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalibratorImportForm));
      this.buttonHelp = new System.Windows.Forms.Button();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.buttonOK = new System.Windows.Forms.Button();
      this.groupBoxImportOptions = new System.Windows.Forms.GroupBox();
      this.fieldDefinitionControlIgnoreInactiveElements = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.radioButtonRealtime = new System.Windows.Forms.RadioButton();
      this.radioButtonHistorical = new System.Windows.Forms.RadioButton();
      this.fieldDefinitionControlHistoricalDateTime = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.groupBoxFieldDataSet = new System.Windows.Forms.GroupBox();
      this.checkBoxSpecifyFDSLabel = new System.Windows.Forms.CheckBox();
      this.labelFieldDataSetLabel = new System.Windows.Forms.Label();
      this.fieldDefinitionControlFieldDataSetLabel = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.groupBoxImportOptions.SuspendLayout();
      this.groupBoxFieldDataSet.SuspendLayout();
      this.SuspendLayout();
      // 
      // buttonHelp
      // 
      resources.ApplyResources(this.buttonHelp, "buttonHelp");
      this.buttonHelp.Name = "buttonHelp";
      this.buttonHelp.UseVisualStyleBackColor = true;
      // 
      // buttonCancel
      // 
      resources.ApplyResources(this.buttonCancel, "buttonCancel");
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.UseVisualStyleBackColor = true;
      // 
      // buttonOK
      // 
      resources.ApplyResources(this.buttonOK, "buttonOK");
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.UseVisualStyleBackColor = true;
      // 
      // groupBoxImportOptions
      // 
      this.groupBoxImportOptions.Controls.Add(this.fieldDefinitionControlIgnoreInactiveElements);
      this.groupBoxImportOptions.Controls.Add(this.radioButtonRealtime);
      this.groupBoxImportOptions.Controls.Add(this.radioButtonHistorical);
      this.groupBoxImportOptions.Controls.Add(this.fieldDefinitionControlHistoricalDateTime);
      resources.ApplyResources(this.groupBoxImportOptions, "groupBoxImportOptions");
      this.groupBoxImportOptions.Name = "groupBoxImportOptions";
      this.groupBoxImportOptions.TabStop = false;
      // 
      // fieldDefinitionControlIgnoreInactiveElements
      // 
      this.fieldDefinitionControlIgnoreInactiveElements.FieldDefinition = null;
      this.fieldDefinitionControlIgnoreInactiveElements.FieldDefinitionName = null;
      this.fieldDefinitionControlIgnoreInactiveElements.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlIgnoreInactiveElements, "fieldDefinitionControlIgnoreInactiveElements");
      this.fieldDefinitionControlIgnoreInactiveElements.Name = "fieldDefinitionControlIgnoreInactiveElements";
      this.fieldDefinitionControlIgnoreInactiveElements.ReadOnlyDelegate = null;
      this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlIgnoreInactiveElements, ((bool)(resources.GetObject("fieldDefinitionControlIgnoreInactiveElements.ShowHelp"))));
      this.fieldDefinitionControlIgnoreInactiveElements.SupportsTooltips = false;
      this.fieldDefinitionControlIgnoreInactiveElements.TooltipAutoPopDelay = 0;
      // 
      // radioButtonRealtime
      // 
      resources.ApplyResources(this.radioButtonRealtime, "radioButtonRealtime");
      this.radioButtonRealtime.Name = "radioButtonRealtime";
      this.radioButtonRealtime.UseVisualStyleBackColor = true;
      // 
      // radioButtonHistorical
      // 
      resources.ApplyResources(this.radioButtonHistorical, "radioButtonHistorical");
      this.radioButtonHistorical.Checked = true;
      this.radioButtonHistorical.Name = "radioButtonHistorical";
      this.radioButtonHistorical.TabStop = true;
      this.radioButtonHistorical.UseVisualStyleBackColor = true;
      // 
      // fieldDefinitionControlHistoricalDateTime
      // 
      this.fieldDefinitionControlHistoricalDateTime.FieldDefinition = null;
      this.fieldDefinitionControlHistoricalDateTime.FieldDefinitionName = null;
      this.fieldDefinitionControlHistoricalDateTime.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlHistoricalDateTime, "fieldDefinitionControlHistoricalDateTime");
      this.fieldDefinitionControlHistoricalDateTime.Name = "fieldDefinitionControlHistoricalDateTime";
      this.fieldDefinitionControlHistoricalDateTime.ReadOnlyDelegate = null;
      this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlHistoricalDateTime, ((bool)(resources.GetObject("fieldDefinitionControlHistoricalDateTime.ShowHelp"))));
      this.fieldDefinitionControlHistoricalDateTime.SupportsTooltips = false;
      this.fieldDefinitionControlHistoricalDateTime.TooltipAutoPopDelay = 0;
      // 
      // groupBoxFieldDataSet
      // 
      this.groupBoxFieldDataSet.Controls.Add(this.checkBoxSpecifyFDSLabel);
      this.groupBoxFieldDataSet.Controls.Add(this.labelFieldDataSetLabel);
      this.groupBoxFieldDataSet.Controls.Add(this.fieldDefinitionControlFieldDataSetLabel);
      resources.ApplyResources(this.groupBoxFieldDataSet, "groupBoxFieldDataSet");
      this.groupBoxFieldDataSet.Name = "groupBoxFieldDataSet";
      this.groupBoxFieldDataSet.TabStop = false;
      // 
      // checkBoxSpecifyFDSLabel
      // 
      resources.ApplyResources(this.checkBoxSpecifyFDSLabel, "checkBoxSpecifyFDSLabel");
      this.checkBoxSpecifyFDSLabel.Name = "checkBoxSpecifyFDSLabel";
      this.checkBoxSpecifyFDSLabel.UseVisualStyleBackColor = true;
      // 
      // labelFieldDataSetLabel
      // 
      resources.ApplyResources(this.labelFieldDataSetLabel, "labelFieldDataSetLabel");
      this.labelFieldDataSetLabel.Name = "labelFieldDataSetLabel";
      // 
      // fieldDefinitionControlFieldDataSetLabel
      // 
      this.fieldDefinitionControlFieldDataSetLabel.FieldDefinition = null;
      this.fieldDefinitionControlFieldDataSetLabel.FieldDefinitionName = null;
      this.fieldDefinitionControlFieldDataSetLabel.InputBackColor = System.Drawing.Color.Empty;
      resources.ApplyResources(this.fieldDefinitionControlFieldDataSetLabel, "fieldDefinitionControlFieldDataSetLabel");
      this.fieldDefinitionControlFieldDataSetLabel.Name = "fieldDefinitionControlFieldDataSetLabel";
      this.fieldDefinitionControlFieldDataSetLabel.ReadOnlyDelegate = null;
      this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlFieldDataSetLabel, ((bool)(resources.GetObject("fieldDefinitionControlFieldDataSetLabel.ShowHelp"))));
      this.fieldDefinitionControlFieldDataSetLabel.SupportsTooltips = false;
      this.fieldDefinitionControlFieldDataSetLabel.TooltipAutoPopDelay = 0;
      // 
      // CalibratorImportForm
      // 
      this.AcceptButton = this.buttonOK;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.buttonCancel;
      this.Controls.Add(this.groupBoxFieldDataSet);
      this.Controls.Add(this.groupBoxImportOptions);
      this.Controls.Add(this.buttonHelp);
      this.Controls.Add(this.buttonCancel);
      this.Controls.Add(this.buttonOK);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "CalibratorImportForm";
      this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.groupBoxImportOptions.ResumeLayout(false);
      this.groupBoxImportOptions.PerformLayout();
      this.groupBoxFieldDataSet.ResumeLayout(false);
      this.groupBoxFieldDataSet.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion // Windows Form Designer generated code
  }
}
