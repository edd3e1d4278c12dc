/*
 * Edits a SCADA datasource that reads from a database table. The form binds field-definition
 * controls to named binding definitions in the form model: the datasource, table name, source
 * format, signal-name, value, timestamp, questionable and time-tolerance fields. Two radio buttons
 * set the realtime and historical flags on the model. The initialization overrides set the text,
 * bind controls and wire events. After that, value changes and radio toggles trigger validation,
 * and each column validator passes the model's error string to the error provider. The queries
 * button commits the model, may validate it, then opens a SQL query dialog and rebinds the form
 * when that dialog returns OK.
 */
using System.ComponentModel;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.SCADA.Forms.Application.Datasources;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.SCADA.Forms.Forms.Datasources
{
  public class ScadaDatabaseDatasourceForm : ScadaDataSourceFormBase, IMessageQuestionHandler, IMessageHandler
  {
    /// <summary>
    /// Designer container that owns components such as the tooltip; Dispose releases it.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private FieldDefinitionControl fieldDefinitionControlSourceFormat;
    private FieldDefinitionControl fieldDefinitionControlTableName;
    private GroupHeaderUserControl groupHeaderFields;
    private FieldDefinitionControl fieldDefinitionControlQuestionableField;
    private FieldDefinitionControl fieldDefinitionControlTimeStampField;
    private FieldDefinitionControl fieldDefinitionControlValueField;
    private FieldDefinitionControl fieldDefinitionControlSignalNameField;
    private FieldDefinitionControl fieldDefinitionControlTimeTolerance;
    private GroupHeaderUserControl groupHeaderUserControlOptions;
    private FieldDefinitionControl fieldDefinitionControlDatasource;
    /// <summary>
    /// Shows the current connection string when the pointer is over the datasource input control.
    /// </summary>
    private System.Windows.Forms.ToolTip toolTip;
    private System.Windows.Forms.RadioButton radioButtonHistorical;
    private System.Windows.Forms.RadioButton radioButtonRealtime;
    /// <summary>
    /// Enabled by RefreshBoundControls only while the realtime or historical radio button is
    /// checked.
    /// </summary>
    private System.Windows.Forms.Button buttonEditQueries;

    public ScadaDatabaseDatasourceForm(SyrofenFormModel formModel)
        : base(formModel)
    {
      InitializeComponent();// This call is required by the Windows.Forms Designer.
      // Runs after InitializeComponent, which has already applied the button's resources.
      InitializeHelpEx(buttonHelp, FormModel.HelpId);
    }

    public override bool ValidateChildren()
    {
      // Commits pending edits to the model first, so the validation handlers that base validation
      // triggers read current values.
      ScadaDatabaseDatasourceFormModel.Commit();
      return base.ValidateChildren();
    }

    public override bool ValidateChildren(System.Windows.Forms.ValidationConstraints validationConstraints)
    {
      // Same commit-before-validate order as the parameterless overload.
      ScadaDatabaseDatasourceFormModel.Commit();
      return base.ValidateChildren(validationConstraints);
    }

    #region Initializations

    protected override void InitializeText()
    {
      base.InitializeText();
      // The tab uses a fixed text key; the other controls use their Name as the key, so renaming a
      // control in the designer changes which text it gets.
      tabPageDatasource.Text                      = TextManager.Current["TabPageDatabaseSource"];
      groupHeaderFields.GroupLabel                = TextManager.Current[groupHeaderFields.Name];
      groupHeaderUserControlOptions.GroupLabel    = TextManager.Current[groupHeaderUserControlOptions.Name];
      radioButtonRealtime.Text                    = TextManager.Current[radioButtonRealtime.Name];
      radioButtonHistorical.Text                  = TextManager.Current[radioButtonHistorical.Name];
      buttonEditQueries.Text                      = TextManager.Current[buttonEditQueries.Name];
    }

    protected override void InitializeVisually()
    {
      base.InitializeVisually();
    }

    protected override void InitializeBindings()
    {
      base.InitializeBindings();

      // The delegate returns false for every field definition and id, so the datasource field is
      // never read-only.
      fieldDefinitionControlDatasource.ReadOnlyDelegate = new ReadOnlyDelegate((aoFieldDefinition, anId) => false);
      fieldDefinitionControlDatasource.ExtraEditButton.AutoSize = true;
      fieldDefinitionControlDatasource.ExtraEditButton.Text     = TextManager.Current["extraEditbutton_Edit"];
      fieldDefinitionControlDatasource.FieldDefinition          = BindingFieldDefinitionNamed("DatabaseType_Datasource");
    
      // The tooltip shows the connection-string definition, not the datasource definition bound
      // above.
      IBindingFieldDefinition oConnStringDefinition             = BindingFieldDefinitionNamed("DatabaseType_ConnectionString");
      toolTip.SetToolTip(fieldDefinitionControlDatasource.ActiveInputControl, oConnStringDefinition.Value.ToString());

      fieldDefinitionControlTableName.FieldDefinition           = BindingFieldDefinitionNamed("ScadaDataSource_TableName");
      fieldDefinitionControlSourceFormat.FieldDefinition        = BindingFieldDefinitionNamed("SourceFormat");
      fieldDefinitionControlSignalNameField.FieldDefinition     = BindingFieldDefinitionNamed("ScadaDataSource_SignalNameField");
      fieldDefinitionControlValueField.FieldDefinition          = BindingFieldDefinitionNamed("ScadaDataSource_ValueField");
      fieldDefinitionControlTimeStampField.FieldDefinition      = BindingFieldDefinitionNamed("ScadaDataSource_TimeStampField");
      fieldDefinitionControlQuestionableField.FieldDefinition   = BindingFieldDefinitionNamed("ScadaDataSource_QuestionableField");
      fieldDefinitionControlTimeTolerance.FieldDefinition       = BindingFieldDefinitionNamed("ScadaDataSource_TimeTolerance");

      // Setting Checked to a different value raises CheckedChanged. That runs the designer-wired
      // handler, which writes the value back to the model and refreshes the controls.
      radioButtonHistorical.Checked = ScadaDatasourceFormModel.GetHistorical();
      radioButtonRealtime.Checked = ScadaDatasourceFormModel.GetRealTime();
    }

    protected override void InitializeEvents()
    {
      base.InitializeEvents();

      // Controls with Datasource specific methods
      ((FieldDefinitionBase)fieldDefinitionControlSourceFormat.FieldDefinition).ValueSet += this.HandleTriggerValidationEvent;
      // Source-format value changes and either radio toggle trigger revalidation, together with
      // the existing CheckedChanged handlers.
      radioButtonHistorical.CheckedChanged += this.HandleTriggerValidationEvent;
      radioButtonRealtime.CheckedChanged += this.HandleTriggerValidationEvent;
      // One validator per column-name field; the table name is validated the same way.
      this.AddValidationHandler(fieldDefinitionControlTableName, HandleFieldDefinitionControlTableName_ValidatedEvent);
      this.AddValidationHandler(fieldDefinitionControlTimeStampField, HandleFieldDefinitionControlTimeStampField_ValidatedEvent);
      this.AddValidationHandler(fieldDefinitionControlSignalNameField, HandleFieldDefinitionControlSignalNameField_ValidatedEvent);
      this.AddValidationHandler(fieldDefinitionControlValueField, HandleFieldDefinitionControlValueField_ValidatedEvent);
      this.AddValidationHandler(fieldDefinitionControlQuestionableField, HandleFieldDefinitionControlQuestionableField_ValidatedEvent);

    }
    protected override void DisposeEvents()
    {
      ((FieldDefinitionBase)fieldDefinitionControlSourceFormat.FieldDefinition).ValueSet -= this.HandleTriggerValidationEvent;
      // Must mirror InitializeEvents, with one removal for each subscription made there.
      radioButtonHistorical.CheckedChanged -= this.HandleTriggerValidationEvent;
      radioButtonRealtime.CheckedChanged -= this.HandleTriggerValidationEvent;
      this.RemoveValidationHandler(fieldDefinitionControlTableName, HandleFieldDefinitionControlTableName_ValidatedEvent);
      this.RemoveValidationHandler(fieldDefinitionControlTimeStampField, HandleFieldDefinitionControlTimeStampField_ValidatedEvent);
      this.RemoveValidationHandler(fieldDefinitionControlSignalNameField, HandleFieldDefinitionControlSignalNameField_ValidatedEvent);
      this.RemoveValidationHandler(fieldDefinitionControlValueField, HandleFieldDefinitionControlValueField_ValidatedEvent);
      this.RemoveValidationHandler(fieldDefinitionControlQuestionableField, HandleFieldDefinitionControlQuestionableField_ValidatedEvent);
    }

    #endregion

    /// <summary>
    /// Gives the base class the datasource control of this form.
    /// </summary>
    protected override FieldDefinitionControl ScadaDataSourceFieldDefinitionControl
    {
      get { return fieldDefinitionControlDatasource; }
    }

    private ScadaDatabaseDatasourceFormModel ScadaDatabaseDatasourceFormModel
    {
      // The as cast yields null when FormModel is another model type; any member access on it
      // would then throw.
      get { return FormModel as ScadaDatabaseDatasourceFormModel; }
    }

    #region Methods

    protected override void RefreshBoundControls(object aoSender, System.EventArgs aea)
    {
      // Always call the base version of this method first
      base.RefreshBoundControls(aoSender, aea);

      // Refresh Controls
      fieldDefinitionControlDatasource.RefreshControls();
      // The connection string is read again on every refresh, so the tooltip follows a changed
      // datasource.
      IBindingFieldDefinition oConnStringDefinition = BindingFieldDefinitionNamed("DatabaseType_ConnectionString");
      toolTip.SetToolTip(fieldDefinitionControlDatasource.ActiveInputControl, oConnStringDefinition.Value.ToString());

      fieldDefinitionControlTableName.RefreshControls();
      fieldDefinitionControlSourceFormat.RefreshControls();
      fieldDefinitionControlSignalNameField.RefreshControls();
      fieldDefinitionControlValueField.RefreshControls();
      fieldDefinitionControlTimeStampField.RefreshControls();
      fieldDefinitionControlQuestionableField.RefreshControls();
      fieldDefinitionControlTimeTolerance.RefreshControls();

      // Enable Disable specific controls based on some logic
      buttonEditQueries.Enabled = radioButtonHistorical.Checked || radioButtonRealtime.Checked;
    }

    #region Handle Events

    private void DatabaseDatasource_ValueSet(object sender, System.EventArgs e)
    {
      // Refreshes all bound controls after the datasource value is set.
      RefreshBoundControls(this, System.EventArgs.Empty);
    }

    private void radioButtonRealtime_CheckedChanged(object sender, System.EventArgs e)
    {
      // Checking one radio button unchecks the other, so both handlers run and the model gets
      // complementary realtime and historical values, followed by two refreshes.
      ScadaDatasourceFormModel.SetRealTime(radioButtonRealtime.Checked);
      RefreshBoundControls(this, System.EventArgs.Empty);
    }
    
    private void radioButtonHistorical_CheckedChanged(object sender, System.EventArgs e)
    {
      ScadaDatasourceFormModel.SetHistorical(radioButtonHistorical.Checked);
      RefreshBoundControls(this, System.EventArgs.Empty);
    }

    private void buttonEditQueries_Click(object sender, System.EventArgs e)
    {
      // Commits before validating or opening the dialog, so both work from the current edits.
      ScadaDatasourceFormModel.Commit();

      // Validation is forced only when no custom SQL exists. For example, if
      // HasCustomSQLStatements is true, forcing is off and the editor always opens.
      bool bForceValidate = !ScadaDatabaseDatasourceFormModel.HasCustomSQLStatements;
      bool bValidateResult = ScadaDatabaseDatasourceFormModel.Validate(this, false, false, bForceValidate);
      // Validate returns true when it finds a problem, so a forced validation that fails returns
      // here without opening the query editor; the editor opens when forcing was off or when the
      // forced validation passed.
      if (bValidateResult && bForceValidate)
      {
        return;
      }

      // Builds the dialog's model from the current database datasource model.
      SyrofenFormModel form = ScadaDatabaseDatasourceFormModel.NewDatabaseSQLQueriesFormModel();

      DatabaseSQLQueriesForm dlg = new DatabaseSQLQueriesForm(form);
      // Shows the dialog modally with this form as owner.
      System.Windows.Forms.DialogResult result = FormLibrary.ShowDialog(dlg, this, true);

      if (result == System.Windows.Forms.DialogResult.OK)
      {
        // On OK, takes fresh mementos of the model and rebinds the controls. It then validates
        // only enabled, visible controls, so error marks reflect the queries just edited.
        ScadaDatabaseDatasourceFormModel.CreateMementos(true);
        InitializeBindings();
        ValidateChildren(System.Windows.Forms.ValidationConstraints.Enabled | System.Windows.Forms.ValidationConstraints.Visible);
      }
    }

    /// <summary>
    /// Validation handler for fieldDefinitionControlTableName.
    /// </summary>
    private void HandleFieldDefinitionControlTableName_ValidatedEvent(object sender, System.EventArgs e)
    {
      // No error is shown at design time or while the model is new.
      if (DesignMode || ScadaDatabaseDatasourceFormModel.IsNew)
      {
        return;
      }

      string errorStr = ScadaDatabaseDatasourceFormModel.ValidateTableNameField();
      // An empty or null string clears the error icon on this control.
      m_errorProvider.SetError(fieldDefinitionControlTableName, errorStr);
    }

    /// <summary>
    /// Validation handler for fieldDefinitionControlTimeStampField.
    /// </summary>
    private void HandleFieldDefinitionControlTimeStampField_ValidatedEvent(object sender, System.EventArgs e)
    {
      // No error is shown at design time or while the model is new.
      if (DesignMode || ScadaDatabaseDatasourceFormModel.IsNew)
      {
        return;
      }

      string errorStr = ScadaDatabaseDatasourceFormModel.ValidateTimeStampField();
      // An empty or null string clears the error icon on this control.
      m_errorProvider.SetError(fieldDefinitionControlTimeStampField, errorStr);
    }

    /// <summary>
    /// Validation handler for fieldDefinitionControlSignalNameField.
    /// </summary>
    private void HandleFieldDefinitionControlSignalNameField_ValidatedEvent(object sender, System.EventArgs e)
    {
      // No error is shown at design time or while the model is new.
      if (DesignMode || ScadaDatabaseDatasourceFormModel.IsNew)
      {
        return;
      }

      string errorStr = ScadaDatabaseDatasourceFormModel.ValidateSignalNameField();
      // An empty or null string clears the error icon on this control.
      m_errorProvider.SetError(fieldDefinitionControlSignalNameField, errorStr);
    }

    /// <summary>
    /// Validation handler for fieldDefinitionControlValueField.
    /// </summary>
    private void HandleFieldDefinitionControlValueField_ValidatedEvent(object sender, System.EventArgs e)
    {
      // No error is shown at design time or while the model is new.
      if (DesignMode || ScadaDatabaseDatasourceFormModel.IsNew)
      {
        return;
      }

      // The value field is checked with the model's signal-value rule.
      string errorStr = ScadaDatabaseDatasourceFormModel.ValidateSignalValueField();
      m_errorProvider.SetError(fieldDefinitionControlValueField, errorStr);
    }

    /// <summary>
    /// Validation handler for fieldDefinitionControlQuestionableField.
    /// </summary>
    private void HandleFieldDefinitionControlQuestionableField_ValidatedEvent(object sender, System.EventArgs e)
    {
      // No error is shown at design time or while the model is new.
      if (DesignMode || ScadaDatabaseDatasourceFormModel.IsNew)
      {
        return;
      }

      string errorStr = ScadaDatabaseDatasourceFormModel.ValidateQuestionableField();
      // An empty or null string clears the error icon on this control.
      m_errorProvider.SetError(fieldDefinitionControlQuestionableField, errorStr);
    }

    #endregion

    #endregion

    #region Component Designer generated code

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      // The container is released only on explicit disposal, never on the finalizer path, and only
      // if the designer created it.
      if( disposing && (components != null) )
      {
        components.Dispose();
      }
      // Base disposal runs last, after this form's own components are released.
      base.Dispose( disposing );
    }

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScadaDatabaseDatasourceForm));
      this.groupHeaderFields = new Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl();
      this.fieldDefinitionControlTableName = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlSourceFormat = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlTimeStampField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlValueField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlSignalNameField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlQuestionableField = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.groupHeaderUserControlOptions = new Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl();
      this.fieldDefinitionControlTimeTolerance = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.fieldDefinitionControlDatasource = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.toolTip = new System.Windows.Forms.ToolTip(this.components);
      this.radioButtonHistorical = new System.Windows.Forms.RadioButton();
      this.radioButtonRealtime = new System.Windows.Forms.RadioButton();
      this.buttonEditQueries = new System.Windows.Forms.Button();
      this.tabControlDatasource.SuspendLayout();
      this.tabPageDatasource.SuspendLayout();
      this.tabPageUnits.SuspendLayout();
      this.tabPageTransforms.SuspendLayout();
      this.SuspendLayout();
      // 
      // buttonOK
      // 
      resources.ApplyResources(this.buttonOK, "buttonOK");
      // 
      // buttonCancel
      // 
      resources.ApplyResources(this.buttonCancel, "buttonCancel");
      // 
      // buttonHelp
      // 
      resources.ApplyResources(this.buttonHelp, "buttonHelp");
      // 
      // buttonSelectSignals
      // 
      resources.ApplyResources(this.buttonSelectSignals, "buttonSelectSignals");
      this.helpProviderSyrofenForm.SetShowHelp(this.buttonSelectSignals, ((bool)(resources.GetObject("buttonSelectSignals.ShowHelp"))));
      // 
      // groupHeaderSignals
      // 
      this.groupHeaderSignals.GroupLabel = "#ScadaDataSourceOptionsGroup";
      resources.ApplyResources(this.groupHeaderSignals, "groupHeaderSignals");
      this.groupHeaderSignals.TabStop = false;
      // 
      // tabControlDatasource
      // 
      resources.ApplyResources(this.tabControlDatasource, "tabControlDatasource");
      // 
      // tabPageDatasource
      // 
      this.tabPageDatasource.Controls.Add(this.buttonEditQueries);
      this.tabPageDatasource.Controls.Add(this.radioButtonHistorical);
      this.tabPageDatasource.Controls.Add(this.radioButtonRealtime);
      this.tabPageDatasource.Controls.Add(this.fieldDefinitionControlTimeTolerance);
      this.tabPageDatasource.Controls.Add(this.fieldDefinitionControlDatasource);
      this.tabPageDatasource.Controls.Add(this.groupHeaderUserControlOptions);
      this.tabPageDatasource.Controls.Add(this.fieldDefinitionControlQuestionableField);
      this.tabPageDatasource.Controls.Add(this.fieldDefinitionControlTimeStampField);
      this.tabPageDatasource.Controls.Add(this.fieldDefinitionControlValueField);
      this.tabPageDatasource.Controls.Add(this.fieldDefinitionControlSignalNameField);
      this.tabPageDatasource.Controls.Add(this.fieldDefinitionControlSourceFormat);
      this.tabPageDatasource.Controls.Add(this.fieldDefinitionControlTableName);
      this.tabPageDatasource.Controls.Add(this.groupHeaderFields);
      resources.ApplyResources(this.tabPageDatasource, "tabPageDatasource");
      this.tabPageDatasource.Controls.SetChildIndex(this.groupHeaderFields, 0);
      this.tabPageDatasource.Controls.SetChildIndex(this.buttonSelectSignals, 0);
      this.tabPageDatasource.Controls.SetChildIndex(this.groupHeaderSignals, 0);
      this.tabPageDatasource.Controls.SetChildIndex(this.fieldDefinitionControlTableName, 0);
      this.tabPageDatasource.Controls.SetChildIndex(this.fieldDefinitionControlSourceFormat, 0);
      this.tabPageDatasource.Controls.SetChildIndex(this.fieldDefinitionControlSignalNameField, 0);
      this.tabPageDatasource.Controls.SetChildIndex(this.fieldDefinitionControlValueField, 0);
      this.tabPageDatasource.Controls.SetChildIndex(this.fieldDefinitionControlTimeStampField, 0);
      this.tabPageDatasource.Controls.SetChildIndex(this.fieldDefinitionControlQuestionableField, 0);
      this.tabPageDatasource.Controls.SetChildIndex(this.groupHeaderUserControlOptions, 0);
      this.tabPageDatasource.Controls.SetChildIndex(this.fieldDefinitionControlDatasource, 0);
      this.tabPageDatasource.Controls.SetChildIndex(this.fieldDefinitionControlTimeTolerance, 0);
      this.tabPageDatasource.Controls.SetChildIndex(this.radioButtonRealtime, 0);
      this.tabPageDatasource.Controls.SetChildIndex(this.radioButtonHistorical, 0);
      this.tabPageDatasource.Controls.SetChildIndex(this.buttonEditQueries, 0);
      // 
      // tabPageUnits
      // 
      resources.ApplyResources(this.tabPageUnits, "tabPageUnits");
      resources.ApplyResources(this.flexGridControlUnits, "flexGridControlUnits");
      // 
      // tabPageTransforms
      // 
      resources.ApplyResources(this.tabPageTransforms, "tabPageTransforms");
      resources.ApplyResources(this.dataSourceTransformUserControl, "dataSourceTransformUserControl");
      // 
      // groupHeaderFields
      // 
      this.groupHeaderFields.GroupLabel = "Fields";
      resources.ApplyResources(this.groupHeaderFields, "groupHeaderFields");
      this.groupHeaderFields.Name = "groupHeaderFields";
      this.groupHeaderFields.TabStop = false;
      // 
      // fieldDefinitionControlTableName
      // 
      this.fieldDefinitionControlTableName.ControlWidthPercent = 70;
      this.fieldDefinitionControlTableName.FieldDefinition = null;
      this.fieldDefinitionControlTableName.FieldDefinitionName = null;
      this.fieldDefinitionControlTableName.InputBackColor = System.Drawing.Color.Empty;
      this.fieldDefinitionControlTableName.LabelWidthPercent = 30;
      resources.ApplyResources(this.fieldDefinitionControlTableName, "fieldDefinitionControlTableName");
      this.fieldDefinitionControlTableName.ManualSizing = true;
      this.fieldDefinitionControlTableName.Name = "fieldDefinitionControlTableName";
      this.fieldDefinitionControlTableName.ReadOnlyDelegate = null;
      this.fieldDefinitionControlTableName.SupportsTooltips = false;
      this.fieldDefinitionControlTableName.TooltipAutoPopDelay = 0;
      this.fieldDefinitionControlTableName.UnitsContextMenu = false;
      this.fieldDefinitionControlTableName.UnitWidth = 0;
      this.fieldDefinitionControlTableName.UseDropdownButton = false;
      this.fieldDefinitionControlTableName.UseExtraEditButton2 = false;
      // 
      // fieldDefinitionControlSourceFormat
      // 
      this.fieldDefinitionControlSourceFormat.ControlWidthPercent = 70;
      this.fieldDefinitionControlSourceFormat.FieldDefinition = null;
      this.fieldDefinitionControlSourceFormat.FieldDefinitionName = null;
      this.fieldDefinitionControlSourceFormat.InputBackColor = System.Drawing.Color.Empty;
      this.fieldDefinitionControlSourceFormat.LabelWidthPercent = 30;
      resources.ApplyResources(this.fieldDefinitionControlSourceFormat, "fieldDefinitionControlSourceFormat");
      this.fieldDefinitionControlSourceFormat.ManualSizing = true;
      this.fieldDefinitionControlSourceFormat.Name = "fieldDefinitionControlSourceFormat";
      this.fieldDefinitionControlSourceFormat.ReadOnlyDelegate = null;
      this.fieldDefinitionControlSourceFormat.SupportsTooltips = false;
      this.fieldDefinitionControlSourceFormat.TooltipAutoPopDelay = 0;
      this.fieldDefinitionControlSourceFormat.UnitsContextMenu = false;
      this.fieldDefinitionControlSourceFormat.UnitWidth = 0;
      this.fieldDefinitionControlSourceFormat.UseDropdownButton = false;
      this.fieldDefinitionControlSourceFormat.UseExtraEditButton2 = false;
      // 
      // fieldDefinitionControlTimeStampField
      // 
      this.fieldDefinitionControlTimeStampField.ControlWidthPercent = 70;
      this.fieldDefinitionControlTimeStampField.FieldDefinition = null;
      this.fieldDefinitionControlTimeStampField.FieldDefinitionName = null;
      this.fieldDefinitionControlTimeStampField.InputBackColor = System.Drawing.Color.Empty;
      this.fieldDefinitionControlTimeStampField.LabelWidthPercent = 30;
      resources.ApplyResources(this.fieldDefinitionControlTimeStampField, "fieldDefinitionControlTimeStampField");
      this.fieldDefinitionControlTimeStampField.ManualSizing = true;
      this.fieldDefinitionControlTimeStampField.Name = "fieldDefinitionControlTimeStampField";
      this.fieldDefinitionControlTimeStampField.ReadOnlyDelegate = null;
      this.fieldDefinitionControlTimeStampField.SupportsTooltips = false;
      this.fieldDefinitionControlTimeStampField.TooltipAutoPopDelay = 0;
      this.fieldDefinitionControlTimeStampField.UnitsContextMenu = false;
      this.fieldDefinitionControlTimeStampField.UnitWidth = 0;
      this.fieldDefinitionControlTimeStampField.UseDropdownButton = false;
      this.fieldDefinitionControlTimeStampField.UseExtraEditButton2 = false;
      // 
      // fieldDefinitionControlValueField
      // 
      this.fieldDefinitionControlValueField.ControlWidthPercent = 70;
      this.fieldDefinitionControlValueField.FieldDefinition = null;
      this.fieldDefinitionControlValueField.FieldDefinitionName = null;
      this.fieldDefinitionControlValueField.InputBackColor = System.Drawing.Color.Empty;
      this.fieldDefinitionControlValueField.LabelWidthPercent = 30;
      resources.ApplyResources(this.fieldDefinitionControlValueField, "fieldDefinitionControlValueField");
      this.fieldDefinitionControlValueField.ManualSizing = true;
      this.fieldDefinitionControlValueField.Name = "fieldDefinitionControlValueField";
      this.fieldDefinitionControlValueField.ReadOnlyDelegate = null;
      this.fieldDefinitionControlValueField.SupportsTooltips = false;
      this.fieldDefinitionControlValueField.TooltipAutoPopDelay = 0;
      this.fieldDefinitionControlValueField.UnitsContextMenu = false;
      this.fieldDefinitionControlValueField.UnitWidth = 0;
      this.fieldDefinitionControlValueField.UseDropdownButton = false;
      this.fieldDefinitionControlValueField.UseExtraEditButton2 = false;
      // 
      // fieldDefinitionControlSignalNameField
      // 
      this.fieldDefinitionControlSignalNameField.ControlWidthPercent = 70;
      this.fieldDefinitionControlSignalNameField.FieldDefinition = null;
      this.fieldDefinitionControlSignalNameField.FieldDefinitionName = null;
      this.fieldDefinitionControlSignalNameField.InputBackColor = System.Drawing.Color.Empty;
      this.fieldDefinitionControlSignalNameField.LabelWidthPercent = 30;
      resources.ApplyResources(this.fieldDefinitionControlSignalNameField, "fieldDefinitionControlSignalNameField");
      this.fieldDefinitionControlSignalNameField.ManualSizing = true;
      this.fieldDefinitionControlSignalNameField.Name = "fieldDefinitionControlSignalNameField";
      this.fieldDefinitionControlSignalNameField.ReadOnlyDelegate = null;
      this.fieldDefinitionControlSignalNameField.SupportsTooltips = false;
      this.fieldDefinitionControlSignalNameField.TooltipAutoPopDelay = 0;
      this.fieldDefinitionControlSignalNameField.UnitsContextMenu = false;
      this.fieldDefinitionControlSignalNameField.UnitWidth = 0;
      this.fieldDefinitionControlSignalNameField.UseDropdownButton = false;
      this.fieldDefinitionControlSignalNameField.UseExtraEditButton2 = false;
      // 
      // fieldDefinitionControlQuestionableField
      // 
      this.fieldDefinitionControlQuestionableField.ControlWidthPercent = 70;
      this.fieldDefinitionControlQuestionableField.FieldDefinition = null;
      this.fieldDefinitionControlQuestionableField.FieldDefinitionName = null;
      this.fieldDefinitionControlQuestionableField.InputBackColor = System.Drawing.Color.Empty;
      this.fieldDefinitionControlQuestionableField.LabelWidthPercent = 30;
      resources.ApplyResources(this.fieldDefinitionControlQuestionableField, "fieldDefinitionControlQuestionableField");
      this.fieldDefinitionControlQuestionableField.ManualSizing = true;
      this.fieldDefinitionControlQuestionableField.Name = "fieldDefinitionControlQuestionableField";
      this.fieldDefinitionControlQuestionableField.ReadOnlyDelegate = null;
      this.fieldDefinitionControlQuestionableField.SupportsTooltips = false;
      this.fieldDefinitionControlQuestionableField.TooltipAutoPopDelay = 0;
      this.fieldDefinitionControlQuestionableField.UnitsContextMenu = false;
      this.fieldDefinitionControlQuestionableField.UnitWidth = 0;
      this.fieldDefinitionControlQuestionableField.UseDropdownButton = false;
      this.fieldDefinitionControlQuestionableField.UseExtraEditButton2 = false;
      // 
      // groupHeaderUserControlOptions
      // 
      this.groupHeaderUserControlOptions.GroupLabel = "Fields";
      resources.ApplyResources(this.groupHeaderUserControlOptions, "groupHeaderUserControlOptions");
      this.groupHeaderUserControlOptions.Name = "groupHeaderUserControlOptions";
      this.groupHeaderUserControlOptions.TabStop = false;
      // 
      // fieldDefinitionControlTimeTolerance
      // 
      this.fieldDefinitionControlTimeTolerance.ControlWidthPercent = 55;
      this.fieldDefinitionControlTimeTolerance.FieldDefinition = null;
      this.fieldDefinitionControlTimeTolerance.FieldDefinitionName = null;
      this.fieldDefinitionControlTimeTolerance.InputBackColor = System.Drawing.Color.Empty;
      this.fieldDefinitionControlTimeTolerance.LabelWidthPercent = 45;
      resources.ApplyResources(this.fieldDefinitionControlTimeTolerance, "fieldDefinitionControlTimeTolerance");
      this.fieldDefinitionControlTimeTolerance.ManualSizing = true;
      this.fieldDefinitionControlTimeTolerance.Name = "fieldDefinitionControlTimeTolerance";
      this.fieldDefinitionControlTimeTolerance.ReadOnlyDelegate = null;
      this.fieldDefinitionControlTimeTolerance.SupportsTooltips = false;
      this.fieldDefinitionControlTimeTolerance.TooltipAutoPopDelay = 0;
      this.fieldDefinitionControlTimeTolerance.UnitWidth = 60;
      this.fieldDefinitionControlTimeTolerance.UseDropdownButton = false;
      this.fieldDefinitionControlTimeTolerance.UseExtraEditButton2 = false;
      // 
      // fieldDefinitionControlDatasource
      // 
      this.fieldDefinitionControlDatasource.ControlWidthPercent = 70;
      this.fieldDefinitionControlDatasource.FieldDefinition = null;
      this.fieldDefinitionControlDatasource.FieldDefinitionName = null;
      this.fieldDefinitionControlDatasource.InputBackColor = System.Drawing.Color.Empty;
      this.fieldDefinitionControlDatasource.LabelWidthPercent = 30;
      resources.ApplyResources(this.fieldDefinitionControlDatasource, "fieldDefinitionControlDatasource");
      this.fieldDefinitionControlDatasource.ManualSizing = true;
      this.fieldDefinitionControlDatasource.Name = "fieldDefinitionControlDatasource";
      this.fieldDefinitionControlDatasource.ReadOnlyDelegate = null;
      this.fieldDefinitionControlDatasource.SupportsTooltips = false;
      this.fieldDefinitionControlDatasource.TooltipAutoPopDelay = 0;
      this.fieldDefinitionControlDatasource.UnitsContextMenu = false;
      this.fieldDefinitionControlDatasource.UnitWidth = 0;
      this.fieldDefinitionControlDatasource.UseDropdownButton = false;
      this.fieldDefinitionControlDatasource.UseExtraEditButton2 = false;
      // 
      // radioButtonHistorical
      // 
      resources.ApplyResources(this.radioButtonHistorical, "radioButtonHistorical");
      this.radioButtonHistorical.Name = "radioButtonHistorical";
      this.radioButtonHistorical.TabStop = true;
      this.radioButtonHistorical.UseVisualStyleBackColor = true;
      this.radioButtonHistorical.CheckedChanged += new System.EventHandler(this.radioButtonHistorical_CheckedChanged);
      // 
      // radioButtonRealtime
      // 
      resources.ApplyResources(this.radioButtonRealtime, "radioButtonRealtime");
      this.radioButtonRealtime.Name = "radioButtonRealtime";
      this.radioButtonRealtime.TabStop = true;
      this.radioButtonRealtime.UseVisualStyleBackColor = true;
      this.radioButtonRealtime.CheckedChanged += new System.EventHandler(this.radioButtonRealtime_CheckedChanged);
      // 
      // buttonEditQueries
      // 
      resources.ApplyResources(this.buttonEditQueries, "buttonEditQueries");
      this.buttonEditQueries.Name = "buttonEditQueries";
      this.buttonEditQueries.UseVisualStyleBackColor = true;
      this.buttonEditQueries.Click += new System.EventHandler(this.buttonEditQueries_Click);
      // 
      // ScadaDatabaseDatasourceForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Name = "ScadaDatabaseDatasourceForm";
      this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
      this.tabControlDatasource.ResumeLayout(false);
      this.tabPageDatasource.ResumeLayout(false);
      this.tabPageDatasource.PerformLayout();
      this.tabPageUnits.ResumeLayout(false);
      this.tabPageTransforms.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion
  }

}
