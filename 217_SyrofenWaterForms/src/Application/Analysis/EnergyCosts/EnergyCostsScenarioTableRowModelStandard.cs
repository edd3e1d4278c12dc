/*
 * Base for energy-cost table rows whose pump and turbine values each come from one named scenario
 * result field. Subclasses name the two fields and set the turbine sign, and this class turns
 * those into the pump, turbine and net values.
 */
namespace Syrofen.Water.Forms.Application.Analysis.EnergyCosts
{
    public abstract class EnergyCostsScenarioTableRowModelStandard : EnergyCostsScenarioTabRowModelBase
    {
        protected abstract string PumpResultFieldLabel
        { get; }
        protected abstract string TurbineResultFieldLabel
        { get; }
        protected abstract bool TurbineValueIsNegative
        { get; }

        public EnergyCostsScenarioTableRowModelStandard(Syrofen.Domain.IDomainDataSet dataSet, Syrofen.Framework.Manager.NumericPresentationManager npm)
            : base(dataSet, npm)
        {
        }

        protected override double GetPumpResult(int scenarioID)
        {
            return GetResultValue(scenarioID, PumpResultFieldLabel);
        }

        protected override double GetTurbineResult(int scenarioID)
        {
            // When TurbineValueIsNegative is true the stored value is negated, so a stored 30
            // becomes -30; when it is false the value is returned as stored.
            return GetResultValue(scenarioID, TurbineResultFieldLabel) * (TurbineValueIsNegative ? -1 : 1);
        }

        protected override double GetNetResult(double pumpResult, double turbineResult)
        {
            // Given the turbine value from GetTurbineResult, the net always equals pump minus the
            // stored turbine field. With pump 100 and stored 30, true gives 100 + (-30) and false
            // gives 100 - 30, both 70.
            return pumpResult + (TurbineValueIsNegative ? turbineResult : -turbineResult);
        }

    }
}
