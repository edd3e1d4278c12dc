/*
 * Presents sanitary inflow hydrograph curves from many elements as one editable collection field
 * addressed by ID. For each ID, the ID field and hydrograph-index field give an element ID and a
 * hydrograph index. The sanitary loads field of the configured element type, fetched once, then
 * supplies the hydrograph collection field for that pair, which is cached and read or written.
 * GetValue returns an empty list for a negative index, and the bulk members throw
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Domain.StormSewer
{
    public class SanitaryHydrographCrossElementCollectionField : ICollectionField, IEditField
    {
        private IDomainDataSet m_domainDataSet;
        private IField m_fieldID;
        private IField m_fieldItemID;
        private IField m_fieldHydrographIndex;
        private int m_intElementTypeID;

        /// <summary>
        /// Sanitary loads fields by element type ID, filled on first use by
        /// GetSanitaryLoadsCollectionFieldFor; nothing here removes entries.
        /// </summary>
        private IHmIDToObjectDictionary m_mapSanitaryLoadsCollection;
        /// <summary>
        /// Hydrograph collection fields keyed by a Pair of element ID and hydrograph index, shared
        /// by GetValue and SetValue; nothing here removes entries.
        /// </summary>
        private IDictionary m_mapHydrographCollection;

        public SanitaryHydrographCrossElementCollectionField(
            IDomainDataSet domainDataSet,
            IField idField,
            IField itemIDField,
            IField hydrographIndexField,
            int elementTypeID)
        {
            m_domainDataSet = domainDataSet;
            m_fieldID = idField;
            m_fieldItemID = itemIDField;
            m_fieldHydrographIndex = hydrographIndexField;
            m_intElementTypeID = elementTypeID;
        }

        #region IField Members

        /// <summary>
        /// Both caches fill lazily: the first call for a pair asks the loads field for its
        /// hydrograph field, and later calls reuse it.
        /// </summary>
        public object GetValue(int id)
        {
            ISanitaryLoadsCollectionField sanitaryLoadsCollectionField = GetSanitaryLoadsCollectionFieldFor(ElementTypeID);

            // Both fields must return boxed ints for this ID; otherwise the unboxing casts throw,
            // with InvalidCastException for another type and NullReferenceException for null.
            int elementId = (int)IDField.GetValue(id);
            int hydrographIndex = (int)HydrographIndexField.GetValue(id);

            // A negative hydrograph index skips the lookup: the empty default list is returned and
            // nothing is cached.
            if (hydrographIndex > -1)
            {
                Pair pair = new Pair(elementId, hydrographIndex);

                if (!HydrographListMap.Contains(pair))
                {
                    ISanitaryHydrographCollectionField hydrographCollectionField = sanitaryLoadsCollectionField.GetHydrographFieldFor(elementId, hydrographIndex);
                    HydrographListMap[pair] = hydrographCollectionField;
                }

                return ((IField)HydrographListMap[pair]).GetValue(elementId);
            }
            else
            {
                return DefaultValue;
            }
        }

        /// <summary>
        /// Only per-ID access is supported; all three bulk members throw.
        /// </summary>
        public System.Collections.IDictionary GetValues(HmIDCollection ids)
        {
            throw new NotSupportedException("GetValues not supported.");
        }

        public System.Collections.IDictionary GetValues()
        {
            throw new NotSupportedException("GetValues not supported.");
        }

        public void SetValues(SetValuesOperation operation, object value)
        {
            throw new NotSupportedException("SetValues not supported.");
        }

        /// <summary>
        /// Fixed identity values: Id is always 0, and assigning Notes, Label or Category has no
        /// effect.
        /// </summary>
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
                return "SanitaryInflowHydrographCurve";
            }
        }

        public FieldDataType FieldDataType
        {
            get
            {
                return FieldDataType.Collection;
            }
        }

        /// <summary>
        /// The label is the TextManager text for the fixed Name, looked up on each read.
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
                return string.Empty;
            }
            set
            {
            }
        }

        /// <summary>
        /// Calls GetEmptyCollectionFieldListManager on each read; nothing is stored here.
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
        /// Uses the same lookup and caching as GetValue for every hydrograph index, negative ones
        /// included, then passes value to that hydrograph field's SetValue with the element ID.
        /// </summary>
        public void SetValue(int id, object value)
        {
            ISanitaryLoadsCollectionField sanitaryLoadsCollectionField = GetSanitaryLoadsCollectionFieldFor(ElementTypeID);

            int elementId = (int)IDField.GetValue(id);
            int hydrographIndex = (int)HydrographIndexField.GetValue(id);

            Pair pair = new Pair(elementId, hydrographIndex);

            if (!HydrographListMap.Contains(pair))
            {
                ISanitaryHydrographCollectionField hydrographCollectionField = sanitaryLoadsCollectionField.GetHydrographFieldFor(elementId, hydrographIndex);
                HydrographListMap[pair] = hydrographCollectionField;
            }

            ((IEditField)HydrographListMap[pair]).SetValue(elementId, value);
        }

        #endregion

        #region ICollectionField Members

        public ICollectionFieldListManager GetEmptyCollectionFieldListManager()
        {
            ISanitaryLoadsCollectionField sanitaryLoadsCollectionField = GetSanitaryLoadsCollectionFieldFor(ElementTypeID);
            // The empty list comes from the hydrograph field for element -1 and index -1, fetched
            // on each call and not cached in HydrographListMap.
            return sanitaryLoadsCollectionField.GetHydrographFieldFor(-1, -1).GetEmptyCollectionFieldListManager();
        }

        #endregion

        #region Private Properties

        IDomainDataSet DomainDataSet
        {
            get
            {
                return m_domainDataSet;
            }
        }

        IField IDField
        {
            get
            {
                return m_fieldID;
            }
        }

        IField ItemIDField
        {
            get
            {
                return m_fieldItemID;
            }
        }

        IField HydrographIndexField
        {
            get
            {
                return m_fieldHydrographIndex;
            }
        }

        IHmIDToObjectDictionary SanitaryLoadsMap
        {
            get
            {
                if (m_mapSanitaryLoadsCollection == null)
                {
                    m_mapSanitaryLoadsCollection = new HmIDToObjectHashtable(15);
                }

                return m_mapSanitaryLoadsCollection;
            }
        }

        IDictionary HydrographListMap
        {
            get
            {
                if (m_mapHydrographCollection == null)
                {
                    m_mapHydrographCollection = new Hashtable();
                }

                return m_mapHydrographCollection;
            }
        }

        int ElementTypeID
        {
            get
            {
                return m_intElementTypeID;
            }
        }

        #endregion

        #region ModelingObjectDefinitions

        protected virtual string HydrographFieldName { get { return "SanitaryInflowHydrographCurve"; } }

        protected virtual int HydrographTypeValue { get { return 0; } }

        protected virtual string InflowTypeFieldName { get { return "LoadDefinition"; } }

        /// <summary>
        /// Together with InflowListAlternativeName, names the field each element manager is asked
        /// for in GetSanitaryLoadsCollectionFieldFor, so a subclass overriding both points the
        /// lookup at another list.
        /// </summary>
        protected virtual string InflowListName { get { return "SanitaryLoads"; } }

        protected virtual string InflowListAlternativeName { get { return "SanitaryLoading"; } }

        #endregion 

        #region Private Methods

        /// <summary>
        /// Fetches the loads field from the element type's manager once, then casts the cached
        /// object on every call; a field of another type makes the cast throw InvalidCastException.
        /// </summary>
        ISanitaryLoadsCollectionField GetSanitaryLoadsCollectionFieldFor(int elementTypeID)
        {
            if (!SanitaryLoadsMap.Contains(elementTypeID))
            {
                IDomainElementManager domainElementManager = DomainDataSet.DomainElementManager(elementTypeID);
                SanitaryLoadsMap[elementTypeID] = domainElementManager.DomainElementField(InflowListName, InflowListAlternativeName);
            }

            return (ISanitaryLoadsCollectionField)SanitaryLoadsMap[elementTypeID];
        }

        #endregion
    }
}
