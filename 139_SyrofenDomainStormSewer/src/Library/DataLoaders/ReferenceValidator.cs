/*
 * Checks that a value is an ID present in the data set, reporting an error with or without the
 * field label as a parameter. InvalidReferenceValidator fixes the message key and always passes
 * the label.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.User;

namespace Syrofen.Domain.StormSewer.Library.DataLoaders {
    public class ReferenceValidatorGeneric : FieldValidator {

        public ReferenceValidatorGeneric(MessageKeys messageKey, bool useFieldLabelAsParameter, ValidationManager validManager)
            : base(messageKey, NotificationLevel.Error, validManager) {
                this.UseFieldLabelAsParameter = useFieldLabelAsParameter;
        }

        /// <summary>
        /// Whether parameters are used also decides the duplicate-processing flag set in the base
        /// class.
        /// </summary>
        protected override IUserNotification GetUserNotification(int elementID, int elementType, string fieldLabel) {
            if (UseFieldLabelAsParameter) {
                return this.GetNewUserNotificationWithParameters(elementID, elementType, fieldLabel);
            }
            return this.GetNewUserNotificationWithNoParameters(elementID, elementType);
        }

        /// <summary>
        /// Unlike ReferenceNoLongerExistsValidator, an empty reference fails here. A non-null value
        /// must be a boxed int for the cast to succeed.
        /// </summary>
        protected override bool ValidationImpl(object value) {
            if (value == null) {
                return false;
            }
            return this.ValidationManager.DataSet.Exists((int)value);
        }

        private bool UseFieldLabelAsParameter {

            get;
            set;
        }

    }

    public class InvalidReferenceValidator : ReferenceValidatorGeneric {

        public InvalidReferenceValidator(ValidationManager validManager) :
            base(MessageKeys.InvalidReference, true, validManager) {
        }
    }


}
