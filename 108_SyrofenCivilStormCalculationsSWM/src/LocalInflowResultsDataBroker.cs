/*
 * Returns per-node summary statistics of local inflow from the scenario's SW2 output: the maximum,
 * the time of that maximum and the total volume. Values are read from NodeStatistics at the node
 * index mapped for the element and widened to double. A closed reader, an unmapped node or any
 * other field gives NaN, and GetValuesOverTime returns a NaN-filled array for every input.
 */
using System;
using Syrofen.Calculations.SWMM5;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Calculations.SWMMResultReader;
using Syrofen.Calculations.SWMMResultReader.SW2Results;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    public class LocalInflowResultsDataBroker : SWMMResultRecordDataBrokerBase
    {
        public LocalInflowResultsDataBroker( SWMMResultDataConnection resultDataConnection )
            : base( resultDataConnection, "LocalInflowResults" )
        {
        }

        public override object GetValue( int elementID, int scenarioID,
            string fieldTypeName, int timeStep )
        {
            SW2ResultReader reader = SWMMResultDataConnection.SWOutputReader(
                scenarioID );

            if ( reader.IsOpen() && SWMMResultDataConnection.IsMappedNode( elementID, scenarioID ) )
            {
                int nodeIndex = SWMMResultDataConnection.NodeIndex( elementID, scenarioID );
                switch ( fieldTypeName )
                {
                    case "LocalInflowResults_MaximumLocalInflow":
                        // Each statistic is cast to double, so the boxed result is a double on
                        // every path, NaN included.
                        return ( (double)reader.NodeStatistics.GetResult( NodeStatistics.MaxLatInflow, nodeIndex ) );

                    case "LocalInflowResults_TimeToMaximumLocalInflow":
                        return ( (double)reader.NodeStatistics.GetResult( NodeStatistics.MaxLatInflowTime, nodeIndex ) );

                    case "LocalInflowResults_TotalLocalInflowVolume":
                        return ( (double)reader.NodeStatistics.GetResult( NodeStatistics.TotalLateralFlowVolume, nodeIndex ) );

                    default:
                        return double.NaN;
                }
            }

            return double.NaN;
        }

        public override Array GetValuesOverTime( int elementID, int scenarioID,
            string fieldTypeName )
        {
            return NaNDoubleArray( scenarioID );
        }
    }
}
