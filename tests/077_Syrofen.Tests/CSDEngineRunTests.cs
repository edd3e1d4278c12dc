using System;
using System.Collections;
using System.IO;
using Syrofen.Calculations.Dynamic.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.Dynamic.OutputReader;
using Syrofen.CivilStorm.Calculations;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Framework.Manager;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.SewerGEMS.Calculations;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.CivilStorm.Calculations.Tests
{
    /// <summary>
    /// The storm and sewer product's dynamic compute of a made model (two manholes at the default surface storage
    /// and an outfall joined by two conduits) through its numerical engine as the data set makes it (SWGNumericalEngine, a
    /// CSDNumericalEngine, which hands the run to the FLD engine and 076's dynamic engine): the solver input is written and the solver (its stand-in,
    /// DW.exe) is started, which cannot compute; the engine reads its result and keeps none.
    /// </summary>
    public class CSDEngineRunTests
    {
        private static void Set(IDomainDataSet dataSet, DomainElementType type, string alternative, string field, int id, object value)
        {
            ((IEditField)dataSet.DomainElementManager((int)type).DomainElementField(field, alternative)).SetValue(id, value);
        }

        private static int Node(IDomainDataSet dataSet, DomainElementType type, string label, double x, double invert)
        {
            IDomainElementManager manager = dataSet.DomainElementManager((int)type);
            int id = manager.Add();
            manager.Element(id).Label = label;
            Set(dataSet, type, "HMIActiveTopology", "HMIActiveTopologyIsActive", id, true);
            Set(dataSet, type, "HmiDataSetGeometry", "HMIGeometry", id, new GeometryPoint(x, 0));
            Set(dataSet, type, "Physical", "Physical_InvertElevation", id, invert);
            Set(dataSet, type, "Physical", "Physical_GroundElevation", id, invert + 6.0);
            return id;
        }

        private static int Conduit(IDomainDataSet dataSet, string label, int start, int stop, double startX, double stopX)
        {
            DomainElementType type = DomainElementType.ConduitElementManager;
            IDomainElementManager manager = dataSet.DomainElementManager((int)type);
            int id = manager.Add();
            manager.Element(id).Label = label;
            Set(dataSet, type, "HMIActiveTopology", "HMIActiveTopologyIsActive", id, true);
            Set(dataSet, type, "HmiDataSetGeometry", "HMIGeometry", id, new[] { new GeometryPoint(startX, 0), new GeometryPoint(stopX, 0) });
            Set(dataSet, type, "HMIDataSetTopology", "HMITopologyStartNodeID", id, start);
            Set(dataSet, type, "HMIDataSetTopology", "HMITopologyStopNodeID", id, stop);
            Set(dataSet, type, "Physical", "ConduitDiameter", id, 1.5);
            Set(dataSet, type, "Physical", "Physical_SetInvertToUpstream", id, true);
            Set(dataSet, type, "Physical", "Physical_SetInvertToDownstream", id, true);
            return id;
        }

        /// <summary>
        /// The storage (LAD) code of each manhole row of a solver input and the count of its storage curve's
        /// points (the MHSW column of the row after the next header).
        /// </summary>
        private static string[] StorageCodes(string[] input)
        {
            var codes = new System.Collections.Generic.List<string>();
            for (int i = 0; i + 3 < input.Length; i++)
                if (input[i].TrimStart().StartsWith("LAD "))
                    codes.Add(Column(input[i + 1], 0) + " " + Column(input[i + 3], 1));
            return codes.ToArray();
        }

        private static string Column(string line, int index)
        {
            return line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[index];
        }

        /// <summary>
        /// The made model on SQLite in the folder: two manholes and an outfall joined by two conduits, with the
        /// dynamic solver as the product's active sub-engine.
        /// </summary>
        private DynamicDomainDataSet MakeModel(IxsalioDataSource source, string folder, out int j1, out int j2, out int o1, out int co1, out int co2, params string[] schemas)
        {
            source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(folder, "model.sqlite"));
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            source.AddDomainDataSetType(source.ExpectedDomainDataSetTypeName);
            IDomainDataSetType type = source.DomainDataSetType(source.ActiveDataSetTypeID);
            DomainDataSetTypeSchema.AddTypes(type, GetType().Assembly, "SewerGEMSInfiltrationSchema.txt", null);
            DomainDataSetTypeSchema.AddTypes(type, GetType().Assembly, "SewerGEMSNetworkSchema.txt", null);
            foreach (string schema in schemas)
                DomainDataSetTypeSchema.AddTypes(type, GetType().Assembly, schema, null);
            source.EndSchemaEdit();
            DynamicDomainDataSet dataSet = source.DynamicDomainDataSet;
            j1 = Node(dataSet, DomainElementType.ManholeElementManager, "MH-1", 0, 110.0);
            j2 = Node(dataSet, DomainElementType.ManholeElementManager, "MH-2", 100, 108.0);
            o1 = Node(dataSet, DomainElementType.OutfallElementManager, "O-1", 200, 106.0);
            Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "CircularStructureType_Diameter", j1, 4.0);
            Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "CircularStructureType_Diameter", j2, 4.0);
            // The manholes keep 137's default surface storage, the default storage equation.
            co1 = Conduit(dataSet, "CO-1", j1, j2, 0, 100);
            co2 = Conduit(dataSet, "CO-2", j2, o1, 100, 200);
            int scenarioID = dataSet.ScenarioManager.ActiveScenarioID;
            // The dynamic solver is the product's active sub-engine for this run.
            string engineName = DynamicDomainHelper.GetCalcOptionEngineName(dataSet);
            int calcOptionsID = ((IScenario)dataSet.ScenarioManager.Element(scenarioID)).CalculationOptionsID(engineName);
            ((IEditField)dataSet.ScenarioManager.CalculationOptionsManager(engineName).CalculationOptionsField("HmiActiveSubNumericalEngine"))
                .SetValue(calcOptionsID, dataSet.DomainDataSetType().NumericalEngineType("CivilStormDynamicEngine").Id);
            return dataSet;
        }

        [Fact]
        public void TheStormDynamicRunReachesTheSolverAndReportsItCouldNotCompute()
        {
            string folder = Path.Combine(Path.GetTempPath(), "077-csdrun-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            IxsalioDataSource source = new IxsalioDataSource();
            string appFilesDir = Syrofen.Framework.Application.ProjectProperties.DefaultAppFilesDir;
            string currentDirectory = Directory.GetCurrentDirectory();
            TestUnitPermission.Assert();
            try
            {
                // The engine's progress file is made in the working folder.
                Directory.SetCurrentDirectory(folder);
                DynamicDomainDataSet dataSet = MakeModel(source, folder, out _, out _, out _, out _, out _);
                int scenarioID = dataSet.ScenarioManager.ActiveScenarioID;
                // The solver is looked for in the application's files folder, where the build puts DW.exe.
                Syrofen.Framework.Application.ProjectProperties.DefaultAppFilesDir = AppDomain.CurrentDomain.BaseDirectory;

                // The storm dynamic engine as the data set makes it from its type (137's schema).
                CSDNumericalEngine engine = (CSDNumericalEngine)dataSet.NumericalEngine("CivilStormDynamicEngine");
                Assert.IsType<SWGNumericalEngine>(engine);
                UserNotificationManager notifications = new UserNotificationManager(null, null) { EventsEnabled = false };
                engine.UserNotifications = notifications;
                engine.NumericFormatterMap = new Hashtable();
                engine.IsBatchMode = true;
                // No check of the data before the run, as in 076's run test.
                engine.ValidateData = false;
                ModelingElementCollection scenarios = new ModelingElementCollection();
                scenarios.Add(dataSet.ScenarioManager.Element(scenarioID));
                Exception failure = Record.Exception(() => engine.Run(scenarios));

                // The solver could not compute: its result file says so (the footer's did-not-converge mark), and the
                // dynamic engine drops that file and ends with no results. Under unit tests it shows no message box
                // (that tells the user outside them) and adds no notification, so the run ends without an exception.
                Assert.Null(failure);
                string[] input = File.ReadAllLines(FLDResultDataConnection.InputFileName(dataSet, scenarioID));
                Assert.Equal("PIPE", input[0]);
                // The calculation settings are written in seconds: the run's end, the calculation step (10 s) and the
                // plotting step (137's output increment, 0.05 h).
                string[] times = input[Array.FindIndex(input, line => line.Trim().StartsWith("TEH")) + 1]
                    .Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                Assert.Equal(10.0, double.Parse(times[1], System.Globalization.CultureInfo.InvariantCulture));
                Assert.Equal(180.0, double.Parse(times[2], System.Globalization.CultureInfo.InvariantCulture), 6);
                // The manholes' default storage equation is written as the solver's infinite storage (storage code 1)
                // with no storage curve (a count of 0 in the MHSW column).
                Assert.Equal(new[] { "1 0", "1 0" }, StorageCodes(input));
                Assert.StartsWith("DW.exe is a stand-in", File.ReadAllText(FLDResultDataConnection.OutputTextFileName(dataSet, scenarioID)));
                Assert.False(File.Exists(FLDResultDataConnection.ResultFileName(dataSet, scenarioID)));
                Assert.False(engine.ResultDataConnection.HasResults(scenarioID));
            }
            finally
            {
                TestUnitPermission.RevertAssert();
                Directory.SetCurrentDirectory(currentDirectory);
                Syrofen.Framework.Application.ProjectProperties.DefaultAppFilesDir = appFilesDir;
                if (source.IsOpen())
                    source.Close();
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// The same model with a catchment draining to MH-1 (10 acres, SCS unit hydrograph, curve number 80, Tc 0.5 h)
        /// under the scenario's two-hour rainfall: the storm dynamic run computes the catchment's runoff (the H&amp;H run)
        /// before it writes the solver input, and the input holds that runoff as the one time series at MH-1's section
        /// (branch 1, section 1).
        /// </summary>
        [Fact]
        public void TheSolverInputOfAModelWithACatchmentHoldsItsRunoffAtItsManhole()
        {
            string folder = Path.Combine(Path.GetTempPath(), "077-csdcatchment-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            IxsalioDataSource source = new IxsalioDataSource();
            string appFilesDir = Syrofen.Framework.Application.ProjectProperties.DefaultAppFilesDir;
            string currentDirectory = Directory.GetCurrentDirectory();
            TestUnitPermission.Assert();
            try
            {
                Directory.SetCurrentDirectory(folder);
                DynamicDomainDataSet dataSet = MakeModel(source, folder, out int j1, out _, out _, out _, out _);
                DomainElementType type = DomainElementType.CatchmentElementManager;
                IDomainElementManager manager = dataSet.DomainElementManager((int)type);
                int catchment = manager.Add();
                manager.Element(catchment).Label = "CM-1";
                Set(dataSet, type, "HMIActiveTopology", "HMIActiveTopologyIsActive", catchment, true);
                Set(dataSet, type, "Hydrologic", "Hydrologic_Area", catchment, 10.0);
                Set(dataSet, type, "Hydrologic", "Hydrologic_OutflowNode", catchment, j1);
                Set(dataSet, type, "Hydrologic", "RunoffMethodType", catchment, (int)RunoffMethodTypeEnum.UnitHydrographTypeType);
                Set(dataSet, type, "Hydrologic", "UnitHydrographMethodType", catchment, (int)UnitHydrographMethodTypeEnum.ScsUnitHydrographType);
                Set(dataSet, type, "Hydrologic", "LossMethodType", catchment, (int)LossMethodTypeEnum.ScsCnType);
                Set(dataSet, type, "Hydrologic", "ScsCnType_CN", catchment, 80.0);
                Set(dataSet, type, "Hydrologic", "Hydrologic_TimeOfConcentration", catchment, 0.5);
                // The scenario's storm, which the H&H run loads for its catchments: a two-hour rainfall of one inch.
                ISupportElementManager groups = dataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
                int group = groups.Add();
                ((IEditField)groups.SupportElementField("StormEventGroupType")).SetValue(group, (int)Syrofen.Domain.StormSewer.StormEventGroupTypeEnum.Rainfall);
                IEditField stormsField = (IEditField)groups.SupportElementField("StormEventsCollection");
                ICollectionFieldListManager storms = (ICollectionFieldListManager)stormsField.GetValue(group);
                storms.Add();
                string storm = Guid.NewGuid().ToString();
                ((IEditField)storms.Field("StormEventsCollection_StormIdentifier")).SetValue(0, storm);
                ((IEditField)storms.Field("StormEventsCollection_Label")).SetValue(0, "Storm");
                ((IEditField)storms.Field("StormEventDepthType")).SetValue(0, 1);
                ((IEditField)storms.Field("StormEvent_StartTime")).SetValue(0, 0.0);
                ((IEditField)storms.Field("StormEvent_Increment")).SetValue(0, 60.0);
                ((IEditField)storms.Field("StormEvent_EndTime")).SetValue(0, 2.0);
                ICollectionFieldListManager depths = (ICollectionFieldListManager)storms.Field("StormEventDepths").GetValue(0);
                double[] cumulative = { 0.0, 0.6, 1.0 };
                for (int i = 0; i < cumulative.Length; i++)
                {
                    depths.Add();
                    ((IEditField)depths.Field("StormEventDepths_StormEventDepth")).SetValue(i, cumulative[i]);
                }
                ((IEditField)storms.Field("StormEventDepths")).SetValue(0, depths);
                stormsField.SetValue(group, storms);
                int rainfallRunoff = ((IScenario)dataSet.ScenarioManager.Element(dataSet.ScenarioManager.ActiveScenarioID)).AlternativeID((int)AlternativeType.RainfallRunoffAlternative);
                ((IEditField)dataSet.FieldManager.SystemRecordField("SystemStormEventID", (int)AlternativeType.RainfallRunoffAlternative)).SetValue(rainfallRunoff, storm);
                int scenarioID = dataSet.ScenarioManager.ActiveScenarioID;
                Syrofen.Framework.Application.ProjectProperties.DefaultAppFilesDir = AppDomain.CurrentDomain.BaseDirectory;

                CSDNumericalEngine engine = (CSDNumericalEngine)dataSet.NumericalEngine("CivilStormDynamicEngine");
                UserNotificationManager notifications = new UserNotificationManager(null, null) { EventsEnabled = false };
                engine.UserNotifications = notifications;
                engine.NumericFormatterMap = new Hashtable();
                engine.IsBatchMode = true;
                engine.ValidateData = false;
                ModelingElementCollection scenarios = new ModelingElementCollection();
                scenarios.Add(dataSet.ScenarioManager.Element(scenarioID));
                Exception failure = Record.Exception(() => engine.Run(scenarios));
                string messages = "";
                foreach (IUserNotification n in notifications.Elements()) messages += n.MessageKey + "/" + n.ElementId + " ";
                if (failure is EngineFatalErrorException fatal) foreach (IUserNotification n in fatal.UserNotifications) messages += n.MessageKey + "/" + n.ElementId + " ";
                Assert.True(failure == null, messages + failure);

                string[] input = File.ReadAllLines(FLDResultDataConnection.InputFileName(dataSet, scenarioID));
                int series = Array.FindIndex(input, line => line.Trim() == "Time Series Data (T.S. J/I/NP/TYPE)");
                Assert.True(series > 0, string.Join(Environment.NewLine, input));
                Assert.StartsWith("T.S. 1 1 ", Words(input[series + 1]));
            }
            finally
            {
                TestUnitPermission.RevertAssert();
                Directory.SetCurrentDirectory(currentDirectory);
                Syrofen.Framework.Application.ProjectProperties.DefaultAppFilesDir = appFilesDir;
                if (source.IsOpen())
                    source.Close();
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// The check before the storm dynamic run (the engine's Validate, as 204's DWValidateAction asks for it) of the made model whose
        /// first conduit is given a length of zero: the conduit is reported as too short, an error that stops the run.
        /// </summary>
        [Fact]
        public void AConduitOfZeroLengthIsReportedAsTooShortByTheChecksBeforeTheRun()
        {
            string folder = Path.Combine(Path.GetTempPath(), "077-csdzerolength-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            IxsalioDataSource source = new IxsalioDataSource();
            TestUnitPermission.Assert();
            try
            {
                DynamicDomainDataSet dataSet = MakeModel(source, folder, out _, out _, out _, out int co1, out _);
                Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "Physical_IsUserDefinedLength", co1, true);
                Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "Physical_UserDefinedLength", co1, 0.0);
                int scenarioID = dataSet.ScenarioManager.ActiveScenarioID;

                CSDNumericalEngine engine = (CSDNumericalEngine)dataSet.NumericalEngine("CivilStormDynamicEngine");
                UserNotificationManager notifications = new UserNotificationManager(null, null) { EventsEnabled = false };
                engine.UserNotifications = notifications;
                engine.NumericFormatterMap = new Hashtable();
                engine.IsBatchMode = true;
                ModelingElementCollection scenarios = new ModelingElementCollection();
                scenarios.Add(dataSet.ScenarioManager.Element(scenarioID));
                Exception failure = Record.Exception(() => engine.Validate(scenarios));

                string messages = "";
                foreach (IUserNotification n in notifications.Elements()) messages += n.MessageKey + "/" + n.ElementId + "/" + n.Level + " ";
                Assert.True(failure is EngineFatalErrorException, messages + failure);
                IUserNotification tooShort = null;
                foreach (IUserNotification n in notifications.Elements())
                    if (n.ElementId == co1 && n.MessageKey == MessageKeys.LinkLengthTooShort.ToString()) tooShort = n;
                Assert.True(tooShort != null, messages);
                Assert.Equal(NotificationLevel.Error, tooShort.Level);
                Assert.Equal(new object[] { 0.0, 0.01 }, tooShort.Parameters);
                Assert.StartsWith("The link's length (", notifications.GetMessageFor(tooShort));
            }
            finally
            {
                TestUnitPermission.RevertAssert();
                if (source.IsOpen())
                    source.Close();
                Directory.Delete(folder, true);
            }
        }

        private static string Words(string line)
        {
            return string.Join(" ", line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>
        /// The solver's result file of the made model, written in the layout that 076's reader reads (version 106:
        /// one branch of five sections, MH-1 at the first, MH-2 at the third, O-1 at the last; the two manholes'
        /// node results; two time steps; a section's flow is 100 * step + 10 + section) with the element maps the
        /// engine appends after a run, opened through the storm engine's result connection.
        /// </summary>
        private static IResultDataConnection OpenResults(DynamicDomainDataSet dataSet, int scenarioID, int j1, int j2, int o1, int co1, int co2)
        {
            string resultFileName = FLDResultDataConnection.ResultFileName(dataSet, scenarioID);
            using (BinaryWriter w = new BinaryWriter(File.Create(resultFileName)))
            {
                // Header: magic number, version, branches, sections, nodes, gutters, pumps; the branch's section
                // count, positions and bottom elevations.
                w.Write(4321); w.Write(106); w.Write(1); w.Write(5); w.Write(2); w.Write(0); w.Write(0);
                w.Write(5);
                for (int section = 0; section < 5; section++) w.Write(50f * section);
                for (int section = 0; section < 5; section++) w.Write(110f - section);
                long dynamicOffset = w.BaseStream.Position;
                for (int step = 0; step < 2; step++)
                {
                    // The sections' seven fields (elevation, flow, velocity, status, ...) field by field, then
                    // the nodes' five; the statuses and the time in seconds.
                    for (int field = 0; field < 7; field++)
                        for (int section = 0; section < 5; section++)
                            w.Write(100f * step + 10f * field + section);
                    for (int field = 0; field < 5; field++)
                        for (int node = 0; node < 2; node++)
                            w.Write(1000f + 100f * step + 10f * field + node);
                    w.Write(0); w.Write(0); w.Write(60 * step);
                }
                // Footer: time steps, the dynamic, statistics and summary offsets (8 bytes from version 105),
                // the error code and the magic number.
                w.Write(2); w.Write(dynamicOffset); w.Write(0L); w.Write(0L); w.Write(0); w.Write(4321);
            }
            ElementIDIndexMap map = new ElementIDIndexMap();
            int[] nodes = { j1, j2, o1 };
            for (int i = 0; i < nodes.Length; i++)
            {
                map.NodeIdSectionIndexMap.Add(nodes[i], 2 * i);
                map.NodeIdBranchNumberMap.Add(nodes[i], 1);
            }
            map.NodeIdNodeIndexMap.Add(j1, 0);
            map.NodeIdNodeIndexMap.Add(j2, 1);
            int[] links = { co1, co2 };
            for (int i = 0; i < links.Length; i++)
            {
                map.LinkIdFirstSectionIndexMap.Add(links[i], 2 * i);
                map.LinkIdLastSectionIndexMap.Add(links[i], 2 * i + 2);
                map.LinkIdBranchNumberMap.Add(links[i], 1);
                map.LinkIdSameDirectionAsUIMap.Add(links[i], true);
            }
            // Appended as the engine appends them to a valid result (no catch basin inlet results here).
            map.AppendMapsToOutputFile(resultFileName, new Syrofen.Calculations.Dynamic.DWExtendedStateNetworkParser());

            CSDNumericalEngine engine = (CSDNumericalEngine)dataSet.NumericalEngine("CivilStormDynamicEngine");
            IResultDataConnection connection = ((CSDResultDataConnection)engine.ResultDataConnection).ActiveResultDataConnection(scenarioID);
            connection.Open(scenarioID);
            return connection;
        }

        /// <summary>
        /// The ids under which the storm engine's result files are looked for and closed (a project's save and close
        /// close them through these): the scenarios and the conduits flagged as culverts, not the other conduits; the
        /// kinds the storm data set lacks (flood plains, network volumes, piping systems) give none.
        /// </summary>
        [Fact]
        public void TheResultConnectionIDsAreTheScenariosAndTheCulverts()
        {
            string folder = Path.Combine(Path.GetTempPath(), "077-csdids-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            IxsalioDataSource source = new IxsalioDataSource();
            try
            {
                DynamicDomainDataSet dataSet = MakeModel(source, folder, out _, out _, out _, out int co1, out int co2);
                Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "isCulvert", co2, true);

                CSDNumericalEngine engine = (CSDNumericalEngine)dataSet.NumericalEngine("CivilStormDynamicEngine");
                HmIDCollection ids = engine.ResultDataConnection.ResultConnectionIDs();

                HmIDCollection scenarios = dataSet.ScenarioManager.ElementIDs();
                var expected = new System.Collections.Generic.List<int>();
                for (int i = 0; i < scenarios.Count; i++) expected.Add(scenarios[i]);
                expected.Add(co2);
                var actual = new System.Collections.Generic.List<int>();
                for (int i = 0; i < ids.Count; i++) actual.Add(ids[i]);
                expected.Sort();
                actual.Sort();
                Assert.Equal(expected, actual);
                Assert.DoesNotContain(co1, actual);
            }
            finally
            {
                if (source.IsOpen())
                    source.Close();
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// The solver's result file of the made model (OpenResults) read back through the storm engine's result
        /// connection: a conduit's flow as the basic flow results give it (the flow at its downstream end).
        /// </summary>
        [Fact]
        public void TheBasicFlowResultsReadAConduitsFlowFromTheSolversResultFile()
        {
            string folder = Path.Combine(Path.GetTempPath(), "077-csdresults-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            IxsalioDataSource source = new IxsalioDataSource();
            try
            {
                DynamicDomainDataSet dataSet = MakeModel(source, folder, out int j1, out int j2, out int o1, out int co1, out int co2);
                int scenarioID = dataSet.ScenarioManager.ActiveScenarioID;
                IResultDataConnection connection = OpenResults(dataSet, scenarioID, j1, j2, o1, co1, co2);
                IResultRecordDataBroker basicFlow = connection.ResultRecordDataBroker("BasicFlowResults");
                // CO-1 ends at the third section, CO-2 at the fifth: their flows at the second time step.
                Assert.Equal(112.0, (double)basicFlow.GetValue(co1, scenarioID, "BasicFlowResults_Flow", 1));
                Assert.Equal(new[] { 14.0, 114.0 }, (double[])basicFlow.GetValuesOverTime(co2, scenarioID, "BasicFlowResults_Flow"));
                connection.Close(scenarioID);
            }
            finally
            {
                if (source.IsOpen())
                    source.Close();
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// The locally injected flow of a node from the same result file: each link is read at the end that touches
        /// the node (MH-1's outgoing CO-1 at its first section, MH-2's incoming CO-1 and outgoing CO-2 at the third).
        /// </summary>
        [Fact]
        public void TheLocallyInjectedFlowReadsEachLinkAtTheNode()
        {
            string folder = Path.Combine(Path.GetTempPath(), "077-csdinjected-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            IxsalioDataSource source = new IxsalioDataSource();
            try
            {
                DynamicDomainDataSet dataSet = MakeModel(source, folder, out int j1, out int j2, out int o1, out int co1, out int co2);
                int scenarioID = dataSet.ScenarioManager.ActiveScenarioID;
                IResultDataConnection connection = OpenResults(dataSet, scenarioID, j1, j2, o1, co1, co2);
                IResultRecordDataBroker inflow = connection.ResultRecordDataBroker("NodeInflowResults");
                Assert.Equal(110.0, (double)inflow.GetValue(j1, scenarioID, "NodeInflowResults_LocallyInjectedFlow", 1));
                Assert.Equal(0.0, (double)inflow.GetValue(j2, scenarioID, "NodeInflowResults_LocallyInjectedFlow", 1));
                connection.Close(scenarioID);
            }
            finally
            {
                if (source.IsOpen())
                    source.Close();
                Directory.Delete(folder, true);
            }
        }
    }
}
