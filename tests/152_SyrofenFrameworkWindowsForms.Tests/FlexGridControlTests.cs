/*
 * Binds FlexGridControl to the in-memory PipeTable and checks what it shows, how it sorts and how
 * edits flow back. One test sets TableModel on a subclass, sorts from the column header menu, then
 * edits a cell. The other passes the table to the constructor and counts the change events an edit
 * raises. After each step, Application.DoEvents lets the shown form handle pending messages before
 * the assertions read the grid.
 */
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Framework.Windows.Forms.Grid.Tests
{
    public class FlexGridControlTests
    {
        /// <summary>
        /// Opens the column header menu the way a right click on a header does.
        /// </summary>
        private sealed class TestFlexGridControl : FlexGridControl
        {
            /// <summary>
            /// A subclass can reach BuildRightClickMenu, so the test gets the header menu for a
            /// column without simulating a mouse click.
            /// </summary>
            public ContextMenuStrip ColumnMenu(int colIndex)
            {
                return BuildRightClickMenu((ColumnDefinition)TableModel.ColumnDefinitions[colIndex], colIndex);
            }
        }

        /// <summary>
        /// The Grid indexer takes the column first, then the row. FormattedValue is the text shown,
        /// so a diameter of 0.3 reads "0.3".
        /// </summary>
        private static object Shown(FlexGridControl grid, int col, int row)
        {
            return grid.Grid[col, row].FormattedValue;
        }

        [Fact]
        public void GridShowsAMadeTableSortsItFromTheColumnMenuAndWritesEditsBack()
        {
            // The pipes are given out of label order, so sorting visibly reorders them.
            PipeTable table = new PipeTable("P-3", 0.3, "P-1", 0.1, "P-2", 0.2);
            using (Form form = new Form())
            {
                TestFlexGridControl grid = new TestFlexGridControl();
                grid.Dock = DockStyle.Fill;
                form.Controls.Add(grid);
                grid.TableModel = table;
                form.Show();
                System.Windows.Forms.Application.DoEvents();

                Assert.Equal(3, grid.RowCount);
                Assert.Equal(2, grid.ColumnCount);
                Assert.Equal("P-3", Shown(grid, 0, 0));
                Assert.Equal("0.3", Shown(grid, 1, 0));

                // Clicking the first entry of the sort submenu leaves the labels ascending, as the
                // next assertions check.
                ToolStripMenuItem sortMenu = FindSort(grid.ColumnMenu(0));
                sortMenu.DropDownItems[0].PerformClick();
                System.Windows.Forms.Application.DoEvents();

                // Sorting reorders the table's own Pipes list, not just the rows the grid shows.
                Assert.Equal(new[] { "P-1", "P-2", "P-3" }, new[] { table.Pipes[0].Label, table.Pipes[1].Label, table.Pipes[2].Label });
                Assert.Equal("P-1", Shown(grid, 0, 0));
                Assert.Equal("P-3", Shown(grid, 0, 2));

                // After the sort, row 0 is P-1, so this edits P-1's diameter.
                grid.Grid.CurrentCell = grid.Grid[1, 0];
                grid.Grid.BeginEdit(true);
                grid.Grid.EditingControl.Text = "0.15";
                grid.Grid.EndEdit();
                System.Windows.Forms.Application.DoEvents();

                // The edited text reaches the table as the double 0.15.
                Assert.Equal(0.15, table.Pipes[0].Diameter);
                Assert.Equal("0.15", Shown(grid, 1, 0));
            }
        }

        [Fact]
        public void AGridMadeWithItsTableShowsItAndReportsAnEditOnce()
        {
            PipeTable table = new PipeTable("P-1", 0.1, "P-2", 0.2);
            using (Form form = new Form())
            {
                // As the DXF layer settings form makes its grids: the table given to the constructor.
                FlexGridControl grid = new FlexGridControl(table);
                grid.Dock = DockStyle.Fill;
                form.Controls.Add(grid);
                int changes = 0;
                // The counter shows that one committed edit raises GridCellValueChanged exactly
                // once.
                grid.GridCellValueChanged += delegate { changes++; };
                form.Show();
                System.Windows.Forms.Application.DoEvents();

                Assert.Equal(2, grid.RowCount);
                Assert.Equal("P-2", Shown(grid, 0, 1));

                grid.Grid.CurrentCell = grid.Grid[1, 0];
                grid.Grid.BeginEdit(true);
                grid.Grid.EditingControl.Text = "0.15";
                grid.Grid.EndEdit();
                System.Windows.Forms.Application.DoEvents();

                Assert.Equal(0.15, table.Pipes[0].Diameter);
                Assert.Equal(1, changes);
            }
        }

        /// <summary>
        /// Finds the menu item by its localized caption from TextManager. It returns null when no
        /// item has that text.
        /// </summary>
        private static ToolStripMenuItem FindSort(ContextMenuStrip menu)
        {
            foreach (ToolStripItem item in menu.Items)
            {
                ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                if (menuItem != null && menuItem.Text == TextManager.Current["sortMenuItemCaption"])
                {
                    return menuItem;
                }
            }
            return null;
        }
    }
}
