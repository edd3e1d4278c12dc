/*
 * Base class for fields whose values are stored in alternative records. Reads and writes go
 * through the alternative record broker, keyed by element ID, by the alternative ID resolved from
 * the active scenario, and by this field's ID. A single-value write to a prototype element outside
 * a bulk operation is applied across the IDs of this alternative type's manager. Bulk SetValues
 * first turns the filters into an explicit ID list and then calls the broker, which is why
 * SetValuesImpl does nothing. Each write starts by logging the element type context.
 */
using System;
using System.Collections;
using System.Data;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataObjects.Log;

namespace Syrofen.Domain.ModelingObjects
  {
  public abstract class DomainElementFieldBase: SelectableFieldBase, IDomainElementField, IEditDomainElementField
    {
    private IAlternativeRecordDataBroker alternativeRecordDataBroker;
    /// <summary>
    /// Supplied by the constructor and returned unchanged by DomainElementType; it also scopes
    /// every bulk read, write and log call.
    /// </summary>
    private IDomainElementType  domainElementType;

    public DomainElementFieldBase( IDomainDataSet domainDataSet, 
                                       IFieldType fieldType, 
                                       IDomainElementType domainElementType,
                                       IAlternativeRecordDataBroker alternativeRecordDataBroker )
                                       : base( domainDataSet, fieldType )
      {
      this.alternativeRecordDataBroker = alternativeRecordDataBroker;
      this.domainElementType = domainElementType;
      }

    #region IDomainElementField implementation

    public virtual void SetValue( int elementID, bool makeLocal, object value )
      {
      LogSetValueContext( elementID );

      //A change to a prototype is applied to every alternative in which
      //the prototype's record is local.
      if (AlternativeRecordDataBroker.Connection.DomainDataSetDataBroker.CurrentBulkOperationState 
        == BulkOperationType.None &&
        AlternativeRecordDataBroker.Connection.PrototypeDomainElementManagerDataBroker(
        this.DomainElementType.Id).IsPrototype( elementID ))
        {
        // Each ID from the alternative manager is passed in the same argument position where the
        // other branch passes AlternativeID(), even though the local variable is named scenarioID.
        HmIDCollection derivedElementIDs = 
          DomainDataSet.AlternativeManager(this.AlternativeType.Id).ElementIDs();

        for( int index = 0; index < derivedElementIDs.Count; index++ )
          {
          int scenarioID = derivedElementIDs[ index ];

          // IDs where the record is not local are skipped. If no record is local, this write
          // changes nothing.
          if (AlternativeRecordDataBroker.IsRecordLocal( elementID, scenarioID ))
            {
            AlternativeRecordDataBroker.SetValue( elementID, scenarioID, Id, makeLocal, value );
            }
          }

        }
      else
        {
        // The non-prototype case, and any write during a bulk operation, only touches the active
        // alternative.
        AlternativeRecordDataBroker.SetValue( elementID, AlternativeID(), Id, makeLocal, value );
        }
      }

    public override void SetValues( SetValuesOperation operation, object value )
      {
      // Passes an empty filter collection, so only the system filters that
      // InitializeFilterContextCollections derives for the active scenario can apply.
      SetValues( operation, value, new FilterContextCollection() );
      }

    public override void SetValues( SetValuesOperation operation, object value,
      FilterContextCollection filterContextCollection )
      {
      LogSetValueContext( -1 );

      FilterContextCollection systemCollection, userCollection;
      int systemFilterCount;

      IScenario currentScenario = 
        (IScenario)DomainDataSet.ScenarioManager.Element( DomainDataSet.ScenarioManager.ActiveScenarioID );

      // Splits the incoming filters into system and user collections for the active scenario and
      // reports how many system filters there are; that count decides the branch below.
      FilterContextLibrary.InitializeFilterContextCollections( filterContextCollection, 0, currentScenario,
        out systemCollection, out userCollection, out systemFilterCount);

      // Elements are either ignored and excluded from operations, or included in operations.
      // If user whatever filters (or hidden, for scenario filter), use the set of excluded elements,
      // and operate on the user passed filter.
      // Else if no user filters, use the systemCollection argument as the filter.

      if( systemFilterCount > 0 || (userCollection != null && userCollection.Count > 0 ))
        {
        // If there are filters...
        using( IHmIDDelayedCollection excludedElementIDs = 
          DomainDataSet.DomainElementManager( this.DomainElementType.Id).SelectElementIDs(
          new SortContextCollection(), filterContextCollection ))
          {

          // If the filtered selection is empty, nothing is written.
          if(excludedElementIDs.Count > 0 )
            {
            // If there are any elements that are excluded by the filters...
            FilterContextCollection excludedCollection = new FilterContextCollection();             

            // The cast assumes the delayed collection is also an HmIDCollection. The using block
            // disposes it only after the broker call has finished with these IDs.
            excludedCollection.IdsToFilter = (HmIDCollection)excludedElementIDs;

            AlternativeRecordDataBroker.SetValues( AlternativeID(), Id, operation, value, excludedCollection,
              this.DomainElementType.Id );
            }
          }

        }
      else
        {
        // With no system or user filters, the system collection produced by the split is used
        // directly as the filter.
        AlternativeRecordDataBroker.SetValues( AlternativeID(), Id, operation, value, systemCollection,
          this.DomainElementType.Id );
        }

      }

    /// <summary>
    /// Resolves the record in steps: active scenario, then its alternative ID for this alternative
    /// type, then the alternative object, then that alternative's record for this element type.
    /// Unlike AlternativeID(), it ignores the IAlternativeField override.
    /// </summary>
    public virtual IAlternativeRecord AlternativeRecord()
      {
      IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(
        DomainDataSet.ScenarioManager.ActiveScenarioID ); 
      
      int alternativeID = scenario.AlternativeID( this.AlternativeType.Id ); 
      
      IAlternative alternative = (IAlternative)DomainDataSet.AlternativeManager(
        this.AlternativeType.Id ).Element( alternativeID ); 
      
      return alternative.AlternativeRecord( this.DomainElementType.Id );
      }

    public IAlternativeType AlternativeType
      {
      get
        {
        // Read from the field type on every call, not stored by this field.
        return DomainElementFieldType.AlternativeType;
        }

      }

    public IDomainElementType DomainElementType
      {
      get
        {
        return domainElementType;
        }

      }

    public IDomainElementType OwnerDomainElementType
      {
      get
        {
        // Uses the broker's element type ID rather than the domainElementType field. It looks up
        // the base parent type that supports this alternative type, then maps that ID to a type
        // object.
        int ownerDomainElementTypeID = AlternativeRecordDataBroker.Connection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(
          AlternativeRecordDataBroker.DomainElementTypeID, this.AlternativeType.Id);

        return DomainDataSet.DomainDataSetType().DomainElementType( ownerDomainElementTypeID );
        }

      }


    public virtual string TableName
      {
      get
        {
        // The table name depends on both the field type and the broker's element type.
        return DomainElementFieldType.TableName( 
          AlternativeRecordDataBroker.DomainElementTypeID);
        }
      }
    #endregion

    #region IField implementation
    public override object GetValue( int elementID )
      {
      // We need to pass in the elementID and alternativeID as parameters in this modeling engine
      // specific class because of the data layer calls.

      return AlternativeRecordDataBroker.GetValue( elementID, AlternativeID(), Id );
      }

    /// <summary>
    /// Plain IField writes always pass makeLocal as true.
    /// </summary>
    public override void SetValue( int elementID, object value )
      {
      SetValue( elementID, true, value );
      }

    public override IDictionary GetValues()
      {
      // Both bulk reads are scoped to the active alternative and to this field's element type.
      return AlternativeRecordDataBroker.GetValues( AlternativeID(), Id, 
        this.DomainElementType.Id );
      }

    public override Array GetUniqueValues()
      {
      return AlternativeRecordDataBroker.GetUniqueValues( this.DomainElementType.Id, AlternativeID(), Id );
      }

    public override object Clone()
      {
      // Returns a field fetched from the field manager by field, alternative type and element type
      // names plus the current alternative ID, rather than a copy of this object.
      return DomainDataSet.FieldManager.AlternativeField( this.Name, 
        this.AlternativeType.Name, this.DomainElementType.Name, AlternativeID() );
      }
    #endregion

    #region Properties
    protected virtual IDomainElementFieldType DomainElementFieldType
      {
      get
        {
        // A field type that is not an IDomainElementFieldType throws InvalidCastException here.
        return (IDomainElementFieldType)this.FieldType;
        }
      }

    protected virtual IAlternativeRecordDataBroker AlternativeRecordDataBroker
      {
      get
        {
        return alternativeRecordDataBroker;
        }
      }

    #endregion

    #region Business Operation methods
    protected override void SetValuesImpl( SetValuesOperation operation, object value,
      FilterContextCollection filterContextCollection )
      {
      //We do this in SetValues by using SelectElementIDs passing in the filterContextCollection
        }
    #endregion

    #region Support methods
    /// <summary>
    /// An IAlternativeField supplies its own active alternative. Every other field maps the active
    /// scenario to the alternative for its field type's alternative type.
    /// </summary>
    protected virtual int AlternativeID()
      {
      // Make sure we're not doing this for the manager...
      if( this is IAlternativeField )
        {
        return ((IAlternativeField)this).ActiveAlternativeID;
        }

      return AlternativeID( ActiveScenarioID() );
      }

    protected virtual int AlternativeID( int scenarioID )
      {
      // Asks the scenario broker which alternative the given scenario uses for this alternative
      // type.
      return this.AlternativeRecordDataBroker.Connection.ScenarioManagerDataBroker.GetAlternativeID(
        scenarioID, this.DomainElementFieldType.AlternativeType.Id );
      }

    protected virtual int ActiveScenarioID()
      {
      return this.DomainDataSet.ScenarioManager.ActiveScenarioID;
      }

	protected void LogSetValueContext(int elementID)
		{
        // Records the element ID and the element type as logging context. SetValue passes the real
        // element ID, and bulk SetValues passes -1.
        DomainElementChangeLogger.WriteDomainElementTypeLogContext(elementID, this.DomainElementType.Id);

		}
    #endregion

    } // class DomainElementFieldBase
  } // namespace Syrofen.Domain.ModelingObjects
