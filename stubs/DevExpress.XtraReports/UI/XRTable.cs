// Stand-in for the table controls of DevExpress.XtraReports.UI. A table stacks its rows; a row's
// height is its own or, when not set, a share (by Weight) of the table height left over; a cell's
// width is its own or a share (by Weight) of the row width left over, and rows whose cells all have
// their own widths are scaled to the table width.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.XtraReports.UI
{
    public class XRTable : XRControl
    {
        readonly XRTableRowCollection m_rows;

        public XRTable()
        {
            m_rows = new XRTableRowCollection(this);
        }

        public XRTableRowCollection Rows
        {
            get { return m_rows; }
        }

        /// <summary>
        /// A table at bounds with rowCount rows of columnCount equal cells.
        /// </summary>
        public static XRTable CreateTable(Rectangle bounds, int rowCount, int columnCount)
        {
            XRTable table = new XRTable();
            table.Bounds = bounds;
            for (int i = 0; i < rowCount; i++)
            {
                XRTableRow row = new XRTableRow();
                for (int j = 0; j < columnCount; j++)
                {
                    row.Cells.Add(new XRTableCell());
                }
                table.Rows.Add(row);
            }
            return table;
        }

        /// <summary>
        /// Removes the column of this cell from every row; the table narrows by its width.
        /// </summary>
        public void DeleteColumn(XRTableCell cell)
        {
            XRTableRow cellRow = cell.Row;
            if (cellRow == null)
            {
                return;
            }
            int index = cellRow.Cells.IndexOf(cell);
            int width = cell.Width;
            foreach (XRTableRow row in Rows)
            {
                if (index < row.Cells.Count)
                {
                    row.Cells.Remove(row.Cells[index]);
                }
            }
            Width = Math.Max(0, Width - width);
        }

        /// <summary>
        /// The heights of the rows before any grows with its text.
        /// </summary>
        internal float[] GetRowHeights()
        {
            int count = m_rows.Count;
            float[] heights = new float[count];
            float fixedHeight = 0;
            double weights = 0;
            for (int i = 0; i < count; i++)
            {
                XRTableRow row = m_rows[i];
                if (row.HasOwnHeight)
                {
                    heights[i] = row.OwnHeight;
                    fixedHeight += heights[i];
                }
                else
                {
                    weights += row.Weight;
                }
            }
            if (weights > 0)
            {
                float left = Math.Max(0, Height - fixedHeight);
                for (int i = 0; i < count; i++)
                {
                    XRTableRow row = m_rows[i];
                    if (!row.HasOwnHeight)
                    {
                        heights[i] = (float)(left * row.Weight / weights);
                    }
                }
            }
            return heights;
        }
    }

    public class XRTableRow : XRControl
    {
        readonly XRTableCellCollection m_cells;
        int? m_height;
        int m_width = 100;
        double m_weight = 1;

        public XRTableRow()
        {
            m_cells = new XRTableCellCollection(this);
        }

        public XRTableCellCollection Cells
        {
            get { return m_cells; }
        }

        public XRTable Table
        {
            get { return Parent as XRTable; }
        }

        public double Weight
        {
            get { return m_weight; }
            set { m_weight = value; }
        }

        public override int Height
        {
            get
            {
                XRTable table = Table;
                if (m_height.HasValue || table == null)
                {
                    return m_height ?? 25;
                }
                return (int)Math.Round(table.GetRowHeights()[table.Rows.IndexOf(this)]);
            }
            set { m_height = value; }
        }

        public override int Width
        {
            get { return Table != null ? Table.Width : m_width; }
            set { m_width = value; }
        }

        internal bool HasOwnHeight
        {
            get { return m_height.HasValue; }
        }

        internal int OwnHeight
        {
            get { return m_height ?? 0; }
        }

        /// <summary>
        /// A row of the given size with cellCount equal cells.
        /// </summary>
        public static XRTableRow CreateRow(Size size, int cellCount)
        {
            XRTableRow row = new XRTableRow();
            row.Width = size.Width;
            row.Height = size.Height;
            for (int i = 0; i < cellCount; i++)
            {
                row.Cells.Add(new XRTableCell());
            }
            return row;
        }

        /// <summary>
        /// The widths of the cells for a row this wide.
        /// </summary>
        internal float[] GetCellWidths(float rowWidth)
        {
            int count = m_cells.Count;
            float[] widths = new float[count];
            float fixedWidth = 0;
            double weights = 0;
            for (int i = 0; i < count; i++)
            {
                XRTableCell cell = m_cells[i];
                if (cell.HasOwnWidth)
                {
                    widths[i] = cell.OwnWidth;
                    fixedWidth += widths[i];
                }
                else
                {
                    weights += cell.Weight;
                }
            }
            if (weights > 0)
            {
                float left = Math.Max(0, rowWidth - fixedWidth);
                for (int i = 0; i < count; i++)
                {
                    if (!m_cells[i].HasOwnWidth)
                    {
                        widths[i] = (float)(left * m_cells[i].Weight / weights);
                    }
                }
            }
            else if (fixedWidth > 0 && Math.Abs(fixedWidth - rowWidth) > 0.5f && Table != null)
            {
                for (int i = 0; i < count; i++)
                {
                    widths[i] = widths[i] * rowWidth / fixedWidth;
                }
            }
            return widths;
        }
    }

    public class XRTableCell : XRLabel
    {
        int? m_width;
        double m_weight = 1;

        public XRTableRow Row
        {
            get { return Parent as XRTableRow; }
        }

        public double Weight
        {
            get { return m_weight; }
            set { m_weight = value; }
        }

        public override int Width
        {
            get
            {
                XRTableRow row = Row;
                if (row == null)
                {
                    return m_width ?? 100;
                }
                return (int)Math.Round(row.GetCellWidths(row.Width)[row.Cells.IndexOf(this)]);
            }
            set { m_width = value; }
        }

        public override int Height
        {
            get { return Row != null ? Row.Height : base.Height; }
            set { base.Height = value; }
        }

        public override Point Location
        {
            get
            {
                XRTableRow row = Row;
                if (row == null)
                {
                    return base.Location;
                }
                float[] widths = row.GetCellWidths(row.Width);
                float left = 0;
                int index = row.Cells.IndexOf(this);
                for (int i = 0; i < index; i++)
                {
                    left += widths[i];
                }
                return new Point((int)Math.Round(left), 0);
            }
            set { base.Location = value; }
        }

        internal bool HasOwnWidth
        {
            get { return m_width.HasValue; }
        }

        internal int OwnWidth
        {
            get { return m_width ?? 0; }
        }

        public XRTableCell PreviousCell
        {
            get
            {
                XRTableRow row = Row;
                int index = row == null ? -1 : row.Cells.IndexOf(this);
                return index > 0 ? row.Cells[index - 1] : null;
            }
        }

        public XRTableCell NextCell
        {
            get
            {
                XRTableRow row = Row;
                int index = row == null ? -1 : row.Cells.IndexOf(this);
                return index >= 0 && index < row.Cells.Count - 1 ? row.Cells[index + 1] : null;
            }
        }
    }

    public class XRTableRowCollection : IEnumerable
    {
        readonly XRTable m_table;

        public XRTableRowCollection(XRTable table)
        {
            m_table = table;
        }

        public int Count
        {
            get { return m_table.Controls.Count; }
        }

        public XRTableRow this[int index]
        {
            get { return (XRTableRow)m_table.Controls[index]; }
        }

        public XRTableRow FirstRow
        {
            get { return Count > 0 ? this[0] : null; }
        }

        public XRTableRow LastRow
        {
            get { return Count > 0 ? this[Count - 1] : null; }
        }

        public void Add(XRTableRow row)
        {
            m_table.Controls.Add(row);
        }

        public void AddRange(XRTableRow[] rows)
        {
            foreach (XRTableRow row in rows)
            {
                Add(row);
            }
        }

        public void Remove(XRTableRow row)
        {
            m_table.Controls.Remove(row);
        }

        public void Clear()
        {
            m_table.Controls.Clear();
        }

        public int IndexOf(XRTableRow row)
        {
            return m_table.Controls.IndexOf(row);
        }

        public IEnumerator GetEnumerator()
        {
            return m_table.Controls.GetEnumerator();
        }
    }

    public class XRTableCellCollection : IEnumerable
    {
        readonly XRTableRow m_row;

        public XRTableCellCollection(XRTableRow row)
        {
            m_row = row;
        }

        public int Count
        {
            get { return m_row.Controls.Count; }
        }

        public XRTableCell this[int index]
        {
            get { return (XRTableCell)m_row.Controls[index]; }
        }

        public XRTableCell this[string name]
        {
            get { return (XRTableCell)m_row.Controls[name]; }
        }

        public void Add(XRTableCell cell)
        {
            m_row.Controls.Add(cell);
        }

        public void AddRange(XRTableCell[] cells)
        {
            foreach (XRTableCell cell in cells)
            {
                Add(cell);
            }
        }

        public void Remove(XRTableCell cell)
        {
            m_row.Controls.Remove(cell);
        }

        public void Clear()
        {
            m_row.Controls.Clear();
        }

        public int IndexOf(XRTableCell cell)
        {
            return m_row.Controls.IndexOf(cell);
        }

        public IEnumerator GetEnumerator()
        {
            return m_row.Controls.GetEnumerator();
        }
    }
}
