/*
 * Stores and reads per-alternative attribute values for one domain element type in a DAO database.
 * A pointer table keyed by (AlternativeID, DomainElementID) maps each element in each alternative
 * to a RecordID and an IsLocal flag. A row with IsLocal false shares the RecordID of its parent
 * alternative, while a local row owns its data. Data rows live in type data tables, enumerated
 * member tables and collection tables, all keyed by RecordID. Single values are read and written
 * by seeking these tables; bulk reads, statistics and bulk updates are built as Jet SQL text, and
 * filtered ID lists are split into batches of at most MAX_IDS_IN_QUERY. Brokers for related
 * element types are fetched through DataConnection so that every table in the type hierarchy uses
 * the same RecordID.
 */
using Syrofen.Domain.DaoInterop;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.Text;

namespace Syrofen.Domain.DataObjects.Dao
{
    /// <summary>
    /// Subclasses supply the three table names and the reader factory; the pointer, data and
    /// sub-type tables are opened lazily and closed in Dispose.
    /// </summary>
    public abstract class DaoAlternativeRecordDataBrokerBase : DaoElementDataBrokerBase, IAlternativeRecordDataBroker
    {
        #region Fields

        /// <summary>
        /// Batch size for element IDs written literally into an IN (...) list. GetStatisticValues
        /// and SetValuesImpl split longer ID lists into consecutive slices of this size and run one
        /// query per slice.
        /// </summary>
        public static readonly int MAX_IDS_IN_QUERY = 2500;
        private readonly int domainElementTypeID;
        private readonly int alternativeTypeID;
        /// <summary>
        /// Pointer table cursor, opened on first use by AlternativeRecordTable. Its index is sought
        /// with (alternativeID, elementID) in that order, and the Get/Set helpers below read the
        /// row the last Seek landed on.
        /// </summary>
        private DaoRecordset alternativeRecordTable;
        /// <summary>
        /// Cursor on this type's own data table, keyed by RecordID, opened on first use by
        /// DataRecordTable.
        /// </summary>
        private DaoRecordset dataRecordTable;
        /// <summary>
        /// Cache of compiled value-select queries, keyed by a Pair of (attribute type ID, element
        /// type ID), created on demand and disposed in Dispose.
        /// </summary>
        private IDictionary selectValuesQueries;
        /// <summary>
        /// Per-table-name cache of source-item recordsets, used by collection copies only while a
        /// bulk insert is running; any other copy disposes it.
        /// </summary>
        private IDictionary copyCollectionQueryRecordsetCache;
        /// <summary>
        /// Maps an attribute type ID to the recordset holding that attribute, which may be
        /// DataRecordTable itself, an ancestor's data table or an enumerated member table.
        /// </summary>
        private IDictionary dataRecordSubTypeTables = new Hashtable();

        #endregion //Fields

        #region Constructors

        /// <summary>
        /// Only stores the IDs; no table is opened here, so a broker whose tables are never touched
        /// opens no recordsets.
        /// </summary>
        public DaoAlternativeRecordDataBrokerBase( IDaoDataConnection dataConnection, int alternativeTypeID, int domainElementTypeID )
            : base( dataConnection )
        {
            this.alternativeTypeID = alternativeTypeID;
            this.domainElementTypeID = domainElementTypeID;
        }

        #endregion //Constructors

        #region Properties

        /// <summary>
        /// Opens the pointer table the first time it is read and keeps it until Dispose. Seek moves
        /// this one shared cursor, so a value read must follow its own Seek, as GetRecordID and
        /// GetIsLocal do.
        /// </summary>
        protected DaoRecordset AlternativeRecordTable
        {
            get
            {
                if( this.alternativeRecordTable == null )
                {
                    string tableName = AlternativeRecordTableName;
                    this.alternativeRecordTable = OpenTable( tableName );
                }

                return this.alternativeRecordTable;
            }
        }

        /// <summary>
        /// The table named by DataRecordTableName, opened once. InsertDataRecord, DeleteDataRecord
        /// and the default CopyRecordImpl all use it, and GetDataTableForFieldType reuses this same
        /// instance when an attribute's table name matches.
        /// </summary>
        protected DaoRecordset DataRecordTable
        {
            get
            {
                if( this.dataRecordTable == null )
                {
                    string tableName = DataRecordTableName;
                    this.dataRecordTable = OpenTable( tableName );
                }

                return this.dataRecordTable;
            }
        }

        protected int AlternativeTypeID
        {
            get
            {
                return this.alternativeTypeID;
            }
        }

        /// <summary>
        /// Lazily created so a broker that never calls GetValues allocates no dictionary.
        /// </summary>
        protected virtual IDictionary SelectValuesQueries
        {
            get
            {
                if( this.selectValuesQueries == null )
                {
                    this.selectValuesQueries = new HybridDictionary();
                }

                return this.selectValuesQueries;
            }
        }

        #endregion //Properties

        #region Methods

        #region IAlternativeRecordDataReaderBroker Members

        public int DomainElementTypeID
        {
            get
            {
                return this.domainElementTypeID;
            }
        }

        /// <summary>
        /// Builds an empty collection table for this broker's element type; the work is done by the
        /// base class GetCollectionTemplate.
        /// </summary>
        public DataTable GetEmptyCollectionTable( int fieldTypeID )
        {
            return GetCollectionTemplate( DomainElementTypeID, fieldTypeID );
        }

        /// <summary>
        /// A pointer row exists for the pair exactly when Seek finds a match; no data table is
        /// checked.
        /// </summary>
        public virtual bool IsRecordInitialized( int elementID, int alternativeID )
        {
            AlternativeRecordTable.Seek( alternativeID, elementID );

            return( AlternativeRecordTable.NoMatch == false );
        }

        /// <summary>
        /// Creates the base records for one element in one alternative. When the pointer row is
        /// missing and the type has a parent, the base ancestor that supports this alternative type
        /// is found; if it is a different type, its broker creates its record if needed, and the
        /// ancestor's RecordID is reused so both tables share one ID. A data row is then inserted
        /// here unless the ancestor just created the record and this type has no table of its own.
        /// When the pointer row already exists, only a data row with its RecordID is added to this
        /// type's table.
        /// </summary>
        public virtual void InsertBaseRecord( int elementID, int alternativeID )
        {
            // Staying 0 makes InsertDataRecord take a new ID; once an ancestor record is found,
            // its RecordID is passed instead so every table uses the same key.
            int dataRecordID = 0;
            AlternativeRecordTable.Seek( alternativeID, elementID );

            if( AlternativeRecordTable.NoMatch )
            {
                bool parentRecordInitialized = false;

                int parentID = DataConnection.DomainElementTypeDataBroker.GetParentID( DomainElementTypeID );
                if( parentID != 0 )
                {
                    parentID = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID( DomainElementTypeID, AlternativeTypeID );
                    // If the base ancestor supporting this alternative type is this type itself,
                    // there is no other table whose ID must be shared, so the parent broker branch
                    // is skipped.
                    if( parentID != DomainElementTypeID )
                    {
                        var parentBroker = (DaoAlternativeRecordDataBrokerBase)DataConnection.AlternativeRecordDataBroker( AlternativeTypeID, parentID );
                        if( !parentBroker.IsRecordInitialized( elementID, alternativeID ) )
                        {
                            parentBroker.InsertBaseRecord( elementID, alternativeID );
                            parentRecordInitialized = true;
                        }

                        dataRecordID = parentBroker.GetRecordID( elementID, alternativeID );
                    }
                }
                
                if( parentRecordInitialized == false || DataConnection.DomainElementTypeDataBroker.SupportsAlternativeType( DomainElementTypeID, AlternativeTypeID, true ) )
                {
                    dataRecordID = InsertDataRecord( dataRecordID );
                }

                // The pointer row is written here only when no ancestor broker created the record
                // during this call; it is marked local because it owns its data record.
                if( parentRecordInitialized == false )
                {
                    AlternativeRecordTable.AddNew();
                    AlternativeRecordTable.SetFieldValue( "AlternativeID", alternativeID );
                    AlternativeRecordTable.SetFieldValue( "DomainElementID", elementID );
                    AlternativeRecordTable.SetFieldValue( "RecordID", dataRecordID );
                    AlternativeRecordTable.SetFieldValue( "IsLocal", true );
                    AlternativeRecordTable.Update();
                }
            }
            else
            {
                // The pointer row found by the Seek above gives the RecordID, and a data row with
                // that same ID is added to this type's table.
                dataRecordID = (int)AlternativeRecordTable.GetFieldValue( "RecordID" );
                InsertDataRecord( dataRecordID );
            }
        }

        /// <summary>
        /// Walks up the type hierarchy making sure a local record has its data rows. If this type
        /// has its own table and the record is inherited, the walk stops at once; otherwise a
        /// missing data row for the record ID is inserted and the parent type's broker repeats the
        /// check, until a type has no parent (parent ID 0).
        /// </summary>
        public virtual void VerifyInheritanceForLocalRecord( int elementID, int alternativeID )
        {
            bool recordTableExists = DataConnection.DomainElementTypeDataBroker.SupportsAlternativeType( DomainElementTypeID, AlternativeTypeID, true );
            if( recordTableExists && !IsRecordLocal( elementID, alternativeID ) )
            {
                return;
            }

            if( recordTableExists )
            {
                int recordID = GetRecordID( elementID, alternativeID );
                DataRecordTable.Seek( recordID );

                if( DataRecordTable.NoMatch )
                {
                    InsertDataRecord( recordID );
                }
            }

            int parentID = DataConnection.DomainElementTypeDataBroker.GetParentID( DomainElementTypeID );
            if( parentID != 0 )
            {
                var broker = DataConnection.AlternativeRecordDataBroker( AlternativeTypeID, parentID );
                broker.VerifyInheritanceForLocalRecord( elementID, alternativeID );
            }
        }

        /// <summary>
        /// Adds a pointer row for a child alternative that inherits the parent alternative's
        /// RecordID with IsLocal false. An existing pointer row is left as it is. A base
        /// alternative, whose parent ID is 0, is rejected with ArgumentOutOfRangeException.
        /// </summary>
        public virtual void InsertChildRecord( int elementID, int alternativeID )
        {
            var parentID = GetParentID( alternativeID );

            if( parentID == 0 )
            {
                throw new ArgumentOutOfRangeException( TextManager.Current[ "ex_AlternativeDoesNotHaveParent", alternativeID.ToString( CultureInfo.InvariantCulture ) ] );
            }

            var recordID = GetRecordID( elementID, parentID );
            
            AlternativeRecordTable.Seek( alternativeID, elementID );
            if( AlternativeRecordTable.NoMatch )
            {
                AlternativeRecordTable.AddNew();
                AlternativeRecordTable.SetFieldValue( "AlternativeID", alternativeID );
                AlternativeRecordTable.SetFieldValue( "DomainElementID", elementID );
                AlternativeRecordTable.SetFieldValue( "RecordID", recordID );
                AlternativeRecordTable.SetFieldValue( "IsLocal", false );
                AlternativeRecordTable.Update();
            }
        }

        public virtual bool IsRecordLocal( int elementID, int alternativeID )
        {
            var isLocal = GetIsLocal( elementID, alternativeID );
            return isLocal;
        }

        /// <summary>
        /// Runs one forward-only query over the pointer table for the alternative and bulk-loads
        /// its ElementID and IsLocal columns into a Boolean-typed dictionary. The dictionary is
        /// created with the cached element count of the alternative's data set for this element
        /// type.
        /// </summary>
        public virtual IDictionary AreRecordsLocal( int alternativeID )
        {
            using ( var queryDef = NewQuery( GetAreRecordsLocalQueryText ) )
            {
                queryDef.SetParameterValue( "[@AlternativeID]", alternativeID );

                using( var recordset = queryDef.OpenRecordset( RecordsetType.OpenForwardOnly ) )
                {
                    var results = TypeLibrary.NewTypedDictionaryFor( FieldDataType.Boolean, DataConnection.DomainElementManagerDataBroker( DomainElementTypeID ).CachedCount( DataConnection.DomainDataSetDataBroker.GetDomainDataSetID( alternativeID ), DomainElementTypeID ) );
                    recordset.BulkLoadData( new[] { results } );

                    return results;
                }
            }
        }

        public virtual void MakeRecordLocal( int elementID, int alternativeID )
        {
            MakeRecordLocal( elementID, alternativeID, true );
        }

        /// <summary>
        /// Gives an inherited record its own copy. The hierarchy list is ordered descendants, then
        /// this type, then ancestors from nearest upward, so walking it backwards starts at the
        /// topmost ancestor. That first broker inserts a data row with a new ID (parentDataRecordID
        /// is 0), and each later broker inserts with that same ID, so all tables share it. Each
        /// broker copies field values from the inherited record and repoints non-local child
        /// alternatives. The pointer row is updated last, and everything runs in one transaction
        /// that is rolled back and rethrown on failure.
        /// </summary>
        public virtual void MakeRecordLocal( int elementID, int alternativeID, bool copyCollectionData )
        {
            bool isLocal = GetIsLocal( elementID, alternativeID );
            if( isLocal == false )
            {
                int recordID = GetRecordID( elementID, alternativeID );
                int domainElementTypeID = DataConnection.DomainDataSetDataBroker.GetDomainElementTypeID( elementID );

                Database.BeginTrans();
                try
                {
                    // The element's actual type is looked up from the element ID, not taken from
                    // DomainElementTypeID, so a broker for a base type still covers the element's
                    // real type and its ancestors.
                    IList inheritedTypes = GetDomainElementTypeIDsInHierarchySupportingAlternativeType( domainElementTypeID );
                    int parentDataRecordID = 0;
                    for( int i = inheritedTypes.Count - 1; i >= 0; i-- )
                    {
                        int typeID = (int)inheritedTypes[ i ];
                        var broker = (DaoAlternativeRecordDataBrokerBase)DataConnection.AlternativeRecordDataBroker( AlternativeTypeID, typeID );
                        parentDataRecordID = broker.InsertDataRecord( parentDataRecordID );                                          
                        broker.CopyRecordImpl( recordID, parentDataRecordID, true, copyCollectionData, false );
                        broker.UpdateInheritedChildrenRecords( elementID, alternativeID, parentDataRecordID );
                    }

                    // If no type in the hierarchy supports the alternative type, the loop never
                    // runs and the record ID set here is 0.
                    SetRecordID( elementID, alternativeID, parentDataRecordID );
                    SetIsLocal( elementID, alternativeID, true );

                    Database.CommitTrans();
                }
                catch( Exception ex )
                {
                    Database.RollbackTrans();
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Turns a local record back into an inherited one. The pointer row is pointed at the
        /// parent alternative's record and marked non-local, then UpdateRecordID, which now sees
        /// the row as non-local, repoints inheriting child alternatives recursively. Finally, for
        /// each type in the hierarchy that supports the alternative type, inheriting children are
        /// repointed and the old data row is deleted from that type's table. A base alternative
        /// cannot be made inherited and raises ArgumentException.
        /// </summary>
        public virtual void MakeRecordInherited( int elementID, int alternativeID )
        {
            if( GetIsLocal( elementID, alternativeID ) )
            {
                int parentAlternativeID = GetParentID( alternativeID );
                if( parentAlternativeID == 0 )
                {
                    throw new ArgumentException( TextManager.Current[ "ex_CannotMakeBaseAlternativeInherited" ] );
                }

                int domainElementTypeID = DataConnection.DomainDataSetDataBroker.GetDomainElementTypeID( elementID );
                int oldRecordID = GetRecordID( elementID, alternativeID );
                int newRecordID = GetRecordID( elementID, parentAlternativeID );

                SetRecordID( elementID, alternativeID, newRecordID );
                SetIsLocal( elementID, alternativeID, false );
                UpdateRecordID( elementID, alternativeID, newRecordID );

                IList inheritedTypes = GetDomainElementTypeIDsInHierarchySupportingAlternativeType( domainElementTypeID );

                for( int i = 0; i < inheritedTypes.Count; i++ )
                {
                    int typeID = (int)inheritedTypes[ i ];
                    var broker = (DaoAlternativeRecordDataBrokerBase)DataConnection.AlternativeRecordDataBroker( AlternativeTypeID, typeID );
                    broker.UpdateInheritedChildrenRecords( elementID, alternativeID, newRecordID );
                    broker.DeleteDataRecord( oldRecordID );
                }
            }
        }

        /// <summary>
        /// Uses the target's current IsLocal value as expectExistingRecordsInToRecordIDCollection,
        /// so the collection rows of a local target are deleted before the copied items are added.
        /// Collection data is always copied by this overload.
        /// </summary>
        public virtual void CopyRecord( int fromElementID, int fromAlternativeID, int toElementID, int toAlternativeID )
        {
            AlternativeRecordTable.Seek( toAlternativeID, toElementID );
            var isLocal = (bool)AlternativeRecordTable.GetFieldValue( "IsLocal" );
            CopyRecord( fromElementID, fromAlternativeID, toElementID, toAlternativeID, true, isLocal );
        }

        /// <summary>
        /// Copies values between the data records the two pointer rows refer to; no new record is
        /// created, so both pointer rows must already exist. The flag passed on as
        /// betweenDifferentAlternatives is true whenever the alternative IDs differ, even for the
        /// same element.
        /// </summary>
        public virtual void CopyRecord( int fromElementID, int fromAlternativeID, int toElementID, int toAlternativeID, bool copyCollectionData, bool expectExistingRecordsInToRecordIDCollection )
        {
            int fromRecordID = GetRecordID( fromElementID, fromAlternativeID );
            int toRecordID = 0;

            AlternativeRecordTable.Seek( toAlternativeID, toElementID );
            toRecordID = (int)AlternativeRecordTable.GetFieldValue( "RecordID" );

            var copyBetweenDifferentAlternatives = ( fromAlternativeID != toAlternativeID );

            CopyRecordImpl( fromRecordID, toRecordID, copyBetweenDifferentAlternatives, copyCollectionData, expectExistingRecordsInToRecordIDCollection );
        }

        /// <summary>
        /// Folds a local child alternative's values into its parent alternative. Alternatives that
        /// still have children are rejected. The parent alternative is made local first, so it owns
        /// a separate record; its pointer is then moved to the child's record, rows that still
        /// inherited the parent's old record are redirected to it, and the parent's old data row is
        /// deleted. Nothing happens when the child's record is not local.
        /// </summary>
        public virtual void MergeRecord( int elementID, int alternativeID )
        {
            if( ChildCount( alternativeID ) > 0 )
            {
                throw new Exception( TextManager.Current[ "ex_CannotMergeAlternativeWithChildren" ] );
            }

            bool isLocal = GetIsLocal( elementID, alternativeID );
            if( isLocal == true )
            {
                int parentAlternativeID = GetParentID( alternativeID );
                int recordIDForAlternative = GetRecordID( elementID, alternativeID );

                MakeRecordLocal( elementID, parentAlternativeID );

                int oldRecordIDForParent = GetRecordID( elementID, parentAlternativeID );
                int newRecordIDForParent = recordIDForAlternative;

                SetRecordID( elementID, parentAlternativeID, newRecordIDForParent );
                ReDirectInheritedAlternativeRecords( oldRecordIDForParent, newRecordIDForParent );

                DeleteDataRecord( oldRecordIDForParent );
            }
        }

        /// <summary>
        /// Reads one attribute for an element in an alternative. The pointer row gives the
        /// RecordID, and the attribute's table is sought with it. If the row is missing, it is
        /// created with RecordID set, the attribute is read from the fresh row before Update saves
        /// it, and DBNull is returned as null. For an attribute under an enumerated member, the
        /// parent enumerated field is read first, which creates the parent's row the same way; its
        /// value is discarded.
        /// </summary>
        public virtual object GetValue( int domainElementID, int alternativeID, int attributeTypeID )
        {
            AlternativeRecordTable.Seek( alternativeID, domainElementID );
            int recordID = (int)AlternativeRecordTable.GetFieldValue( "RecordID" );

            string attributeName = DataConnection.DomainElementFieldTypeDataBroker.GetName( attributeTypeID );
            var table = GetDataTableForFieldType( attributeTypeID );

            table.Seek( recordID );
            object value;

            if( table.NoMatch )
            {
                int enumeratedTypeMemberID = DataConnection.DomainElementFieldTypeDataBroker.GetEnumeratedTypeMemberParentID( attributeTypeID );
                if( enumeratedTypeMemberID != 0 )
                {
                    int parentAttributeTypeID = DataConnection.DomainElementEnumeratedTypeMemberDataBroker.GetFieldTypeID( enumeratedTypeMemberID );
                    GetValue( domainElementID, alternativeID, parentAttributeTypeID );
                }

                table.AddNew();
                table.SetFieldValue( "RecordID", recordID );
                value = table.GetFieldValue( attributeName );
                table.Update();
            }
            else
            {
                value = table.GetFieldValue( attributeName );
            }

            if( value == DBNull.Value )
            {
                return null;
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Follows the same lookup as GetValue, including creating a missing data row, but returns
        /// GetDoubleFieldValue directly and does not create the enumerated parent's row first.
        /// </summary>
        public virtual double GetDoubleValue( int domainElementID, int alternativeID, int attributeTypeID )
        {
            AlternativeRecordTable.Seek( alternativeID, domainElementID );
            int recordID = (int)AlternativeRecordTable.GetFieldValue( "RecordID" );

            string attributeName = DataConnection.DomainElementFieldTypeDataBroker.GetName( attributeTypeID );
            var table = GetDataTableForFieldType( attributeTypeID );

            table.Seek( recordID );
            double doubleValue;

            if( table.NoMatch )
            {
                table.AddNew();
                table.SetFieldValue( "RecordID", recordID );
                doubleValue = table.GetDoubleFieldValue( attributeName );
                table.Update();
            }
            else
            {
                doubleValue = table.GetDoubleFieldValue( attributeName );
            }

            return doubleValue;
        }

        /// <summary>
        /// Resolves the RecordID from the pointer row and passes it with this broker's element type
        /// to the base class collection reader.
        /// </summary>
        public virtual DataTable GetCollectionValue( int domainElementID, int alternativeID, int attributeTypeID )
        {
            AlternativeRecordTable.Seek( alternativeID, domainElementID );
            int recordID = (int)AlternativeRecordTable.GetFieldValue( "RecordID" );

            return GetCollectionValueImpl( recordID, DomainElementTypeID, attributeTypeID );
        }

        /// <summary>
        /// Computes the requested statistics over one attribute for an element type and all its
        /// descendants in one alternative. The array has one slot per entry of statTypes, in the
        /// same order as the columns of the generated SELECT. Rows that member tables need are
        /// created before the query runs. When the ID filter holds more than MAX_IDS_IN_QUERY IDs,
        /// the query runs once per slice and the slices' results are merged.
        /// </summary>
        public double[] GetStatisticValues( int alternativeID, int attributeTypeID, int domainElementTypeID, StatisticType[] statTypes, FilterContextCollection filterContexts )
        {
            if( filterContexts == null )
            {
                filterContexts = new FilterContextCollection();
            }

            // Rows that member tables lack are created first so the joins in the statistics query
            // do not drop those elements.
            CheckForLazyInitializedRows( DataConnection.DomainDataSetDataBroker.GetDomainDataSetID( alternativeID ), alternativeID, domainElementTypeID, attributeTypeID, filterContexts );

            HmIDCollection childTypeIDs = DataConnection.DomainElementTypeDataBroker.ChildIDs( domainElementTypeID, true );
            // The element type is added after its descendants, so a count of 1 means the type has
            // no descendants and the query uses the [@DomainElementTypeID] parameter instead of an
            // IN list.
            childTypeIDs.Add( domainElementTypeID );

            int idsUsed = 0;
            double[] rval = null;

            do
            {
                var filterContext = filterContexts;

                //split the filter contexts IDs into multiple batches
                if( filterContexts.IdsToFilter != null && filterContexts.IdsToFilter.Count > MAX_IDS_IN_QUERY )
                {
                    // Each slice works on a clone holding only its own IDs, so the caller's
                    // FilterContextCollection keeps its full ID list. For example, 6000 IDs run as
                    // 2500, 2500 and 1000, with idsUsed reaching 2500, 5000 and 6000.
                    filterContext = (FilterContextCollection)filterContexts.Clone();
                    filterContext.IdsToFilter = new HmIDCollection( MAX_IDS_IN_QUERY );

                    int numToCopy = Math.Min( filterContexts.IdsToFilter.Count - idsUsed, MAX_IDS_IN_QUERY );
                    int[] idsToCopy = new int[ numToCopy ];

                    filterContexts.IdsToFilter.CopyTo( idsToCopy, 0, idsUsed, idsToCopy.Length );

                    filterContext.IdsToFilter.AddRange( idsToCopy );
                    idsUsed += idsToCopy.Length;
                }
                else
                {
                    // A list within the limit, or no list at all, is sent whole, and idsUsed is
                    // set to its full count so the loop condition ends after this single pass.
                    idsUsed = ( filterContexts.IdsToFilter != null ) ? filterContexts.IdsToFilter.Count : 0;
                }

                using( var queryDef = NewQuery( SelectStatisticValuesQueryText( statTypes, alternativeID, attributeTypeID, filterContext, childTypeIDs ) ) )
                {
                    queryDef.SetParameterValue( "[@AlternativeID]", alternativeID );

                    if( childTypeIDs.Count == 1 )
                    {
                        queryDef.SetParameterValue( "[@DomainElementTypeID]", domainElementTypeID );
                    }

                    queryDef.SetParameterValue( "[@IsPrototype]", false );
                    queryDef.SetParameterValue( "[@DomainDataSetID]", DataConnection.DomainDataSetDataBroker.GetDomainDataSetID( alternativeID ) );

                    using( var queryRecordSet = queryDef.OpenRecordset( RecordsetType.OpenForwardOnly ) )
                    {
                        // rval is still null during the first slice, so this flag is false there
                        // and each column's value is stored directly; from the second slice on it
                        // is true and the values are merged through the switch below.
                        bool firstPass = ( rval != null );

                        if( firstPass == false )
                        {
                            rval = new double[ statTypes.Length ];
                        }

                        int averageTotalIndex = -1; //set these up here to avoid calling .Length within the loop
                        int averageTotalElgibleValuesIndex = -1;
                        int averageIndex = -1;

                        for( short i = 0; i < statTypes.Length; i++ )
                        {
                            // An empty result set gives null, which falls through to NaN below.
                            // Only int and double values are converted; DBNull or any other type
                            // also becomes NaN.
                            object value = ( queryRecordSet.EOF ) ? null : queryRecordSet.GetFieldValue( i );
                            double convertedValue;

                            if( value is int )
                            {
                                convertedValue = Convert.ToDouble( (int)value );
                            }
                            else if( value is double )
                            {
                                convertedValue = (double)value;
                            }
                            else
                            {
                                convertedValue = double.NaN;
                            }

                            if( firstPass == false )
                            {
                                rval[ i ] = convertedValue;
                                continue;
                            }

                            switch( statTypes[ i ] )
                            {
                                case StatisticType.Minimum:
                                    // Math.Min and Math.Max return NaN when either argument is
                                    // NaN, so one empty slice makes the merged minimum or maximum
                                    // NaN.
                                    rval[ i ] = Math.Min( rval[ i ], convertedValue );
                                    break;
                                case StatisticType.Maximum:
                                    rval[ i ] = Math.Max( rval[ i ], convertedValue ); ;
                                    break;
                                case StatisticType.Mean: //compute after we've calculated the sum and number of eligible values
                                    rval[ i ] = double.NaN;
                                    averageIndex = i;
                                    break;
                                // Sum and per-batch counts cannot be merged here and are reported
                                // as NaN after more than one batch.
                                //we need the calculated value before we can compute
                                case StatisticType.Sum:
                                    rval[ i ] = double.NaN;
                                    break;
                                    rval[ i ] += convertedValue;
                                    averageTotalIndex = i;
                                    break;
                                    rval[ i ] += convertedValue;
                                    averageTotalElgibleValuesIndex = i;
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException( statTypes[ i ].ToString() );
                                    break;
                            }
                        }
                        // The mean is only recomputed from merged parts when all three indexes
                        // were recorded during this pass; otherwise the value set in the switch
                        // stays.
                        if( firstPass && averageTotalElgibleValuesIndex != -1 && averageTotalIndex != -1 && averageIndex != -1 )
                        {
                            rval[ averageIndex ] = rval[ averageTotalIndex ] / rval[ averageTotalElgibleValuesIndex ];
                        }
                    }
                }

                //re-iterate if there are and we could not fit all the values in the first time.
            } while( ( filterContexts.IdsToFilter != null ) && ( idsUsed < filterContexts.IdsToFilter.Count ) );

            return rval;
        }

        /// <summary>
        /// Replaces a collection attribute. Its row count is kept in a sibling field named after
        /// the attribute plus "Count", looked up within this broker's alternative type. The old
        /// count is read before the new count is written; writing the count makes the record local.
        /// The old count, or 0 if it is not an int, is passed to the base class writer. If the
        /// write throws, the count is set to 0 and the exception is rethrown.
        /// </summary>
        public void SetCollectionValue( int domainElementID, int alternativeID, int attributeTypeID, DataTable value )
        {
            var domainFieldTypeBroker = DataConnection.DomainElementFieldTypeDataBroker;
            var collectionCountFieldTypeID = domainFieldTypeBroker.GetId( domainFieldTypeBroker.GetName( attributeTypeID ) + "Count", AlternativeTypeID );
            var oldCollectionCount = GetValue( domainElementID, alternativeID, collectionCountFieldTypeID );

            InternalSetValue( domainElementID, alternativeID, collectionCountFieldTypeID, true, value.Rows.Count );

            try
            {
                AlternativeRecordTable.Seek( alternativeID, domainElementID );
                int recordID = (int)AlternativeRecordTable.GetFieldValue( "RecordID" );

                SetCollectionValueImpl( recordID,
                  DomainElementTypeID,
                  attributeTypeID,
                  oldCollectionCount is int ? (int)oldCollectionCount : 0,
                  value );
            }
            catch( Exception ex )
            {
                InternalSetValue( domainElementID, alternativeID, collectionCountFieldTypeID, true, 0 );
                throw ex;
            }
        }

        /// <summary>
        /// With makeLocal true, an inherited record is first given its own copy, so the write does
        /// not change the record the parent alternative uses.
        /// </summary>
        public virtual void SetValue( int domainElementID, int alternativeID, int attributeTypeID, bool makeLocal, object newValue )
        {
            InternalSetValue( domainElementID, alternativeID, attributeTypeID, makeLocal, newValue );
        }

        public virtual void SetValue( int domainElementID, int alternativeID, int attributeTypeID, object newValue )
        {
            SetValue( domainElementID, alternativeID, attributeTypeID, true, newValue );
        }

        /// <summary>
        /// Returns one attribute's values for all non-prototype, non-deleted elements of the type
        /// and its descendants in one alternative. The compiled query is cached per (attribute,
        /// element type) pair, and its parameters are set again on every call. The dictionary's
        /// value type comes from the field's data type.
        /// </summary>
        public virtual IDictionary GetValues( int alternativeID, int attributeTypeID, int domainElementTypeID )
        {
            var key = new Pair( attributeTypeID, domainElementTypeID );
            var queryDef = (DaoQueryDef)SelectValuesQueries[ key ];

            var childTypeIDs = DataConnection.DomainElementTypeDataBroker.ChildIDs( domainElementTypeID, true );
            childTypeIDs.Add( domainElementTypeID );

            if( queryDef == null )
            {
                queryDef = NewQuery( SelectValuesQueryText( attributeTypeID, childTypeIDs ) );
                SelectValuesQueries.Add( key, queryDef );
            }

            queryDef.SetParameterValue( "[@AlternativeID]", alternativeID );
            queryDef.SetParameterValue( "[@IsPrototype]", false );
            queryDef.SetParameterValue( "[@DomainDataSetID]", DataConnection.DomainDataSetDataBroker.GetDomainDataSetID( alternativeID ) );
            
            // Only the single-type query text declares [@DomainElementTypeID]; with several types
            // the IDs are written literally into the IN list, so the parameter is set only in the
            // single-type case.
            if( childTypeIDs.Count == 1 )
            {
                queryDef.SetParameterValue( "[@DomainElementTypeID]", domainElementTypeID );
            }
            
            IDictionary dictionary = null;
            FieldDataType type = DataConnection.DomainElementFieldTypeDataBroker.GetFieldDataType( attributeTypeID );

            using( var queryRecordset = queryDef.OpenRecordset( RecordsetType.OpenForwardOnly ) )
            {
                dictionary = TypeLibrary.NewTypedDictionaryFor( type, DataConnection.DomainElementManagerDataBroker( domainElementTypeID).CachedCount( DataConnection.DomainDataSetDataBroker.GetDomainDataSetID( alternativeID ), domainElementTypeID ) );
                queryRecordset.BulkLoadData( new[] { dictionary } );
            }

            return dictionary;
        }

        /// <summary>
        /// Returns the distinct, sorted values of one field across the type and its descendants. A
        /// snapshot recordset is opened and moved to its last row and back so that RecordCount
        /// covers all rows before the array is sized. DBNull values are skipped, so when a null is
        /// present the array's trailing slots keep their default value.
        /// </summary>
        public virtual Array GetUniqueValues( int domainElementTypeID, int alternativeID, int fieldTypeID )
        {
            HmIDCollection childTypeIDs = DataConnection.DomainElementTypeDataBroker.ChildIDs( domainElementTypeID, true );
            childTypeIDs.Add( domainElementTypeID );

            var queryDef = NewQuery( SelectUniqueValuesQueryText( fieldTypeID, childTypeIDs ) );
            queryDef.SetParameterValue( "[@AlternativeID]", alternativeID );
            queryDef.SetParameterValue( "[@DomainDataSetID]", DataConnection.DomainDataSetDataBroker.GetDomainDataSetID( alternativeID ) );
            queryDef.SetParameterValue( "[@IsPrototype]", false );

            if( childTypeIDs.Count == 1 )
            {
                queryDef.SetParameterValue( "[@DomainElementTypeID]", domainElementTypeID );
            }

            Array arrayValues = null;
            FieldDataType type = DataConnection.DomainElementFieldTypeDataBroker.GetFieldDataType( fieldTypeID );

            using( var queryRecordset = queryDef.OpenRecordset( RecordsetType.OpenSnapshot ) )
            {
                if( !queryRecordset.BOF && !queryRecordset.EOF )
                {
                    queryRecordset.MoveLast();
                    queryRecordset.MoveFirst();
                }

                int count = 0;
                arrayValues = ArrayLibrary.NewFor( type, queryRecordset.RecordCount );

                while( !queryRecordset.EOF )
                {
                    var value = queryRecordset.GetFieldValue( 0 );
                    if( value != DBNull.Value )
                    {
                        arrayValues.SetValue( value, count++ );
                    }

                    queryRecordset.MoveNext();
                }
            }

            return arrayValues;
        }

        public void SetValues( int alternativeID, int fieldTypeID, SetValuesOperation operation, object value, FilterContextCollection filterContextCollection, int domainElementTypeID )
        {
            SetValuesImpl( alternativeID, fieldTypeID, operation, value, filterContextCollection, domainElementTypeID );
        }

        public IAlternativeRecordDataReaderBroker NewAlternativeRecordDataReaderBroker( int alternativeID, int domainElementTypeID, int alternativeTypeID, HmIDCollection fieldTypeIDs )
        {
            return NewAlternativeRecordDataReaderBrokerImpl( alternativeID, domainElementTypeID, alternativeTypeID, fieldTypeIDs );
        }

        /// <summary>
        /// Runs one UPDATE that joins the pointer table to itself by DomainElementID: every
        /// non-local row of the child alternative gets the RecordID of the same element's row in
        /// the parent alternative. Local rows are not changed.
        /// </summary>
        public void RedirectRecords( int alternativeID, int parentAlternativeID )
        {
            using( var queryDef = NewQuery( string.Format( CultureInfo.InvariantCulture, "UPDATE [{0}] AS ChildRecordTable, [{0}] AS ParentRecordTable SET ChildRecordTable.RecordID = ParentRecordTable.RecordID WHERE ParentRecordTable.AlternativeID = {2} AND ParentRecordTable.DomainElementID = ChildRecordTable.DomainElementID AND ChildRecordTable.IsLocal = False AND ChildRecordTable.AlternativeID={1};", PointerRecordTableName, alternativeID, parentAlternativeID ) ) )
            {
                queryDef.Execute();
            }
        }
        #endregion

        #region Protected Methods

        protected abstract string AlternativeRecordTableName { get; }
        protected abstract string PointerRecordTableName { get; }
        protected abstract string DataRecordTableName { get; }

        protected abstract IAlternativeRecordDataReaderBroker NewAlternativeRecordDataReaderBrokerImpl( int alternativeID, int domainElementTypeID, int alternativeTypeID, HmIDCollection fieldTypeIDs );

        /// <summary>
        /// Returns the name of the data table that should be used for the given <paramref name="attributeTypeId"/>.
        /// In cases where the attribute is a regular property of the domain element type, this table will simply by 
        /// named <see cref="DataRecordTableName"/>.  However, in the case that the attribute is the child of an 
        /// enumerated type member, the name will be formatted like this:
        /// 
        /// DomainElementTypeName_EnumeratedTypeMemberName_MemberRecord
        /// 
        /// IE: HmHydrantBase_AssetClassification_MemberRecord.
        /// </summary>
        /// <param name="attributeTypeId">ID of the domain field to find the name of the table for.</param>
        /// <returns>The name of the data table.</returns>
        protected string GetDataTableNameForFieldType( int attributeTypeId )
        {
            // Unlike GetDataTableForFieldType, this name uses this broker's own type name, not the
            // ancestor that defines the field, and an ordinary field always maps to
            // DataRecordTableName.
            var fieldBroker = DataConnection.DomainElementFieldTypeDataBroker;

            int enumeratedTypeMemberId = fieldBroker.GetEnumeratedTypeMemberParentID( attributeTypeId );
            if( enumeratedTypeMemberId == DataConnection.DomainElementEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID )
            {
                return DataRecordTableName;
            }

            var enumeratedTypeMemberDataBroker = DataConnection.DomainElementEnumeratedTypeMemberDataBroker;

            string elementTypeName = DataConnection.DomainElementTypeDataBroker.GetName( DomainElementTypeID );
            string enumeratedMemberName = enumeratedTypeMemberDataBroker.GetName( enumeratedTypeMemberId );

            return GetDomainEnumeratedTypeMemberTableName( elementTypeName, enumeratedMemberName );
        }

        /// <summary>
        /// Returns the recordset that holds an attribute, opening it at most once per attribute ID.
        /// Ordinary fields use the data table of the topmost ancestor that supports the field,
        /// sharing DataRecordTable when the names match. Fields under an enumerated member use that
        /// member's table for the same ancestor. Every opened recordset is closed in Dispose.
        /// </summary>
        protected DaoRecordset GetDataTableForFieldType( int attributeTypeId )
        {

            if( DataRecordSubTypeTables[ attributeTypeId ] == null )
            {
                var fieldBroker = DataConnection.DomainElementFieldTypeDataBroker;
                int recordsetDomainElementTypeId = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingFieldTypeID( DomainElementTypeID, attributeTypeId );
                string recordsetDomainElementName = DataConnection.DomainElementTypeDataBroker.GetName( recordsetDomainElementTypeId );

                int enumeratedMemberParentTypeId = fieldBroker.GetEnumeratedTypeMemberParentID( attributeTypeId );
                if( enumeratedMemberParentTypeId == DataConnection.DomainElementEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID )
                {
                    string alternativeName = DataConnection.AlternativeTypeDataBroker.GetName( AlternativeTypeID );
                    String tableName = DaoGenericAlternativeRecordDataBroker.AlternativeDataTableName( recordsetDomainElementName, alternativeName );


                    if( tableName == DataRecordTableName )
                    {
                        DataRecordSubTypeTables[ attributeTypeId ] = DataRecordTable;
                    }
                    else
                    {
                        DataRecordSubTypeTables[ attributeTypeId ] = OpenTable( tableName );
                    }
                }
                else
                {
                    //for fields who are children of an enumerated type member
                    var enumeratedMemberBroker = DataConnection.DomainElementEnumeratedTypeMemberDataBroker;
                    string enumeratedMemberName = enumeratedMemberBroker.GetName( enumeratedMemberParentTypeId );
                    
                    string tableName = GetDomainEnumeratedTypeMemberTableName( recordsetDomainElementName, enumeratedMemberName );

                    var recordset = OpenTable( tableName );
                    DataRecordSubTypeTables[ attributeTypeId ] = recordset;
                }
            }

            return (DaoRecordset)DataRecordSubTypeTables[ attributeTypeId ];
        }

        /// <summary>
        /// Collection tables link to their owner through the RecordID column.
        /// </summary>
        protected override string CollectionAttributeForeignKeyFieldName { get { return "RecordID"; } }

        /// <summary>
        /// Hook called by InternalSetValue after the new value is put into the edit buffer and
        /// before Update, so an override can set more columns in the same row write.
        /// </summary>
        protected virtual void OnSetValue( DaoRecordset table, string attributeName )
        {

        }

        /// <summary>
        /// Applies one SET operation to a field for many elements. For an alternative that has a
        /// parent, every matching element is first made local so the update does not change records
        /// shared with the parent. Missing member-table rows are then created, and one UPDATE is
        /// run per slice of at most MAX_IDS_IN_QUERY filtered IDs. A null value is sent as DBNull.
        /// </summary>
        protected virtual void SetValuesImpl( int alternativeID, int fieldTypeID, SetValuesOperation operation, object value, FilterContextCollection filterContextCollection, int domainElementTypeID )
        {
            var childTypeIDs = DataConnection.DomainElementTypeDataBroker.ChildIDs( domainElementTypeID, true );
            childTypeIDs.Add( domainElementTypeID );

            var alternativeBroker = DataConnection.AlternativeManagerDataBroker( AlternativeTypeID );
            int parentID = alternativeBroker.GetParentID( alternativeID );

            if( parentID != 0 )
            {
                CheckForIsLocal( DataConnection.DomainDataSetDataBroker.GetDomainDataSetID( alternativeID ), alternativeID, domainElementTypeID, filterContextCollection ?? new FilterContextCollection() );
            }

            CheckForLazyInitializedRows( DataConnection.ActiveDataSetTypeID, alternativeID, domainElementTypeID, fieldTypeID, filterContextCollection );

            if( filterContextCollection == null )
            {
                filterContextCollection = new FilterContextCollection();
            }

            if( filterContextCollection.IdsToFilter == null )
            {
                filterContextCollection.IdsToFilter = new HmIDCollection();
            }

            // There is always at least one pass, so an empty ID list still runs one unrestricted
            // update. An exact multiple, such as 5000 IDs, runs only the passes that hold IDs.
            int iterations = Math.Max( 1, ( filterContextCollection.IdsToFilter.Count + MAX_IDS_IN_QUERY - 1 ) / MAX_IDS_IN_QUERY );

            for( int i = 0; i < iterations; i++ )
            {
                // The IDs for pass i are those from index i×2500 up to the smaller of (i+1)×2500
                // and the count. For 6000 IDs, pass 0 takes 0–2499, pass 1 takes 2500–4999 and
                // pass 2 takes 5000–5999. With no IDs the list stays empty and AddWhereClause adds
                // no ID filter.
                var idsToUse = new HmIDCollection( Math.Min( MAX_IDS_IN_QUERY, filterContextCollection.IdsToFilter.Count ) );

                int rangeForLoop = filterContextCollection.IdsToFilter.Count > ( i + 1 ) * MAX_IDS_IN_QUERY
                                       ? ( i + 1 ) * MAX_IDS_IN_QUERY
                                       : filterContextCollection.IdsToFilter.Count;
                
                for( int j = i * MAX_IDS_IN_QUERY; j < rangeForLoop; j++ )
                {
                    idsToUse.Add( filterContextCollection.IdsToFilter[ j ] );
                }

                using( var queryDef = Database.CreateQueryDef( UpdateValuesQueryText( fieldTypeID, alternativeID, operation, filterContextCollection, idsToUse, childTypeIDs ) ) )
                {
                    queryDef.SetParameterValue( "[@DomainDataSetID]", DataConnection.DomainDataSetDataBroker.GetDomainDataSetID( alternativeID ) );
                    queryDef.SetParameterValue( "[@AlternativeID]", alternativeID );
                    queryDef.SetParameterValue( "[@FieldValue]", ( value == null ) ? DBNull.Value : value );
                    queryDef.SetParameterValue( "[@ElementType]", ModelingElementType.DomainElement );
                    queryDef.SetParameterValue( "[@IsPrototype]", false );

                    if( childTypeIDs.Count == 1 )
                    {
                        queryDef.SetParameterValue( "[@DomainElementTypeID]", domainElementTypeID );
                    }

                    queryDef.Execute();
                }
            }
        }

        /// <summary>
        /// Lets the base class release its resources first, then closes the lazily opened tables,
        /// disposes the cached query definitions and recordsets, and empties the caches. The nulled
        /// fields make the lazy properties reopen their tables if used again.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            base.Dispose( disposing );

            if( this.alternativeRecordTable != null )
            {
                this.alternativeRecordTable.Close();
                this.alternativeRecordTable = null;
            }

            if( this.dataRecordTable != null )
            {
                this.dataRecordTable.Close();
                this.dataRecordTable = null;
            }

            if( this.selectValuesQueries != null )
            {
                var valuesEnumerator = this.selectValuesQueries.GetEnumerator();

                while( valuesEnumerator.MoveNext() )
                {
                    ( (DaoQueryDef)valuesEnumerator.Value ).Dispose();
                }

                this.selectValuesQueries.Clear();
            }

            if( this.copyCollectionQueryRecordsetCache != null )
            {
                DisposeDictionary( this.copyCollectionQueryRecordsetCache );
                this.copyCollectionQueryRecordsetCache = null;
            }

            if( DataRecordSubTypeTables.Count > 0 )
            {
                var subTypeEnumerator = DataRecordSubTypeTables.GetEnumerator();

                while( subTypeEnumerator.MoveNext() )
                {
                    ( (DaoRecordset)subTypeEnumerator.Value ).Close();
                }

                DataRecordSubTypeTables.Clear();
            }
        }

        /// <summary>
        /// Adds a row to this type's data table and returns its RecordID. With baseRecordID 0, the
        /// ID the new row already holds in its first column is used. Otherwise the given ID is
        /// written there, so this table shares the ancestor's key. If Update fails with Jet error
        /// 3022 while no ID was given, the ID is recomputed as MAX(RecordID)+1 (for example 41
        /// becomes 42) and Update is tried once more. Every other failure is rethrown.
        /// </summary>
        protected virtual int InsertDataRecord( int baseRecordID )
        {
            DataRecordTable.AddNew();

            int newID = baseRecordID;
            if( baseRecordID == 0 )
            {
                newID = (int)DataRecordTable.GetFieldValue( 0 );
            }
            else
            {
                DataRecordTable.SetFieldValue( 0, baseRecordID );
            }

            try
            {
                DataRecordTable.Update();
            }
            catch( DAOException ex )
            {
                if( baseRecordID == 0 && ex.JetErrorCode == 3022 )
                {
                    using( var queryDef = Database.CreateQueryDef( string.Format( CultureInfo.InvariantCulture, "SELECT MAX(RecordID) FROM {0};", DataRecordTable.Name ) ) )
                    {
                        using( var recordset = queryDef.OpenRecordset( RecordsetType.OpenForwardOnly ) )
                        {
                            var currentMax = recordset.GetInt32FieldValue( 0 );
                            newID = ( currentMax + 1 );
                        }
                    }

                    DataRecordTable.SetFieldValue( 0, newID );
                    DataRecordTable.Update();
                }
                else
                {
                    throw ex;
                }
            }

            return newID;
        }

        /// <summary>
        /// The row with this ID must exist in this type's data table, because Delete acts on the
        /// row the Seek landed on.
        /// </summary>
        protected void DeleteDataRecord( int recordID )
        {
            DataRecordTable.Seek( recordID );
            DataRecordTable.Delete();
        }

        /// <summary>
        /// Alternative hierarchy queries go to the alternative manager for this broker's
        /// alternative type; a parent ID of 0 marks a base alternative.
        /// </summary>
        protected virtual int GetParentID( int alternativeID )
        {
            var alternativeGroup = AlternativeManagerDataBroker;
            return alternativeGroup.GetParentID( alternativeID );
        }

        protected virtual HmIDCollection ChildIDs( int alternativeID )
        {
            var alternativeGroup = AlternativeManagerDataBroker;
            return alternativeGroup.ChildIDs( alternativeID );
        }

        protected virtual int ChildCount( int alternativeID )
        {
            var alternativeGroup = AlternativeManagerDataBroker;
            return alternativeGroup.ChildCount( alternativeID );
        }

        /// <summary>
        /// Repoints an inherited pointer row and, depth first, those of its child alternatives. A
        /// local row stops the recursion, so children below it keep their own records.
        /// </summary>
        protected virtual void UpdateRecordID( int elementID, int alternativeID, int recordID )
        {
            bool isLocal = GetIsLocal( elementID, alternativeID );
            if( isLocal == false )
            {
                HmIDCollection childIDs = ChildIDs( alternativeID );
                for( int i = 0; i < childIDs.Count; i++ )
                {
                    UpdateRecordID( elementID, childIDs[ i ], recordID );
                }

                SetRecordID( elementID, alternativeID, recordID );
            }
        }

        /// <summary>
        /// Copies this type's data row, skipping the RecordID column, together with all field types
        /// defined for this alternative type and element type.
        /// </summary>
        protected virtual void CopyRecordImpl( int fromRecordID, int toRecordID, bool betweenDifferentAlternatives, bool copyCollectionData, bool expectExistingRecordsInToRecordIDCollection )
        {
            HmIDCollection fieldTypeIDs = DataConnection.DomainElementFieldTypeDataBroker.FieldTypeIDs( AlternativeTypeID, DomainElementTypeID );
            CopyRecordImpl( DataRecordTable,
                              1,
                              fromRecordID,
                              toRecordID,
                              fieldTypeIDs,
                              betweenDifferentAlternatives,
                              copyCollectionData,
                              expectExistingRecordsInToRecordIDCollection );
        }

        /// <summary>
        /// The pointer row must exist; no NoMatch check is made before the field is read.
        /// </summary>
        public virtual int GetRecordID( int domainElementID, int alternativeID )
        {
            AlternativeRecordTable.Seek( alternativeID, domainElementID );
            int recordID = (int)AlternativeRecordTable.GetFieldValue( "RecordID" );

            return recordID;
        }

        protected virtual void SetRecordID( int domainElementID, int alternativeID, int recordID )
        {
            AlternativeRecordTable.Seek( alternativeID, domainElementID );
            AlternativeRecordTable.Edit();
            AlternativeRecordTable.SetFieldValue( "RecordID", recordID );
            AlternativeRecordTable.Update();
        }

        /// <summary>
        /// Each of these accessors does its own Seek because other calls move the shared cursor
        /// between reads.
        /// </summary>
        protected virtual bool GetIsLocal( int domainElementID, int alternativeID )
        {
            AlternativeRecordTable.Seek( alternativeID, domainElementID );
            bool isLocal = (bool)AlternativeRecordTable.GetFieldValue( "IsLocal" );

            return isLocal;
        }

        protected virtual void SetIsLocal( int domainElementID, int alternativeID, bool isLocal )
        {
            AlternativeRecordTable.Seek( alternativeID, domainElementID );
            AlternativeRecordTable.Edit();
            AlternativeRecordTable.SetFieldValue( "IsLocal", isLocal );
            AlternativeRecordTable.Update();
        }

        /// <summary>
        /// Sets the given RecordID on every inheriting child alternative and recurses into its
        /// children. A local child and everything below it are left alone.
        /// </summary>
        protected virtual void UpdateInheritedChildrenRecords( int elementID, int alternativeID, int recordID )
        {
            HmIDCollection childAlternativeIDs = DataConnection.AlternativeManagerDataBroker( AlternativeTypeID ).ChildIDs( alternativeID );
            for( int i = 0; i < childAlternativeIDs.Count; i++ )
            {
                bool isLocal = GetIsLocal( elementID, childAlternativeIDs[ i ] );
                if( isLocal == false )
                {
                    SetRecordID( elementID, childAlternativeIDs[ i ], recordID );
                    UpdateInheritedChildrenRecords( elementID, childAlternativeIDs[ i ], recordID );
                }
            }
        }

        /// <summary>
        /// Builds "PARAMETERS …; SELECT &lt;Ptr&gt;.DomainElementID, &lt;Data&gt;.&lt;Field&gt; AS
        /// AttributeValue FROM &lt;joins&gt; WHERE …;". SelectUniqueValuesQueryText depends on the
        /// first comma after SELECT and on " AS " to find the value column.
        /// </summary>
        protected string SelectValuesQueryText( int attributeTypeID, HmIDCollection childDomainElementTypes )
        {
            var fieldTypeName = DataConnection.DomainElementFieldTypeDataBroker.GetName( attributeTypeID );

            string recordTableName = PointerRecordTableName;
            string dataTableName = GetDataTableNameForFieldType( attributeTypeID );

            var rval = string.Format( CultureInfo.InvariantCulture, "PARAMETERS {0}; SELECT {1} FROM {2} WHERE {3};",
                SelectValuesQueryTextParametersClauseBasic( childDomainElementTypes ),
                SelectValuesQueryTextSelectClauseBasic( fieldTypeName, recordTableName, dataTableName ),
                SelectValuesQueryTextFromClauseBasic( recordTableName, dataTableName ),
                SelectValuesQueryTextWhereClauseBasic( recordTableName, childDomainElementTypes ) );

            return rval;
        }

        /// <summary>
        /// Reshapes the value query into a DISTINCT query. The text before SELECT is kept, the
        /// column after the first comma becomes the select list, and the expression before " AS "
        /// becomes the ORDER BY. For example "P; SELECT T.DomainElementID, D.X AS AttributeValue
        /// FROM F WHERE W;" becomes "P; SELECT DISTINCT  D.X AS AttributeValue FROM F WHERE W ORDER
        /// BY  D.X", with semicolons after the PARAMETERS part removed too.
        /// </summary>
        protected string SelectUniqueValuesQueryText( int fieldTypeID, HmIDCollection childDomainElementTypes )
        {
            string rval;

            //try to use the cached query
            var queryDef = (DaoQueryDef)SelectValuesQueries[ fieldTypeID ];

            if( queryDef == null )
            {
                rval = SelectValuesQueryText( fieldTypeID, childDomainElementTypes );
            }
            else
            {
                rval = queryDef.QueryText;
            }

            int queryStartIndex = rval.IndexOf( "SELECT" );
            int queryNextIndex = rval.IndexOf( ",", queryStartIndex );
            int endValueIndex = rval.IndexOf( " AS ", queryNextIndex );

            return string.Format( "{0}SELECT DISTINCT {1} ORDER BY {2}",
                rval.Substring( 0, queryStartIndex ),
                rval.Substring( queryNextIndex + 1 ).Replace( ";", "" ),
                rval.Substring( queryNextIndex + 1, endValueIndex - queryNextIndex - 1 ) );
        }

        /// <summary>
        /// The FROM part comes from AddUpdateClause, the same join builder the bulk UPDATE uses,
        /// and the WHERE part from AddWhereClause. This lets statistics and bulk updates select the
        /// same rows for the same filters. A null filter collection gets an empty ID list.
        /// </summary>
        protected string SelectStatisticValuesQueryText( StatisticType[] statTypes, int alternativeID, int attributeTypeID, FilterContextCollection filterContexts, HmIDCollection childDomainElementTypeIDs )
        {
            var fieldTypeName = DataConnection.DomainElementFieldTypeDataBroker.GetName( attributeTypeID );

            string recordTableName = PointerRecordTableName;
            string dataTableName = GetDataTableNameForFieldType( attributeTypeID );

            StringBuilder sbUpdate = new StringBuilder();
            AddUpdateClause( alternativeID, attributeTypeID, filterContexts, sbUpdate );

            StringBuilder sbWhere = new StringBuilder();
            AddWhereClause( sbWhere, filterContexts, ( filterContexts == null ) ? new HmIDCollection() : filterContexts.IdsToFilter, childDomainElementTypeIDs );

            var rval = string.Format( CultureInfo.InvariantCulture, "PARAMETERS {0}; SELECT {1} FROM {2} WHERE {3};",
                SelectValuesQueryTextParametersClauseBasic( childDomainElementTypeIDs ),
                SelectStatisticValuesQueryTextSelectClauseBasic( statTypes, fieldTypeName ),
                sbUpdate,
                sbWhere );

            return rval;
        }

        protected string SelectValuesQueryTextParametersClauseBasic( HmIDCollection childDomainElementTypes )
        {
            return ( childDomainElementTypes.Count > 1 )
                       ? "[@DomainDataSetID] Long, [@AlternativeID] Long, [@IsPrototype] Bit"
                       : "[@DomainDataSetID] Long, [@AlternativeID] Long, [@IsPrototype] Bit, [@DomainElementTypeID] Long";
        }

        /// <summary>
        /// One statistic expression per requested type, in array order, so column i of the result
        /// belongs to statTypes[i]. An empty array gives an empty select list.
        /// </summary>
        protected string SelectStatisticValuesQueryTextSelectClauseBasic( StatisticType[] statTypes, string attributeName )
        {
            var sb = new StringBuilder();

            for( int i = 0; i < statTypes.Length; i++ )
            {
                sb.Append( DaoDataLibrary.StatisticClause( statTypes[ i ], attributeName ) );
                sb.Append( ", " );
            }

            if( statTypes.Length > 0 )
            {
                //remove last comma
                sb.Remove( sb.Length - 2, 2 );
            }

            return sb.ToString();
        }

        protected string SelectValuesQueryTextSelectClauseBasic( string attributeName, string recordTableName, string dataTableName )
        {
            var sb = new StringBuilder();

            sb.Append( "@PointerRecordTableName.DomainElementID, @DataRecordTableName.@AttributeName AS AttributeValue" );

            sb.Replace( "@PointerRecordTableName", recordTableName );
            sb.Replace( "@DataRecordTableName", dataTableName );
            sb.Replace( "@AttributeName", attributeName );
            return sb.ToString();
        }

        protected string SelectValuesQueryTextFromClauseBasic( string recordTableName, string dataTableName )
        {
            var sb = new StringBuilder();

            sb.Append( "((HMIModelingElement INNER JOIN HMIDomainElement ON HMIModelingElement.ElementID = HMIDomainElement.DomainElementID) " );
            sb.Append( "INNER JOIN @PointerRecordTableName ON (HMIDomainElement.DomainElementID = @PointerRecordTableName.DomainElementID)) " );
            sb.Append( "INNER JOIN @DataRecordTableName ON @DataRecordTableName.RecordID = @PointerRecordTableName.RecordID" );

            sb.Replace( "@PointerRecordTableName", recordTableName );
            sb.Replace( "@DataRecordTableName", dataTableName );

            return sb.ToString();
        }

        /// <summary>
        /// With several types the IDs are written as a literal list, for example "... AND
        /// HMIDomainElement.DomainElementTypeID IN (3,7) AND HMIDomainElement.IsPrototype = False
        /// ..."; with one type the parameter is used instead.
        /// </summary>
        protected string SelectValuesQueryTextWhereClauseBasic( string recordTableName, HmIDCollection childDomainElementTypes )
        {
            var sb = new StringBuilder();

            sb.Append( "@PointerRecordTableName.AlternativeID=[@AlternativeID] AND " );

            if( childDomainElementTypes.Count > 1 )
            {
                sb.Append( "HMIDomainElement.DomainElementTypeID IN (" );
                for( int i = 0; i < childDomainElementTypes.Count; i++ )
                {
                    sb.Append( childDomainElementTypes[ i ].ToString() );
                    sb.Append( "," );
                }

                sb.Remove( sb.Length - 1, 1 );
                sb.Append( ") " );
            }
            else
            {
                sb.Append( "HMIDomainElement.DomainElementTypeID = [@DomainElementTypeID] " );
            }

            sb.Append( "AND HMIDomainElement.IsPrototype = False AND HMIModelingElement.IsDeleted = False" );
            sb.Replace( "@PointerRecordTableName", recordTableName );

            return sb.ToString();
        }

        protected string UpdateValuesQueryText( int fieldTypeID, int alternativeID, SetValuesOperation operation, FilterContextCollection filterContextCollection, HmIDCollection ids, HmIDCollection childDomainElementTypes )
        {
            IDomainElementFieldTypeDataBroker broker = DataConnection.DomainElementFieldTypeDataBroker;
            string fieldTypeName = broker.GetName( fieldTypeID );
            FieldDataType type = broker.GetFieldDataType( fieldTypeID );

            StringBuilder sb = new StringBuilder();

            AddSetValuesParametersClause( sb, childDomainElementTypes, type );

            sb.Append( "UPDATE " );

            IDictionary alternativeComputedDependencies = AddUpdateClause( alternativeID, fieldTypeID, filterContextCollection, sb );

            string dependentTable = DataConnection.DomainElementFieldTypeDataBroker.GetTableName( fieldTypeID, DomainElementTypeID );

            sb.Append( "SET " );
            sb.Append( DaoDataLibrary.SetClause( dependentTable, fieldTypeName, operation, "[@FieldValue]" ) );

            sb.Append( "WHERE " );

            AddWhereClause( sb, filterContextCollection, ids, childDomainElementTypes );

            return sb.ToString();
        }

        /// <summary>
        /// The collection table is named from the element type, the field's own alternative type
        /// (not this broker's) and the field name.
        /// </summary>
        protected override string GetCollectionTableName( int elementTypeID, int attributeTypeID )
        {
            var fieldTypeBroker = DataConnection.DomainElementFieldTypeDataBroker;

            int alternativeTypeID = fieldTypeBroker.GetAlternativeTypeID( attributeTypeID );

            var alternativeTypeBroker = DataConnection.AlternativeTypeDataBroker;
            string alternativeTypeName = alternativeTypeBroker.GetName( alternativeTypeID );

            string attributeName = DataConnection.DomainElementFieldTypeDataBroker.GetName( attributeTypeID );

            var elementBroker = DataConnection.DomainElementTypeDataBroker;
            string elementName = elementBroker.GetName( elementTypeID );

            string recordsetName = DaoDomainElementFieldTypeDataBroker.GetCollectionAttributeTableName( elementName, alternativeTypeName, attributeName );
            return recordsetName;
        }

        protected override string GetEnumeratedMemberTableName( int elementTypeID, int enumeratedTypeMemberID )
        {
            var elementTypeBroker = DataConnection.DomainElementTypeDataBroker;
            string elementName = elementTypeBroker.GetName( elementTypeID );

            var memberBroker = DataConnection.DomainElementEnumeratedTypeMemberDataBroker;
            string memberName = memberBroker.GetName( enumeratedTypeMemberID );

            var tableName = GetDomainEnumeratedTypeMemberTableName( elementName, memberName );

            return tableName;
        }

        /// <summary>
        /// Builds an empty table for a collection field from the schema metadata cache, keyed by
        /// RecordID. Name lookups are passed in as delegates so nested collection and member tables
        /// are named by this broker's providers.
        /// </summary>
        protected override DataTable NewDataTable( int elementTypeId, int parentFieldTypeId )
        {
            var fieldType = DataConnection.CurrentSchemaVersion.MetaDataCache.FieldType.FindByFieldTypeID( parentFieldTypeId );
            return DataLibrary.NewCollectionFieldDataTable( fieldType, elementTypeId, "RecordID", new FieldTypeNameHandler( DataConnection.DomainElementFieldTypeDataBroker.GetName ), new FieldTypeDataTableNameHandler( CollectionDataTableNameProvider ), new EnumeratedMemberDataTableNameHandler( EnumeratedMemberDataTableNameProvider ) );

        }

        public static string GetDomainEnumeratedTypeMemberTableName( string domainElementTypeName, string enumeratedTypeMemberName )
        {
            return string.Format( CultureInfo.InvariantCulture, "{0}_{1}_MemberRecord", domainElementTypeName, enumeratedTypeMemberName );
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Writes one attribute value. The record is made local first if asked, then the pointer
        /// row gives the RecordID. The attribute's table row is edited, or added with RecordID set
        /// if absent. Null is stored as DBNull, and OnSetValue runs before Update saves the row.
        /// </summary>
        private void InternalSetValue( int domainElementID, int alternativeID, int attributeTypeID, bool makeLocal, object newValue )
        {
            if( makeLocal && !IsRecordLocal( domainElementID, alternativeID ) )
            {
                MakeRecordLocal( domainElementID, alternativeID );
            }

            AlternativeRecordTable.Seek( alternativeID, domainElementID );
            int recordID = (int)AlternativeRecordTable.GetFieldValue( "RecordID" );

            var table = GetDataTableForFieldType( attributeTypeID );
            string fieldTypeName = DataConnection.DomainElementFieldTypeDataBroker.GetName( attributeTypeID );

            table.Seek( recordID );
            if( table.NoMatch )
            {
                table.AddNew();
                table.SetFieldValue( "RecordID", recordID );
            }
            else
            {
                table.Edit();
            }

            table.SetFieldValue( fieldTypeName, newValue == null ? DBNull.Value : newValue );

            OnSetValue( table, fieldTypeName );

            table.Update();
        }

        /// <summary>
        /// Appends the join "HMIDomainElement INNER JOIN (&lt;data tables&gt;) ON …" to sb.
        /// AddFromClauseDataTableText fills the alias map while writing the inner joins, the last
        /// 11 characters are removed, and HMIDomainElement is joined to whichever alias the
        /// Hashtable enumerator yields first. The alias map is returned.
        /// </summary>
        private IDictionary AddUpdateClause( int alternativeID, int fieldTypeID, FilterContextCollection filterContextCollection, StringBuilder sb )
        {
            var tableNameAliases = new Hashtable();

            int dataBaseID = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID( DomainElementTypeID, AlternativeTypeID );
            string dataBaseName = DataConnection.DomainElementTypeDataBroker.GetName( dataBaseID );

            string alternativeName = DataConnection.AlternativeTypeDataBroker.GetName( AlternativeTypeID );

            sb.Append( "HMIDomainElement INNER JOIN (" );

            var alternativeComputedDependencies = new Hashtable();
            int insertionpoint = sb.Length;

            string dependentTable = DataConnection.DomainElementFieldTypeDataBroker.GetTableName( fieldTypeID, DomainElementTypeID );

            DaoDomainElementManagerDataBrokerBase.AddFromClauseDataTableText( alternativeComputedDependencies, tableNameAliases, alternativeID, alternativeName, dependentTable, dataBaseName, dataBaseName, sb, insertionpoint );

            alternativeComputedDependencies[ dependentTable ] = true;

            sb.Remove( sb.Length - 11, 11 ); //remove the trailing join and join only on the DomainElementID common between all tables

            var enumerator = tableNameAliases.GetEnumerator();
            enumerator.MoveNext();

            string tableName = (string)enumerator.Key;

            sb.Append( string.Format( CultureInfo.InvariantCulture, ") ON HMIDomainElement.DomainElementID = [{0}].DomainElementID ", tableName ) );

            return tableNameAliases;
        }

        private void AddSetValuesParametersClause( StringBuilder sb, HmIDCollection childDomainElementTypeIDs, FieldDataType type )
        {
            if( childDomainElementTypeIDs.Count == 1 )
            {
                sb.Append( string.Format( CultureInfo.InvariantCulture, "PARAMETERS [@DomainDataSetID] Long, [@ElementType] Long, [@IsPrototype] Bit, [@DomainElementTypeID] Long, [@AlternativeID] Long, [@FieldValue] {0};", DaoDataLibrary.ParameterTypeFromFieldDataType( type ) ) );
            }
            else
            {
                sb.Append( string.Format( CultureInfo.InvariantCulture, "PARAMETERS [@DomainDataSetID] Long, [@ElementType] Long, [@IsPrototype] Bit, [@AlternativeID] Long, [@FieldValue] {0};", DaoDataLibrary.ParameterTypeFromFieldDataType( type ) ) );
            }
        }

        /// <summary>
        /// Appends the row filter: not deleted, prototype flag from the parameter, and the
        /// alternative. Then comes either the single element type parameter or a literal type list.
        /// Filter contexts add a subquery of filtered element IDs from the element manager, and a
        /// non-empty ids list adds a literal IN list, for example "AND
        /// HMIDomainElement.DomainElementID IN (12,15)".
        /// </summary>
        private void AddWhereClause( StringBuilder sb, FilterContextCollection filterContextCollection, HmIDCollection ids, HmIDCollection childDomainElementTypes )
        {
            sb.Append( "IsDeleted = False AND IsPrototype=[@IsPrototype] AND [" );
            sb.Append( PointerRecordTableName );
            sb.Append( "].[AlternativeID] = [@AlternativeID] " );

            if( childDomainElementTypes.Count == 1 )
            {
                sb.Append( "AND HMIDomainElement.DomainElementTypeID = [@DomainElementTypeID] " );
            }
            else
            {
                sb.Append( "AND HMIDomainElement.DomainElementTypeID IN (" );
                for( int i = 0; i < childDomainElementTypes.Count; i++ )
                {
                    sb.Append( childDomainElementTypes[ i ] );
                    sb.Append( ", " );
                }

                sb.Remove( sb.Length - 2, 2 );
                sb.Append( ") " );
            }

            if( filterContextCollection != null && filterContextCollection.Count > 0 )
            {
                sb.Append( "AND HMIDomainElement.DomainElementID IN (" );

                SortContextCollection sortContexts = new SortContextCollection();
                sortContexts.UseSmartLabels = filterContextCollection.UseSmartLabels;

                var elementBroker = (DaoModelingElementManagerDataBrokerBase)(DaoDomainElementManagerDataBrokerBase)DataConnection.DomainElementManagerDataBroker( DomainElementTypeID);
                sb.Append( elementBroker.SelectFilteredElementIDsQueryText( sortContexts, filterContextCollection, false ) );

                sb.Append( ")" );
            }

            if( ids != null && ids.Count > 0 )
            {
                sb.Append( "AND HMIDomainElement.DomainElementID IN (" );

                for( int i = 0; i < ids.Count; i++ )
                {
                    sb.Append( string.Format( CultureInfo.InvariantCulture, "{0},", ids[ i ] ) );
                }

                sb.Remove( sb.Length - 1, 1 );
                sb.Append( ")" );
            }
        }

        /// <summary>
        /// Makes local, one element at a time, every element that matches the filters in the data
        /// set, so a following bulk UPDATE only changes records this alternative owns. Each
        /// MakeRecordLocal runs in its own transaction, so cost grows with the number of matching
        /// inherited elements.
        /// </summary>
        private void CheckForIsLocal( int domainDataSetID, int alternativeID, int domainElementTypeID, FilterContextCollection filterContexts )
        {
            //need to not modify the original data
            var clonedFilterContext = (FilterContextCollection)filterContexts.Clone();
            clonedFilterContext.AdditionalFilterSQL = filterContexts.AdditionalFilterSQL;
            clonedFilterContext.AdditionalFilterStringToFieldsMap = filterContexts.AdditionalFilterStringToFieldsMap;
            clonedFilterContext.IdsToFilter = filterContexts.IdsToFilter;
            clonedFilterContext.UseSmartLabels = filterContexts.UseSmartLabels;

            var sortContextCollection = new SortContextCollection();
            sortContextCollection.UseSmartLabels = clonedFilterContext.UseSmartLabels;

            var elementIDs = DataConnection.DomainElementManagerDataBroker( domainElementTypeID).ElementIDs( domainDataSetID, sortContextCollection, clonedFilterContext );
            for( int i = 0; i < elementIDs.Count; i++ )
            {
                int domainElementID = elementIDs[ i ];

                if( !IsRecordLocal( domainElementID, alternativeID ) )
                {
                    MakeRecordLocal( domainElementID, alternativeID );
                }
            }
        }

        /// <summary>
        /// This function works around the problem that we need for all columns that are part of the filter context
        /// clause to exist in case a field value hasn't been set yet.
        /// </summary>
        /// <param name="domainDataSetID"></param>
        /// <param name="alternativeID"></param>
        /// <param name="fieldDomainElementTypeID"></param>
        /// <param name="fieldTypeID"></param>
        /// <param name="filterContextCollection"></param>
        private void CheckForLazyInitializedRows( int domainDataSetID, int alternativeID, int fieldDomainElementTypeID, int fieldTypeID, FilterContextCollection filterContextCollection )
        {
            // Used as a set of field IDs; the values are unused.
            var fieldsToCheck = new Hashtable();
            bool settingEnumeratedMemberField = DataConnection.DomainElementFieldTypeDataBroker.GetEnumeratedTypeMemberParentID( fieldTypeID ) != DataConnection.DomainElementEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID;

            //if we're setting an enumerated member field check to see if its parent field type exists first
            if( settingEnumeratedMemberField )
            {
                // When the enumerated parent has a non-zero ID, its owning field is checked too,
                // so its member row exists before rows for the member's own fields are added.
                var enumMemberParentTypeID = DataConnection.DomainElementFieldTypeDataBroker.GetEnumeratedTypeMemberParentID( fieldTypeID );
                if( enumMemberParentTypeID != 0 )
                {
                    var fieldParentTypeID = DataConnection.DomainElementEnumeratedTypeMemberDataBroker.GetFieldTypeID( enumMemberParentTypeID );
                    fieldsToCheck[ fieldParentTypeID ] = true;
                }
                fieldsToCheck[ fieldTypeID ] = true;
            }

            if( filterContextCollection != null )
            {
                for( int i = 0; i < filterContextCollection.Count; i++ )
                {
                    var domainField = (IDomainField)filterContextCollection[ i ].Field;
                    if( domainField.FieldType.IsEnumeratedMemberField )
                    {
                        fieldsToCheck[ domainField.Id ] = true;
                    }
                }
            }

            if( fieldsToCheck.Count > 0 )
            {
                var ids = new int[ fieldsToCheck.Count ];
                var enumerator = fieldsToCheck.GetEnumerator();
                int i = 0;

                while( enumerator.MoveNext() )
                {
                    ids[ i++ ] = (int)enumerator.Key;
                }

                // Sorting fixes the order of the row-creating passes, because Hashtable key order
                // is arbitrary.
                Array.Sort<int>( ids );

                var fieldIDs = new HmIDCollection( ids );
                CheckForLazyInitializedRowsImpl( domainDataSetID, alternativeID, fieldDomainElementTypeID, fieldIDs );
            }
        }

        /// <summary>
        /// For each field, the pointer and data table names are worked out for the base types that
        /// define the field and the alternative. Only a field stored outside the alternative's main
        /// data table, such as a member table field, is processed. A query lists elements that lack
        /// a row there, and GetValue on the matching broker creates each missing row as a side
        /// effect.
        /// </summary>
        private void CheckForLazyInitializedRowsImpl( int domainDataSetID, int alternativeID, int fieldDomainElementTypeID, HmIDCollection fieldIDs )
        {
            string elementTypeName = DataConnection.DomainElementTypeDataBroker.GetName( fieldDomainElementTypeID );

            for( int i = 0; i < fieldIDs.Count; i++ )
            {
                int fieldAlternativeTypeID = DataConnection.DomainElementFieldTypeDataBroker.GetAlternativeTypeID( fieldIDs[ i ] );
                string alternativeTypeName = DataConnection.AlternativeTypeDataBroker.GetName( fieldAlternativeTypeID );
                int alternativeFieldTypeID = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID( fieldDomainElementTypeID, fieldAlternativeTypeID );
                int fieldBaseTypeID = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingFieldTypeID( fieldDomainElementTypeID, fieldIDs[ i ] );
                string alternativeTypeBrokerName = DataConnection.DomainElementTypeDataBroker.GetName( alternativeFieldTypeID );
                string alternativeRecordTableName = DaoGenericAlternativeRecordDataBroker.GetAlternativeRecordTableName( alternativeTypeBrokerName, alternativeTypeName );
                string alternativeDataTableName = DaoGenericAlternativeRecordDataBroker.AlternativeDataTableName( DataConnection.DomainElementTypeDataBroker.GetName( fieldBaseTypeID ), alternativeTypeName );
                var alternativeRecordDataBroker = DataConnection.AlternativeRecordDataBroker( fieldAlternativeTypeID, fieldDomainElementTypeID );

                string dataTableName = DataConnection.DomainElementFieldTypeDataBroker.GetTableName( fieldIDs[ i ], fieldDomainElementTypeID );

                if( dataTableName != alternativeDataTableName )
                {
                    using( var queryDef = NewQuery( DaoDomainElementManagerDataBrokerBase.LazyInitializedRowsQueryText( domainDataSetID, alternativeID, alternativeRecordTableName, alternativeDataTableName, dataTableName ) ) )
                    {
                        using( var queryRecordset = queryDef.OpenRecordset( RecordsetType.OpenForwardOnly ) )
                        {
                            while( !queryRecordset.EOF )
                            {
                                alternativeRecordDataBroker.GetValue( queryRecordset.GetInt32FieldValue( 0 ), alternativeID, fieldIDs[ i ] );
                                queryRecordset.MoveNext();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies every column from numColumnsToSkip onward from one row to another in the same
        /// table, leaving the leading key columns of the target as they are. A missing source row
        /// copies nothing; the target row must exist, because it is sought and edited without a
        /// NoMatch check.
        /// </summary>
        private void CopyRecordBasic( DaoRecordset table, short numColumnsToSkip, int fromRecordID, int toRecordID )
        {
            object[] fieldValues = new object[ table.FieldCount ];

            table.Seek( fromRecordID );
            if( table.NoMatch == false )
            {
                for( short i = numColumnsToSkip; i < fieldValues.Length; i++ )
                {
                    fieldValues[ i ] = table.GetFieldValue( i );
                }

                table.Seek( toRecordID );
                table.Edit();

                for( short i = numColumnsToSkip; i < fieldValues.Length; i++ )
                {
                    table.SetFieldValue( i, fieldValues[ i ] );
                }
              
                table.Update();
            }
        }

        /// <summary>
        /// Copies the row itself, then the rows reached through enumerated members and one-to-many
        /// references, then collection items. Collections are skipped only during a bulk insert
        /// that copies between different alternatives.
        /// </summary>
        private void CopyRecordImpl( DaoRecordset table, short numColumnsToSkip, int fromRecordID, int toRecordID, HmIDCollection fieldTypeIDs, bool betweenDifferentAlternatives, bool copyCollectionData, bool expectExistingRecordsInToRecordIDCollection )
        {
            //copy self
            CopyRecordBasic( table, numColumnsToSkip, fromRecordID, toRecordID );

            //copy children
            CopyReferencedAndEnumeratedFieldTypesBasic( table, fromRecordID, toRecordID, fieldTypeIDs, betweenDifferentAlternatives, copyCollectionData, expectExistingRecordsInToRecordIDCollection );

            // collections are expensive to copy, so during a bulk create they are not copied between different alternatives.

            bool isBulkOperation = DataConnection.DomainDataSetDataBroker.CurrentBulkOperationState == BulkOperationType.Insert;

            if( ( copyCollectionData == true ) && ( !isBulkOperation || !betweenDifferentAlternatives ) )
            {
                CopyCollectionFieldTypesBasic( fromRecordID, toRecordID, fieldTypeIDs, betweenDifferentAlternatives, expectExistingRecordsInToRecordIDCollection );
            }
        }

        /// <summary>
        /// For enumerated fields, each member's simple-field table is found, a target row is
        /// created if missing, and the member's fields are copied recursively. The enumerated
        /// member set skips fields that belong to a member whose fields were already copied. For
        /// one-to-many referenced fields, the referenced element is duplicated through its manager
        /// broker and the copy's ID is written into the target row.
        /// </summary>
        private void CopyReferencedAndEnumeratedFieldTypesBasic( DaoRecordset table, int fromParentRecordID, int toParentRecordID, HmIDCollection fieldTypeIDs, bool betweenDifferentAlternatives, bool copyCollectionData, bool expectExistingRecordsInToRecordIDCollection )
        {
            //sort it so that we always process the children in the same order. We have to do this
            //so that transactions don't unpredictably deadlock.
            int[] fieldTypeIDsSorted = new int[ fieldTypeIDs.Count ];
            fieldTypeIDs.CopyTo( fieldTypeIDsSorted );
            Array.Sort<int>( fieldTypeIDsSorted );
            fieldTypeIDs = new HmIDCollection( fieldTypeIDsSorted );

            var enumeratedTypesWithChildrenCopied = new Hashtable();
            var fieldTypeBroker = DataConnection.DomainElementFieldTypeDataBroker;

            for( int i = 0; i < fieldTypeIDs.Count; i++ )
            {
                int fieldTypeID = fieldTypeIDs[ i ];
                var fieldDataType = fieldTypeBroker.GetFieldDataType( fieldTypeID );
                if( fieldDataType == FieldDataType.Enumerated )
                {
                    if( !enumeratedTypesWithChildrenCopied.Contains( fieldTypeBroker.GetEnumeratedTypeMemberParentID( fieldTypeID ) ) )
                    {                        
                        var enumMembersSorted = fieldTypeBroker.GetEnumeratedTypeMemberIDs( fieldTypeID );

                        for( int j = 0; j < enumMembersSorted.Count; j++ )
                        {
                            int enumMemberID = enumMembersSorted[ j ];
                            enumeratedTypesWithChildrenCopied.Add( enumMemberID, true );
                            var fieldtypeIDsInEnumeratedType = DataConnection.DomainElementEnumeratedTypeMemberDataBroker.SupportedFieldTypeIDs( enumMemberID );
                            if( fieldtypeIDsInEnumeratedType.Count > 0 )
                            {
                                //get the first field that is not a collection. Its table name is the
                                //member record table that holds the simple fields of the member.
                                int nextFieldTypeIdInEnumeratedTypeIndex = 0;
                                // Collection fields live in their own tables, so they are stepped
                                // over to reach a field whose table is the member record table. If
                                // every field is a collection, nothing is copied for that member.
                                while( nextFieldTypeIdInEnumeratedTypeIndex < fieldtypeIDsInEnumeratedType.Count && DataConnection.DomainElementFieldTypeDataBroker.GetFieldDataType( fieldtypeIDsInEnumeratedType[ nextFieldTypeIdInEnumeratedTypeIndex ] ) == FieldDataType.Collection )
                                {
                                    nextFieldTypeIdInEnumeratedTypeIndex++;
                                }

                                if( nextFieldTypeIdInEnumeratedTypeIndex < fieldtypeIDsInEnumeratedType.Count )
                                {
                                    using( var recordset = OpenTable( DataConnection.DomainElementFieldTypeDataBroker.GetTableName( fieldtypeIDsInEnumeratedType[ nextFieldTypeIdInEnumeratedTypeIndex ], DomainElementTypeID ) ) )
                                    {
                                        recordset.Seek( fromParentRecordID );
                                        
                                        if( recordset.NoMatch == false )
                                        {
                                            recordset.Seek( toParentRecordID );

                                            if( recordset.NoMatch )
                                            {
                                                recordset.AddNew();
                                                recordset.SetFieldValue( 0, toParentRecordID );

                                                recordset.Update();
                                            }

                                            CopyRecordImpl( recordset, 1, fromParentRecordID, toParentRecordID, fieldtypeIDsInEnumeratedType, betweenDifferentAlternatives, copyCollectionData, expectExistingRecordsInToRecordIDCollection );
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else if( fieldDataType == FieldDataType.Referenced && fieldTypeBroker.GetReferenceCardinality( fieldTypeID ) == ReferenceCardinality.OneToMany )
                {
                    IModelingElementManagerDataBroker fieldBroker;
                    int referencedModelingElementTypeID = fieldTypeBroker.GetReferencedTypeId( fieldTypeID );

                    switch( fieldTypeBroker.GetReferencedElementType( fieldTypeID ) )
                    {
                    case ReferencedElementType.DomainElement:
                        fieldBroker = DataConnection.DomainElementManagerDataBroker( referencedModelingElementTypeID);
                        break;
                    case ReferencedElementType.SupportElement:
                        fieldBroker = DataConnection.SupportElementManagerDataBroker( referencedModelingElementTypeID);
                        break;
                    default:
                        throw new ArgumentNullException();
                    }

                    int enumeratedMemberParentID = fieldTypeBroker.GetEnumeratedTypeMemberParentID( fieldTypeID );
                    // Referenced fields under an enumerated member are stored in that member's
                    // table, so the lookup switches to it before seeking the source row.
                    if( enumeratedMemberParentID != DataConnection.SupportElementEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID )
                    {
                        table = GetDataTableForFieldType( fieldTypeID );
                    }

                    table.Seek( fromParentRecordID );
                    if( !table.NoMatch )
                    {
                        string fieldName = fieldTypeBroker.GetName( fieldTypeID );
                        object value = table.GetFieldValue( fieldName );
                        // Only an int value is treated as a referenced element ID; a null
                        // reference is left unset in the target.
                        if( value is int )
                        {
                            int fromIDToUse = (int)value;
                            int copiedElementID = fieldBroker.Copy( fromIDToUse, AlternativeTypeID );

                            table.Seek( toParentRecordID );
                            table.Edit();

                            table.SetFieldValue( fieldName, copiedElementID );

                            table.Update();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the items of each plain (not binary-serialized) collection field from one record
        /// to another. Collections under enumerated members already marked in this loop are
        /// skipped, because CopyReferencedAndEnumeratedFieldTypesBasic reaches them through the
        /// member copy. An empty collection table is skipped at once.
        /// </summary>
        private void CopyCollectionFieldTypesBasic( int fromRecordID, int toRecordID, HmIDCollection fieldTypeIDs, bool betweenDifferentAlternatives, bool expectExistingRecordsInToRecordIDCollection )
        {
            //sort it so that we always process the children in the same order. We have to do this
            //so that transactions don't unpredictably deadlock.
            int[] fieldTypeIDsSorted = new int[ fieldTypeIDs.Count ];
            fieldTypeIDs.CopyTo( fieldTypeIDsSorted );
            Array.Sort<int>( fieldTypeIDsSorted );
            fieldTypeIDs = new HmIDCollection( fieldTypeIDsSorted );

            var enumeratedTypesWithChildrenCopied = new Hashtable();
            var fieldTypeBroker = DataConnection.DomainElementFieldTypeDataBroker;

            string elementName = DataConnection.DomainElementTypeDataBroker.GetName( DomainElementTypeID );
            string alternativeName = DataConnection.AlternativeTypeDataBroker.GetName( AlternativeTypeID );

            bool isBulkOperation = DataConnection.DomainDataSetDataBroker.CurrentBulkOperationState == BulkOperationType.Insert;

            var collectionQueryRecordsetProcessed = new Dictionary<string, bool>();

            for( int i = 0; i < fieldTypeIDs.Count; i++ )
            {
                int fieldTypeID = fieldTypeIDs[ i ];
                if( fieldTypeBroker.GetFieldDataType( fieldTypeID ) == FieldDataType.Enumerated )
                {
                    var enumMembersSorted = fieldTypeBroker.GetEnumeratedTypeMemberIDs( fieldTypeID );

                    for( int j = 0; j < enumMembersSorted.Count; j++ )
                    {
                        int enumMemberID = enumMembersSorted[ j ];
                        enumeratedTypesWithChildrenCopied.Add( enumMemberID, true );
                    }
                }
                if( fieldTypeBroker.GetFieldDataType( fieldTypeID ) == FieldDataType.Collection &&
                    !fieldTypeBroker.GetIsSerializedAsBinary( fieldTypeID ) &&
                    !enumeratedTypesWithChildrenCopied.Contains( fieldTypeBroker.GetEnumeratedTypeMemberParentID( fieldTypeID ) ) )
                {
                    var fieldIDsInCollectionSorted = fieldTypeBroker.FieldTypeIDsForCollectionFieldType( fieldTypeID );

                    string tableName = DaoDomainElementFieldTypeDataBroker.GetCollectionAttributeTableName( elementName, alternativeName, fieldTypeBroker.GetName( fieldTypeID ) );
                    using( var recordSet = OpenTable( tableName ) )
                    {
                        if( !recordSet.EOF )
                        {
                            //used to populate the record count here.  causes OOM.
                            try
                            {
                                // MoveLast makes RecordCount reflect the whole table; an exception
                                // here is ignored and the count check below runs with whatever
                                // count is available.
                                recordSet.MoveLast();
                            }
                            catch
                            {
                            }
                        }

                        if( recordSet.RecordCount == 0 )
                        {
                            //bail fast
                            continue;
                        }
                        // When the target may already hold items, its rows in this table are
                        // deleted once per call before any copies are added, so duplicate field
                        // IDs for one table do not delete items just copied.
                        if( expectExistingRecordsInToRecordIDCollection && ( !collectionQueryRecordsetProcessed.ContainsKey( tableName ) ) )
                        {
                            Database.Execute( string.Format( "DELETE FROM {0} WHERE RecordID = {1}", tableName, toRecordID ) );
                            collectionQueryRecordsetProcessed.Add( tableName, true );
                        }
                        DaoQueryDef queryDef = null;
                        DaoRecordset queryRecordset = null;

                        try
                        {
                            if( isBulkOperation )
                            {
                                if( this.copyCollectionQueryRecordsetCache == null )
                                {
                                    this.copyCollectionQueryRecordsetCache = new Hashtable();
                                }

                                queryRecordset = (DaoRecordset)this.copyCollectionQueryRecordsetCache[ tableName ];
                                if( queryRecordset == null )
                                {
                                    queryDef = NewQuery( string.Format( CultureInfo.InvariantCulture, "SELECT ItemID FROM {0} WHERE RecordID = {1}", tableName, fromRecordID ) );
                                    queryRecordset = queryDef.OpenRecordset( RecordsetType.OpenSnapshot );
                                    this.copyCollectionQueryRecordsetCache[ tableName ] = queryRecordset;
                                }
                            }
                            else
                            {
                                if( this.copyCollectionQueryRecordsetCache != null )
                                {
                                    DisposeDictionary( this.copyCollectionQueryRecordsetCache );
                                    this.copyCollectionQueryRecordsetCache = null;
                                }

                                queryDef = NewQuery( string.Format( CultureInfo.InvariantCulture, "SELECT ItemID FROM {0} WHERE RecordID = {1}", tableName, fromRecordID ) );
                                queryRecordset = queryDef.OpenRecordset( RecordsetType.OpenSnapshot );
                            }


                            bool movedToLastRecord = false;
                            while( !queryRecordset.EOF )
                            {
                                // The new item's ItemID is read from the pending row before
                                // Update, then the row is saved under the target RecordID. The
                                // remaining columns are copied after skipping the first two, and
                                // nested field types of the item are copied recursively.
                                recordSet.AddNew();

                                int newItemID = (int)recordSet.GetFieldValue( "ItemID" );

                                recordSet.SetFieldValue( "RecordID", toRecordID );
                                recordSet.Update();

                                CopyRecordImpl( recordSet,
                                                 2,
                                                 (int)queryRecordset.GetFieldValue( "ItemID" ),
                                                 newItemID,
                                                 fieldIDsInCollectionSorted,
                                                 betweenDifferentAlternatives,
                                                 true,
                                                 expectExistingRecordsInToRecordIDCollection );

                                queryRecordset.MoveNext();
                                movedToLastRecord = true;

                            }

                            // Rewinds the source recordset so a cached recordset can be read again
                            // by a later copy in the same bulk operation.
                            if( movedToLastRecord )
                            {
                                queryRecordset.MoveFirst();
                            }

                        }
                        finally
                        {
                            // During a bulk insert the recordset belongs to the cache and stays
                            // open; it is released later by a non-bulk copy or by Dispose.
                            if( !isBulkOperation )
                            {
                                queryRecordset?.Dispose();
                            }
                            queryDef?.Dispose();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns, among the types that support this alternative type, the descendants in the
        /// order ChildIDs gives them, then the type itself, then its ancestors from nearest to
        /// topmost. MakeRecordLocal walks this list backwards to start at the top.
        /// </summary>
        private IList GetDomainElementTypeIDsInHierarchySupportingAlternativeType( int domainElementTypeID )
        {
            IDomainElementTypeDataBroker domainElementTypeBroker = DataConnection.DomainElementTypeDataBroker;
            HmIDCollection childTypeIDs = domainElementTypeBroker.ChildIDs( domainElementTypeID, true );

            IList types = new HmIDCollection();
            for( int i = 0; i < childTypeIDs.Count; i++ )
            {
                if( DataConnection.DomainElementTypeDataBroker.SupportsAlternativeType( childTypeIDs[ i ], AlternativeTypeID, true ) )
                {
                    types.Add( childTypeIDs[ i ] );
                }
            }

            int parentTypeID = domainElementTypeBroker.GetParentID( domainElementTypeID );

            if( DataConnection.DomainElementTypeDataBroker.SupportsAlternativeType( domainElementTypeID, AlternativeTypeID, true ) )
            {
                types.Add( domainElementTypeID );
            }

            while( parentTypeID != 0 )
            {
                if( DataConnection.DomainElementTypeDataBroker.SupportsAlternativeType( parentTypeID, AlternativeTypeID, true ) )
                {
                    types.Add( parentTypeID );
                }

                parentTypeID = domainElementTypeBroker.GetParentID( parentTypeID );
            }

            return types;
        }

        /// <summary>
        /// Repoints every non-local pointer row in the alternative record table from one RecordID
        /// to another in a single statement, whatever its alternative or element.
        /// </summary>
        private void ReDirectInheritedAlternativeRecords( int oldRecordID, int newRecordID )
        {
            string query = string.Format( CultureInfo.InvariantCulture, "UPDATE {0} SET RecordID = {1} WHERE RecordID = {2} AND IsLocal = False;",
                AlternativeRecordTableName,
                newRecordID,
                oldRecordID );

            Database.Execute( query );
        }

        #region Properties
        /// <summary>
        /// Fetched from DataConnection on every access rather than stored.
        /// </summary>
        private IAlternativeManagerDataBroker AlternativeManagerDataBroker
        {
            get
            {
                return DataConnection.AlternativeManagerDataBroker( alternativeTypeID );
            }
        }

        private IDictionary DataRecordSubTypeTables
        {
            get
            {
                return dataRecordSubTypeTables;
            }
        }

        /// <summary>
        /// Reading this property opens the pointer table if it is not open yet, because the table
        /// name is taken from AlternativeRecordTable.
        /// </summary>
        private string GetAreRecordsLocalQueryText
        {
            get
            {
                return string.Format( CultureInfo.InvariantCulture, "PARAMETERS [@AlternativeID] Long; SELECT DomainElementID AS ElementID, IsLocal FROM {0} WHERE AlternativeID = [@AlternativeID];", AlternativeRecordTable.Name );
            }
        }
        #endregion
        #endregion

        #endregion
    }
}
