/*
 * Reads one summary statistic of a catchment from the scenario's SW2 result reader. The field name
 * is turned into a CatchmentStatistics value and the element ID into the index of its mapped
 * catchment. The statistic is returned as a double, and NaN is returned when the reader is closed
 * or the element is not a mapped catchment.
 */
using System;
using Syrofen.Calculations.SWMMResultReader.SW2Results;
using Syrofen.Domain;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    public class SwmmCatchmentStatisticRecordDataBroker : SWMMResultRecordDataBrokerBase
    {
        public SwmmCatchmentStatisticRecordDataBroker(SWMMResultDataConnection resultDataConnection) :
            base(resultDataConnection, "CatStatResults")
        {

        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            ISW2ResultReader reader = SWMMResultDataConnection.SWOutputReader(scenarioID);
            // The field name is only translated inside this branch. An unknown name throws
            // ArgumentOutOfRangeException only when the reader is open and the catchment is
            // mapped; otherwise it yields NaN.
            if (reader.IsOpen() && SWMMResultDataConnection.IsMappedCatchment(elementID, scenarioID))
            {
                var catchIndex = SWMMResultDataConnection.CatchmentIndex(elementID, scenarioID);
                var catchStat = GetCatchStatForFieldName(fieldTypeName);
                return (double)reader.CatchmentStatistics.GetResult(catchStat, catchIndex);
            }
            return double.NaN;
        }

        /// <summary>
        /// Five field names map one-to-one onto catchment statistics, and any other name throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private CatchmentStatistics GetCatchStatForFieldName(string fieldName)
        {
            switch (fieldName)
            {
                case CatchStatsRecordType.CatStatResults_TotalPrecipitation:
                    return CatchmentStatistics.TotalPrecipitation;
                case CatchStatsRecordType.CatStatResults_RunoffCoefficient:
                    return CatchmentStatistics.RunoffCoefficient;
                case CatchStatsRecordType.CatStatResults_TotalEvaporation:
                    return CatchmentStatistics.TotalEvap;
                case CatchStatsRecordType.CatStatResults_TotalInfiltration:
                    return CatchmentStatistics.TotalInfiltration;
                case CatchStatsRecordType.CatStatResults_TotalRunon:
                    return CatchmentStatistics.TotalRunon;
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
