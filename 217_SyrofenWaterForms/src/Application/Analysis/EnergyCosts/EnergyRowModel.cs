/*
 * Defines the energy row of the energy costs scenario table. It supplies a localized label, the
 * energy formatter and kilowatt-hours as the storage unit. The standard base reads pump energy
 * used and turbine energy generated from the scenario results. With TurbineValueIsNegative set to
 * true, the generated energy is shown negated, and the net is the energy used minus the energy
 * generated.
 */
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.Application.Analysis.EnergyCosts
{
    public class EnergyRowModel : EnergyCostsScenarioTableRowModelStandard
    {
        #region Constructors

        public EnergyRowModel(IDomainDataSet dataSet, Syrofen.Framework.Manager.NumericPresentationManager npm)
            : base(dataSet, npm)
        {
        }
        #endregion

        public override string RowLabel
        {
            get { return TextManager.Current["Energy"]; }
        }

        protected override StandardNumericFormatters RowFormatter
        {
            get { return StandardNumericFormatters.EnergyFormatter; }
        }

        public override Unit StorageUnit
        {
            get { return Unit.KiloWattHours; }
        }

        protected override string PumpResultFieldLabel
        {
            get { return "HmiScenarioResultRecord_PumpEnergyUsed"; }
        }

        protected override string TurbineResultFieldLabel
        {
            get { return "HmiScenarioResultRecord_TurbinesEnergyGenerated"; }
        }

        /// <summary>
        /// True turns 50 kWh generated into -50, so 200 kWh used nets to 150.
        /// </summary>
        protected override bool TurbineValueIsNegative
        {
            get { return true; }
        }
    }
}
