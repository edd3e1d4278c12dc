/*
 * Answers bypassed-flow queries for gravity nodes. It fetches the scenario's gravity output reader
 * and reads per-node, per-time-step values from it. The total is derived by summing two stored
 * components, and the bypass target comes from a map in the reader's header. Every other field
 * name is passed straight to the reader. A closed reader, an invalid node or an unmapped target
 * yields double.NaN.
 */
namespace Syrofen.Calculations.Melrevik.Domain
{
  #region Using Directives

  using Syrofen.Domain;
  using Syrofen.Domain.ModelingObjects;
  using Syrofen.Calculations.Support;
  using Syrofen.Calculations.GVFResultReader;
  using Syrofen.Calculations.StormSewer.Domain;
  using Syrofen.Support.Support;
  using Syrofen.Calculations.StormSewer.OutputReader;

  #endregion

  public class GVFBypassFlowRecordDataBroker : StormSewerResultRecordDataBrokerBase
  {
    #region Construction

    public GVFBypassFlowRecordDataBroker( MelrevikResultDataConnection resultDataConnection )
      : base( resultDataConnection, "GVFBypassedFlowResults" )
    { }

    #endregion

    #region Member Functions

    public override object GetValue( int elementID, int scenarioID, string fieldTypeName, int timeStep )
    {
      // The connection's reader is cast to the wrapper interface, which hands back the concrete
      // reader for the same scenario; an explicit cast throws InvalidCastException if the runtime
      // type does not match.
      IGravityOutputReaderWrapper outputReaderWrapper = ( IGravityOutputReaderWrapper ) StormSewerResultDataConnection.GetOutputReaderFor( scenarioID );
      GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor( scenarioID );

      if ( outputReader.IsOpen() && outputReader.IsGravityNodeValid( elementID ) )
      {
        switch ( fieldTypeName )
        {
          case "GVFBypassedFlowResults_BypassedTotalFlow":
          {
            // The total is not stored but summed at this time step, so 1.2 additional plus 0.8
            // rational flow gives 2.0.
            double bypassedAdditionalFlow = outputReader.GetDoubleResult( timeStep, ElementResultType.GravityNode, elementID, "GVFBypassedFlowResults_BypassedAdditionalFlow" );
            double bypassedRationalFlow = outputReader.GetDoubleResult( timeStep, ElementResultType.GravityNode, elementID, "GVFBypassedFlowResults_BypassedRationalFlow" );

            return ( bypassedAdditionalFlow + bypassedRationalFlow );
          }
          case "GVFBypassedFlowResults_BypassedTargetID":
           
            // Only nodes present in the header's map return a target. Other nodes break out of the
            // switch and reach the NaN return below it.
            if ( (( GVFHeader ) outputReader.Header).CatchbasinIdBypassTargetIdMap.Contains( elementID ) )
              return ( ( GVFHeader ) outputReader.Header ).CatchbasinIdBypassTargetIdMap[ elementID ];
            break;

          default:
            return outputReader.GetDoubleResult( timeStep, ElementResultType.GravityNode, elementID, fieldTypeName );
        }
        return ( double.NaN );
      }
      else
        return ( double.NaN );
    }

    #endregion
  }
}
