/*
 * Returns the Froude number of a link at its middle section, for one time step or as a series.
 * Both methods need an open reader and a valid link, and then pass the calculation to
 * FLDResultLibrary. Anything else gives NaN or the NaNDoubleArray result, and an unknown field
 * name throws.
 */
using System;
using Syrofen.Calculations.Dynamic.OutputReader;
using _OutputReader = Syrofen.Calculations.Dynamic.OutputReader;

namespace Syrofen.Calculations.Dynamic.Domain
{
  /// <summary>
  /// The results <seealso cref="ResultRecordDataBroker"/> encapsulates Froude number results for links with FLD results.
  /// </summary>
  public class FroudeNumberResultsDataBroker :FLDResultRecordDataBrokerBase
  {
    public FroudeNumberResultsDataBroker( FLDResultDataConnection resultDataConnection )
      : base( resultDataConnection ,"FroudeNumberResults" )
    {}

    public override object GetValue( int elementID ,int scenarioID ,string fieldTypeName ,int timeStep )
    {
      _OutputReader.DWOutputReader fldOutputReader = this.FLDResultDataConnection.OutputReader( scenarioID );
      // Nodes and other non-link elements give NaN here rather than an exception.
      if ( fldOutputReader.IsOpen() && fldOutputReader.IsLinkValid( elementID ) )
      {
        switch ( fieldTypeName )
        {
          case "FroudeNumberResults_FroudeNumber":
            // The scenario ID is passed along with the reader, so the library call can use
            // scenario data beyond this reader.
            return FLDResultLibrary.GetFroudeNumber( fldOutputReader ,elementID ,scenarioID ,timeStep ,SectionPositions.MiddleSection );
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
      // The same checks as GetValue apply, but a failure returns an array so that callers
      // expecting a series still get one.
      if ( fldOutputReader.IsOpen() && fldOutputReader.IsLinkValid( elementID ) )
      {
        switch ( fieldTypeName )
        {
          case "FroudeNumberResults_FroudeNumber":
            return FLDResultLibrary.GetFroudeNumberOverTime( fldOutputReader ,elementID ,scenarioID, SectionPositions.MiddleSection );
          default:
            throw new IndexOutOfRangeException();
        }
      }
      else
        return this.NaNDoubleArray( scenarioID );
    }
  }
}
