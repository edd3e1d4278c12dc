/*
 * Form model that lazily builds one validation user-control model, wired to the current project's
 * user notification manager, on first access to its property.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;

namespace Syrofen.UserDataExtensions.Application
{
  public class UserNotificationValidationFormModel : SyrofenFormModel
  {
    private StandardUserNotificationUserControlModel m_controlModelUserNotifications;

    public UserNotificationValidationFormModel(IApplicationModel aapplicationModel) : base("UserNotificationValidationFormModel", aapplicationModel) { }

    /// <summary>
    /// Later reads return the same instance, so the project is captured only once.
    /// </summary>
    public StandardUserNotificationUserControlModel StandardUserNotificationUserControlModel
    {
      get
      {
        if(m_controlModelUserNotifications == null)
        {
          m_controlModelUserNotifications = NewUserNotificationUserControlModel();
        }
        return m_controlModelUserNotifications;
      }
    }

    private StandardUserNotificationUserControlModel NewUserNotificationUserControlModel()
    {
      // Needs a current project when the property is first read; a null CurrentProject would throw
      // here.
      return new UserNotificationValidationUserControlModel(DomainApplicationModel, DomainApplicationModel.ProjectManager.CurrentProject.UserNotificationManager);
    }
  }
}
