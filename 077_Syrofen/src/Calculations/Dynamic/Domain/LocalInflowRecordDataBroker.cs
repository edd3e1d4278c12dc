/*
 * Works out the flow injected locally at a node from the flows on its incoming and outgoing links,
 * because the FLD output has no such field to read. Each call first gets the node's link IDs from
 * the domain data set, then adds up the flows per time step. Any exception during this gives NaN
 * or the NaNDoubleArray result. Total inflow volume is not computed and is always NaN.
 */
using System;
using Syrofen.Calculations.Dynamic.OutputReader;
using Syrofen.Domain;
using Syrofen.Support.Support;
using _Support = Syrofen.Support.Support;
using _OutputReader = Syrofen.Calculations.Dynamic.OutputReader;

namespace Syrofen.Calculations.Dynamic.Domain
{
  /// <summary>
  /// The results <seealso cref="ResultRecordDataBroker"/> encapsulates inflow results for nodes with FLD results.
  /// </summary>
  public class LocalInflowRecordDataBroker :FLDResultRecordDataBrokerBase
  {
    /// <summary>
    /// Links whose domain element type ID equals this value are left out of both sums.
    /// </summary>
    private const int ExcludedLinkElementTypeID = 10;

    public LocalInflowRecordDataBroker( FLDResultDataConnection resultDataConnection )
      : base( resultDataConnection ,"NodeInflowResults" )
    {}

    public override object GetValue( int elementID ,int scenarioID ,string fieldTypeName ,int timeStep )
    {
      _OutputReader.DWOutputReader fldOutputReader = this.FLDResultDataConnection.OutputReader( scenarioID );

      if ( fldOutputReader.IsOpen() && fldOutputReader.IsNodeValid( elementID ) )
      {
        switch ( fieldTypeName )
        {
          case "NodeInflowResults_LocallyInjectedFlow":
            // The catch takes every exception, including a failed cast in GetInAndOutPipes and
            // read errors, and turns it into NaN.
            try
            {
              GetInAndOutPipes( elementID ,out HmIDCollection inPipes ,out HmIDCollection outPipes );
              return this.GetTotalInjectedFlow( fldOutputReader ,elementID ,timeStep, inPipes, outPipes );
            }
            catch
            {
              return Double.NaN;
            }
          case "NodeInflowResults_TotalInflowVolume":
            return Double.NaN;
          default:
            // An unknown field throws here, whereas GetValuesOverTime returns an array of NaN for
            // it.
            throw new IndexOutOfRangeException();
        }
      }
      return Double.NaN;
    }

    public override Array GetValuesOverTime( int elementID ,int scenarioID ,string fieldTypeName )
    {
      _OutputReader.DWOutputReader fldOutputReader = this.FLDResultDataConnection.OutputReader( scenarioID );
      if ( fldOutputReader.IsOpen() && fldOutputReader.IsNodeValid( elementID ) )
      {
        switch ( fieldTypeName )
        {
          case "NodeInflowResults_LocallyInjectedFlow":
          {
            try
            {
              GetInAndOutPipes( elementID ,out HmIDCollection inPipes ,out HmIDCollection outPipes );
              // The link lists are fetched once and reused for every step, from 0 up to the
              // footer's count of time steps.
              int timeSteps = fldOutputReader.Footer.NumberOfTimeSteps;
              double[] values = new double[timeSteps];

              for ( int timeStep = 0 ; timeStep < timeSteps ; timeStep++ )
              {
                values[timeStep] = GetTotalInjectedFlow( fldOutputReader ,elementID ,timeStep ,inPipes ,outPipes );
              }
              return values;
            }
            catch
            {
              return this.NaNDoubleArray( scenarioID );
            }
          }
          default:
            return this.NaNDoubleArray( scenarioID );
        }
      }
      else
        return this.NaNDoubleArray( scenarioID );
    }

    /// <summary>
    /// Incoming links are read at their downstream end and outgoing links at their upstream end.
    /// Positive flow on an incoming link counts as inflow and negative flow as outflow; outgoing
    /// links count the other way round.
    /// </summary>
    private double GetTotalInjectedFlow( _OutputReader.DWOutputReader reader ,int elementId ,int timeStep ,HmIDCollection inPipes ,HmIDCollection outPipes )
    {
      // Both totals hold magnitudes, so each stays at or above zero.
      double outflow = 0;
      double inflow = 0;

      foreach ( int id in inPipes )
      {
        int domainType = this.ResultDataConnection.DomainDataSet.DomainElementTypeID( id );
        if ( domainType == ExcludedLinkElementTypeID )
          continue;

        double flow = reader.LinkResults.GetDoubleLinkResult( timeStep ,id ,SectionResultFields.Flow ,SectionPositions.EndSection );
        if ( flow > 0 )
        {
          inflow += flow;
        }
        else
        {
          // Subtracting a negative flow adds its size, so reverse flow on an incoming link counts
          // as outflow.
          outflow -= flow;
        }
      }

      foreach ( int id in outPipes )
      {
        int domainType = this.ResultDataConnection.DomainDataSet.DomainElementTypeID( id );
        if ( domainType == ExcludedLinkElementTypeID )
          continue;

        double flow = reader.LinkResults.GetDoubleLinkResult( timeStep ,id ,SectionResultFields.Flow ,SectionPositions.StartSection );
        if ( flow > 0 )
        {
          outflow += flow;
        }
        else
        {
          // Reverse flow on an outgoing link counts as inflow, since water enters the node through
          // it.
          inflow -= flow;
        }
      }

      // in the FLD results: If inflow > outflow, then we set it to zero. If outflow > inflow,
      // then we set the result as outflow – inflow.

      if ( outflow == 0 )
        return 0;

      // For example, inflow 2.0 and outflow 5.0 give 3.0, while inflow 5.0 and outflow 2.0 give
      // max(-3.0, 0) = 0.
      double flowResult = Math.Max( outflow - inflow ,0 );

      // Small values are taken as zero, so 0.00005 becomes 0 while 0.0002 is kept.
      if ( flowResult <= 0.0001 )
        flowResult = 0;

      return flowResult;
    }

    /// <summary>
    /// The cast throws if the domain data set does not implement IDomainDataSetSearch; both callers
    /// catch that and return NaN.
    /// </summary>
    private void GetInAndOutPipes( int elementId ,out HmIDCollection inPipes ,out HmIDCollection outPipes )
    {
      var search = ( IDomainDataSetSearch )this.ResultDataConnection.DomainDataSet;
      inPipes = search.GetIncomingLinkIDsToNode( elementId );
      outPipes = search.GetOutcomingLinkIDsFromNode( elementId );
    }
  }
}
