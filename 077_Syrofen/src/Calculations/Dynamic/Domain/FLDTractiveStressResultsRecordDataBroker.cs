/*
 * Reads tractive stress, hydraulic radius and two exceedance flags for a link from a scenario's
 * FLD output reader, always at the link's middle section. GetValue returns one time step and
 * GetValuesOverTime returns the whole series. Both methods first check that the scenario has
 * results and link results, then choose the reader call from the field name. The flags are stored
 * as integers and are turned into booleans by comparing them with 1.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Syrofen.Calculations.Dynamic.OutputReader;
using Syrofen.Domain.ModelingObjects;
using _OutputReader = Syrofen.Calculations.Dynamic.OutputReader;

namespace Syrofen.Calculations.Dynamic.Domain
{
  /// <summary>
  /// The results <seealso cref="ResultRecordDataBroker"/> encapsulates tractive stress results for links with FLD results.
  /// </summary>
  public sealed class FLDTractiveStressResultsRecordDataBroker :FLDResultRecordDataBrokerBase
  {
    /// <summary>
    /// The prefix passed to the base matches the start of every field name handled by the switches
    /// below.
    /// </summary>
    public FLDTractiveStressResultsRecordDataBroker( FLDResultDataConnection resultDataConnection )
      : base( resultDataConnection ,"GVFTractiveStressResults" )
    {}

    /// <summary>
    /// Unlike most sibling brokers, this returns null rather than NaN when the scenario has no
    /// results or no link results.
    /// </summary>
    public override object GetValue( int elementID ,int scenarioID ,string fieldTypeName ,int timeStep )
    {
      // OutputReader is called again below, so the null check on LinkResults assumes it returns
      // the same reader for the same scenario.
      if ( !this.FLDResultDataConnection.HasResults( scenarioID ) 
        || this.FLDResultDataConnection.OutputReader( scenarioID ).LinkResults == null )
        return null;

      _OutputReader.DWOutputReader fldOutputReader = this.FLDResultDataConnection.OutputReader( scenarioID );
      switch ( fieldTypeName )
      {
        case "GVFTractiveStressResults_CalculatedTractiveStress":
          return fldOutputReader.LinkResults.GetDoubleLinkResult( timeStep, elementID, SectionResultFields.TractiveStress, SectionPositions.MiddleSection );
        case "GVFTractiveStressResults_TractiveHydraulicRadius":
          return fldOutputReader.LinkResults.GetDoubleLinkResult( timeStep, elementID, SectionResultFields.HydraulicRadius, SectionPositions.MiddleSection );
        case "GVFTractiveStressResults_TractiveStressEverExceeded":
          // Only a stored value of exactly 1 counts as true; 0 and any other integer give false.
          int tractiveStressEverExceededAsInt = fldOutputReader.LinkResults.GetInt32LinkResult( timeStep, elementID,
            SectionResultFields.IsTractiveStressEverExceeded, SectionPositions.MiddleSection );
          return tractiveStressEverExceededAsInt == 1;
        case "GVFTractiveStressResults_TractiveStressTargetExceeded":
          int tractiveStressTargetExceededAsInt = fldOutputReader.LinkResults.GetInt32LinkResult( timeStep, elementID,
            SectionResultFields.IsTractiveStressExceeded, SectionPositions.MiddleSection );
          return tractiveStressTargetExceededAsInt == 1;
        default:
          // Any field name not listed throws, so callers must pass one of the four prefixed names
          // exactly.
          throw new IndexOutOfRangeException();
      }
    }

    /// <summary>
    /// This guard returns null, but a reader that is not open returns the NaNDoubleArray result, so
    /// callers can get either.
    /// </summary>
    public override Array GetValuesOverTime( int elementID ,int scenarioID ,string fieldTypeName )
    {
      if ( !this.FLDResultDataConnection.HasResults( scenarioID )
        || this.FLDResultDataConnection.OutputReader( scenarioID ).LinkResults == null )
        return null;

      _OutputReader.DWOutputReader fldOutputReader = this.FLDResultDataConnection.OutputReader( scenarioID );

      // A closed reader gives the NaNDoubleArray result even for the two flag fields, which
      // otherwise return bool arrays.
      if ( fldOutputReader.IsOpen() )
      {
        switch ( fieldTypeName )
        {
          case "GVFTractiveStressResults_CalculatedTractiveStress":
            return fldOutputReader.LinkResults.GetDoubleLinkResultOverTime( elementID, SectionResultFields.TractiveStress, SectionPositions.MiddleSection );
          case "GVFTractiveStressResults_TractiveHydraulicRadius":
            return fldOutputReader.LinkResults.GetDoubleLinkResultOverTime( elementID, SectionResultFields.HydraulicRadius, SectionPositions.MiddleSection );
          case "GVFTractiveStressResults_TractiveStressEverExceeded":
            int[] tractiveStressEverExceededAsInts = fldOutputReader.LinkResults.GetInt32LinkResultOverTime( elementID, SectionResultFields.IsTractiveStressEverExceeded, SectionPositions.MiddleSection );
            return ConvertIntegerArrayToBoolean( tractiveStressEverExceededAsInts );
          case "GVFTractiveStressResults_TractiveStressTargetExceeded":
            int[] tractiveStressTargetExceededAsInts = fldOutputReader.LinkResults.GetInt32LinkResultOverTime( elementID,
              SectionResultFields.IsTractiveStressExceeded, SectionPositions.MiddleSection );
            return ConvertIntegerArrayToBoolean( tractiveStressTargetExceededAsInts );
          default:
            throw new IndexOutOfRangeException();
        }
      }
      else
        return this.NaNDoubleArray( scenarioID );
    }

    /// <summary>
    /// Keeps the length and order of the input: [0, 1, 2] becomes [false, true, false], and an
    /// empty array gives an empty array.
    /// </summary>
    private bool[] ConvertIntegerArrayToBoolean( int[] integers )
    {
      bool[] results = new bool[integers.Length];
      for ( int i = 0; i < integers.Length; i++ )
      {
        results[i] = integers[i] == 1;
      }
      return results;
    }
  }
}
