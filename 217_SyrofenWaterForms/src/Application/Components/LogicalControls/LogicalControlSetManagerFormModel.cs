/*
 * Form model for managing logical control sets. It owns one list view user control model, created
 * on first access and bound to the project current at that moment, and disposes it with itself.
 * FullRefresh walks every set row in that list. For each set that holds controls, it refreshes the
 * set's nested logical control collection editor model and writes the refreshed model back into
 * the row.
 */
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Water.Forms.Application;
using Syrofen.Water.Forms.EditorModel.Collections.Components.LogicalControls;
using Syrofen.Water.Forms.Support.Components.LogicalControls;

namespace Syrofen.Water.Forms.Application.Components.LogicalControls
{
  #region ControlSetManagerFormModel
  //*************************************************************************
  //*************************************************************************
  public class LogicalControlSetManagerFormModel : SyrofenFormModel
  {
    /// <summary>
    /// Created on first read of the LogicalControlSetListViewUserControlModel property and owned
    /// here, so Dispose releases it.
    /// </summary>
    LogicalControlSetListViewUserControlModel m_controlModelLogicalControlSet = null;

    //*************************************************************************
    public LogicalControlSetManagerFormModel(IApplicationModel aapplicationModel)
      : base("LogicalControlSetManagerFormModel", aapplicationModel)
    {
    }//*************************************************************************

    //*************************************************************************
    public override void Dispose()
    {
      // The field is checked so disposal never creates a model that was never used.
      if (m_controlModelLogicalControlSet != null)
        m_controlModelLogicalControlSet.Dispose();
      m_controlModelLogicalControlSet = null;

      base.Dispose();
    }  //*************************************************************************

    //*************************************************************************
    public void FullRefresh()
    {
      // These two field definitions read per-row values by position: the nested collection model
      // and the count of controls in that set.
      IPositioningFieldDefinition logicalControlCollectionAt = (IPositioningFieldDefinition)LogicalControlSetListViewUserControlModel.LogicalControlSetListViewEditorModel.FieldDefinitionNamed("LogicalControlCollection");
      IPositioningFieldDefinition logicalControlCollectionCountAt = (IPositioningFieldDefinition)LogicalControlSetListViewUserControlModel.LogicalControlSetListViewEditorModel.FieldDefinitionNamed("LogicalControlCollectionCount");
      // Count is read again on each pass, and rows 0 through Count - 1 are visited in order.
      for (int i = 0; i < LogicalControlSetListViewUserControlModel.LogicalControlSetListViewEditorModel.Count; ++i)
      {
        int controlCount = (int)logicalControlCollectionCountAt.GetValueAt(i);
        // Rows with no controls are skipped, so only non-empty sets are read, cast and refreshed;
        // counts of 2, 0 and 5 refresh rows 0 and 2 only.
        if (controlCount > 0)
        {
          LogicalControlCollectionListViewEditorModel model = (LogicalControlCollectionListViewEditorModel)logicalControlCollectionAt.GetValueAt(i);
          model.Refresh();
          // Writing the refreshed model back through the positioning field stores it in the same
          // row it came from.
          logicalControlCollectionAt.SetValueAt(i, model);
        }
      }
    } //*************************************************************************

    //*************************************************************************
    public LogicalControlSetListViewUserControlModel LogicalControlSetListViewUserControlModel
    {
      get
      {
        if (m_controlModelLogicalControlSet == null)
          m_controlModelLogicalControlSet = ((WaterEditorFormModelFactory)((GraphicalApplicationModel)DomainApplicationModel).EditorFormModelFactory).NewLogicalControlSetListViewUserControlModel(DomainApplicationModel.ProjectManager.CurrentProject);
        return m_controlModelLogicalControlSet;
      }
    } //*************************************************************************
  }   //END class LogicalControlSetManagerFormModel

  #endregion
}     //END namespace
