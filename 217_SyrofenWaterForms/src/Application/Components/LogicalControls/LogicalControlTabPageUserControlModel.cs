/*
 * Tab page model for logical controls that creates and owns its child models on first use. These
 * are the control list view, the description summary, the condition editor, separate action and
 * else-action editors, and a control set manager form model. Project events and Ok are forwarded
 * to the control list, and the filter toolbar is taken from it. It builds form models for control
 * set editing and the control wizard, runs the logical control report, and exports and imports
 * controls through water actions. It adds new control sets through the set manager's list,
 * committing each addition. Dispose releases each child model that was created.
 */
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Reporting.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Water.Forms.EditorModel.Components.LogicalControls;
using Syrofen.Support.User;
using Syrofen.Water.Forms.Support.Actions;
using Syrofen.Framework.Support;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Water.Forms.Support.Components.LogicalControls;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.Components.LogicalControls;

namespace Syrofen.Water.Forms.Application.Components.LogicalControls
{
	#region ControlTabPageUserControlModel
	//*************************************************************************
	public class LogicalControlTabPageUserControlModel : ControlUserControlModelBase
	{
		/// <summary>
		/// Backing field for LogicalControlListViewControlModel; most other members read through
		/// that property, so it is usually the first child model created.
		/// </summary>
		ControlListViewControlModel              m_controlModelLogicalControls = null;
		/// <summary>
		/// Can be disposed early by ResetDescriptionSummaryControlModel so the next read rebuilds
		/// it with fresh field bindings.
		/// </summary>
		LogicalControlsDescriptionSummaryUserControlModel    m_controlModelDescriptionSummary = null;
    /// <summary>
    /// Reached by AddControlSet to get at the control set list view editor model.
    /// </summary>
    LogicalControlSetManagerFormModel      m_formModelLogicalControlSet = null;
    LogicalControlActionEditorUserControlModel        m_controlModelLogicalControlAction = null;
    /// <summary>
    /// Same type as the action editor field above, but kept as a separate instance for the
    /// else-action editor.
    /// </summary>
    LogicalControlActionEditorUserControlModel        m_controlModelLogicalControlElseAction = null;
    LogicalControlConditionEditorUserControlModel     m_controlModelLogicalControlCondition = null;
    
    //*************************************************************************
    public LogicalControlTabPageUserControlModel(IApplicationModel aapplicationModel, IProject assignedProject):
      base("LogicalControlTabPageUserControlModel", aapplicationModel, assignedProject)     
    {
    }//*************************************************************************

    //*************************************************************************
    public bool ControlSetsAvailable()
    {
      // Reads the logical control set manager straight from the project's data set; if
      // AssignedProject is not an IDomainProject, the as-cast gives null and this line throws
      // NullReferenceException.
      ISupportElementManager manager = (AssignedProject as IDomainProject).DomainDataSet.SupportElementManager((int)SupportElementType.IdahoLogicalControlSetElementManager);
      // True when at least one control set exists: a project with 2 sets gives true, a project
      // with none gives false.
      return (manager.Count > 0);
    }//*************************************************************************

    //*************************************************************************
    public ControlSetEditorFormModel NewControlSetEditorFormModel()
    {
      // Opens the set editor for the ids currently selected in the control list, which creates the
      // list if it does not exist yet.
      return new ControlSetEditorFormModel(DomainApplicationModel, AssignedProject as IDomainProject, this.LogicalControlListViewControlModel.ControlListViewEditorModel.SelectedIds);
    }//*************************************************************************

    //*************************************************************************
    public SyrofenFormModel NewControlSetEditorFormModel(HmIDCollection ids)
    {
      // Works like the overload above but takes the ids from the caller, and returns the form
      // model as the base SyrofenFormModel type.
      return new ControlSetEditorFormModel(DomainApplicationModel, AssignedProject as IDomainProject, ids);
    }//*************************************************************************

    //*************************************************************************
    public ControlWizardFormModel NewControlWizardFormModel()
    {
      // The wizard's feature manager comes from the layout controller of the graphical parent form
      // UI model held by the water editor model factory.
      return new ControlWizardFormModel(DomainApplicationModel, ((WaterEditorModelFactory)((DomainApplicationModel)DomainApplicationModel).EditorModelFactory).GraphicalParentFormUIModel.LayoutController.FeatureManager, AssignedProject as IDomainProject);
    }//*************************************************************************

    //*************************************************************************
    public void HandleProjectOpened(ProjectEventArgs apea)
    {
      // Only the control list receives project events here; the other child models are not
      // notified by this method.
      this.LogicalControlListViewControlModel.HandleProjectOpened(apea);
    } //*************************************************************************

    //*************************************************************************
    public void HandleProjectChanged(ProjectEventArgs apea)
    {
      this.LogicalControlListViewControlModel.HandleProjectChanged(apea);
    } //*************************************************************************

    //*************************************************************************
    public void HandleProjectClosed(ProjectEventArgs apea) 
    {
      this.LogicalControlListViewControlModel.HandleProjectClosed(apea);
    } //*************************************************************************

    //*************************************************************************
    public void ResetDescriptionSummaryControlModel()
    {
      // Disposes and clears the summary model; the DescriptionSummaryControlModel property builds
      // a new one on its next read.
      if (m_controlModelDescriptionSummary != null)
        m_controlModelDescriptionSummary.Dispose();
      m_controlModelDescriptionSummary = null;
    }  //*************************************************************************

    //*************************************************************************
    public override void Dispose()
    {
      // Each child is disposed only if it was created, and every field is then cleared, so a later
      // read would build a new instance.
      if (m_controlModelLogicalControls != null)
        m_controlModelLogicalControls.Dispose();
      m_controlModelLogicalControls = null;

      if (m_controlModelDescriptionSummary != null)
        m_controlModelDescriptionSummary.Dispose();
      m_controlModelDescriptionSummary = null;

      if (m_formModelLogicalControlSet != null)
        m_formModelLogicalControlSet.Dispose();
      m_formModelLogicalControlSet = null;

      if (m_controlModelLogicalControlAction != null)
        m_controlModelLogicalControlAction.Dispose();
      m_controlModelLogicalControlAction = null;

      if (m_controlModelLogicalControlElseAction != null)
        m_controlModelLogicalControlElseAction.Dispose();
      m_controlModelLogicalControlElseAction = null;

      if (m_controlModelLogicalControlCondition != null)
        m_controlModelLogicalControlCondition.Dispose();
      m_controlModelLogicalControlCondition = null;

      base.Dispose();
    }  //*************************************************************************

    //*************************************************************************
    public override void Ok()
    {
      // The control list applies its Ok before the base Ok runs.
      LogicalControlListViewControlModel.Ok();
      base.Ok();
    }//*************************************************************************

    //*************************************************************************
    public void OpenReport(object aformParent)
    {
      // Get the report model
      using (ReportFormModelBase reportModel = ((WaterEditorFormModelFactory)((GraphicalApplicationModel)DomainApplicationModel).EditorFormModelFactory).NewLogicalControlReportFormModel(LogicalControlListViewControlModel.ControlListViewEditorModel, AssignedProject as IDomainProject))
      {
        // if for any reason we can't produce this report don't'
        EyeCandyProgressForm progressForm = new EyeCandyProgressForm(reportModel.GenericReport, aformParent);
        // This static flag stays set for the whole report run and is reset in the finally block,
        // so it is cleared even when the report is cancelled or throws.
        ControlSummaryFieldBase.IsReporting = true;
        // While a test unit is running, the report is neither run nor shown, but the finally block
        // still resets the flag and closes the forms.
        try
        {
          // if they cancelled, just leave
          if (TestUnitPermission.IsTestUnitRunning() || !reportModel.GenericReport.RunReport())
            return;

          // display the report
          reportModel.GenericReport.OpenReport();
        }
        finally
        {
          ControlSummaryFieldBase.IsReporting = false;
          // Runs after the early return as well, since the finally block executes on return.
          FormManager.Current.CloseAll();

        }
      }
    }//*************************************************************************

    //*************************************************************************
    public void ExportLogicalControls(object aformParent)
    {
      // Export gets the assigned domain project and null where import passes a progress indicator.
      WaterActionFactory waterActionFactory = base.ApplicationModel.GetActionFactory<WaterActionFactory>();
      Syrofen.Framework.Support.Actions.IAction<bool> exportAction = waterActionFactory.GetLogicalControlsExportAction(AssignedDomainProject, null);
      exportAction.Execute();
    }//*************************************************************************

    //*************************************************************************
    public void ImportLogicalControls(object aformParent)
    {
       // The Yes/No prompt warns that the import cannot be undone and makes the second button, No,
       // the default.
       System.Windows.Forms.DialogResult result = MessageBoxLibrary.ShowStoredResponseMessageBox(PromptKey.Prompt_ImportControls, System.Windows.Forms.DialogResult.Yes, (System.Windows.Forms.IWin32Window)aformParent, SyrofenStrings.ControlsImportNotUndoableWarning, SyrofenStrings.Prompt_ImportControls_Text, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxDefaultButton.Button2);

        // Any answer other than Yes ends the method before anything is imported or any progress
        // form appears.
        if (result != System.Windows.Forms.DialogResult.Yes)
          return;

        // The progress form is created only after the user agrees, and Done is called in finally
        // so it is ended even if the import throws.
        IProgressIndicator pi = new ProgressIndicatorForm(true, aformParent);
        try
        {
          WaterActionFactory waterActionFactory = base.ApplicationModel.GetActionFactory<WaterActionFactory>();
          // The same indicator is handed to the import action so the action can report its
          // progress through it.
          Syrofen.Framework.Support.Actions.IAction<bool> importAction = waterActionFactory.GetLogicalControlsImportAction(AssignedDomainProject, pi);
          importAction.Execute();
        }
        finally
        {
          pi.Done();
        }
    }//*************************************************************************

    //*************************************************************************
    public string DefaultControlSetLabel()
    {
      // The new label is built from the localized ControlSet text and the sets already held by the
      // project's control set manager.
      ISupportElementManager controlSetsManager = AssignedDomainProject.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoLogicalControlSetElementManager);
      return UntitledNameLibrary.NewElementLabel(TextManager.Current["ControlSet"], controlSetsManager);
    }//*************************************************************************

    //*************************************************************************
    public void AddControlSet(string label)
    {
      // add a new entry
      int elementId = LogicalControlSetManagerFormModel.LogicalControlSetListViewUserControlModel.LogicalControlSetListViewEditorModel.AddNew();

      // set the label
      IPositioningFieldDefinition labelField = LogicalControlSetManagerFormModel.LogicalControlSetListViewUserControlModel.LogicalControlSetListViewEditorModel.FieldDefinitionNamed("Label") as IPositioningFieldDefinition;
      // The label is written for the entry that AddNew just returned, before Commit, so both the
      // addition and the label go through the one commit.
      labelField.SetValueAt(elementId, label);

      // commit the changes to the model
      LogicalControlSetManagerFormModel.LogicalControlSetListViewUserControlModel.LogicalControlSetListViewEditorModel.Commit();
    }//*************************************************************************

    //*************************************************************************
    #region PropertyImplementations
    public LogicalControlSetManagerFormModel LogicalControlSetManagerFormModel
    {
      get
      {
        // Created through the form model factory on first read; AddControlSet reaches the control
        // set list through it.
        if (m_formModelLogicalControlSet == null)
          m_formModelLogicalControlSet = ((WaterEditorFormModelFactory)((GraphicalApplicationModel)DomainApplicationModel).EditorFormModelFactory).NewLogicalControlSetManagerFormModel();
        return m_formModelLogicalControlSet;
      }
    } //*************************************************************************

    //*************************************************************************
    public ControlListViewControlModel LogicalControlListViewControlModel
    {
      get
      {
        // Created for the assigned project by NewControlListViewControlModel, which asks the form
        // model factory.
        if (m_controlModelLogicalControls == null)
          m_controlModelLogicalControls = NewControlListViewControlModel();
        return m_controlModelLogicalControls;
      }
    }//*************************************************************************
 
    //*************************************************************************
    public LogicalControlsDescriptionSummaryUserControlModel DescriptionSummaryControlModel
    {
      get
      {
        // Rebuilt after ResetDescriptionSummaryControlModel, binding to the fields of whatever the
        // control list holds at the time of the read.
        if (m_controlModelDescriptionSummary == null)
          m_controlModelDescriptionSummary = NewLogicalControlsDescriptionSummaryUserControlModel();
        return m_controlModelDescriptionSummary;
      }
    }//*************************************************************************

    //*************************************************************************
    public LogicalControlConditionEditorUserControlModel LogicalControlConditionEditorUserControlModel
    {
      get
      {
        // Passes this tab model as owner together with a new condition list view model; the editor
        // is created once and then kept.
        if (m_controlModelLogicalControlCondition == null)
          m_controlModelLogicalControlCondition = new LogicalControlConditionEditorUserControlModel(DomainApplicationModel, this, NewLogicalControlConditionListViewControlModel(), AssignedProject as IDomainProject);
        return m_controlModelLogicalControlCondition;
      }
    } //*************************************************************************

    //*************************************************************************
    public LogicalControlActionEditorUserControlModel LogicalControlActionEditorUserControlModel
    {
      get
      {
        // The action editor is bound to the control-action field key with the flag false; the else
        // editor below differs only in its name, field key and a true flag.
        if (m_controlModelLogicalControlAction == null)
          m_controlModelLogicalControlAction = new LogicalControlActionEditorUserControlModel("LogicalControlActionEditorUserControlModel", DomainApplicationModel, "IdahoControl_ControlAction", this, NewLogicalControlActionListViewControlModel("LogicalControlActionEditorUserControlModel"), false, AssignedProject as IDomainProject);
        return m_controlModelLogicalControlAction;
      }
    } //*************************************************************************

    //*************************************************************************
    public LogicalControlActionEditorUserControlModel LogicalControlElseActionEditorUserControlModel
    {
      get
      {
        // The else-action key and the true flag are what set this instance apart from the action
        // editor above.
        if (m_controlModelLogicalControlElseAction == null)
          m_controlModelLogicalControlElseAction = new LogicalControlActionEditorUserControlModel("LogicalControlElseActionEditorUserControlModel", DomainApplicationModel, "LogicalType_ElseAction", this, NewLogicalControlActionListViewControlModel("LogicalControlElseActionEditorUserControlModel"), true, AssignedProject as IDomainProject);
        return m_controlModelLogicalControlElseAction;
      }
    }
    #endregion

    #region NewControlModels
    //*************************************************************************
    private ControlListViewControlModel NewControlListViewControlModel()
    {
      return ((WaterEditorFormModelFactory)((GraphicalApplicationModel)DomainApplicationModel).EditorFormModelFactory).NewControlListViewControlModel(AssignedProject);
    } //*************************************************************************

    //*************************************************************************
    private LogicalControlsDescriptionSummaryUserControlModel NewLogicalControlsDescriptionSummaryUserControlModel()
    {
      // The factory gets true and the assigned project; the bound fields are attached after the
      // model is built.
      LogicalControlsDescriptionSummaryUserControlModel ucm = ((WaterEditorFormModelFactory)((GraphicalApplicationModel)DomainApplicationModel).EditorFormModelFactory).NewLogicalControlsDescriptionSummaryUserControlModel(true, AssignedProject);

      // The define-description, description and prefixed summary fields come from the control
      // list's editor model, so reading them creates the control list if needed.
      IBindingFieldDefinition interpretMeasurementsField = LogicalControlListViewControlModel.ControlListViewEditorModel.BindingFieldDefinitionNamed("IdahoControl_DefineDescription");
      IBindingFieldDefinition descriptionField = LogicalControlListViewControlModel.ControlListViewEditorModel.BindingFieldDefinitionNamed("IdahoControl_Description");
      IBindingFieldDefinition summaryField = LogicalControlListViewControlModel.ControlListViewEditorModel.BindingFieldDefinitionNamed("LogicalControlSummaryFieldPrefixed");
      // The editor model's control description and the editor model itself are passed too, so the
      // summary follows the same list as the fields.
      ucm.SetFieldDefinitions(interpretMeasurementsField, descriptionField, summaryField, LogicalControlListViewControlModel.ControlListViewEditorModel.ControlDescription, LogicalControlListViewControlModel.ControlListViewEditorModel);
      return ucm;
    } //*************************************************************************

    //*************************************************************************
    protected override ControlFilterToolbarControlModel NewControlFilterToolbarControlModel()
    {
      // Returns the control list's own filter toolbar model instead of building a separate one, so
      // the tab and the list share it.
      return LogicalControlListViewControlModel.FilterToolbarControlModel;
    } //*************************************************************************

    //*************************************************************************
    protected LogicalControlActionListViewControlModel NewLogicalControlActionListViewControlModel(string name)
    {
      // Each call builds a new list model whose name is the one given by the calling editor
      // property.
      return new LogicalControlActionListViewControlModel(name, DomainApplicationModel, AssignedProject);
    }//*************************************************************************

    //*************************************************************************
    protected LogicalControlConditionListViewControlModel NewLogicalControlConditionListViewControlModel()
    {
      return new LogicalControlConditionListViewControlModel(DomainApplicationModel, AssignedProject);
    } //*************************************************************************
    #endregion
	} //END class LogicalControlTabPageUserControlModel

	#endregion
} //END namespace
