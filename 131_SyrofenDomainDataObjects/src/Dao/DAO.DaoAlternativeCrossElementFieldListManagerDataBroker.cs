/*
 * Manages one collection field across many domain elements, for one alternative. Items are rows in
 * a collection table, each holding an ItemID and the RecordID of its owning element's record in an
 * alternative record table. The class edits single items and also builds the SQL used to list,
 * filter, sort, bulk-update, clear and recount them. Initialize must run before any edit, because
 * it sets the alternative and whether that alternative has a parent. In a child alternative, each
 * edit first makes the owning record local and remaps item ids. Only then are the collection row,
 * the in-memory index map and the stored count changed. Large id filters are sent in batches of at
 * most MAXIDSPERSQL ids per query.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;

using Syrofen.Domain.DaoInterop;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using IField=Syrofen.Support.Support.IField;

namespace Syrofen.Domain.DataObjects.Dao
{
  /// <summary/>
  public class DaoAlternativeCrossElementFieldListManagerDataBroker : DaoCrossElementFieldListManagerDataBrokerBase, IAlternativeCrossElementFieldListManagerDataBroker
  {
    /// <summary>
    /// Weights used to order sort and filter fields before the FROM clause is built. The values
    /// follow declaration order (0, 1, 2), so Array.Sort places fields in that order: regular
    /// fields of the current alternative type first, then its enumerated member fields, then fields
    /// of other alternative types.
    /// </summary>
    enum FieldWeight
    {
      /// <summary>
      /// Weight 0: a non-enumerated field that belongs to this collection or to the current
      /// alternative type.
      /// </summary>
      CurrentAlternativeTypeRegularCollectionField,
      /// <summary>
      /// Weight 1: an enumerated member field on the current alternative type; its value lives in a
      /// separate enumerated table.
      /// </summary>
      CurrentAlternativeTypeEnumField,
      /// <summary>
      /// Weight 2: any field not on the current alternative type. The first such field after a
      /// weight 0 table triggers the early join of the collection table in
      /// GetCrossElementFieldFromClauseQueryText.
      /// </summary>
      OtherAlternativeType
    }


    #region Fields
    /// <summary>
    /// Created lazily by the AlternativeRecordDataBroker property for the base parent type that
    /// supports the collection's alternative type.
    /// </summary>
    IAlternativeRecordDataBroker alternativeRecordDataBroker;
    /// <summary>
    /// Opened lazily by the RecordTable property and released in Dispose. It is used to Seek an
    /// element's RecordID and to supply the record table name in SQL.
    /// </summary>
    DaoRecordset recordTable;
    readonly int domainElementTypeID;
    /// <summary>
    /// Looked up once in the constructor. It is combined with enumerated member names to form
    /// enumerated table names.
    /// </summary>
    readonly string domainElementTypeName;
    int alternativeID;
    /// <summary>
    /// True when the alternative has a nonzero parent id. Add, Delete and SetValue test it before
    /// deciding whether an element's record must first be made local.
    /// </summary>
    bool isChildAlternative;
    #endregion


    #region IAlternativeCrossElementFieldListManagerDataBroker Members

    /// <summary>This initializes the data broker.</summary>
    /// <param name="alternativeID"></param>
    /// <param name="sortContexts"></param>
    /// <param name="filterContexts"></param>
    public void Initialize( int alternativeID, SortContextCollection sortContexts, FilterContextCollection filterContexts )
    {
      {
        this.alternativeID = alternativeID;

        // A nonzero parent id marks a child alternative, whose records may not yet be local to it.
        isChildAlternative =
          DataConnection.AlternativeManagerDataBroker( DomainElementCollectionFieldType.AlternativeType.Id ).GetParentID(
            AlternativeID ) != 0;
      }

      // Runs after both fields are set, so any override here that the base reaches through
      // AlternativeID sees the new alternative.
      Initialize( sortContexts, filterContexts );
    }


    /// <summary/>
    public int AlternativeID
    {
      get { return alternativeID; }
    }

    #endregion


    /// <summary>This constructor initializes the cross element field list by opening its collection table.</summary>
    /// <param name="domainElementTypeID"></param>
    /// <param name="CollectionFieldType"></param>
    /// <param name="dataConnection"></param>
    public DaoAlternativeCrossElementFieldListManagerDataBroker( int domainElementTypeID,
                                                                 IDomainElementFieldType CollectionFieldType,
                                                                 IDaoDataConnection dataConnection )
      : base(
      dataConnection, CollectionFieldType, CollectionFieldType.AlternativeType.FieldType( CollectionFieldType.Name + "Count" ) )
    {
      // The base constructor call above receives the count field type, looked up on the
      // collection's alternative type as the collection name plus "Count". For example, a
      // collection named "Items" uses "ItemsCount".
      this.domainElementTypeID = domainElementTypeID;

      // Resolved once here. EnumTableForBasic later uses it to build enumerated member table
      // names.
      domainElementTypeName = DataConnection.DomainElementTypeDataBroker.GetName( domainElementTypeID );
    }


    #region DaoCrossElementFieldListManagerDataBrokerBase Members

    /// <summary>
    /// Binds the two ids the statistics query declares: the current alternative and the domain data
    /// set that owns it.
    /// </summary>
    protected override void AssignStatisticsQueryParameters( DaoQueryDef query )
    {
      query.SetParameterValue( "[@AlternativeID]", AlternativeID );
      query.SetParameterValue( "[@DomainDataSetID]", DataConnection.DomainDataSetDataBroker.GetDomainDataSetID( AlternativeID ) );
    }


    /// <summary>
    /// A field counts as sub-enumerated when its enumerated type member parent id is nonzero. Such
    /// values are stored in an enumerated table keyed by item id instead of in the collection
    /// table.
    /// </summary>
    protected override bool IsSubEnumeratedField( int fieldTypeId )
    {
      return DataConnection.DomainElementFieldTypeDataBroker.GetEnumeratedTypeMemberParentID( fieldTypeId ) != 0;
    }


    /// <summary>
    /// Resolves the table name in three steps: the field's parent member id, then that member's
    /// name, then the table name built from DomainElementTypeName and that name. The resulting
    /// table is then opened.
    /// </summary>
    protected override DaoRecordset EnumTableForBasic( int fieldTypeId )
    {
      int etmId = DataConnection.DomainElementFieldTypeDataBroker.GetEnumeratedTypeMemberParentID( fieldTypeId );

      string etmTableName = DaoAlternativeRecordDataBrokerBase.GetDomainEnumeratedTypeMemberTableName(
        DomainElementTypeName, DataConnection.DomainElementEnumeratedTypeMemberDataBroker.GetName( etmId ) );

      return OpenTable( etmTableName );
    }


    protected override DaoRecordset NewCrossElementRecordset()
    {
      // Adds any missing enumerated rows for the active contexts first. Otherwise the inner joins
      // to enumerated tables would leave out items that have no row yet.
      CheckForLazyInitializedRows( ActiveSortContexts, ActiveFilterContexts );

      // If we're working temporarily
      // If there is no filtering or if the number of filter ids is below the threshold
      // then just go ahead and do the query with the filter ids.
      if( DataConnection.DomainDataSetDataBroker.CurrentBulkOperationState == BulkOperationType.Load 
          || ActiveFilterContexts == null 
          || ActiveFilterContexts.IdsToFilter == null
          || ActiveFilterContexts.IdsToFilter.Count < MAXIDSPERSQL )
      {
        // The single-query path is taken during a bulk Load, with no filter, or with fewer than
        // MAXIDSPERSQL filter ids. Because the test is strict, exactly MAXIDSPERSQL ids already go
        // to the batched path.
        return NewCrossElementRecordsetBasic();
      }

      // If we have a large selection of ids, loop into sets defined by the maximum
      // allowed ids per sql and union them all together.
      return NewCrossElementRecordsetForLargeSelectionSet();
    }


    /// <summary>
    /// Disposes the lazily opened record table and nulls the field, so a second call skips it. The
    /// base then releases its own resources.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( recordTable != null )
      {
        RecordTable.Dispose();
        recordTable = null;
      }

      base.Dispose( disposing );
    }

    #endregion


    #region DaoCrossElementFieldListManagerDataBrokerBase Members (guts)

    /// <summary>
    /// Appends one item to an element's collection in the current alternative and returns its
    /// index. The steps are: make the record local if needed, find the element's RecordID, insert a
    /// collection row, append to the index map, then raise both the stored count field and the
    /// cached count.
    /// </summary>
    public override int Add( int elementID )
    {
      // make the record local if needed
      if( isChildAlternative && !AlternativeRecordDataBroker.IsRecordLocal( elementID, AlternativeID ) )
      {
        // In a child alternative, a fresh local copy has its count set to the number of copied
        // items here, and the increment below then counts the item just added.
        AlternativeRecordDataBroker.MakeRecordLocal( elementID, AlternativeID );
        AlternativeRecordDataBroker.SetValue( elementID, AlternativeID, CollectionCountFieldType.Id, GetItemIDsForElementID( elementID ).Count );
      }

      // -------------------------------------------------------------------------

      RecordTable.Seek( AlternativeID, elementID );
      // Seek uses the (AlternativeID, elementID) key. The RecordID found here ties the new
      // collection row to this element's record in this alternative.
      int recordID = (int)RecordTable.GetFieldValue( "RecordID" );

      // -------------------------------------------------------------------------

      CollectionTable.AddNew();
      CollectionTable.SetFieldValue( "RecordID", recordID );
      // The ItemID is read from the pending row before Update. It keys the item in the index map
      // and in any enumerated table.
      int itemID = (int)CollectionTable.GetFieldValue( "ItemID" );
      CollectionTable.Update();

      // -------------------------------------------------------------------------

      // regardless of where we are, this is the only way to add to an item collection
      // so we just add the item and element id to the end of the list.
      IndexToItemIDMap.Add( new Pair( itemID, elementID ) );

      // -------------------------------------------------------------------------

      int recCount = (int)AlternativeRecordDataBroker.GetValue( elementID, AlternativeID, CollectionCountFieldType.Id );
      // For example, a stored count of 3 becomes 4.
      recCount++;
      AlternativeRecordDataBroker.SetValue( elementID, AlternativeID, CollectionCountFieldType.Id, recCount );

      // -------------------------------------------------------------------------

      int count = Count;
      // The returned index is the old Count. With 5 items before the call, the new item sits at
      // index 5 and the cached count becomes 6.
      SetCachedCount( count + 1 );
      //-------------------------------------------------------------------------

      return count;
    }


    /// <summary>
    /// Removes the item at an index. It reads the item and element ids from the index map, makes
    /// the element local in a child alternative, then deletes the collection row. Finally it
    /// removes the map entry and lowers both the stored count field and the cached count by one.
    /// </summary>
    public override void Delete( int index )
    {
      // get the element id for this index
      Pair pair = GetItemIDElementIDPair( index );

      // -------------------------------------------------------------------------

      int itemID = (int)pair.First;
      // itemID is passed by ref below. Making the record local gives the element's items new
      // ItemIDs, so the Seek must use the remapped id.
      int elementID = (int)pair.Second;

      // -------------------------------------------------------------------------

      if( isChildAlternative && !AlternativeRecordDataBroker.IsRecordLocal( elementID, AlternativeID ) )
        MakeRecordLocalImpl( elementID, index, ref itemID );

      // -------------------------------------------------------------------------

      CollectionTable.Seek( itemID );
      // Seek positions on the item's row, so Delete removes exactly that collection row.
      CollectionTable.Delete();

      // -------------------------------------------------------------------------

      IndexToItemIDMap.RemoveAt( index );

      // -------------------------------------------------------------------------

      int recCount = (int)AlternativeRecordDataBroker.GetValue( elementID, AlternativeID, CollectionCountFieldType.Id );
      // The stored count field on the element's record is kept in step with the rows, for example
      // 4 becomes 3.
      recCount--;
      AlternativeRecordDataBroker.SetValue( elementID, AlternativeID, CollectionCountFieldType.Id, recCount );

      // -------------------------------------------------------------------------

      int count = Count;
      SetCachedCount( count - 1 );
    }


    /// <summary>
    /// Batch delete. In a child alternative, each affected element is made local first; the base
    /// then deletes by index.
    /// </summary>
    public override void Delete( HmIDCollection indices )
    {
      if( isChildAlternative )
      {
        for( int i = 0; i < indices.Count; i++ )
        {
          // Indices are read from the map before any row is removed, so they still refer to
          // current positions.
          int index = indices[i];

          // get the element id for this index
          Pair pair = GetItemIDElementIDPair( index );

          // -------------------------------------------------------------------------

          int elementID = (int)pair.Second;

          // -------------------------------------------------------------------------

          if( !AlternativeRecordDataBroker.IsRecordLocal( elementID, AlternativeID ) )
          {
            // With itemID 0, no old id matches. The call then only records the old-to-new item id
            // mappings, and its updated itemID is not used here.
            int itemID = 0;
            MakeRecordLocalImpl( elementID, index, ref itemID );
          }
        }
      }

      // -------------------------------------------------------------------------

      base.Delete( indices );
    }


    /// <summary>
    /// Writes one field of the item at an index. In a child alternative the record is made local
    /// first, which may change itemID. Writes during a bulk Insert go straight to the collection
    /// row. A sub-enumerated field is written to its enumerated table, adding a row keyed by the
    /// item id if none exists. All other fields go to the collection row.
    /// </summary>
    public override void SetValue( int index, int fieldTypeId, string fieldTypeName, object value )
    {
      // get the element id for this index
      Pair pair = GetItemIDElementIDPair( index );

      // -------------------------------------------------------------------------

      int itemID = (int)pair.First;
      int elementID = (int)pair.Second;

      // -------------------------------------------------------------------------

      if( isChildAlternative && !AlternativeRecordDataBroker.IsRecordLocal( elementID, AlternativeID ) )
        MakeRecordLocalImpl( elementID, index, ref itemID );

      // -------------------------------------------------------------------------

      if( DataConnection.DomainDataSetDataBroker.CurrentBulkOperationState == BulkOperationType.Insert )
      {
        // During a bulk Insert no enumerated table lookup is made; the value is written to the
        // collection row under fieldTypeName.
        CollectionTable.Seek( itemID );
        CollectionTable.Edit();
        CollectionTable.SetFieldValue( fieldTypeName, value );
        CollectionTable.Update();
      }
      else if( IsSubEnumeratedField( fieldTypeId ) )
      {
        DaoRecordset etmTable = EnumTableFor( fieldTypeId );
        etmTable.Seek( itemID );

        // NoMatch means the item has no enumerated row yet, for example one that lazy
        // initialization has not yet created.
        if( etmTable.NoMatch )
        {
          etmTable.AddNew();
          etmTable.SetFieldValue( EnumTableFieldIDName, itemID ); // enum table record id is the item id
          etmTable.SetFieldValue( fieldTypeName, value );
          etmTable.Update();
        }
        else
        {
          // An enumerated row already exists, so only the one field is edited in place.
          etmTable.Edit();
          etmTable.SetFieldValue( fieldTypeName, value );
          etmTable.Update();
        }
      }
      else
      {
        CollectionTable.Seek( itemID );
        CollectionTable.Edit();
        CollectionTable.SetFieldValue( fieldTypeName, value );
        CollectionTable.Update();
      }
    }


    /// <summary>
    /// Assigns a value to one collection field for every item matched by the filter. All records
    /// are first made local, so the update touches only this alternative's rows. Missing enumerated
    /// rows are then created, and null is mapped to DBNull. The update is run once, or once per
    /// batch of ids.
    /// </summary>
    public override void SetValues( string fieldTypeName, SetValuesOperation operation, object value,
                           FilterContextCollection filterContextCollection )
    {
      MakeAllLocal();

      // The name is resolved on the collection's own field type, so fieldTypeName must name one of
      // the collection's member fields.
      IFieldType fieldType = DomainElementCollectionFieldType.CollectionFieldType( fieldTypeName );

      if( fieldType.IsEnumeratedMemberField )
      {
        // Sort contexts are passed as null, and only this field's id is checked for missing
        // enumerated rows.
        CheckForLazyInitializedRows(
          null,
          filterContextCollection,
          new int[] { fieldType.Id } );
      }

      // A null value is turned into DBNull.Value so the parameter writes a database null.
      if( value == null )
        value = DBNull.Value;

      // When no ids are being filtered or they are below the threshold go ahead and do the insert/update.
      if( filterContextCollection.IdsToFilter == null ||
          filterContextCollection.IdsToFilter.Count < MAXIDSPERSQL )
      {
        // Single statement when the filter has no id list or fewer than MAXIDSPERSQL ids.
        using(
          DaoQueryDef query =
            NewQuery( UpdateValuesQueryText( operation, fieldTypeName, filterContextCollection ) ) )
        {
          query.SetParameterValue( "[@FieldValue]", value );
          query.SetParameterValue(
            "[@DomainDataSetID]", DataConnection.DomainDataSetDataBroker.GetDomainDataSetID( alternativeID ) );
          query.SetParameterValue( "[@AlternativeID]", AlternativeID );
          query.Execute();
        }
      }
      // otherwise loop through all the ids
      else
      {
        // Batch bounds. If MAXIDSPERSQL were 1000 and there were 2500 ids, the batches would be
        // 0–999, 1000–1999 and 2000–2499; the last array's length is Math.Min(1000, 500) = 500.
        int startingPosition = 0;
        int endingPosition;

        // The loop bound reads the count of the caller's collection. Each batch clears and refills
        // the clone's IdsToFilter with that batch's ids.
        FilterContextCollection loopingFilterContextCollection = (FilterContextCollection)filterContextCollection.Clone();

        while( startingPosition < filterContextCollection.IdsToFilter.Count )
        {
          int[] ids =
            new int[Math.Min( MAXIDSPERSQL, filterContextCollection.IdsToFilter.Count - startingPosition )];

          // endingPosition is the index of the last id in this batch, so the next batch starts
          // right after it.
          endingPosition = startingPosition + ids.Length - 1;

          filterContextCollection.IdsToFilter.CopyTo( ids, 0, startingPosition, ids.Length );

          loopingFilterContextCollection.IdsToFilter.Clear();
          loopingFilterContextCollection.IdsToFilter.AddRange( ids );

          // The query text is rebuilt for each batch, because the batch ids are written into the
          // WHERE clause as an IN list.
          using( DaoQueryDef query = NewQuery( UpdateValuesQueryText( operation, fieldTypeName, loopingFilterContextCollection ) ) )
          {
            query.SetParameterValue( "[@FieldValue]", value );
            query.SetParameterValue( "[@DomainDataSetID]", DataConnection.DomainDataSetDataBroker.GetDomainDataSetID( alternativeID ) );
            query.SetParameterValue( "[@AlternativeID]", AlternativeID );

            query.Execute();
          }
          startingPosition = endingPosition + 1;
        }
      }
    }

    #endregion

    #region DaoCrossElementFieldListManagerDataBrokerBase Members (abstract)

    /// <summary>
    /// Enumerated tables key their rows by a RecordID column that holds the collection ItemID.
    /// SetValue and the lazy-row query both join on ItemID = RecordID.
    /// </summary>
    protected override string EnumTableFieldIDName
    {
      get { return "RecordID"; }
    }

    #endregion


    #region Properties

    /// <summary>
    /// The collection field type seen as a domain element field type, which exposes AlternativeType
    /// for the table-name lookups.
    /// </summary>
    protected IDomainElementFieldType DomainElementCollectionFieldType
    {
      get { return (IDomainElementFieldType)CollectionFieldType; }
    }


    /// <summary>
    /// Resolved on first use from the collection's alternative type and the base parent type that
    /// supports it, then cached in alternativeRecordDataBroker.
    /// </summary>
    protected IAlternativeRecordDataBroker AlternativeRecordDataBroker
    {
      get
      {
        // -------------------------------------------------------------------------
        // FROM: DaoModelingElementDataBroker.GetAlternativeValue
        //
        // Currently, all of these alternative field types are on the
        // base parent. I'm working off the premise that collection
        // fields will always be on the base parent alternative type.
        // -------------------------------------------------------------------------

        if( alternativeRecordDataBroker == null )
        {
          int alternativeTypeID = DomainElementCollectionFieldType.AlternativeType.Id;
          int baseParentID = 
            DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(
              DomainElementTypeID, alternativeTypeID );

          alternativeRecordDataBroker = DataConnection.AlternativeRecordDataBroker( alternativeTypeID, baseParentID );
        }
        return alternativeRecordDataBroker;
      }
    }


    /// <summary>
    /// This broker always returns null here.
    /// </summary>
    protected override IModelingElementManagerDataBroker ModelingElementManagerDataBroker
    {
      get { return null; }
    }

    #endregion


    #region Overrides

    /// <summary>
    /// The table name is built from the base parent type name, the alternative type name and the
    /// collection name. Child element types therefore share the base parent's collection table.
    /// </summary>
    protected override DaoRecordset NewCollectionTable()
    {
      //  We're assuming a collection field is on the base parent.
      // it doesn't matter that AlternativeType can be so many things,
      // the loop finds that alternative type which supports the base
      // element type as a parent type.
      int baseParentID =
        DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(
          DomainElementTypeID,
          DomainElementCollectionFieldType.AlternativeType.Id );

      string baseParentTypeName =
        DataConnection.DomainElementTypeDataBroker.GetName( baseParentID );

      string collectionTableName =
        DaoDomainElementFieldTypeDataBroker.GetCollectionAttributeTableName(
          baseParentTypeName, DomainElementCollectionFieldType.AlternativeType.Name, CollectionFieldType.Name );

      return OpenTable( collectionTableName );
    }


    /// <summary>
    /// Builds the FROM … WHERE … tail of a statistics query over the active contexts. The FROM
    /// builder fills recordAlternativeMap and the WHERE builder reads it, so the two calls must
    /// stay in this order.
    /// </summary>
    protected override string GetSelectStatisticValuesQueryTextFromAndWhereCause( int fieldTypeId, string fieldName )
    {
      int baseParentID =
        DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(
          DomainElementTypeID, DomainElementCollectionFieldType.AlternativeType.Id );

      string baseParentTypeName =
        DataConnection.DomainElementTypeDataBroker.GetName( baseParentID );

      string recordTableName =
        DaoGenericAlternativeRecordDataBroker.GetAlternativeRecordTableName(
          baseParentTypeName, DomainElementCollectionFieldType.AlternativeType.Name );

      string collectionTableName =
        DaoDomainElementFieldTypeDataBroker.GetCollectionAttributeTableName(
          baseParentTypeName, DomainElementCollectionFieldType.AlternativeType.Name, CollectionFieldType.Name );

      IDictionary recordAlternativeMap = new Hashtable();

      StringBuilder stringBuilder = new StringBuilder();
      stringBuilder.Append( GetCrossElementFieldFromClauseQueryText(
        baseParentTypeName, recordTableName, collectionTableName, collectionTableName, ActiveSortContexts, ActiveFilterContexts,
        recordAlternativeMap ) );
      stringBuilder.Append( " WHERE " );
      stringBuilder.Append( GetWhereClauseQueryText( recordTableName, recordAlternativeMap, ActiveFilterContexts ) );

      return stringBuilder.ToString();
    }


    /// <summary>
    /// Assembles SELECT, FROM, WHERE and ORDER BY into one statement. C# evaluates string.Format
    /// arguments left to right, so the FROM builder fills recordAlternativeMap before
    /// GetWhereClauseQueryText reads it.
    /// </summary>
    protected override string GetCrossElementFieldQueryText( FieldTypeCollection fieldTypes,
                                                             SortContextCollection sortContexts,
                                                             bool addSortFieldsToSelectClause,
                                                             FilterContextCollection filterContexts )
    {
      // Base parent name needs to be used because recordTable name must be the same
      // for base parent and children. Logic for alternative calculations is in GetAlternativeValue.
      int baseParentID =
        DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(
          DomainElementTypeID, DomainElementCollectionFieldType.AlternativeType.Id );

      // Base parent names are used for both the record and the collection table, so every child
      // element type resolves to the same pair.
      string baseParentTypeName =
        DataConnection.DomainElementTypeDataBroker.GetName( baseParentID );


      string recordTableName =
        DaoGenericAlternativeRecordDataBroker.GetAlternativeRecordTableName(
          baseParentTypeName, DomainElementCollectionFieldType.AlternativeType.Name );

      string collectionTableName =
        DaoDomainElementFieldTypeDataBroker.GetCollectionAttributeTableName(
          baseParentTypeName, DomainElementCollectionFieldType.AlternativeType.Name, CollectionFieldType.Name );

      IDictionary recordAlternativeMap = new Hashtable();
      return (
        string.Format(
          CultureInfo.InvariantCulture,
          "{0} FROM {1} WHERE {2} ORDER BY {3}",

          GetCrossElementFieldSelectClauseQueryText(
            fieldTypes, recordTableName, collectionTableName, sortContexts, addSortFieldsToSelectClause ),

          GetCrossElementFieldFromClauseQueryText(
            baseParentTypeName, recordTableName, collectionTableName, collectionTableName, sortContexts, filterContexts, recordAlternativeMap ),

          GetWhereClauseQueryText( recordTableName, recordAlternativeMap, filterContexts ),

          GetOrderByClauseQueryText( sortContexts ) ) );
    }

    #endregion


    #region Implementation

    /// <summary>
    /// Returns a PARAMETERS header plus a SELECT of the element id (aliased ElementID) and ItemID.
    /// During a bulk Load it adds each collection field qualified by the collection table. When
    /// asked, it also adds the sort field names. For example, a Load with fields A and B on table T
    /// adds ", T.A, T.B".
    /// </summary>
    protected string GetCrossElementFieldSelectClauseQueryText(
      FieldTypeCollection fieldTypes, string recordTableName, string collTableName, SortContextCollection sortContexts,
      bool addSortFieldsToSelectClause )
    {
      StringBuilder sb = new StringBuilder();

      if( DataConnection.DomainDataSetDataBroker.CurrentBulkOperationState == BulkOperationType.Load )
      {
        sb.Append( ", " );

        for( int n = 0; n < fieldTypes.Count; n++ )
        {
          sb.Append( 
            string.Format( 
              CultureInfo.InvariantCulture, "{0}.{1}, ", collTableName, fieldTypes[n].Name ) );
        }

        // Removes the trailing ", ". With no fields, this removes the leading separator instead
        // and leaves the buffer empty.
        sb.Remove( sb.Length - 2, 2 );
      }

      if( addSortFieldsToSelectClause && sortContexts != null && sortContexts.Count > 0 )
      {
        sb.Append( ", " );

        foreach( SortContext context in sortContexts )
        {
          sb.Append( 
            string.Format(
              CultureInfo.InvariantCulture, "{0}, ", context.Field.Name ) );
        }

        // Removes the trailing ", " after the last sort field name.
        sb.Remove( sb.Length - 2, 2 );
      }

      // By default this is getting "where recordTableName.AlternativeID = ", but other alternative ids may be required by the filter
      return string.Format(
        CultureInfo.InvariantCulture,
        "PARAMETERS [@AlternativeID] Long, [@DomainDataSetID] Long; " +
        "SELECT HMIDomainElement.DomainElementID AS {0}, ItemID {1}", "ElementID", sb );
    }


    /// <summary>
    /// Replaces HMIModelingElement.ElementID in the base clause with
    /// HMIDomainElement.DomainElementID. Every FROM clause built here joins HMIDomainElement, while
    /// HMIModelingElement is joined only when label criteria apply.
    /// </summary>
    protected override string GetOrderByClauseQueryText( SortContextCollection sortContextCollection )
    {
      string base_orderByClause = base.GetOrderByClauseQueryText( sortContextCollection );

      // I had to do this as a post-rewrite to the sql. The base SORT typically sorts
      // on the model element table which bound to replace the real order field with elementid.
      // start sorting on the actual domain field instead.
      return base_orderByClause.Replace( "HMIModelingElement.ElementID", "HMIDomainElement.DomainElementID" );
    }


    /// <summary>
    /// Builds a nested INNER JOIN chain. It starts at HMIDomainElement joined to the main record
    /// table (plus HMIModelingElement when label criteria apply) and leaves a trailing "INNER JOIN
    /// " open. Sort and filter domain fields other than Label and ElementID are weighted, sorted
    /// and joined through AddFromClauseDataTableText, which balances parentheses by inserting "("
    /// at the start. The collection table is joined on RecordID last. recordAlternativeMap collects
    /// each record table and its alternative id for the WHERE clause.
    /// </summary>
    protected string GetCrossElementFieldFromClauseQueryText( string domainElementTypeName, string recordTableName,
                                                              string collTableName, string fieldTableName,
                                                              SortContextCollection sortContexts,
                                                              FilterContextCollection filterContexts,
                                                              IDictionary recordAlternativeMap )
    {
      StringBuilder fromClause = new StringBuilder();
      // Always 0, the start of the builder. AddFromClauseDataTableText inserts each extra opening
      // parenthesis there.
      int mainInnerJoinPos = fromClause.Length;

      if( IncludesLabelCriteria() )
      {
        fromClause.Append(
          string.Format(
            CultureInfo.InvariantCulture,
            "((HMIModelingElement INNER JOIN HMIDomainElement ON HMIModelingElement.ElementID = HMIDomainElement.DomainElementID) INNER JOIN [{0}] ON HMIDomainElement.DomainElementID = [{0}].DomainElementID) INNER JOIN ",
            recordTableName ) );
      }
      else
      {
        fromClause.Append(
          string.Format(
            CultureInfo.InvariantCulture,
            "(HMIDomainElement INNER JOIN [{0}] ON HMIDomainElement.DomainElementID = [{0}].DomainElementID) INNER JOIN ",
            recordTableName ) );
      }

      // The main record table is bound to the current alternative. GetWhereClauseQueryText writes
      // its condition with [@AlternativeID] and skips this entry.
      recordAlternativeMap[recordTableName] = AlternativeID;

      // -------------------------------------------------------------------------
      string firstTableName = null;

      // At this time a record must be a nonDestructive record in order to require a join
      // to another alternative.

      int alternativeTypeID = DataConnection.DomainDataSetDataBroker.GetAlternativeTypeID( AlternativeID );
      // Default alternative type name for fields that are not element fields on another type.
      string alternativeTypeName = DataConnection.AlternativeTypeDataBroker.GetName( alternativeTypeID );
      // Keys are field table names already placed in the join, so no table is joined twice.
      IDictionary tableSet = new Hashtable();

      // Read the comments in the domain element base record set's corresponding function.
      // This has the same gist, but is for cross element collection fields, which are currently not
      // allowed to be field computers
      List<IField> filterContextFields = new List<IField>();
      List<int> fieldWeights = new List<int>();
      if( sortContexts != null )
      {
        for( int i = 0; i < sortContexts.Count; i++ )
        {
          // Label and ElementID are skipped because they are not separate tables to join.
          if( sortContexts[i].Field is IDomainField && 
            sortContexts[i].Field.Name != "Label" && 
            sortContexts[i].Field.Name != "ElementID" )
          {
            filterContextFields.Add( sortContexts[i].Field );
            fieldWeights.Add( GetFieldWeightForSortAndFilter( sortContexts[i].Field ) );
          }
        }
      }

      if( filterContexts != null )
      {
        for( int i = 0; i < filterContexts.Count; i++ )
        {
          if( filterContexts[i].Field is IDomainField && 
            filterContexts[i].Field.Name != "Label" && 
            filterContexts[i].Field.Name != "ElementID" )
          {
            filterContextFields.Add( filterContexts[i].Field );
            fieldWeights.Add( GetFieldWeightForSortAndFilter( filterContexts[i].Field ) );
          }
        }
      }

      IField[] filterContextFieldsArr = filterContextFields.ToArray();
      int[] fieldWeightsArr = fieldWeights.ToArray();
      // Array.Sort with a key array orders the fields by weight. The sort is unstable, so fields
      // of equal weight keep no guaranteed order.
      Array.Sort( fieldWeightsArr, filterContextFieldsArr );

      bool didFirst2 = false;
      bool doneWithAllRecordTable = false;

      for( int currFieldIndex = 0; currFieldIndex < filterContextFieldsArr.Length; currFieldIndex++ )
      {
        // Safe cast: only IDomainField instances were added above.
        IDomainField domainField = (IDomainField) filterContextFieldsArr[currFieldIndex];

        // -------------------------------------------------------------------------

        // If this is an enum type, then we want to go after the enum table and not
        // check the name of the table.
        string fieldTableName1 = domainField.FieldType.IsEnumeratedMemberField
                                   ? EnumTableFor( domainField.Id ).Name
                                   : CollectionTable.Name;

        // -------------------------------------------------------------------------

        // Default to AlternativeTypeName
        string fieldAltName = alternativeTypeName;
        string fieldDeName = domainElementTypeName;
        // Defaults: the current alternative type, element type name and alternative id.
        int fieldAltID = AlternativeID;

        // For an element field, its own table is used. Names come from the base parent that
        // supports the field's alternative type, and the alternative id is the one the current
        // data set's active scenario selects for that type.
        if( domainField is IDomainElementField )
        {
          IDomainElementField domainElementField = (IDomainElementField) domainField;
          int fieldAltTypeID = domainElementField.AlternativeType.Id;
          fieldDeName = DataConnection.DomainElementTypeDataBroker.GetName(
            DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID( domainElementField.DomainElementType.Id, fieldAltTypeID ) );
          fieldAltName = domainElementField.AlternativeType.Name;
          fieldTableName1 = domainElementField.TableName;
          int fieldDomainDataSetID = DataConnection.DomainDataSetDataBroker.GetDomainDataSetID( AlternativeID );
          int fieldScenarioID = DataConnection.DomainDataSetDataBroker.GetActiveScenarioID( fieldDomainDataSetID );
          fieldAltID = DataConnection.ScenarioManagerDataBroker.GetAlternativeID( fieldScenarioID, fieldAltTypeID );
        }

        if( domainField is IAlternativeField )
        {
          // An alternative field carries its own active alternative id, which overrides the id
          // chosen above.
          fieldAltID = ( (IAlternativeField)domainField ).ActiveAlternativeID;
        }


        // Join the collection table once, before the first field of another alternative type.
        if( ( !didFirst2 && fieldWeightsArr[currFieldIndex] == (int)FieldWeight.OtherAlternativeType ) & doneWithAllRecordTable )
        {
          // The last 11 characters are the trailing "INNER JOIN ". They are replaced by an ON
          // clause that joins the first record table to the collection table, closes a parenthesis
          // and reopens "INNER JOIN ".
          fromClause.Remove( fromClause.Length - 11, 11 ); // remove domainElement inner join
          fromClause.Append(
            string.Format(
              CultureInfo.InvariantCulture, " ON [{0}].RecordID = [{1}].RecordID) INNER JOIN ",
              firstTableName, collTableName ) );

          // don't want to get this join again in an even inner join
          didFirst2 = true;
        }

        // Returns true only when fieldTableName1 was not yet in tableSet, that is, when new join
        // text was added.
        bool addedTable = AddFromClauseDataTableText(
          tableSet, recordAlternativeMap, fieldAltID, fieldAltName, CollectionTable.Name, fieldTableName1,
          fieldDeName, domainElementTypeName, fromClause, mainInnerJoinPos );

        // Becomes true when the table just added was for a weight 0 field. When nothing was added,
        // the previous value is kept.
        doneWithAllRecordTable = addedTable ?
          fieldWeightsArr[currFieldIndex] == (int)FieldWeight.CurrentAlternativeTypeRegularCollectionField : doneWithAllRecordTable;

        // The map always holds the main record table from the assignment above. If no other record
        // table has been added yet, firstTableName becomes that table.
        if( firstTableName == null && recordAlternativeMap.Count == 1 )
        {
          IDictionaryEnumerator recordAlternativeMapEnumeraor = recordAlternativeMap.GetEnumerator();
          recordAlternativeMapEnumeraor.MoveNext();
          firstTableName = (string)recordAlternativeMapEnumeraor.Key;
        }
      }

      // fieldTableName is the collection table, or the table being updated when called from
      // UpdateValuesQueryText. It is joined here if no field already brought it in.
      if( !tableSet.Contains( fieldTableName ) )
      {
        // Now always add a from clause for the current collection

        AddFromClauseDataTableText( 
          tableSet, recordAlternativeMap, AlternativeID, alternativeTypeName, CollectionTable.Name,
          fieldTableName, domainElementTypeName, domainElementTypeName, fromClause, mainInnerJoinPos );

        if( firstTableName == null )
          firstTableName = recordTableName;
      }

      // Closes the chain in one of three ways. With no early collection join and no first table,
      // it joins the collection on the main record table. With a first table, it trims the
      // trailing "INNER JOIN " and joins on that table. Otherwise it trims the trailing join text.
      if( !didFirst2 )
      {
        if( firstTableName == null )
        {
          fromClause.Append(
            string.Format(
              CultureInfo.InvariantCulture,
              "[{1}] ON [{0}].RecordID = [{1}].RecordID ",
              recordTableName, collTableName ) );
        }
        else
        {
          fromClause.Remove( fromClause.Length - 11, 11 );
          fromClause.Append(
            string.Format(
              CultureInfo.InvariantCulture,
              " ON [{0}].RecordID = [{1}].RecordID ",
              firstTableName, collTableName ) );
        }
      }
      else
      {
        // Remove the last INNER JOIN because it is not required once the ids are outer joined
        fromClause.Remove( fromClause.Length - 13, 13 );
        // Leaves a space so the clause stays separated from the WHERE that callers append.
        fromClause.Append( " " );
      }
      return fromClause.ToString();
    }


    protected string GetWhereClauseQueryText( string recordTableName, IDictionary recordAlternativeMap, FilterContextCollection filterContextCollection )
    {
      StringBuilder sb = new StringBuilder();

      sb.Append( "HMIDomainElement.DomainDataSetID=[@DomainDataSetID] AND HMIDomainElement.IsDeleted = False AND HMIDomainElement.IsPrototype = False " );

      HmIDCollection dataIds = DataConnection.DomainElementTypeDataBroker.ChildIDs( DomainElementTypeID, true );
      // Adding the type itself keeps the list non-empty. For example, type 7 with children 8 and 9
      // gives "AND DomainElementTypeID IN (8,9,7) ", while no children gives "= 7".
      dataIds.Add( DomainElementTypeID );

      if( dataIds.Count == 1 )
      {
        sb.Append(
          string.Format(
            CultureInfo.InvariantCulture,
            "AND DomainElementTypeID = {0} ", DomainElementTypeID ) );
      }
      else
      {
        sb.Append( "AND DomainElementTypeID IN (" );

        for( int i = 0; i < dataIds.Count; i++ )
        {
          sb.Append( dataIds[i].ToString() );
          sb.Append( "," );
        }

        // Removes the trailing comma before closing the list.
        sb.Remove( sb.Length - 1, 1 );
        sb.Append( ") " );
      }

      // After this point, don't need to worry about polymorphic element types, because the filters
      // will either be on local variables, in which case it will be the generic element table, or on polymorphic variables
      // on a record table that is already filtered at the base element type.

      sb.Append(
        string.Format(
          CultureInfo.InvariantCulture,
          "AND [{0}].AlternativeID = [@AlternativeID] ", recordTableName ) );

      // Each record table other than the main one gets an equality on its own alternative id,
      // written as a number.
      IDictionaryEnumerator range = recordAlternativeMap.GetEnumerator();
      while( range.MoveNext() )
      {
        // We always set this record table to [@AlternativeID] earlier on
        if( (string)range.Key != recordTableName )
        {
          sb.Append(
            string.Format(
              CultureInfo.InvariantCulture,
              "AND [{0}].AlternativeID = {1} ", range.Key, range.Value ) );
        }
      }

      if( filterContextCollection != null )
      {
        sb.Append( DaoDataLibrary.GetFilteredWhereClause( filterContextCollection, "HMIDomainElement.DomainElementID" ) );
        if( filterContextCollection.AdditionalFilterSQL != null )
        {
          sb.Append( " AND " );
          sb.Append( filterContextCollection.AdditionalFilterSQL );
        }
      }
      
      // The ids are written inline. The batching callers pass at most MAXIDSPERSQL ids here.
      if( filterContextCollection != null && filterContextCollection.IdsToFilter != null &&
          filterContextCollection.IdsToFilter.Count > 0 )
      {
        sb.Append( " AND HMIDomainElement.DomainElementID IN (" );

        foreach( int id in filterContextCollection.IdsToFilter )
        {
          sb.Append( id.ToString() );
          sb.Append( "," );
        }

        // Remove excess comma
        sb.Remove( sb.Length - 1, 1 );

        sb.Append( ") " );
      }

      return sb.ToString();
    }

    #region CheckForLazyInitializedRows

    /// <summary>
    /// For each field id stored outside the collection table, selects this alternative's items that
    /// lack a row in that field's table. It then inserts a row for each, setting only RecordID to
    /// the item id, so later inner joins and Seeks find every item.
    /// </summary>
    protected override void CheckForLazyInitializedRowsImpl( HmIDCollection fieldIds )
    {
      for( int i = 0; i < fieldIds.Count; i++ )
      {
        // If it's not in the CollectionTable, it's not collection specific
        int fieldTypeId = fieldIds[i];

        // These are all alternativeField type singular enum fields/sub enum type memeber fields
        // Only works because no such operation is allowed on polymorphic fields.
        string recordTableName = RecordTable.Name;
        string collectionTableName = CollectionTable.Name;
        // A field stored in the collection table itself resolves to the collection table name and
        // is skipped.
        string enumeratedTableName = DataConnection.DomainElementFieldTypeDataBroker.GetTableName(
          fieldTypeId, DomainElementTypeID );

        // -------------------------------------------------------------------------
        // We found one...
        if( enumeratedTableName != collectionTableName )
        {
          DaoRecordset table = EnumTableFor( fieldTypeId );
          // Select the distinct items assocaited with the current resource whose
          // enum_<field> is null.

          using(
            DaoQueryDef query =
              NewQuery( LazyInitializedRowsQueryText( AlternativeID, recordTableName, collectionTableName,
                                                      enumeratedTableName ) ) )
          {
            using( DaoRecordset table2 = query.OpenRecordset( RecordsetType.OpenForwardOnly ) )
            {
              // -------------------------------------------------------------------------
              // Add the row, but don't touch it otherwise.
              while( !table2.EOF )
              {
                table.AddNew();

                // Column 0 is the ItemID selected by LazyInitializedRowsQueryText. It is stored in
                // the RecordID column named by EnumTableFieldIDName.
                table.SetFieldValue( "RecordID", table2.GetInt32FieldValue( 0 ) );

                table.Update();

                table2.MoveNext();
              }
            }
          }
        }
      }
    }
    #endregion


    #region UpdateValuesQueryText
    protected override string UpdateValuesQueryText( SetValuesOperation operation, string fieldTypeName,
                                            FilterContextCollection filterContextCollection )
    {
      {
        // Can't use temporary for bulk update at this time

        // Base parent name needs to be used because recordTable name must be the same
        // for base parent and children. Logic for alternative calculations is in GetAlternativeValue.
        int baseParentID =
          DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(
            DomainElementTypeID, DomainElementCollectionFieldType.AlternativeType.Id );

        string baseParentTypeName = DataConnection.DomainElementTypeDataBroker.GetName( baseParentID );


        string recordTableName =
          DaoGenericAlternativeRecordDataBroker.GetAlternativeRecordTableName(
            baseParentTypeName, DomainElementCollectionFieldType.AlternativeType.Name );

        string collectionTableName =
          DaoDomainElementFieldTypeDataBroker.GetCollectionAttributeTableName(
            baseParentTypeName, DomainElementCollectionFieldType.AlternativeType.Name, CollectionFieldType.Name );

        // -------------------------------------------------------------------------

        // Since this is a collection setvalues, there should only be one fieldTypeName (There is that second setvalues
        // function that doesn't filter like this though). The field needs to be one of the collection class's fields.
        IFieldType fieldType = CollectionFieldType.CollectionFieldType( fieldTypeName );
        // Enumerated member fields are updated in their own table, found for the base parent type.
        // Other fields are updated in the collection table.
        string tableToUpdateName = fieldType.IsEnumeratedMemberField
                                     ? DataConnection.DomainElementFieldTypeDataBroker.GetTableName( fieldType.Id, baseParentID )
                                     : collectionTableName;

        // -------------------------------------------------------------------------
        IDictionary recordAlternativeMap = new Hashtable();

        StringBuilder stringBuilder = new StringBuilder();

        stringBuilder.Append(
          string.Format( CultureInfo.InvariantCulture,
                         "PARAMETERS [@FieldValue] {0}, [@DomainDataSetID] Long, [@AlternativeID] Long; UPDATE {1} SET {2} WHERE {3};",
                         DaoDataLibrary.ParameterTypeFromFieldDataType( CollectionFieldType.CollectionFieldType( fieldTypeName ).FieldDataType() ),
                         GetCrossElementFieldFromClauseQueryText(
                           baseParentTypeName, recordTableName, collectionTableName, tableToUpdateName, null,
                           filterContextCollection, recordAlternativeMap ), // null means no sort context.
                         SetClause( operation, fieldTypeName, tableToUpdateName ),
                         GetWhereClauseQueryText( recordTableName, recordAlternativeMap, filterContextCollection ) ) );
        // -------------------------------------------------------------------------

        return stringBuilder.ToString();
      }
    }
    #endregion


    #region SetValues Utils
    private string SetClause( SetValuesOperation operation, string fieldName, string collTableName )
    {
      return DaoDataLibrary.SetClause( collTableName, fieldName, operation, "[@FieldValue]" );
    }
    #endregion


    #region BulkUpdateCachedCountSQLHeader
    protected override string BulkUpdateCachedCountSQLHeader
    {
      get
      {
        int alternativeTypeId = DataConnection.DomainDataSetDataBroker.GetAlternativeTypeID( AlternativeID );

        int baseParentID =
          DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(
            DomainElementTypeID, alternativeTypeId );

        return string.Format( CultureInfo.InvariantCulture,
          "PARAMETERS [@DeleteCount] Long; UPDATE {0} INNER JOIN {1} ON {0}.RecordID = {1}.RecordID SET {0}.{2} = {0}.{2} - [@DeleteCount] WHERE {1}.AlternativeID = {3} AND {1}.DomainElementID IN (",
          DataConnection.DomainElementFieldTypeDataBroker.GetTableName( CollectionCountFieldType.Id, baseParentID ),
          DaoGenericAlternativeRecordDataBroker.GetAlternativeRecordTableName(
            DataConnection.DomainElementTypeDataBroker.GetName( baseParentID ),
            DataConnection.AlternativeTypeDataBroker.GetName( alternativeTypeId ) ),
          CollectionCountFieldType.Name, AlternativeID );
      }
    }
    #endregion

    #region ClearQueryText
    /// <summary>
    /// Builds a DELETE over the same join and WHERE as the listing query, again filling
    /// recordAlternativeMap in the FROM text before the WHERE text reads it.
    /// </summary>
    protected override string ClearQueryText( FieldTypeCollection fieldTypes, SortContextCollection sortContexts,
                                     FilterContextCollection filterContexts )
    {
      int baseParentID =
        DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(
          DomainElementTypeID, DomainElementCollectionFieldType.AlternativeType.Id );

      string baseParentTypeName =
        DataConnection.DomainElementTypeDataBroker.GetName( baseParentID );


      string recordTableName =
        DaoGenericAlternativeRecordDataBroker.GetAlternativeRecordTableName(
          baseParentTypeName, DomainElementCollectionFieldType.AlternativeType.Name );

      string collectionTableName =
        DaoDomainElementFieldTypeDataBroker.GetCollectionAttributeTableName(
          baseParentTypeName, DomainElementCollectionFieldType.AlternativeType.Name, CollectionFieldType.Name );

      IDictionary recordAlternativeMap = new Hashtable();
      return string.Format(
        CultureInfo.InvariantCulture,
        "DELETE FROM {0} WHERE {1}",
        GetCrossElementFieldFromClauseQueryText(
          baseParentTypeName, recordTableName, collectionTableName, collectionTableName, sortContexts, filterContexts,
          recordAlternativeMap ),

        GetWhereClauseQueryText( recordTableName, recordAlternativeMap, filterContexts ) );
    }
    #endregion


    #region LazyInitilizedRowsQueryText
    /// <summary>
    /// Selects the collection ItemIDs whose LEFT JOIN to the enumerated table finds no row (IsNull
    /// on RecordID) and whose record belongs to the given alternative. Placeholders {0}–{3} are
    /// filled with StringBuilder.Replace, and the alternative id is written with the invariant
    /// culture.
    /// </summary>
    protected static string LazyInitializedRowsQueryText( int alternativeID, string recordPointerTableName,
                                                 string collectionTableName, string enumeratedTable )
    {
      StringBuilder sb = new StringBuilder();

      sb.Append( "SELECT {1}.ItemID FROM " );
      sb.Append( "(({1} LEFT JOIN {2} ON " );
      sb.Append( "{1}.ItemID = {2}.RecordID) INNER JOIN " );
      sb.Append( "{0} ON {1}.RecordID = {0}.RecordID) " );
      sb.Append( "WHERE IsNull({2}.RecordID)=True AND {0}.AlternativeID = {3};" );

      // -------------------------------------------------------------------------

      sb.Replace( "{0}", recordPointerTableName );
      sb.Replace( "{1}", collectionTableName );
      sb.Replace( "{2}", enumeratedTable );
      sb.Replace( "{3}", alternativeID.ToString(CultureInfo.InvariantCulture) );

      return sb.ToString();
    }
    #endregion

    /// <summary>
    /// Returns false if the table was already in the list
    /// </summary>
    /// <param name="tableSet"></param>
    /// <param name="recordAlternativeTables"></param>
    /// <param name="alternativeID"></param>
    /// <param name="alternativeTypeName"></param>
    /// <param name="collectionTableName"></param>
    /// <param name="fieldTableName"></param>
    /// <param name="fieldDomainElementTypeName"></param>
    /// <param name="domainElementTypeName"></param>
    /// <param name="sb"></param>
    /// <param name="mainInnerJoinPos"></param>
    private static bool AddFromClauseDataTableText( IDictionary tableSet, IDictionary recordAlternativeTables,
                                               int alternativeID, string alternativeTypeName,
                                                   string collectionTableName,
                                               string fieldTableName, string fieldDomainElementTypeName,
                                               string domainElementTypeName, StringBuilder sb, int mainInnerJoinPos )
    {
      // fieldTableName serves as the tableSet key. The element's record table for this field is
      // derived separately below as recordTableName2.
      string recordTableName = fieldTableName;
      bool addedTable = false;

      if( tableSet[recordTableName] == null )
      {
        string recordTableName2 = DaoGenericAlternativeRecordDataBroker.GetAlternativeRecordTableName(
          fieldDomainElementTypeName, alternativeTypeName );

        // The first time a record table appears, its alternative id is registered and a "(" is
        // inserted at the chain start. If it differs from the field table, a parenthesized join of
        // the record table to the field table is appended, closed onto HMIDomainElement and
        // followed by "INNER JOIN ".
        if( recordAlternativeTables[recordTableName2] == null )
        {
          recordAlternativeTables[recordTableName2] = alternativeID;

          // insert at start
          sb.Insert( mainInnerJoinPos, "(" );

          // Need this if because we may not need to add it twice
          if( recordTableName2 != fieldTableName )
          {
            sb.Append(
              string.Format(
                CultureInfo.InvariantCulture, "([{0}] INNER JOIN [{1}] ON [{0}].RecordID = [{1}].RecordID) " +
                                              "ON HMIDomainElement.DomainElementID = [{0}].DomainElementID) INNER JOIN ",
                recordTableName2, fieldTableName ) );
          }
        }
        else if( recordTableName2 != fieldTableName )
        {
          // The record table is already joined. The collection table is then appended as is, while
          // another field table is joined to the collection on ItemID = RecordID and the
          // collection table is marked as joined.
          if( collectionTableName == fieldTableName )
          {
            sb.Append(
              string.Format( CultureInfo.InvariantCulture, "[{0}] INNER JOIN ", fieldTableName ) );
          }
          else
          {
            sb.Append(
              string.Format(
                CultureInfo.InvariantCulture, "([{0}] INNER JOIN [{1}] ON [{0}].ItemID = [{1}].RecordID) INNER JOIN ",
                collectionTableName, fieldTableName ) );

            tableSet[collectionTableName] = true; // Only one join per collection table
          }
        }
        addedTable = true;
      }
      // Marked in every case, so a later call for the same table returns false and adds nothing.
      tableSet[recordTableName] = true;
      return addedTable;
    }


    /// <summary>
    /// Finds this alternative's non-deleted elements whose record is not yet local and makes each
    /// one local. If any changed, it re-runs Initialize so the index map picks up the new ItemIDs.
    /// </summary>
    private void MakeAllLocal()
    {
      // -------------------------------------------------------------------------

      string sql = string.Format(
        CultureInfo.InvariantCulture,
        "PARAMETERS [@AlternativeID] Long; " +
        "SELECT HMIDomainElement.DomainElementID FROM {0} INNER JOIN HMIDomainElement ON {0}.DomainElementID = HMIDomainElement.DomainElementID " +
        "WHERE AlternativeID = [@AlternativeID] AND IsLocal = False AND IsDeleted = False;", RecordTable.Name );

      // -------------------------------------------------------------------------

      using( DaoQueryDef query = NewQuery( sql ) )
      {
        query.SetParameterValue( "[@AlternativeID]", AlternativeID );

        int recordsFound = 0;

        using( DaoRecordset table = query.OpenRecordset( RecordsetType.OpenForwardOnly ) )
        {
          while( !table.EOF )
          {
            int elementID = table.GetInt32FieldValue( 0 );

            AlternativeRecordDataBroker.MakeRecordLocal( elementID, AlternativeID );

            table.MoveNext();

            recordsFound++;
          }
        }

        // Skipped when nothing was localized, so the map and cached count stay as they were.
        if( recordsFound > 0 )
          Initialize( AlternativeID, ActiveSortContexts, ActiveFilterContexts );
      }
    }


    /// <summary>
    /// Returns the element's ItemIDs in this alternative by joining the collection to the record
    /// table on RecordID. elementID and AlternativeID are formatted into the SQL as numbers.
    /// </summary>
    HmIDCollection GetItemIDsForElementID( int elementID )
    {
      string sql =
        string.Format(
          CultureInfo.InvariantCulture,
          "SELECT ItemID FROM {0} INNER JOIN {1} ON {0}.RecordID = {1}.RecordID WHERE {1}.DomainElementID = {2} AND {1}.AlternativeID = {3}",

          this.CollectionTable.Name, this.RecordTable.Name, elementID, AlternativeID );

      using( DaoQueryDef query = NewQuery( sql ) )
      {
        HmIDCollection itemIDs = new HmIDCollection();

        using( DaoRecordset table = query.OpenRecordset( RecordsetType.OpenForwardOnly ) )
        {
          table.BulkLoadData( itemIDs );
        }

        return itemIDs;
      }
    }


    /// <summary>
    /// Opens one recordset for the full listing query, without sort fields in the select list.
    /// RecordsetType comes from the base.
    /// </summary>
    DaoRecordset NewCrossElementRecordsetBasic()
    {
      using( DaoQueryDef query = NewQuery( GetCrossElementFieldQueryText( CollectionFieldType.CollectionFieldTypes(), ActiveSortContexts, false, ActiveFilterContexts ) ) )
      {
        query.SetParameterValue( "[@AlternativeID]", AlternativeID );
        query.SetParameterValue( "[@DomainDataSetID]", DataConnection.DomainDataSetDataBroker.GetDomainDataSetID( AlternativeID ) );

        return query.OpenRecordset( RecordsetType );
      }
    }


    /// <summary>
    /// Runs the listing query once per batch of filter ids. Without sorting, it writes each
    /// (ItemID, ElementID) pair straight into IndexToItemIDMap. With sorting, it gathers rows and
    /// sort values into a DataTable, sorts its DefaultView and copies pairs in sorted order. It
    /// returns the collection table itself rather than a query result.
    /// </summary>
    DaoRecordset NewCrossElementRecordsetForLargeSelectionSet()
    {
      FilterContextCollection filterContexts = ActiveFilterContexts;
      FilterContextCollection loopingFilterContextCollection = (FilterContextCollection)filterContexts.Clone();

      int startingPosition = 0;
      int endingPosition;

      // count is already set

      int index = 0;

      DataTable dataTable = null;

      if( ActiveSortContexts != null && ActiveSortContexts.Count > 0 )
      {
        // The ItemID and ElementID columns plus one typed column per sort field hold the rows for
        // sorting in memory.
        dataTable = new DataTable();

        dataTable.Columns.Add( "ItemID", typeof( Int32 ) );
        dataTable.Columns.Add( "ElementID", typeof( Int32 ) );

        foreach( SortContext context in ActiveSortContexts )
        {
          dataTable.Columns.Add( context.Field.Name, TypeLibrary.TypeFromFieldDataType( context.Field.FieldDataType ) );
        }

        dataTable.BeginLoadData();
      }
      else
      {
        // Sets a provisional count of one per filter id. It is replaced by the number of rows
        // actually read after the loop.
        SetCount( filterContexts.IdsToFilter.Count );
      }

      while( startingPosition < filterContexts.IdsToFilter.Count )
      {
        int[] ids = new int[Math.Min( MAXIDSPERSQL, filterContexts.IdsToFilter.Count - startingPosition )];

        endingPosition = startingPosition + ids.Length - 1;

        filterContexts.IdsToFilter.CopyTo( ids, 0, startingPosition, ids.Length );

        loopingFilterContextCollection.IdsToFilter.Clear();
        loopingFilterContextCollection.IdsToFilter.AddRange( ids );

        using(
          DaoQueryDef query = NewQuery( GetCrossElementFieldQueryText( CollectionFieldType.CollectionFieldTypes(), ActiveSortContexts, true, loopingFilterContextCollection ) ) )
        {
          query.SetParameterValue( "[@AlternativeID]", AlternativeID );
          query.SetParameterValue( "[@DomainDataSetID]", DataConnection.DomainDataSetDataBroker.GetDomainDataSetID( AlternativeID ) );

          using( DaoRecordset rs = query.OpenRecordset( RecordsetType.OpenForwardOnly ) )
          {
            while( !rs.EOF )
            {
              int itemID = (int)rs.GetFieldValue( "ItemID" );
              int elementID = (int)rs.GetFieldValue( "ElementID" );

              if( dataTable == null )
              {
                // Slots are written by position, so the map holds rows in batch order.
                IndexToItemIDMap[index++] = new Pair( itemID, elementID );
              }
              else
              {
                index++;
                DataRow dataRow = dataTable.NewRow();

                dataRow["ItemID"] = itemID;
                dataRow["ElementID"] = elementID;

                foreach( SortContext context in ActiveSortContexts )
                {
                  dataRow[context.Field.Name] = rs.GetFieldValue( context.Field.Name );
                }

                dataTable.Rows.Add( dataRow );
              }

              rs.MoveNext();
            }
          }
        }

        startingPosition = endingPosition + 1;
      }

      // index now equals the number of rows read across all batches.
      SetCount( index );

      if( dataTable != null )
      {
        dataTable.EndLoadData();

        StringBuilder sb = new StringBuilder();

        foreach( SortContext context in ActiveSortContexts )
        {
          sb.Append( 
            string.Format( 
              CultureInfo.InvariantCulture, "{0} {1},",
              context.Field.Name, context.SortOrder == SortOrder.Ascending ? "ASC" : "DESC" ) );
        }

        // Removes the trailing comma, giving a sort string such as "Name ASC,Size DESC".
        sb.Remove( sb.Length - 1, 1 );
        dataTable.DefaultView.Sort = sb.ToString();

        for( int i = 0; i < dataTable.DefaultView.Count; i++ )
        {
          // Positions follow the sorted view, so index i in the map is the i-th item in sort
          // order.
          IndexToItemIDMap[i] = new Pair( dataTable.DefaultView[i]["ItemID"], dataTable.DefaultView[i]["ElementID"] );
        }
      }

      return OpenTable( CollectionTable.Name );
    }


    /// <summary>
    /// An element field scores as the current type when its alternative type is the current
    /// alternative's type. A collection member field scores as current when its parent collection
    /// is this one. A current-type field gets weight 1 if enumerated and 0 otherwise; anything else
    /// gets 2. For example, a plain member of this collection yields 0.
    /// </summary>
    int GetFieldWeightForSortAndFilter( IField field )
    {
      // When we're collecting aggregated information or filtering, we want to list the weights of each field
      // in the sql in order to optimize the efficiency.
      // Fields that are on the same alternative type come first and aren't followed Inner Join;
      // Others come later and are followed inner join.
      int currentAlternativeTypeID = DataConnection.DomainDataSetDataBroker.GetAlternativeTypeID( AlternativeID );
      bool currentAlternativeType = false;

      if( field is IDomainElementField )
      {
        // Is this an alternativity field for a different element type or the same base parent element?
        currentAlternativeType = ( (IDomainElementField)field ).AlternativeType.Id == currentAlternativeTypeID;
      }
      else if( field is IDomainField && ( (IDomainField)field ).FieldType.IsCollectionMemberField )
      {
        currentAlternativeType =
          ( (IDomainField)field ).FieldType.ParentCollectionFieldType.Id == this.CollectionFieldType.Id;
      }

      FieldWeight fieldWeight;

      if( currentAlternativeType )
      {
        // Enumerated member fields come after the regular collection fields.
        if( ( (IDomainField)field ).FieldType.IsEnumeratedMemberField )
        {
          fieldWeight = FieldWeight.CurrentAlternativeTypeEnumField;
        }
        else
        {
          fieldWeight = FieldWeight.CurrentAlternativeTypeRegularCollectionField;
        }
      }
      else
      {
        // this is a domainElmenetField that has a different alternative type, so we evaluate it
        // through the regular alternative process
        fieldWeight = FieldWeight.OtherAlternativeType;
      }

      return (int)fieldWeight;
    }


    /// <summary>
    /// Reads the element's ItemIDs before and after MakeRecordLocal and pairs them by position.
    /// Each old-to-new pair is recorded in ModifiedItemIDMap, and the new id at the position of the
    /// old itemID replaces it. If no old id matches and new ids exist, itemID is re-read from the
    /// index map at index.
    /// </summary>
    void MakeRecordLocalImpl( int elementID, int index, ref int itemID )
    {
      // we need to refresh the record table and collection table after making the record
      // local, and we need to make sure that the current itemId that we have
      // maps to the current element.

      HmIDCollection existingElementItemIDs = GetItemIDsForElementID( elementID );

      // make it local
      AlternativeRecordDataBroker.MakeRecordLocal( elementID, AlternativeID );

      // get the new item ids
      HmIDCollection newElementItemIDs = GetItemIDsForElementID( elementID );

      bool foundNewItemIDMatch = false;

      for( int i = 0; i < newElementItemIDs.Count; i++ )
      {
        int oldItemID = existingElementItemIDs[i];
        int newItemID = newElementItemIDs[i];

        // Verify that one of the newitemids matches the current itemid
        if( !foundNewItemIDMatch && oldItemID == itemID )
        {
          // we found it, so set the current itemID so we wan watch the right element when
          // we delete.
          itemID = newItemID;

          foundNewItemIDMatch = true;
        }

        // -------------------------------------------------------------------------
        ModifiedItemIDMap[oldItemID] = newItemID;
      }

      // -------------------------------------------------------------------------

      if( !foundNewItemIDMatch && newElementItemIDs.Count > 0 )
      {
        itemID = (int)GetItemIDElementIDPair( index ).First;
      }
    }

    #region Child Element Properties and Methods

    /// <summary>
    /// Opened on first use from the base parent that supports the collection's alternative type,
    /// then cached in recordTable until Dispose.
    /// </summary>
    DaoRecordset RecordTable
    {
      get
      {
        if( recordTable == null )
        {
          // Currently, all of these alternative field types are on the
          // base parent. I'm working off the premise that collection
          // fields will always be on the base parent. (In this case, all of this is calculated on thw base
          // parents since the childElements that can be created don't have the fields we are accessing)
          int baseParentID =
            DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(
              DomainElementTypeID, DomainElementCollectionFieldType.AlternativeType.Id );

          string baseParentTypeName =
            DataConnection.DomainElementTypeDataBroker.GetName( baseParentID );


          string recordTableName =
            DaoGenericAlternativeRecordDataBroker.GetAlternativeRecordTableName(
              baseParentTypeName, DomainElementCollectionFieldType.AlternativeType.Name );


          recordTable = OpenTable( recordTableName );
        }
        return recordTable;
      }
    }

    #endregion Element Properties and Methods

    #endregion Implementation


    private string DomainElementTypeName
    {
      get { return domainElementTypeName; }
    }


    /// <summary>
    /// Set in the constructor. Every base parent lookup and element type filter in this class
    /// starts from this id.
    /// </summary>
    public int DomainElementTypeID
    {
      get { return domainElementTypeID; }
    }
  }
}
