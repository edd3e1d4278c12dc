/*
 * Computes total inflow to nodes at one step or over time, choosing the source by element kind.
 * Gravity nodes read "GVFGravityNodeResults_TotalFlowIn" from the hydrologic results of an EPS
 * reader, or the plain value of a non-EPS reader. Outfall boundaries sum the "BasicFlowResults"
 * flow of qualifying incoming links. Idaho storage boundaries add net inflow, converted from GPM
 * to CFS, to their "FlowOutResults" outflow. Because this field follows the hydrologic timeline,
 * the statistics and the type-12 over-time loop temporarily switch the connection's
 * UseHydrologicTimeSteps on and UseReportingHydraulicTimeSteps off, then restore them.
 */
using System;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.Zendadex.OutputReader;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Units;

using Syrofen.Support.Support;
using System.Data;

namespace Syrofen.Calculations.Zendadex.Domain
{
	public class SewerFlowInResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
	{
		#region constructors

		public SewerFlowInResultsRecordDataBroker( GravityResultDataConnectionBase resultDataConnection )
			: base(resultDataConnection, "FlowInResults")
		{
		}

		#endregion constructors

		#region public methods
		
		/// <summary>
		/// Gets the value.
		/// </summary>
		public override object GetValue( int elementID, int scenarioID, string fieldTypeName, int timeStep )
		{
			//get flow into node from the pipe(s) going upstream of this junction node.
			Syrofen.Calculations.StormSewer.OutputReader.IGravityOutputReaderWrapper outputReaderWrapper = (Syrofen.Calculations.StormSewer.OutputReader.IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor( scenarioID );
			Syrofen.Calculations.StormSewer.OutputReader.GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor( scenarioID );
			if ( !outputReader.IsOpen() )
			{
				return Double.NaN;
			}

			if ( outputReader.IsGravityNodeValid(elementID) )
			{
				// The header map gives the node's row index in the result arrays; the cast unboxes
				// the stored value.
				int nodeIndex = (int)outputReader.Header.GravityNodeIdToIndexMap[elementID];
				if ( fieldTypeName == "FlowInResults_TotalFlowIn" )
				{
					if ( outputReader is SewerGravityEPSOutputReader )
					{
						ZendadexResultDataConnection resultConnection = ResultDataConnection as ZendadexResultDataConnection;
						// Unlike the hydraulic brokers, this translates to a hydrologic step
						// index. -1 means no hydrologic step matches, so NaN is returned.
						int hydrologicTimeStep = resultConnection.GetTranslatedHydrologicTimeStepIndex(scenarioID, timeStep);
						if (hydrologicTimeStep == -1)
						{
							return Double.NaN;
						}

						return ((SewerGravityEPSOutputReader)outputReader).DynamicHydrologic.GravityNodeDoubleResultAt(hydrologicTimeStep, nodeIndex, outputReader.CalculateResultFieldIndex(ElementResultType.GravityNode, "GVFGravityNodeResults_TotalFlowIn"), false);
						
					}
					// A non-EPS reader is read at step 0 and must be a SewerGravityOutputReader,
					// or the cast throws.
					return ((Syrofen.Calculations.Zendadex.OutputReader.SewerGravityOutputReader)outputReader).GetDoubleResult(0, ElementResultType.GravityNode, elementID, fieldTypeName);
				}
				// Fields other than TotalFlowIn give NaN for gravity nodes.
				return Double.NaN;
			}
			else if ( IsBoundaryElementOutfall(elementID) )
			{
				//the outfall node is a boundary and water can't be accumulated on this node
				return GetTotalFlowInResultsFromOutfallBoundaryElement(elementID, scenarioID, outputReader, timeStep);
			}
			else if ( outputReader.IsBoundaryValid(elementID) )
			{
				//this boundary node is not an outfall, so it needs to be an idaho
				//there aren't any volume conserve idaho storages in zendadex
				if ( (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) != DomainElementType.SCS_ZENDADEX_IDAHO_STORAGE)
				{
					// Boundaries that are neither outfalls nor idaho storage give NaN.
					return Double.NaN;
				}

				//add net inflow to the total flow out...
				IResultRecordDataBroker netInflowResultBroker = ResultDataConnection.ResultRecordDataBroker("IdahoStorageResults");
				double netInflowGPM = (double)netInflowResultBroker.GetValue( elementID, scenarioID, "IdahoStorageResults_NetInflow", timeStep );
				// The net inflow is treated as GPM and converted to CFS; for example, 448.83 GPM
				// becomes about 1.0 CFS.
				double netInflowCFS = Unit.CFS.ConvertFrom(netInflowGPM, Unit.GPM);

				IResultRecordDataBroker outflowResultBroker = ResultDataConnection.ResultRecordDataBroker("FlowOutResults");
				double totalFlowOut = (double)outflowResultBroker.GetValue( elementID, scenarioID, "FlowOutResults_TotalFlowOut", timeStep );

				// The outflow is added without conversion. For example, an outflow of 2.0 plus 1.0
				// CFS of net inflow returns 3.0.
				return totalFlowOut + netInflowCFS;
			}



			return Double.NaN;		
		}

		/// <summary>
		/// For TotalFlowIn, switches the connection to hydrologic steps so the base computes
		/// statistics across that timeline. The finally block restores both flags even if the base
		/// throws. Other fields go straight to the base.
		/// </summary>
		public override double[] GetStatisticValues( int scenarioID, HmIDCollection domainElementTypeIDs, string fieldTypeName, StatisticType[] statTypes, int timeStepIndex, FilterContextCollection filterContexts )
		{
			double[] stats = null;
			if (fieldTypeName == "FlowInResults_TotalFlowIn")
			{
				// The original flag values are saved so the finally block can restore them.
				bool originalHydrologicValue = ((ZendadexResultDataConnection)ResultDataConnection).UseHydrologicTimeSteps;
				bool originalReportingHydrologicValue = ((ZendadexResultDataConnection)ResultDataConnection).UseReportingHydraulicTimeSteps;

				try
				{
					((ZendadexResultDataConnection)ResultDataConnection).UseHydrologicTimeSteps = true;
					((ZendadexResultDataConnection)ResultDataConnection).UseReportingHydraulicTimeSteps = false;

					stats = base.GetStatisticValues(scenarioID, domainElementTypeIDs, fieldTypeName, statTypes, timeStepIndex, filterContexts);
				}
				finally
				{
					((ZendadexResultDataConnection)ResultDataConnection).UseHydrologicTimeSteps = originalHydrologicValue;
					((ZendadexResultDataConnection)ResultDataConnection).UseReportingHydraulicTimeSteps = originalReportingHydrologicValue;
				}
			}
			else
			{
				return base.GetStatisticValues(scenarioID, domainElementTypeIDs, fieldTypeName, statTypes, timeStepIndex, filterContexts);
			}
			return stats;
		}

		/// <summary>
		/// Gets an array of values over time for the specified hydrologic scenario.
		/// </summary>
		public override Array GetValuesOverTime( int elementID, int scenarioID, string fieldTypeName )
		{
			Syrofen.Calculations.StormSewer.OutputReader.IGravityOutputReaderWrapper outputReaderWrapper = (Syrofen.Calculations.StormSewer.OutputReader.IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor( scenarioID );
			Syrofen.Calculations.StormSewer.OutputReader.GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor( scenarioID );
			if ( outputReader.IsOpen() )
			{
				if ( !(outputReader is SewerGravityEPSOutputReader) )
				{
					return new double[] {(double)GetValue( elementID, scenarioID, fieldTypeName, 0 )};
				}
				double[] uberTimeSteps = ((ZendadexResultDataConnection)ResultDataConnection).UberTimeStepsInSeconds( scenarioID );
				int uberTimeStepCount = uberTimeSteps.Length;
				double[] resultsByUberTimeStep = new double[uberTimeStepCount];

				int hydrologicTimeStepCount = ((SewerGravityEPSOutputHeaderReader)outputReader.Header).NumberOfHydrologicTimeSteps;

				double[] values = null;
				// Elements of domain type ID 12 are evaluated one step at a time through GetValue
				// rather than read as a whole series.
				if (12 == ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID)) //this is an idaho
				{
					// The array is sized to the hydrologic step count. With the flags switched,
					// each loop index is translated by the connection as a hydrologic step.
					values = new double[hydrologicTimeStepCount];
					bool originalHydrologicValue = ((ZendadexResultDataConnection)ResultDataConnection).UseHydrologicTimeSteps;
					bool originalReportingHydrologicValue = ((ZendadexResultDataConnection)ResultDataConnection).UseReportingHydraulicTimeSteps;
					((ZendadexResultDataConnection)ResultDataConnection).UseHydrologicTimeSteps = true;
					((ZendadexResultDataConnection)ResultDataConnection).UseReportingHydraulicTimeSteps = false;
					for ( int hydrologicTimeStep = 0; hydrologicTimeStep < hydrologicTimeStepCount; hydrologicTimeStep++ )
					{
						double outflow = (double)GetValue( elementID, scenarioID, fieldTypeName, hydrologicTimeStep );
						values[hydrologicTimeStep] = outflow;
					}
					((ZendadexResultDataConnection)ResultDataConnection).UseHydrologicTimeSteps = originalHydrologicValue;
					((ZendadexResultDataConnection)ResultDataConnection).UseReportingHydraulicTimeSteps = originalReportingHydrologicValue;
				}
				else if ( outputReader.IsGravityNodeValid(elementID) )
				{
					int nodeIndex = (int)outputReader.Header.GravityNodeIdToIndexMap[elementID];
					// A gravity node's whole hydrologic series is read in one call.
					values = ((SewerGravityEPSOutputReader)outputReader).DynamicHydrologic.GravityNodeDoubleResults(nodeIndex, outputReader.CalculateResultFieldIndex(ElementResultType.GravityNode, "GVFGravityNodeResults_TotalFlowIn"), false);
				}

				// IDs matching neither branch leave values null and get the NaN array.
				if ( null == values )
				{
					return NaNDoubleArray(scenarioID);
				}

				//convert hyd values to uber values
				for ( int uberTimeStepIndex = 0; uberTimeStepIndex < uberTimeStepCount; uberTimeStepIndex++ )
				{
					// Uses the hydrologic mapping because values is indexed by hydrologic step. An
					// unmapped uber step gets NaN.
					int hydTimeStepIdx = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetHydrologicTimeStepIndexFromUberTimeStepIndex(scenarioID, uberTimeStepIndex);
					if ( -1 == hydTimeStepIdx )
					{
						resultsByUberTimeStep[uberTimeStepIndex] = Double.NaN;
					}
					else
					{
						resultsByUberTimeStep[uberTimeStepIndex] = values[hydTimeStepIdx];
					}
				}
				return resultsByUberTimeStep;
			}

			return NaNDoubleArray(scenarioID);
		}

		#endregion

		#region private methods
		
		/// <summary>
		/// True only for elements of boundary-condition or outfall-manager type whose
		/// BoundaryConditionType field equals Outfall.
		/// </summary>
		private bool IsBoundaryElementOutfall( int nodeID )
		{
			int typeID = ResultDataConnection.DomainDataSet.DomainElementTypeID(nodeID);
			if ( (int)DomainElementType.BoundaryCondition == typeID || (int)DomainElementType.OutfallElementManager == typeID)
			{
				Syrofen.Support.Support.IField field = ResultDataConnection.DomainDataSet.DomainElementManager(typeID).DomainElementField("BoundaryConditionType", "BoundaryCondition");
				// The field value is unboxed as an int, so it must be stored as one.
				int boundaryConditionType = (int)field.GetValue( nodeID );
				if ((int)BoundaryConditionTypeEnum.Outfall == boundaryConditionType)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Sums flow over incoming links, excluding the node's downstream conduit and every link of
		/// conduit type. Example: incoming links 10 (a conduit) and 11 (another type) give the flow
		/// of 11 alone. With no qualifying links, the sum is 0.0 rather than NaN.
		/// </summary>
		private double GetTotalFlowInResultsFromOutfallBoundaryElement( int elementID, int scenarioID, IGravityOutputReader outputReader, int timeStep )
		{
			HmIDCollection resultantLinks = new HmIDCollection();
			HmIDCollection incomingLinkIDs = ((IDomainDataSetSearch)ResultDataConnection.DomainDataSet).GetIncomingLinkIDsToNode(elementID);
			// The header supplies the downstream conduit so it is left out of the inflow sum.
			int outletConduitID = ((GravityOutputHeaderReader)outputReader.Header).GetNodeDownstreamConduitId(elementID);
			int currentLinkID = 0;
			DomainElementType currentLinkType = 0;
			int incomingLinkCount = 0;

			if (incomingLinkIDs.Count > 0)
			{
				for ( int i = 0; i < incomingLinkIDs.Count; i++ )
				{
					currentLinkID = incomingLinkIDs[i];										
					currentLinkType = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(currentLinkID);
					if (currentLinkID != outletConduitID && currentLinkType != DomainElementType.ConduitElementManager)
					{
						resultantLinks.Add(currentLinkID); 
						incomingLinkCount++;
					}					
				}
			}

			//resultantLinks has a list of links feeding this outfall.
			//add up the flows of the incoming links
			double sumOfFlow = 0.0;

			HmIDCollection.IHmIDCollectionEnumerator linkEnumerator = resultantLinks.GetEnumerator();
			while (linkEnumerator.MoveNext())
			{
				int links = linkEnumerator.Current;
				IResultRecordDataBroker  outputFlowBroker = ResultDataConnection.ResultRecordDataBroker("BasicFlowResults");
				// Each link's flow is read at the same timeStep this method received, with no
				// translation here.
				sumOfFlow += (double)outputFlowBroker.GetValue(links, scenarioID, "BasicFlowResults_Flow", timeStep);
			}
			return sumOfFlow;
		}
		
		#endregion
	}
}
