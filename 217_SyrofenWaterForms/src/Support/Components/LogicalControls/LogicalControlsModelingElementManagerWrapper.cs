/*
 * Builds choice lists that pair element IDs with display strings for logical control editors. The
 * IDs come from a modeling element manager or from a fixed ID collection, depending on the
 * constructor used. The strings come from a summary field, which GetChoices must supply before any
 * list is built. An optional default entry is placed first, and the list may then be sorted by
 * label. With CacheList set, the first list is kept and returned on later calls. Update patches
 * one cached entry and writes the new text back through the summary field.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;

namespace Syrofen.Water.Forms.Support.Components.LogicalControls
{
    public class LogicalControlsModelingElementManagerWrapper
    {
        private string m_stringSummaryFieldName = "";
        private bool m_boolSortLabels;
        private IModelingElementManager m_imodelingelementmanager;
        private IField m_ifieldSummary;
        private IField m_ifieldVirtual;
        private DictionaryEntryEx m_defaultEntry;
        private HmIDCollection m_ids;
        private int m_intElementTypeId;
        private bool m_boolCacheList;
        private List<DictionaryEntryEx> m_listCache;


        public LogicalControlsModelingElementManagerWrapper(IModelingElementManager amanager, bool aboolSortLabels, DictionaryEntryEx adefaultEntry, string astringSummaryFieldName,int aintElementTypeId)
        {
            m_imodelingelementmanager = amanager;
            m_boolSortLabels = aboolSortLabels;
            m_defaultEntry = adefaultEntry;
            m_stringSummaryFieldName = astringSummaryFieldName;
            m_intElementTypeId = aintElementTypeId;
        }

        public LogicalControlsModelingElementManagerWrapper(HmIDCollection aids, bool aboolSortLabels, DictionaryEntryEx adefaultEntry, string astringSummaryFieldName, int aintElementTypeId)
        {
            m_ids = aids;
            m_boolSortLabels = aboolSortLabels;
            m_defaultEntry = adefaultEntry;
            m_stringSummaryFieldName = astringSummaryFieldName;
            m_intElementTypeId = aintElementTypeId;
        }

        ~LogicalControlsModelingElementManagerWrapper()
        {
            m_ifieldSummary = null;
        }


        /// <summary>
        /// The delegate calls AvailableChoices directly, so a summary field must already be set,
        /// for example by an earlier GetChoices call, or it throws.
        /// </summary>
        public ChoicesDelegate NewChoicesDelegate()
        {
            return new ChoicesDelegate(AvailableChoices);
        }

        /// <summary>
        /// Stores both fields on the instance; they also govern later calls made through
        /// NewChoicesDelegate.
        /// </summary>
        public IList GetChoices(IFieldDefinition afd, int aintId, IField  afieldSummary, IField virtualSummaryField)
        {
            m_ifieldSummary = afieldSummary;
            m_ifieldVirtual = virtualSummaryField;
            return AvailableChoices(afd, aintId);
        }


        private IList AvailableChoices(IFieldDefinition afielddef, int aid)
        {
            // The cached list instance is returned as it is, and the arguments are ignored.
            if (CacheList && ListCache != null)
                return ListCache;

            if (m_ifieldSummary == null)
                throw new NullReferenceException();

            HmIDCollection ids = null;
            // The manager is used only when no fixed ID collection was given; each constructor
            // sets just one of the two sources.
            if (Manager != null && ElementIds == null)
            {
                ids = Manager.ElementIDs();
            }
            else
            {
                ids = ElementIds;
            }
            // The summary field's GetValues result must be an IHmIDToObjectDictionary, or this
            // cast throws.
            IHmIDToObjectDictionary objectsWithIds = (IHmIDToObjectDictionary)SummaryField.GetValues(ids);

            List<DictionaryEntryEx> entryExes = new List<DictionaryEntryEx>(objectsWithIds.Count);
            for (int i = 0; i < ids.Count; i++)
            {
                // Each entry's key is the display text (empty when the summary value is null) and
                // its value is the element ID.
                string strId = objectsWithIds[ids[i]] == null ? string.Empty : (string)objectsWithIds[ids[i]];
                entryExes.Add(new DictionaryEntryEx(strId, ids[i], DictionaryEntryExStringType.Key));
            }

            if (DefaultEntry != null)
            {
                // The default entry is inserted before sorting, so with sorting on it moves by its
                // key. A null key is compared as an empty string and so sorts first.
                entryExes.Insert(0, DefaultEntry);
            }

            if (ShouldSortLabels)
            {
                entryExes.Sort(new GenericControlsStringKeyDictionaryEntryExComparer());
            }


            if (CacheList)
                ListCache = entryExes;

            // After the first cached build, a distinct virtual field replaces the summary field
            // and caching is switched off. Later calls then rebuild from the virtual field every
            // time, while ListCache keeps the first list for Update.
            if (CacheList && m_ifieldVirtual != null && m_ifieldVirtual != m_ifieldSummary)
            {
                m_ifieldSummary = m_ifieldVirtual;
                CacheList = false;
            }

            return entryExes;
        }

        /// <summary>
        /// Does nothing unless a cache exists and holds the ID. Every cached entry's Value,
        /// including the default entry, must be a boxed int for the match. The write goes to the
        /// current summary field, which may be the virtual field after the switch.
        /// </summary>
        public void Update(int id, string value)
        {
            if (ListCache != null)
            {
                int iIdx = ListCache.FindIndex(delegate(DictionaryEntryEx de) { return (int)de.Value == id; });
                if (iIdx > -1)
                {
                    ListCache[iIdx] = new DictionaryEntryEx(value, id, DictionaryEntryExStringType.Key);
                    if (SummaryField != null)
                        ((IEditField)SummaryField).SetValue(id, value);
                }
            }

        }

        public bool CacheList
        {
            get { return m_boolCacheList; }
            set { m_boolCacheList = value; }
        }


        private IField SummaryField
        {
            get { return m_ifieldSummary; }
        }

        private IModelingElementManager Manager
        {
            get { return m_imodelingelementmanager; }
        }

        private bool ShouldSortLabels
        {
            get { return m_boolSortLabels; }
        }

        private DictionaryEntryEx DefaultEntry
        {
            get { return m_defaultEntry; }
        }

        private HmIDCollection ElementIds
        {
            get { return m_ids; }
        }

        private string SummaryFieldName
        {
            get { return m_stringSummaryFieldName; }
        }

        private int ElementTypeId
        {
            get { return m_intElementTypeId; }
        }

        private List<DictionaryEntryEx> ListCache
        {
            get { return m_listCache; }
            set { m_listCache = value; }
        }
    }
}
