/*
 * Reads one summary statistic of a pump link from the scenario's SW2 result reader. The field name
 * is turned into an SW2PumpStatistics value and the element ID into the index of its mapped link.
 * The statistic is returned as a double, and NaN is returned when the reader is closed or the
 * element is not a mapped link.
 */
using System;
using Syrofen.Calculations.SWMMResultReader.SW2Results;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    public class PumpStatResultsDataBroker : SWMMResultRecordDataBrokerBase
    {

        public PumpStatResultsDataBroker(SWMMResultDataConnection resultDataConnection) : 
            base(resultDataConnection, PumpStatResultFieldName.PumpStatResults)
        { }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            ISW2ResultReader reader = SWMMResultDataConnection.SWOutputReader(scenarioID);
            // The field name is only translated inside this branch. An unknown name therefore
            // throws ArgumentOutOfRangeException only when the reader is open and the link is
            // mapped; otherwise it simply yields NaN.
            if (reader.IsOpen() && SWMMResultDataConnection.IsMappedLink(elementID, scenarioID))
            {
                var linkIndex = SWMMResultDataConnection.LinkIndex(elementID, scenarioID);
                var pumpStat = GetPumpStatForFieldName(fieldTypeName);
                // The cast makes every field of this record answer with a boxed double, matching
                // the NaN fallback below.
                return (double)reader.PumpStatistics.GetResult(pumpStat, linkIndex);
            }
            return double.NaN;
        }

        /// <summary>
        /// Eight field names map one-to-one onto pump statistics, and any other name throws.
        /// </summary>
        private SW2PumpStatistics GetPumpStatForFieldName(string fieldName)
        {
            switch (fieldName)
            {
                case PumpStatResultFieldName.PumpStatResults_Utilized:
                    return SW2PumpStatistics.TimeUtilized;
                case PumpStatResultFieldName.PumpStatResults_NumberOfStartups:
                    return SW2PumpStatistics.StartUps;
                case PumpStatResultFieldName.PumpStatResults_PumpedVolume:
                    return SW2PumpStatistics.TotalVolume;
                case PumpStatResultFieldName.PumpStatResults_PowerUsage:
                    return SW2PumpStatistics.PowerUsage;
                case PumpStatResultFieldName.PumpStatResults_TimeBelowPumpCurve:
                    return SW2PumpStatistics.TimeBelowPumpCurve;
                case PumpStatResultFieldName.PumpStatResults_TimeAbovePumpCurve:
                    return SW2PumpStatistics.TimeAbovePumpCurve;
                case PumpStatResultFieldName.PumpStatResults_MinimumFlow:
                    return SW2PumpStatistics.MinFlow;
                case PumpStatResultFieldName.PumpStatResults_AverageFlow:
                    return SW2PumpStatistics.AverageFlow;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            throw new NotImplementedException();
        }
    }
}
