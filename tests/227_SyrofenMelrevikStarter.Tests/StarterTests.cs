using System;
using System.IO;
using System.Reflection;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.LicensingFacade;
using Syrofen.Melrevik.Application;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Library;
using Syrofen.StormSewerProduct.UI.Integration.Application;
using Xunit;

namespace Syrofen.Melrevik.Starter.Tests
{
    /// <summary>
    /// The main program's start as Starter.Main makes it: the application model from the product's
    /// application description, the product's parent-form model, this program's parent-form UI
    /// model, the ribbon window's model, and the command line. The ribbon window itself is WPF,
    /// which Mono cannot load, so the WinForms window beneath it (141's GraphicalDrawingParentForm,
    /// which the ribbon window derives from) is made with the same UI model and opens the start-up
    /// file the way its Opened handler does (FileOpen of StartUpFileName).
    /// </summary>
    public class StarterTests : IDisposable
    {
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "227-start-" + Guid.NewGuid().ToString("N"));

        public StarterTests()
        {
            Directory.CreateDirectory(m_folder);
        }

        public void Dispose()
        {
            try { Directory.Delete(m_folder, true); } catch (IOException) { }
        }

        private sealed class Start
        {
            public IApplicationModel ApplicationModel;
            public StormSewerProductParentFormModel ParentFormModel;
            public MelrevikParentFormUIModel UIModel;
            public StormSewerWPFRibbonParentFormModel RibbonModel;
            public GraphicalDrawingParentForm Window;
        }

        /// <summary>Main's steps, in Main's order, up to the window beneath the ribbon.</summary>
        private static Start NewStart(string[] args)
        {
            Version version = typeof(Starter).Assembly.GetName().Version;
            Start start = new Start();
            start.ApplicationModel = new StormSewerProductApplicationModel(args, ProductizationLibrary.NewStormCADApplicationDescription(
                version, LicensePlatformType.StandaloneWithBentleyAccountSupport, version.ToString()));
            start.ParentFormModel = new StormSewerProductParentFormModel(start.ApplicationModel);
            start.UIModel = new MelrevikParentFormUIModel(start.ParentFormModel, false);
            start.UIModel.InitializeOnStartUp();
            start.UIModel.SetIsManagingRecentFiles(false);
            start.UIModel.SetIsManagingRecentDocuments(true);
            start.RibbonModel = new StormSewerWPFRibbonParentFormModel(start.ApplicationModel);
            start.Window = new GraphicalDrawingParentForm(start.UIModel);

            CommandLineParser commandLineParser = new CommandLineParser(args);
            if (commandLineParser.ProjectPath != null)
                start.Window.StartUpFileName = commandLineParser.ProjectPath;
            return start;
        }

        private string NewSavedProject()
        {
            string path = Path.Combine(m_folder, "start." + ProductizationLibrary.NewStormCADApplicationDescription(
                new Version(10, 0), LicensePlatformType.Standalone, "").LeadFileExtension);
            Start maker = NewStart(new string[0]);
            IProjectManager manager = ((IProjectApplicationModel)maker.ApplicationModel).ProjectManager;
            manager.CreateProject(path);
            manager.CurrentProject.Save(ProjectProperties.Default);
            manager.CloseCurrentProject(ProjectProperties.Default);
            maker.Window.Dispose();
            return path;
        }

        [Fact(Skip = "Open: the classes are made in Main's order and a new storm project is created from the prototype beside the "
            + "program, but saving it stops where 077's CSDResultDataConnection.ResultConnectionIDs reads element kinds that the storm "
            + "schema lacks (as 204's StormProductStartTests)")]
        public void TheProjectNamedOnTheCommandLineIsOpenedInTheWindow()
        {
            string path = NewSavedProject();
            Start start = NewStart(new[] { path });
            try
            {
                Assert.Equal(path, start.Window.StartUpFileName);

                start.Window.FileOpen(start.Window.StartUpFileName);

                IProject project = ((IProjectApplicationModel)start.ApplicationModel).ProjectManager.CurrentProject;
                Assert.NotNull(project);
                Assert.True(project.IsOpen);
                Assert.Equal(Path.GetFullPath(path), Path.GetFullPath(project.FullPath));
            }
            finally
            {
                start.Window.Dispose();
            }
        }

        [Fact]
        public void AMissingProjectOnTheCommandLineOpensNothing()
        {
            string missing = Path.Combine(m_folder, "no such project" + ProductizationLibrary.NewStormCADApplicationDescription(
                new Version(10, 0), LicensePlatformType.Standalone, "").LeadFileExtension);
            Start start = NewStart(new[] { missing });
            try
            {
                start.Window.FileOpen(start.Window.StartUpFileName);

                Assert.Null(((IProjectApplicationModel)start.ApplicationModel).ProjectManager.CurrentProject);
            }
            finally
            {
                start.Window.Dispose();
            }
        }
    }
}
