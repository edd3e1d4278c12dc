/*
 * Base reader for the comparison results of one alternative type. Most queries go straight to the
 * result-connection broker, and field types are built from broker descriptors resolved against
 * this alternative type. Two lookups are cached and built together on first use: database field ID
 * to field type, and field name to database ID. Header is created once through the subclass
 * factory and reused. InvalidateAlternativeTypeResultDiffs drops both maps and resets the header's
 * loaded state, so later calls reload from the broker.
 */
using System;
using System.Collections.Generic;
using Syrofen.ScenarioComparison.Domain.DataObjects;
using Syrofen.Domain;
using Currency = System.Int64;
using Syrofen.Support.Support;

namespace Syrofen.ScenarioComparison.Domain
{
  public abstract class ScenarioComparisonAlternativeTypeReaderBase : IScenarioComparisonAlternativeTypeReader
  {
    int comparisonID;
    int alternativeTypeID;
    IDomainDataSet domainDataSet;

    /// <summary>
    /// Both maps are null until first needed and are filled together in one pass by
    /// InitializeFieldMaps.
    /// </summary>
    IDictionary<int, IFieldType> fieldTypeMap;
    IDictionary<string, int> fieldNameToDbIdMap;

    IScenarioComparisonAlternativeTypeHeader header;
    IScenarioComparisonResultConnectionDataBroker dataBroker;

    protected abstract IScenarioComparisonAlternativeTypeHeader NewScenarioComparisonAlternativeTypeHeader();

    /// <summary>
    /// Only headers deriving from ScenarioComparisonAlternativeTypeHeaderBase are reset, and the
    /// header object itself is kept; any other header implementation is left untouched by this
    /// call.
    /// </summary>
    public void InvalidateAlternativeTypeResultDiffs()
    {
      fieldTypeMap = null;
      fieldNameToDbIdMap = null;
      if( header is ScenarioComparisonAlternativeTypeHeaderBase )
        ( (ScenarioComparisonAlternativeTypeHeaderBase)header ).InvalidateAlternativeTypeResultDiffs();
    }

    public ScenarioComparisonAlternativeTypeReaderBase( int comparisonID, int alternativeTypeID, IDomainDataSet domainDataSet, IScenarioComparisonResultConnectionDataBroker dataBroker )
    {
      this.comparisonID = comparisonID;
      this.dataBroker = dataBroker;
      this.alternativeTypeID = alternativeTypeID;
      this.domainDataSet = domainDataSet;
    }

    #region IScenarioComparisonAlternativeTypeReader Members

    /// <summary>
    /// Created through the subclass factory on first read and then reused; invalidation does not
    /// replace it.
    /// </summary>
    public IScenarioComparisonAlternativeTypeHeader Header
    {
      get
      {
        if( header == null )
        {
          header = NewScenarioComparisonAlternativeTypeHeader();
        }
        return header;
      }
    }

    public HmIDCollection GetElementIDs()
    {
      return ResultConnectionDataBroker.GetDomainElementIDs( ComparisonID, AlternativeTypeID );
    }

    public HmIDCollection GetElementIDs( int domainElementTypeID )
    {
      return ResultConnectionDataBroker.GetDomainElementIDs( ComparisonID, AlternativeTypeID, domainElementTypeID );
    }

    /// <summary>
    /// System fields are fetched and converted on every call, with no caching, in the order the
    /// broker returns them.
    /// </summary>
    public FieldTypeCollection GetSystemFields()
    {
      IList<KeyValuePair<int, IList<FieldTypeDescriptor>>> list = ResultConnectionDataBroker.GetAlternativeResultSystemFields( ComparisonID, AlternativeTypeID );

      IAlternativeType alternativeType = DomainDataSet.DomainDataSetType().AlternativeType( AlternativeTypeID );
      IModelingElementType modelingElementType = DomainDataSet.DomainDataSetType().ModelingElementType( ModelingElementType.All );
      FieldTypeCollection collection = new FieldTypeCollection( list.Count );
      for( int i = 0; i < list.Count; i++ )
        collection.Add( FieldTypeDescriptorLibrary.GetModelingElementFieldType( list[i].Value, alternativeType, modelingElementType ) );

      return collection;
    }

    /// <summary>
    /// The broker supplies the database field IDs present for the element; each is resolved through
    /// the cached field-type map, so an ID missing from that map makes the dictionary indexer
    /// throw.
    /// </summary>
    public FieldTypeCollection GetFields( int elementID )
    {
      IList<int> fieldDbIds = ResultConnectionDataBroker.GetAlternativeResultFieldDbIDs( ComparisonID, AlternativeTypeID, elementID );

      FieldTypeCollection collection = new FieldTypeCollection( fieldDbIds.Count );
      for( int i = 0; i < fieldDbIds.Count; i++ )
        collection.Add( FieldType( fieldDbIds[i] ) );

      return collection;
    }

    public bool IsFieldDifferent( string fieldName, int elementID )
    {
      // When the name is unknown and the cached map is empty, the map is dropped so that the
      // FieldNameMap access below rebuilds it from the broker; a non-empty map that lacks the name
      // is not reloaded.
      if( !FieldNameMap.ContainsKey( fieldName ) && FieldNameMap.Count == 0 )
        fieldNameToDbIdMap = null;

      // A name with no field ID in this alternative type is reported as not different, without
      // asking the broker.
      if( !FieldNameMap.ContainsKey( fieldName ) )
        return false;

      int fieldDbID = FieldNameMap[fieldName];

      return ResultConnectionDataBroker.IsAlternativeFieldDifferent( ComparisonID, AlternativeTypeID, elementID, fieldDbID );
    }

    /// <summary>
    /// Lists the fields of a sub-collection for one element, converted fresh on each call like
    /// GetSystemFields.
    /// </summary>
    public FieldTypeCollection GetSubCollectionFieldTypes( IFieldType collectionFieldType, int elementID )
    {
      IList<KeyValuePair<int, IList<FieldTypeDescriptor>>> list = ResultConnectionDataBroker.GetAlternativeTypeResultSubCollectionFields( ComparisonID, AlternativeTypeID, collectionFieldType, elementID );

      IAlternativeType alternativeType = DomainDataSet.DomainDataSetType().AlternativeType( AlternativeTypeID );
      IModelingElementType modelingElementType = DomainDataSet.DomainDataSetType().ModelingElementType( ModelingElementType.All );
      FieldTypeCollection collection = new FieldTypeCollection( list.Count );
      for( int i = 0; i < list.Count; i++ )
        collection.Add( FieldTypeDescriptorLibrary.GetModelingElementFieldType( list[i].Value, alternativeType, modelingElementType ) );

      return collection;
    }

    /// <summary>
    /// Passes the nullable parent index through to the broker unchanged; how null is handled is
    /// decided by the broker.
    /// </summary>
    public IList<int> GetCollectionIndicesDiffs( IFieldType subCollectionFieldType, int elementID, int? indexAtParentCollection )
    {
      return ResultConnectionDataBroker.GetAlternativeResultCollectionIndicesDiffs( ComparisonID, AlternativeTypeID, elementID, subCollectionFieldType, indexAtParentCollection );
    }

    /// <summary>
    /// Element-independent counterpart of GetSubCollectionFieldTypes for system sub-collections.
    /// </summary>
    public FieldTypeCollection GetSubCollectionSystemFieldTypes( IFieldType collectionFieldType )
    {
      IList<KeyValuePair<int, IList<FieldTypeDescriptor>>> list = ResultConnectionDataBroker.GetAlternativeTypeResultSubCollectionSystemFields( ComparisonID, AlternativeTypeID, collectionFieldType );

      IAlternativeType alternativeType = DomainDataSet.DomainDataSetType().AlternativeType( AlternativeTypeID );
      IModelingElementType modelingElementType = DomainDataSet.DomainDataSetType().ModelingElementType( ModelingElementType.All );
      FieldTypeCollection collection = new FieldTypeCollection( list.Count );
      for( int i = 0; i < list.Count; i++ )
        collection.Add( FieldTypeDescriptorLibrary.GetModelingElementFieldType( list[i].Value, alternativeType, modelingElementType ) );

      return collection;
    }

    public IList<int> GetSystemCollectionIndicesDiffs( IFieldType subCollectionFieldType, int? indexAtParentCollection )
    {
      return ResultConnectionDataBroker.GetAlternativeResultSystemCollectionIndicesDiffs( ComparisonID, AlternativeTypeID, subCollectionFieldType, indexAtParentCollection );
    }

    #endregion


    protected IFieldType FieldType( int fieldDbId )
    {
      // Looks up a cached field type by database ID, building the maps first if needed; an unknown
      // ID throws KeyNotFoundException.
      return FieldTypeMap[fieldDbId];
    }

    protected int AlternativeTypeID
    {
      get
      {
        return alternativeTypeID;
      }
    }

    protected int ComparisonID
    {
      get
      {
        return comparisonID;
      }
    }

    protected IScenarioComparisonResultConnectionDataBroker ResultConnectionDataBroker
    {
      get
      {
        return dataBroker;
      }
    }

    protected IDomainDataSet DomainDataSet
    {
      get
      {
        return domainDataSet;
      }
    }

    protected IDictionary<string, int> FieldNameMap
    {
      get
      {
        if( fieldNameToDbIdMap == null )
          InitializeFieldMaps();
        return fieldNameToDbIdMap;
      }
    }

    protected IDictionary<int, IFieldType> FieldTypeMap
    {
      get
      {
        if( fieldTypeMap == null )
          InitializeFieldMaps();
        return fieldTypeMap;
      }
    }

    /// <summary>
    /// Both maps are sized to the broker's field count and filled from the same loop.
    /// Dictionary.Add throws if the broker returns a repeated database ID or if two fields resolve
    /// to the same name.
    /// </summary>
    private void InitializeFieldMaps()
    {
      IList<KeyValuePair<int, IList<FieldTypeDescriptor>>> fieldIdentifierList = ResultConnectionDataBroker.GetAlternativeResultFields( ComparisonID, AlternativeTypeID );

      fieldTypeMap = new Dictionary<int, IFieldType>( fieldIdentifierList.Count );
      fieldNameToDbIdMap = new Dictionary<string, int>( fieldIdentifierList.Count );

      IModelingElementType modelingElementType = DomainDataSet.DomainDataSetType().ModelingElementType( ModelingElementType.All );
      IAlternativeType alternativeType = DomainDataSet.DomainDataSetType().AlternativeType( AlternativeTypeID );
      foreach( KeyValuePair<int, IList<FieldTypeDescriptor>> fieldIdentifierPair in fieldIdentifierList )
      {
        IFieldType fieldType = FieldTypeDescriptorLibrary.GetModelingElementFieldType( fieldIdentifierPair.Value, alternativeType, modelingElementType );
        fieldTypeMap.Add( fieldIdentifierPair.Key, fieldType );
        // The name map points back to the database ID, which IsFieldDifferent needs when it asks
        // the broker.
        fieldNameToDbIdMap.Add( fieldType.Name, fieldIdentifierPair.Key );
      }
    }
  }
}
