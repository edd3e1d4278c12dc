using System;
using System.IO;
using System.Linq;
using Syrofen.Calculations.Melrevik.Domain;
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
    }
}
