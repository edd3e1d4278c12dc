/*
 * Defines the run duration row of the energy costs scenario table, shown in seconds with the
 * duration formatter. Both the pump and turbine values are the scenario's run duration. Each side
 * shows it only when that side's energy field is non-zero, and is NaN otherwise. The net takes the
 * pump duration when present, else the turbine duration.
 */
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.Application.Analysis.EnergyCosts
{
    public class RunDurationRowModel : EnergyCostsScenarioTabRowModelBase
    {
        #region Constructors

        public RunDurationRowModel(IDomainDataSet dataSet, Syrofen.Framework.Manager.NumericPresentationManager npm)
            : base(dataSet, npm)
        {
        }
        #endregion

        public override string RowLabel
        {
            get { return TextManager.Current["RunDuration"]; }
        }

        protected override StandardNumericFormatters RowFormatter
        {
            get { return StandardNumericFormatters.FormatDuration; }
        }

        public override Unit StorageUnit
        {
            get { return Unit.Seconds; }
        }

        protected override double GetPumpResult(int scenarioID)
        {
            return GetDurationValueForScenarioIDForField(scenarioID, "HmiScenarioResultRecord_PumpEnergyUsed");
        }

        protected override double GetTurbineResult(int scenarioID)
        {
            return GetDurationValueForScenarioIDForField(scenarioID, "HmiScenarioResultRecord_TurbinesEnergyGenerated");
        }

        protected override double GetNetResult(double pumpResult, double turbineResult)
        {
            // The pump duration wins when it exists. For example, with duration 3600, pump energy
            // 0 and turbine energy 50, the pump value is NaN and the turbine value is 3600, so the
            // net is 3600.
            if (!double.IsNaN(pumpResult))
            {
                return pumpResult;
            }

            // Reached when the pump value is NaN. If both energy fields are 0, this returns NaN
            // too.
            return turbineResult;
        }

        /// <summary>
        /// Uses the energy field only as a presence test and returns the shared run duration, not
        /// the field's value.
        /// </summary>
        private double GetDurationValueForScenarioIDForField(int scenarioID, string fieldName)
        {
            double duration = GetDurationValue(scenarioID);
            double result = GetResultValue(scenarioID, fieldName);
            // The test is an exact comparison with 0. A field value that is itself NaN does not
            // equal 0, so it still yields the duration.
            return (result == 0) ? double.NaN : duration;
        }

        private double GetDurationValue(int scenarioID)
        {
            return GetResultValue(scenarioID, "HmiScenarioResultRecord_RunDuration");
        }
    }
}
