/*
 * Reads whole-run link statistics from a scenario's SWMM result reader. GetValue checks that the
 * reader is open and that the element maps to a link. It then turns the field name into a
 * LinkStatistics value and reads the result at the link's index. A closed reader, an unmapped
 * element, an unknown field name or a failing read all yield NaN rather than an exception.
 */
using System;
using Syrofen.Calculations.SWMMResultReader.SW2Results;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    public class SwmmLinkStatisticsGenericResultsDataBroker        : SWMMResultRecordDataBrokerBase
    {
        private const double MISSING = -1E-10;

        public SwmmLinkStatisticsGenericResultsDataBroker(SWMMResultDataConnection resultDataConnection,
                                string resultRecordName )
            : base(resultDataConnection, resultRecordName)
        {
        }

        /// <summary>
        /// The result does not depend on timeStep, because each statistic is one value for the
        /// whole run.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            SW2ResultReader outputReader = SWMMResultDataConnection.SWOutputReader(scenarioID);

            // Checking the reader first means a closed reader returns NaN before any link lookup
            // is made.
            if (!outputReader.IsOpen())
            {
                return double.NaN;
            }

            // Only elements mapped to a SWMM link are read; any other ID, such as one with no
            // mapping in this scenario, falls through to NaN.
            if (SWMMResultDataConnection.IsMappedLink(elementID, scenarioID))
            {
                int linkIndex = SWMMResultDataConnection.LinkIndex(elementID, scenarioID);
                return GetLinkStatValueForFieldName(scenarioID, fieldTypeName, linkIndex);
            }

            return double.NaN;
        }

        /// <summary>
        /// Whole-run statistics have no values over time, as with the other statistics brokers.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            return NaNDoubleArray(scenarioID);
        }

        private double GetLinkStatValueForFieldName(int scenarioID, string fieldName, int linkIndex)
        {
            // The catch turns both an unknown field name and any failure inside GetResult into
            // NaN, so GetValue never throws for these cases.
            try
            {
                LinkStatistics linkStatField = GetLinkStatTypeForFieldName(fieldName);
                return SWMMResultDataConnection.SWOutputReader(scenarioID)
                                               .LinkStatistics.GetResult(linkStatField, linkIndex);
            }
            catch
            {
                return double.NaN;
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive: "RatioResults_MaxFlowPipeFullRatio" gives
        /// MaxFlowToFullFlow, while the same text in lower case reaches the default case.
        /// </summary>
        private LinkStatistics GetLinkStatTypeForFieldName(string fieldName)
        {
            switch (fieldName)
            {
                case "FlowClassificationResults_TimeSpentDry":
                    return LinkStatistics.TimeFullyDry;
                case "FlowClassificationResults_TimeStartSpendsDry":
                    return LinkStatistics.TimeUpstreamDry;
                case "FlowClassificationResults_TimeStopEndsDry":
                    return LinkStatistics.TimeDownstreamDry;
                case "FlowClassificationResults_TimeSpentSubcrit":
                    return LinkStatistics.TimeSubCritical;
                case "FlowClassificationResults_TimeSpentSuperCrit":
                    return LinkStatistics.TimeSuperCritical;
                case "FlowClassificationResults_TimeSpentStartCriticalDepth":
                    return LinkStatistics.TimeUpstreamCritical;
                case "FlowClassificationResults_TimeSpentStopCriticalDepth":
                    return LinkStatistics.TimeDownstreamCritical;
                case "FlowClassificationResults_TimeNormalFlowLimited":
                    return LinkStatistics.TimeNormalFlow;
                case "CulvertFlowClassificationResults_TimeSpentInletControl":
                    return LinkStatistics.TimeInletControl;
                case "RatioResults_AdjustedLengthActualLengthRatio":
                    return LinkStatistics.AdjustedLengthToActual;
                case "RatioResults_MaxFlowPipeFullRatio":
                    return LinkStatistics.MaxFlowToFullFlow;
                case "DepthRatioResults_MaxDepthRiseRatio":
                    return LinkStatistics.MaxDepthToFullDepth;
                default:
                    // This exception is caught by GetLinkStatValueForFieldName and becomes NaN.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
