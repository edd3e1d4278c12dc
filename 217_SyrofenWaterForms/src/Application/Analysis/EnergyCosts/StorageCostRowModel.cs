/*
 * Defines the storage cost row of the energy costs scenario table. It uses a localized label, the
 * currency formatter and dollars as the storage unit. It derives from the tab row base directly,
 * because it has only one figure: the total storage cost from the scenario results, shown as the
 * pump value. The turbine value is always NaN.
 */
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.Application.Analysis.EnergyCosts
{
    public class StorageCostRowModel : EnergyCostsScenarioTabRowModelBase
    {
        #region Constructors

        public StorageCostRowModel(IDomainDataSet dataSet, Syrofen.Framework.Manager.NumericPresentationManager npm)
            : base(dataSet, npm)
        {
        }
        #endregion

        public override string RowLabel
        {
            get { return TextManager.Current["StorageCost"]; }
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
            return GetResultValue(scenarioID, "HmiScenarioResultRecord_TotalStorageCost");
        }

        protected override double GetTurbineResult(int scenarioID)
        {
            // NaN marks the turbine value as absent; there is no turbine counterpart read for
            // storage cost.
            return double.NaN;
        }

        protected override double GetNetResult(double pumpResult, double turbineResult)
        {
            // The net is the pump value unchanged; a storage cost of 120 gives a net of 120.
            return pumpResult;
        }

    }
}
