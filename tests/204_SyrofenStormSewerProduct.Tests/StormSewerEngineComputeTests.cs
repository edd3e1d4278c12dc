using System;
using System.Collections;
using System.IO;
using Syrofen.Calculations.Dynamic.Domain;
using Syrofen.CivilStorm.Calculations;
using Syrofen.CivilStorm.Calculations.SWMM5.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Framework.Manager;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    /// <summary>
    /// The storm-sewer product's compute of a made model (two manholes and an outfall joined by two conduits, on
    /// SQLite) as its compute actions start it: the scenario's active sub-engine of IxsalioProductEngine
    /// (ComputeActiveScenarioAction), which the data set builds from the class its schema names. On a storm-sewer
    /// data set (139's schema) it is the engine each compute action casts to; on the product's model database
    /// (StormSewerProductDatabaseFile's IxsalioDataSource, whose dynamic data set the dynamic and SWMM engines'
    /// input reads) the engine runs as the dynamic and SWMM compute actions run it: the dynamic run reaches the
    /// dynamic-wave solver's stand-in, the SWMM run the SWMM 5 engine's stand-in; neither computes.
    /// </summary>
    public class StormSewerEngineComputeTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "204-compute-" + Guid.NewGuid().ToString("N"));
        private readonly string currentDirectory = Directory.GetCurrentDirectory();
        private GenericDataSource source;

        // 137's DynamicDomainHelper keeps the calculation options' engine name of the first dynamic data set it is
        // asked of for the process (one product a program); another product's model made before in this test
        // process (a GarvivikDataSet's) is set aside while these run, and given back after.
        private static readonly System.Reflection.FieldInfo calcOptionEngineLabel = typeof(DynamicDomainHelper)
            .GetField("_CalcOptionEngineLabel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        private readonly object keptCalcOptionEngineLabel = calcOptionEngineLabel.GetValue(null);

        public StormSewerEngineComputeTests()
        {
            calcOptionEngineLabel.SetValue(null, string.Empty);
        }

        public void Dispose()
        {
            calcOptionEngineLabel.SetValue(null, keptCalcOptionEngineLabel);
            Directory.SetCurrentDirectory(currentDirectory);
            if (source != null && source.IsOpen())
                source.Close();
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        private IDomainDataSet dataSet;

        private void Set(DomainElementType type, string alternative, string field, int id, object value)
        {
            ((IEditField)dataSet.DomainElementManager((int)type).DomainElementField(field, alternative)).SetValue(id, value);
        }

        private int Node(DomainElementType type, string label, double x, double invert)
        {
            int id = dataSet.DomainElementManager((int)type).Add();
            dataSet.DomainElementManager((int)type).Element(id).Label = label;
            Set(type, "HMIActiveTopology", "HMIActiveTopologyIsActive", id, true);
            Set(type, "HmiDataSetGeometry", "HMIGeometry", id, new GeometryPoint(x, 0));
            Set(type, "Physical", "Physical_InvertElevation", id, invert);
            Set(type, "Physical", "Physical_GroundElevation", id, invert + 6.0);
            return id;
        }

        private void Conduit(string label, int start, int stop, double startX, double stopX)
        {
            DomainElementType type = DomainElementType.ConduitElementManager;
            int id = dataSet.DomainElementManager((int)type).Add();
            dataSet.DomainElementManager((int)type).Element(id).Label = label;
            Set(type, "HMIActiveTopology", "HMIActiveTopologyIsActive", id, true);
            Set(type, "HmiDataSetGeometry", "HMIGeometry", id, new[] { new GeometryPoint(startX, 0), new GeometryPoint(stopX, 0) });
            Set(type, "HMIDataSetTopology", "HMITopologyStartNodeID", id, start);
            Set(type, "HMIDataSetTopology", "HMITopologyStopNodeID", id, stop);
            Set(type, "Physical", "ConduitDiameter", id, 1.5);
            Set(type, "Physical", "Physical_SetInvertToUpstream", id, true);
            Set(type, "Physical", "Physical_SetInvertToDownstream", id, true);
        }

        /// <summary>
        /// The made model with the given engine as the active scenario's sub-engine, and that scenario's engine as
        /// the compute action takes it of the product's composite engine.
        /// </summary>
        private INumericalEngine MakeModel(GenericDataSource newSource, string activeEngine, params string[] testSchemas)
        {
            Directory.CreateDirectory(folder);
            source = newSource;
            source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(folder, "model204.sqlite"));
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            source.AddDomainDataSetType(source.ExpectedDomainDataSetTypeName);
            foreach (string schema in testSchemas)
                DomainDataSetTypeSchema.AddTypes(source.DomainDataSetType(source.ActiveDataSetTypeID), GetType().Assembly, schema, null);
            source.EndSchemaEdit();
            dataSet = source is StormSewerDataSource ? ((StormSewerDataSource)source).StormSewerDomainDataSet
                : ((DynamicDataSource)source).DynamicDomainDataSet;
            int j1 = Node(DomainElementType.ManholeElementManager, "MH-1", 0, 110.0);
            int j2 = Node(DomainElementType.ManholeElementManager, "MH-2", 300, 108.0);
            int o1 = Node(DomainElementType.OutfallElementManager, "O-1", 600, 106.0);
            Set(DomainElementType.ManholeElementManager, "Physical", "CircularStructureType_Diameter", j1, 4.0);
            Set(DomainElementType.ManholeElementManager, "Physical", "CircularStructureType_Diameter", j2, 4.0);
            Conduit("CO-1", j1, j2, 0, 300);
            Conduit("CO-2", j2, o1, 300, 600);

            int scenarioID = dataSet.ScenarioManager.ActiveScenarioID;
            dataSet.SetActiveEngineForScenario(scenarioID, activeEngine);
            ICompositeNumericalEngine product = (ICompositeNumericalEngine)dataSet.NumericalEngine("IxsalioProductEngine");
            return product.GetActiveNumericalEngine(scenarioID);
        }

        private ModelingElementCollection ActiveScenario()
        {
            ModelingElementCollection scenarios = new ModelingElementCollection();
            scenarios.Add(dataSet.ScenarioManager.Element(dataSet.ScenarioManager.ActiveScenarioID));
            return scenarios;
        }

        /// <summary>
        /// On a storm-sewer data set the active sub-engine is the program that 139's schema names for it, of the
        /// class the compute action for it casts to: the dynamic one (DWComputeAction), SWMM (SWMMComputeAction) and
        /// the GVF pressure one (GVFPressureComputeAction).
        /// </summary>
        [Theory]
        [InlineData("CivilStormDynamicEngine", typeof(CSDNumericalEngine))]
        [InlineData("SwmmEngine", typeof(SWMMNumericalEngine))]
        [InlineData("GVFPressureEngine", typeof(Syrofen.Calculations.Zendadex.Domain.ZendadexNumericEngine))]
        public void TheStormSewerActiveEngineIsTheClassItsComputeActionRuns(string engineName, Type engineClass)
        {
            INumericalEngine engine = MakeModel(new StormSewerDataSource(), engineName);
            Assert.IsType(engineClass, engine);
            Assert.Same(engine, dataSet.NumericalEngine(engineName));
        }

        [Fact]
        public void TheDynamicComputeOfTheActiveScenarioReachesTheSolverWhichCouldNotCompute()
        {
            string appFilesDir = Syrofen.Framework.Application.ProjectProperties.DefaultAppFilesDir;
            TestUnitPermission.Assert();
            try
            {
                // With the element types, fields and options that 137's product schema lacks and the dynamic
                // engine's checks and input read (077's test tables).
                INumericalEngine engine = MakeModel(new IxsalioDataSource(), "CivilStormDynamicEngine", "SewerGEMSInfiltrationSchema.txt", "SewerGEMSNetworkSchema.txt");
                // The engine the dynamic compute action (DWComputeAction) runs and casts to the storm dynamic engine.
                Assert.Same(engine, dataSet.NumericalEngine("CivilStormDynamicEngine"));
                CSDNumericalEngine dynamic = Assert.IsAssignableFrom<CSDNumericalEngine>(engine);
                // The engine's progress file is made in the working folder; the solver is looked for in the
                // application's files folder, where the build puts DW.exe.
                Directory.SetCurrentDirectory(folder);
                Syrofen.Framework.Application.ProjectProperties.DefaultAppFilesDir = AppDomain.CurrentDomain.BaseDirectory;
                // As the compute action sets it up (batch mode: no window), without the check before the run.
                dynamic.NumericalEnginePath = AppDomain.CurrentDomain.BaseDirectory;
                dynamic.ValidateData = false;
                dynamic.UserNotifications = new UserNotificationManager(null, null) { EventsEnabled = false };
                dynamic.NumericFormatterMap = new Hashtable();
                dynamic.IsBatchMode = true;

                Exception failure = Record.Exception(() => dynamic.Run(ActiveScenario()));

                int scenarioID = dataSet.ScenarioManager.ActiveScenarioID;
                Assert.Null(failure);
                // The solver input was written and the solver started: its stand-in says it could not compute,
                // and the engine keeps no results.
                Assert.Equal("PIPE", File.ReadAllLines(FLDResultDataConnection.InputFileName(dataSet, scenarioID))[0]);
                Assert.StartsWith("DW.exe is a stand-in", File.ReadAllText(FLDResultDataConnection.OutputTextFileName(dataSet, scenarioID)));
                Assert.False(dynamic.ResultDataConnection.HasResults(scenarioID));
            }
            finally
            {
                TestUnitPermission.RevertAssert();
                Syrofen.Framework.Application.ProjectProperties.DefaultAppFilesDir = appFilesDir;
            }
        }

        [Fact]
        public void TheSwmmComputeOfTheActiveScenarioReachesTheEngineWhoseErrorIsReported()
        {
            TestUnitPermission.Assert();
            try
            {
                INumericalEngine engine = MakeModel(new IxsalioDataSource(), "SwmmEngine");
                // The run made compatible with EPA SWMM 5.1 (an EPA input file), as 108's run test makes it.
                int calcOptionsID = ((IScenario)dataSet.ScenarioManager.Element(dataSet.ScenarioManager.ActiveScenarioID)).CalculationOptionsID("IxsalioProductEngine");
                ((IEditField)dataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").CalculationOptionsField("SwmmCalcOptionsType_SolverCompatibility"))
                    .SetValue(calcOptionsID, (int)SwmmCompatibilityEnum.SWMM_5_1);
                // The engine the SWMM compute action (SWMMComputeAction) runs.
                Assert.Same(engine, dataSet.NumericalEngine("SwmmEngine"));
                SWMMNumericalEngine swmm = Assert.IsType<SWMMNumericalEngine>(engine);
                swmm.NumericalEnginePath = AppDomain.CurrentDomain.BaseDirectory;
                swmm.UserNotifications = new UserNotificationManager(null, null) { EventsEnabled = false };
                swmm.NumericFormatterMap = new Hashtable();
                swmm.IsBatchMode = true;

                swmm.Run(ActiveScenario());

                // The input was written for the engine, whose stand-in answered the start with SWMM's 401.
                int scenarioID = dataSet.ScenarioManager.ActiveScenarioID;
                Assert.Matches(@"(?m)^CO-1 MH-1 MH-2 ", File.ReadAllText(SWMMResultDataConnection.InputFileName(dataSet, scenarioID)));
                Assert.Contains("ERROR 401", File.ReadAllText(SWMMResultDataConnection.ReportFileName(dataSet, scenarioID)));
                Assert.False(swmm.ResultDataConnection.HasResults(scenarioID));
            }
            finally
            {
                TestUnitPermission.RevertAssert();
            }
        }
    }
}
