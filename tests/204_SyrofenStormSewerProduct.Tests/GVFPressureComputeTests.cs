/*
 * Draws a one-pipe network on a new SQLite model, makes the GVF-pressure engine the scenario's
 * active engine, runs it directly under the test-unit permission, and checks the result file and
 * the conduit flow read back. Steps run in a fixed order: create the store, add and wire elements,
 * choose the engine and friction option, run, then open the results. AddElement and Set write
 * every value through editable fields looked up by name and alternative. The finally block closes
 * the data source and deletes the folder whether or not an assertion fails.
 */
using System;
using System.IO;
using Syrofen.CivilStorm.Calculations;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.LicensingFacade;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // The GVF-pressure engine (098's IxsalioZendadexNumericEngine, the product engine's GVFPressureEngine) on the product's
    // own store: a new model's store as the product's database file makes it (the storm prototype beside the program, made
    // by 137's IxsalioDataSource), with the GVF compute test's network (GVFProductEngineTests).
    [Collection("Application descriptions")]
    public class GVFPressureComputeTests
    {
        /// <summary>
        /// A manhole taking a known 5 cfs, draining through an 18 inch, 200 ft conduit at 1% to an outfall, computed by the
        /// GVF-pressure sub-engine behind the licence check under the product's test-unit permission: the run writes the
        /// scenario's result file and the conduit's flow reads back through the engine's basic flow broker.
        /// </summary>
        [Fact]
        public void AGVFPressureComputeOnTheProductsStoreWritesItsResultsAndTheConduitFlowReadsBack()
        {
            ProductizationLibrary.NewStormCADApplicationDescription(new Version(10, 0), LicensePlatformType.Standalone, "");
            // A random file name keeps each run's folder apart.
            string folder = Path.Combine(Path.GetTempPath(), "p204gvfp_" + Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            // Set before the database file is constructed, matching its ".sqlite" extension.
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            StormSewerProductDatabaseFile file = new StormSewerProductDatabaseFile(
                new ProjectFileProperties(ProjectMode.Database, null, new TempFileMover(), ".sqlite"),
                Path.GetDirectoryName(typeof(StormSewerProductDatabaseFile).Assembly.Location), "StormCAD",
                () => new NumericPresentationManager());
            try
            {
                // Creates the store at the model path; the data set and scenario below come from
                // it.
                file.Create(ProjectProperties.DefaultNominalProjectPath(Path.Combine(folder, "model.sqlite")));
                IDomainDataSet dataSet = file.DomainDataSet;
                int scenarioID = dataSet.ScenarioManager.ActiveScenarioID;
                // The points are 200 apart, matching the user-defined length set on the conduit.
                GeometryPoint upstream = new GeometryPoint(0.0, 0.0);
                GeometryPoint downstream = new GeometryPoint(200.0, 0.0);
                int manhole = AddElement(dataSet, DomainElementType.ManholeElementManager, "MH-1", upstream);
                Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "Physical_InvertElevation", manhole, 100.0);
                Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "Physical_RimElevation", manhole, 106.0);
                Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "Physical_GroundElevation", manhole, 106.0);
                // The only inflow in the network, so the conduit is expected to carry all of it.
                Set(dataSet, DomainElementType.ManholeElementManager, "SystemFlows", "SystemFlows_KnownFlow", manhole, 5.0);
                // The GVF-pressure engine's manhole reader refuses a circular structure with no diameter (a 4 ft manhole, as a user gives it).
                Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "CircularStructureType_Diameter", manhole, 4.0);
                int outfall = AddElement(dataSet, DomainElementType.OutfallElementManager, "O-1", downstream);
                Set(dataSet, DomainElementType.OutfallElementManager, "Physical", "Physical_InvertElevation", outfall, 98.0);
                // A conduit's geometry is an array of points, where the nodes take a single point.
                int conduit = AddElement(dataSet, DomainElementType.ConduitElementManager, "CO-1", new GeometryPoint[] { upstream, downstream });
                // Start node manhole, stop node outfall; with inverts of 100 and 98 over 200 ft
                // the slope is (100 - 98) / 200 = 0.01, the 1% in the summary.
                Set(dataSet, DomainElementType.ConduitElementManager, "HMIDataSetTopology", "HMITopologyStartNodeID", conduit, manhole);
                Set(dataSet, DomainElementType.ConduitElementManager, "HMIDataSetTopology", "HMITopologyStopNodeID", conduit, outfall);
                Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "Physical_UpstreamInvert", conduit, 100.0);
                Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "Physical_DownstreamInvert", conduit, 98.0);
                // Without this flag the user-defined length below would not be the one chosen.
                Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "Physical_IsUserDefinedLength", conduit, true);
                Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "Physical_UserDefinedLength", conduit, 200.0);
                // In feet: 1.5 ft is the 18 inch conduit.
                Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "ConduitDiameter", conduit, 1.5);
                Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "Physical_ManningsN", conduit, 0.013);
                dataSet.SetActiveEngineForScenario(scenarioID, "GVFPressureEngine");
                // The store's pressure friction method (137's default, Hazen-Williams) is one the GVF-pressure engine refuses
                // (097's option reader: HazenWillamsPressureFrictionNotAvailable); Manning's is chosen, as a user would.
                IScenario scenario = (IScenario)dataSet.ScenarioManager.Element(scenarioID);
                ((IEditField)dataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").CalculationOptionsField("PressureFrictionMethod"))
                    .SetValue(scenario.CalculationOptionsID("IxsalioProductEngine"), 0);

                // A collection holding only the active scenario, the run's single input.
                ModelingElementCollection scenarios = new ModelingElementCollection();
                scenarios.Add(scenario);
                // Looked up by the same name made active above.
                INumericalEngine engine = dataSet.NumericalEngine("GVFPressureEngine");
                // Reverted in finally so the permission never outlasts the run, even when Run
                // throws.
                TestUnitPermission.Assert();
                try
                {
                    engine.Run(scenarios);
                }
                finally
                {
                    TestUnitPermission.RevertAssert();
                }

                // The result file's path is derived from the data set and scenario ID.
                Assert.True(File.Exists(GravityResultDataConnectionBase.ResultFileName(dataSet, scenarioID)));
                IResultDataConnection results = engine.ResultDataConnection;
                // Opened for this scenario only and closed in finally.
                results.Open(scenarioID);
                try
                {
                    IResultRecordDataBroker broker = results.ResultRecordDataBroker("BasicFlowResults");
                    // Precision 3 passes when both values round to the same three decimals, so
                    // 5.0004 passes and 5.001 fails.
                    Assert.Equal(5.0, (double)broker.GetValue(conduit, scenarioID, "BasicFlowResults_Flow", 0), 3);
                }
                finally
                {
                    results.Close(scenarioID);
                }
            }
            finally
            {
                ((IDataSourceConnection)file.DomainDataSet.DomainDataSetManager.DataSource).Close();
                // Runs after the data source is closed, so the model file is released before the
                // recursive delete.
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Adds an element, then gives it a label, marks it active in the topology and sets its
        /// geometry, returning the new ID for the field writes that follow.
        /// </summary>
        private static int AddElement(IDomainDataSet dataSet, DomainElementType type, string label, object geometry)
        {
            IDomainElementManager manager = dataSet.DomainElementManager((int)type);
            int id = manager.Add();
            ((IEditField)manager.ModelingElementField("Label")).SetValue(id, label);
            Set(dataSet, type, "HMIActiveTopology", "HMIActiveTopologyIsActive", id, true);
            Set(dataSet, type, "HmiDataSetGeometry", "HMIGeometry", id, geometry);
            return id;
        }

        /// <summary>
        /// The value is boxed and must suit the field's type, for example true for a flag or an
        /// element ID for a node field.
        /// </summary>
        private static void Set(IDomainDataSet dataSet, DomainElementType type, string alternative, string field, int id, object value)
        {
            ((IEditField)dataSet.DomainElementManager((int)type).DomainElementField(field, alternative)).SetValue(id, value);
        }
    }
}
