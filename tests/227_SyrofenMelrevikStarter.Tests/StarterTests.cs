using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Threading;
using Moq;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Drawing.UI.Integration;
using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Support;
using Syrofen.LicensingFacade;
using Syrofen.Melrevik.Application;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Library;
using Syrofen.StormSewerProduct.Support.Actions.Reports;
using Syrofen.StormSewerProduct.UI.Integration;
using Syrofen.StormSewerProduct.UI.Integration.Application;
using Syrofen.StormSewerProduct.UI.Integration.Support.Commands;
using Syrofen.Support.Support;
using Telerik.Windows.Controls;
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
        // connection, and the workspace tree's root reads its manager's label.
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

        // Where Mono stops the ribbon's commands (it has no PresentationFramework or PresentationCore).
        private const string NoWPFForRibbonCommands = "Mono has no WPF: 149's RibbonUICommand, the wrapper of every command the factories make, "
            + "does not load (its field m_linkedRegularButtons is an IList<System.Windows.FrameworkElement>, PresentationFramework), and 143's "
            + "RibbonUICommandFactoryBase.CreateCommand, where 205's factory sends every name it does not claim, does not compile (its "
            + "ToolsResetDocking case casts context[0] to System.Windows.RoutedEventHandler, PresentationCore)";

        /// <summary>As 205's window makes its factory (NewRibbonUICommandFactory); the ribbon host's services are played.</summary>
        private static StormSewerRibbonUICommandFactory NewRibbonCommandFactory(Start start)
        {
            return new StormSewerRibbonUICommandFactory(start.UIModel, () => null, start.Window, new Mock<IRibbonServices>().Object);
        }

        /// <summary>
        /// The names of a name list that the product's factory makes a command for, each asked of a new factory (the
        /// factory caches a command under the command's own name). The four names whose commands take their context from
        /// the window (ToolsResetDocking, ElementTable, ToolsExternalTool, ToolsOptions) are left out.
        /// </summary>
        private static int CountResolved(Start start, Type names)
        {
            ArrayList resolved = new ArrayList();
            foreach (FieldInfo field in names.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                string name = (string)field.GetValue(null);
                if (resolved.Contains(name) || name == RibbonButtonNames.ToolsResetDocking || name == RibbonButtonNames.ElementTable
                    || name == RibbonButtonNames.ToolsExternalTool || name == RibbonButtonNames.ToolsOptions)
                    continue;
                IRibbonUICommand command = NewRibbonCommandFactory(start).GetUICommand(name);
                if (command == null)
                    continue;
                Assert.NotNull(((RibbonUICommand)command).GetUnderlyingCommand());
                resolved.Add(name);
            }
            return resolved.Count;
        }

        // Every name of 205's and 143's button name lists that the switches of the two factories map gives a command
        // over an inner command; the rest of the lists are button ids and short labels (the split buttons, the "Short"
        // and quick-access texts), which the windows never ask the factory for. Read from the code: 91 of the 133 names
        // of 205's list and 338 of 143's 414 (the four context names aside). A HEC-22 report's inner command runs the
        // product action factory's report action.
        [Fact(Skip = NoWPFForRibbonCommands)]
        public void TheRibbonCommandFactoryMapsTheListedNamesToTheProductActions()
        {
            Start start = NewStart(new string[0]);
            try
            {
                Assert.Equal(91, CountResolved(start, typeof(StormSewerRibbonButtonNames)));
                Assert.Equal(338, CountResolved(start, typeof(RibbonButtonNames)));

                IRibbonUICommand report = NewRibbonCommandFactory(start).GetUICommand(StormSewerRibbonButtonNames.Report_ReportHeadlossHec22Detailed);
                System.Windows.Input.ICommand inner = ((RibbonUICommand)report).GetUnderlyingCommand();
                Assert.IsType<OpenHeadlossHec22ReportAction>(inner.GetType().GetProperty("Action", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(inner));
            }
            finally
            {
                start.Window.Dispose();
            }
        }

        // The ribbon's search (149's RibbonSearchManager, which the ribbon builder fills with each command it puts on a
        // button) finds the product's HEC-22 report by a word of its label ("HEC-22 Headloss Detailed Report").
        [Fact(Skip = NoWPFForRibbonCommands + "; 149's RibbonSearchManager does not load either (its field m_commandReferences is an "
            + "IDictionary<IRibbonUICommand, IList<System.Windows.FrameworkElement>>; its constructor takes the Telerik stand-in's RadComboBox "
            + "and RadRibbonView, WPF controls)")]
        public void RibbonSearchFindsACommandByAWordOfItsLabel()
        {
            Start start = NewStart(new string[0]);
            try
            {
                IRibbonUICommand report = NewRibbonCommandFactory(start).GetUICommand(StormSewerRibbonButtonNames.Report_ReportHeadlossHec22Detailed);
                IList found = null;
                // The search's controls are WPF's, made on an STA thread as the ribbon's are.
                Thread ribbon = new Thread(() =>
                {
                    Type searchType = typeof(IRibbonUICommand).Assembly.GetType("Syrofen.Framework.UI.Integration.RibbonSearchManager");
                    object search = Activator.CreateInstance(searchType, BindingFlags.Instance | BindingFlags.NonPublic, null,
                        new object[] { new RadComboBox(), new RadRibbonView(), null, null }, null);
                    searchType.GetMethod("AddReferenceToCommand", BindingFlags.Instance | BindingFlags.NonPublic, null,
                        new[] { typeof(IRibbonUICommand), typeof(System.Windows.FrameworkElement) }, null).Invoke(search, new object[] { report, new RadRibbonButton() });
                    found = (IList)searchType.GetMethod("GetMatchingSearchResults", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(search, new object[] { "Headloss" });
                });
                ribbon.SetApartmentState(ApartmentState.STA);
                ribbon.Start();
                ribbon.Join();

                object result = Assert.Single(found);
                Assert.Same(report, result.GetType().GetProperty("RibbonUICommand").GetValue(result));
            }
            finally
            {
                start.Window.Dispose();
            }
        }
    }
}
