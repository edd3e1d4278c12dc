/*
 * Serves one node statistic, the average depth, from a scenario's SW2 result reader to callers
 * that ask by element ID, scenario ID and field name. The value comes from node statistics, so it
 * is the same at any time step. Unmapped nodes, a closed reader and other field names all yield
 * NaN, and a time series is not offered.
 */
using System;
using Syrofen.Domain;
using Syrofen.Calculations.SWMMResultReader.SW2Results;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    public class AverageDepthResultsDataBroker : SWMMResultRecordDataBrokerBase
    {
        public AverageDepthResultsDataBroker( SWMMResultDataConnection resultDataConnection ) :
            base( resultDataConnection, "AverageDepthResults" )
        {
        }

        public override object GetValue( int elementID, int scenarioID, string fieldTypeName, int timeStep )
        {
            SW2ResultReader reader = this.SWMMResultDataConnection.SWOutputReader( scenarioID );
            if ( reader.IsOpen() && this.SWMMResultDataConnection.IsMappedNode( elementID, scenarioID ) )
            {
                if ( fieldTypeName == "AverageDepthResults_AverageDepth" )
                {
                    int elementIndex = this.SWMMResultDataConnection.NodeIndex( elementID, scenarioID );
                    // The node's position in the result file comes from the connection's mapping,
                    // not from the element ID itself, and timeStep plays no part in the read.
                    return ( double )reader.NodeStatistics.GetResult( NodeStatistics.AverageDepth , elementIndex );
                }
                else
                {
                    return Double.NaN;
                }
            }
            else
            {
                return Double.NaN;
            }
        }

        public override Array GetValuesOverTime( int elementID, int scenarioID, string fieldTypeName )
        {
            throw new NotSupportedException();
        }
    }
}
