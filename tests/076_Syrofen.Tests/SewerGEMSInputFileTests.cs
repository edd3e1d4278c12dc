using System;
using System.Collections;
using System.IO;
using System.Linq;
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.DWNetworkParserBuilder;
using Syrofen.Calculations.HydrologyHydraulics.Calculations;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.Framework.Manager;
using Syrofen.SewerGEMS.Calculations.Dynamic;
using Syrofen.SewerGEMS.Calculations.Dynamic.InputCreator;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Calculations.Dynamic.Tests
{
    /// <summary>
    /// The SewerGEMS solver input for a small sewer model (two manholes and an outfall joined by two
    /// conduits, made through the storm and sewer product's data source as the program makes one),
    /// written by the SewerGEMS file creator as the SewerGEMS dynamic engine has it written.
    /// </summary>
    public class SewerGEMSInputFileTests
    {
        [Fact]
        public void TheSewerFileCreatorWritesTheInputOfAMadeSewerNetwork()
        {
            string folder = Path.Combine(Path.GetTempPath(), "076-swginput-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            IxsalioDataSource source = new IxsalioDataSource();
            // The engine name of the calculation options is kept for the whole process (a program runs
            // one product); the storm product's tests in this process may have set it, so it is cleared
            // before and after this sewer model.
            ClearCalcOptionEngineName();
            try
            {
                DynamicDomainDataSet dataSet = MakeSewerModel(source, folder);

                string[] lines = WriteSewerInput(dataSet, folder);
                Assert.Equal(new[] { "PIPE", "AUTODX3", "TRACTIVE", "EOM", "NO DESC" }, new ArraySegment<string>(lines, 0, 5));
                // Each manhole's structure line: its kind, invert, ground and diameter.
                Assert.Contains("11 101 0 104 4 0 0", Array.ConvertAll(lines, Words));
                Assert.Contains("11 100 0 103 4 0 0", Array.ConvertAll(lines, Words));
                // Each section row asks for the conduit's results (KOUT 1: the conduits' output option, results by default).
                int rows = Array.FindIndex(lines, l => l.StartsWith("J =    1"));
                Assert.All(new ArraySegment<string>(lines, rows + 1, 5), row =>
                {
                    string[] words = Words(row).Split(' ');
                    Assert.Equal("1", words[words.Length - 2]);
                });
                // The one branch's sections, each conduit's at its two ends: invert and rise.
                int sections = Array.IndexOf(lines, "CROSS SECTIONS  b-1");
                Assert.Equal(new[] { "101 1.5", "101 1.5", "100 1.5", "100 1.5", "99 1.5" },
                    Array.ConvertAll(new ArraySegment<string>(lines, sections + 1, 5).ToArray(), Words));
            }
            finally
            {
                if (source.IsOpen())
                    source.Close();
                Directory.Delete(folder, true);
                ClearCalcOptionEngineName();
            }
        }

        /// <summary>
        /// After the branch relations the input gives each branch its boundary record: the
        /// upstream code 2, the downstream boundary of its last node and its lateral inflow count.
        /// </summary>
        [Fact]
        public void EachBranchGetsItsBoundaryRecordAfterTheBranchRelations()
        {
            string folder = Path.Combine(Path.GetTempPath(), "076-swgboundary-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            IxsalioDataSource source = new IxsalioDataSource();
            ClearCalcOptionEngineName();
            try
            {
                string[] lines = WriteSewerInput(MakeSewerModel(source, folder), folder);
                int relations = Array.FindIndex(lines, l => Words(l) == "NBT NPT1 NPT2 MRV NJUN MRU NJUM ATF EPQJ");
                Assert.Equal("KU(J) KD(J) NQL(J) NGAGE(J) KK1 KK2 KK3 KK4", Words(lines[relations + 2]));
                // The one branch ends at the free outfall (code 1) and has no lateral inflow.
                Assert.Equal("2 1 0 0 0 0 0 0", Words(lines[relations + 3]));
            }
            finally
            {
                if (source.IsOpen())
                    source.Close();
                Directory.Delete(folder, true);
                ClearCalcOptionEngineName();
            }
        }

        /// <summary>
        /// The SewerGEMS dynamic engine's run of the same model: it writes the input, starts the
        /// solver (DW.exe, a stand-in here that cannot compute and ends its result file with the
        /// solver's did-not-converge mark), and reports the run as not valid, dropping the result file.
        /// </summary>
        [Fact]
        public void TheSewerDynamicEngineRunReachesTheSolverAndReportsItCouldNotCompute()
        {
            string folder = Path.Combine(Path.GetTempPath(), "076-swgrun-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            IxsalioDataSource source = new IxsalioDataSource();
            ClearCalcOptionEngineName();
            string appFilesDir = Syrofen.Framework.Application.ProjectProperties.DefaultAppFilesDir;
            TestUnitPermission.Assert();
            try
            {
                DynamicDomainDataSet dataSet = MakeSewerModel(source, folder);
                // The solver is looked for in the application's files folder, where the build puts DW.exe.
                Syrofen.Framework.Application.ProjectProperties.DefaultAppFilesDir = AppDomain.CurrentDomain.BaseDirectory;

                string inputFileName = Path.Combine(folder, "model.dat");
                string resultFileName = Path.Combine(folder, "model.dwo");
                string outputTxtFileName = Path.Combine(folder, "model.txt");
                int exitCode = 0;
                SWGDynamicEngine engine = new SWGDynamicEngine();
                engine.RunAnalysis(null, new IxsalioDomainNetworkElementInput(dataSet), new IxsalioSupportNetworkElementInput(dataSet),
                    new HydrologyHydraulicsRunner(dataSet, null, null), dataSet.ScenarioManager.ActiveScenarioID,
                    inputFileName, resultFileName, outputTxtFileName, false, new NullUserNotificationManager(), new Hashtable(), null,
                    delegate (System.Diagnostics.Process process) { process.WaitForExit(); exitCode = process.ExitCode; }, true, null);

                Assert.Equal("PIPE", File.ReadAllLines(inputFileName)[0]);
                Assert.Equal(1, exitCode);
                Assert.StartsWith("DW.exe is a stand-in", File.ReadAllText(outputTxtFileName));
                Assert.False(engine.IsValid);
                Assert.False(engine.Cancelled);
                Assert.False(File.Exists(resultFileName));
            }
            finally
            {
                TestUnitPermission.RevertAssert();
                Syrofen.Framework.Application.ProjectProperties.DefaultAppFilesDir = appFilesDir;
                if (source.IsOpen())
                    source.Close();
                Directory.Delete(folder, true);
                ClearCalcOptionEngineName();
            }
        }

        /// <summary>
        /// A fixed inflow on the upstream manhole (the inflow list's first kind, stored as 0) reaches
        /// the solver input as the node's lateral inflow.
        /// </summary>
        [Fact]
        public void AFixedInflowOnAManholeIsWrittenAsItsLateralInflow()
        {
            string folder = Path.Combine(Path.GetTempPath(), "076-swginflow-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            IxsalioDataSource source = new IxsalioDataSource();
            ClearCalcOptionEngineName();
            try
            {
                DynamicDomainDataSet dataSet = MakeSewerModel(source, folder);
                string[] without = WriteSewerInput(dataSet, folder);
                AddUpstreamInflow(dataSet, InflowTypeEnum.FixedLoadType, "FixedLoadType_FixedLoad", 2.5);

                string[] lines = WriteSewerInput(dataSet, folder);
                Assert.DoesNotContain("Time Series Data (T.S. J/I/NP/TYPE)", without);
                // One series at the first section of branch 1, of two points: the load over the run's six hours.
                Assert.Equal(new[] { "T.S. 1 1 2 1", "2.5 2.5", "0 6" }, TimeSeriesLines(lines));
            }
            finally
            {
                if (source.IsOpen())
                    source.Close();
                Directory.Delete(folder, true);
                ClearCalcOptionEngineName();
            }
        }

        /// <summary>
        /// A pattern inflow with no pattern chosen is written as a flat series of its base inflow,
        /// the series line straight under the section's header.
        /// </summary>
        [Fact]
        public void APatternInflowWithoutAPatternIsWrittenAsAFlatSeries()
        {
            string folder = Path.Combine(Path.GetTempPath(), "076-swgpattern-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            IxsalioDataSource source = new IxsalioDataSource();
            ClearCalcOptionEngineName();
            try
            {
                DynamicDomainDataSet dataSet = MakeSewerModel(source, folder);
                AddUpstreamInflow(dataSet, InflowTypeEnum.InflowPatternType, "InflowPatternType_BaseInflow", 2.5);

                string[] lines = WriteSewerInput(dataSet, folder);
                Assert.Equal(new[] { "T.S. 1 1 2 1", "2.5 2.5", "0 6" }, TimeSeriesLines(lines));
            }
            finally
            {
                if (source.IsOpen())
                    source.Close();
                Directory.Delete(folder, true);
                ClearCalcOptionEngineName();
            }
        }

        /// <summary>
        /// A manhole with a constant ponded surface area: its structure line gives the solver the
        /// elevation-area curve kind, and the curve (the area over the depths 0 to 100) follows.
        /// </summary>
        [Fact]
        public void AManholeWithAConstantSurfaceAreaGetsItsStorageCurve()
        {
            string folder = Path.Combine(Path.GetTempPath(), "076-swgstorage-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            IxsalioDataSource source = new IxsalioDataSource();
            ClearCalcOptionEngineName();
            try
            {
                DynamicDomainDataSet dataSet = MakeSewerModel(source, folder);
                int up = dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).ElementIDs()[0];
                Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "SurfaceStorageType", up, (int)SurfaceStorageTypeEnum.SurfaceConstantAreaType);
                Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "SurfaceConstantAreaType_SurfaceConstantArea", up, 50.0);

                string[] lines = WriteSewerInput(dataSet, folder);
                int manhole = Array.FindIndex(lines, l => l.EndsWith("(J = 1 /MH = 1)"));
                Assert.Equal("2 101 0 104 4 0 0", Words(lines[manhole + 1]));
                Assert.Equal("0 2 0 0 0", Words(lines[manhole + 3]));
                Assert.Equal(new[] { "0 100", "50 50" }, new ArraySegment<string>(lines, manhole + 4, 4).Select(Words).Where(l => l.Length > 0).ToArray());
            }
            finally
            {
                if (source.IsOpen())
                    source.Close();
                Directory.Delete(folder, true);
                ClearCalcOptionEngineName();
            }
        }

        /// <summary>
        /// A catch basin with a maximum-capacity inlet (the inlet kind stored as 0) between the
        /// conduits: its inlet data give the solver the one maximum flow it captures.
        /// </summary>
        [Fact]
        public void ACatchBasinWithAMaximumCapacityInletGetsItsMaximumFlow()
        {
            string folder = Path.Combine(Path.GetTempPath(), "076-swginlet-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            IxsalioDataSource source = new IxsalioDataSource();
            ClearCalcOptionEngineName();
            try
            {
                DynamicDomainDataSet dataSet = MakeSewerModel(source, folder, DomainElementType.CatchBasinElementManager);
                int basin = dataSet.DomainElementManager((int)DomainElementType.CatchBasinElementManager).ElementIDs()[0];
                Set(dataSet, DomainElementType.CatchBasinElementManager, "Physical", "InletType", basin, (int)InletTypeEnum.MaximumCapacityType);
                Set(dataSet, DomainElementType.CatchBasinElementManager, "Physical", "MaximumCapacityType_MaximumInflow", basin, 3.0);

                string[] lines = WriteSewerInput(dataSet, folder);
                int node = Array.FindIndex(lines, l => l.EndsWith("(J = 1 /MH = 2)"));
                // One inlet point (MHSO), then the inlet's maximum flow.
                Assert.Equal("1 0 0 0 0", Words(lines[node + 3]));
                Assert.Equal(new[] { "Max Flow", "3" }, new[] { Words(lines[node + 4]), Words(lines[node + 5]) });
            }
            finally
            {
                if (source.IsOpen())
                    source.Close();
                Directory.Delete(folder, true);
                ClearCalcOptionEngineName();
            }
        }

        /// <summary>
        /// Two manholes and an outfall joined by two conduits, in a storm and sewer product data set
        /// (with the sewer types and options 137's tables lack, from the test's schema files).
        /// </summary>
        private DynamicDomainDataSet MakeSewerModel(IxsalioDataSource source, string folder,
            DomainElementType middle = DomainElementType.ManholeElementManager)
        {
            source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(folder, "model.sqlite"));
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            source.AddDomainDataSetType(source.ExpectedDomainDataSetTypeName);
            DomainDataSetTypeSchema.AddTypes(source.DomainDataSetType(source.ActiveDataSetTypeID), GetType().Assembly, "SewerGEMSInfiltrationSchema.txt", null);
            DomainDataSetTypeSchema.AddTypes(source.DomainDataSetType(source.ActiveDataSetTypeID), GetType().Assembly, "SewerGEMSNetworkSchema.txt", null);
            IDomainDataSetType type = source.DomainDataSetType(source.ActiveDataSetTypeID);
            foreach (string[] field in new[] { new[] { "HydrographResults", "HydrographResults_Flow" },
                new[] { "StandardInflowNodeResults", "StandardInflowNodeResults_TotalInflowResult" }, new[] { "OutfallResults", "OutfallResults_Flow" } })
                ((IResultFieldType)type.ResultRecordType(field[0]).FieldType(field[1])).IsTimeVariant = true;
            source.EndSchemaEdit();
            DynamicDomainDataSet dataSet = source.DynamicDomainDataSet;

            int up = AddNode(dataSet, DomainElementType.ManholeElementManager, 0, 101.0);
            int down = AddNode(dataSet, middle, 100, 100.0);
            Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "CircularStructureType_Diameter", up, 4.0);
            Set(dataSet, middle, "Physical", "CircularStructureType_Diameter", down, 4.0);
            int outfall = AddNode(dataSet, DomainElementType.OutfallElementManager, 200, 99.0);
            AddConduit(dataSet, up, down, 0, 100, 101.0, 100.0);
            AddConduit(dataSet, down, outfall, 100, 200, 100.0, 99.0);
            return dataSet;
        }

        /// <summary>
        /// The model's solver input, written by the SewerGEMS file creator as the SewerGEMS dynamic
        /// engine has it written (with the hydrology runner it hands the creator), read back by lines.
        /// </summary>
        private static string[] WriteSewerInput(DynamicDomainDataSet dataSet, string folder)
        {
            string inputFileName = Path.Combine(folder, "model.dat");
            IxsalioDomainNetworkElementInput networkInput = new IxsalioDomainNetworkElementInput(dataSet);
            IxsalioSupportNetworkElementInput supportInput = new IxsalioSupportNetworkElementInput(dataSet);
            string engineName = DynamicDomainHelper.GetCalcOptionEngineName(dataSet);
            IScenario scenario = (IScenario)dataSet.ScenarioManager.Element(dataSet.ScenarioManager.ActiveScenarioID);
            ICalculationOptions options = (ICalculationOptions)dataSet.ScenarioManager.CalculationOptionsManager(engineName)
                .Element(scenario.CalculationOptionsID(engineName));
            // The dynamic solver is the product's active sub-engine for this run (its duration is read).
            ((IEditField)options.CalculationOptionsField("HmiActiveSubNumericalEngine")).SetValue(scenario.CalculationOptionsID(engineName),
                dataSet.DomainDataSetType().NumericalEngineType("CivilStormDynamicEngine").Id);

            using (HydrologyHydraulicsRunner runner = new HydrologyHydraulicsRunner(dataSet, null, null))
            using (SWGFileCreator creator = new SWGFileCreator(inputFileName, false, null, new ArrayList(), new Hashtable(), null, null))
            {
                creator.CreateStatusForm(inputFileName);
                IHFLDNetworkParser parser;
                Assert.Equal(ParsingResultTypeEnum.CorrectParsing,
                    creator.GetNetworkParser(networkInput, supportInput, runner, options, out parser));
                Assert.NotNull(creator.CreateInputFile());
                creator.CloseStatus();
            }

            return File.ReadAllLines(inputFileName);
        }

        /// <summary>
        /// Gives the upstream manhole (the model's first) one inflow of the given kind, its value in
        /// the kind's field.
        /// </summary>
        private static void AddUpstreamInflow(DynamicDomainDataSet dataSet, InflowTypeEnum kind, string valueField, double value)
        {
            int up = dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).ElementIDs()[0];
            IEditField inflowField = (IEditField)dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager)
                .DomainElementField("InflowList", "InfiltrationAndInflow");
            ICollectionFieldListManager inflows = (ICollectionFieldListManager)inflowField.GetValue(up);
            inflows.Add();
            ((IEditField)inflows.Field("InflowType")).SetValue(0, (int)kind);
            ((IEditField)inflows.Field(valueField)).SetValue(0, value);
            inflowField.SetValue(up, inflows);
        }

        /// <summary>
        /// The three lines under the input's time series header (the series line, then the series'
        /// values and times), each by its words.
        /// </summary>
        private static string[] TimeSeriesLines(string[] lines)
        {
            int series = Array.IndexOf(lines, "Time Series Data (T.S. J/I/NP/TYPE)");
            Assert.True(series > 0);
            return Array.ConvertAll(new ArraySegment<string>(lines, series + 1, 3).ToArray(), Words);
        }

        private static void ClearCalcOptionEngineName()
        {
            typeof(DynamicDomainHelper).GetField("_CalcOptionEngineLabel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .SetValue(null, string.Empty);
        }

        private static string Words(string line)
        {
            return string.Join(" ", line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
        }

        private static int AddNode(IDomainDataSet dataSet, DomainElementType type, double x, double invert)
        {
            int id = dataSet.DomainElementManager((int)type).Add();
            Set(dataSet, type, "HmiDataSetGeometry", "HMIGeometry", id, new GeometryPoint(x, 0));
            Set(dataSet, type, "HMIActiveTopology", "HMIActiveTopologyIsActive", id, true);
            Set(dataSet, type, "Physical", "Physical_InvertElevation", id, invert);
            Set(dataSet, type, "Physical", "Physical_GroundElevation", id, invert + 3.0);
            Set(dataSet, type, "Physical", "SurfaceStorageType", id, (int)SurfaceStorageTypeEnum.NoStorageType);
            return id;
        }

        private static int AddConduit(IDomainDataSet dataSet, int start, int stop, double startX, double stopX, double upInvert, double downInvert)
        {
            DomainElementType type = DomainElementType.ConduitElementManager;
            int id = dataSet.DomainElementManager((int)type).Add();
            Set(dataSet, type, "HmiDataSetGeometry", "HMIGeometry", id, new[] { new GeometryPoint(startX, 0), new GeometryPoint(stopX, 0) });
            Set(dataSet, type, "HMIActiveTopology", "HMIActiveTopologyIsActive", id, true);
            Set(dataSet, type, "HMIDataSetTopology", "HMITopologyStartNodeID", id, start);
            Set(dataSet, type, "HMIDataSetTopology", "HMITopologyStopNodeID", id, stop);
            Set(dataSet, type, "Physical", "ConduitDiameter", id, 1.5);
            Set(dataSet, type, "Physical", "Physical_UpstreamInvert", id, upInvert);
            Set(dataSet, type, "Physical", "Physical_DownstreamInvert", id, downInvert);
            return id;
        }

        private static void Set(IDomainDataSet dataSet, DomainElementType type, string alternative, string field, int id, object value)
        {
            ((IEditField)dataSet.DomainElementManager((int)type).DomainElementField(field, alternative)).SetValue(id, value);
        }
    }
}
