/*
 * Serves carryover-flow results for gravity nodes. It resolves the scenario's gravity output
 * reader and passes the requested field name and time step straight through, returning double.NaN
 * when the reader is not open or the node is not valid in it.
 */
namespace Syrofen.Calculations.Melrevik.Domain
{
  #region Using Directives

  using Syrofen.Calculations.StormSewer.Domain;
  using Syrofen.Domain;
  using Syrofen.Calculations.StormSewer.OutputReader;

  #endregion

  public class GVFCarryoverFlowRecordDataBroker : StormSewerResultRecordDataBrokerBase
  {
    #region Construction

    public GVFCarryoverFlowRecordDataBroker( MelrevikResultDataConnection resultDataConnection )
      : base( resultDataConnection, "GVFCarryoverFlowResults" )
    { }

    #endregion

    #region Member Overrides

    public override object GetValue( int elementID, int scenarioID, string fieldTypeName, int timeStep )
    {
      IGravityOutputReaderWrapper outputReaderWrapper = ( IGravityOutputReaderWrapper ) StormSewerResultDataConnection.GetOutputReaderFor( scenarioID );
      GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor( scenarioID );

      // Both checks must pass before any read; if either fails, the caller gets NaN rather than a
      // reader call.
      if ( outputReader.IsOpen() && outputReader.IsGravityNodeValid( elementID ) )
      {
        return outputReader.GetDoubleResult( timeStep, ElementResultType.GravityNode, elementID, fieldTypeName );
      }
      else
        return ( double.NaN );
    }

    #endregion
  }
}
