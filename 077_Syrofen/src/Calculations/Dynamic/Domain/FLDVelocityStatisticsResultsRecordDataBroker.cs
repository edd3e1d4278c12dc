/*
 * Gives the maximum velocity of an element and the time at which it occurred, read from statistics
 * in a scenario's FLD output. Elements are sorted into three kinds in a fixed order: links listed
 * in the gutter map, other links, then nodes. Each kind uses its own statistics and dynamic result
 * tables. Any failed check or unknown field gives NaN, and series over time are not supported.
 */
using System;
using Syrofen.Calculations.Dynamic.OutputReader;
using _OutputReader = Syrofen.Calculations.Dynamic.OutputReader;

namespace Syrofen.Calculations.Dynamic.Domain
{
  /// <summary>
  /// The results <seealso cref="ResultRecordDataBroker"/> encapsulates velocity statistics results for elements with FLD results.
  /// </summary>
  public class FLDVelocityStatisticsResultsRecordDataBroker :FLDResultRecordDataBrokerBase
  {
    public override object GetValue( int elementID ,int scenarioID ,string fieldTypeName ,int timeStep )
    {
      DWOutputReader fldOutputReader = this.FLDResultDataConnection.OutputReader( scenarioID );
      if ( fldOutputReader.IsOpen() )
      {
        // Elements that are neither a valid link nor a valid node give NaN.
        if ( ( fldOutputReader.IsLinkValid( elementID ) == true )
          || ( fldOutputReader.IsNodeValid( elementID ) == true ) )
        {
          // The gutter check must come before the plain link branch, because gutter links are also
          // valid links and would otherwise be read as sections.
          if ( ( fldOutputReader.IsLinkValid( elementID ) == true )
            && fldOutputReader.ElementIDIndexMap.GutterIdGutterIndexMap.Contains( elementID ) )
          {
            int gutterID = ( int )fldOutputReader.ElementIDIndexMap.GutterIdGutterIndexMap[elementID];
            switch ( fieldTypeName )
            {
              case "VelocityStatistics_TimeToMaxVelocity":
                // The velocity returned is the one at the time of maximum gutter flow, not a
                // separately searched maximum of velocity.
                int timeIndex = fldOutputReader.Statistics.GetTimeIndexOfGutterMaxFlow( gutterID );
                return this.ConverResultTimeIndexToTime( scenarioID ,timeIndex );
              case "VelocityStatistics_MaxVelocity":
                timeIndex = fldOutputReader.Statistics.GetTimeIndexOfGutterMaxFlow( gutterID );
                return fldOutputReader.DynamicResults.GetDoubleGutterResult( timeIndex ,gutterID ,GutterResultFields.Velocity );
              default:
                return Double.NaN;
            }
          }
          else if ( ( fldOutputReader.IsLinkValid( elementID ) == true ) )
          {
            // Picks the middle section by integer division of the first and last section indexes;
            // for example, first 4 and last 9 give 13 / 2 = 6.
            int linkID = ( ( ( int )fldOutputReader.ElementIDIndexMap.LinkIdFirstSectionIndexMap[elementID] + ( int )fldOutputReader.ElementIDIndexMap.LinkIdLastSectionIndexMap[elementID] ) / 2 );
            switch ( fieldTypeName )
            {
              case "VelocityStatistics_TimeToMaxVelocity":
                int timeIndex = fldOutputReader.Statistics.GetTimeIndexOfSectionMaxFlow( linkID );
                return this.ConverResultTimeIndexToTime( scenarioID ,timeIndex );
              case "VelocityStatistics_MaxVelocity":
                timeIndex = fldOutputReader.Statistics.GetTimeIndexOfSectionMaxFlow( linkID );
                return fldOutputReader.DynamicResults.GetDoubleSectionResult( timeIndex ,linkID ,SectionResultFields.Velocity );
              default:
                return Double.NaN;
            }
          }
          else if ( fldOutputReader.IsNodeValid( elementID ) == true )
          {
            int nodeSectionID = ( int )fldOutputReader.ElementIDIndexMap.NodeIdSectionIndexMap[elementID];
            // For nodes the time index is read before the switch, so it is looked up even when the
            // field name turns out to be unknown.
            int timeIndex = fldOutputReader.Statistics.GetTimeIndexOfSectionMaxVelocity( nodeSectionID );

            switch ( fieldTypeName )
            {
              case "VelocityStatistics_MaxVelocity":
                return fldOutputReader.DynamicResults.GetDoubleSectionResult( timeIndex ,nodeSectionID ,SectionResultFields.Velocity );
              case "VelocityStatistics_TimeToMaxVelocity":
                return this.ConverResultTimeIndexToTime( scenarioID ,timeIndex );
              default:
                return Double.NaN;
            }
          }
          else
            return Double.NaN;
        }
        else
          return Double.NaN;
      }
      else
        return Double.NaN;
    }

    /// <summary>
    /// Only single values are available from this broker; any call for a series throws.
    /// </summary>
    public override Array GetValuesOverTime( int elementID ,int scenarioID ,string fieldTypeName )
    {
      throw new NotSupportedException();
    }

    public FLDVelocityStatisticsResultsRecordDataBroker( FLDResultDataConnection resultDataConnection )
      : base( resultDataConnection ,"VelocityStatistics" ){}
  }
}
