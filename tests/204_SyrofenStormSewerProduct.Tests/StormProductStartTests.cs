using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.LicensingFacade;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Library;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // The storm product's start in the main program's order (227's Starter.Main): the application model
    // from the storm product's application description, the product's parent-form model and its
    // parent-form UI model; a storm project saved and closed is then opened again through the
    // application's project manager. A new project's store is a copy of the storm-sewer prototype
    // that the build puts beside the program (204's StormSewerPrototype.Sqlite.db), on SQLite as the
    // program keeps its projects (227's settings).
    [Collection("Application descriptions")]
    public class StormProductStartTests : IDisposable
    {
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "204-start-" + Guid.NewGuid().ToString("N"));

        public StormProductStartTests()
        {
            Directory.CreateDirectory(m_folder);
        }

        public void Dispose()
        {
            try { Directory.Delete(m_folder, true); } catch (IOException) { }
        }

        // The start, the product's project, its settings file and its database file (made from the prototype beside
        // the program) run, and the project's PostOpen and the layout controller's first drawing synchronisation: a new
        // storm project is created. Saving and closing it closes the engines' result files (146's
        // DomainDatabaseFileWithResults.CloseResultsFiles) through each engine's result connection ids, among them
        // 077's dynamic engine's (CSDResultDataConnection.ResultConnectionIDs: the scenarios and the culvert conduits).
        // The application model, the parent-form model and its UI model as Main makes them, on SQLite.
        internal static StormSewerProductParentFormUIModel StartInMainsOrder(out IApplicationModel applicationModel, out IApplicationDescription description)
        {
            Version version = typeof(StormSewerProductApplicationModel).Assembly.GetName().Version;
            description = ProductizationLibrary.NewStormCADApplicationDescription(
                version, LicensePlatformType.StandaloneWithBentleyAccountSupport, version.ToString());
            applicationModel = new StormSewerProductApplicationModel(new string[0], description);
            StormSewerProductParentFormModel parentFormModel = new StormSewerProductParentFormModel(applicationModel);
            StormSewerProductParentFormUIModel uiModel = new StormSewerProductParentFormUIModel(parentFormModel, false);
            uiModel.InitializeOnStartUp();
            uiModel.SetIsManagingRecentFiles(false);
            uiModel.SetIsManagingRecentDocuments(true);

            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            return uiModel;
        }

        /// <summary>
        /// A small storm network on a new project's store: a manhole taking 5 cfs drains through an 18 inch, 200 ft conduit
        /// to an outfall 2 ft lower. Returns the conduit's id.
        /// </summary>
        internal static int LayOutSmallStormNetwork(IDomainDataSet dataSet)
        {
            GeometryPoint upstream = new GeometryPoint(0.0, 0.0), downstream = new GeometryPoint(200.0, 0.0);
            int manhole = GVFProductEngineTests.AddElement(dataSet, DomainElementType.ManholeElementManager, "MH-1", upstream);
            GVFProductEngineTests.Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "Physical_InvertElevation", manhole, 100.0);
            GVFProductEngineTests.Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "Physical_RimElevation", manhole, 106.0);
            GVFProductEngineTests.Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "Physical_GroundElevation", manhole, 106.0);
            GVFProductEngineTests.Set(dataSet, DomainElementType.ManholeElementManager, "SystemFlows", "SystemFlows_KnownFlow", manhole, 5.0);
            int outfall = GVFProductEngineTests.AddElement(dataSet, DomainElementType.OutfallElementManager, "O-1", downstream);
            GVFProductEngineTests.Set(dataSet, DomainElementType.OutfallElementManager, "Physical", "Physical_InvertElevation", outfall, 98.0);
            int conduit = GVFProductEngineTests.AddElement(dataSet, DomainElementType.ConduitElementManager, "CO-1", new GeometryPoint[] { upstream, downstream });
            GVFProductEngineTests.Set(dataSet, DomainElementType.ConduitElementManager, "HMIDataSetTopology", "HMITopologyStartNodeID", conduit, manhole);
            GVFProductEngineTests.Set(dataSet, DomainElementType.ConduitElementManager, "HMIDataSetTopology", "HMITopologyStopNodeID", conduit, outfall);
            GVFProductEngineTests.Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "Physical_UpstreamInvert", conduit, 100.0);
            GVFProductEngineTests.Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "Physical_DownstreamInvert", conduit, 98.0);
            GVFProductEngineTests.Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "Physical_IsUserDefinedLength", conduit, true);
            GVFProductEngineTests.Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "Physical_UserDefinedLength", conduit, 200.0);
            GVFProductEngineTests.Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "ConduitDiameter", conduit, 1.5);
            GVFProductEngineTests.Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "Physical_ManningsN", conduit, 0.013);
            return conduit;
        }

        [Fact]
        public void TheStormProductOpensASavedStormProject()
        {
            IApplicationModel applicationModel;
            IApplicationDescription description;
            StartInMainsOrder(out applicationModel, out description);

            IProjectManager manager = ((IProjectApplicationModel)applicationModel).ProjectManager;
            string path = Path.Combine(m_folder, "storm." + description.LeadFileExtension);
            manager.CreateProject(path);
            manager.CurrentProject.Save(ProjectProperties.Default);
            manager.CloseCurrentProject(ProjectProperties.Default);
            Assert.Null(manager.CurrentProject);

            manager.OpenProject(ProjectProperties.DefaultNominalProjectPath(path));

            IProject project = manager.CurrentProject;
            Assert.IsType<StormSewerProductProject>(project);
            Assert.True(project.IsOpen);
            Assert.Equal(Path.GetFullPath(path), Path.GetFullPath(project.FullPath));

            // The element types the product lists (the prototype tree orders them so, 146) are the storm data set's,
            // the pump station among them.
            HmIDCollection typeIds = ((StormSewerProductApplicationModel)applicationModel).DomainElementTypeIds;
            HmIDCollection ordered = DomainElementTypeLibrary.GetOrderedDomainElementTypeIDs(
                ((IDomainProject)project).DomainDataSet.DomainDataSetType(), typeIds);
            Assert.Equal(typeIds.Count, ordered.Count);
            Assert.Contains((int)DomainElementType.PumpStationElementManager, ordered.ToArray());
            manager.CloseCurrentProject(ProjectProperties.Default);
        }

        // Saving a project, as the program saves it (no test-unit permission), keeps the time each scenario's run
        // completed (146's MultiFileDomainProjectBase.PreSave reads it of the product engine, 137's schema gives it): a
        // scenario computed by the GVF sub-engine is saved as computed.
        [Fact]
        public void SavingAStormProjectKeepsItsComputedScenarioAsComputed()
        {
            IApplicationModel applicationModel;
            IApplicationDescription description;
            StartInMainsOrder(out applicationModel, out description);
            IProjectManager manager = ((IProjectApplicationModel)applicationModel).ProjectManager;
            manager.CreateProject(Path.Combine(m_folder, "computed." + description.LeadFileExtension));
            MultiFileDomainProjectBase project = (MultiFileDomainProjectBase)manager.CurrentProject;
            IDomainDataSet dataSet = project.DomainDataSet;
            int scenarioID = dataSet.ScenarioManager.ActiveScenarioID;
            LayOutSmallStormNetwork(dataSet);
            dataSet.SetActiveEngineForScenario(scenarioID, "GVFEngine");
            ModelingElementCollection scenarios = new ModelingElementCollection();
            scenarios.Add(dataSet.ScenarioManager.Element(scenarioID));
            // The run passes the engine's licence check under the test-unit permission only.
            TestUnitPermission.Assert();
            try
            {
                dataSet.NumericalEngine("GVFEngine").Run(scenarios);
            }
            finally
            {
                TestUnitPermission.RevertAssert();
            }

            project.Save(ProjectProperties.Default);

            Assert.Equal(ScenarioComputeStatus.Success, project.ComputeStatusIndicator.GetScenarioComputeStatus(scenarioID));
            manager.CloseCurrentProject(ProjectProperties.Default);
        }
    }
}
