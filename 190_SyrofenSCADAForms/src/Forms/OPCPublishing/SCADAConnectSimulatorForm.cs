using System;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.SCADA.Forms.Application.OPCPublishing;
using Syrofen.Support.Support;

namespace Syrofen.SCADA.Forms.Forms.OPCPublishing
{
  public partial class SCADAConnectSimulatorForm : SyrofenForm
  {
    #region Constructor

    /// <summary>
    /// Creates a new instance of <see cref="SCADAConnectSimulatorForm"/>.
    /// </summary>
    /// <param name="formModel">The form model.</param>
    public SCADAConnectSimulatorForm(SyrofenFormModel formModel) : base(formModel)
    {
      InitializeComponent();
      InitializeHelpEx(buttonHelp, FormModel.HelpId);
      // The dialog result is set to Ignore because this is the natural state for this result.  Because the only
      // way to get this value would be to not close the form properly this also indicates the form was not
      // closed properly.  Inside of SyrofenForm_Closed a comparison is made against the dialog
      // result.  If the result is still Ignore the form model is cancelled.
      DialogResult = DialogResult.Ignore;
      formModel.Begin();
    }

    #endregion

    #region Overrides

    /// <summary>
    /// Initializes the data bindings.
    /// </summary>
    protected override void InitializeBindings()
    {
      // Falls back to a fixed help id when the constructor's help setup left HtmlHelp unset.
      if (HtmlHelp == null) InitializeHelpEx(this, "9005");
      // Binds by field name, so these names must match the definitions on
      // OPCDataSourceEditorModel.
      fieldDefinitionControlUseLocalMachine.FieldDefinition = SCADAConnectSimulatorFormModel.OPCDataSourceEditorModel.BindingFieldDefinitionNamed("SCADAConnectSimulator_UseLocalMachine");
      fieldDefinitionControlHost.FieldDefinition = SCADAConnectSimulatorFormModel.OPCDataSourceEditorModel.BindingFieldDefinitionNamed("SCADAConnectSimulator_ComputerName");
      fieldDefinitionControlServer.FieldDefinition = SCADAConnectSimulatorFormModel.OPCDataSourceEditorModel.BindingFieldDefinitionNamed("SCADAConnectSimulator_Server");
      // The cast fails if the units table model does not implement ITableEditorModel.
      flexGridControlUnits.TableModel = (ITableEditorModel)SCADAConnectSimulatorFormModel.DatasourceUnitsTableModel;
    }
    #region

    /// <summary>
    /// Initializes form elements' text.
    /// </summary>
    protected override void InitializeText()
    {
      buttonOK.Text = TextManager.Current[buttonOK.Name];
      buttonCancel.Text = TextManager.Current[buttonCancel.Name];
      buttonHelp.Text = TextManager.Current[buttonHelp.Name];
      tabPageOPCSource.Text = TextManager.Current[tabPageOPCSource.Name];
      tabPageOPCUnits.Text = TextManager.Current[tabPageOPCUnits.Name];

      this.Text = FormModel.Label;
    }

    /// <summary>
    /// Initialize form elements' visual properties.
    /// </summary> 
    protected override void InitializeVisually()
    {
      base.Icon = GraphicResourceManager.Current["options"] as System.Drawing.Icon;
    }

    /// <summary>
    /// Initializes form elements' events.
    /// </summary>
    protected override void InitializeEvents()
    {
      SCADAConnectSimulatorFormModel.OPCDataSourceEditorModel.ItemsChanged += new ItemsChangedEventHandler(OPCDataSourceEditorModel_ItemsChanged);
    }

    /// <summary>
    /// Disposes events.
    /// </summary>
    protected override void DisposeEvents()
    {
      // Removing a newly created delegate works because delegates that point at the same method on
      // the same target are equal, so this undoes the subscription made in InitializeEvents.
      SCADAConnectSimulatorFormModel.OPCDataSourceEditorModel.ItemsChanged -= new ItemsChangedEventHandler(OPCDataSourceEditorModel_ItemsChanged);
    }

    #endregion

    #endregion

    #region Properties

    /// <summary>
    /// Gets the forms model.
    /// </summary>
    public SCADAConnectSimulatorFormModel SCADAConnectSimulatorFormModel
    {
      get { return this.FormModel as SCADAConnectSimulatorFormModel; }
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Handler for the RefreshBoundControls event.
    /// </summary>
    /// <param name="aoSender"></param>
    /// <param name="aea"></param>
    protected override void RefreshBoundControls(object aoSender, EventArgs aea)
    {
      fieldDefinitionControlUseLocalMachine.RefreshControls();
      fieldDefinitionControlHost.RefreshControls();
      fieldDefinitionControlServer.RefreshControls();
    }

    /// <summary>
    /// Handler for OPCDataSourceEditorModel's ItemsChanged event.
    /// </summary>
    /// <param name="aobject"></param>
    /// <param name="e"></param>
    private void OPCDataSourceEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
    {
      // Any change to the data source items reloads the host, server and local-machine controls
      // from the model.
      RefreshBoundControls(this, EventArgs.Empty);
    }

    /// <summary>
    /// Handler for the OK button clicked event.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void buttonOK_Click(object sender, EventArgs e)
    {
      // DialogResult is set before Ok so that SyrofenForm_Closed sees OK and does not cancel the
      // model.
      DialogResult = DialogResult.OK;
      this.FormModel.Ok();
      this.Close(); // Close form
    }

    /// <summary>
    /// Handler for the Cancel button clicked event.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void buttonCancel_Click(object sender, EventArgs e)
    {
      // DialogResult is set before Cancel so that Cancel is not called a second time when the form
      // closes.
      DialogResult = DialogResult.Cancel;
      this.FormModel.Cancel();
      this.Close(); // Close form
    }

    /// <summary>
    /// Special handler for the SyrofenForm.Closed event.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected override void SyrofenForm_Closed(object sender, EventArgs e)
    {
      // This dialog window calls the form model Ok and Cancel methods itself, so a form
      // closed any other way is cancelled here.
      if (this.DialogResult == DialogResult.Ignore)
      {
        FormModel.Cancel();
      }
      // End runs on every close path, and it runs after Ok or Cancel has finished.
      FormModel.End();
      // The base handler runs last, so the model is already ended when it runs.
      base.SyrofenForm_Closed(sender, e);
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #endregion

  }
}
