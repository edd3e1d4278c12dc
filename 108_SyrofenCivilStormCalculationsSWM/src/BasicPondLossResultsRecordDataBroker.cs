/*
 * Serves pond infiltration and evaporation outflow for a node from a scenario's SW2 result reader,
 * both per time step and as a series. Unlike the statistic brokers, the values here come from
 * dynamic node results at the requested step. GetNodeValue maps the element to a node index,
 * resolving a negative ID to its outer node first, and picks the result by field name; other names
 * give NaN.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Calculations.SWMMResultReader.SW2Results;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    public class BasicPondLossResultsRecordDataBroker : SWMMResultRecordDataBrokerBase
    {
        BoundedResultsHelper _BoundedResultHelper;

        public BasicPondLossResultsRecordDataBroker( SWMMResultDataConnection resultDataConnection, BoundedResultsHelper boundedResultsHelper ) :
            base( resultDataConnection, "PondInfiltrationResults" )
        {
            _BoundedResultHelper = boundedResultsHelper;
        }

        /// <summary>
        /// GetValue requires an open reader and a mapped node, but does not ask whether the reader
        /// supports water quality.
        /// </summary>
        public override object GetValue( int elementID, int scenarioID, string fieldTypeName, int timeStep )
        {
            SW2ResultReader reader = this.SWMMResultDataConnection.SWOutputReader( scenarioID );
            if ( reader.IsOpen() && this.SWMMResultDataConnection.IsMappedNode( elementID, scenarioID ) )
            {
                return GetNodeValue( elementID, scenarioID, fieldTypeName, timeStep, reader );
            }
            else
            {
                return Double.NaN;
            }
        }

        public override Array GetValuesOverTime( int elementID, int scenarioID, string fieldTypeName )
        {
            SW2ResultReader reader = this.SWMMResultDataConnection.SWOutputReader( scenarioID );
            // The node index is resolved before the reader is checked and is used here only to
            // read the seepage series, whose length sets the number of steps.
            Int32 index = this.GetNodeIndex( elementID, scenarioID );
            if ( reader.IsOpen() )
            {
                //
                // Read the losses:
                //
                var values = FloatArrayToDoubleArray( reader.DynamicResults.GetNodeValuesOverTime( index, SW2NodeResults.SeepageLoss ) );
                //
                // Fill the new Array with the value at each time step:
                //
                double valueToFill = 0d;
                // Each step i is read again through GetNodeValue, so the seepage values are
                // replaced by the requested field, such as evaporation at step i. A field name not
                // listed fills every slot with NaN.
                for ( Int32 i = 0; i < values.Length; i++ )
                {
                    valueToFill = ( Double )GetNodeValue( elementID, scenarioID, fieldTypeName, i, reader );
                    values[ i ] = valueToFill;
                }
                return values;
            }
            return NaNDoubleArray( scenarioID );
        }

        object GetNodeValue( int elementID, int scenarioID, string fieldTypeName, int timeStep, ISW2ResultReader sw2reader )
        {
            int elementIndex = GetNodeIndex( elementID, scenarioID );
            switch ( fieldTypeName )
            {
                case "PondInfiltrationResults_InfiltrationOutflow":
                    return SeepageLoss( timeStep, elementIndex, sw2reader );

                case "PondInfiltrationResults_EvaporationOutflow":
                    return EvaporationLoss( timeStep, elementIndex, sw2reader, scenarioID );

                default:
                    return Double.NaN;
            }
        }

        int GetNodeIndex( int elementID, int scenarioID )
        {
            // OuterNodes are mapped to links.  Instead of having a duplicate :
            // OuterNodeH2SResults, OuterNodeBODResults, OuterNodeDetentionTime FieldTypes for 
            // the links as we do for the nodes,
            // we assume that if there is a negative element ID with n the value
            // of -link.ID, then we map it to the outer node (which may appear to be
            // the inlet or the outlet.

            if ( SWMMResultDataConnection.IsMappedNode( -elementID, scenarioID ) )
            {
                // For example, ID -7 with node 7 mapped resolves to node 7's index; otherwise the
                // ID is looked up unchanged.
                return SWMMResultDataConnection.NodeIndex( -elementID, scenarioID );
            }
            else
            {
                return SWMMResultDataConnection.NodeIndex( elementID, scenarioID );
            }
        }

        #region Node Results

        /// <summary>
        /// Reads the node's seepage loss at the given step from dynamic results. The reader takes
        /// the time step first and the node index second.
        /// </summary>
        double SeepageLoss( int timeStep, int elementIndex, ISW2ResultReader sw2reader )
        {
            double result = sw2reader.DynamicResults.GetNodeValueAtTime( timeStep, elementIndex, SW2NodeResults.SeepageLoss ); ;
            return result;
        }

        /// <summary>
        /// Reads the node's evaporation loss at the given step, the same way SeepageLoss reads
        /// seepage.
        /// </summary>
        double EvaporationLoss( int timeStep, int elementIndex, ISW2ResultReader sw2reader, int scenarioID )
        {
            double result = sw2reader.DynamicResults.GetNodeValueAtTime( timeStep, elementIndex, SW2NodeResults.EvaporationLoss );
            return result;
        }

        #endregion
    }
}
