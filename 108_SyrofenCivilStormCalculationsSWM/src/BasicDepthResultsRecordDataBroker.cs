/*
 * Serves node depth from a scenario's SWMM output reader, either at one time step or as a whole
 * series. Both paths first check that the reader is open and the element is a mapped node, then
 * turn the element ID into a node index. Otherwise they return a single NaN or a NaN-filled array
 * from the base class. The field name is never consulted, so every field routed to this broker
 * yields depth.
 */
using System;
using System.Globalization;
using Syrofen.Calculations.SWMMResultReader;
using Syrofen.Domain;
using Syrofen.Calculations.SWMMResultReader.SW2Results;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    public class BasicDepthResultsRecordDataBroker : SWMMResultRecordDataBrokerBase
    {
        public BasicDepthResultsRecordDataBroker( SWMMResultDataConnection resultDataConnection ) :
            base( resultDataConnection, "BasicDepthResults" )
        {
        }

        public override object GetValue( int elementID, int scenarioID, string fieldTypeName, int timeStep )
        {
            Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader = this.SWMMResultDataConnection.OutputReader( scenarioID );
            if ( reader.IsOpen() && this.SWMMResultDataConnection.IsMappedNode( elementID, scenarioID ) )
            {
                int elementIndex = this.SWMMResultDataConnection.NodeIndex( elementID, scenarioID );
                float depth;
                float head;
                float inflow;
                float overflow;
                float quality;
                float totalInflow;
                float[] newVolumes;
                // GetValues fills every node output for the step, but only depth is returned and
                // the other values are discarded.
                reader.DynamicResults.NodeResult.GetValues( elementIndex, timeStep, out depth, out head, out inflow, out overflow, out quality, out totalInflow, out newVolumes );
                return Convert.ToDouble( depth, CultureInfo.InvariantCulture );
            }
            else
            {
                return Double.NaN;
            }
        }

        public override Array GetValuesOverTime( int elementID, int scenarioID, string fieldTypeName )
        {
            Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader = SWMMResultDataConnection.OutputReader( scenarioID );
            if ( reader.IsOpen() && this.SWMMResultDataConnection.IsMappedNode( elementID, scenarioID ) )
            {
                int elementIndex = this.SWMMResultDataConnection.NodeIndex( elementID, scenarioID );
                float[] valuesOverTime = reader.DynamicResults.NodeResult.GetDepthOverTime( elementIndex );
                // The float series is widened to double through the base class helper, so both
                // branches return arrays of double.
                return FloatArrayToDoubleArray( valuesOverTime );
            }
            else
            {
                return NaNDoubleArray( scenarioID );
            }
        }
    }
}
