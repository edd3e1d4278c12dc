/*
 * Builds the storm sewer energy-cost adapters. Pump and variable-speed pump battery adapters are
 * created per element, each with its own data loader, while tank and turbine requests return empty
 * arrays. A single engine adapter is created on first use and reused. It decides which loader type
 * each element gets, and for one sub-engine it supplies the report indices that loader uses to
 * trim result series.
 */
using System.Collections.Generic;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.StormSewer.Library;

namespace Syrofen.Calculations.EnergyCost.StormSewer
{
	public class EnergyCostAdapterFactoryStormSewer : EnergyCostAdapterFactoryBase
        {
		private EPSStormSewerNumericalEngineAdapter _EngineAdapter;

		private List<StormSewerEngineDataLoader> _DataLoaders = new List<StormSewerEngineDataLoader>();

		public EnergyCostAdapterFactoryStormSewer(IDomainDataSet dataSet, int scenarioID)
			: base(dataSet, scenarioID)
			{
		}

		public override IEnergyCostPumpElementAdapter[] CreateEnergyCostPumpAdapters()
		{
			// Each element gets a fresh loader tied to its element manager; choosing the loader
			// touches EngineAdapter, which creates the engine adapter if needed.
			AdapterCreator<IEnergyCostPumpElementAdapter> adapterCreator = delegate(IDomainElementManager manager, int elementID, int scenarioID)
			{
				return new EnergyCostStormSewerPumpElementAdapter(manager, elementID, scenarioID, GetNewDataLoader(manager));
			};
			return GetElementAdaptersForDomainElementType(DomainElementType.PumpElementManager, adapterCreator);
		}

		public override IEnergyCostTankElementAdapter[] CreateEnergyCostTankAdapters()
		{
			// An empty array, so this domain contributes no tank adapters.
			return new IEnergyCostTankElementAdapter[0];
		}

		public override IEnergyCostTurbineElementAdapter[] CreateEnergyCostTurbineAdapters()
		{
			return new IEnergyCostTurbineElementAdapter[0];
		}

		public override IEnergyCostVSPBElementAdapter[] CreateEnergyCostVspbAdapters()
		{
			AdapterCreator<IEnergyCostVSPBElementAdapter> adapterCreator = delegate(IDomainElementManager manager, int elementID, int scenarioID)
			{
				return new EnergyCostStormSewerVSBPPumpElementAdapter(manager, elementID, scenarioID, GetNewDataLoader(manager));
			};
			return GetElementAdaptersForDomainElementType(DomainElementType.VariableSpeedPumpBatteryElementManager, adapterCreator);
		}

		public override IEPSNumericalEngineAdapter CreateEPSNumericalEngineAdapter()
		{
			// Cached so all loaders and callers share one engine adapter, with its sub-engine and
			// start time computed once.
			if (_EngineAdapter == null)
			{
				_EngineAdapter = new EPSStormSewerNumericalEngineAdapter(SelectedScenarioID, DomainDataSet);
			}
			return _EngineAdapter;
		}

		public override EnergyPricePatternCalculator GetEnergyPricePatternCalculator()
		{
			return new StormSewerEnergyPriceCPatternCalculator(DomainDataSet);
		}

		private StormSewerEngineDataLoader GetNewDataLoader(IDomainElementManager domManager)
		{
			// The GVF loader needs the report indices to trim each series to reporting steps;
			// other sub-engines get the base loader, which returns full series.
			if(EngineAdapter.SubEngine == "GVFPressureEngine")
			{
				return new GVFConvexEngineDataLoader(domManager, SelectedScenarioID, EngineAdapter.GetReportTimeIndicies());
			}
			return new StormSewerEngineDataLoader(domManager, SelectedScenarioID);
		}
		public override double GetLiquidSpecificGravityCalcOption()
		{
			// Read from the scenario's calculation options for the named engine; the unboxing cast
			// throws InvalidCastException if the stored value is not a double.
			return (double) DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").
				CalculationOptionsField("EpaNetEngine_LiquidSpecificGravity").
				GetValue(((IScenario)DomainDataSet.ScenarioManager.Element(SelectedScenarioID)).CalculationOptionsID("IxsalioProductEngine"));
		}


		private EPSStormSewerNumericalEngineAdapter EngineAdapter
		{
			get
			{
				// Routed through CreateEPSNumericalEngineAdapter so the adapter is created on
				// first access.
				return CreateEPSNumericalEngineAdapter() as EPSStormSewerNumericalEngineAdapter;
			}
		}
        }
}
