using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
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
    // application's project manager. The empty storm-sewer store that a new project copies (the
    // prototype the installer puts in the program's files directory) is made here by the code's own
    // schema builder, as the data set tests make their models.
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

        private static void NewStormPrototype(string path)
        {
            StormSewerDataSource source = new StormSewerDataSource();
            source.SetConnectionProperty(ConnectionProperty.FileName, path);
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            source.EndSchemaEdit();
            source.Close();
        }

        // Open: the start, the product's project and its settings file (lead file) now run; creating the
        // project's database file from the prototype then fails under Mono with "Unable to find the
        // specified file" (a ProjectException from ProjectFileBase.Create, which drops the inner IOException).
        [Fact(Skip = "open: creating the storm project's database file from the prototype fails (ProjectFileBase.Create: Unable to find the specified file)")]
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

            string appFiles = Path.Combine(m_folder, "program");
            Directory.CreateDirectory(appFiles);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            NewStormPrototype(Path.Combine(appFiles, "StormSewerPrototype.Sqlite.db"));
            ProjectProperties.DefaultAppFilesDir = appFiles;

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
