/*
 * Checks DemandCalculatorElement's estimated daily demand on a water model with two new elements
 * of manager 55, carrying 0.01 and 0.02 m³/s. The first calculation uses the active scenario's
 * adjustment collections as they stand, and the second runs after two rows are added to the normal
 * demand adjustments. Both collections are read from the active scenario's EpaNetEngine
 * calculation options and passed to Calculate directly. The rows added in the test therefore reach
 * the calculator without being written back to the options.
 */
using System;
using Syrofen.Domain;
using Syrofen.SCADA.Domain.Application.Tests;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Support.SCADA;
using Xunit;

namespace Syrofen.Water.Forms.Tests
{
    /// <summary>
    /// The demand calculator of the SCADA simulator's adjustments editor (DemandCalculatorElement,
    /// running NetworkDemandCalculator) on a water model (189's ScadaWaterModel) with two junctions:
    /// the day's demand of the baseline scenario is the junctions' demands, as the simulator's daily
    /// demand adjustments change them, over one day, in gallons.
    /// </summary>
    public class DemandCalculatorTests : IDisposable
    {
        /// <summary>
        /// Converts cubic metres to US gallons. At 0.03 m³/s over 86400 s the day is 2592 m³, so
        /// the first expectation is 2592 × 264.172052, about 684,734 gallons.
        /// </summary>
        private const double GallonsPerCubicMetre = 264.172052;
        private readonly ScadaWaterModel m_water = new ScadaWaterModel();

        /// <summary>
        /// xUnit makes a new instance per test, so each test disposes its own model.
        /// </summary>
        public void Dispose()
        {
            m_water.Dispose();
        }

        private IDomainDataSet DataSet
        {
            get { return m_water.DataSet; }
        }

        /// <summary>
        /// Appends one demand row with the given base flow to the element's demand collection, then
        /// sets the edited collection back on the element so the row is stored.
        /// </summary>
        private void AddDemand(int junction, double cubicMetresPerSecond)
        {
            IEditField demands = (IEditField)DataSet.DomainElementManager(55).DomainElementField("DemandCollection", "Demand");
            ICollectionFieldListManager rows = (ICollectionFieldListManager)demands.GetValue(junction);
            int row = rows.Add();
            ((IEditField)rows.Field("DemandCollection_BaseFlow")).SetValue(row, cubicMetresPerSecond);
            demands.SetValue(junction, rows);
        }

        [Fact]
        public void TheDailyDemandIsTheNodesDemandsAdjustedOverOneDay()
        {
            // Each call adds a new element, so the two demands sit on two elements and total 0.03
            // m³/s.
            AddDemand(DataSet.DomainElementManager(55).Add(), 0.01);
            AddDemand(DataSet.DomainElementManager(55).Add(), 0.02);

            int scenario = DataSet.ScenarioManager.ActiveScenarioID;
            // This is the id of the scenario's EpaNetEngine options record; both adjustment
            // collections below are read from it.
            int options = ((IScenario)DataSet.ScenarioManager.Element(scenario)).CalculationOptionsID("EpaNetEngine");
            ICalculationOptionsManager engine = DataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
            ICollectionFieldListManager adjustments = (ICollectionFieldListManager)engine.CalculationOptionsField("SCADANormalDemandAdjustmentsCollection").GetValue(options);
            ICollectionFieldListManager unitAdjustments = (ICollectionFieldListManager)engine.CalculationOptionsField("SCADAUnitDemandAdjustmentsCollection").GetValue(options);

            DemandCalculatorElement calculator = new DemandCalculatorElement(DataSet);
            calculator.ScenarioID = scenario;
            calculator.Calculate(DataSet, adjustments, unitAdjustments);
            // A precision of 0 compares the two values after rounding to whole gallons.
            Assert.Equal(0.03 * 86400 * GallonsPerCubicMetre, calculator.EstimatedDailyDemand, 0);

            // The entire network's demands doubled, then a disabled adjustment that would set them to zero.
            int doubled = adjustments.Add();
            ((IEditField)adjustments.Field("SCADANormalDemandOperation")).SetValue(doubled, 2);
            ((IEditField)adjustments.Field("SCADANormalDemandAdjustmentsCollection_NormalDemandAdjustmentValue")).SetValue(doubled, 2.0);
            // The second row gets order index 1 and is disabled. The expectation below is the
            // doubled total alone: 0.06 × 86400 × 264.172052, about 1,369,468 gallons.
            int ignored = adjustments.Add();
            ((IEditField)adjustments.Field("SCADANormalDemandOperation")).SetValue(ignored, 4);
            ((IEditField)adjustments.Field("SCADANormalDemandAdjustmentsCollection_Enabled")).SetValue(ignored, false);
            ((IEditField)adjustments.Field("SCADANormalDemandAdjustmentsCollection_NormDemandAdjustmentOrderIndex")).SetValue(ignored, 1);

            // The same calculator runs over the same collection objects, which now hold the two
            // new rows.
            calculator.Calculate(DataSet, adjustments, unitAdjustments);
            Assert.Equal(0.06 * 86400 * GallonsPerCubicMetre, calculator.EstimatedDailyDemand, 0);
        }
    }
}
