/*
 * Derives a pump's relative speed from the discharge given by the standard pump results broker.
 * Positive flow gives 1.0, zero or negative flow gives 0, and NaN stays NaN. Single time steps and
 * whole series follow the same rule, and field names other than relative speed fall back to
 * NaNDoubleArray for the scenario.
 */
using System;
using Syrofen.Domain.ModelingObjects.Dynamic;
using System.Linq;
using Syrofen.Domain;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    /// <summary>
    /// Provides additional Idaho specific calculations on top of IdahoPumpResults 
    /// </summary>
    public class IdahoPumpResultsRecordDataBroker
        : SWMMResultRecordDataBrokerBase
    {
        public IdahoPumpResultsRecordDataBroker(SWMMResultDataConnection resultDataConnection)
            : base(resultDataConnection, IdahoPumpResultFieldName.IdahoPumpResults)
        {
        }
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            if (fieldTypeName == IdahoPumpResultFieldName.IdahoPumpResults_ResultRelativeSpeed)
            {
                // Discharge comes from the pump results broker on the same connection, so these
                // values follow whatever that broker returns for the element and time step.
                var pumpResults = GetPumpResultsRecordDataBroker();
                var pumpDischarge = (double)pumpResults.GetValue(elementID, scenarioID, PumpResultFieldName.PumpResults_PumpDischarge, timeStep);
                return RelativeSpeedFromFlow(pumpDischarge);
            }
            return NaNDoubleArray(scenarioID);
        }

        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            if (fieldTypeName == IdahoPumpResultFieldName.IdahoPumpResults_ResultRelativeSpeed)
            {
                var pumpResults = GetPumpResultsRecordDataBroker();
                var pumpDischarge = (double[])pumpResults.GetValuesOverTime(elementID, scenarioID, PumpResultFieldName.PumpResults_PumpDischarge);
                // Each discharge maps on its own; for example [NaN, 0, 2.5] becomes [NaN, 0, 1.0].
                return pumpDischarge.Select(RelativeSpeedFromFlow).ToArray();
            }
            return NaNDoubleArray(scenarioID);
        }

        /// <summary>
        /// NaN is checked first because any comparison with NaN is false, so without this check NaN
        /// would map to 0 instead of staying NaN.
        /// </summary>
        private double RelativeSpeedFromFlow(double flow)
        {
            if (double.IsNaN(flow))
            {
                return double.NaN;
            }
            return flow > 0 ? 1.0 : 0;
        }

        private IResultRecordDataBroker GetPumpResultsRecordDataBroker()
        {
            return SWMMResultDataConnection.ResultRecordDataBroker(GarvivikResultFieldName.PumpResults);
        }
    }
}
