/*
 * Edits one SCADA data source through a dialog that adds a datasource field, a time-tolerance
 * field and a realtime/historical choice to the base data source tabs. The constructor builds the
 * designer layout and then wires help. The two text and binding overrides then label the new
 * controls, bind the two fields by definition name and load the radio state from the form model.
 * The radio handlers push each change back to that same model. The refresh override redraws both
 * fields.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.SCADA.Forms.Application.Datasources;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;

namespace Syrofen.SCADA.Forms.Forms.Datasources
{
  public class ScadaCitectDatasourceForm : ScadaDataSourceFormBase
  {
    #region Construction

    public ScadaCitectDatasourceForm(SyrofenFormModel formModel)
      : base(formModel)
    {
      InitializeComponent();
      // Runs after InitializeComponent, so buttonHelp already has its designer resources applied
      // when help is attached.
      base.InitializeHelpEx(buttonHelp, FormModel.HelpId);
    }

    #endregion

    #region Member functions

    protected override void InitializeText()
    {
      base.InitializeText();
      tabPageDatasource.Text = TextManager.Current["TabPageCitectSource"];
      groupHeaderUserControlOptions.GroupLabel = TextManager.Current[groupHeaderUserControlOptions.Name];
      radioButtonRealtime.Text = TextManager.Current[radioButtonRealtime.Name];
      radioButtonHistorical.Text = TextManager.Current[radioButtonHistorical.Name];
    }

    protected override void InitializeBindings()
    {
      base.InitializeBindings();

      // Keeps the datasource field editable whatever the model state.
      fieldDefinitionControlDatasource.ReadOnlyDelegate = delegate
                          {
                            return false;
                          };

      fieldDefinitionControlDatasource.ExtraEditButton.AutoSize = true;
      fieldDefinitionControlDatasource.ExtraEditButton.Text = TextManager.Current["extraEditbutton_Edit"];
      fieldDefinitionControlDatasource.FieldDefinition = BindingFieldDefinitionNamed("DatabaseType_Datasource");
      fieldDefinitionControlTimeTolerance.FieldDefinition = BindingFieldDefinitionNamed("ScadaDataSource_TimeTolerance");

      // Setting Checked raises CheckedChanged, so these lines also write back to the model. Both
      // radio buttons share one tab page, so WinForms makes them exclusive. If both getters return
      // true, the realtime line runs last, unchecks historical and so calls SetHistorical(false).
      radioButtonHistorical.Checked = ScadaCitectDatasourceFormModel.GetHistorical();
      radioButtonRealtime.Checked = ScadaCitectDatasourceFormModel.GetRealTime();
    }

    #endregion

    #region Accessors

    protected override FieldDefinitionControl ScadaDataSourceFieldDefinitionControl
    {
      get
      {
        return fieldDefinitionControlDatasource;
      }
    }

    /// <summary>
    /// The as cast yields null when FormModel is another type, and every call made through it would
    /// then throw.
    /// </summary>
    private ScadaCitectDatasourceFormModel ScadaCitectDatasourceFormModel
    {
      get
      {
        return FormModel as ScadaCitectDatasourceFormModel;
      }
    }

    #endregion

    #region Events

    /// <summary>
    /// Fires on both check and uncheck, so the model sees each transition, including the implicit
    /// uncheck caused by the other button.
    /// </summary>
    private void radioButtonRealtime_CheckedChanged(object sender, EventArgs e)
    {
      ScadaCitectDatasourceFormModel.SetRealTime(radioButtonRealtime.Checked);
    }

    private void radioButtonHistorical_CheckedChanged(object sender, EventArgs e)
    {
      ScadaCitectDatasourceFormModel.SetHistorical(radioButtonHistorical.Checked);
    }

    #endregion

    #region Public functions

    /// <summary>
    /// Refreshes both field controls after the base refresh so they show current model values.
    /// </summary>
    protected override void RefreshBoundControls(object aoSender, EventArgs aea)
    {
      base.RefreshBoundControls(aoSender, aea);
      fieldDefinitionControlDatasource.RefreshControls();
      fieldDefinitionControlTimeTolerance.RefreshControls();
    }
    #endregion

    #region Overrides

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #endregion

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScadaCitectDatasourceForm));
      this.fieldDefinitionControlDatasource = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
      this.groupHeaderUserControlOptions = new Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl();
      this.radioButtonRealtime = new System.Windows.Forms.RadioButton();
      this.radioButtonHistorical = new System.Windows.Forms.RadioButton();
      this.fieldDefinitionControlTimeTolerance = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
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
      resources.ApplyResources(this.groupHeaderSignals, "groupHeaderSignals");
      // 
      // tabControlDatasource
      // 
      resources.ApplyResources(this.tabControlDatasource, "tabControlDatasource");
      // 
      // tabPageDatasource
      // 
      this.tabPageDatasource.Controls.Add(this.fieldDefinitionControlTimeTolerance);
      this.tabPageDatasource.Controls.Add(this.radioButtonHistorical);
      this.tabPageDatasource.Controls.Add(this.radioButtonRealtime);
      this.tabPageDatasource.Controls.Add(this.groupHeaderUserControlOptions);
      this.tabPageDatasource.Controls.Add(this.fieldDefinitionControlDatasource);
      resources.ApplyResources(this.tabPageDatasource, "tabPageDatasource");
      this.tabPageDatasource.Controls.SetChildIndex(this.buttonSelectSignals, 0);
      this.tabPageDatasource.Controls.SetChildIndex(this.groupHeaderSignals, 0);
      this.tabPageDatasource.Controls.SetChildIndex(this.fieldDefinitionControlDatasource, 0);
      this.tabPageDatasource.Controls.SetChildIndex(this.groupHeaderUserControlOptions, 0);
      this.tabPageDatasource.Controls.SetChildIndex(this.radioButtonRealtime, 0);
      this.tabPageDatasource.Controls.SetChildIndex(this.radioButtonHistorical, 0);
      this.tabPageDatasource.Controls.SetChildIndex(this.fieldDefinitionControlTimeTolerance, 0);
      // 
      // tabPageUnits
      // 
      resources.ApplyResources(this.tabPageUnits, "tabPageUnits");
      // 
      // flexGridControlUnits
      // 
      resources.ApplyResources(this.flexGridControlUnits, "flexGridControlUnits");
      // 
      // tabPageTransforms
      // 
      resources.ApplyResources(this.tabPageTransforms, "tabPageTransforms");
      // 
      // dataSourceTransformUserControl
      // 
      resources.ApplyResources(this.dataSourceTransformUserControl, "dataSourceTransformUserControl");
      // 
      // fieldDefinitionControlDatasource
      // 
      this.fieldDefinitionControlDatasource.ControlWidthPercent = 80;
      this.fieldDefinitionControlDatasource.FieldDefinition = null;
      this.fieldDefinitionControlDatasource.FieldDefinitionName = null;
      this.fieldDefinitionControlDatasource.InputBackColor = System.Drawing.Color.Empty;
      this.fieldDefinitionControlDatasource.LabelWidthPercent = 20;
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
      // groupHeaderUserControlOptions
      // 
      resources.ApplyResources(this.groupHeaderUserControlOptions, "groupHeaderUserControlOptions");
      this.groupHeaderUserControlOptions.GroupLabel = "Signals";
      this.groupHeaderUserControlOptions.Name = "groupHeaderUserControlOptions";
      // 
      // radioButtonRealtime
      // 
      resources.ApplyResources(this.radioButtonRealtime, "radioButtonRealtime");
      this.radioButtonRealtime.Name = "radioButtonRealtime";
      this.radioButtonRealtime.TabStop = true;
      this.radioButtonRealtime.UseVisualStyleBackColor = true;
      this.radioButtonRealtime.CheckedChanged += new System.EventHandler(this.radioButtonRealtime_CheckedChanged);
      // 
      // radioButtonHistorical
      // 
      resources.ApplyResources(this.radioButtonHistorical, "radioButtonHistorical");
      this.radioButtonHistorical.Name = "radioButtonHistorical";
      this.helpProviderSyrofenForm.SetShowHelp(this.radioButtonHistorical, ((bool)(resources.GetObject("radioButtonHistorical.ShowHelp"))));
      this.radioButtonHistorical.TabStop = true;
      this.radioButtonHistorical.UseVisualStyleBackColor = true;
      this.radioButtonHistorical.CheckedChanged += new System.EventHandler(this.radioButtonHistorical_CheckedChanged);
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
      // $this
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Name = "ScadaCitectDatasourceForm";
      this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
      this.ShowIcon = false;
      this.tabControlDatasource.ResumeLayout(false);
      this.tabPageDatasource.ResumeLayout(false);
      this.tabPageDatasource.PerformLayout();
      this.tabPageUnits.ResumeLayout(false);
      this.tabPageTransforms.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    private System.ComponentModel.IContainer components;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlDatasource;
    protected internal Syrofen.Framework.Windows.Forms.Components.GroupHeaderUserControl groupHeaderUserControlOptions;
    private System.Windows.Forms.RadioButton radioButtonHistorical;
    private System.Windows.Forms.RadioButton radioButtonRealtime;
    private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlTimeTolerance;

    #endregion
  }
}
