/*
 * Reads pond outflows from a scenario's FLD node results, for one time step or as a series. Only
 * infiltration is read from the output; evaporation is always NaN, or the NaNDoubleArray result
 * for a series. Both methods need an open reader and a valid node, and an unknown field name
 * throws.
 */
using System;
using _OutputReader = Syrofen.Calculations.Dynamic.OutputReader;

namespace Syrofen.Calculations.Dynamic.Domain
{
  /// <summary>
  /// The results <seealso cref="ResultRecordDataBroker"/> encapsulates infiltration results for ponds with FLD results.
  /// </summary>
  public class PondInfiltrationResultRecordDataBroker :FLDResultRecordDataBrokerBase
  {
    public PondInfiltrationResultRecordDataBroker( FLDResultDataConnection resultDataConnection )
      : base( resultDataConnection ,"PondInfiltrationResults" )
    {}

    public override object GetValue( int elementID ,int scenarioID ,string fieldTypeName ,int timeStep )
    {
      _OutputReader.DWOutputReader fldOutputReader = this.FLDResultDataConnection.OutputReader( scenarioID );

      // A closed reader or an invalid node gives NaN whatever the field name, so an unknown name
      // throws only for a valid node.
      if ( fldOutputReader.IsOpen() && fldOutputReader.IsNodeValid( elementID ) )
      {
        switch ( fieldTypeName )
        {
          case "PondInfiltrationResults_InfiltrationOutflow":
            // The field InfiltrationLoss is returned as infiltration outflow.
            return fldOutputReader.NodeResults.GetDoubleNodeResult( timeStep ,elementID ,_OutputReader.NodeResultFields.InfiltrationLoss );
          case "PondInfiltrationResults_EvaporationOutflow":
            // Evaporation is a known field name, so it gives NaN instead of throwing.
            return Double.NaN;
          default:
            throw new IndexOutOfRangeException();
        }
      }
      else
        return Double.NaN;
    }

    /// <summary>
    /// Follows the same order of checks as GetValue, with arrays in place of single values.
    /// </summary>
    public override Array GetValuesOverTime( int elementID ,int scenarioID ,string fieldTypeName )
    {
      _OutputReader.DWOutputReader fldOutputReader = this.FLDResultDataConnection.OutputReader( scenarioID );
      if ( fldOutputReader.IsOpen() && fldOutputReader.IsNodeValid( elementID ) )
      {
        switch ( fieldTypeName )
        {
          case "PondInfiltrationResults_InfiltrationOutflow":
            return fldOutputReader.NodeResults.GetDoubleNodeResultOverTime( elementID ,_OutputReader.NodeResultFields.InfiltrationLoss );
          case "PondInfiltrationResults_EvaporationOutflow":
            // Returns an array rather than throwing, so callers asking for evaporation get a
            // series of the usual length.
            return this.NaNDoubleArray( scenarioID );
          default:
            throw new IndexOutOfRangeException();
        }
      }
      else
        return this.NaNDoubleArray( scenarioID );
    }
  }
}
