/*
 * Fixes the model name to "UserNotificationListViewEditorModel", so the resource and report keys
 * built from the name use that string. Everything else, including following the project's
 * notification events, is inherited unchanged. The shorter constructor passes a null mapping.
 */
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;

namespace Syrofen.Framework.EditorModel
{
    /// <summary>
    /// An editor model for user notifications shown in a list view.
    /// </summary>
    public class UserNotificationListViewEditorModel : UserNotificationTableEditorModel
    {
        #region Constructors

        public UserNotificationListViewEditorModel(
            IDisconnectedElementManager amanager, NumericPresentationManager anpm, IProjectEventChannel achannelProject,
            IDomainDataSet adatasetDomain, bool isTimeBased) : 
            this(amanager, anpm, null, achannelProject, adatasetDomain, isTimeBased) {}

        public UserNotificationListViewEditorModel(
            IDisconnectedElementManager amanager, NumericPresentationManager anpm, object aoMapping,
            IProjectEventChannel achannelProject, 
            IDomainDataSet adatasetDomain, bool isTimeBased) :
            base("UserNotificationListViewEditorModel", amanager, anpm, aoMapping, achannelProject, 
                adatasetDomain, isTimeBased) {}


        #endregion
    }
}
