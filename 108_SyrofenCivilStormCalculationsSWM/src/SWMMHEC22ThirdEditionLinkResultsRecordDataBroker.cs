/*
 * Derives a link value for the "Hec22ThirdEditionLinkResults" record from its downstream
 * structure. The stop node is obtained from the bounded results helper. The node's total structure
 * energy loss, read through the HEC-22 node broker, decides whether a value exists. The value is
 * the link's outgoing bounding energy grade line minus the stop node's incoming one, floored at
 * zero. Both the single-step and the series paths follow the same steps and return NaN for
 * unmapped links or a closed SW2 reader.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.SWMMResultReader.SW2Results;


namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
  public class                            SWMMHEC22ThirdEditionLinkResultsRecordDataBroker : SWMMResultRecordDataBrokerBase
  {
    #region Constructors

    public                                SWMMHEC22ThirdEditionLinkResultsRecordDataBroker( SWMMResultDataConnection resultDataConnection, BoundedResultsHelper boundedResultsHelper )
      : base(                             resultDataConnection, "Hec22ThirdEditionLinkResults" )
    {
      _BoundedResultHelper = boundedResultsHelper;
    }
    #endregion Constructors

    #region IResultRecordDataBroker Members
    /// <summary>
    /// Every field name of this record yields the same value.
    /// </summary>
    public override object                GetValue( int elementID, int scenarioID, string fieldTypeName, int timeStep )
    {
      double                              results                           = double.NaN;
      ISW2ResultReader                    sw2reader                         = SWMMResultDataConnection.SWOutputReader( scenarioID );

      if ( sw2reader.IsOpen() && SWMMResultDataConnection.IsMappedLink( elementID, scenarioID ) )
      {
        int                               linkIndex                         = SWMMResultDataConnection.LinkIndex( elementID, scenarioID );
        int                               nodeId                            = _BoundedResultHelper.GetStopNodeID( elementID, scenarioID );

        IResultRecordDataBroker           recordBroker                      = ResultDataConnection.ResultRecordDataBroker( "Hec22ThirdEditionNodeResults" );
        // The loss is used only as a test. A NaN from the node broker means the node has no HEC-22
        // result, and the link result stays NaN.
        double                            totalStructureEnergyLosses        = ( double )recordBroker.GetValue( nodeId, scenarioID, "Hec22ThirdEditionNodeResults_TotalStructureEnergyLosses", timeStep );

        if ( double.IsNaN( totalStructureEnergyLosses ) )
        {
          results                                                           = double.NaN;
        }
        else
        {
          IResultRecordDataBroker         energyGradelinerecordBroker       = ResultDataConnection.ResultRecordDataBroker( "BoundingEnergyGradeLineResults" );
          double                          boundingEnergyGradeLineIn         = ( double )energyGradelinerecordBroker.GetValue( nodeId, scenarioID, "BoundingEnergyGradeLineResults_EnergyGradeLineIn", timeStep );
          double                          boundingEnergyGradeLineOut        = ( double )energyGradelinerecordBroker.GetValue( elementID, scenarioID, "BoundingEnergyGradeLineResults_EnergyGradeLineOut", timeStep );

          // The difference is floored at zero. For example, an outgoing grade line of 101.2 and an
          // incoming one of 100.9 give 0.3. If the incoming value is higher, the result is 0.
          results                                                           = Math.Max( 0.0, boundingEnergyGradeLineOut - boundingEnergyGradeLineIn );
        }
      }

      return            results;
    }

    /// <summary>
    /// Returns the scenario's NaN array when the link is unmapped, the reader is closed, or the
    /// node's first loss value is NaN.
    /// </summary>
    public override Array                 GetValuesOverTime( int elementID, int scenarioID, string fieldTypeName )
    {
      double[]          resultsArray      = NaNDoubleArray( scenarioID );

      ISW2ResultReader                    sw2reader                         = SWMMResultDataConnection.SWOutputReader( scenarioID );
      if ( sw2reader.IsOpen() && SWMMResultDataConnection.IsMappedLink( elementID, scenarioID ) )
      {
        int                               linkIndex                         = SWMMResultDataConnection.LinkIndex( elementID, scenarioID );
        int                               nodeId                            = _BoundedResultHelper.GetStopNodeID( elementID, scenarioID );

        IResultRecordDataBroker           recordBroker                      = ResultDataConnection.ResultRecordDataBroker( "Hec22ThirdEditionNodeResults" );
        double[]                          totalStructureEnergyLosses        = ( double[] )recordBroker.GetValuesOverTime( nodeId, scenarioID, "Hec22ThirdEditionNodeResults_TotalStructureEnergyLosses" );

        // Only the first step is tested. It stands for the whole series, because the node broker
        // returns all-NaN arrays when it has no results.
        if ( double.IsNaN( totalStructureEnergyLosses[0] ) )
        {
          return                          resultsArray;
        }

        IResultRecordDataBroker           energyGradelinerecordBroker       = ResultDataConnection.ResultRecordDataBroker( "BoundingEnergyGradeLineResults" );
        double[]                          boundingEnergyGradeLineIn         = ( double[] )energyGradelinerecordBroker.GetValuesOverTime( nodeId, scenarioID, "BoundingEnergyGradeLineResults_EnergyGradeLineIn" );
        double[]                          boundingEnergyGradeLineOut        = ( double[] )energyGradelinerecordBroker.GetValuesOverTime( elementID, scenarioID, "BoundingEnergyGradeLineResults_EnergyGradeLineOut" );

        // The output length follows the incoming grade line series, and the outgoing series is
        // indexed with the same positions.
        resultsArray = new double[ boundingEnergyGradeLineIn.Length ];
        for ( int i = 0; i <boundingEnergyGradeLineIn.Length; i++ )
        {
          resultsArray[i]                     = Math.Max( 0.0, boundingEnergyGradeLineOut[i] - boundingEnergyGradeLineIn[i] );
        }
      }

      return              resultsArray;
    }

    #endregion IResultRecordDataBroker Members
    #region Private Member Variables
    private BoundedResultsHelper          _BoundedResultHelper;
    #endregion Private Member Variables
  }
}
