/*
 * Defines the peak demand cost row of the energy costs scenario table. It derives straight from
 * the tab row base rather than the standard base, because it has only a pump-side figure. The pump
 * value is the daily peak demand cost read from the scenario results. The turbine value is always
 * NaN, and the net repeats the pump value unchanged.
 */
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.Application.Analysis.EnergyCosts
{
    public class PeakDemandCostRowModel : EnergyCostsScenarioTabRowModelBase
    {
        #region Constructors

        public PeakDemandCostRowModel(IDomainDataSet dataSet, Syrofen.Framework.Manager.NumericPresentationManager npm)
            : base(dataSet, npm)
        {
        }
        #endregion

        public override string RowLabel
        {
            get { return TextManager.Current["PeakDemandCost"]; }
        }

        protected override StandardNumericFormatters RowFormatter
        {
            get { return StandardNumericFormatters.CurrencyFormatter; }
        }

        public override Unit StorageUnit
        {
            get { return Unit.Dollars; }
        }

        protected override double GetPumpResult(int scenarioID)
        {
            return GetResultValue(scenarioID, "HmiScenarioResultRecord_PeakDemandDailyCost");
        }

        protected override double GetTurbineResult(int scenarioID)
        {
            // NaN marks the turbine value as absent; no turbine field exists for this row.
            return double.NaN;
        }

        protected override double GetNetResult(double pumpResult, double turbineResult)
        {
            // The turbine argument is ignored, so a NaN turbine value never reaches the net; a
            // pump cost of 80 gives a net of 80.
            return pumpResult;
        }

    }
}
