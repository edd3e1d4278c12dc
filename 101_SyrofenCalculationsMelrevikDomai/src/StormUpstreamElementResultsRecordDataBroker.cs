/*
 * Serves upstream drainage area at time step 0. It reads the conduit value when the element is a
 * conduit and otherwise the gravity node value of the same field. A closed reader, an element of
 * neither kind or an unhandled field returns double.NaN.
 */
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Melrevik.Domain
{
    public class StormUpstreamElementResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
    {
        public StormUpstreamElementResultsRecordDataBroker(MelrevikResultDataConnection resultDataConnection)
            : base(resultDataConnection, "UpstreamElementResults")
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
                    case "UpstreamElementResults_UpstreamDrainageArea":
                        if (reader.IsConduitValid(elementID))
                        {
                            return reader.GetDoubleResult(0, ElementResultType.Conduit, elementID, fieldTypeName);
                        }
                        break;
                    //other cases (which shouldn't be here)
                    default:
                        return double.NaN;
                }
                // Reached only after the conduit check fails in the drainage-area case.
                if (reader.IsGravityNodeValid(elementID))
                {
                    return reader.GetDoubleResult(0, ElementResultType.GravityNode, elementID, fieldTypeName);
                }
            }
            return double.NaN;
        }
    }
}
