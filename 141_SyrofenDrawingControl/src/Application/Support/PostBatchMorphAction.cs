/*
 * Clears undo history after a batch morph and brings the drawing and annotations back in line with
 * the model. The constructor captures the current project and the mapping view of the application
 * model. ExecuteImpl first resets the project's undo manager and tells the feature manager. It
 * then runs a drawing synchronization with a progress form and refreshes annotations. Whether or
 * not those steps throw, it raises a ClearGISID application change and a generic scenario change.
 */
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Control.Support.Actions;
using Syrofen.Drawing.Control.Support.Actions.Drawing;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Mapping.Support;

namespace Syrofen.Drawing.Control.Application.Support
{
  /// <summary>
  /// Perform operations that need to happen after a batch morph
  /// </summary>
  public class PostBatchMorphAction : ActionBase<bool, IQueryGraphicalApplicationState>
  {
    public PostBatchMorphAction(IDomainApplicationModel applicationModel)
      : base("sync", null)
    {
      // The project is fixed when the action is built, so a later project switch does not redirect
      // this action.
      m_domainProject = (IDomainProject)applicationModel.ProjectManager.CurrentProject;
      // The same application model must also implement IMappingApplicationModel and, for the
      // scenario notice, be a DomainApplicationModel; otherwise the casts throw.
      m_mappingApplicationModel = (IMappingApplicationModel)applicationModel;
    }

    protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
    {
      //clear undo manager
      ResetUndoManager(m_domainProject, m_mappingApplicationModel.FeatureManager);
      
      // synchronize graphics because undo manager has cleared out and has lost track graphics/model object
      // synchronize annotation with objects
      GraphicalActionFactory actionFactory = m_mappingApplicationModel.GetActionFactory<GraphicalActionFactory>();
      SynchronizeDrawingAction synchronizeDrawingAction =
        actionFactory.GetSynchronizeDrawingAction(new ProgressIndicatorForm(true,
          m_mappingApplicationModel.UserInterface.OwnerWindow));

      try
      {
        // The drawing has to be resynchronized before annotations are refreshed, because the undo
        // reset lost the link between graphics and model objects.
        synchronizeDrawingAction.Execute();
        actionFactory.GetRefreshAnnotationAction().Execute();
      }
      finally
      {
        // These notices are in finally so listeners hear about the change even if synchronization
        // or refresh fails.
        m_mappingApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ClearGISID);
        ((DomainApplicationModel)m_mappingApplicationModel).ScenarioEventChannel.NotifyScenarioChanged(this, ScenarioChangeType.Generic, 0);
      }
      return true;
    }

    private void ResetUndoManager(IDomainProject domainProject, IFeatureManager featureManager)
    {
      domainProject.UndoManager.Reset();
      // The feature manager is notified only after the reset has happened.
      featureManager.NotifyUndoManagerReset(domainProject);
    }

    private IDomainProject m_domainProject;
    private IMappingApplicationModel m_mappingApplicationModel;
  }
}
