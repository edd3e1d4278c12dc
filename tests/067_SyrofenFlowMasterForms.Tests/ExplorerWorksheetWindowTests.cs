/*
 * Runs FlowMasterParentForm in the test's own process, started as the program starts it. The tests
 * check how explorer actions, closing windows and the options dialog affect child windows, command
 * buttons, status text and the project's changed flag. The constructor points user data at a
 * per-instance temporary folder, asserts the test permission, selects SQLite and shows the window.
 * Dispose closes child windows, drops open projects unsaved and deletes the folder. Pump lets
 * queued window work finish before each assertion, and Field reaches the form's private controls
 * by reflection.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.ProjectExplorer;
using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Forms;
using Xunit;

namespace Syrofen.FlowMaster.Forms.Tests
{
    /// <summary>
    /// An open worksheet window follows what the project explorer does to its worksheet: it
    /// closes when the worksheet is deleted and takes the new name into its title on a rename.
    /// </summary>
    public class ExplorerWorksheetWindowTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with a fresh window and
        /// an empty folder.
        /// </summary>
        private readonly FlowMasterParentForm parent;
        private readonly string userData = Path.Combine(Path.GetTempPath(), "fm067-userdata-" + Guid.NewGuid().ToString("N"));

        public ExplorerWorksheetWindowTests()
        {
            // Set before the window is built below. It is a process-wide variable, so it stays set
            // for later tests in this process.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", userData);
            // Paired with RevertAssert in Dispose.
            TestUnitPermission.Assert();
            // As the program's configuration (065's App.config) sets it.
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            parent = new FlowMasterParentForm(new FlowMasterParentFormModel(new FlowMasterApplicationModel(new object[0])));
            parent.StartApplication(ApplicationMode.Show);
            Pump();
        }

        public void Dispose()
        {
            foreach (Form child in parent.MdiChildren)
                child.Close();
            // A test may leave several projects open, and FileNew adds one each time. Each is
            // marked clean so that FileClose asks no save question. The loop stops when FileClose
            // returns false, so a project that will not close cannot spin it forever.
            while (parent.FlowMasterParentFormModel.CurrentProject != null)
            {
                ((ProjectBase)parent.FlowMasterParentFormModel.CurrentProject).MakeClean();
                if (!parent.FileClose())
                    break;
            }
            parent.Dispose();
            TestUnitPermission.RevertAssert();
            if (Directory.Exists(userData))
                Directory.Delete(userData, true);
        }

        private ProjectExplorerTreeEditorModel Tree
        {
            get { return parent.FlowMasterParentFormModel.ProjectExplorerTreeEditorModel; }
        }

        [Fact]
        public void DeletingAWorksheetInTheExplorerClosesItsWindowAndTheProjectThenCloses()
        {
            // No project is opened first; the worksheets land under the first root of the explorer
            // tree, which the lookup below reads.
            parent.AddWorksheet(ProjectExplorerTreeNodeType.CircularWorksheet);
            parent.AddWorksheet(ProjectExplorerTreeNodeType.TrapezoidalWorksheet);
            Pump();
            Assert.Single(parent.MdiChildren.OfType<TrapezoidalWorksheetForm>());
            // Single fails unless the first project has exactly one trapezoidal worksheet node.
            ITreeNodeModel trapezoidal = Tree.GetChildTreeNodeModels(Tree.GetRootTreeNodeModels()[0]).Single(n => n.Type == (int)ProjectExplorerTreeNodeType.TrapezoidalWorksheet);

            Assert.True(Tree.RemoveElement(trapezoidal));
            Pump();

            // Only the deleted worksheet's window closes.
            Assert.IsType<CircularWorksheetForm>(Assert.Single(parent.MdiChildren.OfType<WorksheetForm>()));
            ((ProjectBase)parent.FlowMasterParentFormModel.CurrentProject).MakeClean();
            // The project was marked clean just above, so FileClose closes it without a save
            // question and returns true.
            Assert.True(parent.FileClose());
            Assert.Null(parent.FlowMasterParentFormModel.CurrentProject);
        }

        [Fact]
        public void CloseAllOnTheToolbarTurnsTheClosedWorksheetsCommandsAndStatusOff()
        {
            parent.AddWorksheet(ProjectExplorerTreeNodeType.CircularWorksheet);
            Pump();
            // Enabled while a worksheet is open; this is the baseline the check after closing
            // compares against.
            Assert.True(Field<ToolStripButton>("toolStripButtonRatingTable").Enabled);
            ((ProjectBase)parent.FlowMasterParentFormModel.CurrentProject).MakeClean();

            Field<ToolStripButton>("toolStripButtonFileCloseAll").PerformClick();
            Pump();

            Assert.Null(parent.FlowMasterParentFormModel.CurrentProject);
            Assert.Empty(parent.MdiChildren);
            Assert.False(Field<ToolStripButton>("toolStripButtonRatingTable").Enabled);
            Assert.Equal("", Field<StatusBarPanel>("statusBarPanelGeneralStatus").Text);
        }

        [Fact]
        public void ClosingAWorksheetWindowByItsOwnCloseTurnsItsCommandsAndStatusOff()
        {
            parent.AddWorksheet(ProjectExplorerTreeNodeType.CircularWorksheet);
            Pump();
            Assert.True(Field<ToolStripButton>("toolStripButtonRatingTable").Enabled);

            // As the window's own X does.
            parent.MdiChildren.OfType<CircularWorksheetForm>().Single().Close();
            Pump();

            Assert.NotNull(parent.FlowMasterParentFormModel.CurrentProject);
            Assert.False(Field<ToolStripButton>("toolStripButtonRatingTable").Enabled);
            Assert.Equal("", Field<StatusBarPanel>("statusBarPanelGeneralStatus").Text);
        }

        [Fact]
        public void ANewBlankWorksheetMarksTheProjectChanged()
        {
            // The handler is called directly, with no sender or event arguments.
            parent.HandleFileNew(null, null);
            ProjectBase project = (ProjectBase)parent.FlowMasterParentFormModel.CurrentProject;
            // Cleared here so that only the worksheet added next can set IsDirty.
            project.MakeClean();

            parent.AddWorksheet(ProjectExplorerTreeNodeType.RectangularWorksheet);
            Pump();

            Assert.True(project.IsDirty);
        }

        [Fact]
        public void DuplicatingAWorksheetInTheExplorerMarksTheProjectChanged()
        {
            parent.AddWorksheet(ProjectExplorerTreeNodeType.CircularWorksheet);
            Pump();
            ProjectBase project = (ProjectBase)parent.FlowMasterParentFormModel.CurrentProject;
            project.MakeClean();

            // DuplicateWorksheet takes no argument, so the first worksheet under the first project
            // is given to it as the selection.
            Tree.SelectedNodeModel = Tree.GetChildTreeNodeModels(Tree.GetRootTreeNodeModels()[0])[0];
            Tree.DuplicateWorksheet();

            // The original and its copy.
            Assert.Equal(2, Tree.GetChildTreeNodeModels(Tree.GetRootTreeNodeModels()[0]).Length);
            Assert.True(project.IsDirty);
        }

        [Fact]
        public void AddingAFolderInTheExplorerMarksTheProjectChanged()
        {
            parent.HandleFileNew(null, null);
            ProjectBase project = (ProjectBase)parent.FlowMasterParentFormModel.CurrentProject;
            project.MakeClean();

            Tree.AddElement(Tree.GetRootTreeNodeModels()[0], (int)ProjectExplorerTreeNodeType.Folder);

            Assert.Single(Tree.GetChildTreeNodeModels(Tree.GetRootTreeNodeModels()[0]));
            Assert.True(project.IsDirty);
        }

        [Fact]
        public void ClosingATabularReportWindowByItsOwnCloseTurnsItsCommandsAndStatusOff()
        {
            parent.HandleFileNew(null, null);
            // The menu item is taken from the form's field by name and clicked, with the project
            // from HandleFileNew open.
            Field<ToolStripMenuItem>("analysisTabularReportsChannelsRectangularToolStripMenuItem").PerformClick();
            Pump();
            TableEditorForm report = Assert.Single(parent.MdiChildren.OfType<TableEditorForm>());
            // Print is enabled while the report is open; this is the baseline for the check after
            // closing.
            Assert.True(Field<ToolStripButton>("toolStripButtonFilePrint").Enabled);

            // As the window's own X does.
            report.Close();
            Pump();

            Assert.Empty(parent.MdiChildren);
            Assert.False(Field<ToolStripButton>("toolStripButtonFilePrint").Enabled);
            Assert.Equal("", Field<StatusBarPanel>("statusBarPanelGeneralStatus").Text);
        }

        /// <summary>Tools > Options, built as the menu builds it (shown modeless here): the units of
        /// the values an open worksheet shows.</summary>
        [Fact]
        public void TheOptionsUnitsPageListsTheUnitsOfTheWorksheetValues()
        {
            parent.AddWorksheet(ProjectExplorerTreeNodeType.RectangularWorksheet);
            Pump();
            // The help topic goes in as the number of the enum value, in text form; the using
            // block disposes the dialog.
            using (FlowMasterOptionsForm options = new FlowMasterOptionsForm(new FlowMasterOptionsFormModel(parent.FlowMasterParentFormModel.FlowMasterApplicationModel), ((int)HelpParameter.ViewingPreferences).ToString()))
            {
                options.Show();
                Pump();

                // First grid in Descendants' order, which is depth-first.
                DataGridView grid = Descendants(options).OfType<DataGridView>().First();
                Assert.NotEmpty(grid.Columns.Cast<DataGridViewColumn>());
                Assert.NotEmpty(grid.Rows.Cast<DataGridViewRow>());
                // Headers and each value kind's label are texts, not keys or blanks.
                Assert.Contains(grid.Columns.Cast<DataGridViewColumn>(), c => c.HeaderText == "Display Precision");
                // The grid's empty new-row placeholder is left out.
                Assert.All(grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow), r => Assert.False(string.IsNullOrEmpty(Convert.ToString(r.Cells[0].FormattedValue))));
                options.Close();
            }
        }

        /// <summary>
        /// Lazy, depth-first, pre-order: each control is yielded before its own children.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<Control> Descendants(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (Control grandChild in Descendants(child))
                    yield return grandChild;
            }
        }

        /// <summary>The label edited in the explorer's tree, as F2 or Rename starts it and Enter ends it.</summary>
        [Fact]
        public void RenamingAWorksheetInTheExplorerRetitlesItsWindow()
        {
            parent.AddWorksheet(ProjectExplorerTreeNodeType.RectangularWorksheet);
            Pump();
            RectangularWorksheetForm window = parent.MdiChildren.OfType<RectangularWorksheetForm>().Single();
            TreeView view = Field<Syrofen.FlowMaster.Forms.Components.ProjectExplorerTreeControl>("projectExplorerTreeControl").ProjectExplorerTreeView;
            // The first worksheet under the first project node.
            TreeNode node = view.Nodes[0].Nodes[0];

            view.SelectedNode = node;
            node.BeginEdit();
            // The edit box appears as a child of the tree view only after the queued messages are
            // handled; Single fails if it is missing.
            Pump();
            view.Controls.OfType<TextBox>().Single().Text = "Culvert A";
            // false commits the edit rather than cancelling it.
            node.EndEdit(false);
            Pump();

            Assert.Equal("Culvert A", node.Text);
            // The window title is the worksheet text, then " : ", then the new label.
            Assert.Equal(TextManager.Current["fmWorksheet"] + " : Culvert A", window.Text);
        }

        private T Field<T>(string name)
        {
            // If no field has that name, GetField returns null and GetValue throws. The cast
            // throws if the field holds another type.
            return (T)typeof(FlowMasterParentForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(parent);
        }

        private static void Pump()
        {
            // Twenty rounds of DoEvents with a 10 ms sleep, about 200 ms at least, let calls
            // queued with BeginInvoke run before the assertions.
            for (int i = 0; i < 20; i++)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }
    }
}
