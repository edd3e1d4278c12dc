/*
 * Serves pump results for a gravity node from the bounding hydraulic grades and total outflow
 * stored in the output reader. Pump head is the grade gained across the pump, outlet minus inlet.
 * The upstream and downstream heads are those grades directly, and discharge is the total flow
 * out. Every value is read at time step 0 whatever timeStep is passed, and a closed reader, a
 * non-node element or an unhandled field gives double.NaN.
 */
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Melrevik.Domain
{
    public class StormPumpResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
    {
        public StormPumpResultsRecordDataBroker(MelrevikResultDataConnection resultDataConnection)
            : base(resultDataConnection, "PumpResults")
        {
        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            IGravityOutputReaderWrapper owner = (IGravityOutputReaderWrapper)base.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase reader = owner.GetOutputReaderFor(scenarioID);
            if (reader.IsOpen() && reader.IsGravityNodeValid(elementID))
            {
                switch (fieldTypeName)
                {
                    case "PumpResults_PumpHead":
                        double startHeadlossGrade = reader.GetDoubleResult(0, ElementResultType.GravityNode, elementID, "BoundingHydraulicGradeResults_HydraulicGradeLineIn");
                        double stopHeadlossGrade = reader.GetDoubleResult(0, ElementResultType.GravityNode, elementID, "BoundingHydraulicGradeResults_HydraulicGradeLineOut");
                        // Example: an inlet grade of 100.0 and an outlet grade of 112.5 give 12.5;
                        // a negative result means the grade drops across the node.
                        double headlossAcrossPump = stopHeadlossGrade - startHeadlossGrade;
                        return headlossAcrossPump;
                    case "PumpResults_UpstreamHead":
                        return reader.GetDoubleResult(0, ElementResultType.GravityNode, elementID, "BoundingHydraulicGradeResults_HydraulicGradeLineIn");
                    case "PumpResults_DownstreamHead":
                        return reader.GetDoubleResult(0, ElementResultType.GravityNode, elementID, "BoundingHydraulicGradeResults_HydraulicGradeLineOut");
                    case "PumpResults_PumpDischarge":
                        return reader.GetDoubleResult(0, ElementResultType.GravityNode, elementID, "FlowOutResults_TotalFlowOut");
                    //other cases (which shouldn't be here)
                    default:
                        return double.NaN;
                }
            }
            return double.NaN;
        }
    }
}
