/*
 * Ignores editing-mode and selected-scenario changes from the application event channel and passes
 * every other application change to the inherited notification handler.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;

namespace Syrofen.StormSewer.Application.Components
{
   public class StandardUserNotificationNoLockUserControlModel : StandardUserNotificationUserControlModel
   {
      #region Constructors

      public StandardUserNotificationNoLockUserControlModel(IDomainApplicationModel aapplicationmodel, IUserNotificationManager amanagerUserNotification, ISelectionInteraction selectionInteraction)
         : base(aapplicationmodel, amanagerUserNotification, selectionInteraction)
      {
      }

      #endregion

      #region Base overrides

      protected override void ApplicationEventChannel_ApplicationChanged(object aobject, ApplicationChangedArgs aaea)
      {
         // Either of these two change types returns before the base handler runs, so the base
         // never sees them.
         if (aaea.ChangeType == ApplicationChangeType.EditingModeChanged
            || aaea.ChangeType == ApplicationChangeType.SelectedScenarioChanged)
         {
            return;
         }

         // All other change types reach the base handler unchanged.
         base.ApplicationEventChannel_ApplicationChanged(aobject, aaea);
      }

      #endregion
   }
}
