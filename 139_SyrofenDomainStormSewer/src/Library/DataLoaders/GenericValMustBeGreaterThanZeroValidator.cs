/*
 * Checks that a value converts to a number above zero. The failure notice is reported either with
 * the field label as a message parameter or without any parameter.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.User;

namespace Syrofen.Domain.StormSewer.Library.DataLoaders {
    public class GenericValMustBeGreaterThanZeroValidator : FieldValidator {

        public GenericValMustBeGreaterThanZeroValidator(MessageKeys key, NotificationLevel notifLevel, ValidationManager manager, bool includeLabelAsParameter)
            : base(key, notifLevel, manager) {
            this.UseFieldLabelAsParameter = includeLabelAsParameter;
        }

        protected override IUserNotification GetUserNotification(int elementID, int elementType, string fieldLabel) {
            if (this.UseFieldLabelAsParameter) {
                return this.GetNewUserNotificationWithParameters(elementID, elementType, fieldLabel);
            }
            return this.GetNewUserNotificationWithNoParameters(elementID, elementType);
        }

        protected override bool ValidationImpl(object value) {
            double val = Convert.ToDouble(value);
            return val > 0;
        }

        private bool UseFieldLabelAsParameter {

            get;
            set;
        }

    } //class

} //namespace
