/*
 * Base for value checks that turn a failed check into a user notification posted to a
 * ValidationManager. Validate runs the subclass's test and, on failure, asks the subclass for a
 * notification. That notification is built from the message key, the level, the manager's source
 * and the scenario, with or without message parameters.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.User;

namespace Syrofen.Domain.StormSewer.Library.DataLoaders {
    public abstract class FieldValidator {

        private ValidationManager _ValidatorManager; 
        private MessageKeys _MessageKey;
        private NotificationLevel _NotificationLevel;

        public FieldValidator(MessageKeys messageKey, NotificationLevel notifLevel, ValidationManager validManager) {
            _MessageKey = messageKey;
            _NotificationLevel = notifLevel;
            _ValidatorManager = validManager;
        }

        protected abstract IUserNotification GetUserNotification(int elementID, int elementType, string fieldLabel);

        /// <summary>
        /// Returns the result of the check. A notification is posted only when the check fails.
        /// </summary>
        public bool Validate(int elementID, int elementType, string fieldLabel, object value) {
            bool isValid = ValidationImpl(value);
            if (!isValid) {
                AddNotification(elementID, elementType, fieldLabel);
            }
            return isValid;
        }

        protected abstract bool ValidationImpl(object value);


        /// <summary>
        /// Public so that a notification can be posted without running the check, as
        /// ValidationManager.ApplyMessage does.
        /// </summary>
        public void AddNotification(int elementID, int elementType, string fieldLabel){
            var notification = GetUserNotification(elementID, elementType, fieldLabel);
            _ValidatorManager.AddNotification(notification);
        }

        /// <summary>
        /// Notifications without parameters are marked as not excluded from duplicate processing.
        /// Those with parameters, built below, are marked as excluded.
        /// </summary>
        protected IUserNotification GetNewUserNotificationWithNoParameters(int elementID, int elementType) {
            var notif = new Syrofen.Support.User.CalculationUserNotification(elementType, _NotificationLevel, _MessageKey.ToString(), _ValidatorManager.NotificationSource, elementID, "", this.ValidationManager.ScenarioID);
            notif.ExcludeFromDuplicateProcessing = false;
            return notif;
        }

        protected IUserNotification GetNewUserNotificationWithParameters(int elementID, int elementType, params object[] notifParams) {
            this.ConvertParamsToResourceStrings(notifParams);
            var notif = new Syrofen.Support.User.CalculationUserNotification(elementType, _NotificationLevel, _MessageKey.ToString(), _ValidatorManager.NotificationSource, elementID, "", _ValidatorManager.ScenarioID, notifParams);
            notif.ExcludeFromDuplicateProcessing = true;
            return notif;
        }

        /// <summary>
        /// Replaces each entry in place with the resource text found under the entry's ToString
        /// value. The caller's array is therefore changed, and no entry may be null.
        /// </summary>
        private void ConvertParamsToResourceStrings(object[] notifParams) {
            for (int i = 0; i < notifParams.Length; i++) {
                string resourceName = notifParams[i].ToString();
                notifParams[i] = TextManager.Current[resourceName];
            }
        }

        public MessageKeys MessageKey {
            get {
                return _MessageKey;
            }
        }

        protected ValidationManager ValidationManager {
            get { return _ValidatorManager; }
        }

    } //class

} //namespace
