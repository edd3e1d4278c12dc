/*
 * Reads peak-flow statistics for a catchbasin node from a scenario's dynamic output reader. The
 * node id is mapped to an internal node index, and the statistics block is asked for the time step
 * at which the peak inlet or captured flow occurs. That step is then either used to read the flow
 * or converted to a time. A closed reader or an unknown node gives NaN, and time series are not
 * offered.
 */
using Syrofen.Calculations.Dynamic.OutputReader;
using System;

namespace Syrofen.Calculations.Dynamic.Domain
{
    public class StandardCatchbasinStatisticsRecordDataBroker : FLDResultRecordDataBrokerBase
    {
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            DWOutputReader outputReader = FLDResultDataConnection.OutputReader(scenarioID);

            if (outputReader.IsOpen() && outputReader.IsNodeValid(elementID))
            {
                // Node results are addressed by node index rather than element id, so the id is
                // first translated through the node map, and the looked-up value is cast to int.
                int elementIndex = (int)outputReader.ElementIDIndexMap.NodeIdNodeIndexMap[elementID];

                switch (fieldTypeName)
                {
                    case "StandardCatchbasinStatistics_MaximumInletFlow":
                        // The peak is found in two steps: locate the time index of the maximum
                        // inlet flow, then read the total flow to the node at that index.
                        int pitTimeIndex_inlet = outputReader.Statistics.GetTimeIndexOfNodeMaxInletFlow(elementIndex);
                        return outputReader.DynamicResults.GetDoubleNodeResult(pitTimeIndex_inlet, elementIndex, NodeResultFields.TotalFlowToNode);
                    case "StandardCatchbasinStatistics_TimeToMaximumInletFlow":
                        int timeIndex_TimeToInletFlow = outputReader.Statistics.GetTimeIndexOfNodeMaxInletFlow(elementIndex);
                        // Uses the same time index as the peak-inlet case, but the base helper
                        // turns it into a time instead of reading a flow.
                        return ConverResultTimeIndexToTime(scenarioID, timeIndex_TimeToInletFlow);
                    case "StandardCatchbasinStatistics_MaximumCapturedFlow":
                        int pitTimeIndex_captured = outputReader.Statistics.GetTimeIndexOfNodeMaxCapturedFlow(elementIndex);
                        return outputReader.DynamicResults.GetDoubleNodeResult(pitTimeIndex_captured, elementIndex, NodeResultFields.CapturedFlow);
                    case "StandardCatchbasinStatistics_TimeToMaximumCapturedFlow":
                        int timeIndex_TimeToCapturedFlow = outputReader.Statistics.GetTimeIndexOfNodeMaxCapturedFlow(elementIndex);
                        return ConverResultTimeIndexToTime(scenarioID, timeIndex_TimeToCapturedFlow);
                    default:
                        // An unrecognised field name throws, whereas an unavailable reader or node
                        // quietly returns NaN.
                        throw new IndexOutOfRangeException();
                }
            }
            else
            {
                return double.NaN;
            }
        }
       
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            throw new NotSupportedException();
        }

        public StandardCatchbasinStatisticsRecordDataBroker(FLDResultDataConnection resultDataConnection)
            : base(resultDataConnection, "StandardCatchbasinStatistics")
        {
        }
    }
}
