/*
 * A collection-valued field that returns, for an element id, a new notification manager holding
 * only the notifications tied to that element. GetValue selects the matching ids from the manager
 * given at construction, looks each notification up, and copies them into a fresh
 * UserNotificationManager built from the stored project manager and project. DefaultValue and
 * GetEmptyCollectionFieldListManager return an empty manager of the same kind. Writes are not
 * supported: SetValues throws and SetValue does nothing.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Application;

namespace Syrofen.Framework.Manager
{
    public class ElementMessagesCollectionField : ICollectionField, IEditField
    {
        private IUserNotificationManager m_unmanager;
        /// <summary>
        /// Holds the collection built by the latest GetValue call; each call replaces it.
        /// </summary>
        private IUserNotificationManager m_elementMessages;
        private IProjectManager m_projectManager;
        private IProject m_currentProject;

        public ElementMessagesCollectionField(IUserNotificationManager unmanager, IProjectManager projectManager, IProject currentProject)
        {
            m_unmanager = unmanager;
            m_projectManager = projectManager;
            m_currentProject = currentProject;
        }

        private IUserNotificationManager ElementMessages
        {
            get
            {
                return m_elementMessages;
            }
            set
            {
                m_elementMessages = value;
            }
        }

        private IProjectManager ProjectManager
        {
            get
            {
                return m_projectManager;
            }
        }

        private IProject CurrentProject
        {
            get
            {
                return m_currentProject;
            }
        }

        #region IField Members

        /// <summary>
        /// Every call creates a new manager, so each caller gets a separate collection, and a
        /// collection returned earlier is not changed by later calls.
        /// </summary>
        public object GetValue(int id)
        {
            ElementMessages = new UserNotificationManager(ProjectManager, CurrentProject);

            IField elementIdField = UserNotificationManager.Field("ElementId");
            FilterContextCollection filterCollection = new FilterContextCollection();
            IFilterContext elementIdFilter = new FilterContext(elementIdField, ComparisonOperator.EqualTo, id);
            filterCollection.Add(elementIdFilter);
            ((ISelectableManager)UserNotificationManager).SelectElementIDs(null, null);
            // Uses the same filter as ElementMessagesCollectionCountField: ElementId equal to id,
            // with no sort order.
            HmIDCollection selectedIDs = (HmIDCollection)((ISelectableManager)UserNotificationManager).SelectElementIDs(new SortContextCollection(), filterCollection);
            System.Collections.IList  l = new System.Collections.ArrayList(selectedIDs.Count);
            for (int i = 0; i < selectedIDs.Count; i++)
			{
                // Each selected id indexes Elements() of the source manager, and the entry found
                // is cast to IUserNotification.
                IUserNotification n = (IUserNotification)UserNotificationManager.Elements()[selectedIDs[i]];
                l.Add(n);
			}
            ((UserNotificationManager)ElementMessages).IgnoreDuplicates = true;
            // IgnoreDuplicates is on only for this bulk add and is switched off right after, so
            // the returned manager has it false. The casts succeed because ElementMessages was
            // just set to a UserNotificationManager.
            ElementMessages.AddRange(l);
            ((UserNotificationManager)ElementMessages).IgnoreDuplicates = false;            
            return ElementMessages;
        }

        public System.Collections.IDictionary GetValues(HmIDCollection ids)
        {
            throw new NotSupportedException();
        }

        public System.Collections.IDictionary GetValues()
        {
            throw new NotSupportedException();
        }

        public int Id
        {
            get
            {
                return 0;
            }
        }

        public string Notes
        {
            get
            {
                return TextManager.Current[Name + "Notes"];
            }
            set
            {
            }
        }

        public string Name
        {
            get
            {
                return "ElementMessages";
            }
        }

        public Syrofen.Support.Support.FieldDataType FieldDataType
        {
            get
            {
                return FieldDataType.Custom;
            }
        }

        public string Label
        {
            get
            {
                return TextManager.Current[Name];
            }
            set
            {
            }
        }

        public string Category
        {
            get
            {
                return TextManager.Current["ResultsCategory"];
            }
            set
            {
            }
        }

        /// <summary>
        /// Returns a new empty manager on every read, never a shared instance.
        /// </summary>
        public object DefaultValue
        {
            get
            {
                return GetEmptyCollectionFieldListManager();
            }
        }

        #endregion

        #region IEditField Members

        /// <summary>
        /// Throws NotSupportedException for every operation.
        /// </summary>
        public void SetValues(SetValuesOperation operation, object value)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region ICollectionField Members

        public ICollectionFieldListManager GetEmptyCollectionFieldListManager()
        {
            return new UserNotificationManager(ProjectManager, CurrentProject);
        }
        #endregion

        private IUserNotificationManager UserNotificationManager
        {
            get
            {
                return m_unmanager;
            }
        }

        /// <summary>
        /// Accepts any id and value and changes nothing.
        /// </summary>
        public void SetValue(int id, object value)
        {
        }
    }
}
