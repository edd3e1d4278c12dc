/*
 * Supplies placeholder results for result records that have no result-file data behind them.
 * Single-step reads return 0.0, time series come from the base class's NaNDoubleArray helper for
 * the scenario, and statistics are built from a minimum and maximum of zero.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Support.Support;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    /// <summary>
    /// Useful for postprocessed rows that don't have any resultfile data backing them.
    /// </summary>
    public class NullRecordDataBroker : SWMMResultRecordDataBrokerBase
    {
        public NullRecordDataBroker(SWMMResultDataConnection resultDataConnection, string resultRecordTypeName)
            : base(resultDataConnection, resultRecordTypeName)
        {
        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            // The value is a boxed double for every element, scenario, field and time step.
            return 0.0;
        }

        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            return NaNDoubleArray(scenarioID);
        }

        public override double[] GetStatisticValues(int scenarioID, HmIDCollection domainElementTypeIDs, string fieldTypeName, StatisticType[] statTypes, int timeStepIndex, FilterContextCollection filterContexts)
        {
            // Both bounds are zero, so BuildMinMaxValues works from an empty range for each
            // requested statistic; the element types, time step and filters are ignored.
            double fakeMinValue = 0.0;
            double fakeMaxValue = 0.0;
            return BuildMinMaxValues(statTypes, fakeMinValue, fakeMaxValue);
        }

    }
}
