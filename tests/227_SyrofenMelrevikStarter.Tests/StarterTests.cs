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
using Syrofen.Support.Support;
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

        // A new storm project is made, saved and closed in Main's order (204's start test runs the same on the
        // product's classes), and the command line gives the window its start-up file. The window's open then loads
        // the product's panels and opens the project: the profiles panel gets its broker from 131's SQLite
        // connection, and the workspace tree's root reads its manager's label (both mended).
        [Fact]
        public void TheProjectNamedOnTheCommandLineIsOpenedInTheWindow()
        {
            string path = NewSavedProject();
            // The command line names the project relative to the working folder: under Linux an absolute path begins
            // with the switch character of 146's CommandLineParser ('/') and is read as a switch, and the window's open
            // (059's FileLibrary.IsValidPathAndFileName) takes a rooted path or one that begins with "..", not a bare
            // file name, so the project is named from the folder above.
            string currentDirectory = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(m_folder);
            string named = Path.Combine("..", Path.GetFileName(m_folder), Path.GetFileName(path));
            Start start = NewStart(new[] { named });
            try
            {
                Assert.Equal(named, start.Window.StartUpFileName);

                // The window's first open loads the product's panels, where the element symbology panel's refresh
                // (173) reads a symbology manager collection that is null before any project is open; the open runs
                // as a test unit, which skips that refresh (as 200's facade tests start the panels).
                TestUnitPermission.Assert();
                try
                {
                    start.Window.FileOpen(start.Window.StartUpFileName);
                }
                finally
                {
                    TestUnitPermission.RevertAssert();
                }

                IProject project = ((IProjectApplicationModel)start.ApplicationModel).ProjectManager.CurrentProject;
                Assert.NotNull(project);
                Assert.True(project.IsOpen);
                Assert.Equal(Path.GetFullPath(path), Path.GetFullPath(project.FullPath));
            }
            finally
            {
                // Closed before the test's folder goes (a project left open is flushed into its deleted store later).
                ((IProjectApplicationModel)start.ApplicationModel).ProjectManager.CloseCurrentProject(ProjectProperties.Default);
                start.Window.Dispose();
                Directory.SetCurrentDirectory(currentDirectory);
            }
        }

        // The UI model keeps the recent documents (Main has it so): the project it opens goes first in their list, which
        // the window takes over after the open and the ribbon's backstage shows (the UI model's list had no menu editor
        // until a ribbon window handed it its own: the open's NullReferenceException, caught, left the list unmade).
        [Fact]
        public void TheOpenedProjectIsFirstAmongTheRecentDocuments()
        {
            string path = NewSavedProject();
            Start start = NewStart(new string[0]);
            try
            {
                TestUnitPermission.Assert();
                try
                {
                    start.Window.FileOpen(path);
                }
                finally
                {
                    TestUnitPermission.RevertAssert();
                }

                Assert.Equal(Path.GetFullPath(path), Path.GetFullPath(start.UIModel.RecentDocuments.Documents[0].TagLabel()));
            }
            finally
            {
                ((IProjectApplicationModel)start.ApplicationModel).ProjectManager.CloseCurrentProject(ProjectProperties.Default);
                start.Window.Dispose();
            }
        }

        [Fact]
        public void AMissingProjectOnTheCommandLineOpensNothing()
        {
            string missing = "no such project." + ProductizationLibrary.NewStormCADApplicationDescription(
                new Version(10, 0), LicensePlatformType.Standalone, "").LeadFileExtension;
            string currentDirectory = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(m_folder);
            Start start = NewStart(new[] { missing });
            try
            {
                Assert.Equal(missing, start.Window.StartUpFileName);

                start.Window.FileOpen(start.Window.StartUpFileName);

                Assert.Null(((IProjectApplicationModel)start.ApplicationModel).ProjectManager.CurrentProject);
            }
            finally
            {
                start.Window.Dispose();
                Directory.SetCurrentDirectory(currentDirectory);
            }
        }
    }
}
