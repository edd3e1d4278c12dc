/*
 * Fails any value below zero, with an error that passes the field label as a parameter.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.User;

namespace Syrofen.Domain.StormSewer.Library.DataLoaders {
    public class ValCannotBeNegativeValidator : FieldValidator {

        public ValCannotBeNegativeValidator(ValidationManager validManager)
            : base(MessageKeys.ValCannotBeNegative, NotificationLevel.Error, validManager) {

        }


        protected override IUserNotification GetUserNotification(int elementID, int elementType, string fieldLabel) {
            return this.GetNewUserNotificationWithParameters(elementID, elementType, fieldLabel);
        }

        protected override bool ValidationImpl(object value) {
            double val = Convert.ToDouble(value);
            return val >= 0;
        }

    }
}
