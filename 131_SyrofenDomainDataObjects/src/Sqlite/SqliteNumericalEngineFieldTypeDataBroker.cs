using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

using Syrofen.Domain.DataObjects;

using Syrofen.Support.OOP.Data;

namespace Syrofen.Domain.DataObjects.Sqlite
{

    /// <summary>
    /// Broker for result field types: their result record, the numerical engines and domain element
    /// types that support them, time variance and expressions, all kept in the metadata cache.
    /// </summary>
    internal sealed class SqliteNumericalEngineFieldTypeDataBroker
            : SqliteFieldTypeDataBrokerBase, INumericalEngineFieldTypeDataBroker
    {
        /// <summary>
        /// Gets the name of the field type given the <paramref name="id"/> of the field type.
        /// </summary>
        /// <param name="id">The identifier of the field type.</param>
        /// <returns>The name of the field type.</returns>
        public override string GetName(int id)
        {
            return NumericalEngineFieldTypeDataBrokerPriv.GetName( MetaDataCache, id );
        }

        /// <summary>
        /// Gets the identifier of the field type given the <paramref name="name"/> of the 
        /// field type and the result record type identifier.
        /// </summary>
        /// <param name="name">The name of the field type to search on.</param>
        /// <param name="resultRecordTypeId">The result record type identifier to search on.</param>
        /// <returns>The identifier of the field type given <paramref name="name"/> and
        /// <paramref name="resultRecordTypeId"/>.</returns>
        public int GetId(string name, int resultRecordTypeId)
        {
            return NumericalEngineFieldTypeDataBrokerPriv.GetId( MetaDataCache, name, resultRecordTypeId );
        }

        /// <summary>
        /// Returns the result record type id for the given field type.
        /// </summary>
        public int GetResultRecordTypeID( int attributeTypeID )
        {
            MetaDataCache.ResultRecordFieldTypeRow rrfRow = MetaDataCacheLibrary.ResultRecordFieldTypeRowFor( MetaDataCache, attributeTypeID );

            return rrfRow.ResultRecordTypeID;
        }

        /// <summary>
        /// Returns true if a record with the specified id exists and the id refers to a
        /// record of the specified type.
        /// </summary>
        /// <param name="attributeTypeID">The given field type id.</param>
        /// <param name="resultRecordTypeID">The result record type id.</param>
        /// <returns>Returns true if a record with the specified id exists and the id refers to a
        /// record of the specified type.</returns>
        public bool Exists( int attributeTypeID, int resultRecordTypeID )
        {
            MetaDataCache.ResultRecordFieldTypeRow rrfRow = 
                MetaDataCacheLibrary.ResultRecordFieldTypeRowFor( MetaDataCache, attributeTypeID );

            if ( rrfRow == null )
                return false;

            return ( rrfRow.ResultRecordTypeID == resultRecordTypeID );
        }

        /// <summary>
        /// Returns true if a field type with name <paramref name="attributeName"/> and result 
        /// record type id <paramref name="resultRecordTypeID"/> exists in the data source.
        /// </summary>
        public bool Exists( string attributeName, int resultRecordTypeID )
        {
            MetaDataCache.ResultRecordFieldTypeRow rrfRow =
                MetaDataCache.ResultRecordFieldType.FindByResultRecordTypeIDName( resultRecordTypeID, attributeName );

            return ( rrfRow != null );
        }

        /// <summary>
        /// Adds an attribute definition to the given result record as defined by alternativeTypeID.
        /// </summary>
        /// <param name="name">Attribute name</param>
        /// <param name="alternativeTypeID">Result record in which to add attribute</param>
        /// <param name="type">Attribute type</param>
        /// <returns>The attribute ID of newly added attribute</returns>
        public int Add( string name, int alternativeTypeID, FieldDataType type )
        {
            return InternalAddEnumeratedMemberAttribute( name, alternativeTypeID, type,
                                                         DataConnection.DomainElementEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID, 0 );
        }

        public int AddEnumeratedMemberFieldType( string name, int alternativeTypeID, FieldDataType type,
                                                 int enumeratedTypeMemberID )
        {
            return AddEnumeratedMemberFieldType( name, alternativeTypeID, type, enumeratedTypeMemberID, 0 );
        }

        public int AddEnumeratedMemberFieldType( string name, int alternativeTypeID, FieldDataType type,
                                                 int enumeratedTypeMemberID, int collectionAttributeParentID )
        {
            return InternalAddEnumeratedMemberAttribute( name, alternativeTypeID, type,
                                                         enumeratedTypeMemberID, collectionAttributeParentID );
        }

        public int AddFieldTypeForCollection( string name, int alternativeTypeID, FieldDataType type,
                                              int collectionAttributeParentID )
        {
            return InternalAddEnumeratedMemberAttribute( name, alternativeTypeID, type,
                                                         DataConnection.DomainElementEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID, 
                                                         collectionAttributeParentID );
        }

        /// <summary>
        /// Gets the field type IDs for the given result record type.
        /// </summary>
        /// <param name="resultRecordTypeID">The result record type id.</param>
        /// <returns>HmIDCollection</returns>
        public HmIDCollection FieldTypeIDs( int resultRecordTypeID )
        {
            return NumericalEngineFieldTypeDataBrokerPriv.FieldTypeIDs( this, resultRecordTypeID );
        }

        /// <summary>
        /// Gets the field type IDs for a given result record type.
        /// </summary>
        /// <param name="resultRecordTypeID">The result record type id.</param>
        /// <param name="numericalEngineTypeID">The numerical engine type id.</param>
        /// <returns>HmIDCollection</returns>
        public HmIDCollection FieldTypeIDs( int resultRecordTypeID, int numericalEngineTypeID )
        {
            // When a product filter is active, an engine the filter excludes yields an empty
            // collection before any field is examined.
            string activeProductFilter = DataConnection.DomainDataSetTypeDataBroker.GetActiveProductFilter( DataConnection.ActiveDataSetTypeID );

            if ( !String.IsNullOrEmpty( activeProductFilter ) )
                if ( !FieldLibrary.GetIsFieldIncludedByProduct(
                        DataConnection.NumericalEngineTypeDataBroker.GetFilteringByProduct( numericalEngineTypeID ),
                        activeProductFilter ) )
                    return new HmIDCollection( 0 );

            // FindRows searches on the sort key, so the view must be sorted by ResultRecordTypeID
            // first; this also replaces any sort another caller left on the shared default view.
            MetaDataCache.ResultRecordFieldType.DefaultView.Sort = "ResultRecordTypeID";

            DataRowView[] rows =
                MetaDataCache.ResultRecordFieldType.DefaultView.FindRows( resultRecordTypeID );

            // The dictionary keeps each field type ID once even if several support rows name it;
            // only the keys are used.
            IDictionary<int, bool> ids = new Dictionary<int, bool>();

            for ( int i = 0; i < rows.Length; i++ )
            {
                MetaDataCache.SupportedNumericalEngineTypeRow[] supportedNumEngineTypeRows =
                    ( (MetaDataCache.ResultRecordFieldTypeRow)rows[i].Row ).GetSupportedNumericalEngineTypeRows();

                if ( supportedNumEngineTypeRows.Length != 0 )
                {
                    for ( int j = 0; j < supportedNumEngineTypeRows.Length; j++ )
                    {
                        if ( supportedNumEngineTypeRows[j].NumericalEngineTypeID == numericalEngineTypeID )
                        {
                            // With no active filter every supported field is kept; otherwise each
                            // field's own product filtering must also pass.
                            if ( String.IsNullOrEmpty( activeProductFilter ) ||
                                 FieldLibrary.GetIsFieldIncludedByProduct(
                                        GetFilteringByProduct( supportedNumEngineTypeRows[j].NumericalEngineFieldTypeID ),
                                        activeProductFilter ) )
                                ids[ supportedNumEngineTypeRows[j].NumericalEngineFieldTypeID ] = true;
                        }
                    }
                }
            }

            HmIDCollection attributeTypeIDs = new HmIDCollection( ids.Count );

            foreach ( KeyValuePair<int, bool> kvPair in ids )
                attributeTypeIDs.Add( kvPair.Key );

            return attributeTypeIDs;
        }

        /// <summary>
        /// Field types of one result record type that both belong to the given domain element type
        /// and are supported by the given engine, after product filtering.
        /// </summary>
        public HmIDCollection FieldTypeIDs( int resultRecordTypeID, int numericalEngineTypeID,
                                            int domainElementTypeID )
        {
            string activeProductFilter = DataConnection.DomainDataSetTypeDataBroker.GetActiveProductFilter( DataConnection.ActiveDataSetTypeID );

            if ( !String.IsNullOrEmpty( activeProductFilter ) )
                if ( !FieldLibrary.GetIsFieldIncludedByProduct(
                        DataConnection.NumericalEngineTypeDataBroker.GetFilteringByProduct( numericalEngineTypeID ),
                        activeProductFilter ) )
                    return new HmIDCollection( 0 );

            // An unknown domain element type gives a null row here, and the next call then throws.
            MetaDataCache.DomainElementTypeRow domainElementTypeRow =
                MetaDataCache.DomainElementType.FindByDomainElementTypeID( domainElementTypeID );

            MetaDataCache.DomainElementResultFieldTypeRow[] deRfTypeRows =
                domainElementTypeRow.GetDomainElementResultFieldTypeRows();

            HmIDCollection attributeTypeIDs = new HmIDCollection( deRfTypeRows.Length );

            for ( int i = 0; i < deRfTypeRows.Length; i++ )
            {
                if ( deRfTypeRows[i].ResultRecordFieldTypeRow.ResultRecordTypeID == resultRecordTypeID )
                {
                    int resultFieldTypeID = deRfTypeRows[i].ResultFieldTypeID;

                    if ( String.IsNullOrEmpty( activeProductFilter ) ||
                         FieldLibrary.GetIsFieldIncludedByProduct(
                                GetFilteringByProduct( resultFieldTypeID ),
                                activeProductFilter ) )
                    {
                        if ( MetaDataCache.SupportedNumericalEngineType.FindByNumericalEngineTypeIDNumericalEngineFieldTypeID(
                                    numericalEngineTypeID, resultFieldTypeID ) != null )
                            attributeTypeIDs.Add( resultFieldTypeID );
                    }

                }
            }

            return attributeTypeIDs;
        }

        /// <summary>
        /// All field types the engine supports, whatever their result record type. An unknown
        /// engine type gives a null row and the call below throws.
        /// </summary>
        public HmIDCollection FieldTypeIDsForNumericalEngineType( int numericalEngineTypeID )
        {
            MetaDataCache.NumericalEngineTypeRow numericalEngineTypeRow = NumericalEngineTypeRowFor( numericalEngineTypeID );

            MetaDataCache.SupportedNumericalEngineTypeRow[] supNumEngineTypeRows =
                numericalEngineTypeRow.GetSupportedNumericalEngineTypeRows();

            HmIDCollection attributeTypeIDs = new HmIDCollection( supNumEngineTypeRows.Length );

            for ( int i = 0; i < supNumEngineTypeRows.Length; i++ )
                attributeTypeIDs.Add( supNumEngineTypeRows[i].NumericalEngineFieldTypeID );

            return attributeTypeIDs;
        }

        /// <summary>
        /// Field types linked to the domain element type and belonging to the result record type,
        /// with no engine or product filtering.
        /// </summary>
        public HmIDCollection FieldTypeIDsForDomainElementType( int resultRecordTypeID, int domainElementTypeID )
        {
            MetaDataCache.DomainElementTypeRow domainElementTypeRow =
                MetaDataCache.DomainElementType.FindByDomainElementTypeID( domainElementTypeID );

            MetaDataCache.DomainElementResultFieldTypeRow[] deRfTypeRows =
                domainElementTypeRow.GetDomainElementResultFieldTypeRows();

            HmIDCollection attributeTypeIDs = new HmIDCollection( deRfTypeRows.Length );

            for ( int i = 0; i < deRfTypeRows.Length; i++ )
            {
                MetaDataCache.DomainElementResultFieldTypeRow test = deRfTypeRows[i];

                if ( test.ResultRecordFieldTypeRow.ResultRecordTypeID == resultRecordTypeID )
                    attributeTypeIDs.Add( deRfTypeRows[i].ResultFieldTypeID );
            }

            return attributeTypeIDs;
        }

        /// <summary>
        /// Adds a new supported attribute type for the given numerical engine type (association).
        /// </summary>
        /// <param name="numericalEngineTypeID">The identifier of the numerical engine type.</param>
        /// <param name="attributeTypeID">The identifier of the attribute type.</param>
        public void AddSupportedNumericalEngineType( int numericalEngineTypeID, int attributeTypeID )
        {
            // Field types that are members of an enumerated type are refused; only field types
            // with no member parent can be linked to an engine.
            if ( GetEnumeratedTypeMemberParentID(attributeTypeID) != DataConnection.DomainElementEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID )
                throw new ApplicationException( TextManager.Current["ex_CannotAddSubTypedAttributeToDomainElementType"] );

            InternalAddSupportedNumericalEngineType( numericalEngineTypeID, attributeTypeID );
        }

        /// <summary>
        /// Drops the supported numerical engine type attribute given the numerical 
        /// engine type id and the attribute type id.
        /// </summary>
        /// <param name="numericalEngineTypeID">The numerical engine type id to search on.</param>
        /// <param name="attributeTypeID">The attribute type id to search on.</param>
        public void DropSupportedNumericalEngineType( int numericalEngineTypeID, int attributeTypeID )
        {
            MetaDataCache.SupportedNumericalEngineTypeRow snaRow = SupportedNumericalEngineTypeRowFor( numericalEngineTypeID, attributeTypeID );
            MetaDataCache.SupportedNumericalEngineType.RemoveSupportedNumericalEngineTypeRow( snaRow );
        }

        /// <summary>
        /// Gets the supported numerical engine type IDs given the numerical engine type id.
        /// </summary>
        /// <param name="numericalEngineTypeID">The numerical engine type id to search on.</param>
        public HmIDCollection SupportedNumericalEngineTypeIDs( int numericalEngineTypeID )
        {
            // This sorts on NumericalEngineFieldTypeID, so FindRows matches the argument against
            // field type IDs, not engine type IDs.
            MetaDataCache.SupportedNumericalEngineType.DefaultView.Sort = "NumericalEngineFieldTypeID";

            DataRowView[] rows = MetaDataCache.SupportedNumericalEngineType.DefaultView.FindRows( numericalEngineTypeID );

            HmIDCollection attributeTypeIDs = new HmIDCollection( rows.Length );

            for ( int i = 0; i < rows.Length; i++ )
            {
                MetaDataCache.SupportedNumericalEngineTypeRow snaeRow =
                    (MetaDataCache.SupportedNumericalEngineTypeRow)rows[i].Row;

                attributeTypeIDs.Add( snaeRow.NumericalEngineTypeID );
            }

            return attributeTypeIDs;
        }

        /// <summary>
        /// The result holds each directly linked domain element type followed by all its
        /// descendants, so one field can list a type more than once.
        /// </summary>
        public HmIDCollection SupportedDomainElementTypeIDs( int resultFieldTypeID )
        {
            MetaDataCache.DomainElementResultFieldTypeRow[] deRfRows =
                ResultRecordFieldTypeRowFor( resultFieldTypeID ).GetDomainElementResultFieldTypeRows();

            HmIDCollection ids = new HmIDCollection( deRfRows.Length );

            for ( int i = 0; i < deRfRows.Length; i++ )
                AddDomainElementTypeIDWithChildren( ids, deRfRows[i].DomainElementTypeID );

            return ids;
        }

        /// <summary>
        /// Adds a new supported attribute type for the given domain element type (association).
        /// </summary>
        /// <param name="domainElementTypeID">The identifier of the domain element type.</param>
        /// <param name="attributeTypeID">The identifier of the attribute type.</param>
        public void AddSupportedDomainElementType( int domainElementTypeID, int attributeTypeID )
        {
            // Same rule as for engines: a field type with an enumerated member parent cannot be
            // linked to a domain element type.
            if ( GetEnumeratedTypeMemberParentID(attributeTypeID) != DataConnection.DomainElementEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID )
                throw new ApplicationException( TextManager.Current["ex_CannotAddSubTypedAttributeToDomainElementType"] );

            InternalAddSupportedDomainElementType( domainElementTypeID, attributeTypeID );
        }

        /// <summary>
        /// Drops the supported domain element type attribute given the domain element 
        /// type id and the attribute type id.
        /// </summary>
        /// <param name="domainElementTypeID">The domain element type id to search on.</param>
        /// <param name="attributeTypeID">The attribute type id to search on.</param>
        public void DropSupportedDomainElementType( int domainElementTypeID, int attributeTypeID )
        {
            MetaDataCache.DomainElementResultFieldTypeRow deraRow =
                MetaDataCache.DomainElementResultFieldType.FindByDomainElementTypeIDResultFieldTypeID( domainElementTypeID, attributeTypeID );
            MetaDataCache.DomainElementResultFieldType.RemoveDomainElementResultFieldTypeRow( deraRow );
        }

        /// <summary>
        /// Retrieves whether the field type identified by <paramref name="fieldTypeID"/> is supported by
        /// the domain element type identified by <paramref name="domainElementTypeID"/>.
        /// </summary>
        /// <param name="fieldTypeID"> The specified field type ID.</param>
        /// <param name="domainElementTypeID"> The specified domain element type ID.</param>
        public bool SupportsDomainElementTypeID( int fieldTypeID, int domainElementTypeID )
        {
            return MetaDataCache.DomainElementResultFieldType.FindByDomainElementTypeIDResultFieldTypeID( domainElementTypeID,
                                                                                                          fieldTypeID ) != null;
        }

        /// <summary>
        /// Gets the collection data table.
        /// </summary>
        /// <param name="fieldTypeID">The field type ID.</param>
        /// <param name="resultRecordTypeID">The result record type ID.</param>
        public DataTable GetCollectionDataTable( int fieldTypeID, int resultRecordTypeID )
        {
            MetaDataCache.FieldTypeRow fieldType = MetaDataCache.FieldType.FindByFieldTypeID( fieldTypeID );

            return DataLibrary.NewCollectionFieldDataTable( fieldType, resultRecordTypeID, "ParentRowID",
                                                                       new FieldTypeNameHandler( GetName ),
                                                                       new FieldTypeDataTableNameHandler( FieldTypeDataTableNameProvider ),
                                                                       new EnumeratedMemberDataTableNameHandler( EnumeratedMemberDataTableNameProvider ) );
        }

        /// <summary>
        /// Gets whether <paramref name="fieldTypeID"/> is time variant (within a scenario).
        /// </summary>
        /// <param name="fieldTypeID">The field type identifier.</param>
        /// <returns>A flag indicating whether <paramref name="fieldTypeID"/> is time variant.</returns>
        public bool GetIsTimeVariant( int fieldTypeID )
        {
            // Fields inside a collection have no result record row; they take time variance from
            // the parent collection, walking up until a top-level field.
            int parentCollectionID = GetCollectionFieldTypeParentID( fieldTypeID );

            if ( parentCollectionID==0 )
            {
                MetaDataCache.ResultRecordFieldTypeRow rrfRow = ResultRecordFieldTypeRowFor( fieldTypeID );

                return rrfRow.IsTimeVariant;
            }
            else
                return GetIsTimeVariant( parentCollectionID );
        }

        public void SetIsTimeVariant( int fieldTypeID, bool isTimeVariant )
        {
            NumericalEngineFieldTypeDataBrokerPriv.SetIsTimeVariant( this, fieldTypeID, isTimeVariant);
        }

        public string GetExpression( int fieldTypeID )
        {
            int parentCollectionID = GetCollectionFieldTypeParentID( fieldTypeID );

            // Expressions are held only on top-level result record fields; collection members
            // throw.
            if( parentCollectionID==0 ) {
                MetaDataCache.ResultRecordFieldTypeRow rrfRow = ResultRecordFieldTypeRowFor( fieldTypeID );
                return rrfRow.Expression;
            }
            else
                throw new NotSupportedException();
        }

        public void SetExpression( int fieldTypeID, string expression )
        {
            int parentCollectionID = GetCollectionFieldTypeParentID( fieldTypeID );

            if( parentCollectionID==0 ) {
                FieldDataType fieldDataType = GetFieldDataType( fieldTypeID );
                // Collection fields cannot carry an expression, so setting one is refused even at
                // top level.
                if( ( fieldDataType == FieldDataType.Collection ) || ( fieldDataType == FieldDataType.Collection ) )
                    throw new NotSupportedException();

                MetaDataCache.ResultRecordFieldTypeRow rrfRow = ResultRecordFieldTypeRowFor( fieldTypeID );
                rrfRow.Expression = expression;
            }
            else
                throw new NotSupportedException();
        }

        public ExpressionType GetExpressionType( int fieldTypeID )
        {
            int parentCollectionID = GetCollectionFieldTypeParentID( fieldTypeID );

            if( parentCollectionID==0 )
            {
                MetaDataCache.ResultRecordFieldTypeRow rrfRow = ResultRecordFieldTypeRowFor( fieldTypeID );

                // The type is reported as Unknown whenever no expression is stored, whatever
                // ExpressionType holds.
                return ( rrfRow.IsExpressionNull() ) ? ExpressionType.None : (ExpressionType)rrfRow.ExpressionType;
            }
            else
                throw new NotSupportedException();
        }

        public void SetExpressionType( int fieldTypeID, ExpressionType expressionType )
        {
            int parentCollectionID = GetCollectionFieldTypeParentID( fieldTypeID );

            if( parentCollectionID==0 )
            {
                FieldDataType fieldDataType = GetFieldDataType( fieldTypeID );
                // Same rule as SetExpression: collections and collection members cannot take an
                // expression type.
                if( ( fieldDataType == FieldDataType.Collection ) || ( fieldDataType == FieldDataType.Collection ) )
                    throw new NotSupportedException();

                MetaDataCache.ResultRecordFieldTypeRow rrfRow = ResultRecordFieldTypeRowFor( fieldTypeID );
                rrfRow.ExpressionType = (int)expressionType;
            }
            else
                throw new NotSupportedException();
        }

        public bool NumericalEngineSupportsFieldTypeID( int fieldTypeID, int numericalEngineTypeId )
        {
            return ( MetaDataCache.SupportedNumericalEngineType.FindByNumericalEngineTypeIDNumericalEngineFieldTypeID(
                        numericalEngineTypeId, fieldTypeID ) != null );
        }


        public SqliteNumericalEngineFieldTypeDataBroker( ISqliteDataConnection dataConnection )
            : base( dataConnection )
        {
        }

        /// <summary>
        /// Adds the type and then, depth first, every child type below it.
        /// </summary>
        private void AddDomainElementTypeIDWithChildren( HmIDCollection ids, int domainElementTypeID )
        {
            ids.Add( domainElementTypeID );

            HmIDCollection childIDs = DataConnection.DomainElementTypeDataBroker.ChildIDs( domainElementTypeID, false );

            for ( int i = 0; i < childIDs.Count; i++ )
                AddDomainElementTypeIDWithChildren( ids, childIDs[i] );
        }

        private string FieldTypeDataTableNameProvider( MetaDataCache.FieldTypeRow fieldType, int resultRecordTypeID )
        {
            return string.Format( CultureInfo.InvariantCulture, "{0}_{1}", DataConnection.ResultRecordTypeDataBroker.GetName( resultRecordTypeID ),
                                  GetName( fieldType.FieldTypeID ) );
        }

        private string EnumeratedMemberDataTableNameProvider(
            MetaDataCache.EnumeratedTypeMemberRow enumeratedMember, int resultRecordTypeID )
        {
            return string.Format( CultureInfo.InvariantCulture, "{0}_{1}_MemberRecord", DataConnection.ResultRecordTypeDataBroker.GetName( resultRecordTypeID ),
                                      enumeratedMember.Name );
        }

        private MetaDataCache.ModelingElementFieldTypeRow ModelingElementFieldTypeRowFor( string name, int numericalEngineTypeId )
        {
            return MetaDataCache.ModelingElementFieldType.FindByModelingElementTypeElementTypeIDName(
                            ModelingElementType.CalculationOptions.ToString(), numericalEngineTypeId, name );
        }

        private MetaDataCache.NumericalEngineTypeRow NumericalEngineTypeRowFor( int numericalEngineTypeID )
        {
            return MetaDataCache.NumericalEngineType.FindByNumericalEngineTypeID( numericalEngineTypeID );
        }

        private MetaDataCache.SupportedNumericalEngineTypeRow SupportedNumericalEngineTypeRowFor(
            int numericalEngineTypeID, int attributeTypeID )
        {
            return MetaDataCache.SupportedNumericalEngineType.FindByNumericalEngineTypeIDNumericalEngineFieldTypeID(
                numericalEngineTypeID, attributeTypeID );
        }

        /// <summary>
        /// Creates a field type in the result record (parent ID 0) or in a collection (non-zero
        /// parent). A named collection also gets a companion Integer field called name + "Count"
        /// with default 0, placed the same way; the main ID is returned.
        /// </summary>
        private int InternalAddEnumeratedMemberAttribute( string name, int resultRecordTypeID, FieldDataType type,
                                                          int enumeratedTypeMemberID, int collectionAttributeParentID )
        {
            int id = BasicAdd( type, enumeratedTypeMemberID, collectionAttributeParentID, false );

            if ( collectionAttributeParentID == 0 )
            {
                MetaDataCache.ResultRecordFieldTypeRow resultRecordFieldTypeRow =
                    MetaDataCache.ResultRecordFieldType.NewResultRecordFieldTypeRow();

                resultRecordFieldTypeRow.ResultFieldTypeID = id;
                resultRecordFieldTypeRow.ResultRecordTypeID = resultRecordTypeID;
                resultRecordFieldTypeRow.Name = name;

                MetaDataCache.ResultRecordFieldType.AddResultRecordFieldTypeRow( resultRecordFieldTypeRow );
            }
            else
            {
                MetaDataCache.CollectionFieldTypeRow collectionFieldTypeRow = MetaDataCache.CollectionFieldType.NewCollectionFieldTypeRow();

                collectionFieldTypeRow.CollectionFieldTypeID = id;
                collectionFieldTypeRow.Name = name;

                MetaDataCache.CollectionFieldType.AddCollectionFieldTypeRow( collectionFieldTypeRow );
            }

            // New fields start with no storage unit.
            SetStorageUnit( id, UnitConversionManager.UnitIndex.None );

            if ( type == FieldDataType.Collection )
            {
                int countAttributeTypeId = BasicAdd( FieldDataType.Integer,
                    enumeratedTypeMemberID, collectionAttributeParentID, false );

                MetaDataCache.FieldTypeRow countAttrType = FieldTypeRowFor( countAttributeTypeId );
                countAttrType.DefaultValue = TypeLibrary.SerializeToString( FieldDataType.Integer, 0 );

                // Count attribute type names are appended with "Count"
                name = name + "Count";

                if ( collectionAttributeParentID == 0 )
                {
                    MetaDataCache.ResultRecordFieldTypeRow resultRecordFieldTypeRow =
                        MetaDataCache.ResultRecordFieldType.NewResultRecordFieldTypeRow();

                    resultRecordFieldTypeRow.ResultFieldTypeID = countAttributeTypeId;
                    resultRecordFieldTypeRow.ResultRecordTypeID = resultRecordTypeID;
                    resultRecordFieldTypeRow.Name = name;

                    MetaDataCache.ResultRecordFieldType.AddResultRecordFieldTypeRow( resultRecordFieldTypeRow );
                }
                else
                    MetaDataCache.CollectionFieldType.AddCollectionFieldTypeRow( countAttrType, name );
            }

            return id;
        }

        /// <summary>
        /// Links a field type to an engine. An enumerated field also links every field type
        /// supported by its members, and a named collection also links its "Count" companion, by
        /// recursion.
        /// </summary>
        private void InternalAddSupportedNumericalEngineType( int numericalEngineTypeID, int attributeTypeID )
        {
            MetaDataCache.SupportedNumericalEngineTypeRow newSnaRow =
                MetaDataCache.SupportedNumericalEngineType.NewSupportedNumericalEngineTypeRow();

            newSnaRow.NumericalEngineTypeID = numericalEngineTypeID;
            newSnaRow.NumericalEngineFieldTypeID = attributeTypeID;

            MetaDataCache.SupportedNumericalEngineType.AddSupportedNumericalEngineTypeRow( newSnaRow );

            FieldDataType attTypedataType = GetFieldDataType( attributeTypeID );

            //If this tells the NumericalEngine that it supports this enumerated type,
            //then we need to capture and AddSupportedNumericalEngineType for all of the
            //appropriate fieldTypes as well
            if ( attTypedataType == FieldDataType.Enumerated )
            {
                HmIDCollection supportedMemberIDs = DataConnection.DomainElementFieldTypeDataBroker.GetEnumeratedTypeMemberIDs( attributeTypeID );
                IEnumeratedTypeMemberDataBroker memberBroker = DataConnection.DomainElementEnumeratedTypeMemberDataBroker;

                for ( int i = 0; i < supportedMemberIDs.Count; i++ )
                {
                    HmIDCollection supportedFieldTypeIDs = memberBroker.SupportedFieldTypeIDs( supportedMemberIDs[i] );

                    for ( int j = 0; j < supportedFieldTypeIDs.Count; j++ )
                        InternalAddSupportedNumericalEngineType( numericalEngineTypeID, supportedFieldTypeIDs[j] );
                }
            }
            //If this tells the NumericalEngine that it supports this named collection,
            //then we need to capture and AddSupportedNumericalEngineType
            //for the count field type as well
            if ( attTypedataType == FieldDataType.Collection )
            {
                // The companion is found by name, so renaming the collection without its "Count"
                // field leaves rrfRow2 null and the next line throws.
                MetaDataCache.ResultRecordFieldTypeRow rrfRow = ResultRecordFieldTypeRowFor( attributeTypeID );


                if ( rrfRow != null )
                {
                    string countName = rrfRow.Name + "Count";
                    MetaDataCache.ResultRecordFieldTypeRow rrfRow2 =
                        MetaDataCache.ResultRecordFieldType.FindByResultRecordTypeIDName( rrfRow.ResultRecordTypeID, countName );
                    InternalAddSupportedNumericalEngineType( numericalEngineTypeID, rrfRow2.ResultFieldTypeID );
                }
            }
        }

        private void InternalAddSupportedDomainElementType( int domainElementTypeID, int attributeTypeID )
        {
            MetaDataCache.DomainElementResultFieldTypeRow newDerfRow =
                MetaDataCache.DomainElementResultFieldType.NewDomainElementResultFieldTypeRow();

            newDerfRow.DomainElementTypeID = domainElementTypeID;
            newDerfRow.ResultFieldTypeID = attributeTypeID;

            MetaDataCache.DomainElementResultFieldType.AddDomainElementResultFieldTypeRow( newDerfRow );
        }

        private MetaDataCache.ResultRecordFieldTypeRow ResultRecordFieldTypeRowFor( int fieldTypeId )
        {
            return MetaDataCacheLibrary.ResultRecordFieldTypeRowFor( MetaDataCache, fieldTypeId );
        }

    }
}
