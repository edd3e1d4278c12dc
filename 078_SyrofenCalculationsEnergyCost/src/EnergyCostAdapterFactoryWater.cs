/*
 * Supplies the energy-cost calculation with water-model parts tied to one domain data set and one
 * selected scenario, both handed to the base constructor. Each Create method wraps an adapter
 * constructor in an AdapterCreator delegate and passes it, with the matching element manager type,
 * to the inherited GetElementAdaptersForDomainElementType, which returns the adapter array. The
 * engine adapter and the specific gravity lookup both use the "EpaNetEngine" key, so the two must
 * stay the same.
 */
using Syrofen.Domain;
using Syrofen.Calculations.EnergyCost;
using Syrofen.Support.Support;
using Syrofen.Calculations.Support;

namespace Syrofen.Calculations.EnergyCost
{
    public class EnergyCostAdapterFactoryWater : EnergyCostAdapterFactoryBase
    {
        /// <summary>
        /// Holds no state of its own; the data set and scenario ID come back later through the
        /// inherited DomainDataSet and SelectedScenarioID.
        /// </summary>
        public EnergyCostAdapterFactoryWater(IDomainDataSet dataSet, int scenarioID)
            : base(dataSet, scenarioID)
        { }

        public override IEPSNumericalEngineAdapter CreateEPSNumericalEngineAdapter()
        {
            return new EnergyCostEPSNumericalEngineAdapter(SelectedScenarioID, "EpaNetEngine", DomainDataSet);
        }

        public override IEnergyCostPumpElementAdapter[] CreateEnergyCostPumpAdapters()
        {
            // The delegate gets manager, element ID and scenario ID as arguments, so each adapter
            // uses the scenario it is given rather than reading SelectedScenarioID itself.
            AdapterCreator<IEnergyCostPumpElementAdapter> createPumpAdapter = delegate(IDomainElementManager manager, int elementID, int scenarioID)
                {

                    return new EnergyCostPumpElementAdapter(manager, elementID, scenarioID);
                };

            return GetElementAdaptersForDomainElementType<IEnergyCostPumpElementAdapter>(DomainElementType.StandardPumpElementManager, createPumpAdapter);
        }

        public override IEnergyCostTurbineElementAdapter[] CreateEnergyCostTurbineAdapters()
        {
            AdapterCreator<IEnergyCostTurbineElementAdapter> createTurbineAdapter = delegate(
                IDomainElementManager manager, int elementID, int scenarioID)
                {

                    return new EnergyCostTurbineElementAdapter(manager, elementID, scenarioID);
                };

            return GetElementAdaptersForDomainElementType<IEnergyCostTurbineElementAdapter>(DomainElementType.TurbineElementManager, createTurbineAdapter);
        }

        public override IEnergyCostTankElementAdapter[] CreateEnergyCostTankAdapters()
        {
            AdapterCreator<IEnergyCostTankElementAdapter> createTankAdapter = delegate(IDomainElementManager manager, int elementID, int scenarioID)
                {
                    return new EnergyCostTankElementAdapter(manager, elementID, scenarioID);
            };

            // Tank adapters are drawn from IdahoTankElementManager elements; changing this type
            // changes which elements get adapted.
            return GetElementAdaptersForDomainElementType<IEnergyCostTankElementAdapter>(DomainElementType.IdahoTankElementManager, createTankAdapter);
        }

        public override IEnergyCostVSPBElementAdapter[] CreateEnergyCostVspbAdapters()
        {
            AdapterCreator<IEnergyCostVSPBElementAdapter> createVspbAdapter = delegate(IDomainElementManager manager, int elementID, int scenarioID)
            {
                return new EnergyCostVspbElementAdapter(manager, elementID, scenarioID);
            };

            return GetElementAdaptersForDomainElementType<IEnergyCostVSPBElementAdapter>(
                DomainElementType.VariableSpeedPumpBatteryElementManager, createVspbAdapter);
        }

        public override double GetLiquidSpecificGravityCalcOption()
        {
            // Reads the options manager for the engine, then its specific gravity field, then that
            // field's value for the options record the selected scenario uses for the engine.
            ICalculationOptionsManager calcOptionsManager =
                DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");

            IField liquidSG_CalcOptionField = calcOptionsManager.CalculationOptionsField("EpaNetEngine_LiquidSpecificGravity");

            // The cast throws InvalidCastException if the stored value is not a double.
            return (double)liquidSG_CalcOptionField.GetValue(
                ((IScenario)DomainDataSet.ScenarioManager.Element(
                    SelectedScenarioID)).CalculationOptionsID("EpaNetEngine"));
        }

        #region PricePatterns
        public override EnergyPricePatternCalculator GetEnergyPricePatternCalculator()
        {
            // A new calculator is built on every call; nothing is cached.
            EnergyPricePatternCalculator enp = new EnergyPricePatternCalculator(DomainDataSet);

            return enp;
        }
        #endregion
    }
}
