/*
 * Fetches one system flow result for an element and scenario from the scenario's gravity output
 * reader, returning double.NaN whenever no result applies. GetValue routes by element kind:
 * outfall boundaries are summed from their incoming conduits through further GetValue calls,
 * headwalls are routed by their derived boundary type, and gravity nodes, conduits and boundaries
 * each read a different result table. Conduits answer flow time and intensity themselves and pass
 * other fields to their upstream node. The reader must be open, or every query yields NaN.
 */
using Syrofen.Calculations.GVFResultReader;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Melrevik.Domain
{
  /// <summary>
  /// The Melrevik system flow result record data broker.
  /// </summary>
  public class GVFSystemFlowRecordDataBroker : Calculations.StormSewer.Domain.StormSewerResultRecordDataBrokerBase
  {
    /// <summary>
    /// Boundary flow times above this threshold are reported as NaN.
    /// </summary>
    private const double LargeValue = 9e10;

    /// <summary>
    /// Initializes a new instance of the <see cref="GVFSystemFlowRecordDataBroker"/> class.
    /// </summary>
    /// <param name="resultDataConnection">The result data connection.</param>
    public GVFSystemFlowRecordDataBroker(MelrevikResultDataConnection resultDataConnection)
      : base(resultDataConnection, "GVFSystemFlowResults")
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="GVFSystemFlowRecordDataBroker"/> class.
    /// </summary>
    /// <param name="resultDataConnection">The result data connection.</param>
    /// <param name="resultRecordName">Name of the result record.</param>
    public GVFSystemFlowRecordDataBroker(MelrevikResultDataConnection resultDataConnection, 
                                         string resultRecordName)
      : base(resultDataConnection, resultRecordName)
    {
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <param name="elementID">The element ID.</param>
    /// <param name="scenarioID">The scenario ID.</param>
    /// <param name="fieldTypeName">Typename of the field.</param>
    /// <param name="timeStep">The time step.</param>
    /// <returns></returns>
    public override object GetValue( int elementID,  int scenarioID, string fieldTypeName, int timeStep )
    {
      // The connection hands out a per-scenario wrapper, and the wrapper hands out the reader for
      // that scenario.
      IGravityOutputReaderWrapper wrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor( scenarioID );
      GravityOutputReaderBase newReader = wrapper.GetOutputReaderFor( scenarioID );
      if(newReader.IsOpen() == false)
        return double.NaN;

      // At most one of these flags ends up set, and it picks the table and time step used by the
      // final read.
      int resultElementID = 0;
      bool resultIsAtNodeTimestep = false;
      bool resultIsAtNodeMutentimestep = false;

      int elementType = StormSewerResultDataConnection.DomainDataSet.DomainElementTypeID( elementID );

      // This check runs before the headwall branch, so a headwall whose boundary condition type
      // qualifies is summed from its incoming conduits instead of routed by headwall boundary
      // type.
      if (IsBoundaryElementOutfall(elementID))
        return GetSystemFlowResultsFromOutfallBoundaryElement(elementID, scenarioID, newReader, fieldTypeName);

      if( elementType == (int)DomainElementType.Headwall )
      {
        // The boundary type comes from a derived result field, not from the physical input.
        IField headwallBoundaryTypeField = StormSewerResultDataConnection.DomainDataSet.DomainElementManager( (int)DomainElementType.Headwall ).ResultField( "HeadwallBoundaryType", "HeadwallNodeDerivedResults" );
        HeadwallNetworkBoundaryType headwallBoundaryType = (HeadwallNetworkBoundaryType)headwallBoundaryTypeField.GetValue( elementID );
        switch( headwallBoundaryType )
        {
          // Every headwall case reads time step 0 whatever timeStep was requested.
          case HeadwallNetworkBoundaryType.HeadElevation:
          case HeadwallNetworkBoundaryType.RENDATIATailwater:
            return newReader.GetDoubleResult( 0, ElementResultType.GravityNode, elementID, fieldTypeName );
          case HeadwallNetworkBoundaryType.Normal:
            return newReader.GetDoubleResult( 0, ElementResultType.Boundary, elementID, fieldTypeName );
          case HeadwallNetworkBoundaryType.Pond:
            // A pond boundary reports the results of its upstream pond node instead of the
            // headwall.
            object pondIDObj = StormSewerResultDataConnection.DomainDataSet.DomainElementManager( (int)DomainElementType.Headwall ).DomainElementField( "Physical_UpstreamPondID", "Physical" ).GetValue( elementID );
            int pondID = 0;
            // A null or non-int value leaves pondID at 0, so the result is NaN.
            if(pondIDObj != null && pondIDObj is int)
              pondID = (int)pondIDObj;

            return pondID > 0 ? newReader.GetDoubleResult( 0, ElementResultType.GravityNode, pondID, fieldTypeName ) : double.NaN;
          case HeadwallNetworkBoundaryType.None:
            return double.NaN;
          default:
            return double.NaN;
        }
      }
     
      // Tables are probed in the order node, conduit, boundary, so an ID valid in more than one
      // resolves to the first match.
      if (newReader.IsGravityNodeValid( elementID ))
      {
        resultElementID = elementID;
        resultIsAtNodeTimestep = true;
      }
      else if (newReader.IsConduitValid( elementID ))
      {
        switch( fieldTypeName )
        {
          // Flow time and intensity are stored per conduit at time step 0.
          case "GVFSystemFlowResults_SystemFlowTime":
          case "GVFSystemFlowResults_SystemIntensity":
            return newReader.GetDoubleResult( 0, ElementResultType.Conduit, elementID, fieldTypeName );

          default:
            // Any other conduit field is read from the conduit's upstream node at the requested
            // time step.
            resultElementID = ((GVFHeader)newReader.Header).GetConduitUpstreamNodeId( elementID );
            resultIsAtNodeTimestep = true;
            break;
        }
      }
      else if (newReader.IsBoundaryValid( elementID ))
      {
        resultElementID = elementID;
        resultIsAtNodeMutentimestep = true;
      }
      else
        return double.NaN;

      if( resultIsAtNodeTimestep )
        return newReader.GetDoubleResult( timeStep, ElementResultType.GravityNode, resultElementID, fieldTypeName );

      if( resultIsAtNodeMutentimestep )
      {
        // Only the flow time case assigns value, because the default case returns directly.
        double value;
        switch (fieldTypeName)
        {
          case "GVFSystemFlowResults_SystemFlowTime":
            value = newReader.GetDoubleResult( 0, ElementResultType.Boundary, resultElementID, fieldTypeName );
            // For example, a stored flow time of 1e11 exceeds 9e10 and becomes NaN, while 500 is
            // returned unchanged.
            if( value > LargeValue )
              return double.NaN;
            break;
          default:
            return newReader.GetDoubleResult( timeStep, ElementResultType.Boundary, resultElementID, fieldTypeName );
        }

        return value;
      }

      return double.NaN;
    }

    /// <summary>
    /// Determines whether the element is an outfall boundary element.
    /// </summary>
    /// <param name="nodeID">The element identifier.</param>
    /// <returns>True if the element is an outfall boundary element.</returns>
    private bool IsBoundaryElementOutfall(int nodeID)
    {
      int elementTypeId = ResultDataConnection.DomainDataSet.DomainElementTypeID(nodeID);
      // Only outfall elements and headwalls can count as outfall boundaries.
      bool IsOuputBoundary = (elementTypeId == (int)DomainElementType.OutfallElementManager) ||
                              (elementTypeId == (int)DomainElementType.Headwall);

      // To be an outfall boundary, it must already be a boundary element
      if (IsOuputBoundary)
      {
        IField boundaryType = ResultDataConnection.DomainDataSet.DomainElementManager( elementTypeId )
          .DomainElementField( "BoundaryConditionType", "BoundaryCondition" );
        // Only boundary condition type 4 qualifies. The unboxing cast throws if the field holds
        // null or a non-int.
        if((int)boundaryType.GetValue( nodeID ) == 4)
          return true;
      }

      return false;
    }

    /// <summary>
    /// The result is the sum of the field over the node's incoming links, skipping pump elements
    /// and the conduit that the output header names as the node's downstream conduit. With no
    /// qualifying conduits it returns 0.
    /// </summary>
    private double GetSystemFlowResultsFromOutfallBoundaryElement(int elementID, int scenarioID, IGravityOutputReader outputReader, string fieldName)
    {
      HmIDCollection resultIds = new HmIDCollection();
      HmIDCollection inletConduits = ((IDomainDataSetSearch)ResultDataConnection.DomainDataSet).GetIncomingLinkIDsToNode(elementID);
      HmIDCollection outfallConduits = ((IDomainDataSetSearch)ResultDataConnection.DomainDataSet).GetOutcomingLinkIDsFromNode(elementID);

      // This conduit is excluded from the sum even when it appears among the incoming links.
      int outputReaderDownstreamConduitId = ((GravityOutputHeaderReader)outputReader.Header).GetNodeDownstreamConduitId(elementID);
      int conduitID = 0;
      DomainElementType conduitType;

      int nConduits = 0;
      if (inletConduits.Count > 0)
      {
        for (int count = 0; count < inletConduits.Count; count++)
        {
          conduitID = inletConduits[count];
          conduitType = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(conduitID);
          if (conduitID != outputReaderDownstreamConduitId && conduitType != DomainElementType.PumpElementManager)
          {
            resultIds.Add(conduitID);
            nConduits++;
          }
        }
      }

      double totalSystemFlow = 0;
      // Each conduit goes back through the three-argument GetValue overload. One NaN conduit
      // result makes the whole total NaN.
      foreach (int thisConduitID in resultIds)
        totalSystemFlow += (double)GetValue(thisConduitID, scenarioID, fieldName);
      return totalSystemFlow;
    }
  }
}
