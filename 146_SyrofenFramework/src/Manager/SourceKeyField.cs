/*
 * Shows where each user notification came from, as localized read-only text. GetValue takes the
 * notification at the given list position and translates its SourceKey through the current
 * TextManager, so the notification stores a key rather than display text. The GetValues overloads
 * call GetValue for each id or position and gather the results in a Hashtable.
 */
using Syrofen.Support.Support;

namespace Syrofen.Framework.Manager
{
    public class SourceKeyField : IField, IAttributeDefinition
    {
        private UserNotificationManager m_notificationManager;

        public SourceKeyField(UserNotificationManager anotificationManager)
        {
            m_notificationManager = anotificationManager;
        }

        /// <summary>
        /// aintIndex is used directly as an index into Elements() with no range or null check.
        /// Callers must pass 0 to Count-1, and a manager must be set.
        /// </summary>
        public object GetValue(int aintIndex)
        {
            Syrofen.Support.User.IUserNotification notification = (Syrofen.Support.User.IUserNotification)UserNotificationManager.Elements()[aintIndex];
            return TextManager.Current[notification.SourceKey];
        }

        public int Id
        {
            get { return 0; }
        }

        public string Notes
        {
            get
            {
                return string.Empty;
            }
            set
            {
                
            }
        }

        /// <summary>
        /// Each id in ids becomes a key, and repeats overwrite the same entry.
        /// </summary>
        public System.Collections.IDictionary GetValues(HmIDCollection ids)
        {
            System.Collections.IDictionary dictionaryReturn = new System.Collections.Hashtable(ids.Count);
            for (int intCounter = 0; intCounter < ids.Count; intCounter++)
            {
                dictionaryReturn[ids[intCounter]] = GetValue(ids[intCounter]);
            }
            return dictionaryReturn;
        }

        /// <summary>
        /// Keys run from 0 to Count-1, for example 0, 1 and 2 for three notifications, which are
        /// the positions GetValue expects.
        /// </summary>
        public System.Collections.IDictionary GetValues()
        {
            System.Collections.IDictionary dictionaryReturn = new System.Collections.Hashtable(UserNotificationManager.Count);
            for (int intCounter = 0; intCounter < UserNotificationManager.Count; intCounter++)
            {
                dictionaryReturn[intCounter] = GetValue(intCounter);
            }
            return dictionaryReturn;
        }

        public string Name
        {
            get { return "SourceKey"; }
        }

        public FieldDataType FieldDataType
        {
            get { return FieldDataType.Text; }
        }

        /// <summary>
        /// Reads the text key SourceKeyLabel.
        /// </summary>
        public string Label
        {
            get
            {
                return TextManager.Current[Name + "Label"];
            }
            set
            {

            }
        }

        public string Category
        {
            get
            {
                return TextManager.Current["domainStandardFieldsCategory"];
            }
            set
            {
            }
        }

        public object DefaultValue
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Declared as string, which matches the translated text GetValue returns and the empty
        /// DefaultValue.
        /// </summary>
        public System.Type Type
        {
            get { return typeof(string); }
        }

        public string TypeCategory
        {
            get { return string.Empty; }
        }

        public Syrofen.Support.Units.Unit StorageUnit
        {
            get { return Syrofen.Support.Units.Unit.None; }
        }

        public Syrofen.Framework.Support.IChoiceValidater Validater
        {
            get { return null; }
        }

        private UserNotificationManager UserNotificationManager
        {
            get { return m_notificationManager; }
        }
    }
}
