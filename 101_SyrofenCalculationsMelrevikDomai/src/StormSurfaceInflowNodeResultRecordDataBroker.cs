/*
 * Back-calculates the total surface inflow reaching a catchbasin node by dividing its captured
 * flow by its capture efficiency. Both values are read from the CatchbasinNodeResults broker at
 * the requested time step. A closed reader, a non-node element, an unhandled field or a NaN
 * captured flow gives double.NaN.
 */
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Melrevik.Domain
{
    public class StormSurfaceInflowNodeResultRecordDataBroker : StormSewerResultRecordDataBrokerBase
    {
        public StormSurfaceInflowNodeResultRecordDataBroker(MelrevikResultDataConnection resultDataConnection)
            : base(resultDataConnection, "SurfaceInflowNodeResult")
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
                    case "SurfaceInflowNodeResult_TotalSurfaceInflow":
                        IResultRecordDataBroker catchbasinRecordBroker = base.ResultDataConnection.ResultRecordDataBroker("CatchbasinNodeResults");
                        double capturedFlow = (double)catchbasinRecordBroker.GetValue(elementID, scenarioID, "CatchbasinNodeResults_CapturedFlow", timeStep);
                        double captureEfficiency = (double)catchbasinRecordBroker.GetValue(elementID, scenarioID, "CatchbasinNodeResults_CaptureEfficiency", timeStep);
                        if (double.IsNaN(capturedFlow))
                            return double.NaN;

                        // Efficiency is a percentage, so 2.4 captured at 80 gives 3.0. An
                        // efficiency of 0 divides by zero, giving infinity, or NaN when the
                        // captured flow is also 0.
                        return capturedFlow / (captureEfficiency / 100.0);
                    //other cases (which shouldn't be here)
                    default:
                        return double.NaN;
                }
            }
            return double.NaN;
        }
    }
}
