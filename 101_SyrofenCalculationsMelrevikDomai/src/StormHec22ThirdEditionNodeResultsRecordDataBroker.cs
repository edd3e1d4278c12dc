/*
 * Serves HEC-22 third edition node results from the scenario's gravity output reader for either a
 * structure or a pipe. A gravity node reads its own values. A conduit is redirected to its
 * downstream structure, found through the GVFHec22PipeResults broker, so a pipe shows the values
 * of the structure it drains into. Loss fields come back as doubles, inflow flags as booleans and
 * EntranceLossControlType as an int, all read at time step 0. A closed reader, an element that is
 * neither node nor conduit, or an unhandled field gives double.NaN.
 */
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.Melrevik.Domain
{
    public class StormHec22ThirdEditionNodeResultsRecordDataBroker : StormSewer.Domain.StormSewerResultRecordDataBrokerBase
    {
        public StormHec22ThirdEditionNodeResultsRecordDataBroker(MelrevikResultDataConnection resultDataConnection)
            : base(resultDataConnection, "Hec22ThirdEditionNodeResults")
        {
        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            IGravityOutputReaderWrapper owner = (IGravityOutputReaderWrapper)base.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase reader = owner.GetOutputReaderFor(scenarioID);
            // The element must be a valid gravity node or a valid conduit; each case below checks
            // which one, trying the node first.
            if (reader.IsOpen() && (reader.IsGravityNodeValid(elementID) || reader.IsConduitValid(elementID)))
            {
                switch (fieldTypeName)
                {
                    case "Hec22ThirdEditionNodeResults_BenchingEnergyLoss":
                    case "Hec22ThirdEditionNodeResults_EntranceLoss":
                    case "Hec22ThirdEditionNodeResults_TotalAdditionalStructureEnergyLosses":
                    case "Hec22ThirdEditionNodeResults_TotalAngledInflowEnergyLosses":
                    case "Hec22ThirdEditionNodeResults_TotalPlungingInflowEnergyLosses":
                    case "Hec22ThirdEditionNodeResults_TotalStructureEnergyLosses":
                        // Example: pipe 42 draining to structure 17 returns structure 17's loss
                        // value.
                        if (reader.IsGravityNodeValid(elementID))
                        {
                            return reader.GetDoubleResult(0, ElementResultType.GravityNode, elementID, fieldTypeName);
                        }
                        else if (reader.IsConduitValid(elementID))
                        {
                            int pipeID = elementID;
                            IResultRecordDataBroker conduitRecordBroker = base.ResultDataConnection.ResultRecordDataBroker("GVFHec22PipeResults");
                            int structureID = (int)conduitRecordBroker.GetValue(pipeID, scenarioID, "GVFHec22PipeResults_DownstreamStructure", timeStep);

                            // timeStep is used only to look up the downstream structure; the loss
                            // itself is read at step 0.
                            return reader.GetDoubleResult(0, ElementResultType.GravityNode, structureID, fieldTypeName);
                        }
                        // If neither check passes, the break leads to the NaN return at the end of
                        // the method.
                        break;
                    case "Hec22ThirdEditionNodeResults_HasAngledInflow":
                    case "Hec22ThirdEditionNodeResults_HasPlungingInflow":
                        if (reader.IsGravityNodeValid(elementID))
                        {
                            // A stored 1 gives true and any other integer gives false.
                            int resultInt = reader.GetInt32Result(0, ElementResultType.GravityNode, elementID, fieldTypeName);
                            return resultInt == 1;  // convert to boolean
                        }
                        else if (reader.IsConduitValid(elementID))
                        {
                            int pipeID = elementID;
                            IResultRecordDataBroker conduitRecordBroker = base.ResultDataConnection.ResultRecordDataBroker("GVFHec22PipeResults");
                            int structureID = (int)conduitRecordBroker.GetValue(pipeID, scenarioID, "GVFHec22PipeResults_DownstreamStructure", timeStep);

                            int resultInt = reader.GetInt32Result(0, ElementResultType.GravityNode, structureID, fieldTypeName);
                            return resultInt == 1;  // convert to boolean
                        }
                        break;
                    // This case name has no Hec22ThirdEditionNodeResults_ prefix and returns the
                    // raw integer, boxed as int rather than bool or double.
                    case "EntranceLossControlType":
                        if (reader.IsGravityNodeValid(elementID))
                        {
                            return reader.GetInt32Result(0, ElementResultType.GravityNode, elementID, fieldTypeName);
                        }
                        else if (reader.IsConduitValid(elementID))
                        {
                            int pipeID = elementID;
                            IResultRecordDataBroker conduitRecordBroker = base.ResultDataConnection.ResultRecordDataBroker("GVFHec22PipeResults");
                            int structureID = (int)conduitRecordBroker.GetValue(pipeID, scenarioID, "GVFHec22PipeResults_DownstreamStructure", timeStep);

                            return reader.GetInt32Result(0, ElementResultType.GravityNode, structureID, fieldTypeName);
                        }
                        break;
                    //other cases (which shouldn't be here)
                    default:
                        return double.NaN;
                }
            }
            return double.NaN;
        }
    }
}
