/*
 * Passes four inlet capacity and spread results through from the gravity node record of the output
 * reader, using the field name as given at time step 0. A closed reader, an element that is not a
 * valid gravity node, or any other field name returns double.NaN.
 */
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Melrevik.Domain
{
    public class StormSUDAInletResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
    {
        public StormSUDAInletResultsRecordDataBroker(MelrevikResultDataConnection resultDataConnection)
            : base(resultDataConnection, "SUDAInletResults")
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
                    case "SUDAInletResults_DesignSpreadCapacity":
                    case "SUDAInletResults_GutterCapacity":
                    case "SUDAInletResults_InletCapacity":
                    case "SUDAInletResults_InSagLongitudinalSpread":
                        // timeStep is ignored, so each of these fields yields a single value per
                        // node.
                        return reader.GetDoubleResult(0, ElementResultType.GravityNode, elementID, fieldTypeName);
                    //other cases (which shouldn't be here)
                    default:
                        return double.NaN;
                }
            }
            return double.NaN;
        }
    }
}
