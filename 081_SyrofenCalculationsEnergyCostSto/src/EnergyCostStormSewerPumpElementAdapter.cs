/*
 * Feeds a storm sewer pump's flows, heads, statuses and speeds over time to the energy-cost pump
 * adapter base. It reads them through an injected data loader, whose type decides which result
 * fields are read and whether each series is trimmed to reporting steps. Three curve-based pump
 * definition types get a calculator that reads curve data, and the others use the base calculator.
 */
using Syrofen.Calculations.EnergyCost.StormSewer.PumpDefinitions;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water.Support.PumpDefinitions;

namespace Syrofen.Calculations.EnergyCost.StormSewer
{
	public class EnergyCostStormSewerPumpElementAdapter : EnergyCostPumpElementAdapter
	{
		private StormSewerEngineDataLoader _DataLoader;

		public EnergyCostStormSewerPumpElementAdapter(IDomainElementManager elementManager, int elementID, int scenarioID, StormSewerEngineDataLoader dataLoader)
			: base(elementManager, elementID, scenarioID)
		{
			_DataLoader = dataLoader;
		}

		private IDomainDataSet DataSet
		{
			get
			{
				return ElementManager.DomainDataSet;
			}
		}

		protected StormSewerEngineDataLoader DataLoader
		{
			get { return _DataLoader; }
		}

		protected override IPumpDefinitionCalculator NewPumpDefCalculatorForPumpDefType(global::PumpDefinitionTypeEnum pumpDefinitionType)
		{
			switch (pumpDefinitionType)
			{
				case PumpDefinitionTypeEnum.VolumeFlow:
				case PumpDefinitionTypeEnum.DepthFlowVariableSpeed:
				case PumpDefinitionTypeEnum.DepthFlow:
					// One calculator class serves all three types and switches on the type passed
					// in.
					return new SwmmPumpDefinitionCalculator(DataSet, pumpDefinitionType);
				default:
					return base.NewPumpDefCalculatorForPumpDefType(pumpDefinitionType);
			}
		}

		protected override double[] GetFlowsOverTime()
		{
			 return _DataLoader.GetPumpDischargeOverTime(Id);
		}

		protected override double[] GetPumpHeadsOverTimes()
		{
			// Heads always come from the PumpResults record, trimmed when the loader is the GVF
			// one.
			return _DataLoader.GetResultValues<double>(Id, "PumpResults_PumpHead", "PumpResults");
		}

		protected override int[] GetStatusForAllTImeSteps()
		{
			return _DataLoader.GetStatusOverTime(Id);
		}

		protected override double[] GetSpeedsOverTime()
		{
			return _DataLoader.GetRelativeSpeedsOverTime(Id);
		}

		protected override double[] GetSettingsOverTime()
		{
			// Settings are taken to equal relative speeds.
			return GetSpeedsOverTime();
		}

		public override bool IncludeInCarbonEmissionsCalc
		{
			get
			{
				// Pumps in this domain are left out of carbon emission totals.
				return false;
			}
		}
	}
}
