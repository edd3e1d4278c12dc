/*
 * Serves upstream velocity head for gravity nodes at time step 0. A gravity node with no gravity
 * pipe connection returns NaN before any field is checked, and the connection must be a
 * GravityResultDataConnectionBase to run that check. Conduits, other elements, a closed reader and
 * unhandled fields also return double.NaN.
 */
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Melrevik.Domain
{
    public class StormUpstreamVelocityHeadResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
    {
        public StormUpstreamVelocityHeadResultsRecordDataBroker(MelrevikResultDataConnection resultDataConnection)
            : base(resultDataConnection, "UpstreamVelocityHeadResults")
        {
        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            IGravityOutputReaderWrapper owner = (IGravityOutputReaderWrapper)base.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase reader = owner.GetOutputReaderFor(scenarioID);
            if (reader.IsOpen())
            {
                // The connection test runs first, so unconnected nodes never reach the reader for
                // any field name.
                if (reader.IsGravityNodeValid(elementID) && !((GravityResultDataConnectionBase)this.ResultDataConnection).HasGravityPipeConnection(elementID))
                {
                    return double.NaN;
                }

                switch (fieldTypeName)
                {
                    case "UpstreamVelocityHeadResults_UpstreamVelocityHead":
                        if (reader.IsGravityNodeValid(elementID))
                            return reader.GetDoubleResult(0, ElementResultType.GravityNode, elementID, fieldTypeName);
                        break;
                    //other cases (which shouldn't be here)
                    default:
                        return double.NaN;
                }
                return double.NaN;
            }
            return double.NaN;
        }
    }
}
