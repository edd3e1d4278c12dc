/*
 * Returns a total inlet flow result for a gravity node at the requested time step from the gravity
 * output, or Double.NaN when the output is closed or the node is unknown.
 */
using System;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;

namespace Syrofen.Calculations.Melrevik.Domain
{
	public class GVFTotalInletFlowRecordDataBroker : StormSewerResultRecordDataBrokerBase
	{
		public GVFTotalInletFlowRecordDataBroker(MelrevikResultDataConnection resultDataConnection) : 
			base(resultDataConnection, "GVFTotalInletFlowResults")
		{
		}

		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			IGravityOutputReaderWrapper outputWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
			GravityOutputReaderBase reader = outputWrapper.GetOutputReaderFor(scenarioID);
			bool hasResults = reader.IsOpen() && reader.IsGravityNodeValid(elementID);

			if (hasResults)
			{
				// The field name goes to the reader unchanged, at the caller's time step.
				return reader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, fieldTypeName);
			}
			return Double.NaN;
		}
	}
}
