/*
 * Runs the engine named PondPackNumericalEngine against a fresh PondModel whose catchment drains a
 * made triangular hydrograph into a pond with no outlet. Each test builds that network through
 * AddPondWithInflow, wraps the model's active scenario in a one-item collection through Scenario,
 * and calls Run or Validate on the engine. Runs inside TestUnitPermission.Assert are expected to
 * end with warnings and stored level-pool results. A run outside it is refused and stores no
 * results. Validation refuses a pond route whose outlet structure names no pond.
 */
using System;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.Tests;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Tests
{
    /// <summary>
    /// The pond model's H&amp;H engine (the pond schema's PondPackNumericalEngine) run on a scenario
    /// as the program runs it, its results served through the engine's result connection.
    /// </summary>
    public class HHNumericalEngineTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own model file, which
        /// PondModel.Dispose deletes along with its folder.
        /// </summary>
        private readonly PondModel m_model = new PondModel();

        public void Dispose()
        {
            m_model.Dispose();
        }

        private ModelingElementCollection Scenario()
        {
            ModelingElementCollection scenarios = new ModelingElementCollection();
            scenarios.Add(new HHModelingElement(m_model.ScenarioID, (int)ModelingElementType.Scenario, m_model.DataSet.ScenarioManager, "Scenario", string.Empty, DataType.FRMCOMPUTE));
            return scenarios;
        }

        /// <summary>
        /// A made triangular inflow (216,000 cubic feet) into a 170,000 cubic feet pond that no route
        /// leaves: the run ends with the engine's warning, and the pond's results say it filled.
        /// </summary>
        [Fact]
        public void PondWithNoOutletFillsAndTheRunWarns()
        {
            int pond = AddPondWithInflow();
            IHHNumericalEngine engine = (IHHNumericalEngine)m_model.DataSet.NumericalEngine("PondPackNumericalEngine");

            // The permission is reverted in the finally block, so a failing Assert.Throws still
            // leaves no asserted permission behind.
            TestUnitPermission.Assert();
            EngineWarningsException warned;
            try
            {
                warned = Assert.Throws<EngineWarningsException>(() => engine.Run(Scenario()));
            }
            finally
            {
                TestUnitPermission.RevertAssert();
            }
            // The warning carries the pond's id, which is why AddPondWithInflow returns it.
            Assert.Contains(warned.UserNotifications, w => w.MessageKey == WarningMessageKeys.DETENTION_BASIN_INSUFF_VOLUME.ToString() && w.ElementId == pond);

            // Although Run threw, results for the scenario were still stored.
            Assert.True(engine.ResultDataConnection.HasResults(m_model.ScenarioID));
            IResultRecordDataBroker results = engine.ResultDataConnection.ResultRecordDataBroker("LevelPoolRoutingResults");
            // The inflow holds 0.5 × 21,600 s × 20 cfs = 216,000 cubic feet, more than the 170,000
            // the table holds at its top row. The peak stage is therefore the table's top, 110 ft,
            // and with no route leaving the pond the peak outflow is 0.
            Assert.Equal(110.0, (double)results.GetValue(pond, m_model.ScenarioID, LevelPoolRoutingResultsRecord.PeakElevation, 0), 3);
            Assert.Equal(0.0, (double)results.GetValue(pond, m_model.ScenarioID, LevelPoolRoutingResultsRecord.PeakOutflow, 0));
            Assert.Equal(100.0, (double)results.GetValue(pond, m_model.ScenarioID, LevelPoolRoutingResultsRecord.StartingWSElevation, 0), 3);
            // Closes the scenario's result connection once its values have been read.
            engine.ResultDataConnection.Close(m_model.ScenarioID);
        }

        /// <summary>Outside the program's test permission, the run needs a licence, and none is set.</summary>
        [Fact]
        public void RunWithoutALicenceIsRefused()
        {
            // There is no TestUnitPermission.Assert here, so the engine refuses with
            // AnalysisNotEnabled and stores nothing.
            AddPondWithInflow();
            IHHNumericalEngine engine = (IHHNumericalEngine)m_model.DataSet.NumericalEngine("PondPackNumericalEngine");

            EngineFatalErrorException refused = Assert.Throws<EngineFatalErrorException>(() => engine.Run(Scenario()));

            Assert.Contains(refused.UserNotifications, n => n.MessageKey == "AnalysisNotEnabled");
            Assert.False(engine.ResultDataConnection.HasResults(m_model.ScenarioID));
        }

        /// <summary>
        /// A pond route from an outlet structure that names no pond: validation gathers the
        /// network's message for that structure and refuses the scenario.
        /// </summary>
        [Fact]
        public void ValidationRefusesARouteFromAStructureWithoutAPond()
        {
            AddPondWithInflow();
            int structure = m_model.AddElement(DomainElementType.PondOutletStructureElementManager, "Outlet structure");
            int outfall = m_model.AddElement(DomainElementType.OutfallElementManager, "Outfall");
            int route = m_model.AddElement(DomainElementType.PondRouteElementManager, "Pond route");
            // The route runs from the structure to the outfall, and the structure is never tied to
            // the pond; this is the case validation rejects.
            m_model.Connect(DomainElementType.PondRouteElementManager, route, structure, outfall);
            IHHNumericalEngine engine = (IHHNumericalEngine)m_model.DataSet.NumericalEngine("PondPackNumericalEngine");

            TestUnitPermission.Assert();
            EngineFatalErrorException refused;
            try
            {
                // Validate is called rather than Run, so the refusal comes from the checks alone.
                refused = Assert.Throws<EngineFatalErrorException>(() => engine.Validate(Scenario()));
            }
            finally
            {
                TestUnitPermission.RevertAssert();
            }
            Assert.Contains(refused.UserNotifications, n => n.MessageKey == "NetworkTopologyPondOutletNoUpstreamPondIsSelected" && n.ElementId == structure);
        }

        /// <summary>
        /// A pond over an elevation-volume table (100 ft to 110 ft) that a catchment drains into,
        /// its runoff a made triangular hydrograph (20 cfs at 2 h) every 10 min over 6 h.
        /// </summary>
        private int AddPondWithInflow()
        {
            int pond = m_model.AddElement(DomainElementType.PondElementManager, "Pond");
            // This is an elevation-volume pond whose starting water surface, 100 ft, equals the
            // table's first elevation.
            m_model.Set(DomainElementType.PondElementManager, "Physical", "VolumeType", pond, (int)VolumeType.Elevation_Volume);
            m_model.Set(DomainElementType.PondElementManager, "InitialCondition", "UserDefinedWSElevationType_StartingWSElevation", pond, 100.0);
            IEditField tableField = (IEditField)m_model.DataSet.DomainElementManager((int)DomainElementType.PondElementManager).DomainElementField("ElevationVolumeListItem", "Physical");
            // Rows are added to the list taken from the field, and that list is written back to
            // the pond after the loop.
            ICollectionFieldListManager table = (ICollectionFieldListManager)tableField.GetValue(pond);
            // These are cumulative volumes at each whole foot from 100 to 110 ft; each step grows
            // by 2,000 cubic feet more than the last, from 8,000 up to 26,000.
            double[] cumulative = { 0, 8000, 18000, 30000, 44000, 60000, 78000, 98000, 120000, 144000, 170000 };
            for (int i = 0; i < cumulative.Length; i++)
            {
                // Add appends row i, whose elevation (100 + i) and volume are then set by that
                // same index.
                table.Add();
                ((IEditField)table.Field("ElevationVolumeListItem_PondElevation")).SetValue(i, 100.0 + i);
                ((IEditField)table.Field("ElevationVolumeListItem_PondVolume")).SetValue(i, cumulative[i]);
            }
            tableField.SetValue(pond, table);

            int hydrograph = m_model.AddSupport(SupportElementType.HydrographManager, "Inflow");
            // Steps of 600 s over 21,600 s give ordinates every 10 min for 6 h, 37 in all, which
            // matches the loop below.
            m_model.Set(SupportElementType.HydrographManager, "Hydrographs_Increment", hydrograph, 600.0);
            m_model.Set(SupportElementType.HydrographManager, "Hydrographs_EndTime", hydrograph, 21600.0);
            IEditField flowsField = (IEditField)m_model.DataSet.FieldManager.SupportElementField("HydrographCollection", (int)SupportElementType.HydrographManager);
            ICollectionFieldListManager flows = (ICollectionFieldListManager)flowsField.GetValue(hydrograph);
            for (int i = 0; i <= 36; i++)
            {
                // Flow rises 10 cfs per hour to 20 cfs at 2 h (i = 12), then falls 5 cfs per hour
                // to 0 at 6 h; at i = 24, which is 4 h, it is 20 × 2 / 4 = 10 cfs.
                double hours = i / 6.0;
                flows.Add();
                ((IEditField)flows.Field("HydrographCollection_Flow")).SetValue(i, hours <= 2 ? 20.0 * hours / 2 : Math.Max(0, 20.0 * (6 - hours) / 4));
            }
            flowsField.SetValue(hydrograph, flows);

            int catchment = m_model.AddElement(DomainElementType.CatchmentElementManager, "Catchment");
            // The catchment's runoff is the user-defined hydrograph built above, sent to the pond
            // as its outflow node.
            m_model.Set(DomainElementType.CatchmentElementManager, "Hydrologic", "RunoffMethodType", catchment, (int)RunoffMethodTypeEnum.UserDefinedHydrograph);
            m_model.Set(DomainElementType.CatchmentElementManager, "Hydrologic", "Hydrologic_OutflowNode", catchment, pond);
            m_model.Set(DomainElementType.CatchmentElementManager, "RainfallRunoff", "RainfallRunoff_RainfallHydrographID", catchment, hydrograph);
            return pond;
        }
    }
}
