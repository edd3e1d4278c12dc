/*
 * Reads the lost flow of a node from a scenario's FLD node results, for one time step or as a
 * series. Each method first checks that results and node results exist, then accepts only the one
 * field name, compared ordinally. A missing result gives NaN or the NaNDoubleArray result, and any
 * other field name throws.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Syrofen.Domain.ModelingObjects;
using _OutputReader = Syrofen.Calculations.Dynamic.OutputReader;

namespace Syrofen.Calculations.Dynamic.Domain
{
  /// <summary>
  /// The results <seealso cref="ResultRecordDataBroker"/> encapsulates lost flow results for nodes with FLD results.
  /// </summary>
  public sealed class LostFlowRecordDataBroker :FLDResultRecordDataBrokerBase
  {
    public override object GetValue( int elementID ,int scenarioID ,string fieldTypeName ,int timeStep )
    {
      // The result check comes before the name check, so an unknown field with no results gives
      // NaN rather than an exception.
      if ( !this.FLDResultDataConnection.HasResults( scenarioID ) 
        || this.FLDResultDataConnection.OutputReader( scenarioID ).NodeResults == null )
        return Double.NaN;

      // The comparison is ordinal, so a difference in case is treated as an unknown field.
      if ( String.Compare( fieldTypeName ,"LostFlowResults_ResultLostFlow" ,StringComparison.Ordinal ) == 0 )
      {
        _OutputReader.DWOutputReader fldOutputReader = this.FLDResultDataConnection.OutputReader( scenarioID );
        return fldOutputReader.NodeResults.GetDoubleNodeResult( timeStep ,elementID ,_OutputReader.NodeResultFields.LostFlow );
      }
      else
        throw new IndexOutOfRangeException();
    }

    /// <summary>
    /// Unlike its siblings, this does not check that the reader is open or the node is valid before
    /// reading.
    /// </summary>
    public override Array GetValuesOverTime( int elementID ,int scenarioID ,string fieldTypeName )
    {
      if ( !this.FLDResultDataConnection.HasResults( scenarioID ) 
        || this.FLDResultDataConnection.OutputReader( scenarioID ).NodeResults == null )
        return this.NaNDoubleArray( scenarioID );

      if ( String.Compare( fieldTypeName ,"LostFlowResults_ResultLostFlow" ,StringComparison.Ordinal ) == 0 )
      {
        _OutputReader.DWOutputReader fldOutputReader = this.FLDResultDataConnection.OutputReader( scenarioID );
        // The array comes straight from the node results, so its length follows the reader's
        // series.
        return fldOutputReader.NodeResults.GetDoubleNodeResultOverTime( elementID ,_OutputReader.NodeResultFields.LostFlow );
      }
      else
        throw new IndexOutOfRangeException();
    }

    public LostFlowRecordDataBroker( FLDResultDataConnection resultDataConnection )
      : base( resultDataConnection ,"LostFlowResults" ){}
  }
}
