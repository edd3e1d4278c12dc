/*
 * Points the base energy price pattern calculator at the storm sewer engine's calculation options
 * by supplying the start time field name, the base date field name and the engine name.
 */
using Syrofen.Domain;

namespace Syrofen.Calculations.EnergyCost.StormSewer
{
	public class StormSewerEnergyPriceCPatternCalculator : Calculations.Support.EnergyPricePatternCalculator
	{
		public StormSewerEnergyPriceCPatternCalculator(IDomainDataSet dataSet)
			:base(dataSet)
		{
		}

        protected override string StartTimeFieldName
        {
            get
            {
                return "AnalysisStartTime";
            }
        }

        protected override string BaseDateFieldName
        {
            get
            {
                return "BaseDate";
            }
        }

		/// <summary>
		/// The same engine name the engine adapter and the loaders use.
		/// </summary>
		protected override string EngineName
		{
			get
			{
				return "IxsalioProductEngine";
			}
		}
	}
}
