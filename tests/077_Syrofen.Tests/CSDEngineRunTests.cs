using System;
using System.Collections;
using System.IO;
using Syrofen.Calculations.Dynamic.Domain;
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
    /// The storm and sewer product's dynamic compute of a made model (two manholes and an outfall joined by two
    /// conduits) through its numerical engine as the data set makes it (SWGNumericalEngine, a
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
            ((IEditLabeled)manager.Element(id)).Label = label;
            Set(dataSet, type, "HMIActiveTopology", "HMIActiveTopologyIsActive", id, true);
            Set(dataSet, type, "HmiDataSetGeometry", "HMIGeometry", id, new GeometryPoint(x, 0));
            Set(dataSet, type, "Physical", "Physical_InvertElevation", id, invert);
            Set(dataSet, type, "Physical", "Physical_GroundElevation", id, invert + 6.0);
            return id;
        }

        private static void Conduit(IDomainDataSet dataSet, string label, int start, int stop, double startX, double stopX)
        {
            DomainElementType type = DomainElementType.ConduitElementManager;
            IDomainElementManager manager = dataSet.DomainElementManager((int)type);
            int id = manager.Add();
            ((IEditLabeled)manager.Element(id)).Label = label;
            Set(dataSet, type, "HMIActiveTopology", "HMIActiveTopologyIsActive", id, true);
            Set(dataSet, type, "HmiDataSetGeometry", "HMIGeometry", id, new[] { new GeometryPoint(startX, 0), new GeometryPoint(stopX, 0) });
            Set(dataSet, type, "HMIDataSetTopology", "HMITopologyStartNodeID", id, start);
            Set(dataSet, type, "HMIDataSetTopology", "HMITopologyStopNodeID", id, stop);
            Set(dataSet, type, "Physical", "ConduitDiameter", id, 1.5);
            Set(dataSet, type, "Physical", "Physical_SetInvertToUpstream", id, true);
            Set(dataSet, type, "Physical", "Physical_SetInvertToDownstream", id, true);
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
                source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
                source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(folder, "model.sqlite"));
                source.Create();
                source.Open();
                source.BeginSchemaEdit();
                source.AddDomainDataSetType(source.ExpectedDomainDataSetTypeName);
                IDomainDataSetType type = source.DomainDataSetType(source.ActiveDataSetTypeID);
                DomainDataSetTypeSchema.AddTypes(type, GetType().Assembly, "SewerGEMSInfiltrationSchema.txt", null);
                DomainDataSetTypeSchema.AddTypes(type, GetType().Assembly, "SewerGEMSNetworkSchema.txt", null);
                source.EndSchemaEdit();
                DynamicDomainDataSet dataSet = source.DynamicDomainDataSet;
                int j1 = Node(dataSet, DomainElementType.ManholeElementManager, "MH-1", 0, 110.0);
                int j2 = Node(dataSet, DomainElementType.ManholeElementManager, "MH-2", 100, 108.0);
                int o1 = Node(dataSet, DomainElementType.OutfallElementManager, "O-1", 200, 106.0);
                Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "CircularStructureType_Diameter", j1, 4.0);
                Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "CircularStructureType_Diameter", j2, 4.0);
                // No ponding above the rims (076's input writes a curve for a constant or depth-area storage
                // and no curve for no or infinite storage; 137's default, the storage equation, is none of those).
                Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "SurfaceStorageType", j1, (int)SurfaceStorageTypeEnum.NoStorageType);
                Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "SurfaceStorageType", j2, (int)SurfaceStorageTypeEnum.NoStorageType);
                Conduit(dataSet, "CO-1", j1, j2, 0, 100);
                Conduit(dataSet, "CO-2", j2, o1, 100, 200);
                int scenarioID = dataSet.ScenarioManager.ActiveScenarioID;
                // The dynamic solver is the product's active sub-engine for this run.
                string engineName = DynamicDomainHelper.GetCalcOptionEngineName(dataSet);
                int calcOptionsID = ((IScenario)dataSet.ScenarioManager.Element(scenarioID)).CalculationOptionsID(engineName);
                ((IEditField)dataSet.ScenarioManager.CalculationOptionsManager(engineName).CalculationOptionsField("HmiActiveSubNumericalEngine"))
                    .SetValue(calcOptionsID, dataSet.DomainDataSetType().NumericalEngineType("CivilStormDynamicEngine").Id);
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
    }
}
