/*
 * Provides the "TotalLateralInflow" result for a conduit, either at one time step or as a whole
 * series. The value is not read from the output file for the conduit. It is assembled from the
 * "BasicFlowResults" flow of related elements. GetConnectedLateralsForConduit finds those elements
 * with a domain search. Both public methods first check that the scenario's output reader is open
 * and that the ID is a valid link, then sum the flows that the BasicFlowResults broker on the same
 * connection returns for the IDs found.
 */
#region Using Directives

using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Calculations.Dynamic;
using Syrofen.Calculations.Dynamic.OutputReader;

#endregion

namespace Syrofen.Calculations.Dynamic.Domain
{
	public class FLDLateralInflowResultRecordDataBroker : FLDResultRecordDataBrokerBase
	{
		public FLDLateralInflowResultRecordDataBroker( FLDResultDataConnection resultDataConnection ) : base( resultDataConnection, "LateralInflowResults" )
		{}

		/// <summary>
		/// The reader and link checks run before the field name is examined. An unknown field name
		/// on a closed reader or an invalid link therefore returns NaN instead of throwing.
		/// </summary>
		public override object GetValue( int elementID, int scenarioID, string fieldTypeName, int timeStep )
		{
			DWOutputReader reader = this.FLDResultDataConnection.OutputReader(scenarioID);

            if (reader.IsOpen() && reader.IsLinkValid(elementID))
			{
				switch( fieldTypeName )
				{
					case "LateralInflowResults_TotalLateralInflow":
					{
						// getting the total lateral inflow for a conduit means getting the value for the two inflow nodes added together
						HmIDCollection connectedLaterals = GetConnectedLateralsForConduit(elementID);
						// With no related elements this time step reports 0.0. The over-time path
						// returns EmptyDoubleArray in the same case.
						if (connectedLaterals.Count == 0)
						{
							return 0.0;
						}

						// The flows come from another broker on the same connection, looked up by
						// name. That broker must be registered as "BasicFlowResults" and must
						// accept the "BasicFlowResults_Flow" field.
						IResultRecordDataBroker basicFlowBroker = base.ResultDataConnection.ResultRecordDataBroker("BasicFlowResults");
						double returnValue = 0.0;
						foreach (int nodeID in connectedLaterals)
						{
							double value = (double) basicFlowBroker.GetValue(nodeID, scenarioID, "BasicFlowResults_Flow", timeStep);
							// NaN flows are skipped rather than added. For example, flows of 1.5
							// and NaN at this step give a result of 1.5.
							if (!double.IsNaN(value))
							{
								returnValue = returnValue + value;
							}
						}
						return returnValue;
					}
					default:
						throw new System.IndexOutOfRangeException();
				}
			}
			else
			{
				return double.NaN;
			}
		}

		public override System.Array GetValuesOverTime( int elementID, int scenarioID, string fieldTypeName )
		{
			DWOutputReader reader = this.FLDResultDataConnection.OutputReader(scenarioID);

			if( reader.IsOpen() && reader.IsLinkValid(elementID) )
			{
				switch( fieldTypeName )
				{
					case "LateralInflowResults_TotalLateralInflow":
					{
						return GetTotalLateralInflowOverTimeForConduit(elementID, scenarioID);
					}
					default:
						throw new System.IndexOutOfRangeException();
				}
			}
			return this.NaNDoubleArray(scenarioID);
		}

		/// <summary>
		/// Return the total lateral inflow for a conduit.  This value is calculated herein by adding up
		/// the flow results of the the nodes that have the conduit as outgoing links (which in this case,
		/// should only be the two inflow nodes).
		/// </summary>
		/// <param name="conduitID"></param>
		/// <param name="scenarioID"></param>
		/// <returns></returns>
		private double[] GetTotalLateralInflowOverTimeForConduit(int conduitID, int scenarioID)
		{
			HmIDCollection connectedLaterals = GetConnectedLateralsForConduit(conduitID);
			if (connectedLaterals.Count == 0)
			{
				return this.EmptyDoubleArray(scenarioID);
			}

			double[] result = NaNDoubleArray(scenarioID);
			// With exactly one related element, the BasicFlowResults broker's own time series is
			// returned unchanged. This avoids one GetValue call per time step.
			if (connectedLaterals.Count == 1)
			{
				//optimization for the more common case of being using LBR 
				//( because we are doing GetValuesOverTime instead of GetValue () at each time step )
				HmIDCollection.IHmIDCollectionEnumerator e = connectedLaterals.GetEnumerator();
				e.MoveNext();
				int inflowNodeID = e.Current;
				IResultRecordDataBroker basicFlowBroker = base.ResultDataConnection.ResultRecordDataBroker("BasicFlowResults");
				result = (double[]) basicFlowBroker.GetValuesOverTime(inflowNodeID, scenarioID, "BasicFlowResults_Flow");
				return result;
			}
			else
			{
				HmIDCollection.IHmIDCollectionEnumerator e = connectedLaterals.GetEnumerator();
				while (e.MoveNext())
				{
					int inflowNodeID = e.Current;
					IResultRecordDataBroker basicFlowBroker = base.ResultDataConnection.ResultRecordDataBroker("BasicFlowResults");
					// The number of steps comes from NaNDoubleArray for the scenario. On the first
					// element each NaN slot is reset to 0 before its flow is added. For example,
					// flows of 2.0 and 0.5 at step 3 leave result[3] at 2.5.
					for (int timeStep = 0; timeStep < result.Length; timeStep++)
					{
						if (double.IsNaN(result[timeStep]))
						{
							result[timeStep] = 0.0;
						}
						result[timeStep] = result[timeStep] + (double) basicFlowBroker.GetValue(inflowNodeID, scenarioID, "BasicFlowResults_Flow", timeStep);
					}
				}
				return result;
			}

		}

		/// <summary>
		/// Selects NETWORK elements whose active-topology flag is true and whose
		/// "HMITopologyReferenceNodeLinkID" equals the conduit ID. It then returns the incoming
		/// link IDs of each matched element, in the order they are found.
		/// </summary>
		private HmIDCollection GetConnectedLateralsForConduit(int conduitID)
		{
			// use domain search to get link IDs
			IField activeField = base.ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.NETWORK).DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
			IField referenceNodeIDField = base.ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.NETWORK).DomainElementField("HMITopologyReferenceNodeLinkID", "HMIDataSetTopology");

			FilterContext activeFilterContext = new FilterContext( activeField, ComparisonOperator.EqualTo, true );
			FilterContext nodeIDFilterContext = new FilterContext( referenceNodeIDField, ComparisonOperator.EqualTo, conduitID );
			FilterContextCollection filterContextCollection = new FilterContextCollection( 2 );
			filterContextCollection.Add( activeFilterContext );
			filterContextCollection.Add( nodeIDFilterContext );

			HmIDCollection incomingNodeIDs = new HmIDCollection();
			// The delayed collection is disposed when the block ends, so its IDs are copied into a
			// plain array before any further lookups.
			using (IHmIDDelayedCollection nodeIDs = base.ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.NETWORK).SelectElementIDs( new SortContextCollection(), filterContextCollection))
			{
				int[] nodeIDArray = new int[nodeIDs.Count];
				nodeIDs.CopyTo(nodeIDArray, 0);
				foreach( int nodeID in nodeIDArray )
				{
					HmIDCollection nodeIncomingLinkIDs = ((IDomainDataSetSearch)base.ResultDataConnection.DomainDataSet).GetIncomingLinkIDsToNode(nodeID);
					// Matched elements with no incoming links add nothing. A conduit whose matches
					// all lack incoming links therefore ends up on the zero-lateral paths above.
					if (nodeIncomingLinkIDs.Count > 0)
					{
						incomingNodeIDs.AddRange(nodeIncomingLinkIDs);		
					}
				}
			}
			return incomingNodeIDs;
		}

	}
}
