using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;

namespace Syrofen.StormSewer.Application.Components
{
   /// <summary>
   /// Class used by <see cref="UserNotificationDetailEditorNoLockForm"/> that controls the nous.
   /// </summary>
   public class UserNotificationDetailEditorNoLockFormModel : UserNotificationDetailEditorFormModel
   {
      #region Constructors
      /// <summary>
      /// Initializes the controller.
      /// </summary>
      /// <param name="acontrolmodel">
      /// The <see cref="StandardUserNotificationUserControlModel" /> that hosts this form
      /// </param>
      /// <param name="amanagerUserNotification">
      /// The <see cref="IUserNotificationManager" /> that provides access to the notifications.
      /// </param>
      public UserNotificationDetailEditorNoLockFormModel(StandardUserNotificationUserControlModel acontrolmodel, IUserNotificationManager amanagerUserNotification, ProcessUserNotificationsDelegate adelegateProcessor)
         : base(acontrolmodel, amanagerUserNotification, adelegateProcessor)
      {
      }
      #endregion

      #region Base override

      /// <summary>
      /// Filters the same two change types as StandardUserNotificationNoLockUserControlModel; the
      /// order of the checks has no effect.
      /// </summary>
      protected override void ApplicationEventChannel_ApplicationChanged(object aobject, ApplicationChangedArgs aaea)
      {
         // Selected-scenario and editing-mode changes never reach the base handler, so switching
         // scenario or editing mode neither locks nor refreshes the detail editor.
         if (aaea.ChangeType == ApplicationChangeType.SelectedScenarioChanged
            || aaea.ChangeType == ApplicationChangeType.EditingModeChanged)
         {
            return;
         }

         // All other change types get the base behaviour.
         base.ApplicationEventChannel_ApplicationChanged(aobject, aaea);
      }

      #endregion
   }
}
