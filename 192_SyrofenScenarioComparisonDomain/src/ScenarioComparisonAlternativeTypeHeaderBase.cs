/*
 * Base for the summary of one alternative type within a comparison. The comparison and alternative
 * type IDs, broker and data set are fixed at construction; the two alternative IDs, timestamp,
 * compare time and both difference counts are fetched together by one broker call the first time
 * any of them is read, then cached. InvalidateAlternativeTypeResultDiffs clears only the loaded
 * flag, so the next read queries again. Field lists are not cached: each GetAlternativeFields call
 * asks the broker again and converts the descriptors to field types.
 */
using System;
using System.Collections.Generic;
using Syrofen.ScenarioComparison.Domain.DataObjects;
using Syrofen.Domain;
using Currency = System.Int64;
using Syrofen.Support.Support;

namespace Syrofen.ScenarioComparison.Domain
{
  public abstract class ScenarioComparisonAlternativeTypeHeaderBase : IScenarioComparisonAlternativeTypeHeader
  {
    int comparisonID;
    DateTime timeStamp;
    TimeSpan compareTime;
    /// <summary>
    /// False until the header data has been loaded; every lazy getter below checks it.
    /// </summary>
    bool stateInitialized;

    int alternativeID1;
    int alternativeID2;
    int alternativeTypeID;
    int fieldDifferentCount;
    IDomainDataSet domainDataSet;

    int domainElementDifferentCount;
    IScenarioComparisonResultConnectionDataBroker dataBroker;

    /// <summary>
    /// Marks the cached header data stale without clearing the values; the next lazy getter reloads
    /// all of them from the broker.
    /// </summary>
    public void InvalidateAlternativeTypeResultDiffs()
    {
      stateInitialized = false;
    }

    public ScenarioComparisonAlternativeTypeHeaderBase(int comparisonID, int alternativeTypeID, IScenarioComparisonResultConnectionDataBroker dataBroker, IDomainDataSet domainDataSet )
    {
      stateInitialized = false;
      this.comparisonID = comparisonID;
      this.alternativeTypeID = alternativeTypeID;
      this.dataBroker = dataBroker;
      this.domainDataSet = domainDataSet;
    }
    #region IScenarioComparisonAlternativeTypeHeader Members

    /// <summary>
    /// Known from construction, so reading it never triggers a broker query.
    /// </summary>
    public int AlternativeTypeID
    {
      get
      {
        return alternativeTypeID;
      }
    }

    public int AlternativeID1
    {
      get
      {
        if( !stateInitialized )
          InitializeState();
        return alternativeID1;
      }
    }

    public int AlternativeID2
    {
      get
      {
        if( !stateInitialized )
          InitializeState();
        return alternativeID2;
      }
    }

    public DateTime TimeStamp
    {
      get
      {
        if( !stateInitialized )
          InitializeState();
        return timeStamp;
      }
    }

    public TimeSpan CompareTime
    {
      get
      {
        if( !stateInitialized )
          InitializeState();
        return compareTime;
      }
    }
    
    public int FieldDifferentCount
    {
      get
      {
        if( !stateInitialized )
          InitializeState();
        return fieldDifferentCount;
      }
    }

    public int DomainElementDifferentCount
    {
      get
      {
        if( !stateInitialized )
          InitializeState();
        return domainElementDifferentCount;
      }
    }

    /// <summary>
    /// Lists the result fields across all domain element types of this alternative type, rebuilt
    /// from the broker on every call.
    /// </summary>
    public FieldTypeCollection GetAlternativeFields()
    {
      IList<KeyValuePair<int, IList<FieldTypeDescriptor>>> fieldIdentifiers = ResultConnectionDataBroker.GetAlternativeResultFields( ComparisonID, AlternativeTypeID );

      return GetFieldTypes( fieldIdentifiers );
    }

    /// <summary>
    /// Same as the parameterless overload, but the broker restricts the result to one domain
    /// element type.
    /// </summary>
    public FieldTypeCollection GetAlternativeFields( int domainElementTypeID )
    {
      IList<KeyValuePair<int, IList<FieldTypeDescriptor>>> fieldIdentifiers = ResultConnectionDataBroker.GetAlternativeResultFields( ComparisonID, AlternativeTypeID, domainElementTypeID );

      return GetFieldTypes( fieldIdentifiers );
    }

    public HmIDCollection GetDomainElementTypeIds()
    {
      return ResultConnectionDataBroker.GetDomainElementTypeIds( ComparisonID, AlternativeTypeID );
    }

    /// <summary>
    /// Converts each pair's descriptor list into a field type, resolved against this alternative
    /// type and the all-elements modeling element type; the integer keys are ignored and output
    /// order follows the input list. An empty list yields an empty collection.
    /// </summary>
    protected FieldTypeCollection GetFieldTypes( IList<KeyValuePair<int, IList<FieldTypeDescriptor>>> fieldIdentifiers )
    {
      FieldTypeCollection collection = new FieldTypeCollection( fieldIdentifiers.Count );
      
      IModelingElementType modelingElementType = DomainDataSet.DomainDataSetType().ModelingElementType( ModelingElementType.All );
      IAlternativeType alternativeType = DomainDataSet.DomainDataSetType().AlternativeType( AlternativeTypeID );
      foreach( KeyValuePair<int,IList<FieldTypeDescriptor>> fieldIdentifierPair in fieldIdentifiers )
        collection.Add( FieldTypeDescriptorLibrary.GetModelingElementFieldType( fieldIdentifierPair.Value, alternativeType, modelingElementType ) );

      return collection;
    }

    #endregion
    protected IScenarioComparisonResultConnectionDataBroker ResultConnectionDataBroker
    {
      get
      {
        return dataBroker;
      }
    }

    protected int ComparisonID
    {
      get
      {
        return comparisonID;
      }
    }

    protected IDomainDataSet DomainDataSet
    {
      get
      {
        return domainDataSet;
      }
    }

    private void InitializeState()
    {
      if( stateInitialized )
        return;
      // One call fills all six cached values through out parameters, so they always come from the
      // same broker read.
      ResultConnectionDataBroker.GetAlternativeTypeResultHeaderData( comparisonID, AlternativeTypeID, out alternativeID1, out alternativeID2, out timeStamp, out compareTime, out fieldDifferentCount, out domainElementDifferentCount);
      stateInitialized = true;
    }
  }
}
