/*
 * Returns a gravity node's total inflow at the requested time step from the scenario's gravity
 * output. It answers only when the reader is open, the ID is a valid gravity node and the field is
 * FlowInResults_TotalFlowIn.
 */
using Syrofen.Support.Support;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;


namespace Syrofen.Calculations.Melrevik.Domain
{
	public class StormFlowInResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
	{
		public StormFlowInResultsRecordDataBroker(MelrevikResultDataConnection resultDataConnection) : base(resultDataConnection, "FlowInResults")
        {		}
        
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
			IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)this.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);

            if (outputReader.IsOpen() && outputReader.IsGravityNodeValid(elementID))
            {
                switch(fieldTypeName)
                {
                    case "FlowInResults_TotalFlowIn":
                        // The requested field name is mapped to the GVF total-flow-in output key
                        // before the read.
                        return outputReader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, "GVFGravityNodeResults_TotalFlowIn");
                }
            }

            // Every other field name, a closed reader or a non-node element gives NaN.
            return double.NaN;
        }
	}
}
