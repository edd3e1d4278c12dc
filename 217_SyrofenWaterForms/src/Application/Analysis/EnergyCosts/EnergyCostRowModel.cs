/*
 * Defines the energy cost row of the energy costs scenario table. It supplies a localized label,
 * the currency formatter and dollars as the storage unit. The standard base reads the total pump
 * cost and the total turbine benefit from the scenario results. With TurbineValueIsNegative set to
 * true, the turbine benefit is shown negated, and the net is the pump cost minus that benefit.
 */
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.Application.Analysis.EnergyCosts
{
    public class EnergyCostRowModel : EnergyCostsScenarioTableRowModelStandard
    {
        #region Constructors

        public EnergyCostRowModel(IDomainDataSet dataSet, Syrofen.Framework.Manager.NumericPresentationManager npm)
            : base(dataSet, npm)
        {
        }
        #endregion

        public override string RowLabel
        {
            get { return TextManager.Current["EnergyCost"]; }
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
            get { return "HmiScenarioResultRecord_TotalPumpCost"; }
        }

        protected override string TurbineResultFieldLabel
        {
            get { return "HmiScenarioResultRecord_TotalTurbinesBenefit"; }
        }

        /// <summary>
        /// True turns a stored benefit of 300 into -300, so a pump cost of 1000 nets to 700.
        /// </summary>
        protected override bool TurbineValueIsNegative
        {
            get { return true; }
        }
    }
}
