/*
 * Fixes the greater-than-zero check to the ValMustBeGreaterThanZero key at Error level. The field
 * label is always passed as a message parameter.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.User;

namespace Syrofen.Domain.StormSewer.Library.DataLoaders {
    public class ValMustBeGreaterThanZeroValidator : GenericValMustBeGreaterThanZeroValidator {

        public ValMustBeGreaterThanZeroValidator(ValidationManager validManager)
            : base(MessageKeys.ValMustBeGreaterThanZero, NotificationLevel.Error, validManager, true) {
        }


        /// <summary>
        /// Always builds the notification with the label as a parameter, whatever the base flag
        /// holds.
        /// </summary>
        protected override IUserNotification GetUserNotification(int elementID, int elementType, string fieldLabel) {
            return this.GetNewUserNotificationWithParameters(elementID, elementType, fieldLabel);
        }

    }
}
