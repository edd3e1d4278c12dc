/*
 * Defines the carbon emission row of the energy costs scenario table. It supplies a localized
 * label, the large-emission formatter and pounds per day as the storage unit. It also names the
 * two scenario result fields that the standard base reads: total carbon emission for pumps and
 * total carbon bonus for turbines. Setting TurbineValueIsNegative to true makes the base show the
 * bonus with its sign flipped.
 */
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.Application.Analysis.EnergyCosts
{
    public class CarbonEmissionRowModel : EnergyCostsScenarioTableRowModelStandard
    {
        #region Constructors

        public CarbonEmissionRowModel(IDomainDataSet dataSet, Syrofen.Framework.Manager.NumericPresentationManager npm)
            : base(dataSet, npm)
        {
        }
        #endregion

        public override string RowLabel
        {
            get { return TextManager.Current["CarbonEmission"]; }
        }

        protected override StandardNumericFormatters RowFormatter
        {
            get { return StandardNumericFormatters.FormatLargeEmission; }
        }

        public override Unit StorageUnit
        {
            get { return Unit.PoundsPerDay; }
        }

        protected override string PumpResultFieldLabel
        {
            get { return "HmiScenarioResultRecord_TotalCarbonEmission"; }
        }

        protected override string TurbineResultFieldLabel
        {
            get { return "HmiScenarioResultRecord_TotalCarbonBonus"; }
        }

        /// <summary>
        /// True turns a stored bonus of 20 into -20 in the turbine value, and the net is the
        /// emission minus that 20.
        /// </summary>
        protected override bool TurbineValueIsNegative
        {
            get { return true; }
        }
    }
}
