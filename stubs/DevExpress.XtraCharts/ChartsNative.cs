// Stand-in for DevExpress.Charts.Native: chart primitives shared by the chart engine: screen points,
// value ranges, the graphics and font wrappers the chart measures and draws with, and the computed
// grid and label data of an axis.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.Charts.Native
{
    /// <summary>
    /// Small immutable chart values and helpers. MinMaxValues orders its two bounds, so Delta is
    /// never negative. Casting a DiagramPoint to Point rounds each coordinate. GdiNativeGraphics
    /// draws through a GDI+ Graphics and makes and disposes a pen or brush for each call. Its
    /// DrawString turns the text about the centre of its bounds and then restores the graphics
    /// state. AxisGridData.Create puts major values at multiples of step, from the first at or
    /// above Min up to Max. After each it adds minorCount evenly spaced minor values that don't
    /// pass Max. The interlaced bands pair the major values 0 and 1, 2 and 3, and so on.
    /// </summary>
    public struct DiagramPoint
    {
        public static readonly DiagramPoint Zero = new DiagramPoint(0, 0);

        readonly double m_x;
        readonly double m_y;

        public DiagramPoint(double x, double y)
        {
            m_x = x;
            m_y = y;
        }

        public double X { get { return m_x; } }
        public double Y { get { return m_y; } }

        public DiagramPoint Offset(double dx, double dy)
        {
            return new DiagramPoint(m_x + dx, m_y + dy);
        }

        public static explicit operator Point(DiagramPoint point)
        {
            return new Point((int)Math.Round(point.m_x), (int)Math.Round(point.m_y));
        }
    }

    /// <summary>
    /// A range of axis values.
    /// </summary>
    public struct MinMaxValues
    {
        readonly double m_min;
        readonly double m_max;

        public MinMaxValues(double min, double max)
        {
            m_min = Math.Min(min, max);
            m_max = Math.Max(min, max);
        }

        public double Min { get { return m_min; } }
        public double Max { get { return m_max; } }
        public double Delta { get { return m_max - m_min; } }
    }

    public class NativeFont
    {
        readonly Font m_font;

        public NativeFont(Font font)
        {
            m_font = font;
        }

        public Font Font { get { return m_font; } }
    }

    /// <summary>
    /// What the chart measures and draws on.
    /// </summary>
    public interface INativeGraphics
    {
        SizeF MeasureString(string text, NativeFont font);
        void DrawLine(Color color, float thickness, PointF start, PointF end);
        void FillRectangle(Color color, RectangleF rect);
        void DrawString(string text, NativeFont font, Color color, RectangleF bounds, float angle);
    }

    /// <summary>
    /// INativeGraphics over a GDI+ graphics.
    /// </summary>
    public class GdiNativeGraphics : INativeGraphics
    {
        readonly Graphics m_graphics;

        public GdiNativeGraphics(Graphics graphics)
        {
            m_graphics = graphics;
        }

        public SizeF MeasureString(string text, NativeFont font)
        {
            return m_graphics.MeasureString(text ?? string.Empty, font.Font);
        }

        public void DrawLine(Color color, float thickness, PointF start, PointF end)
        {
            using (Pen pen = new Pen(color, thickness))
            {
                m_graphics.DrawLine(pen, start, end);
            }
        }

        public void FillRectangle(Color color, RectangleF rect)
        {
            using (SolidBrush brush = new SolidBrush(color))
            {
                m_graphics.FillRectangle(brush, rect);
            }
        }

        public void DrawString(string text, NativeFont font, Color color, RectangleF bounds, float angle)
        {
            using (SolidBrush brush = new SolidBrush(color))
            {
                System.Drawing.Drawing2D.GraphicsState state = m_graphics.Save();
                try
                {
                    PointF center = new PointF(bounds.Left + bounds.Width / 2f, bounds.Top + bounds.Height / 2f);
                    m_graphics.TranslateTransform(center.X, center.Y);
                    m_graphics.RotateTransform(-angle);
                    SizeF size = m_graphics.MeasureString(text, font.Font);
                    m_graphics.DrawString(text, font.Font, brush, -size.Width / 2f, -size.Height / 2f);
                }
                finally
                {
                    m_graphics.Restore(state);
                }
            }
        }
    }

    public class InterlacedData
    {
        readonly double m_near;
        readonly double m_far;

        public InterlacedData(double near, double far)
        {
            m_near = near;
            m_far = far;
        }

        public double Near { get { return m_near; } }
        public double Far { get { return m_far; } }
    }

    /// <summary>
    /// The values where an axis interval has major and minor grid lines and tick marks, and its
    /// interlaced bands (every other major step).
    /// </summary>
    public class AxisGridData
    {
        readonly List<double> m_values;
        readonly List<double> m_minorValues;
        readonly List<InterlacedData> m_interlacedData;

        public AxisGridData(IEnumerable<double> values, IEnumerable<double> minorValues)
        {
            m_values = new List<double>(values);
            m_minorValues = new List<double>(minorValues);
            m_interlacedData = new List<InterlacedData>();
            for (int i = 0; i + 1 < m_values.Count; i += 2)
            {
                m_interlacedData.Add(new InterlacedData(m_values[i], m_values[i + 1]));
            }
        }

        /// <summary>
        /// Grid data with a major line every step from min to max and count minor lines between.
        /// </summary>
        public static AxisGridData Create(MinMaxValues limits, double step, int minorCount)
        {
            List<double> values = new List<double>();
            List<double> minor = new List<double>();
            if (step > 0)
            {
                double first = Math.Ceiling(limits.Min / step) * step;
                for (double value = first; value <= limits.Max + step * 1e-9; value += step)
                {
                    values.Add(value);
                    for (int i = 1; i <= minorCount; i++)
                    {
                        double minorValue = value + step * i / (minorCount + 1);
                        if (minorValue <= limits.Max)
                        {
                            minor.Add(minorValue);
                        }
                    }
                }
            }
            return new AxisGridData(values, minor);
        }

        public IEnumerable<double> Values { get { return m_values; } }
        public IEnumerable<double> MinorValues { get { return m_minorValues; } }
        public IEnumerable<InterlacedData> InterlacedData { get { return m_interlacedData; } }
    }

    public class AxisTextItem
    {
        readonly double m_value;
        readonly string m_text;

        public AxisTextItem(double value, string text)
        {
            m_value = value;
            m_text = text ?? string.Empty;
        }

        public double Value { get { return m_value; } }
        public string Text { get { return m_text; } }
    }

    /// <summary>
    /// The label texts of an axis interval: the primary row and the staggered second row.
    /// </summary>
    public class AxisTextData
    {
        readonly AxisTextItem[] m_primaryItems;
        readonly AxisTextItem[] m_staggeredItems;

        public AxisTextData(AxisTextItem[] primaryItems, AxisTextItem[] staggeredItems)
        {
            m_primaryItems = primaryItems ?? new AxisTextItem[0];
            m_staggeredItems = staggeredItems ?? new AxisTextItem[0];
        }

        public AxisTextItem[] PrimaryItems { get { return m_primaryItems; } }
        public AxisTextItem[] StaggeredItems { get { return m_staggeredItems; } }
        public string[] PrimaryStrings { get { return Texts(m_primaryItems); } }
        public string[] StaggeredStrings { get { return Texts(m_staggeredItems); } }

        static string[] Texts(AxisTextItem[] items)
        {
            string[] texts = new string[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                texts[i] = items[i].Text;
            }
            return texts;
        }
    }

    public class DefaultSwitchException : Exception
    {
        public DefaultSwitchException()
            : base("Unexpected value in switch statement.")
        {
        }
    }
}
