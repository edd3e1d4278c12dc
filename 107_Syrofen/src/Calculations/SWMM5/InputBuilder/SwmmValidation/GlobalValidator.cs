/*
 * Remembers validity across calls. Once Validate returns false, or a notification has been
 * applied, later calls neither check nor notify again, and Validate returns false. Its
 * notification uses -1 for both element values.
 */
using Syrofen.Support.User;

namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation
{
    public class GlobalValidator : Validator
    {
        public GlobalValidator(MessageKeys messageKey, NotificationLevel level)
            : base(messageKey, level)
        {
            _CurrentlyValid = true;
        }

        public override bool Validate(ValidatorArgs args)
        {
            // The base class's check runs only while the validator is still valid.
            if (_CurrentlyValid)
                _CurrentlyValid = base.Validate(args);
            return _CurrentlyValid;
        }

        public override void ApplyUserNotificationWithoutValidating(int elementID, int elementType, params string[] messageParams)
        {
            // Only the first notification is passed on; the flag turns false right after it.
            if (_CurrentlyValid)
            {
                base.ApplyUserNotificationWithoutValidating(elementID, elementType, messageParams);
                _CurrentlyValid = false;
            }
        }

        protected override IUserNotification GetNotification()
        {
            return NewUserNotificationWithNoParameters(-1, -1);
        }

        protected override bool IsValidImpl()
        {
            return false;
        }

        bool _CurrentlyValid;
    }
}
