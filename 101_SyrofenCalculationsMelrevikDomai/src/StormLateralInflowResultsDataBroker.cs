/*
 * Computes total lateral inflow into a conduit by summing the flows of the laterals connected to
 * it. Each flow is read at the requested time step through the BasicFlowResults broker. The
 * connection must be a GravityResultDataConnectionBase to supply the connected laterals. A
 * non-conduit element, a closed reader or an unhandled field gives double.NaN.
 */
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Melrevik.Domain
{
    public class StormLateralInflowResultsDataBroker : StormSewerResultRecordDataBrokerBase
    {
        public StormLateralInflowResultsDataBroker(MelrevikResultDataConnection resultDataConnection)
            : base(resultDataConnection, "LateralInflowResults")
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
                    case "LateralInflowResults_TotalLateralInflow":
                        if (reader.IsConduitValid(elementID))
                        {
                            HmIDCollection laterals = ((GravityResultDataConnectionBase)this.ResultDataConnection).GetConnectedLateralsForConduit(elementID);
                            // A conduit with no laterals reports 0.0, not NaN.
                            if (laterals.Count == 0)
                            {
                                return 0.0;
                            }
                            else
                            {
                                IResultRecordDataBroker lateralRecordBroker = base.ResultDataConnection.ResultRecordDataBroker("BasicFlowResults");
                                double sum = 0;
                                foreach (int latID in laterals)
                                {
                                    double latFlow = (double)lateralRecordBroker.GetValue(latID, scenarioID, "BasicFlowResults_Flow", timeStep);
                                    // NaN lateral flows are skipped, so flows 1.5, NaN and 2.0 sum
                                    // to 3.5, and laterals that are all NaN sum to 0.
                                    if (!double.IsNaN(latFlow))
                                    {
                                        sum += latFlow;
                                    }
                                }
                                return sum;
                            }
                        }
                        // A non-conduit element breaks out to the NaN return.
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
