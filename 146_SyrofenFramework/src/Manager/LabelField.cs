/*
 * Presents the label of the model element or scenario each user notification points to, as a
 * read-only text field whose name is chosen at construction. GetValue maps a list position to a
 * notification and uses that name to pick either its element id or its scenario id. It checks the
 * id against the domain data set supplied by the delegate. It then reads the label through a Label
 * field that is obtained once from the data set's field manager and reused afterwards. GetValues
 * gathers GetValue results into Hashtables, and the rest is fixed metadata.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Framework.Manager
{
    public class LabelField : IField, IAttributeDefinition
    {
        private IUserNotificationManager m_managerUserNotifications;

        private GetDomainDataSetDelegate m_domainDataSetDelegate;

        /// <summary>
        /// Filled on first use by ElementLabelField and kept for the life of this object.
        /// </summary>
        private IField m_fieldLabel;

        public LabelField(IUserNotificationManager amanagerUserNotifications, GetDomainDataSetDelegate domainDataSetDelegate)
            : this(amanagerUserNotifications, domainDataSetDelegate, "Label")
        {
        }

        private string m_stringName = string.Empty;

        /// <summary>
        /// astringName becomes Name. The name decides which id GetValue reads and forms the text
        /// keys for both label properties.
        /// </summary>
        public LabelField(IUserNotificationManager amanagerUserNotifications, GetDomainDataSetDelegate domainDataSetDelegate, string astringName)
        {
            m_managerUserNotifications = amanagerUserNotifications;
            m_domainDataSetDelegate = domainDataSetDelegate;
            m_stringName = astringName;
        }

         public object GetValue(int id)
         {
             if (UserNotificationManager != null && id < UserNotificationManager.Elements().Count && id > -1)
             {
                 Syrofen.Support.User.IUserNotification notification = (Syrofen.Support.User.IUserNotification)UserNotificationManager.Elements()[id];
                 
                 int scenarioID = 0;

                 // Only the name Label reads the element id. An instance built with any other name
                 // reads the scenario id instead.
                 if (this.Name == "Label")
                 {
                     scenarioID = notification.ElementId;
                 }
                 else
                 {
                     scenarioID = notification.ScenarioId;
                 }

                 // Ids of 0 or less mean the notification refers to nothing and give the
                 // notApplicable text, as does a missing data set.
                 if (scenarioID > 0 && DomainDataSet != null)
                 {
                     if (DomainDataSet.Exists(scenarioID))
                     {
                         // The cached label field is queried with the raw id, and its result is
                         // cast to string.
                         return (string)ElementLabelField.GetValue(scenarioID);
                     }
                     else
                     {
                         return TextManager.Current["userNotificationElementDeleted"];
                     }
                 }
                 else
                 {
                     return TextManager.Current["notApplicable"];
                 }
             }
             else
             {
                 return TextManager.Current["notApplicable"];
             }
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
        /// Unlike the other overload, this one accepts a missing manager and then returns an empty
        /// table. Otherwise the keys run from 0 to Elements().Count-1.
        /// </summary>
        public System.Collections.IDictionary GetValues()
        {
            System.Collections.IDictionary dictionaryReturn = new System.Collections.Hashtable();
            if (UserNotificationManager != null)
            {
                System.Collections.IList elements = UserNotificationManager.Elements();
                dictionaryReturn = new System.Collections.Hashtable(elements.Count);
                for (int intCounter = 0; intCounter < elements.Count; intCounter++)
                {
                    dictionaryReturn[intCounter] = GetValue(intCounter);
                }
            }
            return dictionaryReturn;
        }

        /// <summary>
        /// Returns whatever name the constructor received. Label therefore looks up that name plus
        /// Label, and ILabeled.Label looks up the name alone.
        /// </summary>
        public string Name
        {
            get { return m_stringName; }
        }

        public FieldDataType FieldDataType
        {
            get { return FieldDataType.Text; }
        }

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

        /// <summary>
        /// Yields null when no delegate was given, and GetValue treats that like a missing data
        /// set.
        /// </summary>
        private Syrofen.Domain.IDomainDataSet DomainDataSet
        {
            get
            {
                if (DomainDataSetDelegate != null)
                {
                    return DomainDataSetDelegate();
                }
                return null;
            }
        }

        private GetDomainDataSetDelegate DomainDataSetDelegate
        {
            get { return m_domainDataSetDelegate; }
        }

        /// <summary>
        /// Requested from the data set that is current at first use: the Label field for scenarios,
        /// with 0 as the last argument. Later calls reuse it even if the delegate starts returning
        /// another data set.
        /// </summary>
        private IField ElementLabelField
        {
            get
            {
                if (m_fieldLabel == null)
                {
                    m_fieldLabel = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Scenario, 0);
                }
                return m_fieldLabel;
            }
        }
    }
}
