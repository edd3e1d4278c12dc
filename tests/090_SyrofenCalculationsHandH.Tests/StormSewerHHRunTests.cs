using System;
using Syrofen.Calculations.HandH.Loading;
using Syrofen.Calculations.HandH.Loading.Hydrology.UnitHydrograph.SCS;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydrology.Infiltration;
using Syrofen.Calculations.HHSolver.Domain.Hydrology.UnitHydrograph.SCS;
using Syrofen.Calculations.HydrologyHydraulics.Loading.Support;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Calculations.HandH.Tests
{
    // The storm-sewer enumerations (139), not 137's root-namespace copies of the same names.
    using RunoffMethodTypeEnum = Syrofen.Domain.StormSewer.RunoffMethodTypeEnum;
    using UnitHydrographMethodTypeEnum = Syrofen.Domain.StormSewer.UnitHydrographMethodTypeEnum;
    using LossMethodTypeEnum = Syrofen.Domain.StormSewer.LossMethodTypeEnum;
    using TCInputTypeEnum = Syrofen.Domain.StormSewer.TCInputTypeEnum;

    /// <summary>
    /// The storm-sewer H&amp;H run's catchments as StormSewerHHDataLoaderFactory loads them for the solver: a made
    /// catchment of a storm-sewer model under its own 24-hour storm, draining to an outfall.
    /// </summary>
    public class StormSewerHHRunTests : IDisposable
    {
        private readonly StormSewerModel m_model = new StormSewerModel();

        public void Dispose()
        {
            m_model.Dispose();
        }

        /// <summary>
        /// A 100 acre catchment (CN 80, Tc 30 min) with an SCS unit hydrograph: the factory gives it the storm-sewer SCS
        /// loader, which reads its area, its curve number loss, its Tc (in hours, as the solver's Tc methods take it) and the
        /// 4 inch storm it uses.
        /// </summary>
        [Fact]
        public void AnScsUnitHydrographCatchmentLoadsThroughTheFactory()
        {
            m_model.UseDepthStorm(4.0);
            int outfall = m_model.AddElement(DomainElementType.OutfallElementManager, "Outfall");
            int catchment = m_model.AddElement(DomainElementType.CatchmentElementManager, "CM-1");
            Set(catchment, "RunoffMethodType", (int)RunoffMethodTypeEnum.Unit_Hydrograph);
            Set(catchment, "UnitHydrographMethodType", (int)UnitHydrographMethodTypeEnum.Scs);
            Set(catchment, "LossMethodType", (int)LossMethodTypeEnum.ScsCurveNumber);
            Set(catchment, "ScsCnType_CN", 80.0);
            Set(catchment, "Hydrologic_Area", 100.0);
            Set(catchment, "TcComputeType", (int)TCInputTypeEnum.UserDefined);
            Set(catchment, "Hydrologic_TimeOfConcentration", 30.0);
            Set(catchment, "Hydrologic_OutflowNode", outfall);
            m_model.Set(DomainElementType.CatchmentElementManager, "RainfallRunoff", "RainfallRunoff_UseLocalRainfall", catchment, true);
            m_model.Set(DomainElementType.CatchmentElementManager, "RainfallRunoff", "RainfallRunoff_StormEventID", catchment, m_model.DepthStormGuid.ToString());

            IHHDataLoader loader = NewFactory().GetDataLoader(new DataHeader(DataType.FRMHYDSCS0, catchment, catchment, "CM-1", string.Empty));
            var scs = (ScsUnitHydrographCatchment)loader.ReadData();

            Assert.IsType<StormSewerScsUnitHydrographCatchmentDataLoader>(loader);
            Assert.Empty(loader.FatalErrorMessages);
            Assert.Equal(100.0, scs.TotalArea, 6);
            Assert.Equal(80.0, ((IScsCnInfiltrationMethod)scs.InfiltrationMethod).CNp, 6);
            scs.TimeOfConcentration.Compute(0.0);
            Assert.Equal(0.5, scs.TimeOfConcentration.CompositeTc, 6);
            Assert.True(scs.IsLocalRainfall);
            Assert.Equal(10.0, scs.LocalStormEvent.Frequency, 6);
            double[] times, depths;
            ((IFixedStepRainfallCurve)scs.LocalStormEvent.Rainfall).ToArray(out times, out depths);
            Assert.Equal(4.0, depths[depths.Length - 1], 6);
        }

        /// <summary>
        /// A 10 acre modified rational catchment (C 0.6, Tc 15 min) under the scenario's 10-year IDF storm: the factory
        /// gives it the storm-sewer modified rational loader, which takes C over the catchment's whole area and the
        /// scenario's 60 minute critical duration (in hours), and its Tc is kept to the engine's 5 minute minimum in hours
        /// (below the duration); a C of zero is refused with its message.
        /// </summary>
        [Fact]
        public void AModifiedRationalCatchmentLoadsItsRunoffCoefficientOverItsArea()
        {
            int outfall = m_model.AddElement(DomainElementType.OutfallElementManager, "Outfall");
            int catchment = m_model.AddElement(DomainElementType.CatchmentElementManager, "CM-2");
            Set(catchment, "RunoffMethodType", (int)RunoffMethodTypeEnum.ModifiedRational);
            Set(catchment, "RationalMethodType_RationalCCoefficient", 0.6);
            Set(catchment, "Hydrologic_Area", 10.0);
            Set(catchment, "TcComputeType", (int)TCInputTypeEnum.UserDefined);
            Set(catchment, "Hydrologic_TimeOfConcentration", 15.0);
            Set(catchment, "Hydrologic_OutflowNode", outfall);

            IHHDataLoader loader = NewFactory().GetDataLoader(new DataHeader(DataType.FRMRATNETMOD, catchment, catchment, "CM-2", string.Empty));
            var rational = (Syrofen.Calculations.HHSolver.Domain.Hydrology.Rational.Modified.StormSewerModifiedRationalCatchment)loader.ReadData();

            Assert.IsType<Syrofen.Calculations.HandH.Loading.Hydrology.Rational.Modified.StormSewerModifiedRationalCatchmentDataLoader>(loader);
            Assert.Equal(1, rational.CArea.Count);
            rational.CArea.Compute();
            Assert.Equal(0.6, rational.CArea.CompositeC, 6);
            Assert.Equal(10.0, rational.CArea.TotalArea, 6);
            Assert.Equal(1.0, rational.UserDefinedCriticalTD, 6);
            Assert.Equal(1.0, rational.CAdjustment, 6);

            Set(catchment, "RationalMethodType_RationalCCoefficient", 0.0);
            IHHDataLoader refused = NewFactory().GetDataLoader(new DataHeader(DataType.FRMRATNETMOD, catchment, catchment, "CM-2", string.Empty));
            EngineFatalErrorException error = Assert.Throws<EngineFatalErrorException>(() => refused.ReadData());
            Assert.Contains(error.UserNotifications, n => n.MessageKey == "CatchmentRCInvalid" && n.ElementId == catchment);
        }

        /// <summary>
        /// A 10 acre ILSAX catchment with a pervious and an impervious subarea of 50 percent each: the factory gives it
        /// the ILSAX loader, which makes each subarea 5 acres, so their sum is the catchment's area and it loads
        /// without the summed-area error.
        /// </summary>
        [Fact]
        public void AnIlsaxCatchmentWhoseSubareasMakeUpItsAreaLoadsWithoutTheAreaError()
        {
            m_model.AddSchema(typeof(StormSewerHHRunTests).Assembly, "IlsaxCatchmentSchema.txt");
            int catchment = m_model.AddElement(DomainElementType.CatchmentElementManager, "CM-3");
            Set(catchment, "RunoffMethodType", (int)RunoffMethodTypeEnum.ILSAX);
            Set(catchment, "Hydrologic_Area", 10.0);
            var field = (IEditField)m_model.DataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager).DomainElementField("SubareaCollection", "Hydrologic");
            var subareas = (ICollectionFieldListManager)field.GetValue(catchment);
            for (int row = 0; row < 2; row++)
            {
                subareas.Add();
                ((IEditField)subareas.Field("CoverType")).SetValue(row, row);
                ((IEditField)subareas.Field("SubareaCollection_PercentOfTotalArea")).SetValue(row, 50.0);
                ((IEditField)subareas.Field("SubareaCollection_TcValue")).SetValue(row, 10.0);
            }
            field.SetValue(catchment, subareas);

            IHHDataLoader loader = NewFactory().GetDataLoader(new DataHeader(DataType.FRMHYDILSAX, catchment, catchment, "CM-3", string.Empty));
            var ilsax = (Syrofen.Calculations.HHSolver.Domain.Hydrology.UnitHydrograph.ILSAX.ILSAXCatchment)loader.ReadData();

            Assert.Empty(loader.FatalErrorMessages);
            Assert.Equal(5.0, Syrofen.Support.Units.Unit.Acres.ConvertFrom(ilsax.ImperviousSubarea.GetAreaSquareFeet(), Syrofen.Support.Units.Unit.SquareFeet), 6);
        }

        /// <summary>
        /// The whole storm-sewer H&amp;H run of the scenario (the network) through StormSewerHHSolverEngineAdapter, as
        /// the storm-sewer numerical engine makes it: the 100 acre SCS catchment (CN 80, Tc 30 min) under the
        /// scenario's 4 inch 24-hour storm gives a runoff hydrograph with a peak, which the results file keeps.
        /// </summary>
        [Fact]
        public void TheScenarioRunGivesTheScsCatchmentARunoffHydrographWithAPeak()
        {
            m_model.UseDepthStorm(4.0);
            int outfall = m_model.AddElement(DomainElementType.OutfallElementManager, "Outfall");
            int catchment = m_model.AddElement(DomainElementType.CatchmentElementManager, "CM-1");
            Set(catchment, "RunoffMethodType", (int)RunoffMethodTypeEnum.Unit_Hydrograph);
            Set(catchment, "UnitHydrographMethodType", (int)UnitHydrographMethodTypeEnum.Scs);
            Set(catchment, "LossMethodType", (int)LossMethodTypeEnum.ScsCurveNumber);
            Set(catchment, "ScsCnType_CN", 80.0);
            Set(catchment, "Hydrologic_Area", 100.0);
            Set(catchment, "TcComputeType", (int)TCInputTypeEnum.UserDefined);
            Set(catchment, "Hydrologic_TimeOfConcentration", 30.0);
            Set(catchment, "Hydrologic_OutflowNode", outfall);
            m_model.Set(DomainElementType.OutfallElementManager, "HMIActiveTopology", "HMIActiveTopologyIsActive", outfall, true);
            m_model.Set(DomainElementType.CatchmentElementManager, "HMIActiveTopology", "HMIActiveTopologyIsActive", catchment, true);

            // The storm-sewer H&H run is the dynamic engine's: the scenario's active sub-engine is the dynamic engine
            // (077's CSDNumericalEngine, whose class 139's schema does not name), whose output increment (5 min) and
            // duration (24 h) the run takes through 103's SimulationDurationLibrary.
            m_model.AddSchema(typeof(StormSewerHHRunTests).Assembly, "DynamicEngineSchema.txt");
            Syrofen.Domain.StormSewer.Library.StormSewerHelperLibrary.SetActiveEngineForScenario(m_model.DataSet, m_model.ScenarioID, "CivilStormDynamicEngine");
            INumericalEngineInput input = new GenericNumericalEngineInput(m_model.DataSet, true);
            input.SetActiveScenario(m_model.ScenarioID, null);
            var scenario = new Syrofen.Calculations.HandH.Domain.StormSewerHHModelingElement(m_model.ScenarioID, (int)ModelingElementType.Scenario,
                m_model.DataSet.ScenarioManager, "Scenario", string.Empty, DataType.FRMCOMPUTE);
            var feedback = new RunFeedback();
            var adapter = new StormSewerHHSolverEngineAdapter(m_model.DataSet, feedback, input, scenario, null);
            try
            {
                adapter.Load(false);
                adapter.Run(DateTime.Now.Ticks);
            }
            catch (EngineWarningsException)
            {
            }
            catch (EngineFatalErrorException e)
            {
                Assert.True(false, string.Join("; ", System.Linq.Enumerable.Select(e.UserNotifications, n => n.MessageKey + " " + n.ElementId)));
            }
            finally
            {
                adapter.Close();
            }

            // The run's results file (the scenario's hydrograph file), read back with 089's reader: the SCS curve
            // number runoff depth, and the peak just after the storm's burst at 12 h.
            var reader = new Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.HHResultsFileReader(
                Syrofen.Calculations.StormSewer.Library.OutputFileLibrary.HydrographFileName(m_model.DataSet, m_model.ScenarioID), m_model.DataSet);
            Assert.True(reader.Open());
            var catchments = (Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.IUnitHydrographCatchmentFileSectionReader)reader.GetSectionOfType(OutputSectionType.Catchments);
            double depth = catchments.GetVp(catchment), peak = catchments.GetComputedPeakRunoff(catchment), peakTime = catchments.GetComputedPeakTime(catchment);
            reader.Close();
            double S = 1000.0 / 80 - 10;
            Assert.Equal(Math.Pow(4.0 - 0.2 * S, 2) / (4.0 + 0.8 * S), depth, 4);
            Assert.InRange(peak, 15.0, 25.0);
            Assert.InRange(peakTime, 12.0, 14.0);
        }

        private sealed class RunFeedback : IEngineFeedback
        {
            public bool IsCanceled { get { return false; } }
            public IProcessInProgress ProcessInProgress { get { return null; } }
            public void OnEngineLoadStarted() { }
            public bool OnEngineLoadStepStarted(string description) { return true; }
            public void OnEngineLoadProgress(int progress) { }
            public void OnEngineLoadFinished() { }
            public void OnEngineSimulationStarted() { }
            public void OnCalculationStarted() { }
            public void OnCalculationStepStarted() { }
            public void OnCalculationProgress(CalculationStepProgressEventArgs args) { }
            public void OnCalculationStepFinished() { }
            public void OnCalculationFinished() { }
            public void OnEngineSimulationFinished() { }
            public void OnEngineResultsPersistStarted() { }
            public void OnEngineResultsPersistFinished() { }
        }

        private StormSewerHHDataLoaderFactory NewFactory()
        {
            INumericalEngineInput input = new GenericNumericalEngineInput(m_model.DataSet, false);
            input.SetActiveScenario(m_model.ScenarioID, null);
            var factory = new StormSewerHHDataLoaderFactory(m_model.DataSet, input, null, null);
            factory.DataLoaderCache = new StormSewerDataLoaderCache(input);
            return factory;
        }

        private void Set(int catchment, string field, object value)
        {
            m_model.Set(DomainElementType.CatchmentElementManager, "Hydrologic", field, catchment, value);
        }
    }
}
