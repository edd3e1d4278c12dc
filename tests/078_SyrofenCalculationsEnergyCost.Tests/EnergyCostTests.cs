/*
 * Builds a water model in a fresh SQLite file with one pump in one station, tied to a pump
 * definition and a constant energy pricing, then runs the energy-cost engine over the active
 * scenario. A subclass of the engine swaps in an adapter factory whose extended-period adapter and
 * pump adapters return fixed time steps, flows, heads and speeds, so the costs follow from known
 * numbers. The tests read the pump and station summaries back through the result connection, check
 * that a run without extended-period results stops with a fatal error, and ask the pump and
 * turbine adapters for the tariff price. Each test instance gets its own folder, which Dispose
 * removes.
 */
using System;
using System.IO;
using Syrofen.Calculations.EnergyCost;
using Syrofen.Calculations.EnergyCost.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Calculations.EnergyCost.Tests
{
    /// <summary>
    /// The energy cost of a water model's pump (138's IdahoDataSource on SQLite) in a pump station,
    /// priced by the model's energy pricing, run by the data set's "EnergyCostEngine" (079), whose
    /// results file (080) is read back through its result brokers. The extended-period results of
    /// the water engine (092, not yet built) are played: three hourly steps of 1 cfs at 100 ft.
    /// </summary>
    public class EnergyCostTests : IDisposable
    {
        /// <summary>
        /// A new GUID folder per test-class instance keeps xUnit's per-test instances from sharing
        /// one model file.
        /// </summary>
        private readonly string m_modelPath = Path.Combine(Path.GetTempPath(), "078-" + Guid.NewGuid().ToString("N"), "water.sqlite");
        private readonly IdahoDataSource m_source = new IdahoDataSource();
        private readonly IdahoDomainDataSet m_dataSet;
        private readonly int m_pump, m_station;

        public EnergyCostTests()
        {
            // The folder must exist before Create writes the SQLite file into it.
            Directory.CreateDirectory(Path.GetDirectoryName(m_modelPath));
            // Connection type and file name are set before Create, and the schema is edited only
            // after Open.
            m_source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            m_source.SetConnectionProperty(ConnectionProperty.FileName, m_modelPath);
            m_source.Create();
            m_source.Open();
            m_source.BeginSchemaEdit();
            // Adding the data set type between BeginSchemaEdit and EndSchemaEdit is what makes
            // IdahoDomainDataSet available on the next line.
            m_source.AddDomainDataSetType(m_source.ExpectedDomainDataSetTypeName);
            m_source.EndSchemaEdit();
            m_dataSet = m_source.IdahoDomainDataSet;

            ISupportElementManager pricings = m_dataSet.SupportElementManager((int)SupportElementType.EnergyPricingElementManager);
            // The constant tariff prices every kWh at 0.25, so cost is simply energy times 0.25.
            int pricing = pricings.Add();
            Set(pricings, "TariffType", (int)TariffType.UseConstantMoneyCost, pricing);
            Set(pricings, "EnergyPricing_EnergyPrice", 0.25, pricing);

            ISupportElementManager definitions = m_dataSet.SupportElementManager((int)SupportElementType.IdahoPumpDefinitionElementManager);
            int definition = definitions.Add();
            // Efficiencies are given in percent; the cost test expects them applied as 0.8 and
            // 0.9.
            Set(definitions, "PumpDefinitionType", (int)PumpDefinitionTypeEnum.DesignPointType, definition);
            Set(definitions, "DesignDischarge", 0.05, definition);
            Set(definitions, "DesignHead", 30.0, definition);
            Set(definitions, "ConstantEfficiencyType_PumpEfficiency", 80.0, definition);
            Set(definitions, "IdahoPumpDefinition_MotorEfficiency", 90.0, definition);

            IDomainElementManager stations = m_dataSet.DomainElementManager((int)DomainElementType.IdahoPumpStation);
            // The station is added first so its ID can be stored on the pump.
            m_station = stations.Add();
            IDomainElementManager pumps = m_dataSet.DomainElementManager((int)DomainElementType.StandardPumpElementManager);
            m_pump = pumps.Add();
            ((IEditField)pumps.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology")).SetValue(m_pump, true);
            ((IEditField)pumps.DomainElementField("Physical_PumpStation", "Physical")).SetValue(m_pump, m_station);
            ((IEditField)pumps.DomainElementField("Physical_PumpDefinitionID", "Physical")).SetValue(m_pump, definition);
            ((IEditField)pumps.DomainElementField("EnergyCost_EnergyPricingID", "EnergyCost")).SetValue(m_pump, pricing);

            // The energy-cost run reads the EpaNet engine's options of the active scenario, so
            // start time and base date are set on that scenario's options ID.
            ICalculationOptionsManager options = m_dataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
            int optionsID = ((IScenario)m_dataSet.ScenarioManager.Element(m_dataSet.ScenarioManager.ActiveScenarioID)).CalculationOptionsID("EpaNetEngine");
            ((IEditField)options.CalculationOptionsField("EpaNetEngine_AnalysisStartTime")).SetValue(optionsID, new DateTime(2024, 3, 1));
            ((IEditField)options.CalculationOptionsField("EpaNetEngine_BaseDate")).SetValue(optionsID, new DateTime(2024, 3, 1));
        }

        [Fact]
        public void PumpAndStationCostsForAConstantTariff()
        {
            // Paired with RevertAssert in the finally block, so it is undone even when an
            // assertion fails.
            TestUnitPermission.Assert();
            try
            {
                int scenario = m_dataSet.ScenarioManager.ActiveScenarioID;
                // The data set must register this engine type under "EnergyCostEngine";
                // PlayedEngine subclasses it with the same name.
                Assert.IsType<EnergyCostNumericalEngine>(m_dataSet.NumericalEngine("EnergyCostEngine"));

                // Passing true makes the played extended-period adapter report results, so the run
                // goes ahead.
                PlayedEngine engine = new PlayedEngine(m_dataSet, true);
                ModelingElementCollection scenarios = new ModelingElementCollection();
                scenarios.Add(m_dataSet.ScenarioManager.Element(scenario));
                engine.Run(scenarios);

                IResultDataConnection results = engine.ResultDataConnection;
                // The result connection is opened for the scenario before its brokers are read and
                // closed after.
                results.Open(scenario);
                // 1 cfs at 100 ft is 8.463 kW of water power; at 80 % and 90 % it draws 11.754 kW
                // from the wire over the two hours after the first step, at 0.25 a kWh.
                double wirePower = 100 * 0.0846279 / (0.8 * 0.9);
                IResultRecordDataBroker pump = results.ResultRecordDataBroker("IdahoPumpEnergyCostSummaryResults");
                Assert.Equal(100 * 0.0846279, (double)pump.GetValue(m_pump, scenario, "IdahoPumpEnergyCostSummaryResults_AverageWaterPower", 0), 3);
                // Two hours at 11.7539 kW is 23.508 kWh, checked to two decimals.
                Assert.Equal(2 * wirePower, (double)pump.GetValue(m_pump, scenario, "IdahoPumpEnergyCostSummaryResults_TotalEnergyUsage", 0), 2);
                double cost = (double)pump.GetValue(m_pump, scenario, "IdahoPumpEnergyCostSummaryResults_TotalEnergyUseCost", 0);
                // 23.508 kWh × 0.25 gives a cost of about 5.877.
                Assert.Equal(2 * wirePower * 0.25, cost, 2);
                IResultRecordDataBroker station = results.ResultRecordDataBroker("IdahoPumpStationEnergyCostSummaryResults");
                // The station holds only this pump, so its total cost must equal the pump's cost
                // to six places.
                Assert.Equal(cost, (double)station.GetValue(m_station, scenario, "IdahoPumpStationEnergyCostSummaryResults_CostOfEnergyUseTotal", 0), 6);
                results.Close(scenario);
            }
            finally
            {
                TestUnitPermission.RevertAssert();
            }
        }

        [Fact]
        public void WithoutExtendedPeriodResultsTheRunStops()
        {
            TestUnitPermission.Assert();
            try
            {
                ModelingElementCollection scenarios = new ModelingElementCollection();
                scenarios.Add(m_dataSet.ScenarioManager.Element(m_dataSet.ScenarioManager.ActiveScenarioID));
                // With hasResults false the engine is expected to throw rather than run, and the
                // first user notification carries the message key checked next.
                EngineFatalErrorException error = Assert.Throws<EngineFatalErrorException>(() => new PlayedEngine(m_dataSet, false).Run(scenarios));
                Assert.Equal("H.C.EnergyCost.EnergyCostEngine.NeedToRunEPSFirst", error.UserNotifications[0].MessageKey);
            }
            finally
            {
                TestUnitPermission.RevertAssert();
            }
        }

        [Fact]
        public void PumpAndTurbineAdaptersGiveTheTariffPriceAtItsTime()
        {
            IDomainElementManager pumps = m_dataSet.DomainElementManager((int)DomainElementType.StandardPumpElementManager);
            IDomainElementManager turbines = m_dataSet.DomainElementManager((int)DomainElementType.TurbineElementManager);
            // The turbine copies the pump's pricing ID, so both adapters read the same constant
            // tariff.
            int turbine = turbines.Add();
            ((IEditField)turbines.DomainElementField("EnergyCost_EnergyPricingID", "EnergyCost")).SetValue(turbine, pumps.DomainElementField("EnergyCost_EnergyPricingID", "EnergyCost").GetValue(m_pump));
            int scenario = m_dataSet.ScenarioManager.ActiveScenarioID;
            // The constant tariff is one price from time 0.
            Assert.Equal(0.25, new EnergyCostPumpElementAdapter(pumps, m_pump, scenario).EnergyPriceAtTime(0), 6);
            Assert.Equal(0.25, new EnergyCostTurbineElementAdapter(turbines, turbine, scenario).EnergyPriceAtTime(0), 6);
        }

        /// <summary>
        /// Support fields are cast to IEditField to write a value for one support element.
        /// </summary>
        private static void Set(ISupportElementManager manager, string field, object value, int id)
        {
            ((IEditField)manager.SupportElementField(field)).SetValue(id, value);
        }

        public void Dispose()
        {
            // The source is closed before the folder is deleted so the SQLite file is released.
            m_source.Close();
            Directory.Delete(Path.GetDirectoryName(m_modelPath), true);
        }

        /// <summary>The data set's energy-cost engine, handed the played water-engine results.</summary>
        private sealed class PlayedEngine : EnergyCostNumericalEngine
        {
            /// <summary>
            /// Chooses whether the played extended-period adapter reports results for the run.
            /// </summary>
            private readonly bool m_hasResults;

            public PlayedEngine(IDomainDataSet dataSet, bool hasResults) : base(dataSet, "EnergyCostEngine") { m_hasResults = hasResults; }

            /// <summary>
            /// Called per scenario, so each scenario gets a factory carrying the same hasResults
            /// flag.
            /// </summary>
            protected override IEnergyCostAdapterFactory NewEnergyCostAdapterFactory(int scenarioID)
            {
                return new PlayedFactory(DomainDataSet, scenarioID, m_hasResults);
            }
        }

        private sealed class PlayedFactory : EnergyCostAdapterFactoryWater
        {
            private readonly bool m_hasResults;

            public PlayedFactory(IDomainDataSet dataSet, int scenarioID, bool hasResults) : base(dataSet, scenarioID) { m_hasResults = hasResults; }

            /// <summary>
            /// Replaces the water engine's extended-period adapter with fixed time steps and the
            /// hasResults flag.
            /// </summary>
            public override IEPSNumericalEngineAdapter CreateEPSNumericalEngineAdapter()
            {
                return new PlayedEpsResults(SelectedScenarioID, m_hasResults);
            }

            public override IEnergyCostPumpElementAdapter[] CreateEnergyCostPumpAdapters()
            {
                // The base factory still picks the model's pumps; each adapter is rebuilt as a
                // PlayedPump with the same ID, so only its computed results are played.
                return Array.ConvertAll(base.CreateEnergyCostPumpAdapters(), a => (IEnergyCostPumpElementAdapter)new PlayedPump(DomainDataSet, a.Id, SelectedScenarioID));
            }
        }

        private sealed class PlayedEpsResults : IEPSNumericalEngineAdapter
        {
            public PlayedEpsResults(int scenarioId, bool hasResults) { ScenarioId = scenarioId; HasResults = hasResults; }
            public string CalcEngineName { get { return "EpaNetEngine"; } }
            public int ScenarioId { get; private set; }
            public string GetProjectFileName() { return null; }
            /// <summary>
            /// Three steps at 0, 3600 and 7200 seconds span two hours.
            /// </summary>
            public double[] TimeStepsInSeconds { get { return new[] { 0.0, 3600.0, 7200.0 }; } }
            public double StartTime { get { return 0; } }
            public bool HasResults { get; private set; }
        }

        /// <summary>The water pump's adapter, with its computed flows, heads, status and speeds played.</summary>
        private sealed class PlayedPump : EnergyCostPumpElementAdapter
        {
            public PlayedPump(IDomainDataSet dataSet, int id, int scenarioId)
                : base(dataSet.DomainElementManager((int)DomainElementType.StandardPumpElementManager), id, scenarioId) { }

            /// <summary>
            /// Each array holds one value per played time step: 1 cfs of flow, 100 ft of head,
            /// status 0 and setting and speed 1.
            /// </summary>
            public override double[] FlowsForAllTimeSteps { get { return new[] { 1.0, 1.0, 1.0 }; } }
            public override double[] HeadlossForAllTimeSteps { get { return new[] { 100.0, 100.0, 100.0 }; } }
            public override int[] StatusForAllTimeSteps { get { return new[] { 0, 0, 0 }; } }
            public override double[] SettingsForAllTimeSteps { get { return new[] { 1.0, 1.0, 1.0 }; } }
            public override double[] SpeedsForAllTimeSteps { get { return new[] { 1.0, 1.0, 1.0 }; } }
        }
    }
}
