/*
 * Defines the unit energy cost row, in dollars per million gallons, using the standard base. The
 * pump value is the overall unit cost. The turbine value is the overall unit benefit, shown with
 * its stored sign because TurbineValueIsNegative is false. The net is always NaN: this row
 * overrides the base's subtraction, so no net is produced for the per-volume figures.
 */
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.Application.Analysis.EnergyCosts
{
    public class UnitEnergyCostRowModel : EnergyCostsScenarioTableRowModelStandard
    {
        #region Constructors

        public UnitEnergyCostRowModel(IDomainDataSet dataSet, Syrofen.Framework.Manager.NumericPresentationManager npm)
            : base(dataSet, npm)
        {
        }
        #endregion

        public override string RowLabel
        {
            get { return TextManager.Current["UnitEnergyCost"]; }
        }

        protected override StandardNumericFormatters RowFormatter
        {
            get { return StandardNumericFormatters.CostPerUnitVolumeFormatter; }
        }

        public override Unit StorageUnit
        {
            get { return Unit.DollarsPerMillionGallons; }
        }

        protected override string PumpResultFieldLabel
        {
            get { return "HmiScenarioResultRecord_OverallUnitCost"; }
        }

        protected override string TurbineResultFieldLabel
        {
            get { return "HmiScenarioResultRecord_OverallUnitBenefit"; }
        }

        /// <summary>
        /// False leaves a stored benefit of 12 as 12 in the turbine value.
        /// </summary>
        protected override bool TurbineValueIsNegative
        {
            get { return false; }
        }

        /// <summary>
        /// Replaces the base's pump-minus-turbine net. A cost of 50 and a benefit of 12 give NaN
        /// here, not 38.
        /// </summary>
        protected override double GetNetResult(double pumpResult, double turbineResult)
        {
            return double.NaN;
        }

    }
}
