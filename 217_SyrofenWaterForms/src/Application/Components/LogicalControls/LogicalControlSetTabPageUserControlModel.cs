/*
 * Tab page model for logical control sets. It owns one list view user control model for its
 * assigned project, created on first access. Project open, change and close events are forwarded
 * to that model, which creates it if it does not exist yet. FullRefresh refreshes the nested
 * control collection model of each set row that holds controls and writes it back into the row. It
 * runs the same loop as the manager form model's FullRefresh.
 */
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Water.Forms.EditorModel.Collections.Components.LogicalControls;
using Syrofen.Water.Forms.Application.Components.LogicalControls;
using Syrofen.Water.Forms.Application;
namespace Syrofen.Water.Forms.Application.Components.LogicalControls
{
	#region ControlSetTabPageUserControlModel
	//*************************************************************************
	public class LogicalControlSetTabPageUserControlModel : ControlUserControlModelBase
	{
		/// <summary>
		/// Built from AssignedProject on first read of the property below; Dispose releases it and
		/// clears it.
		/// </summary>
		LogicalControlSetListViewUserControlModel			m_controlModelLogicalControlSet = null;

    //*************************************************************************
    public LogicalControlSetTabPageUserControlModel(IApplicationModel aapplicationModel, IProject assignedProject):
      base("LogicalControlSetTabPageUserControlModel", aapplicationModel, assignedProject)
    {
    }//*************************************************************************

    //*************************************************************************
    public void HandleProjectOpened(ProjectEventArgs apea)
    {
      // Reads through the property, so a project event can be what first creates the list model.
      LogicalControlSetListViewUserControlModel.HandleProjectOpened(apea);
    } //*************************************************************************

    //*************************************************************************
    public void HandleProjectChanged(ProjectEventArgs apea)
    {
      LogicalControlSetListViewUserControlModel.HandleProjectChanged(apea);
    } //*************************************************************************

    //*************************************************************************
    public void HandleProjectClosed(ProjectEventArgs apea) 
    {
      LogicalControlSetListViewUserControlModel.HandleProjectClosed(apea);
    } //*************************************************************************

    //*************************************************************************
    public override void Dispose()
    {
      // The field is checked rather than the property so Dispose never builds a model only to
      // dispose it.
      if (m_controlModelLogicalControlSet != null)
        m_controlModelLogicalControlSet.Dispose();
      m_controlModelLogicalControlSet = null;

      base.Dispose();
    }  //*************************************************************************

    //*************************************************************************
    public void FullRefresh()
    {
      IPositioningFieldDefinition logicalControlCollectionAt = (IPositioningFieldDefinition)LogicalControlSetListViewUserControlModel.LogicalControlSetListViewEditorModel.FieldDefinitionNamed("LogicalControlCollection");
      IPositioningFieldDefinition logicalControlCollectionCountAt = (IPositioningFieldDefinition)LogicalControlSetListViewUserControlModel.LogicalControlSetListViewEditorModel.FieldDefinitionNamed("LogicalControlCollectionCount");
      for (int i = 0; i < LogicalControlSetListViewUserControlModel.LogicalControlSetListViewEditorModel.Count; ++i)
      {
        // The count is unboxed as int, and the nested collection is read only for rows whose count
        // is above zero.
        int controlCount = (int)logicalControlCollectionCountAt.GetValueAt(i);
        if (controlCount > 0)
        {
          LogicalControlCollectionListViewEditorModel model = (LogicalControlCollectionListViewEditorModel)logicalControlCollectionAt.GetValueAt(i);
          // Refresh followed by SetValueAt on the same row pushes the refreshed model back into
          // the set list; with 3 sets holding 1, 0 and 4 controls, rows 0 and 2 are updated.
          model.Refresh();
          logicalControlCollectionAt.SetValueAt(i, model);
        }
       }
    } //*************************************************************************

    //*************************************************************************
    public LogicalControlSetListViewUserControlModel LogicalControlSetListViewUserControlModel
    {
      get
      {
        // Unlike the manager form model, which uses the project current at first access, this
        // binds to the tab's own AssignedProject.
        if (m_controlModelLogicalControlSet == null)
          m_controlModelLogicalControlSet = ((WaterEditorFormModelFactory)((GraphicalApplicationModel)DomainApplicationModel).EditorFormModelFactory).NewLogicalControlSetListViewUserControlModel(AssignedProject);
        return m_controlModelLogicalControlSet;
      }
    }//*************************************************************************
    #region NewControlModels
    //*************************************************************************
    protected override ControlFilterToolbarControlModel NewControlFilterToolbarControlModel()
    {
      // This tab supplies no filter toolbar model.
      return null;
    } //*************************************************************************
    #endregion
	} //END class LogicalControlSetTabPageUserControlModel

	#endregion
} //END namespace
