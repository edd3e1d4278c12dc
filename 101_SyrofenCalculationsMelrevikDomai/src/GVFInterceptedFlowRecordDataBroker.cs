/*
 * Returns an intercepted-flow result for a gravity node straight from the gravity output, or
 * Double.NaN when the output is closed or does not know the node.
 */
using System;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Melrevik.Domain
{
	public class GVFInterceptedFlowRecordDataBroker : StormSewerResultRecordDataBrokerBase
	{
		public GVFInterceptedFlowRecordDataBroker(MelrevikResultDataConnection resultDataConnection) : 
			base(resultDataConnection, "GVFInterceptedFlowResults")
		{
		}

		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			IGravityOutputReaderWrapper outputWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
			GravityOutputReaderBase reader = outputWrapper.GetOutputReaderFor(scenarioID);
			bool hasResults = reader.IsOpen() && reader.IsGravityNodeValid(elementID);

			if (hasResults)
			{
				// Reads time step 0 whatever timeStep was passed, and passes the field name to the
				// reader unchanged.
				return reader.GetDoubleResult(0, ElementResultType.GravityNode, elementID, fieldTypeName);
			}
			return Double.NaN;
		}
	}
}
