/*
 * Feeds the grid's selection managers synthetic clicks built from row, column and the control,
 * shift and drag flags, then reads the resulting ranges. It covers cell, row, row batch and list
 * view selection, plus a clipboard copy and paste between two PipeTable instances.
 */
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Support;
using Xunit;

namespace Syrofen.Framework.Windows.Forms.Grid.Tests
{
    public class SelectionTests
    {
        private static SelectionProcessInfo Click(int row, int col, bool control = false, bool shift = false, bool drag = false)
        {
            return new SelectionProcessInfo(row, col, control, shift, drag);
        }

        [Fact]
        public void CellSelectionStretchesFromTheAnchorAndHandsOutOrderedBounds()
        {
            CellSelectionManager cells = new CellSelectionManager();
            // A click at row 8, column 2, then a shift click at row 3, column 1 spans rows 3–8 and
            // columns 1–2 with ordered bounds, which is 6 × 2 = 12 cells.
            cells.RegisterItem(Click(8, 2));
            cells.RegisterItem(Click(3, 1, shift: true));

            SelectionRange range = cells.GetSelectedRanges()[0];
            Assert.Equal(new[] { 3, 8, 1, 2 }, new[] { range.R1, range.R2, range.C1, range.C2 });
            Assert.Equal(12, range.CellCount);
            // Row 5 lies inside rows 3–8, while row 9 lies outside them.
            Assert.True(cells.InRange(5, 2));
            Assert.False(cells.InRange(9, 2));
        }

        [Fact]
        public void RowSelectionAddsRangesWithControlAndStartsANewOneAfterADrag()
        {
            RowSelectionManager rows = new RowSelectionManager();
            // A press on row header 2 (the header, then the current cell following it) dragged
            // down to row 4.
            rows.RegisterItem(Click(2, -1));
            rows.RegisterItem(Click(2, 0, drag: true));
            rows.RegisterItem(Click(4, 0, drag: true));
            rows.CommitTransaction();
            // With control held, row 9 is added as a second range instead of replacing the first.
            rows.RegisterItem(Click(9, -1, control: true));
            rows.RegisterItem(Click(9, 0, control: true, drag: true));
            rows.CommitTransaction();

            SelectionRangeList ranges = rows.GetSelectedRanges();
            Assert.Equal(2, ranges.Count);
            Assert.Equal(new[] { 2, 4, 9, 9 }, new[] { ranges[0].R1, ranges[0].R2, ranges[1].R1, ranges[1].R2 });
            // Row 5 falls between the two ranges, so it is not selected.
            Assert.False(rows.InRange(5, 0));

            // A plain click after the press ended starts over, even when it arrives as a drag item.
            rows.RegisterItem(Click(7, 0, drag: true));
            Assert.Single(rows.GetSelectedRanges());
            Assert.Equal(7, rows.GetSelectedRanges()[0].R2);
        }

        [Fact]
        public void RowBatchMakesOneRangeForEachRunOfAdjacentRows()
        {
            RowSelectionManager rows = new RowSelectionManager();
            // Rows arrive unordered as 9, 3, 2, 4. When the batch completes they are grouped into
            // runs of adjacent rows: 2–4 and 9–9.
            RowBatchRangeBuilder batch = new RowBatchRangeBuilder(rows);
            foreach (int row in new[] { 9, 3, 2, 4 })
            {
                batch.RegisterItem(row);
            }
            batch.CompleteBatchBuild();

            SelectionRangeList ranges = rows.GetSelectedRanges();
            Assert.Equal(new[] { 2, 4, 9, 9 }, new[] { ranges[0].R1, ranges[0].R2, ranges[1].R1, ranges[1].R2 });
        }

        [Fact]
        public void ListViewSelectionTogglesWithControlAndReportsTheRowClicked()
        {
            ListViewSelectionManager list = new ListViewSelectionManager();
            // The value -2 differs from every value the event reports here, so each assertion
            // shows a fresh report.
            int reported = -2;
            list.RangeChanged += delegate(object sender, RangeChangedEventArgs e) { reported = e.RowIndex; };

            list.RegisterItem(Click(1, 0));
            list.RegisterItem(Click(4, 0, shift: true));
            // A click on row 1 and a shift click on row 4 give one range per row, which is four.
            Assert.Equal(4, list.GetSelectedRanges().Count);
            list.RegisterItem(Click(2, 0, control: true));

            Assert.Equal(2, reported);
            Assert.False(list.InRange(2, 0));
            // Row 3 is still selected, and a column outside the clicked one still counts as in
            // range.
            Assert.True(list.InRange(3, 5));
            list.Clear();
            Assert.Equal(-1, reported);
        }

        [Fact]
        public void CopiedCellsPasteBackAsTheSameValues()
        {
            PipeTable from = new PipeTable("P-1", 0.1, "P-2", 0.2);
            PipeTable to = new PipeTable("A", 1.0, "B", 2.0);
            SelectionRangeList ranges = new SelectionRangeList();
            ranges.Add(new SelectionRange(0, 1, 0, 1));

            // Columns are separated by tabs and each row ends with a line break. Replace makes the
            // expected text use the platform's newline.
            new TabularClipboardCopy().CopyToClipboard(ranges, from, false, null);
            Assert.Equal("P-1\t0.1\r\nP-2\t0.2\r\n".Replace("\r\n", System.Environment.NewLine), Clipboard.GetText());

            // Pasting at the first cell overwrites both rows of the target table with the copied
            // values.
            new TabularClipboardCopy().PasteFromClipboard(new Point(0, 0), to, null);
            Assert.Equal("P-2", to.Pipes[1].Label);
            Assert.Equal(0.2, to.Pipes[1].Diameter);
        }
    }
}
