/*
 * Provides the message text of each user notification as a read-only text field. GetValue passes
 * the position straight to the notification manager's GetMessageFor. Both GetValues overloads call
 * GetValue in a loop, keyed by requested id or by position, and everything else returns fixed
 * metadata.
 */
using System;

using Syrofen.Support.Support;

namespace Syrofen.Framework.Manager
{
    public class MessageKeyField : IField, IAttributeDefinition
    {
        /// <summary>
        /// Typed as the concrete UserNotificationManager class rather than
        /// IUserNotificationManager.
        /// </summary>
        private UserNotificationManager m_notificationManager;

        public MessageKeyField(UserNotificationManager anotificationManager)
        {
            m_notificationManager = anotificationManager;
        }

        /// <summary>
        /// No range check is made here, so the handling of an out-of-range index is left to
        /// GetMessageFor.
        /// </summary>
        public object GetValue(int aintIndex)
        {
            return UserNotificationManager.GetMessageFor(aintIndex);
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
        /// Repeated ids collapse into one key of the returned table.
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
        /// Keys are 0 to Count-1: with four notifications, GetMessageFor is called for 0, 1, 2 and
        /// 3.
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
            get { return "MessageKey"; }
        }

        public FieldDataType FieldDataType
        {
            get { return FieldDataType.Text; }
        }

        /// <summary>
        /// Looks up the text key MessageKeyLabel.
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

        /// <summary>
        /// The setter discards the value, and the getter always reads the
        /// domainStandardFieldsCategory text.
        /// </summary>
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

        /// <summary>
        /// An empty string, matching Type, which is string.
        /// </summary>
        public object DefaultValue
        {
            get { return string.Empty; }
        }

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
