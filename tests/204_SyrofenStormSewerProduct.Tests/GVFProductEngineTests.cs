using System;
using System.IO;
using System.Linq;
using Syrofen.Calculations.Melrevik.Domain;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.LicensingFacade;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Library;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // The GVF engine on the product's own store: a new model's store as the product's database file makes it (the
    // storm-sewer prototype beside the program, made by 137's IxsalioDataSource, copied to the model's path), whose
    // product engine (IxsalioProductEngine) lists the GVF engine among its sub-engines; made the scenario's active
    // sub-engine, it is the engine the gravity compute action (GVFComputeAction) takes, and the product engine's
    // compute reaches it.
    [Collection("Application descriptions")]
    public class GVFProductEngineTests
    {
        [Fact]
        public void OnTheProductsStoreTheGVFEngineIsASubEngineOfTheProductEngineAndItsComputeIsReached()
        {
            ProductizationLibrary.NewStormCADApplicationDescription(new Version(10, 0), LicensePlatformType.Standalone, "");
            string folder = Path.Combine(Path.GetTempPath(), "p204gvf_" + Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            StormSewerProductDatabaseFile file = new StormSewerProductDatabaseFile(
                new ProjectFileProperties(ProjectMode.Database, null, new TempFileMover(), ".sqlite"),
                Path.GetDirectoryName(typeof(StormSewerProductDatabaseFile).Assembly.Location), "StormCAD",
                () => new NumericPresentationManager());
            try
            {
                file.Create(ProjectProperties.DefaultNominalProjectPath(Path.Combine(folder, "model.sqlite")));
                IDomainDataSet dataSet = file.DomainDataSet;
                int scenarioID = dataSet.ScenarioManager.ActiveScenarioID;

                // The product engine's sub-engines: the choices of its active sub-engine option.
                IFieldType activeSubEngine = dataSet.DomainDataSetType().NumericalEngineType("IxsalioProductEngine")
                    .CalculationOptionsFieldType("HmiActiveSubNumericalEngine");
                IEnumeratedTypeMember gvf = activeSubEngine.GetEnumeratedTypeMembers().Single(m => m.Name == "GVFEngine");
                Assert.Equal(dataSet.DomainDataSetType().NumericalEngineType("GVFEngine").Id, gvf.EnumerationValue);

                dataSet.SetActiveEngineForScenario(scenarioID, "GVFEngine");
                INumericalEngine active = ((ICompositeNumericalEngine)dataSet.NumericalEngine("IxsalioProductEngine")).GetActiveNumericalEngine(scenarioID);
                // The engine GVFComputeAction takes by name and casts to the GVF engine.
                Assert.Same(dataSet.NumericalEngine("GVFEngine"), active);
                Assert.IsAssignableFrom<MelrevikNumericEngine>(active);

                // The product engine's compute of the scenario runs the GVF engine, whose licence check (in force, no
                // licence set) refuses it.
                ModelingElementCollection scenarios = new ModelingElementCollection();
                scenarios.Add(dataSet.ScenarioManager.Element(scenarioID));
                Assert.Throws<EngineFatalErrorException>(() => dataSet.NumericalEngine("IxsalioProductEngine").Run(scenarios));
            }
            finally
            {
                // Released through its data source, as the database file test does (the file's own Close stops in 077's
                // dynamic engine's result connection).
                ((IDataSourceConnection)file.DomainDataSet.DomainDataSetManager.DataSource).Close();
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// 101's GVF test network (a manhole taking a known 5 cfs, draining through an 18 inch, 200 ft conduit at 1% to an
        /// outfall) drawn on a new model's store (the prototype, 137's schema), computed by the GVF sub-engine behind the
        /// licence check under the product's test-unit permission: the run writes the scenario's GVF result file and the
        /// conduit's flow reads back through the GVF conduit broker (the run ended in ScenarioComputeFailed while 137's
        /// schema lacked the GVF options and the fields the run's readers read).
        /// </summary>
        [Fact]
        public void AGVFComputeOnTheProductsStoreWritesItsResultsAndTheConduitFlowReadsBack()
        {
            ProductizationLibrary.NewStormCADApplicationDescription(new Version(10, 0), LicensePlatformType.Standalone, "");
            string folder = Path.Combine(Path.GetTempPath(), "p204gvfrun_" + Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            StormSewerProductDatabaseFile file = new StormSewerProductDatabaseFile(
                new ProjectFileProperties(ProjectMode.Database, null, new TempFileMover(), ".sqlite"),
                Path.GetDirectoryName(typeof(StormSewerProductDatabaseFile).Assembly.Location), "StormCAD",
                () => new NumericPresentationManager());
            try
            {
                file.Create(ProjectProperties.DefaultNominalProjectPath(Path.Combine(folder, "model.sqlite")));
                IDomainDataSet dataSet = file.DomainDataSet;
                int scenarioID = dataSet.ScenarioManager.ActiveScenarioID;
                GeometryPoint upstream = new GeometryPoint(0.0, 0.0);
                GeometryPoint downstream = new GeometryPoint(200.0, 0.0);
                int manhole = AddElement(dataSet, DomainElementType.ManholeElementManager, "MH-1", upstream);
                Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "Physical_InvertElevation", manhole, 100.0);
                Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "Physical_RimElevation", manhole, 106.0);
                Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "Physical_GroundElevation", manhole, 106.0);
                Set(dataSet, DomainElementType.ManholeElementManager, "SystemFlows", "SystemFlows_KnownFlow", manhole, 5.0);
                int outfall = AddElement(dataSet, DomainElementType.OutfallElementManager, "O-1", downstream);
                Set(dataSet, DomainElementType.OutfallElementManager, "Physical", "Physical_InvertElevation", outfall, 98.0);
                int conduit = AddElement(dataSet, DomainElementType.ConduitElementManager, "CO-1", new GeometryPoint[] { upstream, downstream });
                Set(dataSet, DomainElementType.ConduitElementManager, "HMIDataSetTopology", "HMITopologyStartNodeID", conduit, manhole);
                Set(dataSet, DomainElementType.ConduitElementManager, "HMIDataSetTopology", "HMITopologyStopNodeID", conduit, outfall);
                Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "Physical_UpstreamInvert", conduit, 100.0);
                Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "Physical_DownstreamInvert", conduit, 98.0);
                Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "Physical_IsUserDefinedLength", conduit, true);
                Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "Physical_UserDefinedLength", conduit, 200.0);
                Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "ConduitDiameter", conduit, 1.5);
                Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "Physical_ManningsN", conduit, 0.013);
                dataSet.SetActiveEngineForScenario(scenarioID, "GVFEngine");

                ModelingElementCollection scenarios = new ModelingElementCollection();
                scenarios.Add(dataSet.ScenarioManager.Element(scenarioID));
                INumericalEngine engine = dataSet.NumericalEngine("GVFEngine");
                TestUnitPermission.Assert();
                try
                {
                    engine.Run(scenarios);
                }
                finally
                {
                    TestUnitPermission.RevertAssert();
                }

                Assert.True(File.Exists(GravityResultDataConnectionBase.ResultFileName(dataSet, scenarioID)));
                IResultDataConnection results = engine.ResultDataConnection;
                results.Open(scenarioID);
                try
                {
                    IResultRecordDataBroker broker = results.ResultRecordDataBroker("GVFConduitResults");
                    Assert.Equal(5.0, (double)broker.GetValue(conduit, scenarioID, StandardResultFieldName.GVFConduitResults_Flow, 0), 3);
                }
                finally
                {
                    results.Close(scenarioID);
                }
            }
            finally
            {
                ((IDataSourceConnection)file.DomainDataSet.DomainDataSetManager.DataSource).Close();
                Directory.Delete(folder, true);
            }
        }

        internal static int AddElement(IDomainDataSet dataSet, DomainElementType type, string label, object geometry)
        {
            IDomainElementManager manager = dataSet.DomainElementManager((int)type);
            int id = manager.Add();
            ((IEditField)manager.ModelingElementField("Label")).SetValue(id, label);
            Set(dataSet, type, "HMIActiveTopology", "HMIActiveTopologyIsActive", id, true);
            Set(dataSet, type, "HmiDataSetGeometry", "HMIGeometry", id, geometry);
            return id;
        }

        internal static void Set(IDomainDataSet dataSet, DomainElementType type, string alternative, string field, int id, object value)
        {
            ((IEditField)dataSet.DomainElementManager((int)type).DomainElementField(field, alternative)).SetValue(id, value);
        }
    }
}
