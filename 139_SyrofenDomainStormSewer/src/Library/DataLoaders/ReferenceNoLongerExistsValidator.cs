/*
 * Reports an error when a referenced ID is set but no longer exists in the data set. An empty
 * reference passes.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.User;

namespace Syrofen.Domain.StormSewer.Library.DataLoaders {
    public class ReferenceNoLongerExistsValidator : FieldValidator {

        public ReferenceNoLongerExistsValidator(ValidationManager manager) : base(MessageKeys.ReferenceDoesNotExist, NotificationLevel.Error, manager) {
        }

        protected override IUserNotification GetUserNotification(int elementID, int elementType, string fieldLabel) {
                return this.GetNewUserNotificationWithParameters(elementID, elementType, fieldLabel);
        }

        protected override bool ValidationImpl(object value) {
            // The unboxing cast needs either null or a boxed int; any other type throws
            // InvalidCastException.
            int? hmID = (int?)value;
            return hmID == null || this.ValidationManager.DataSet.Exists((int)hmID);
        }
    }
}
