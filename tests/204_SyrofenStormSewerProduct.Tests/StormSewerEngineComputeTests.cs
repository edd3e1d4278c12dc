using System;
using System.Collections;
using System.IO;
using Syrofen.Calculations.Dynamic.Domain;
using Syrofen.CivilStorm.Calculations;
using Syrofen.CivilStorm.Calculations.SWMM5.Domain;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    /// <summary>
    /// The storm-sewer product's compute of a made model (two manholes and an outfall joined by two conduits, on
    /// SQLite through the storm-sewer data source) as its compute actions start it: the scenario's active
    /// sub-engine of IxsalioProductEngine (ComputeActiveScenarioAction), which the data set builds from the class
    /// that 139's schema names, run as the dynamic and SWMM compute actions run it. The dynamic run reaches the
    /// dynamic-wave solver's stand-in, the SWMM run the SWMM 5 engine's stand-in; neither computes.
    /// </summary>
    public class StormSewerEngineComputeTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "204-compute-" + Guid.NewGuid().ToString("N"));
        private readonly string currentDirectory = Directory.GetCurrentDirectory();
        private StormSewerDataSource source;

        public void Dispose()
        {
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
            ((IEditLabeled)dataSet.DomainElementManager((int)type).Element(id)).Label = label;
            Set(type, "HMIActiveTopology", "HMIActiveTopologyIsActive", id, true);
            Set(type, "HmiDataSetGeometry", "HMIGeometry", id, new GeometryPoint(x, 0));
            Set(type, "Physical", "Physical_InvertElevation", id, invert);
            Set(type, "Physical", "Physical_GroundElevation", id, invert + 6.0);
            Set(type, "Physical", "Physical_RimElevation", id, invert + 6.0);
            return id;
        }

        private void Conduit(string label, int start, int stop, double startX, double stopX)
        {
            DomainElementType type = DomainElementType.ConduitElementManager;
            int id = dataSet.DomainElementManager((int)type).Add();
            ((IEditLabeled)dataSet.DomainElementManager((int)type).Element(id)).Label = label;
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
        private INumericalEngine MakeModel(string activeEngine)
        {
            Directory.CreateDirectory(folder);
            source = new StormSewerDataSource();
            source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(folder, "model204.sqlite"));
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            source.EndSchemaEdit();
            dataSet = source.StormSewerDomainDataSet;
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

        [Fact]
        public void TheDynamicComputeOfTheActiveScenarioReachesTheSolverWhichCouldNotCompute()
        {
            string appFilesDir = Syrofen.Framework.Application.ProjectProperties.DefaultAppFilesDir;
            TestUnitPermission.Assert();
            try
            {
                INumericalEngine engine = MakeModel("CivilStormDynamicEngine");
                // The engine the dynamic compute action (DWComputeAction) runs and casts to the storm dynamic engine.
                Assert.Same(engine, dataSet.NumericalEngine("CivilStormDynamicEngine"));
                CSDNumericalEngine dynamic = Assert.IsType<CSDNumericalEngine>(engine);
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
                INumericalEngine engine = MakeModel("SwmmEngine");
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
