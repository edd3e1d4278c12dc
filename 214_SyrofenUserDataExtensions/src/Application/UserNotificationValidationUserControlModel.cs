/*
 * A user-notification control model whose editor model is replaced by a validation list-view
 * editor model. The editor model is created on first read from the current project's managers and
 * data set. It is disposed with this control model.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.UserDataExtensions.EditorModel;

namespace Syrofen.UserDataExtensions.Application
{
  public class UserNotificationValidationUserControlModel : StandardUserNotificationUserControlModel
  {
    private UserNotificationValidationListViewEditorModel m_editorModelUserNotificationValidation;

    public UserNotificationValidationUserControlModel(IDomainApplicationModel aapplicationModel, IUserNotificationManager amanagerUserNotification) : base(aapplicationModel, amanagerUserNotification, null) { }

    /// <summary>
    /// Only disposes the editor model if it was ever created; base disposal runs afterwards either
    /// way.
    /// </summary>
    public override void Dispose()
    {
      if(m_editorModelUserNotificationValidation != null)
      {
        m_editorModelUserNotificationValidation.Dispose();
      }
      base.Dispose();
    }

    /// <summary>
    /// Overrides the base editor model, so callers of the base type get the validation list view
    /// instead.
    /// </summary>
    public override UserNotificationEditorModel UserNotificationEditorModel
    {
      get
      {
        if(m_editorModelUserNotificationValidation == null)
        {
          m_editorModelUserNotificationValidation = NewUserNotificationValidationListViewEditorModel();
        }
        return m_editorModelUserNotificationValidation;
      }
    }

    private UserNotificationValidationListViewEditorModel NewUserNotificationValidationListViewEditorModel()
    {
      // The current project must also implement IDomainProject, or this cast throws
      // InvalidCastException.
      return new UserNotificationValidationListViewEditorModel(DomainApplicationModel.ProjectManager.CurrentProject.UserNotificationManager, DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, null, DomainApplicationModel.ProjectManager, ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet);
    }
  }
}
