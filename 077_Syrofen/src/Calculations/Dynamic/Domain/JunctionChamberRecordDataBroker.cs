/*
 * Gives a junction chamber's total inflow by passing the request on to the broker registered as
 * "InflowNodeResults" under its own field name. This broker checks only that the reader is open
 * and the element is a valid node, then forwards the element, scenario and time step unchanged.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using _OutputReader = Syrofen.Calculations.Dynamic.OutputReader;

namespace Syrofen.Calculations.Dynamic.Domain
{
  /// <summary>
  /// Represents the results for scenario.
  /// </summary>
  public sealed class JunctionChamberRecordDataBroker :FLDResultRecordDataBrokerBase
  {
    public override object GetValue( int elementID ,int scenarioID ,string fieldTypeName ,int timeStep )
    {
      _OutputReader.DWOutputReader fldOutputReader = this.FLDResultDataConnection.OutputReader( scenarioID );

      // The node check is made here, so an invalid node gives NaN without the inflow broker being
      // asked.
      if (fldOutputReader.IsOpen() && fldOutputReader.IsNodeValid(elementID ))
      {
        switch ( fieldTypeName )
        {
            case "JunctionChamberResults_TotalJCInflowResult":
            // Relies on the connection having a broker named "InflowNodeResults" with the field
            // "InflowNodeResults_TotalInflowResult"; whatever that broker returns, including
            // errors, passes straight to the caller.
            return this.ResultDataConnection.ResultRecordDataBroker("InflowNodeResults").GetValue(elementID, scenarioID,"InflowNodeResults_TotalInflowResult",timeStep  );
          default:
            throw new IndexOutOfRangeException();
        }
      }
      else
        return Double.NaN;
    }

    public override Array GetValuesOverTime( int elementID ,int scenarioID ,string fieldTypeName )
    {
      _OutputReader.DWOutputReader fldOutputReader = this.FLDResultDataConnection.OutputReader( scenarioID );

      if (fldOutputReader.IsOpen() && fldOutputReader.IsNodeValid(elementID))
      {
        switch ( fieldTypeName )
        {
          case "JunctionChamberResults_TotalJCInflowResult":
          // The series is the other broker's series as returned, so its length and type follow
          // that broker.
          return this.ResultDataConnection.ResultRecordDataBroker("InflowNodeResults").GetValuesOverTime(elementID,scenarioID,"InflowNodeResults_TotalInflowResult"  );
          default:
            throw new IndexOutOfRangeException();
        }
      }
      else
        return this.NaNDoubleArray( scenarioID );
    }

    public JunctionChamberRecordDataBroker( FLDResultDataConnection resultDataConnection )
      : base( resultDataConnection ,"JunctionChamberResults" )
    {}
  }
}
