/*
 * Exposes the element id of each user notification as a read-only, text-typed field, so that
 * notifications can be listed like the rows of a table. Values are found by a notification's
 * position in the manager's Elements() list. GetValue reads one value, and both GetValues
 * overloads call it in a loop and gather the results in a Hashtable keyed by requested id or by
 * position. The other members return fixed metadata, and their setters discard the value.
 */
using Syrofen.Support.Support;

namespace Syrofen.Framework.Manager
{
    public class ElementIDField : IField, IAttributeDefinition
    {
        /// <summary>
        /// Source of the notifications. It may be null, and GetValue then yields 0.
        /// </summary>
        private IUserNotificationManager m_managerUserNotifications;

        public ElementIDField(IUserNotificationManager amanagerUserNotifications)
            : this(amanagerUserNotifications, "ElementId")
        {
        }

        private string m_stringName = string.Empty;

        public ElementIDField(IUserNotificationManager amanagerUserNotifications, string astringName)
        {
            m_managerUserNotifications = amanagerUserNotifications;
            m_stringName = astringName;
        }

        /// <summary>
        /// id is a position in Elements(), not an element id. Only 0 through Count-1 are read: with
        /// Count 3, an id of 3 or -1 returns the integer 0, the same result as when no manager is
        /// set.
        /// </summary>
        public object GetValue(int id)
        {
            if (UserNotificationManager != null && id < UserNotificationManager.Count && id > -1)
            {
                Syrofen.Support.User.IUserNotification notification = (Syrofen.Support.User.IUserNotification)UserNotificationManager.Elements()[id];
                return notification.ElementId;
            }
            return 0;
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
        /// Each requested id becomes a key. A repeated id writes the same key again, so the table
        /// holds one entry for it.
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
        /// Keys are the positions 0 to Count-1, so a manager with two notifications gives keys 0
        /// and 1.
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
            get { return "ElementId"; }
        }

        public FieldDataType FieldDataType
        {
            get { return FieldDataType.Text; }
        }

        /// <summary>
        /// Looked up with Name plus Label, that is the key ElementIdLabel. ILabeled.Label below
        /// uses ElementId alone, so the two views can show different texts.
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

        string IAttributeDefinition.Category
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

        string IAttributeDefinition.Notes
        {
            get
            {
                return string.Empty;
            }
            set
            {

            }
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

        string ILabeled.Label
        {
            get
            {
                return TextManager.Current[this.Name];
            }
        }      

        private IUserNotificationManager UserNotificationManager
        {
            get { return m_managerUserNotifications; }
        }
    }
}
