/*
 * Supplies locally injected inflow at nodes for the two-node and one-node overrides of
 * InletResultsDataBrokerBase, at one time step or over time. In the two-node overrides, the value
 * is the node's lateral inflow from the SWMM node record plus the flow read for the link mapped to
 * the same element ID. In the one-node overrides, it is the node's TypeOfInflow value from the SW2
 * output, with the link's flow added when the element is also a mapped link. The
 * "NodeInflowResults_TotalInflowVolume" field gives NaN on every path, as do unknown fields and a
 * closed SW2 reader.
 */
using Syrofen.Calculations.SWMM5;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Calculations.SWMMResultReader;
using Syrofen.Calculations.SWMMResultReader.SW2Results;
using Syrofen.Domain.ModelingObjects.Dynamic;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    public class LocalInflowNodeResults : InletResultsDataBrokerBase
    {
        #region Constructor(s)

        public LocalInflowNodeResults( SWMMResultDataConnection resultDataConnection )
            : base( resultDataConnection, "NodeInflowResults" )
        {
        }

        #endregion

        #region InletResultsDataBroker Members

        /// <summary>
        /// The two float values are added before the sum is widened to double. Example: a lateral
        /// inflow of 1.5 and a link value of 0.25 give 1.75.
        /// </summary>
        protected override double TwoNodeGetValue( int cbID, int scenarioID, string fieldTypeName, 
            int timeStep, SWMMResultReader reader )
        {
            switch ( fieldTypeName )
            {
                case "NodeInflowResults_LocallyInjectedFlow":
                    float lateralInflow = GetTwoNodeLateralInflow( cbID, scenarioID, timeStep, reader );
                    float capturedInflow = GetTwoNodeCapturedFlow( cbID, scenarioID, timeStep, reader );
                    return lateralInflow + capturedInflow;

                case "NodeInflowResults_TotalInflowVolume":
                    return double.NaN;                    

                default:
                    return double.NaN;
            }
        }

        /// <summary>
        /// Reads the element's link record at the step and returns whatever the reader writes to
        /// its second output slot, which this method names capacity.
        /// </summary>
        private float GetTwoNodeCapturedFlow( int elementID, int scenarioID, int timeStep, SWMMResultReader reader )
        {
            int linkIndex = SWMMResultDataConnection.LinkIndex( elementID, scenarioID );
            float flow, lengtheningStep, capacity, froude, flowDepth, flowVelocity;
            float[] pollutantConcentration;

            reader.DynamicResults.LinkResult.GetValues( linkIndex, timeStep,
                out flow, out capacity, out lengtheningStep,
                out froude, out flowDepth, out flowVelocity, out pollutantConcentration );

            return capacity;
        }

        /// <summary>
        /// Returns the fourth output of the node record, named lateralInflow here; the other
        /// outputs are discarded.
        /// </summary>
        private float GetTwoNodeLateralInflow( int elementID, int scenarioID, int timeStep, SWMMResultReader reader )
        {
            float elev, initDepth, finalDepth, tricnflow, totalInflow, lateralInflow;
            float[] inflows;

            int nodeIndex = SWMMResultDataConnection.NodeIndex(elementID, scenarioID);

            reader.DynamicResults.NodeResult.GetValues(nodeIndex, timeStep,
                out elev, out initDepth, out finalDepth, out lateralInflow, out totalInflow, out tricnflow, out inflows);

            return lateralInflow;
        }

        protected override double OneNodeGetValue( int elementID, int scenarioID,
            string fieldTypeName, int timeStep, SWMMResultReader reader )
        {
            // Values come from the SW2 output; the SWMM reader passed in is used only for the link
            // flow added below.
            SW2ResultReader sWReader = SWMMResultDataConnection.SWOutputReader( scenarioID );
            if ( sWReader.IsOpen() )
            {
                int nodeIndex = SWMMResultDataConnection.NodeIndex( elementID, scenarioID );
                switch ( fieldTypeName )
                {
                    case "NodeInflowResults_LocallyInjectedFlow":
                        float fromNodeLocalInflow = sWReader.DynamicResults.GetNodeValueAtTime( timeStep,
                            nodeIndex, SW2NodeResults.TypeOfInflow );

                        // When the element is also mapped as a link, that link's flow is added to
                        // the node's own inflow.
                        if ( HasSanitaryLoadNode( elementID, scenarioID ) )
                        {
                            fromNodeLocalInflow += GetSanitaryLoad( elementID, timeStep, scenarioID, reader );
                        }

                        return fromNodeLocalInflow;
                    
                    case "NodeInflowResults_TotalInflowVolume":
                        return ComputeVolumeUpTimeStep( timeStep, nodeIndex, sWReader );
                    
                    default:
                        return double.NaN;
                }
            }

            return double.NaN;
        }

        /// <summary>
        /// An element counts as having a sanitary load exactly when it is also mapped as a link.
        /// </summary>
        private bool HasSanitaryLoadNode( int elementID, int scenarioID )
        {
            return SWMMResultDataConnection.IsMappedLink( elementID, scenarioID );
        }

        /// <summary>
        /// Uses the same link read as the two-node captured flow.
        /// </summary>
        private float GetSanitaryLoad( int elementID, int timeStep, int scenarioID, SWMMResultReader reader )
        {
            return GetTwoNodeCapturedFlow( elementID, scenarioID, timeStep, reader );
        }

        private double ComputeVolumeUpTimeStep( int timeStep, int elementIndex, ISW2ResultReader reader )
        {
            return double.NaN;
        }

        protected override double[] TwoNodeGetValuesOverTime( int elementID, int scenarioID,
            string fieldTypeName, SWMMResultReader reader )
        {
            switch ( fieldTypeName )
            {
                case "NodeInflowResults_LocallyInjectedFlow":
                    int nodeIndex = SWMMResultDataConnection.NodeIndex( elementID, scenarioID );
                    int linkIndex = SWMMResultDataConnection.LinkIndex( elementID, scenarioID );

                    // The lateral inflow series of the node, read by the LateralInflow result
                    // type.
                    float[] lateralInflows = reader.DynamicResults.NodeResult.GetValueOverTime(
                        nodeIndex, (int)NodeResultsType.LateralInflow );

                    float[] capturedInflows = reader.DynamicResults.LinkResult.GetFlowOverTime( linkIndex );

                    // The result length follows the lateral inflow series, so the link flow series
                    // must be at least that long.
                    double[] sums = new double[lateralInflows.Length];
                    for ( int i = 0; i < lateralInflows.Length; i++ )
                    {
                        sums[i] = capturedInflows[i] + lateralInflows[i];
                    }
                    return sums;
                
                case "NodeInflowResults_TotalInflowVolume":
                    return NaNDoubleArray( scenarioID );

                default:
                    return NaNDoubleArray( scenarioID );
            }
        }

        private double[] ComputeVolumesOverTime( int elementIndex, int scenarioID,
            ISW2ResultReader reader )
        {
            return NaNDoubleArray( scenarioID );
        }

        protected override double[] OneNodeGetValuesOverTime( int elementID, int scenarioID,
                    string fieldTypeName, SWMMResultReader reader )
        {
            // Each field is looked up only after the SW2 reader is confirmed open; otherwise a NaN
            // array is returned.
            SW2ResultReader sWReader = SWMMResultDataConnection.SWOutputReader( scenarioID );
            if ( sWReader.IsOpen() )
            {
                int nodeIndex = SWMMResultDataConnection.NodeIndex( elementID, scenarioID );
                switch ( fieldTypeName )
                {
                    case "NodeInflowResults_LocallyInjectedFlow":
                        float[] localInflowAtNode = sWReader.DynamicResults.GetNodeValuesOverTime( nodeIndex,
                            SW2NodeResults.TypeOfInflow );

                        if ( HasSanitaryLoadNode( elementID, scenarioID ) )
                        {
                            int linkIndex = SWMMResultDataConnection.LinkIndex( elementID, scenarioID );
                            float[] captured = reader.DynamicResults.LinkResult.GetFlowOverTime( linkIndex );
                            // Sized by the link flow series but filled up to the node series
                            // length, so the node series must not be longer than the link series.
                            double[] combined = new double[captured.Length];
                            for ( int i = 0; i < localInflowAtNode.Length; i++ )
                            {
                                combined[i] = captured[i] + localInflowAtNode[i];
                            }
                            return combined;
                        }

                        // Without a mapped link, the node series alone is returned, widened to
                        // double.
                        return FloatArrayToDoubleArray( localInflowAtNode );

                    case "NodeInflowResults_TotalInflowVolume":
                        return ComputeVolumesOverTime( nodeIndex, scenarioID,
                            sWReader );

                    default:
                        return NaNDoubleArray( scenarioID );
                }
            }

            return NaNDoubleArray( scenarioID );
        }

        #endregion
    }
}
