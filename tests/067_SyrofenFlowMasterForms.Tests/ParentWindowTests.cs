using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.FlowMaster.Adapting.ProjectExplorer;
using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Forms;
using Xunit;

namespace Syrofen.FlowMaster.Forms.Tests
{
    /// <summary>
    /// The program's main window as its start (065) joins it: the application model, the parent
    /// form model and FlowMasterParentForm, shown; projects are created, saved, closed and opened
    /// through the window.
    /// </summary>
    public class ParentWindowTests : IDisposable
    {
        private readonly string fileName = Path.Combine(Path.GetTempPath(), "fm067-" + Guid.NewGuid().ToString("N") + ".fm8");
        private readonly string userData = Path.Combine(Path.GetTempPath(), "fm067-userdata-" + Guid.NewGuid().ToString("N"));
        private FlowMasterParentForm form;
        private FlowMasterParentForm reopened;

        public ParentWindowTests()
        {
            // The user options and window settings the program keeps under the local application
            // data folder are this test's own, not those other runs on the machine wrote.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", userData);
            TestUnitPermission.Assert();
            // As the program's configuration (065's App.config) sets it.
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
        }

        public void Dispose()
        {
            foreach (FlowMasterParentForm f in new[] { form, reopened })
            {
                if (f != null && !f.IsDisposed)
                {
                    // A project the test left changed (a removed worksheet dirties it) is thrown
                    // away unsaved: Close would otherwise ask to save it in a modal box.
                    while (f.FlowMasterParentFormModel.CurrentProject != null)
                    {
                        ((ProjectBase)f.FlowMasterParentFormModel.CurrentProject).MakeClean();
                        if (!f.FileClose())
                            break;
                    }
                    f.Dispose();
                }
            }
            TestUnitPermission.RevertAssert();
            if (File.Exists(fileName))
                File.Delete(fileName);
            if (Directory.Exists(userData))
                Directory.Delete(userData, true);
        }

        /// <summary>The window as FlowMasterStarter.Main builds and starts it.</summary>
        private static FlowMasterParentForm Start(string startUpFile)
        {
            IApplicationModel application = new FlowMasterApplicationModel(new object[0]);
            FlowMasterParentForm parent = new FlowMasterParentForm(new FlowMasterParentFormModel(application));
            if (startUpFile != null)
                parent.StartUpFile = startUpFile;
            parent.StartApplication(ApplicationMode.Show);
            Pump();
            return parent;
        }

        private static void Pump()
        {
            for (int i = 0; i < 20; i++)
                System.Windows.Forms.Application.DoEvents();
        }

        private static ITreeNodeModel[] Projects(FlowMasterParentForm parent)
        {
            return parent.FlowMasterParentFormModel.ProjectExplorerTreeEditorModel.GetRootTreeNodeModels();
        }

        [Fact]
        public void StartShowsTheMainWindowWithNoProject()
        {
            form = Start(null);

            Assert.True(form.Visible);
            Assert.Null(form.FlowMasterParentFormModel.CurrentProject);
            Assert.Empty(Projects(form));
        }

        [Fact]
        public void FileNewCreatesAProjectShownInTheProjectExplorer()
        {
            form = Start(null);

            form.HandleFileNew(null, null);

            FlowMasterProject project = form.FlowMasterParentFormModel.FlowMasterProject;
            Assert.NotNull(project);
            Assert.True(project.IsOpen);
            Assert.True(project.IsUntitled);
            ITreeNodeModel root = Assert.Single(Projects(form));
            Assert.Same(project, ((ProjectExplorerTreeProjectNodeModel)root).Project);
            Assert.Empty(form.FlowMasterParentFormModel.ProjectExplorerTreeEditorModel.GetChildTreeNodeModels(root));

            // A second new project is numbered apart from the first.
            form.HandleFileNew(null, null);
            Assert.Equal(2, Projects(form).Length);
            Assert.NotEqual(project.FullPath, form.FlowMasterParentFormModel.FlowMasterProject.FullPath);
        }

        [Fact]
        public void ProjectExplorerMovesWorksheetsIntoFoldersAndRemovesFoldersWithTheirContents()
        {
            form = Start(null);
            form.HandleFileNew(null, null);
            ProjectExplorerTreeEditorModel tree = form.FlowMasterParentFormModel.ProjectExplorerTreeEditorModel;
            ITreeNodeModel root = Projects(form)[0];
            ITreeNodeModel worksheet = tree.HandleAddWorksheet(ProjectExplorerTreeNodeType.TrapezoidalWorksheet);
            Assert.True(tree.AddElement(root, (int)ProjectExplorerTreeNodeType.Folder));
            ITreeNodeModel folder = Array.Find(tree.GetChildTreeNodeModels(root), n => n.Type == (int)ProjectExplorerTreeNodeType.Folder);
            Assert.True(tree.AddElement(folder, (int)ProjectExplorerTreeNodeType.Folder));
            ITreeNodeModel inner = Assert.Single(tree.GetChildTreeNodeModels(folder));

            // A worksheet goes into a folder; a folder does not go into its own folder.
            Assert.True(tree.AllowDrop(worksheet, folder));
            Assert.False(tree.AllowDrop(folder, inner));
            Assert.False(tree.AllowDrop(worksheet, worksheet));
            Assert.True(tree.DropElement(worksheet, folder));
            Assert.Equal(new[] { (int)ProjectExplorerTreeNodeType.Folder, (int)ProjectExplorerTreeNodeType.TrapezoidalWorksheet },
                Array.ConvertAll(tree.GetChildTreeNodeModels(folder), n => n.Type));
            Assert.Single(tree.GetChildTreeNodeModels(root));

            // Removing the folder removes what it holds, the worksheet with it.
            Assert.True(tree.RemoveElement(folder));
            Assert.Empty(tree.GetChildTreeNodeModels(root));
            Assert.Equal(0, form.FlowMasterParentFormModel.FlowMasterProject.TrapezoidalWorksheetElementManager.Count);
        }

        [Fact]
        public void SavedProjectClosesAndReopensWithItsFoldersWorksheetsAndProperties()
        {
            form = Start(null);
            form.HandleFileNew(null, null);
            ProjectExplorerTreeEditorModel tree = form.FlowMasterParentFormModel.ProjectExplorerTreeEditorModel;
            ITreeNodeModel root = Projects(form)[0];
            Assert.True(tree.AddElement(root, (int)ProjectExplorerTreeNodeType.Folder));
            ITreeNodeModel folder = tree.GetChildTreeNodeModels(root)[0];
            tree.SelectedNodeModel = folder;
            ITreeNodeModel worksheet = tree.HandleAddWorksheet(ProjectExplorerTreeNodeType.CircularWorksheet);
            Assert.True(tree.SetLabel(worksheet, "Culvert"));

            // Save As (as the window's SaveAsFile does), then an edit saved by File Save.
            FlowMasterProject project = form.FlowMasterParentFormModel.FlowMasterProject;
            ProjectProperties properties = ProjectProperties.Default;
            properties.NominalProjectPath = fileName;
            project.SaveAs(properties);
            project.IsUntitled = false;
            project.Options.Engineer = "J. Smith";
            project.MakeDirty();
            Assert.True(form.FileSave());
            Assert.True(form.FileClose());
            Assert.Null(form.FlowMasterParentFormModel.CurrentProject);
            Assert.Empty(Projects(form));

            // The program started with the file as its argument.
            reopened = Start(fileName);

            FlowMasterProject opened = reopened.FlowMasterParentFormModel.FlowMasterProject;
            Assert.NotNull(opened);
            Assert.Equal(Path.GetFullPath(fileName), Path.GetFullPath(opened.FullPath));
            Assert.Equal("J. Smith", opened.Options.Engineer);
            ProjectExplorerTreeEditorModel openedTree = reopened.FlowMasterParentFormModel.ProjectExplorerTreeEditorModel;
            ITreeNodeModel openedFolder = Assert.Single(openedTree.GetChildTreeNodeModels(Projects(reopened)[0]));
            Assert.Equal((int)ProjectExplorerTreeNodeType.Folder, openedFolder.Type);
            ITreeNodeModel openedWorksheet = Assert.Single(openedTree.GetChildTreeNodeModels(openedFolder));
            Assert.Equal((int)ProjectExplorerTreeNodeType.CircularWorksheet, openedWorksheet.Type);
            Assert.Equal("Culvert", openedTree.GetLabel(openedWorksheet));
        }

        [Fact]
        public void FileOpenOfALegacyMdbProjectOpensItsWorksheetsInANewProject()
        {
            // A project of an older release: a Jet file made by the product's data source (as the
            // converter's tests, 196, make one), with one worksheet.
            Directory.CreateDirectory(userData);
            string mdb = Path.Combine(userData, Path.GetFileName(userData) + ".mdb"); // the converted copy goes to the temporary folder under this name
            FlowMasterDataSource source = new FlowMasterDataSource();
            source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Jet4pt0);
            source.SetConnectionProperty(ConnectionProperty.FileName, mdb);
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            source.AddDomainDataSetType("VegasDataSet");
            source.EndSchemaEdit();
            CircularWorksheetElementManager manager = source.FlowMasterDomainDataSet.CircularWorksheetElementManager;
            ((CircularWorksheetElement)manager.Element(manager.Add())).Label = "Storm drain 1";
            source.Close();
            form = Start(null);

            // What File > Open runs for a file ending in "mdb": the import converts it to SQLite
            // (through the converter program beside the window's assemblies) and opens it.
            Assert.True((bool)typeof(FlowMasterParentForm).GetMethod("OpenMDBFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { mdb }));

            FlowMasterProject project = form.FlowMasterParentFormModel.FlowMasterProject;
            Assert.True(project.IsOpen);
            Assert.Equal("Storm drain 1", ((CircularWorksheetElement)Assert.Single(project.CircularWorksheetElementManager.Elements())).Label);
            ITreeNodeModel worksheet = Assert.Single(form.FlowMasterParentFormModel.ProjectExplorerTreeEditorModel.GetChildTreeNodeModels(Assert.Single(Projects(form))));
            Assert.Equal((int)ProjectExplorerTreeNodeType.CircularWorksheet, worksheet.Type);
            Assert.True(File.Exists(mdb));
        }
    }
}
