/*
 * Wraps a logical control set list view editor model for one assigned project. It creates that
 * model on first use through the water editor model factory, then forwards project open, change
 * and close events and refreshes to it. It also builds the form models that depend on the list:
 * the add/remove form for the current set's controls and the set summary report. OpenReport runs
 * the report behind a progress form and closes the managed forms afterwards, whether the report
 * ran, was cancelled or threw. Dispose releases the list view editor model before the base.
 */
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.User;
using Syrofen.Water.Forms.EditorModel.Collections.Components.LogicalControls;
using Syrofen.Water.Forms.EditorModel.Components.LogicalControls;
using Syrofen.Water.Forms.Support.Components.LogicalControls;
using Syrofen.Water.Forms.Application;
namespace Syrofen.Water.Forms.Application.Components.LogicalControls
{
	#region LogicalControlSetUserControlModel
	//*************************************************************************
	//*************************************************************************
	public class LogicalControlSetListViewUserControlModel : ControlUserControlModelBase
	{
		/// <summary>
		/// Filled by the LogicalControlSetListViewEditorModel property on first read; every
		/// forwarding method reads through that property.
		/// </summary>
		private LogicalControlSetListViewEditorModel       m_listViewEditorModelLogicalControlSet = null;
		/// <summary>
		/// Filled by the LogicalControlSetReportFormModel property; OpenReport builds a separate
		/// report model for each run instead of using this one.
		/// </summary>
		private LogicalControlSetReportFormModel           m_formModelLogicalControlSetReportModel = null;

    //*************************************************************************
    public LogicalControlSetListViewUserControlModel(IApplicationModel aapplicationModel, IProject assignedProject) :
        base("LogicalControlSetListViewUserControlModel", aapplicationModel, assignedProject)
    {
    }//*************************************************************************

    //*************************************************************************
    public void HandleProjectOpened(ProjectEventArgs apea)
    {
      // Going through the property means a project event arriving before any other access still
      // creates the editor model and then passes the event on.
      LogicalControlSetListViewEditorModel.HandleProjectOpened(apea);
    } //*************************************************************************

    //*************************************************************************
    public void HandleProjectChanged(ProjectEventArgs apea)
    {
      LogicalControlSetListViewEditorModel.HandleProjectChanged(apea);
    } //*************************************************************************

    //*************************************************************************
    public void HandleProjectClosed(ProjectEventArgs apea) 
    {
      LogicalControlSetListViewEditorModel.HandleProjectClosed(apea);
    } //*************************************************************************

    //*************************************************************************
    public override void Dispose()
    {
      // The field is checked rather than the property so disposal never builds a model just to
      // dispose it; clearing it lets a later read build a fresh one.
      if (m_listViewEditorModelLogicalControlSet != null)
        m_listViewEditorModelLogicalControlSet.Dispose();
      m_listViewEditorModelLogicalControlSet = null;

      base.Dispose();
    }  //*************************************************************************

    //*************************************************************************
    public void Refresh()
    {
      LogicalControlSetListViewEditorModel.Refresh();
    }//*************************************************************************

    //*************************************************************************
    public void OpenReport(object aformParent, MeasureStringDelegate measureStringDelegate)
    {
      // Get the report model
      using (LogicalControlSetReportFormModel reportModel = ((WaterEditorFormModelFactory)((GraphicalApplicationModel)DomainApplicationModel).EditorFormModelFactory).NewLogicalControlSetReportFormModel(LogicalControlSetListViewEditorModel, AssignedProject as IDomainProject, LogicalControlSetListViewEditorModel.ElementId))
      {
        // if for any reason we can't produce this report don't'
        EyeCandyProgressForm progressForm = new EyeCandyProgressForm(reportModel.GenericReport, aformParent);
        // The measuring delegate is set before RunReport so text measured while the report is
        // generated uses the caller's measurer. This try sits inside the using block, so the
        // finally closes the forms before the report model is disposed.
        try
        {
          ((XtraGenericReportModel)reportModel.GenericReport).MeasureStringDelegate = measureStringDelegate;

          // if they cancelled, just leave
          if (!reportModel.GenericReport.RunReport())
            return;

          // display the report
          reportModel.GenericReport.OpenReport();
        }
        finally
        {

          // Runs on every path out of the try, including the early return after a cancel and any
          // exception from the report.
          FormManager.Current.CloseAll();

        }
      }
    }//*************************************************************************

    //*************************************************************************
    public LogicalControlSetAddRemoveFormModel NewLogicalControlSetAddRemoveFormModel()
    {
      // The add/remove form gets the list's current ElementId, the list editor model itself and
      // its LogicalControlCollection field cast to a collection field definition; a field of any
      // other type makes this cast throw.
      return ((WaterEditorFormModelFactory)((GraphicalApplicationModel)DomainApplicationModel).EditorFormModelFactory).NewLogicalControlSetAddRemoveFormModel(LogicalControlSetListViewEditorModel.ElementId, LogicalControlSetListViewEditorModel, (CollectionDomainFieldDefinition)LogicalControlSetListViewEditorModel.FieldDefinitionNamed("LogicalControlCollection"), AssignedProject as IDomainProject);
    }//*************************************************************************

    //*************************************************************************
    public LogicalControlSetListViewEditorModel LogicalControlSetListViewEditorModel
    {
      get
      {
        // Built for AssignedProject on first read; if the project is not an IDomainProject the
        // factory receives null.
        if (m_listViewEditorModelLogicalControlSet == null)
          m_listViewEditorModelLogicalControlSet = ((WaterEditorModelFactory)((DomainApplicationModel)DomainApplicationModel).EditorModelFactory).NewLogicalControlSetListViewEditorModel(AssignedProject as IDomainProject);
        return m_listViewEditorModelLogicalControlSet;
      }
    }//*************************************************************************

    //*************************************************************************
    public LogicalControlSetReportFormModel LogicalControlSetReportFormModel
    {
      get
      {
        // Reading this also creates the list view editor model if needed, and the cached report
        // model keeps the ElementId that was current on this first read.
        if (m_formModelLogicalControlSetReportModel == null)
          m_formModelLogicalControlSetReportModel = ((WaterEditorFormModelFactory)((GraphicalApplicationModel)DomainApplicationModel).EditorFormModelFactory).NewLogicalControlSetReportFormModel(LogicalControlSetListViewEditorModel, AssignedProject as IDomainProject, LogicalControlSetListViewEditorModel.ElementId);
        return m_formModelLogicalControlSetReportModel;
      }
    } //*************************************************************************

    #region New ControlModels
    //*************************************************************************
    protected override ControlFilterToolbarControlModel NewControlFilterToolbarControlModel()
    {
      // This control supplies no filter toolbar model.
      return null;
    } //*************************************************************************
    #endregion
	} //END class LogicalControlSetListViewUserControlModel

	#endregion
} //END namespace
