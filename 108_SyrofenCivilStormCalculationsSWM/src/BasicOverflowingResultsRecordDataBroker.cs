/*
 * Answers whether a node or link overflows, at one time step, ever, or across the run, for a
 * scenario's SWMM output. Nodes are judged by their own overflow or flooding results and the
 * max-overflow statistic. Links are judged by comparing the depth at either end against the link's
 * maximum depth from the input prolog. Those end depths come from the BoundingDepthResults broker
 * or from the end nodes' max depth. Both public methods check that the reader is open, then try
 * the element as a node before trying it as a link, so an ID mapped as both is treated as a node.
 * Anything not handled yields NaN or a NaN array.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Calculations.SWMMResultReader;
using Syrofen.Calculations.SWMMResultReader.SW2Results;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    public class BasicOverflowingResultsRecordDataBroker : SWMMResultRecordDataBrokerBase
    {
        BoundedResultsHelper _BoundedResultHelper;

        public BasicOverflowingResultsRecordDataBroker( SWMMResultDataConnection resultDataConnection, BoundedResultsHelper boundedResultsHelper ) :
            base( resultDataConnection, "BasicOverflowingResults" )
        {
            _BoundedResultHelper = boundedResultsHelper;
        }

        public override object GetValue( int elementID, int scenarioID, string fieldTypeName, int timeStep )
        {
            Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader = SWMMResultDataConnection.OutputReader( scenarioID );
            if ( reader.IsOpen() )
            {
                if( SWMMResultDataConnection.IsMappedNode( elementID, scenarioID ) )
                {
                    return GetNodeValue( elementID, scenarioID, fieldTypeName, timeStep, reader );
                }
                else if( this.SWMMResultDataConnection.IsMappedLink( elementID, scenarioID ) )
                {
                    return GetLinkValue( elementID, scenarioID, fieldTypeName, timeStep, reader );
                }
            }

            return Double.NaN;
        }

        object GetNodeValue( int elementID, int scenarioID, string fieldTypeName, int timeStep, Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader )
        {
            int elementIndex = GetNodeIndex( elementID, scenarioID );
            switch ( fieldTypeName )
            {
                case "BasicOverflowingResults_EverOverflowing":
                    return GetEverOverflows( elementIndex, scenarioID );

                case "BasicOverflowingResults_IsOverflowing":
                    return GetIsOverFlowingAtTime( elementIndex, scenarioID, timeStep, reader );

				//
				// Associate these to the overflowing record data broker
				//
				case "BasicSurchargedResults_IsSurcharged":
					// The two surcharge fields get fixed answers here: true for IsSurcharged and
					// false for IsEverSurcharged, whatever the node or time step.
					return true;
				case "BasicSurchargedResults_IsEverSurcharged":
					return false;

                default:
                    return Double.NaN;
            }
        }

        /// <summary>
        /// Reads every node output at the step and reports true only when the value received in
        /// overflow is strictly positive.
        /// </summary>
        bool GetIsOverFlowingAtTime( int nodeIndex, int scenarioID, int timeStepIndex, Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader )
        {
            float depth, head, inflow, overflow, quality, totalInflow;
            float[] newVolumes;
            reader.DynamicResults.NodeResult.GetValues(nodeIndex, timeStepIndex,out  depth, out head, out inflow, out quality, out totalInflow, out overflow, out newVolumes );
            return overflow > 0;
        }

        /// <summary>
        /// Reads the node's max-overflow statistic through its own SW2 reader for the scenario, not
        /// the reader handed to GetNodeValue.
        /// </summary>
        bool GetEverOverflows( int nodeIndex, int scenarioID )
        {
            SW2ResultReader reader = this.SWMMResultDataConnection.SWOutputReader( scenarioID );
            return reader.NodeStatistics.GetResult(NodeStatistics.MaxOverflow , nodeIndex ) > 0;
        }

        object GetLinkValue( int elementID, int scenarioID, string fieldTypeName, int timeStep, Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader )
        {
            switch ( fieldTypeName )
            {
                case "BasicOverflowingResults_EverOverflowing":
                    // End-node max depths come from SW2 statistics, so that reader must be open
                    // too. If it is closed, the switch breaks out and NaN is returned after it.
                    SW2ResultReader sw2Reader = this.SWMMResultDataConnection.SWOutputReader( scenarioID );
                    if ( sw2Reader.IsOpen() )
                    {
                        return IsEverOverFlowing( elementID, scenarioID, reader, sw2Reader );
                    }
                    break;
                case "BasicOverflowingResults_IsOverflowing":
                    return GetIsLinkOverflowing( elementID, scenarioID, timeStep, reader );


                default:
                    return Double.NaN;
            }
            return Double.NaN;
        }

        /// <summary>
        /// Checks the inlet depth and then the outlet depth against the link's maximum depth,
        /// querying the outlet only when the inlet is not over. For example, a max depth of 1.5
        /// with inlet 1.2 and outlet 1.6 gives true. The BoundingDepthResults broker's value is
        /// cast straight to double, so that broker must return a boxed double.
        /// </summary>
        bool GetIsLinkOverflowing( int linkID, int scenarioID, int time, Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader )
        {
            double possibleValue = GetMaxDepthForLink( linkID, scenarioID, reader );
            double actualValue = ( double )this.SWMMResultDataConnection.ResultRecordDataBroker( "BoundingDepthResults" ).GetValue( linkID, scenarioID, "BoundingDepthResults_DepthIn", time );
            if ( actualValue > possibleValue )
            {
                return true;
            }
            actualValue = ( double )this.SWMMResultDataConnection.ResultRecordDataBroker( "BoundingDepthResults" ).GetValue( linkID, scenarioID, "BoundingDepthResults_DepthOut", time );
            return actualValue > possibleValue;
        }

        /// <summary>
        /// Checks the start node's max depth and then the stop node's against the link's max depth,
        /// returning true as soon as one exceeds it. A missing start node returns NaN before the
        /// stop node is looked at, and a missing stop node also gives NaN rather than false.
        /// </summary>
        object IsEverOverFlowing( int linkID, int scenarioID, Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader, SW2ResultReader sw2Reader )
        {
            double maxDepthAvailable = GetMaxDepthForLink( linkID, scenarioID, reader );
            int startNodeIndex = _BoundedResultHelper.GetStartNodeIndex( linkID, scenarioID );
            double actualMax = GetMaxDepthForNode( startNodeIndex, sw2Reader );
            if ( Double.IsNaN( actualMax ) )
            {
                return Double.NaN;
            }
            else if ( actualMax > maxDepthAvailable )
            {
                return true;
            }
            int stopNodeIndex = _BoundedResultHelper.GetStopNodeIndex( linkID, scenarioID );
            actualMax = GetMaxDepthForNode( stopNodeIndex, sw2Reader );
            if ( Double.IsNaN( actualMax ) )
            {
                return Double.NaN;
            }
            else if ( actualMax > maxDepthAvailable )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// An index of -1 means no node, and NaN is returned so callers can tell it apart from a
        /// real depth.
        /// </summary>
        double GetMaxDepthForNode( int nodeIndex, SW2ResultReader sw2Reader )
        {
            if ( nodeIndex != -1 )
            {
                return sw2Reader.NodeStatistics.GetResult(NodeStatistics.MaxDepth , nodeIndex );
            }
            else
            {
                return Double.NaN;
            }
        }

        /// <summary>
        /// The maximum depth comes from the link's input prolog in the output file, found by the
        /// link's result index, not from time-series results.
        /// </summary>
        double GetMaxDepthForLink( int linkID, int scenarioID, Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader )
        {
            int linkIndex = SWMMResultDataConnection.LinkIndex( linkID, scenarioID );
            LinkPrologInputData linkPrologData = ( LinkPrologInputData )reader.LinkPrologInputDataSection.PrologInputDataAt( linkIndex );
            return linkPrologData.MaxDepth;
        }

        public override Array GetValuesOverTime( int elementID, int scenarioID, string fieldTypeName )
        {
            Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader = SWMMResultDataConnection.OutputReader( scenarioID );
            if ( reader.IsOpen() )
            {
                // Only IsOverflowing has a time series; EverOverflowing and the surcharge fields
                // get a NaN array.
                if( fieldTypeName == "BasicOverflowingResults_IsOverflowing" )
                {
                    if( SWMMResultDataConnection.IsMappedNode( elementID, scenarioID ) )
                    {
                        return GetIsOverflowingOverTime( elementID, scenarioID, reader );
                    }
                    else if( this.SWMMResultDataConnection.IsMappedLink( elementID, scenarioID ) )
                    {
                        return GetLinkIsOverflowingOverTime( elementID, scenarioID, reader );
                    }
                    else
                    {
                        return NaNDoubleArray( scenarioID );
                    }
                }
                else
                {
                    return NaNDoubleArray( scenarioID );
                }
            }
            
            return NaNDoubleArray( scenarioID );
        }
        
        /// <summary>
        /// A node counts as overflowing at a step when its flooding value is strictly positive,
        /// giving one entry per value in the flooding series.
        /// </summary>
        bool[] GetIsOverflowingOverTime( int nodeID, int scenarioID, Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader )
        {
            var nodeIndex = GetNodeIndex( nodeID, scenarioID );
            var values = reader.DynamicResults.NodeResult.GetFloodingOverTime( nodeIndex );
            var resultBools = new bool[ values.Length ];
            for ( var i = 0; i < values.Length; i++ )
            {
                resultBools[ i ] = values[ i ] > 0f;
            }
            return resultBools;
        }

        /// <summary>
        /// The result is sized from the inlet series, and each step is true if either end exceeds
        /// the link's max depth. The outlet series is indexed with the same positions, so both
        /// series must be the same length.
        /// </summary>
        bool[] GetLinkIsOverflowingOverTime( int linkID, int scenarioID, Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader )
        {
            double possibleValue = GetMaxDepthForLink( linkID, scenarioID, reader );
            IResultRecordDataBroker rdb = SWMMResultDataConnection.ResultRecordDataBroker( "BoundingDepthResults" );
            double[] actualValuesIn = ( double[] )rdb.GetValuesOverTime( linkID, scenarioID, "BoundingDepthResults_DepthIn" );
            double[] actualValuesOut = ( double[] )rdb.GetValuesOverTime( linkID, scenarioID, "BoundingDepthResults_DepthOut" );
            var overflowingStates = new bool[actualValuesIn.Length];
            for(var i = 0; i < overflowingStates.Length ; i++)
            {
                overflowingStates[i] = actualValuesIn[ i ] > possibleValue || actualValuesOut[ i ] > possibleValue;
            }
            return overflowingStates;
        }

        int GetNodeIndex( int elementID, int scenarioID )
        {
            // OuterNodes are mapped to links.  Instead of having a duplicate :
            // OuterNodeOverflowingResults, and OuterNodeEverOverflowing FieldTypes for 
            // the links as we do for the nodes,
            // we assume that if there is a negative element ID with n the value
            // of -link.ID, then we map it to the outer node (which may appear to be
            // the inlet or the outlet.

            if( SWMMResultDataConnection.IsMappedNode( -elementID, scenarioID ) )
            {
                // For example, an ID of -7 where node 7 is mapped returns node 7's index. A
                // positive ID 7 first checks whether -7 is a mapped node.
                return this.SWMMResultDataConnection.NodeIndex( -elementID, scenarioID );
            }
            else
            {
                return this.SWMMResultDataConnection.NodeIndex( elementID, scenarioID );
            }
        }
    }
}
