using System;
using System.Linq;
using Syrofen.Calculations.HandH.Loading.Rainfall;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Rainfall;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Support;
using Syrofen.Calculations.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.Calculations.HandH.Tests
{
    /// <summary>
    /// The scenario's storm of a storm-sewer model as the storm-sewer H&amp;H run reads it (090's storm
    /// event loader), with the climate adjustment of the scenario's rainfall system fields.
    /// </summary>
    public class StormSewerStormEventDataLoaderTests : IDisposable
    {
        private readonly StormSewerModel m_model = new StormSewerModel();

        public void Dispose()
        {
            m_model.Dispose();
        }

        private StormSewerStormEventDataLoader NewLoader()
        {
            INumericalEngineInput input = new GenericNumericalEngineInput(m_model.DataSet, false);
            input.SetActiveScenario(m_model.ScenarioID, null);
            return new StormSewerStormEventDataLoader(m_model.StormGroupID, m_model.StormGroupID, m_model.StormGuid, m_model.DataSet, input,
                RunoffNetworkType.Rational, new DataLoaderCache(input));
        }

        /// <summary>
        /// A constant climate adjustment of 15 % raises the storm's rainfall by a factor 1.15; the IDF
        /// storm keeps its return period.
        /// </summary>
        [Fact]
        public void AConstantClimateAdjustmentInPercentScalesTheStormsRainfall()
        {
            m_model.SetRainfallSystemValue("ClimateAdjustmentType", (int)ClimateAdjustmentType.Constant);
            m_model.SetRainfallSystemValue("ConstantClimateType_ClimateAdjustment", 15.0);
            StormSewerStormEventDataLoader loader = NewLoader();

            StormEvent storm = (StormEvent)loader.ReadData();

            Assert.Equal(1.15, storm.ClimateMultiplier, 9);
            Assert.Equal(1.15, storm.Rainfall.ClimateMultiplier, 9);
            Assert.Equal(10.0, storm.Frequency, 9);
            Assert.Equal(DataType.FRMRNFIDF, storm.RainfallHeader.FormType);
            Assert.Empty(loader.WarningMessages);
        }

        /// <summary>
        /// A climate adjustment left to the calculation is no number the loader can read: rainfall stays
        /// as given and the run is warned.
        /// </summary>
        [Fact]
        public void ACalculationDefinedAdjustmentLeavesRainfallAndWarns()
        {
            m_model.SetRainfallSystemValue("ClimateAdjustmentType", (int)ClimateAdjustmentType.CalculationDefined);
            m_model.SetRainfallSystemValue("ConstantClimateType_ClimateAdjustment", 15.0);
            StormSewerStormEventDataLoader loader = NewLoader();

            StormEvent storm = (StormEvent)loader.ReadData();

            Assert.Equal(1.0, storm.ClimateMultiplier, 9);
            Assert.Contains(loader.WarningMessages, n => n.MessageKey == MessageKeys.NumericalEngineClimateMultiplierNotDefined.ToString());
        }
    }
}
