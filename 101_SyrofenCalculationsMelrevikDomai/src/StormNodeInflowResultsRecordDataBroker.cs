/*
 * Serves locally injected flow at the requested time step. It reads the catchment value when the
 * element is a catchment and otherwise falls back to the gravity node value of the same field. A
 * closed reader, any other element or an unhandled field name returns double.NaN.
 */
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Melrevik.Domain
{
    public class StormNodeInflowResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
    {
        public StormNodeInflowResultsRecordDataBroker(MelrevikResultDataConnection resultDataConnection)
            : base(resultDataConnection, "NodeInflowResults")
        {
        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            IGravityOutputReaderWrapper owner = (IGravityOutputReaderWrapper)base.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase reader = owner.GetOutputReaderFor(scenarioID);
            if (reader.IsOpen())
            {
                switch (fieldTypeName)
                {
                    case "NodeInflowResults_LocallyInjectedFlow":
                        if (reader.IsCatchmentValid(elementID))
                        {
                            return reader.GetDoubleResult(timeStep, ElementResultType.Catchment, elementID, fieldTypeName);
                        }
                        break;
                    //other cases (which shouldn't be here)
                    default:
                        return double.NaN;
                }
                // Reached only when the element is not a catchment, because unhandled names
                // already returned NaN inside the switch.
                if (reader.IsGravityNodeValid(elementID))
                {
                    return reader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, fieldTypeName);
                }
            }
            return double.NaN;
        }
    }
}
