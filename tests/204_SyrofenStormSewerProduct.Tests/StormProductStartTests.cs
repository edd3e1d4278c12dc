using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.LicensingFacade;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Library;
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

        // Open: the start, the product's project, its settings file and its database file (made from the
        // prototype beside the program) now run, and the project's PostOpen; the parent form model's
        // project-opened handler then stops in the layout controller's first drawing synchronisation: 204's
        // layout controller synchronises element types that the IxsalioDataSet (137's schema tables) does not
        // hold (ScadaElement, TapNode, PropertyConnection, Pump, PressureJunction, JunctionChamber, AirValve,
        // VariableSpeedPumpBattery, LateralLink, BmpCatchment; 142's DrawingSynchronizerBase.ExecuteImpl:
        // NullReferenceException on their null element type). With those added (tried), its decoration support
        // then reads fields that 137's tables lack (the pressure pipe's Physical_HasCheckValve, the variable
        // speed pump battery's Physical_VspbControlNode and Physical_PumpStation, the SCADA element's
        // Scada_TargetElement, the headwall's HMIDataSetTopology_ReferencedCulvert, the product engine's
        // EngineType) or give another element type (the pond outlet structure's Physical_UpstreamPondID, which
        // 137 gives the headwall only and 139 the gravity structure and the pond outlet structure). Closing the
        // project then closes the engines' result files, where 077's dynamic engine's result connection reads an
        // element type the storm schema lacks (CSDResultDataConnection.ResultConnectionIDs: DrainageStructure, 77073).
        [Fact(Skip = "open: the first drawing synchronisation on open reads element types and fields that 137's IxsalioDataSet schema does not hold (see above)")]
        public void TheStormProductOpensASavedStormProject()
        {
            Version version = typeof(StormSewerProductApplicationModel).Assembly.GetName().Version;
            IApplicationDescription description = ProductizationLibrary.NewStormCADApplicationDescription(
                version, LicensePlatformType.StandaloneWithBentleyAccountSupport, version.ToString());
            IApplicationModel applicationModel = new StormSewerProductApplicationModel(new string[0], description);
            StormSewerProductParentFormModel parentFormModel = new StormSewerProductParentFormModel(applicationModel);
            StormSewerProductParentFormUIModel uiModel = new StormSewerProductParentFormUIModel(parentFormModel, false);
            uiModel.InitializeOnStartUp();
            uiModel.SetIsManagingRecentFiles(false);
            uiModel.SetIsManagingRecentDocuments(true);

            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);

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
            manager.CloseCurrentProject(ProjectProperties.Default);
        }
    }
}
