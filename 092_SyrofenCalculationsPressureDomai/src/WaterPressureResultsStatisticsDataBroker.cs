/*
 * Registers the pressure node statistics record under "IdahoPressureNodeStatistics" and answers
 * every time-series request with NaNDoubleArray for the scenario, whatever the element or field
 * name.
 */
using System;
using Syrofen.Domain;
using Syrofen.Calculations.Pressure.ResultsReader;

namespace Syrofen.Calculations.Pressure.Domain
{
    public sealed class WaterPressureResultsStatisticsDataBroker :   WaterResultRecordDataBrokerBase
    {
        public WaterPressureResultsStatisticsDataBroker(
                Syrofen.Domain.IResultDataConnection resultDataConnection)
            : base(resultDataConnection, "IdahoPressureNodeStatistics")
        {
        }


        public sealed override Array GetValuesOverTime(
                int elementID, 
                    int scenarioID, string fieldTypeName)
        {
            return ( NaNDoubleArray(scenarioID) );
        }
    }
}
