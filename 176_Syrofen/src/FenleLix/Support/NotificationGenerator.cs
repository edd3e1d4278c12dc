// The MDX import mappers make these (MDXToBentleyMapperBase). Only what its callers use, and the
// notification it stands for.
using System;
using System.Linq;
using Syrofen.Support.User;

namespace Syrofen.FenleLix.Support
{
    /// <summary>
    /// A user notification waiting for its element's ID: the ID is read when the notification is
    /// generated, after the imported element has been written and numbered.
    /// </summary>
    public class NotificationGenerator
    {
        private readonly MessageKeys _MessageKey;
        private readonly NotificationLevel _Level;
        private readonly Func<int> _ElementIDGetter;
        private readonly int _ElementType;
        private readonly string[] _Arguments;

        public NotificationGenerator(MessageKeys messageKey, NotificationLevel level, Func<int> elementIDGetter, int elementType, params string[] arguments)
        {
            _MessageKey = messageKey;
            _Level = level;
            _ElementIDGetter = elementIDGetter;
            _ElementType = elementType;
            _Arguments = arguments ?? new string[0];
        }

        public IUserNotification GenerateNotification()
        {
            return new StandardUserNotification(_ElementType, _Level, _MessageKey.ToString(), "FenleLixSourceKey",
                _ElementIDGetter(), "", -1, _Arguments.Cast<object>().ToArray());
        }
    }
}
