/*
 * Keeps metadata about the field types that numerical engines write into result records, reading
 * and editing rows of a shared in-memory MetaDataCache. New field types go through one private add
 * routine. It places top-level fields in the result record field table and collection children in
 * the collection field table, and adds an integer "<name>Count" field for each collection. Support
 * links tie field types to numerical engine types and to domain element types, and adding engine
 * support walks a collection's enumerated members and its count field recursively. Queries filter
 * field ids by the active data set type's product filter, and other brokers on the same
 * DataConnection supply names, child types and filters.
 */
using System;
using System.Collections.Generic;
using System.Data; 
using System.Diagnostics.CodeAnalysis; 
using System.Globalization;
using System.Linq; 

using Syrofen.Support.Library;
using Syrofen.Support.Support; 

namespace Syrofen.Domain.DataObjects.Dao
{
   /// <summary>
   /// Broker for numerical engine result field types. Members it does not define, such as
   /// MetaDataCache, DataConnection, BasicAdd and the field data type and parent lookups, are
   /// inherited rather than declared here.
   /// </summary>
   internal sealed class DaoNumericalEngineFieldTypeDataBroker : DaoFieldTypeDataBrokerBase, INumericalEngineFieldTypeDataBroker
   {

      #region "Init / Dispose"

      /// <summary>
      /// Keeps no state of its own; the connection given to the base supplies the cache and the
      /// other brokers used below.
      /// </summary>
      public DaoNumericalEngineFieldTypeDataBroker( IDaoDataConnection dataConnection )
         : base( dataConnection )
      {

      }

      #endregion

      #region "Public"

      public override string GetName( int id )
      {
         return NumericalEngineFieldTypeDataBrokerPriv.GetName( MetaDataCache, id );
      }

      public int GetId( string name, int resultRecordTypeId )
      {
         return NumericalEngineFieldTypeDataBrokerPriv.GetId( MetaDataCache, name, resultRecordTypeId );
      }

      /// <summary>
      /// Takes the result record type from the field's row. Unlike Exists below, it does not check
      /// the row for null before reading it.
      /// </summary>
      public int GetResultRecordTypeID( int attributeTypeID )
      {
         MetaDataCache.ResultRecordFieldTypeRow row = ResultRecordFieldTypeRowFor( attributeTypeID );

         return row.ResultRecordTypeID;
      }

      /// <summary>
      /// Returns false both when the field id has no result record row and when its row belongs to
      /// a different result record type.
      /// </summary>
      public bool Exists( int attributeTypeID, int resultRecordTypeID )
      {
         var row = ResultRecordFieldTypeRowFor( attributeTypeID );

         return ( ( row != null ) && ( row.ResultRecordTypeID == resultRecordTypeID ) );
      }

      /// <summary>
      /// Looks up by the (record type, name) key, so a name counts as taken only within the given
      /// result record type.
      /// </summary>
      public bool Exists( string attributeName, int resultRecordTypeID )
      {
         return MetaDataCache.ResultRecordFieldType.FindByResultRecordTypeIDName( resultRecordTypeID, attributeName ) != null;
      }

      /// <summary>
      /// Adds a top-level field by passing the null enumerated member and a collection parent of 0,
      /// which the add routine reads as "not inside a collection".
      /// </summary>
      public int Add( string name, int alternativeTypeID, FieldDataType type )
      {
         return
            InternalAddEnumeratedMemberAttribute( 
               name, alternativeTypeID, type, DataConnection.DomainElementEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID, 0 );
      }

      /// <summary>
      /// Same as the five-argument form with parent 0, so the field is stored as a top-level result
      /// record field.
      /// </summary>
      public int AddEnumeratedMemberFieldType( string name, int alternativeTypeID, FieldDataType type, int enumeratedTypeMemberID )
      {
         return AddEnumeratedMemberFieldType( name, alternativeTypeID, type, enumeratedTypeMemberID, 0 );
      }

      public int AddEnumeratedMemberFieldType( string name, int alternativeTypeID, FieldDataType type, int enumeratedTypeMemberID, int collectionAttributeParentID )
      {
         return
            InternalAddEnumeratedMemberAttribute( 
               name, alternativeTypeID, type, enumeratedTypeMemberID, collectionAttributeParentID );
      }      
      
      /// <summary>
      /// Places the new field inside the collection field collectionAttributeParentID, with the
      /// null enumerated member.
      /// </summary>
      public int AddFieldTypeForCollection( string name, int alternativeTypeID, FieldDataType type, int collectionAttributeParentID )
      {
         return
            InternalAddEnumeratedMemberAttribute( 
               name, alternativeTypeID, type, DataConnection.DomainElementEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID, collectionAttributeParentID );
      }
      
      public HmIDCollection FieldTypeIDs( int resultRecordTypeID )
      {
         return NumericalEngineFieldTypeDataBrokerPriv.FieldTypeIDs( this, resultRecordTypeID );
      }

      /// <summary>
      /// Returns the distinct field ids under a result record type that the given engine supports.
      /// It applies two product checks: one on the engine as a whole and one per field.
      /// </summary>
      public HmIDCollection FieldTypeIDs( int resultRecordTypeID, int numericalEngineTypeID )
      {
         string activeProductFilter = DataConnection.DomainDataSetTypeDataBroker.GetActiveProductFilter( DataConnection.ActiveDataSetTypeID );

         // An empty active filter turns off product filtering. With a filter set, an engine that
         // the filter excludes yields an empty collection before any field is inspected.
         if ( !string.IsNullOrEmpty( activeProductFilter ) &&
              !FieldLibrary.GetIsFieldIncludedByProduct( DataConnection.NumericalEngineTypeDataBroker.GetFilteringByProduct( numericalEngineTypeID ), activeProductFilter ) )
         {
            //If the whole numerical engine does not fit into this product then only an empty collection should be returned.
            return new HmIDCollection( 0 );
         }

         //Filter fields for product, note this only works for native dataset types not snapshots
         MetaDataCache.ResultRecordFieldType.DefaultView.Sort = "ResultRecordTypeID";
         // FindRows matches against the view's sort column, so the Sort set just above on the
         // table's shared DefaultView must come first. That sort stays on the view after the call.
         DataRowView[] resultRecordTypeRVs = MetaDataCache.ResultRecordFieldType.DefaultView.FindRows( resultRecordTypeID );

         IDictionary<int, bool> ids = new Dictionary<int, bool>();

         for ( int i = 0; i < resultRecordTypeRVs.Length; ++i )
         {
            // Each field row's supported-engine child rows are scanned for the requested engine
            // id.
            MetaDataCache.SupportedNumericalEngineTypeRow[] supportsNumericalEngineRows = ( ( MetaDataCache.ResultRecordFieldTypeRow )resultRecordTypeRVs[i].Row ).GetSupportedNumericalEngineTypeRows();

            if ( supportsNumericalEngineRows.Length == 0 )
            {
               continue;
            }

            for ( int j = 0; j < supportsNumericalEngineRows.Length; ++j )
            {
               if ( supportsNumericalEngineRows[j].NumericalEngineTypeID == numericalEngineTypeID )
               {
                  //For fields in snapshots have to filter by the active apps filter not just all by the nei type
                  if ( ( String.IsNullOrEmpty( activeProductFilter ) || FieldLibrary.GetIsFieldIncludedByProduct( GetFilteringByProduct( supportsNumericalEngineRows[j].NumericalEngineFieldTypeID ), activeProductFilter ) ) )
                  {
                     // Using the id as a dictionary key keeps each field id once: if two rows give
                     // field 7 for engine 3, the result holds 7 a single time.
                     ids[supportsNumericalEngineRows[j].NumericalEngineFieldTypeID] = true;
                  }
               }
            }
         }

         // The result is presized to the distinct count, and its order follows dictionary
         // enumeration, which is not a defined order.
         HmIDCollection returned = new HmIDCollection( ids.Count );
         foreach ( KeyValuePair<int, bool> row in ids )
         {
            returned.Add( row.Key );
         }

         return returned;
      }

      /// <summary>
      /// Applies the same product checks as the two-argument form, but takes the candidate fields
      /// from the domain element type's field links rather than from the result record type's view.
      /// </summary>
      public HmIDCollection FieldTypeIDs( int resultRecordTypeID, int numericalEngineTypeID, int domainElementTypeID )
      {
         string activeProductFilter = DataConnection.DomainDataSetTypeDataBroker.GetActiveProductFilter( DataConnection.ActiveDataSetTypeID );

         if ( !string.IsNullOrEmpty( activeProductFilter ) &&
              !FieldLibrary.GetIsFieldIncludedByProduct( DataConnection.NumericalEngineTypeDataBroker.GetFilteringByProduct( numericalEngineTypeID ), activeProductFilter ) )
         {
            //If the whole numerical engine does not fit into this product then only an empty collection should be returned.
            return new HmIDCollection( 0 );
         }

         // The domain element row is used without a null check, so domainElementTypeID must exist
         // in the cache.
         var row = MetaDataCache.DomainElementType.FindByDomainElementTypeID( domainElementTypeID );

         MetaDataCache.DomainElementResultFieldTypeRow[] drs = row.GetDomainElementResultFieldTypeRows();

         HmIDCollection ids = new HmIDCollection( drs.Length );

         for ( int i = 0; i < drs.Length; ++i )
         {
            var drvr = drs[i];

            // Keeps only links whose field belongs to the requested result record type.
            if ( drvr.ResultRecordFieldTypeRow.ResultRecordTypeID == resultRecordTypeID )
            {
               int fieldTypeId = drvr.ResultFieldTypeID;

               //For fields in snapshots have to filter by the active apps filter not just all by the nei type
               if ( String.IsNullOrEmpty( activeProductFilter ) || FieldLibrary.GetIsFieldIncludedByProduct( GetFilteringByProduct( fieldTypeId ), activeProductFilter ) )
               {
                  // A field passes only if a support row exists for this (engine, field) pair; the
                  // typed FindBy returns null when there is none.
                  MetaDataCache.SupportedNumericalEngineTypeRow nerow = MetaDataCache.SupportedNumericalEngineType.FindByNumericalEngineTypeIDNumericalEngineFieldTypeID( numericalEngineTypeID, fieldTypeId );

                  if ( nerow != null )
                  {
                     ids.Add( fieldTypeId );
                  }
               }
            }
         }

         return ids;
      }

      /// <summary>
      /// Lists every field id that has a support row under the engine's row, with no product
      /// filtering. The engine must exist, since the row is not null-checked.
      /// </summary>
      public HmIDCollection FieldTypeIDsForNumericalEngineType( int numericalEngineTypeID )
      {
         var row = NumericalEngineTypeRowFor( numericalEngineTypeID );

         DataRow[] drs = row.GetSupportedNumericalEngineTypeRows();

         HmIDCollection ids = new HmIDCollection( drs.Length );

         for ( int i = 0; i < drs.Length; ++i )
         {
            ids.Add( ( ( MetaDataCache.SupportedNumericalEngineTypeRow )drs[i] ).NumericalEngineFieldTypeID );
         }

         return ids;
      }

      /// <summary>
      /// Works like the three-argument FieldTypeIDs without the engine and product checks: it
      /// returns every field of the result record type that is linked to the domain element type.
      /// </summary>
      public HmIDCollection FieldTypeIDsForDomainElementType( int resultRecordTypeID, int domainElementTypeID )
      {
         var row = MetaDataCache.DomainElementType.FindByDomainElementTypeID( domainElementTypeID );

         MetaDataCache.DomainElementResultFieldTypeRow[] drs = row.GetDomainElementResultFieldTypeRows();

         HmIDCollection ids = new HmIDCollection( drs.Length );

         for ( int i = 0; i < drs.Length; ++i )
         {
            var drvr = drs[i];

            if ( drvr.ResultRecordFieldTypeRow.ResultRecordTypeID == resultRecordTypeID )
            {
               ids.Add( drs[i].ResultFieldTypeID );
            }
         }

         return ids;
      }      
      
      /// <summary>
      /// Refuses fields whose enumerated member parent differs from the null member, and does so
      /// before anything is written, so no support rows are added in that case.
      /// </summary>
      public void AddSupportedNumericalEngineType( int numericalEngineTypeID, int attributeTypeID )
      {
         if ( GetEnumeratedTypeMemberParentID( attributeTypeID ) != DataConnection.DomainElementEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID )
         {
            throw new ApplicationException( TextManager.Current[ "ex_CannotAddSubTypedAttributeToDomainElementType" ] );
         }

         InternalAddSupportedNumericalEngineType( numericalEngineTypeID, attributeTypeID );
      }      
      
      /// <summary>
      /// Removes just the one (engine, field) support row. Rows that the add path created for a
      /// collection's member fields and count field are left as they are.
      /// </summary>
      public void DropSupportedNumericalEngineType( int numericalEngineTypeID, int attributeTypeID )
      {
         var row = SupportedNumericalEngineTypeRowFor( numericalEngineTypeID, attributeTypeID );

         MetaDataCache.SupportedNumericalEngineType.RemoveSupportedNumericalEngineTypeRow( row );
      }

      /// <summary>
      /// The view is sorted on NumericalEngineFieldTypeID, so the argument is matched against that
      /// column and the engine type ids of the matching support rows are returned.
      /// </summary>
      public HmIDCollection SupportedNumericalEngineTypeIDs( int numericalEngineTypeID )
      {
         MetaDataCache.SupportedNumericalEngineType.DefaultView.Sort = "NumericalEngineFieldTypeID";
         DataRowView[] rvs = MetaDataCache.SupportedNumericalEngineType.DefaultView.FindRows( numericalEngineTypeID );

         HmIDCollection ids = new HmIDCollection( rvs.Length );

         for ( int i = 0; i < rvs.Length; ++i )
         {
            var row = ( MetaDataCache.SupportedNumericalEngineTypeRow )rvs[i].Row;

            ids.Add( row.NumericalEngineTypeID );
         }

         return ids;
      }
      
      /// <summary>
      /// For each domain element type linked to the field, adds that type and, recursively, all its
      /// child types.
      /// </summary>
      public HmIDCollection SupportedDomainElementTypeIDs( int resultFieldTypeID )
      {
         MetaDataCache.DomainElementResultFieldTypeRow[] drs = ResultRecordFieldTypeRowFor( resultFieldTypeID ).GetDomainElementResultFieldTypeRows();

         HmIDCollection ids = new HmIDCollection( drs.Length );

         for ( int i = 0; i < drs.Length; ++i )
         {
            AddDomainElementTypeIDWithChildren( ids, drs[i].DomainElementTypeID );
         }

         return ids;
      }

      /// <summary>
      /// Uses the same guard as AddSupportedNumericalEngineType, so only fields with the null
      /// enumerated member parent may be linked.
      /// </summary>
      public void AddSupportedDomainElementType( int domainElementTypeID, int attributeTypeID )
      {
         if ( GetEnumeratedTypeMemberParentID( attributeTypeID ) != DataConnection.DomainElementEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID )
         {
            throw new ApplicationException( TextManager.Current[ "ex_CannotAddSubTypedAttributeToDomainElementType" ] );
         }

         InternalAddSupportedDomainElementType( domainElementTypeID, attributeTypeID );
      }

      public void DropSupportedDomainElementType( int domainElementTypeID, int attributeTypeID )
      {
         var row = MetaDataCache.DomainElementResultFieldType.FindByDomainElementTypeIDResultFieldTypeID( domainElementTypeID, attributeTypeID );

         MetaDataCache.DomainElementResultFieldType.RemoveDomainElementResultFieldTypeRow( row );
      }      

      /// <summary>
      /// Passes arguments to FindBy in (domain element, field) order, the reverse of this method's
      /// parameters.
      /// </summary>
      public bool SupportsDomainElementTypeID( int fieldTypeID, int domainElementTypeID )
      {
         return MetaDataCache.DomainElementResultFieldType.FindByDomainElementTypeIDResultFieldTypeID( domainElementTypeID, fieldTypeID ) != null;
      }

      /// <summary>
      /// Builds a table for a collection field. GetName and the two private name providers are
      /// passed as callbacks so the library can name the field's table and its enumerated member
      /// tables.
      /// </summary>
      public DataTable GetCollectionDataTable( int fieldTypeID, int resultRecordTypeID )
      {
         return DataLibrary.NewCollectionFieldDataTable( MetaDataCache.FieldType.FindByFieldTypeID( fieldTypeID ), resultRecordTypeID, "ParentRowID", GetName, FieldTypeDataTableNameProvider, EnumeratedMemberDataTableNameProvider );
      }

      /// <summary>
      /// Collection children take the time-variant flag of their top-level ancestor. For field 12
      /// whose parent is 5, where 5 has parent 0, the flag is read from field 5's result record
      /// row.
      /// </summary>
      public bool GetIsTimeVariant( int fieldTypeID )
      {
         int collectionFieldTypeParentId = GetCollectionFieldTypeParentID( fieldTypeID );
         if ( collectionFieldTypeParentId == 0 )
         {
            return ResultRecordFieldTypeRowFor( fieldTypeID ).IsTimeVariant;
         }

         return GetIsTimeVariant( collectionFieldTypeParentId );
      }

      public void SetIsTimeVariant( int fieldTypeID, bool isTimeVariant )
      {
         NumericalEngineFieldTypeDataBrokerPriv.SetIsTimeVariant( this, fieldTypeID, isTimeVariant );
      }

      /// <summary>
      /// Only top-level fields carry an expression; a field with a collection parent throws
      /// NotSupportedException.
      /// </summary>
      public string GetExpression( int fieldTypeID )
      {
         int collectionFieldTypeParentId = GetCollectionFieldTypeParentID( fieldTypeID );
         if ( collectionFieldTypeParentId == 0 )
         {
            return ResultRecordFieldTypeRowFor( fieldTypeID ).Expression;
         }

         throw new NotSupportedException();
      }

      /// <summary>
      /// Writes only to top-level fields that are not collections. Collection fields and collection
      /// children throw NotSupportedException.
      /// </summary>
      public void SetExpression( int fieldTypeID, string expression )
      {
         int collectionFieldTypeParentId = GetCollectionFieldTypeParentID( fieldTypeID );
         if ( collectionFieldTypeParentId == 0 )
         {
            FieldDataType fieldDataType = GetFieldDataType( fieldTypeID );
            if ( fieldDataType == FieldDataType.Collection || fieldDataType == FieldDataType.Collection )
            {
               throw new NotSupportedException();
            }

            ResultRecordFieldTypeRowFor( fieldTypeID ).Expression = expression;
         }
         else
         {
            throw new NotSupportedException();
         }
      }

      public ExpressionType GetExpressionType( int fieldTypeID )
      {
         int collectionFieldTypeParentId = GetCollectionFieldTypeParentID( fieldTypeID );
         if ( collectionFieldTypeParentId == 0 )
         {
            MetaDataCache.ResultRecordFieldTypeRow rrftr = ResultRecordFieldTypeRowFor( fieldTypeID );
            // A null Expression yields ExpressionType.None whatever number is stored, so a row
            // holding ExpressionType 2 with no expression reports None.
            return rrftr.IsExpressionNull() ? ExpressionType.None : ( ExpressionType )rrftr.ExpressionType;            
         }

         throw new NotSupportedException();
      }

      public void SetExpressionType( int fieldTypeID, ExpressionType expressionType )
      {
         int collectionFieldTypeParentId = GetCollectionFieldTypeParentID( fieldTypeID );
         if ( collectionFieldTypeParentId == 0 )
         {
            FieldDataType fieldDataType = GetFieldDataType( fieldTypeID );
            if ( fieldDataType == FieldDataType.Collection || fieldDataType == FieldDataType.Collection )
            {
               throw new NotSupportedException();
            }

            // Stores the enum as its integer value, which GetExpressionType casts back.
            ResultRecordFieldTypeRowFor( fieldTypeID ).ExpressionType = (int) expressionType;
         }
         else
         {
            throw new NotSupportedException();
         }
      }

      /// <summary>
      /// Passes arguments to FindBy in (engine, field) order, the reverse of this method's
      /// parameters.
      /// </summary>
      public bool NumericalEngineSupportsFieldTypeID( int fieldTypeID, int numericalEngineTypeId )
      {
         return MetaDataCache.SupportedNumericalEngineType.FindByNumericalEngineTypeIDNumericalEngineFieldTypeID( numericalEngineTypeId, fieldTypeID ) != null;
      }

      #endregion

      #region "Private"

      /// <summary>
      /// Works depth-first: the type is added before its children, and each child then adds its own
      /// children, so the whole subtree ends up in ids.
      /// </summary>
      private void AddDomainElementTypeIDWithChildren( HmIDCollection ids, int domainElementTypeID )
      {
         ids.Add( domainElementTypeID );

         var childIds = DataConnection.DomainElementTypeDataBroker.ChildIDs( domainElementTypeID, false );

         for ( int i = 0; i < childIds.Count; ++i )
         {
            AddDomainElementTypeIDWithChildren( ids, childIds[i] );
         }
      }

      private string FieldTypeDataTableNameProvider( MetaDataCache.FieldTypeRow fieldType, int resultRecordTypeID )
      {
         // Table name is "<result record name>_<field name>", for example "Wells_Rate" for field
         // Rate in result record type Wells.
         return string.Format( CultureInfo.InvariantCulture, "{0}_{1}", DataConnection.ResultRecordTypeDataBroker.GetName( resultRecordTypeID ), GetName( fieldType.FieldTypeID ) );
      }

      private string EnumeratedMemberDataTableNameProvider( MetaDataCache.EnumeratedTypeMemberRow enumeratedMember, int resultRecordTypeID )
      {
         // Member table name is "<result record name>_<member name>_MemberRecord", for example
         // "Wells_Gas_MemberRecord".
         return string.Format( CultureInfo.InvariantCulture, "{0}_{1}_MemberRecord", DataConnection.ResultRecordTypeDataBroker.GetName( resultRecordTypeID ), enumeratedMember.Name );
      }      
      
      private MetaDataCache.ModelingElementFieldTypeRow ModelingElementFieldTypeRowFor( string name, int numericalEngineTypeId )
      {
         return MetaDataCache.ModelingElementFieldType.FindByModelingElementTypeElementTypeIDName( ModelingElementType.CalculationOptions.ToString(), numericalEngineTypeId, name );
      }

      private MetaDataCache.ResultRecordFieldTypeRow ResultRecordFieldTypeRowFor( int fieldTypeId )
      {
         return MetaDataCacheLibrary.ResultRecordFieldTypeRowFor( MetaDataCache, fieldTypeId );
      }

      private MetaDataCache.ResultRecordFieldTypeRow ResultRecordFieldTypeRowFor( string name, int resultRecordTypeId )
      {
         return MetaDataCache.ResultRecordFieldType.FindByResultRecordTypeIDName( resultRecordTypeId, name );
      }

      /// <summary>
      /// The typed FindBy returns null when no row matches, and callers such as
      /// FieldTypeIDsForNumericalEngineType use the result directly.
      /// </summary>
      private MetaDataCache.NumericalEngineTypeRow NumericalEngineTypeRowFor( int numericalEngineTypeID )
      {
         return MetaDataCache.NumericalEngineType.FindByNumericalEngineTypeID( numericalEngineTypeID );
      }

      private MetaDataCache.SupportedNumericalEngineTypeRow SupportedNumericalEngineTypeRowFor( int numericalEngineTypeID, int attributeTypeID )
      {
         return MetaDataCache.SupportedNumericalEngineType.FindByNumericalEngineTypeIDNumericalEngineFieldTypeID( numericalEngineTypeID, attributeTypeID );
      }

      /// <summary>
      /// The second argument is stored as the ResultRecordTypeID of top-level fields; public
      /// callers pass it under the name alternativeTypeID.
      /// </summary>
      private int InternalAddEnumeratedMemberAttribute( string name,
                                                        int resultRecordTypeID,
                                                        FieldDataType type,
                                                        int enumeratedTypeMemberID,
                                                        int collectionAttributeParentID )
      {
         // Creates the base field type row first, because its id is the key shared by the result
         // record or collection row added next.
         int resultFieldTypeID = BasicAdd( type, enumeratedTypeMemberID, collectionAttributeParentID, false );

         // A parent of 0 marks a top-level field stored under the result record type. Any other
         // value puts the field in the collection field table with just its name.
         if ( collectionAttributeParentID == 0 )
         {
            var row = MetaDataCache.ResultRecordFieldType.NewResultRecordFieldTypeRow();
            row.ResultFieldTypeID = resultFieldTypeID;
            row.ResultRecordTypeID = resultRecordTypeID;
            row.Name = name;
            MetaDataCache.ResultRecordFieldType.AddResultRecordFieldTypeRow( row );
         }
         else
         {
            var dr = MetaDataCache.CollectionFieldType.NewCollectionFieldTypeRow();
            dr.CollectionFieldTypeID = resultFieldTypeID;
            dr.Name = name;
            MetaDataCache.CollectionFieldType.AddCollectionFieldTypeRow( dr );
         }

         // New fields start with no storage unit.
         SetStorageUnit( resultFieldTypeID, Support.Units.UnitConversionManager.UnitIndex.None );

         // A collection also gets an integer count field with default 0, named from the
         // collection: adding "Layers" also adds "LayersCount" in the same place.
         // InternalAddSupportedNumericalEngineType finds this field by that name, so the suffix
         // must match there.
         if ( type == FieldDataType.Collection )
         {
            int collectionCountFieldTypeID = BasicAdd( FieldDataType.Integer, enumeratedTypeMemberID, collectionAttributeParentID, false );

            MetaDataCache.FieldTypeRow ftr = FieldTypeRowFor( collectionCountFieldTypeID );
            ftr.DefaultValue = TypeLibrary.SerializeToString( FieldDataType.Integer, 0 );

            name = name + "Count";

            if ( collectionAttributeParentID == 0 )
            {
               var row = MetaDataCache.ResultRecordFieldType.NewResultRecordFieldTypeRow();
               row.ResultFieldTypeID = collectionCountFieldTypeID;
               row.ResultRecordTypeID = resultRecordTypeID;
               row.Name = name;
               MetaDataCache.ResultRecordFieldType.AddResultRecordFieldTypeRow( row );
            }
            else
            {
               // A nested collection's count field is added through the overload that takes the
               // field type row and the name.
               MetaDataCache.CollectionFieldType.AddCollectionFieldTypeRow( ftr, name );
            }
         }

         return resultFieldTypeID;
      }

      private void InternalAddSupportedNumericalEngineType( int numericalEngineTypeID, int attributeTypeID )
      {
         MetaDataCache.SupportedNumericalEngineTypeRow row = MetaDataCache.SupportedNumericalEngineType.NewSupportedNumericalEngineTypeRow();

         row.NumericalEngineTypeID = numericalEngineTypeID;
         row.NumericalEngineFieldTypeID = attributeTypeID;

         MetaDataCache.SupportedNumericalEngineType.AddSupportedNumericalEngineTypeRow( row );

         FieldDataType fieldDataType = GetFieldDataType( attributeTypeID );

         // For a collection, support spreads to every field type supported by each of its
         // enumerated members. The recursive call handles members that are collections themselves.
         if ( fieldDataType == FieldDataType.Collection )
         {
            HmIDCollection enumeratedTypeMemberIds = DataConnection.DomainElementFieldTypeDataBroker.GetEnumeratedTypeMemberIDs( attributeTypeID );

            var enumeratedTypeMemberDataBroker = DataConnection.DomainElementEnumeratedTypeMemberDataBroker;
            
            for ( int i = 0; i < enumeratedTypeMemberIds.Count; ++i )
            {
               HmIDCollection supportedFieldTypeIds = enumeratedTypeMemberDataBroker.SupportedFieldTypeIDs( enumeratedTypeMemberIds[i] );

               for ( int j = 0; j < supportedFieldTypeIds.Count; ++j )
               {
                  InternalAddSupportedNumericalEngineType( numericalEngineTypeID, supportedFieldTypeIds[j] );
               }
            }
         }

         // When the collection has a result record row, its count sibling is found as
         // "<name>Count" in the same result record type and linked to the engine too.
         if ( fieldDataType == FieldDataType.Collection )
         {
            MetaDataCache.ResultRecordFieldTypeRow foundRow = ResultRecordFieldTypeRowFor( attributeTypeID );
            if ( foundRow != null )
            {                  
               string countFieldTypeName = foundRow.Name + "Count";

               MetaDataCache.ResultRecordFieldTypeRow collectionCountRow =
                  MetaDataCache.ResultRecordFieldType.FindByResultRecordTypeIDName(foundRow.ResultRecordTypeID, countFieldTypeName );
               InternalAddSupportedNumericalEngineType(numericalEngineTypeID, collectionCountRow.ResultFieldTypeID);
            }
         }
      }

      /// <summary>
      /// Writes the link row without a subtype check; that check is done by the public
      /// AddSupportedDomainElementType.
      /// </summary>
      private void InternalAddSupportedDomainElementType( int domainElementTypeID, int attributeTypeID )
      {
         var row = MetaDataCache.DomainElementResultFieldType.NewDomainElementResultFieldTypeRow();

         row.DomainElementTypeID = domainElementTypeID;
         row.ResultFieldTypeID = attributeTypeID;

         MetaDataCache.DomainElementResultFieldType.AddDomainElementResultFieldTypeRow( row );
      }
      #endregion

      #region "Overrides"
      [SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "False positive on null checking tool." )]
      protected override void ChangeFieldDataType( int id, FieldDataType type )
      {
      }

      protected override void ChangeDefaultValue( int id, object value )
      {
      }

      protected override void UpdateCollectionFieldTypeIntoBinary( int fieldTypeId )
      {
      }

      #endregion
   }
}
