/*
 * Defines the daily energy cost row of the energy costs scenario table. It supplies a localized
 * label, the currency formatter and dollars as the storage unit. The standard base reads the daily
 * pump energy usage cost and the daily turbine benefit from the scenario results. Because
 * TurbineValueIsNegative is true, the benefit is shown negated, and the net is the cost less the
 * benefit.
 */
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.Application.Analysis.EnergyCosts
{
    public class DailyEnergyCostRowModel : EnergyCostsScenarioTableRowModelStandard
    {
        #region Constructors

        public DailyEnergyCostRowModel(IDomainDataSet dataSet, Syrofen.Framework.Manager.NumericPresentationManager npm)
            : base(dataSet, npm)
        {
        }
        #endregion

        public override string RowLabel
        {
            get { return TextManager.Current["DailyEnergyCost"]; }
        }

        protected override StandardNumericFormatters RowFormatter
        {
            get { return StandardNumericFormatters.CurrencyFormatter; }
        }

        public override Unit StorageUnit
        {
            get { return Unit.Dollars; }
        }

        protected override string PumpResultFieldLabel
        {
            get { return "HmiScenarioResultRecord_EnergyUsageDailyCost"; }
        }

        protected override string TurbineResultFieldLabel
        {
            get { return "HmiScenarioResultRecord_DailyTurbinesBenefit"; }
        }

        /// <summary>
        /// True turns a stored benefit of 15 into -15 for the turbine value, so a cost of 40 nets
        /// to 25.
        /// </summary>
        protected override bool TurbineValueIsNegative
        {
            get { return true; }
        }
    }
}
