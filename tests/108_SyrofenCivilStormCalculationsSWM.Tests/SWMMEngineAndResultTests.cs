/*
 * Builds small dynamic drainage models in memory, runs them through the SWMM numerical engine, and
 * reads hand-written SWMM output files back through the engine's result connection. The helpers
 * Add, Node and Conduit create elements, mark them active in the topology and set their geometry
 * and physical fields, so manholes, an outfall and conduits can be laid out along the x axis. The
 * compute tests check what a run that fails at the engine start leaves on disk: the input file, a
 * report with error 401, the map, and no output file. The result tests write an output file with
 * WriteOutput and a map file under the names the connection derives from the data set and
 * scenario, then open the connection, read values through a record broker and close it.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.CivilStorm.Calculations.V2005_1.SWMM5.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.SwmmRunoffCalculator;
using Xunit;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain.Tests
{
    /// <summary>
    /// The SWMM compute of a dynamic model through the program's engine (SWMMNumericalEngine), and
    /// its results read back through the engine's result connection (SWMMResultDataConnection) and a
    /// record broker it makes.
    /// </summary>
    public class SWMMEngineAndResultTests
    {
        /// <summary>
        /// The same constant is written as the first and the last integer of the file WriteOutput
        /// makes.
        /// </summary>
        private const int Magic = 516114522;

        /// <summary>
        /// Adds an element of the given type, labels it and sets its topology-active flag to true;
        /// every other helper and every test builds on the id it returns.
        /// </summary>
        private static int Add(IDomainDataSet dataSet, DomainElementType type, string label)
        {
            IDomainElementManager manager = dataSet.DomainElementManager((int)type);
            int id = manager.Add();
            manager.Element(id).Label = label;
            DynamicModel.Set(dataSet, type, "HMIActiveTopology", "HMIActiveTopologyIsActive", id, true);
            return id;
        }

        /// <summary>
        /// Places the node at (x, 0) with its ground 6 above its invert; for example, invert 110.0
        /// gives ground 116.0. Because y is always 0, all nodes lie on one line.
        /// </summary>
        private static int Node(IDomainDataSet dataSet, DomainElementType type, string label, double x, double invert)
        {
            int id = Add(dataSet, type, label);
            DynamicModel.Set(dataSet, type, "HmiDataSetGeometry", "HMIGeometry", id, new GeometryPoint(x, 0));
            DynamicModel.Set(dataSet, type, "Physical", "Physical_InvertElevation", id, invert);
            DynamicModel.Set(dataSet, type, "Physical", "Physical_GroundElevation", id, invert + 6.0);
            return id;
        }

        /// <summary>
        /// Builds a conduit of diameter 1.5 from start to stop, drawn as a straight two-point line
        /// at y = 0, with both invert flags set to true. The tests pass the same x values they gave
        /// the end nodes.
        /// </summary>
        private static int Conduit(IDomainDataSet dataSet, string label, int start, int stop, double startX, double stopX)
        {
            DomainElementType type = DomainElementType.ConduitElementManager;
            int id = Add(dataSet, type, label);
            DynamicModel.Set(dataSet, type, "HmiDataSetGeometry", "HMIGeometry", id, new[] { new GeometryPoint(startX, 0), new GeometryPoint(stopX, 0) });
            DynamicModel.Set(dataSet, type, "HMIDataSetTopology", "HMITopologyStartNodeID", id, start);
            DynamicModel.Set(dataSet, type, "HMIDataSetTopology", "HMITopologyStopNodeID", id, stop);
            DynamicModel.Set(dataSet, type, "Physical", "ConduitDiameter", id, 1.5);
            DynamicModel.Set(dataSet, type, "Physical", "Physical_SetInvertToUpstream", id, true);
            DynamicModel.Set(dataSet, type, "Physical", "Physical_SetInvertToDownstream", id, true);
            return id;
        }

        /// <summary>
        /// Wraps the active scenario alone in a collection, the form that engine.Run takes.
        /// </summary>
        private static ModelingElementCollection Scenario(IDomainDataSet dataSet)
        {
            ModelingElementCollection scenarios = new ModelingElementCollection();
            scenarios.Add(dataSet.ScenarioManager.Element(dataSet.ScenarioManager.ActiveScenarioID));
            return scenarios;
        }

        [Fact]
        public void TheComputeWritesTheInputAndReachesTheEngineWhoseErrorIsReported()
        {
            using (DynamicModel model = DynamicModel.Ixsalio())
            {
                DynamicDomainDataSet dataSet = model.Create();
                // The inverts fall by 2 for every 300 of x (110, 108, 106) from J-1 down to the
                // outfall.
                int j1 = Node(dataSet, DomainElementType.ManholeElementManager, "J-1", 0, 110.0);
                int j2 = Node(dataSet, DomainElementType.ManholeElementManager, "J-2", 300, 108.0);
                int o1 = Node(dataSet, DomainElementType.OutfallElementManager, "O-1", 600, 106.0);
                Conduit(dataSet, "C-1", j1, j2, 0, 300);
                Conduit(dataSet, "C-2", j2, o1, 300, 600);
                // The scenario id is kept to derive the input, report and result file names that
                // are read after the run.
                int scenarioID = dataSet.ScenarioManager.ActiveScenarioID;
                // The run made compatible with EPA SWMM 5.1 (an EPA input file).
                int calcOptionsID = ((IScenario)dataSet.ScenarioManager.Element(scenarioID)).CalculationOptionsID("IxsalioProductEngine");
                ((IEditField)dataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").CalculationOptionsField("SwmmCalcOptionsType_SolverCompatibility"))
                    .SetValue(calcOptionsID, (int)SwmmCompatibilityEnum.SWMM_5_1);

                // Before Run is called, the engine gets a notification manager with events turned
                // off, an empty numeric formatter map and batch mode.
                SWMMNumericalEngine engine = new SWMMNumericalEngine(dataSet, "SwmmEngine");
                engine.UserNotifications = new UserNotificationManager(null, null) { EventsEnabled = false };
                engine.NumericFormatterMap = new Hashtable();
                engine.IsBatchMode = true;
                // The assert is reverted in finally, so it ends even when Run throws.
                TestUnitPermission.Assert();
                try
                {
                    engine.Run(Scenario(dataSet));
                }
                finally
                {
                    TestUnitPermission.RevertAssert();
                }

                // The input file was written for the engine, and the engine (its stand-in here,
                // which makes no run) answered the start with SWMM's 401, written to the report.
                string input = File.ReadAllText(SWMMResultDataConnection.InputFileName(dataSet, scenarioID));
                Assert.Contains("[CONDUITS]", input);
                // (?m) makes ^ match at the start of each line, so a line must begin with C-1
                // followed by its start and stop node labels.
                Assert.Matches(@"(?m)^C-1 J-1 J-2 ", input);
                Assert.Contains("ERROR 401", File.ReadAllText(SWMMResultDataConnection.ReportFileName(dataSet, scenarioID)));
                // No results came of it.
                Assert.False(File.Exists(SWMMResultDataConnection.ResultFileName(dataSet, scenarioID)));
                // The connection's answer agrees with the missing output file.
                Assert.False(engine.ResultDataConnection.HasResults(scenarioID));
            }
        }

        /// <summary>
        /// The H&H run's side of a runoff computation (as 090's EPA SWMM catchment calculator hands
        /// it to the engine): the process the engine reports into, never cancelled.
        /// </summary>
        private sealed class RunoffFeedback : IEngineFeedback
        {
            public RunoffFeedback(IProcessInProgress process) { ProcessInProgress = process; }
            /// <summary>
            /// IsCanceled is always false and OnEngineLoadStepStarted always returns true; every
            /// other callback does nothing.
            /// </summary>
            public bool IsCanceled { get { return false; } }
            public IProcessInProgress ProcessInProgress { get; private set; }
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

        [Fact]
        public void ARunoffRunReachesTheEngineAndEndsWithItsError()
        {
            using (DynamicModel model = DynamicModel.Ixsalio())
            {
                DynamicDomainDataSet dataSet = model.Create();
                string folder = Path.GetDirectoryName(model.FileName);
                string inp = Path.Combine(folder, "runoff.inp");
                // The smallest input the run is given: an options section and one free outfall.
                File.WriteAllText(inp,
                    "[OPTIONS]\nFLOW_UNITS CFS\nINFILTRATION HORTON\nFLOW_ROUTING KINWAVE\nSTART_DATE 01/01/2000\n" +
                    "START_TIME 00:00:00\nEND_DATE 01/01/2000\nEND_TIME 06:00:00\n\n[OUTFALLS]\nO-1 100 FREE NO\n");
                string rpt = Path.Combine(folder, "runoff.rpt"), output = Path.Combine(folder, "runoff.out"), map = Path.Combine(folder, "runoff.map");
                SWMMNumericalEngine engine = new SWMMNumericalEngine(dataSet, "SwmmEngine");
                // Each counter must reach exactly one: a run that ends in the engine's error still
                // raises both the started and the finished scenario events.
                int started = 0, finished = 0;
                engine.ScenarioCalculationStarted += (s, e) => started++;
                engine.ScenarioCalculationFinished += (s, e) => finished++;
                // The same feedback object goes both to the file builder and to CalcEpaRunoff.
                RunoffFeedback feedback = new RunoffFeedback(new SWMMProcess("swmm", "swmm", true));

                engine.CalcEpaRunoff(new SwmmRunoffFileBuilder(dataSet, feedback, false), inp, rpt, output, map, feedback, false);

                // The engine (its stand-in, which makes no run) answered the start with SWMM's 401,
                // written to the report; the run ended and its map was written, with no results.
                Assert.Contains("ERROR 401", File.ReadAllText(rpt));
                Assert.False(File.Exists(output));
                // The map file is written even though no output file exists.
                Assert.True(File.Exists(map));
                Assert.Equal(1, started);
                Assert.Equal(1, finished);
            }
        }

        // A SWMM 5.1 output file: two nodes, one link, two reporting periods of 300 s; link value v
        // at period t is 1000 + 100 * t + v (v = 0 the flow).
        private static void WriteOutput(string path)
        {
            using (var w = new BinaryWriter(File.Create(path)))
            {
                // After the magic value and two slots left as written, the last four values count
                // no subcatchments, two nodes, one link and no pollutants.
                foreach (int i in new[] { Magic, 51000, 0, 0, 2, 1, 0 }) w.Write(i);
                // The start positions of the id, property and result sections are kept for the
                // footer.
                int idPos = (int)w.BaseStream.Position;
                // Each id is written as its length followed by its ASCII bytes, the nodes before
                // the link.
                foreach (string id in new[] { "N1", "N2", "L1" }) { w.Write(id.Length); w.Write(Encoding.ASCII.GetBytes(id)); }
                int propPos = (int)w.BaseStream.Position;
                w.Write(1); w.Write(1);
                foreach (int i in new[] { 3, 0, 2, 3, 0 }) w.Write(i);
                w.Write(100f); w.Write(5f); w.Write(1); w.Write(98f); w.Write(4f);
                foreach (int i in new[] { 5, 0, 4, 4, 3, 5, 0 }) w.Write(i);
                w.Write(0.5f); w.Write(0.25f); w.Write(2f); w.Write(120f);
                // For subcatchments, nodes, links and the system in turn, each count is followed
                // by that many codes 0, 1, 2, and so on. So each period holds 6 values per node, 5
                // for the link and 15 for the system.
                foreach (int count in new[] { 8, 6, 5, 15 }) { w.Write(count); for (int i = 0; i < count; i++) w.Write(i); }
                // The start time is written in days, followed by the 300 s reporting step.
                w.Write(40000.0); w.Write(300);
                int resultsPos = (int)w.BaseStream.Position;
                for (int t = 0; t < 2; t++)
                {
                    // Each period's time is the start plus (t + 1) reporting steps in days; for
                    // example, t = 1 gives 40000 + 600 / 86400.
                    w.Write(40000.0 + (t + 1) * 300 / 86400.0);
                    // Node e's value v at period t: for example, t = 1, e = 1 and v = 4 give 114.
                    for (int e = 0; e < 2; e++) for (int v = 0; v < 6; v++) w.Write(100f * t + 10 * e + v);
                    // The link's flow (v = 0) is 1000 at t = 0 and 1100 at t = 1, the numbers the
                    // flow and lateral-inflow tests read.
                    for (int v = 0; v < 5; v++) w.Write(1000f + 100 * t + v);
                    for (int v = 0; v < 15; v++) w.Write(0f);
                }
                // The footer holds the three section positions, the period count of 2, a 0 and the
                // magic value again.
                foreach (int i in new[] { idPos, propPos, resultsPos, 2, 0, Magic }) w.Write(i);
            }
        }

        [Fact]
        public void AConduitsFlowIsReadFromTheOutputThroughTheResultConnection()
        {
            using (DynamicModel model = DynamicModel.Ixsalio())
            {
                DynamicDomainDataSet dataSet = model.Create();
                int conduit = Add(dataSet, DomainElementType.ConduitElementManager, "C-1");
                int other = Add(dataSet, DomainElementType.ConduitElementManager, "C-2");
                int scenarioID = dataSet.ScenarioManager.ActiveScenarioID;
                // The engine's output and the map of element ids to its indices, where the
                // connection looks for them beside the model.
                WriteOutput(SWMMResultDataConnection.ResultFileName(dataSet, scenarioID));
                // The map's second table ties the conduit to link index 0, which is L1; C-2 is
                // left out of the map.
                new SwmmNetworkMapReaderWriter().WriteMapFile(SWMMResultDataConnection.MapIndexFileName(dataSet, scenarioID),
                    new Hashtable(), new Hashtable { { conduit, 0 } }, new Hashtable(), new Hashtable());

                SWMMResultDataConnection connection = new SWMMResultDataConnection(dataSet, null);
                connection.Open(scenarioID);
                Assert.True(connection.IsActive(scenarioID));
                IResultRecordDataBroker flows = connection.ResultRecordDataBroker("BasicFlowResults");

                // The value at period index 1 is 1000 + 100 * 1 + 0 = 1100.
                Assert.Equal(1100.0, (double)flows.GetValue(conduit, scenarioID, "BasicFlowResults_Flow", 1));
                Assert.Equal(new[] { 1000.0, 1100.0 }, (double[])flows.GetValuesOverTime(conduit, scenarioID, "BasicFlowResults_Flow"));
                // A conduit the engine did not take has no flow.
                Assert.True(double.IsNaN((double)flows.GetValue(other, scenarioID, "BasicFlowResults_Flow", 1)));
                connection.Close(scenarioID);
            }
        }

        [Fact]
        public void ResultsTheOutputDoesNotHoldAreNaN()
        {
            using (DynamicModel model = DynamicModel.Ixsalio())
            {
                DynamicDomainDataSet dataSet = model.Create();
                int conduit = Add(dataSet, DomainElementType.ConduitElementManager, "C-1");
                int other = Add(dataSet, DomainElementType.ConduitElementManager, "C-2");
                int scenarioID = dataSet.ScenarioManager.ActiveScenarioID;
                // The engine's output and map, but no SW2 output (that of the engine's own statistics).
                WriteOutput(SWMMResultDataConnection.ResultFileName(dataSet, scenarioID));
                new SwmmNetworkMapReaderWriter().WriteMapFile(SWMMResultDataConnection.MapIndexFileName(dataSet, scenarioID),
                    new Hashtable(), new Hashtable { { conduit, 0 } }, new Hashtable(), new Hashtable());

                SWMMResultDataConnection connection = new SWMMResultDataConnection(dataSet, null);
                connection.Open(scenarioID);

                // The conduit's peak velocity and peak flow are statistics of the SW2 output.
                Assert.True(double.IsNaN((double)connection.ResultRecordDataBroker("VelocityStatistics").GetValue(conduit, scenarioID, "VelocityStatistics_MaxVelocity", 0)));
                Assert.True(double.IsNaN((double)connection.ResultRecordDataBroker("FlowStatisticsResults").GetValue(conduit, scenarioID, "FlowStatisticsResults_MaxFlow", 0)));
                // A conduit the engine did not take has no roadway overtopping flow.
                Assert.Equal(new[] { double.NaN, double.NaN }, (double[])connection.ResultRecordDataBroker("StandardConduitResults")
                    .GetValuesOverTime(other, scenarioID, "StandardConduitResults_RoadwayOvertoppingFlow"));
                connection.Close(scenarioID);
            }
        }

        [Fact]
        public void AConduitsLateralInflowSumsTheFlowsOfTheLinksTheEngineTook()
        {
            using (DynamicModel model = DynamicModel.Ixsalio())
            {
                DynamicDomainDataSet dataSet = model.Create();
                int conduit = Add(dataSet, DomainElementType.ConduitElementManager, "C-1");
                // A tap on the conduit, fed by two laterals; the engine took only the first.
                int tap = Add(dataSet, DomainElementType.TapNodeElementManager, "T-1");
                // The tap is tied to the conduit through its reference link id.
                DynamicModel.Set(dataSet, DomainElementType.TapNodeElementManager, "HMIDataSetTopology", "HMITopologyReferenceNodeLinkID", tap, conduit);
                int taken = Add(dataSet, DomainElementType.LateralLinkElementManager, "L-1");
                int other = Add(dataSet, DomainElementType.LateralLinkElementManager, "L-2");
                // Both laterals end at the tap.
                foreach (int lateral in new[] { taken, other })
                    DynamicModel.Set(dataSet, DomainElementType.LateralLinkElementManager, "HMIDataSetTopology", "HMITopologyStopNodeID", lateral, tap);
                int scenarioID = dataSet.ScenarioManager.ActiveScenarioID;
                WriteOutput(SWMMResultDataConnection.ResultFileName(dataSet, scenarioID));
                // The conduit and L-1 both map to link 0, while L-2 is left out. So the sum takes
                // L-1's flow alone: 1000 at period 0 and 1100 at period 1.
                new SwmmNetworkMapReaderWriter().WriteMapFile(SWMMResultDataConnection.MapIndexFileName(dataSet, scenarioID),
                    new Hashtable(), new Hashtable { { conduit, 0 }, { taken, 0 } }, new Hashtable(), new Hashtable());

                SWMMResultDataConnection connection = new SWMMResultDataConnection(dataSet, null);
                connection.Open(scenarioID);
                IResultRecordDataBroker laterals = connection.ResultRecordDataBroker("LateralInflowResults");

                Assert.Equal(1100.0, (double)laterals.GetValue(conduit, scenarioID, "LateralInflowResults_TotalLateralInflow", 1));
                Assert.Equal(new[] { 1000.0, 1100.0 }, (double[])laterals.GetValuesOverTime(conduit, scenarioID, "LateralInflowResults_TotalLateralInflow"));
                connection.Close(scenarioID);
            }
        }

        [Fact]
        public void WithoutResultsTheStepIsTheHydrologicIncrementInSeconds()
        {
            using (DynamicModel model = DynamicModel.Ixsalio())
            {
                DynamicDomainDataSet dataSet = model.Create();
                int scenarioID = dataSet.ScenarioManager.ActiveScenarioID;
                int calcOptionsID = ((IScenario)dataSet.ScenarioManager.Element(scenarioID)).CalculationOptionsID("IxsalioProductEngine");
                // Half an hour (the option is kept in hours).
                ((IEditField)dataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").CalculationOptionsField("SwmmCalcOptionsType_SwmmHydrologicIncrement"))
                    .SetValue(calcOptionsID, 0.5);

                // With no output written, the step comes from the option: 0.5 h * 3600 = 1800 s.
                Assert.Equal(1800.0, new SWMMResultDataConnection(dataSet, null).TimeStepSizeInSeconds(scenarioID));
            }
        }
    }
}
