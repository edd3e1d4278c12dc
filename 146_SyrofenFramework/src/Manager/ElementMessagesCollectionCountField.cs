/*
 * A field whose value for an element id is the number of user notifications tied to that element.
 * GetValue filters the notification manager given at construction on ElementId equal to the id and
 * counts the ids it selects. Bulk reads are not supported, and the setters of Notes, Label and
 * Category ignore what is assigned.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Framework.Manager
{
    public class ElementMessagesCollectionCountField : IField
    {
        private IUserNotificationManager m_unmanager;

        public ElementMessagesCollectionCountField(IUserNotificationManager unmanager)
        {
            m_unmanager = unmanager;
        }

        #region IField Members

        /// <summary>
        /// Builds a one-entry filter, ElementId == id, with an empty sort, so the count covers
        /// every matching notification; e.g. three notifications with ElementId 42 make
        /// GetValue(42) return 3.
        /// </summary>
        public object GetValue(int id)
        {
            IField elementIdField = UserNotificationManager.Field("ElementId");
            FilterContextCollection filterCollection = new FilterContextCollection();
            IFilterContext elementIdFilter = new FilterContext(elementIdField, ComparisonOperator.EqualTo, id);
            filterCollection.Add(elementIdFilter);
            ((Syrofen.Domain.ISelectableManager)UserNotificationManager).SelectElementIDs(null, null);
            HmIDCollection selectedIDs = (HmIDCollection)((Syrofen.Domain.ISelectableManager)UserNotificationManager).SelectElementIDs(new SortContextCollection(), filterCollection);
            return selectedIDs.Count;
        }

        /// <summary>
        /// Both bulk reads throw NotSupportedException, so callers have to ask for one id at a time
        /// through GetValue.
        /// </summary>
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
                return string.Empty;
            }
            set
            {
            }
        }

        public string Name
        {
            get
            {
                return "ElementMessagesCount";
            }
        }

        public Syrofen.Support.Support.FieldDataType FieldDataType
        {
            get
            {
                return FieldDataType.Integer;
            }
        }

        /// <summary>
        /// Uses Name itself, "ElementMessagesCount", as the TextManager key, without the
        /// "FieldLabel" suffix that ElementListManagerFieldBase appends.
        /// </summary>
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

        #endregion

        private IUserNotificationManager UserNotificationManager
        {
            get
            {
                return m_unmanager;
            }
        }
    }
}
