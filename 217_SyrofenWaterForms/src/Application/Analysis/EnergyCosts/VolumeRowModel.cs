/*
 * Defines the volume row of the energy costs scenario table, stored in cubic feet and shown with
 * the volume formatter. The standard base reads volume pumped as the pump value and volume passed
 * as the turbine value. Because TurbineValueIsNegative is false, the turbine value keeps its
 * stored sign, while the net is still the volume pumped minus the volume passed.
 */
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.Application.Analysis.EnergyCosts
{
    public class VolumeRowModel : EnergyCostsScenarioTableRowModelStandard
    {
        #region Constructors

        public VolumeRowModel(IDomainDataSet dataSet, Syrofen.Framework.Manager.NumericPresentationManager npm)
            : base(dataSet, npm)
        {
        }
        #endregion

        public override string RowLabel
        {
            get { return TextManager.Current["Volume"]; }
        }

        protected override StandardNumericFormatters RowFormatter
        {
            get { return StandardNumericFormatters.VolumeUnit; }
        }

        public override Unit StorageUnit
        {
            get { return Unit.CubicFeet; }
        }

        protected override string PumpResultFieldLabel
        {
            get { return "HmiScenarioResultRecord_VolumePumped"; }
        }

        protected override string TurbineResultFieldLabel
        {
            get { return "HmiScenarioResultRecord_VolumePassed"; }
        }

        /// <summary>
        /// False shows 500 passed as 500, and the base's net for 2000 pumped is 2000 - 500 = 1500.
        /// </summary>
        protected override bool TurbineValueIsNegative
        {
            get { return false; }
        }
    }
}
