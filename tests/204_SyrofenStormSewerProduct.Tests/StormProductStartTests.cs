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
            manager.CloseCurrentProject(ProjectProperties.Default);
        }
    }
}
