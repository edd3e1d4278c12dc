/*
 * Serves inflow node results from the scenario's gravity output reader, resolving each element as
 * a catchment first and a gravity node second. The total local inflow is read at the requested
 * time step, and the has-local-inflow flag is derived from that same total. The return type
 * depends on the outcome: a double value, a boolean flag, or double.NaN when the reader is closed,
 * the element is neither kind, or the field is not handled.
 */
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Melrevik.Domain
{
    public class StormInflowNodeResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
    {
        public StormInflowNodeResultsRecordDataBroker(MelrevikResultDataConnection resultDataConnection)
            : base(resultDataConnection, "InflowNodeResults")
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
                    case "InflowNodeResults_TotalLocalInflowResult":
                        // A non-catchment breaks out of the switch and falls through to the
                        // gravity node read after it, which uses the same field name.
                        if (reader.IsCatchmentValid(elementID))
                        {
                            return reader.GetDoubleResult(timeStep, ElementResultType.Catchment, elementID, fieldTypeName);
                        }
                        break;
                    case "InflowNodeResults_HasLocalInflow":
                        double inflow = double.NaN;
                        if (reader.IsCatchmentValid(elementID))
                        {
                            inflow = reader.GetDoubleResult(timeStep, ElementResultType.Catchment, elementID, "InflowNodeResults_TotalLocalInflowResult");
                        }
                        else if (reader.IsGravityNodeValid(elementID))
                        {
                            inflow = reader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, "InflowNodeResults_TotalLocalInflowResult");
                        }
                        else
                        {
                            return double.NaN;
                        }
                        // Only a positive inflow counts: 0.0 or a negative value gives false, and
                        // a NaN inflow also gives false rather than NaN.
                        if (!double.IsNaN(inflow))
                        {
                            return (inflow > 0);  // convert to boolean
                        }
                        return false;
                    //other cases (which shouldn't be here)
                    default:
                        return double.NaN;
                }
                // Reached only from the total-local-inflow break, because every other case returns
                // inside the switch.
                if (reader.IsGravityNodeValid(elementID))
                {
                    return reader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, fieldTypeName);
                }
            }
            return double.NaN;
        }
    }
}
