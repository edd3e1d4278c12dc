/*
 * Drives the collection editor tool strip and the toolbar against a three-row table model, reading
 * their private fields through reflection, and steps Tab through a PropertyGridEx showing a
 * four-property object. SmallTable reports whether PositionChanged has subscribers, so the toolbar
 * test can check that disposing the control unhooks it. TabbingGrid exposes the protected
 * ProcessTabKey, so Tab can be pressed without a keyboard. In every test, a button that stays
 * disabled can only come from the flags passed to the control, because the table allows
 * everything.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Xunit;

namespace Syrofen.Framework.Windows.Forms.Tests
{
    /// <summary>
    /// The collection editor tool strip and toolbar on a small table, and Tab in the property grid.
    /// </summary>
    public class CollectionToolbarAndTabbingTests
    {
        [Fact]
        public void TheToolStripKeepsItsGraphButtonAndKeepsDeleteOffWhenDeletingIsNotAllowed()
        {
            SmallTable table = new SmallTable();
            using (Form form = new Form())
            using (CollectionEditorToolStripUserControl control = new CollectionEditorToolStripUserControl())
            {
                // Loaded, as forms do, while the form is not shown yet.
                form.Controls.Add(control);
                // Set before LoadToolStrip; the graph button must still be in the strip that the
                // load builds.
                control.IsGraphable = true;
                // The table itself allows removing, so only the false argument here can keep
                // Delete off.
                control.LoadToolStrip(table, true, false);
                ToolStrip strip = Field<ToolStrip>(control, "toolStripCollection");
                Assert.Contains(Field<ToolStripItem>(control, "toolStripButtonGraph"), strip.Items.Cast<ToolStripItem>());

                // Moving to row 1 raises PositionChanged through SmallTable's setter, and Delete
                // must stay off even with a row now selected.
                table.Position = 1;
                Assert.False(Field<ToolStripItem>(control, "toolStripButtonDelete").Enabled);
            }
        }

        [Fact]
        public void TheToolbarKeepsAddOffWhenAddingIsNotAllowedAndLetsGoOfItsTableWhenDisposed()
        {
            SmallTable table = new SmallTable();
            CollectionEditorToolbarUserControl control = new CollectionEditorToolbarUserControl();
            // AllowNew on the table is true, so Add staying off can only come from the false
            // argument here.
            control.LoadToolbar(table, false, true);
            // Turning Enabled off and back on is the case under test: Add must still be off
            // afterwards.
            control.Enabled = false;
            control.Enabled = true;
            Assert.False(Field<ToolBarButton>(control, "toolBarButtonAdd").Enabled);

            control.Dispose();
            // After Dispose no handler may remain on PositionChanged; a remaining delegate would
            // keep the disposed control reachable from the table.
            Assert.False(table.HasPositionHandlers);
        }

        [Fact]
        public void TabMovesPastACollapsedPropertyAndWrapsPastACollapsedCategory()
        {
            using (Form form = new Form())
            using (TabbingGrid grid = new TabbingGrid { Dock = DockStyle.Fill })
            {
                form.Controls.Add(grid);
                // Shown first, so the grid is live when its items and selected item are read
                // below.
                form.Show();
                grid.SelectedObject = new Pipe();
                // Walks up from whichever item is selected to the root, whose children are the
                // categories.
                GridItem root = grid.SelectedGridItem;
                while (root.Parent != null)
                {
                    root = root.Parent;
                }
                // The categories come from Pipe's Category attributes: Geometry holds Size and
                // Slope, and Hydraulics holds Flow and Roughness.
                GridItem geometry = root.GridItems["Geometry"];
                GridItem hydraulics = root.GridItems["Hydraulics"];

                // Size (collapsed, with Width and Height) is followed by Slope.
                grid.SelectedGridItem = geometry.GridItems["Size"];
                grid.Tab(true);
                Assert.Equal("Slope", grid.SelectedGridItem.Label);

                // With Geometry collapsed, Tab on the last property wraps to Hydraulics' first.
                geometry.Expanded = false;
                // With items sorted by name, Roughness follows Flow and is the last property of
                // the last category, so Tab forward has to wrap around to the top, skipping over
                // the collapsed Geometry.
                grid.SelectedGridItem = hydraulics.GridItems["Roughness"];
                grid.Tab(true);
                Assert.Equal("Flow", grid.SelectedGridItem.Label);
            }
        }

        private static T Field<T>(object instance, string name)
        {
            // Reads a private instance field declared on the instance's runtime type. A wrong name
            // gives a null FieldInfo and so a NullReferenceException, and a wrong T gives an
            // invalid cast.
            return (T)instance.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(instance);
        }

        private class TabbingGrid : PropertyGridEx
        {
            public bool Tab(bool forward)
            {
                // ProcessTabKey is protected, so this wrapper is how the test presses Tab; passing
                // false moves backwards.
                return ProcessTabKey(forward);
            }
        }

        private class Pipe
        {
            [Category("Geometry")]
            public Size Size { get; set; } = new Size(2, 3);

            [Category("Geometry")]
            public double Slope { get; set; }

            [Category("Hydraulics")]
            public double Flow { get; set; }

            [Category("Hydraulics")]
            public double Roughness { get; set; }
        }

        /// <summary>
        /// Three rows; setting Position raises PositionChanged.
        /// </summary>
        private class SmallTable : ITableEditorModel
        {
            /// <summary>
            /// Starts at -1, before the first of the three rows.
            /// </summary>
            private int m_position = -1;

            /// <summary>
            /// FormatChanged and ItemsChanged are never raised by this class.
            /// </summary>
            public event FormatChangeHandler FormatChanged;
            public event ItemsChangedEventHandler ItemsChanged;
            public event PositionChangeHandler PositionChanged;

            public bool HasPositionHandlers
            {
                // True while any handler is subscribed; the toolbar test expects false once the
                // control is disposed.
                get { return PositionChanged != null; }
            }

            public int Position
            {
                get { return m_position; }
                set
                {
                    m_position = value;
                    // Raised on every set, even when the value is unchanged.
                    if (PositionChanged != null) PositionChanged(this, new PositionEventArgs(value));
                }
            }

            /// <summary>
            /// A fixed count of three, and every permission below is true.
            /// </summary>
            public int Count { get { return 3; } }
            public bool AllowRemove { get { return true; } }
            public bool AllowEdit { get { return true; } }
            public bool AllowNew { get { return true; } }
            public bool IsDirty { get { return false; } }
            public string Label { get { return "Table"; } }
            public bool SupportsSorting { get { return false; } }
            public bool SupportsColumnReordering { get { return false; } }
            public bool SupportsRowReordering { get { return false; } }
            public bool SupportsRowHeightResizing { get { return false; } }
            public bool SupportsColumnLabelEditing { get { return false; } }
            public bool SupportsColumnWidthResizing { get { return false; } }
            /// <summary>
            /// A new empty list on each call, so the table has no columns.
            /// </summary>
            public IList ColumnDefinitions { get { return new ArrayList(); } }

            public string GetRowLabelAt(int aindex) { return aindex.ToString(); }
            public int AddNew() { return -1; }
            public void RemoveIndices(IList aindices) { }
            public string Validate() { return string.Empty; }
            public int Commit() { return 0; }
            public void BeginEdit() { }
            public void EndEdit() { }
            public void CancelEdit() { }
            public void Dispose() { }
        }
    }
}
