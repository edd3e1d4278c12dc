/*
 * Defines the unit energy use row, in kilowatt-hours per million gallons, using the standard base.
 * The pump value is the overall energy use and the turbine value is the unit energy generated.
 * Because TurbineValueIsNegative is false, the turbine value is shown with its stored sign. The
 * net is always NaN, since this row overrides the base's subtraction.
 */
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.Application.Analysis.EnergyCosts
{
    public class UnitEnergyUseRowModel : EnergyCostsScenarioTableRowModelStandard
    {
        #region Constructors

        public UnitEnergyUseRowModel(IDomainDataSet dataSet, Syrofen.Framework.Manager.NumericPresentationManager npm)
            : base(dataSet, npm)
        {
        }
        #endregion

        public override string RowLabel
        {
            get { return TextManager.Current["UnitEnergyUse"]; }
        }

        protected override StandardNumericFormatters RowFormatter
        {
            get { return StandardNumericFormatters.EnergyPerUnitVolumeFormatter; }
        }

        public override Unit StorageUnit
        {
            get { return Unit.KiloWattHourPerMillionGallons; }
        }

        protected override string PumpResultFieldLabel
        {
            get { return "HmiScenarioResultRecord_OverallEnergyUse"; }
        }

        protected override string TurbineResultFieldLabel
        {
            get { return "HmiScenarioResultRecord_UnitEnergyGenerated"; }
        }

        protected override bool TurbineValueIsNegative
        {
            // False leaves a stored value of 40 generated as 40 in the turbine value.
            get { return false; }
        }

        protected override double GetNetResult(double pumpResult, double turbineResult)
        {
            // Replaces the base's pump-minus-turbine net. A use of 300 and 40 generated give NaN
            // here, not 260.
            return double.NaN;
        }

    }
}
