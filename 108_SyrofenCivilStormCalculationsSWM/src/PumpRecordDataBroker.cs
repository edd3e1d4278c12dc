/*
 * Serves pump results from a scenario's SWMM output: the head at each end node, the pump head and
 * the discharge, either at one time step or as a full series. Both public methods follow the same
 * path. They check that the reader is open and the pump is a mapped link, take the link index,
 * resolve both end nodes, and then branch on the field name. The upstream node is looked up by the
 * pump ID and the downstream node by its negation, translated through an element code when one
 * exists. NO_INDEX marks an unmapped end. Pump head is downstream minus upstream head only while
 * flow is positive; otherwise it is zero, or NaN when the flow is NaN.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Syrofen.Domain;
using Syrofen.Calculations.SWMMResultReader;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
	public class PumpRecordDataBroker : SWMMResultRecordDataBrokerBase
	{
		/// <summary>
		/// Sentinel returned by GetNodeIndex for an end node that is not in the output; callers
		/// turn it into NaN or a NaN series.
		/// </summary>
		private const int NO_INDEX = -1;

		#region ResultRecordDataBrokerBase Members

		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <param name="elementID">The element ID.</param>
		/// <param name="scenarioID">The scenario ID.</param>
		/// <param name="fieldTypeName">Name of the field type.</param>
		/// <param name="timeStep">The time step.</param>
		public override object GetValue( int elementID, int scenarioID, string fieldTypeName, int timeStep )
		{
			SWMMResultReader SWReader = SWMMResultDataConnection.OutputReader( scenarioID );
			if( !SWReader.IsOpen() || !SWMMResultDataConnection.IsMappedLink( elementID, scenarioID ) )
				return double.NaN;

			int pumpIndex = SWMMResultDataConnection.LinkIndex( elementID, scenarioID );
			int upstreamNodeIndex;
			int downstreamNodeIndex;
			// The out arguments are passed downstream first and upstream second, matching the
			// parameter order of GetConnectedNodes.
			GetConnectedNodes( elementID, scenarioID, out downstreamNodeIndex, out upstreamNodeIndex );

			switch( fieldTypeName )
			{
				case "PumpResults_DownstreamHead":
					return downstreamNodeIndex != NO_INDEX ?
						GetNodeHead( SWReader,downstreamNodeIndex, timeStep ) : double.NaN;
				case "PumpResults_UpstreamHead":
					return upstreamNodeIndex != NO_INDEX ? GetNodeHead( SWReader,upstreamNodeIndex, timeStep ) : double.NaN;
				// For example, an upstream head of 10.0, a downstream head of 25.0 and a flow of
				// 0.3 give 15.0. A flow of 0.0 or below gives 0.0.
				case "PumpResults_PumpHead":
				{
					if( upstreamNodeIndex == NO_INDEX || downstreamNodeIndex == NO_INDEX )
						return double.NaN;

					double pumpFlow = GetPumpFlow( SWReader, pumpIndex, timeStep );
					// NaN is tested on its own because NaN > 0.0 is false, and without this test a
					// NaN flow would return 0.0 instead of NaN.
					if( double.IsNaN( pumpFlow ) )
						return double.NaN;
					else if( pumpFlow > 0.0 )
					{
						double upstreamHead = GetNodeHead( SWReader, upstreamNodeIndex, timeStep );
						double downstreamHead = GetNodeHead( SWReader, downstreamNodeIndex, timeStep );
						return downstreamHead - upstreamHead;
					}
					return 0.0;
				}
				case "PumpResults_PumpDischarge":
					// Discharge needs no end nodes, so it is returned even when either end is
					// NO_INDEX.
					return GetPumpFlow( SWReader, pumpIndex, timeStep );
				default:
					return double.NaN;
			}
		}

		/// <summary>
		/// Gets the values over time.
		/// </summary>
		/// <param name="elementID">The element ID.</param>
		/// <param name="scenarioID">The scenario ID.</param>
		/// <param name="fieldTypeName">Name of the field type.</param>
		public override System.Array GetValuesOverTime( int elementID, int scenarioID, string fieldTypeName )
		{
			SWMMResultReader SWReader = SWMMResultDataConnection.OutputReader( scenarioID );
			if( !SWReader.IsOpen() || !SWMMResultDataConnection.IsMappedLink( elementID, scenarioID ) )
				return NaNDoubleArray( scenarioID );

			int pumpIndex = SWMMResultDataConnection.LinkIndex( elementID, scenarioID );
			int upstreamNodeIndex;
			int downstreamNodeIndex;
			GetConnectedNodes( elementID, scenarioID, out downstreamNodeIndex, out upstreamNodeIndex );

			switch( fieldTypeName )
			{
				case "PumpResults_DownstreamHead":
					return downstreamNodeIndex != NO_INDEX ?
						GetNodeHeadsOverTime( SWReader,downstreamNodeIndex ) : NaNDoubleArray( scenarioID );
				case "PumpResults_UpstreamHead":
					return upstreamNodeIndex != NO_INDEX ? GetNodeHeadsOverTime( SWReader,upstreamNodeIndex ) : NaNDoubleArray( scenarioID );
				case "PumpResults_PumpHead":
				{
					if( upstreamNodeIndex == NO_INDEX || downstreamNodeIndex == NO_INDEX )
						return NaNDoubleArray( scenarioID );

					double[] pumpFlows = GetPumpFlowsOverTime( SWReader, pumpIndex );
					double[] upstreamHeads = GetNodeHeadsOverTime( SWReader, upstreamNodeIndex );
					double[] downstreamHeads = GetNodeHeadsOverTime( SWReader, downstreamNodeIndex );
					// The length is taken from the upstream series, and the flow and downstream
					// series are read with the same index, so both must be at least as long.
					double[] retVals = new double[upstreamHeads.Length];
					for( int i = 0; i < upstreamHeads.Length; ++i )
					{
						if( double.IsNaN( pumpFlows[i] ) )
							retVals[i] = double.NaN;
						else if( pumpFlows[i] > 0.0 )
						{
							retVals[i] = downstreamHeads[i] - upstreamHeads[i];
						}
						else
                            retVals[i] = 0.0;
					}
					return retVals;
				}
				case "PumpResults_PumpDischarge":
					return GetPumpFlowsOverTime( SWReader, pumpIndex );
				default:
					return NaNDoubleArray( scenarioID );
			}
		}

		#endregion

		/// <summary>
		/// Reads every node value at the step and keeps only the second out value as the head; the
		/// rest are discarded.
		/// </summary>
		private double GetNodeHead( SWMMResultReader reader, int elementIndex, int timeStepIndex )
		{
			float em1;
			float head;
			float em2;
			float em3;
			float em4;
			float em5;
			float[] floatArray;
			reader.DynamicResults.NodeResult.GetValues( elementIndex,
				timeStepIndex, out em1, out head, out em2,
				out em3, out em4, out em5, out floatArray );
			return head;
		}

		/// <summary>
		/// Widens the float heads to double so every branch returns a double[].
		/// </summary>
		private double[] GetNodeHeadsOverTime( SWMMResultReader reader, int elementIndex )
		{
			float[] output = reader.DynamicResults.NodeResult.GetHeadOverTime( elementIndex );
			double[] retVals = new double[output.Length];
			for( int i = 0; i < output.Length; i++ )
			{
				retVals[i] = output[i];
			}
			return retVals;
		}

		/// <summary>
		/// Reads the link's flow series from the dynamic results and widens it to double the same
		/// way.
		/// </summary>
		private double[] GetPumpFlowsOverTime( SWMMResultReader reader, int elementIndex )
		{
			float[] output = reader.DynamicResults.LinkResult.GetFlowOverTime( elementIndex );
			double[] retVals = new double[output.Length];
			for( int i = 0; i < output.Length; i++ )
			{
				retVals[i] = output[i];
			}
			return retVals;
		}

		/// <summary>
		/// Mirrors GetNodeHead for links and keeps the second out value as the flow.
		/// </summary>
		private double GetPumpFlow( SWMMResultReader reader, int elementIndex, int timeStepIndex )
		{
			float em1;
			float flow;
			float em2;
			float em3;
			float em4;
			float em5;
			float[] floatArray;
			reader.DynamicResults.LinkResult.GetValues( elementIndex,
				timeStepIndex, out em1, out flow, out em2,
				out em3, out em4, out em5, out floatArray );
			return flow;
		}

		/// <summary>
		/// The upstream end is found through the pump ID and the downstream end through its
		/// negation.
		/// </summary>
		private void GetConnectedNodes( int pumpID, int scenarioID, out int downstreamNodeIndex, out int upstreamNodeIndex )
		{
			upstreamNodeIndex = GetUpstreamNodeIndex( pumpID, scenarioID );
			downstreamNodeIndex = GetDownstreamNodeIndex( pumpID, scenarioID );
		}

		private int GetUpstreamNodeIndex( int pumpID, int scenarioID )
		{
			return GetNodeIndex( pumpID, scenarioID );
		}

		private int GetDownstreamNodeIndex( int pumpID, int scenarioID )
		{
			return GetNodeIndex( -pumpID, scenarioID );
		}

		/// <summary>
		/// If the ID, possibly negated, has an element code, that code is the node element that
		/// gets looked up. Otherwise the ID itself is tried as a node. Either way an unmapped node
		/// gives NO_INDEX.
		/// </summary>
		private int GetNodeIndex( int pumpID, int scenarioID )
		{
			if( SWMMResultDataConnection.HasElementCode( pumpID, scenarioID ) )
			{
				int elementID = SWMMResultDataConnection.ElementCode( pumpID, scenarioID );
				return SWMMResultDataConnection.IsMappedNode( elementID, scenarioID ) ?
					SWMMResultDataConnection.NodeIndex( elementID, scenarioID ) : NO_INDEX;
			}
			else
			{
				return SWMMResultDataConnection.IsMappedNode( pumpID, scenarioID ) ?
					SWMMResultDataConnection.NodeIndex( pumpID, scenarioID ) : NO_INDEX;
			}
		}

        /// <summary>
        /// Registers this broker with the base under the "PumpResults" name.
        /// </summary>
        public PumpRecordDataBroker(SWMMResultDataConnection resultDataConnection)
            : base(resultDataConnection, "PumpResults")
        {
        }
    }
}
