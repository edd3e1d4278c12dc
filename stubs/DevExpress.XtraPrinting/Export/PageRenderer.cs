// Part of the DevExpress.XtraPrinting stand-in: draws document pages onto bitmaps, and reads the
// text of the pages as rows and columns for the tabular exports.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Globalization;

namespace DevExpress.XtraPrinting.Export
{
    public static class PageRenderer
    {
        /// <summary>
        /// The whole sheet at the given resolution (dots per inch), on white.
        /// </summary>
        public static Bitmap Render(Page page, float dpi)
        {
            int width = Math.Max(1, (int)Math.Ceiling(page.PageSize.Width * dpi / GraphicsDpi.HundredthsOfAnInch));
            int height = Math.Max(1, (int)Math.Ceiling(page.PageSize.Height * dpi / GraphicsDpi.HundredthsOfAnInch));
            Bitmap bitmap = new Bitmap(width, height);
            bitmap.SetResolution(dpi, dpi);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
                Draw(graphics, page, dpi / GraphicsDpi.HundredthsOfAnInch);
            }
            return bitmap;
        }

        /// <summary>
        /// Draws the page with its top-left corner at the graphics' origin, scale pixels to a
        /// hundredth of an inch.
        /// </summary>
        public static void Draw(Graphics graphics, Page page, float scale)
        {
            GraphicsState state = graphics.Save();
            try
            {
                graphics.PageUnit = GraphicsUnit.Pixel;
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.ScaleTransform(scale, scale);
                page.Draw(graphics);
            }
            finally
            {
                graphics.Restore(state);
            }
        }
    }

    /// <summary>
    /// The text of a document laid out as a grid: one row per line of text bricks that share a
    /// top, one column per distinct left edge.
    /// </summary>
    public class TextGrid
    {
        const float Tolerance = 2f;

        readonly List<SortedDictionary<int, TextBrick>> m_rows = new List<SortedDictionary<int, TextBrick>>();
        readonly List<int> m_pageStarts = new List<int>();
        readonly List<float> m_columns = new List<float>();

        public TextGrid(Document document)
        {
            List<List<TextBrick>> lines = new List<List<TextBrick>>();
            foreach (Page page in document.Pages)
            {
                m_pageStarts.Add(lines.Count);
                PSPage psPage = page as PSPage;
                if (psPage == null)
                {
                    continue;
                }
                List<TextBrick> bricks = new List<TextBrick>();
                foreach (Brick brick in psPage.Bricks)
                {
                    TextBrick textBrick = brick as TextBrick;
                    if (textBrick != null && textBrick.Text.Length > 0)
                    {
                        bricks.Add(textBrick);
                        AddColumn(textBrick.Rect.Left);
                    }
                }
                bricks.Sort(delegate(TextBrick x, TextBrick y)
                {
                    int result = x.Rect.Top.CompareTo(y.Rect.Top);
                    return result != 0 ? result : x.Rect.Left.CompareTo(y.Rect.Left);
                });
                List<TextBrick> line = null;
                float lineTop = float.MinValue;
                foreach (TextBrick brick in bricks)
                {
                    if (line == null || brick.Rect.Top - lineTop > Tolerance)
                    {
                        line = new List<TextBrick>();
                        lines.Add(line);
                        lineTop = brick.Rect.Top;
                    }
                    line.Add(brick);
                }
            }
            m_columns.Sort();
            foreach (List<TextBrick> line in lines)
            {
                SortedDictionary<int, TextBrick> row = new SortedDictionary<int, TextBrick>();
                foreach (TextBrick brick in line)
                {
                    int column = ColumnOf(brick.Rect.Left);
                    while (row.ContainsKey(column))
                    {
                        column++;
                    }
                    row[column] = brick;
                }
                m_rows.Add(row);
            }
        }

        void AddColumn(float left)
        {
            foreach (float column in m_columns)
            {
                if (Math.Abs(column - left) <= Tolerance)
                {
                    return;
                }
            }
            m_columns.Add(left);
        }

        int ColumnOf(float left)
        {
            for (int i = 0; i < m_columns.Count; i++)
            {
                if (Math.Abs(m_columns[i] - left) <= Tolerance)
                {
                    return i;
                }
            }
            return m_columns.Count;
        }

        public List<SortedDictionary<int, TextBrick>> Rows
        {
            get { return m_rows; }
        }

        public int ColumnCount
        {
            get { return m_columns.Count; }
        }

        /// <summary>
        /// Whether the row at this index is the first row of a page after the first.
        /// </summary>
        public bool StartsPage(int rowIndex)
        {
            return rowIndex > 0 && m_pageStarts.IndexOf(rowIndex) > 0;
        }

        public static string CellText(TextBrick brick)
        {
            return brick.Text.Replace("\r\n", "\n").Replace('\r', '\n');
        }

        public static bool IsNumber(string text, out double value)
        {
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }
    }
}
