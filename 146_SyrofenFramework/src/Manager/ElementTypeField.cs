/*
 * Turns each user notification into localized text naming the kind of model element it refers to,
 * as a read-only text field. GetValue maps a list position to a notification and reads its element
 * id. It then asks the domain data set whether that element exists and what kind it is, fetching
 * the data set anew through the delegate on every access. Domain elements get their standard type
 * name, support elements get the label of their support element type, and any other kind gets the
 * text for its enum name. The GetValues overloads loop over GetValue, and the other members are
 * fixed metadata.
 */
using System;

using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.User;

namespace Syrofen.Framework.Manager
{
    public class ElementTypeField : IField, IAttributeDefinition
    {
        private IUserNotificationManager m_managerUserNotifications;

        /// <summary>
        /// Called each time DomainDataSet is read. GetValue may therefore invoke it several times
        /// for one value, and it always sees the current data set.
        /// </summary>
        private GetDomainDataSetDelegate m_datasetDomain;

        public ElementTypeField(IUserNotificationManager amanagerUserNotifications, GetDomainDataSetDelegate domainDataSetDelegate)
            : this(amanagerUserNotifications, domainDataSetDelegate, "Label")
        {
        }

        private string m_stringName = string.Empty;

        public ElementTypeField(IUserNotificationManager amanagerUserNotifications, GetDomainDataSetDelegate domainDataSetDelegate, string astringName)
        {
            m_managerUserNotifications = amanagerUserNotifications;
            m_datasetDomain = domainDataSetDelegate;
            m_stringName = astringName;
        }

         /// <summary>
         /// Returns the notApplicable text in four cases: the position is outside 0 to
         /// Elements().Count-1, no manager is set, the element id is 0 or less, or no data set is
         /// available. Returns the userNotificationElementDeleted text when the id is no longer in
         /// the data set.
         /// </summary>
         public object GetValue(int id)
         {
             if (UserNotificationManager != null && id < UserNotificationManager.Elements().Count && id > -1)
             {
                 Syrofen.Support.User.IUserNotification notification = (Syrofen.Support.User.IUserNotification)UserNotificationManager.Elements()[id];
                 
                 int scenarioID = 0;

                 // Name is fixed as ElementType, so scenarioID here always takes the
                 // notification's element id.
                 if (this.Name == "ElementType")
                 {
                     scenarioID = notification.ElementId;
                 }

                 if (scenarioID > 0 && DomainDataSet != null)
                 {
                     if (DomainDataSet.Exists(scenarioID))
                     {
                         ModelingElementType modelingElementType = DomainDataSet.ModelingElementType(scenarioID);
                         // The same id is later used to fetch either a domain element type id or a
                         // support element type id, so the kind is checked first to pick the
                         // matching lookup.
                         if (modelingElementType == ModelingElementType.DomainElement)
                         {
                             return TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(DomainDataSet.DomainElementTypeID(scenarioID))];
                         }
                         else if (modelingElementType == ModelingElementType.SupportElement)
                         {
                             // The support element type is resolved from the data set's type
                             // definition by the element's support element type id. Its Label is
                             // returned as is, without a TextManager lookup.
                             Syrofen.Domain.ISupportElementType supportElementType = DomainDataSet.DomainDataSetType().SupportElementType(DomainDataSet.SupportElementTypeID(scenarioID));
                             return supportElementType.Label;
                         }                         
                         
                         // Any kind other than DomainElement or SupportElement ends up here, with
                         // the enum name itself serving as the text key.
                         return TextManager.Current[modelingElementType.ToString()];
                         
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

        /// <summary>
        /// Keys are the requested ids, and repeated ids share one key.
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
        /// Keys are positions 0 to Count-1. The bound here uses Count, while GetValue checks
        /// against Elements().Count.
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
            get { return "ElementType"; }
        }

        public FieldDataType FieldDataType
        {
            get { return FieldDataType.Text; }
        }

        /// <summary>
        /// Looks up ElementTypeLabel, whereas ILabeled.Label looks up ElementType.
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

        /// <summary>
        /// Invokes the delegate on every read, so no data set is kept between calls.
        /// </summary>
        private Syrofen.Domain.IDomainDataSet DomainDataSet
        {
            get { return m_datasetDomain.Invoke(); }
        }
    }
}
