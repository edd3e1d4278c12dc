using System;
using System.Collections;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.LibraryObjects;

namespace Syrofen.Domain.StormSewer
{
    /// <summary>
    /// Represents the number of rows in the sanitary inflow hydrograph of an item
    /// in a Sanitary Loads Collection.
    /// </summary>
    public class SanitaryHydrographCrossElementCountField : IField
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="domainDataSet">Domain data set for this field.</param>
        /// <param name="idField">Id field of the collection.</param>
        /// <param name="itemIDField">Item id field.</param>
        /// <param name="hydrographIndexField">Hydrograph index field.</param>
        /// <param name="elementTypeID">Element type id.</param>
        public SanitaryHydrographCrossElementCountField( IDomainDataSet domainDataSet, IField idField, IField itemIDField, IField hydrographIndexField, int elementTypeID )
        {
            m_domainDataSet = domainDataSet;
            m_fieldID = idField;
            m_fieldItemID = itemIDField;
            m_fieldHydrographIndex = hydrographIndexField;
            m_intElementTypeID = elementTypeID;
        }
        #endregion

        #region Property implementations

        /// <summary>
        /// Name.
        /// </summary>
        public string Name
        {
            // Also the text key used by Label.
            get { return "SanitaryInflowHydrographCurveCount"; }
        }

        /// <summary>
        /// Id.
        /// </summary>
        public int Id
        {
            get { return  0; }
        }

        /// <summary>
        /// Notes.
        /// </summary>
        public string Notes
        {
            get { return  string.Empty; }
            set { }
        }

        /// <summary>
        /// FieldDataType.
        /// </summary>
        public FieldDataType FieldDataType
        {
            // Always reported as Integer, matching the int count GetValue returns.
            get { return FieldDataType.Integer; }
        }

        /// <summary>
        /// Label.
        /// </summary>
        public string Label
        {
            get { return TextManager.Current[ this.Name ]; }
            set { }
        }

        /// <summary>
        /// Category.
        /// </summary>
        public string Category
        {
            get { return string.Empty; }
            set { }
        }

        /// <summary>
        /// DefaultValue.
        /// </summary>
        public object DefaultValue
        {
            // Returned by GetValue when the row has no hydrograph index, so an item without a
            // hydrograph reads as zero rows.
            get { return  0; }
        }
        #endregion

        #region Search for data

        /// <summary>
        /// GetValue.
        /// </summary>
        /// <param name="id">Id.</param>
        public object GetValue( int id )
        {
            // Resolved before the index check, so a lookup failure for the element type surfaces
            // even for rows that have no hydrograph.
            ISanitaryLoadsCollectionField loadCollectionField = GetSanitaryLoadsCollectionFieldFor( ElementTypeID );

            // The item id is taken from IDField, not ItemIDField, which is stored but not read
            // here.
            int idItem = (int) IDField.GetValue( id );
            int hydrographIndex = (int) HydrographIndexField.GetValue( id );

            // A negative hydrograph index means the row has no hydrograph.
            if ( hydrographIndex > -1)
            {
                // Keyed on item id and hydrograph index together, because each item can own
                // several hydrographs.
                Pair mapKey = new Pair(idItem, hydrographIndex);
                // The hydrograph field is looked up only once per pair; after that the cached
                // field is used, but its row count is read fresh on every call.
                if (!HydrographListMap.Contains(mapKey ) )
                {
                    ISanitaryHydrographCollectionField hydrographField = loadCollectionField.GetHydrographFieldFor( idItem, hydrographIndex );
                    HydrographListMap[mapKey] = hydrographField;
                }
                // Each hydrograph row is one list item, so a curve with 12 time/flow points
                // returns 12.
                return ((ICollectionFieldListManager)((IField)HydrographListMap[mapKey]).GetValue(idItem)).Count;
            }
            else
            {
                return DefaultValue;
            }

        }

        /// <summary>
        /// GetValues.
        /// </summary>
        public IDictionary GetValues( HmIDCollection ids )
        {
            // This field can only be read one id at a time through GetValue.
            throw new System.NotSupportedException( "GetValues not supported." );
        }

        /// <summary>
        /// GetValues.
        /// </summary>
        /// <returns></returns>
        public IDictionary GetValues()
        {
            throw new System.NotSupportedException( "GetValues not supported." );
        }

        /// <summary>
        /// SetValues.
        /// </summary>
        /// <param name="operation">SetValuesOperation</param>
        /// <param name="value">Parameter is ignored.</param>
        public void SetValues( SetValuesOperation operation, object value )
        {
            // The count follows from the hydrograph rows and cannot be set directly.
            throw new System.NotSupportedException( "SetValues not supported." );
        }
        #endregion

        #region Protected Properties

        /// <summary>
        /// Hydrograph field name.
        /// </summary>
        protected virtual string HydrographFieldName
        {
            get { return "SanitaryInflowHydrographCurve"; }
        }

        /// <summary>
        /// Hydrograph type value.
        /// </summary>
        protected virtual int HydrographTypeValue
        {
            get { return 0; }
        }

        /// <summary>
        /// Inflow type field name.
        /// </summary>
        protected virtual string InflowTypeFieldName
        {
            get { return "LoadDefinition"; }
        }

        /// <summary>
        /// Inflow list name.
        /// </summary>
        protected virtual string InflowListName
        {
            get { return "SanitaryLoads"; }
        }

        /// <summary>
        /// Inflow list alternative name.
        /// </summary>
        protected virtual string InflowListAlternativeName
        {
            get { return "SanitaryLoading"; }
        }
        #endregion

        #region Private Methods.

        /// <summary>
        /// Gets the ISanitaryLoadsCollectionField for the given element type.
        /// The result is cached per element type id.
        /// </summary>
        /// <param name="elementTypeID">Element type id, chooses the domain element manager.</param>
        /// <returns>ISanitaryLoadsCollectionField of the element type.</returns>
        private ISanitaryLoadsCollectionField GetSanitaryLoadsCollectionFieldFor( int elementTypeID )
        {
            // Cached per element type id so the domain element manager is asked only once per
            // type.
            if ( !SanitaryLoadsMap.Contains( elementTypeID ) )
            {
                IDomainElementManager manager = DomainDataSet.DomainElementManager( elementTypeID );
                // Looked up by list name and alternative name; the cast below assumes the returned
                // field is an ISanitaryLoadsCollectionField.
                SanitaryLoadsMap[elementTypeID] = manager.DomainElementField( InflowListName, InflowListAlternativeName );
            }
            return (ISanitaryLoadsCollectionField) SanitaryLoadsMap[ elementTypeID ];
        }

        #endregion

        #region Private Variables

        /// <summary>
        /// m_domainDataSet
        /// </summary>
        private IDomainDataSet m_domainDataSet;

        /// <summary>
        /// m_fieldID
        /// </summary>
        private IField m_fieldID;

        /// <summary>
        /// m_fieldItemID
        /// </summary>
        private IField m_fieldItemID;

        /// <summary>
        /// m_fieldHydrographIndex
        /// </summary>
        private IField m_fieldHydrographIndex;

        /// <summary>
        /// m_elementTypeID
        /// </summary>
        private int m_intElementTypeID;

        /// <summary>
        /// m_mapSanitaryLoadsCollection
        /// </summary>
        private IHmIDToObjectDictionary m_mapSanitaryLoadsCollection;

        /// <summary>
        /// Return the domain data set for this field.
        /// </summary>
        private IDomainDataSet DomainDataSet
        {
            get
            {
                return m_domainDataSet;
            }
        }

        /// <summary>
        /// Return the id field.
        /// </summary>
        private IField IDField
        {
            get
            {
                return m_fieldID;
            }
        }

        /// <summary>
        /// Return the itemID field;
        /// </summary>
        private IField ItemIDField
        {
            get
            {
                return m_fieldItemID;
            }
        }

        /// <summary>
        /// Return the hydrographID field.
        /// </summary>
        private IField HydrographIndexField
        {
            get
            {
                return m_fieldHydrographIndex;
            }
        }

        private IHmIDToObjectDictionary SanitaryLoadsMap
        {
            get
            {
                if ( m_mapSanitaryLoadsCollection == null )
                {
                    // Created on first use, so a field that is never read allocates no cache.
                    m_mapSanitaryLoadsCollection = new HmIDToObjectHashtable(15);
                }
                return m_mapSanitaryLoadsCollection;
            }
        }

        /// <summary>
        /// Holds a mapping from item id and hydrograph index to the hydrograph field associated with
        /// that item.
        /// </summary>
        private IDictionary HydrographListMap
        {
            get
            {
                if ( m_mapHydrographCollection == null )
                {
                    m_mapHydrographCollection = new System.Collections.Hashtable();
                }
                return m_mapHydrographCollection;
            }
        }

        /// <summary>
        /// m_mapHydrographCollection.
        /// </summary>
        private IDictionary m_mapHydrographCollection;

        /// <summary>
        /// Returns the element type id.
        /// </summary>
        private int ElementTypeID
        {
            get
            {
                return m_intElementTypeID;
            }
        }
        #endregion
    }
}
