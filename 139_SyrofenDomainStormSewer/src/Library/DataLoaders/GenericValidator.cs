using Syrofen.Support.User;

namespace Syrofen.Domain.StormSewer.Library.DataLoaders
{
    /// <summary>
    /// Validator which always flags the input as invalid and allows the user to determine the contents of the <c>UserNotification</c>.
    /// </summary>
    public class GenericValidator : FieldValidator
    {
        public GenericValidator(MessageKeys messageKey, NotificationLevel notifLevel, ValidationManager validManager)
            : base(messageKey, notifLevel, validManager)
        {
        }

        #region Methodss

        /// <summary>
        /// The field label is dropped here, so the message is sent with no parameters.
        /// </summary>
        protected override IUserNotification GetUserNotification(int elementID, int elementType, string fieldLabel)
        {
            return GetNewUserNotificationWithNoParameters(elementID, elementType);
        }

        /// <summary>
        /// Returns false whatever the value, including null, so every field checked by this
        /// validator produces a notification.
        /// </summary>
        protected override bool ValidationImpl(object value)
        {
            return false;
        }

        #endregion
    }

    /// <summary>
    /// Validator which always flags the input as invalid and allows the user to determine the contents of the <c>UserNotification</c>.
    /// </summary>
    public class GenericOneParameterValidator : GenericValidator
    {
        /// <summary>
        /// Inherits the always-false validation.
        /// </summary>
        public GenericOneParameterValidator(MessageKeys messageKey, NotificationLevel notifLevel, ValidationManager validManager)
            : base(messageKey, notifLevel, validManager)
        {
        }

        #region Methodss

        protected override IUserNotification GetUserNotification(int elementID, int elementType, string fieldLabel)
        {
            // The field label is the only message parameter, so the message for messageKey must
            // expect exactly one.
            return GetNewUserNotificationWithParameters(elementID, elementType, new object[] { fieldLabel });
        }

        #endregion
    }
}
