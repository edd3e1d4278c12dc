/*
 * Serves node depth statistics from the SW2 output: the maximum depth and the time it occurred,
 * each read from NodeStatistics by the node's SW2 index and widened to double. Unknown field
 * names, a closed SW2 reader or an unmapped node give NaN.
 */
using System;
using Syrofen.Calculations.SWMMResultReader;
using Syrofen.Calculations.SWMMResultReader.SW2Results;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    public class DepthStatisticsResultsDataBroker : SWMMResultRecordDataBrokerBase
    {
        public DepthStatisticsResultsDataBroker(SWMMResultDataConnection resultDataConnection)
            : base(resultDataConnection, "DepthStatisticResults"){ }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            ISW2ResultReader sw2Reader = SWMMResultDataConnection.SWOutputReader(scenarioID);

            if (sw2Reader.IsOpen() && SWMMResultDataConnection.IsMappedNode(elementID, scenarioID))
            {
                // The SW2 index is looked up only after both the open and mapping checks pass.
                int sw2Index = SWMMResultDataConnection.NodeIndex(elementID, scenarioID);
                switch (fieldTypeName)
                {
                    case "DepthStatisticResults_MaximumDepth":
                        return (double)sw2Reader.NodeStatistics.GetResult(NodeStatistics.MaxDepth, sw2Index);
                    case "DepthStatisticResults_TimeToMaximumDepth":
                        return (double)sw2Reader.NodeStatistics.GetResult(NodeStatistics.MaxDepthTime, 
                                                                        sw2Index);
                    default:
                        return double.NaN;
                }
            }
            
            return double.NaN;
        }

        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            // Only per-node statistics exist for this record, so every series request throws.
            throw new NotSupportedException();
        }
    }
}
