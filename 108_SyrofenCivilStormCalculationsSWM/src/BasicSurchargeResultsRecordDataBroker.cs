/*
 * Reads surcharge flags for nodes and links from a scenario's SW2 results reader and turns them
 * into booleans. GetValue checks that the reader is open. It tries the ID as a mapped node first
 * and then as a mapped link, and passes the element's result index to the node or link helper
 * chosen by field name. Every raw value goes through CheckIsSurcharged, so callers get either a
 * bool or double.NaN. GetValuesOverTime builds its series by calling GetValue once per time step.
 */
using System.Linq;
using Syrofen.Calculations.SWMMResultReader.SW2Results;
using Syrofen.Domain;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
	public class BasicSurchargeResultsRecordDataBroker : SWMMResultRecordDataBrokerBase
	{
		public BasicSurchargeResultsRecordDataBroker(SWMMResultDataConnection resultDataConnection) : 
			base(resultDataConnection, "BasicSurchargedResults")
		{

		}

		public override object GetValue(int elementID,int scenarioID,string fieldTypeName,int timeStep)
		{
			SW2ResultReader sw2reader = SWMMResultDataConnection.SWOutputReader(scenarioID);
			if(sw2reader.IsOpen())
			{
				// An ID that is mapped both as a node and as a link resolves as a node, because
				// the node check comes first.
				if(SWMMResultDataConnection.IsMappedNode(elementID,scenarioID))
					return GetNodeValue(elementID,scenarioID,fieldTypeName,timeStep,sw2reader);

				else if (SWMMResultDataConnection.IsMappedLink(elementID, scenarioID))
					return GetLinkValue(elementID, scenarioID,fieldTypeName,timeStep,sw2reader);

			}
			// Reached when the reader is not open, or the ID is neither a mapped node nor a mapped
			// link.
			return double.NaN;
		}

		public override System.Array GetValuesOverTime(int elementID,int scenarioID,string fieldTypeName)
		{
			// The array's length is the number of time steps in the scenario. Each entry is the
			// object GetValue returns, so it is a boxed bool or NaN, and the reader is looked up
			// again for every step.
			return Enumerable.Range(0, ResultDataConnection.TimeStepsInSeconds(scenarioID).Length)
				.Select(timeIndex => GetValue(elementID, scenarioID, fieldTypeName, timeIndex)).ToArray();
		}

		private object GetNodeValue(int elementID,int scenarioID,string fieldTypeName,int timeStep,ISW2ResultReader sw2reader)
		{
			int elementIndex = GetNodeIndex(elementID,scenarioID);

			switch(fieldTypeName)
			{
				case ResultFieldTypes.BasicSurchargedResults_IsSurcharged:
					return NodeSurcharge(timeStep,elementIndex,sw2reader);

				case ResultFieldTypes.BasicSurchargedResults_IsEverSurcharged:
					return NodeEverSurcharge(timeStep, elementIndex, sw2reader,scenarioID);

				default:
					return double.NaN;
			}
		}

		private object GetLinkValue(int elementID,int scenarioID,string fieldTypeName,int timeStep,ISW2ResultReader sw2reader)
		{	
			int elementIndex = SWMMResultDataConnection.LinkIndex(elementID, scenarioID);
			switch (fieldTypeName)
			{
				case ResultFieldTypes.BasicSurchargedResults_IsSurcharged:
					return LinkSurcharge(timeStep, elementIndex, sw2reader);

				case ResultFieldTypes.BasicSurchargedResults_IsEverSurcharged:
					return LinkEverSurcharge(timeStep, elementIndex, sw2reader,scenarioID);

				default:
					return double.NaN;
			}
		}

		private int GetNodeIndex(int elementID, int scenarioID)
		{
			// If the negated ID is a mapped node, that node's index is used; otherwise the ID as
			// given is looked up.
			if (SWMMResultDataConnection.IsMappedNode(-elementID, scenarioID))
			{
				return SWMMResultDataConnection.NodeIndex(-elementID, scenarioID);
			}
			else
			{
				return SWMMResultDataConnection.NodeIndex(elementID, scenarioID);
			}
		}

		private object NodeSurcharge(int timeStep, int elementIndex, ISW2ResultReader sw2reader)
		{
			double surchargeValue = sw2reader.DynamicResults.GetNodeValueAtTime(timeStep, elementIndex, SW2NodeResults.IsSurcharged);
			return CheckIsSurcharged(surchargeValue);
		}

		private object LinkSurcharge(int timeStep, int elementIndex, ISW2ResultReader sw2reader)
		{
			double surchargeValue = sw2reader.DynamicResults.GetLinkValueAtTime(timeStep,elementIndex,SW2LinkResults.IsSurcharged);
			return CheckIsSurcharged(surchargeValue);
		}

		private object NodeEverSurcharge(int timeStep, int elementIndex, ISW2ResultReader sw2reader,int scenarioID)
		{
			// The timeStep argument is ignored here. With 5 time steps this always reads index 4,
			// so every entry of an over-time series holds the same value.
			int lastTimeStep = ResultDataConnection.TimeStepsInSeconds(scenarioID).Length-1;
			double surchargeValue = sw2reader.DynamicResults.GetNodeValueAtTime(lastTimeStep,elementIndex,SW2NodeResults.IsEverSurcharged);
			return CheckIsSurcharged(surchargeValue);
		}

		private object LinkEverSurcharge(int timeStep, int elementIndex, ISW2ResultReader sw2reader,int scenarioID)
		{
			int lastTimeStep = ResultDataConnection.TimeStepsInSeconds(scenarioID).Length-1;
			double surchargeValue = sw2reader.DynamicResults.GetLinkValueAtTime(lastTimeStep,elementIndex, SW2LinkResults.IsEverSurcharged);
			return CheckIsSurcharged(surchargeValue);
		}


		/// <summary>
		/// NaN passes through unchanged. Any other value becomes true only above 0.99, so 1.0 gives
		/// true and 0.5 gives false.
		/// </summary>
		private object CheckIsSurcharged(double surchargeValue)
		{
			if(double.IsNaN(surchargeValue)) {return surchargeValue;}

			return surchargeValue > 0.99;
		}

	}
}
