// Stand-in for the axis model of DevExpress.XtraCharts: an axis with its line, tick marks, labels,
// title, grid lines and interlaced bands, each making the drawing commands for its computed view
// data. Sizes are in pixels.
using System;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.Charts.Native;
using DevExpress.XtraCharts.Native;

namespace DevExpress.XtraCharts
{
    /// <summary>
    /// The font and colour of a chart text.
    /// </summary>
    public interface ITextPropertiesProvider
    {
        Font Font { get; }
        Color TextColor { get; }
    }

    public class Axis
    {
        readonly bool m_vertical;
        readonly Tickmarks m_tickmarks = new Tickmarks();
        readonly AxisLabel m_label = new AxisLabel();
        readonly AxisTitle m_title = new AxisTitle();
        readonly GridLines m_gridLines = new GridLines();
        int m_thickness = 1;
        bool m_interlaced;
        bool m_scrollingEnabled;
        Color m_color = Color.FromArgb(90, 90, 90);
        Color m_interlacedColor = Color.FromArgb(240, 240, 240);

        public Axis(bool vertical)
        {
            m_vertical = vertical;
        }

        public bool Vertical { get { return m_vertical; } }
        public Tickmarks Tickmarks { get { return m_tickmarks; } }
        public AxisLabel Label { get { return m_label; } }
        public AxisTitle Title { get { return m_title; } }
        public GridLines GridLines { get { return m_gridLines; } }
        public int Thickness { get { return m_thickness; } set { m_thickness = Math.Max(1, value); } }
        public bool Interlaced { get { return m_interlaced; } set { m_interlaced = value; } }
        public bool ScrollingEnabled { get { return m_scrollingEnabled; } set { m_scrollingEnabled = value; } }
        public Color Color { get { return m_color; } set { m_color = value; } }
        public Color InterlacedColor { get { return m_interlacedColor; } set { m_interlacedColor = value; } }

        /// <summary>
        /// Which side of its anchor point a text of this axis lies on: below a horizontal axis,
        /// left of a vertical one.
        /// </summary>
        public NearTextPosition GetNearTextPosition()
        {
            return m_vertical ? NearTextPosition.Left : NearTextPosition.Bottom;
        }

        /// <summary>
        /// A vertical axis's title reads upwards.
        /// </summary>
        public int GetAxisTitleActualAngle()
        {
            return m_vertical ? 90 : 0;
        }

        /// <summary>
        /// How far a text of these bounds reaches away from the axis.
        /// </summary>
        public int GetTextSize(Rectangle bounds)
        {
            return m_vertical ? bounds.Width : bounds.Height;
        }

        public GraphicsCommand CreateLineGraphicsCommand(AxisLineViewData viewData)
        {
            return new FillRectangleGraphicsCommand(m_color, viewData.Bounds);
        }

        public GraphicsCommand CreateInterlacedGraphicsCommand(IEnumerable<ZPlaneRectangle> areas)
        {
            GraphicsCommand command = new ContainerGraphicsCommand();
            foreach (ZPlaneRectangle area in areas)
            {
                command.AddChildCommand(new FillRectangleGraphicsCommand(m_interlacedColor, area.Bounds));
            }
            return command;
        }
    }

    public class Tickmarks
    {
        bool m_visible = true;
        bool m_minorVisible = true;
        bool m_crossAxis;
        int m_length = 5;
        int m_minorLength = 2;
        int m_thickness = 1;
        Color m_color = Color.FromArgb(90, 90, 90);

        public bool Visible { get { return m_visible; } set { m_visible = value; } }
        public bool MinorVisible { get { return m_minorVisible; } set { m_minorVisible = value; } }
        public bool CrossAxis { get { return m_crossAxis; } set { m_crossAxis = value; } }
        public int Length { get { return m_length; } set { m_length = value; } }
        public int MinorLength { get { return m_minorLength; } set { m_minorLength = value; } }
        public int Thickness { get { return m_thickness; } set { m_thickness = value; } }
        public Color Color { get { return m_color; } set { m_color = value; } }

        /// <summary>
        /// The longest tick mark, which is how much room the tick marks take outside the axis.
        /// </summary>
        public int MaxLength
        {
            get { return m_minorVisible ? Math.Max(m_length, m_minorLength) : m_length; }
        }

        public GraphicsCommand CreateGraphicsCommand(TickmarksViewData viewData)
        {
            GraphicsCommand command = new ContainerGraphicsCommand();
            foreach (KeyValuePair<DiagramPoint, DiagramPoint> line in viewData.Lines)
            {
                command.AddChildCommand(new LineGraphicsCommand(m_color, m_thickness, line.Key, line.Value));
            }
            return command;
        }
    }

    public class AxisLabel : ITextPropertiesProvider
    {
        bool m_visible = true;
        Font m_font = new Font("Tahoma", 8.25f);
        Color m_textColor = Color.Black;
        int m_angle;

        public bool Visible { get { return m_visible; } set { m_visible = value; } }
        public Font Font { get { return m_font; } set { m_font = value; } }
        public Color TextColor { get { return m_textColor; } set { m_textColor = value; } }

        /// <summary>
        /// Rotation of the label texts in degrees, counter-clockwise.
        /// </summary>
        public int Angle { get { return m_angle; } set { m_angle = value; } }

        public GraphicsCommand CreateGraphicsCommand(AxisLabelViewData viewData)
        {
            GraphicsCommand command = new ContainerGraphicsCommand();
            foreach (RotatedTextPainterNearLine painter in viewData.Painters)
            {
                command.AddChildCommand(new TextGraphicsCommand(painter));
            }
            return command;
        }
    }

    public class AxisTitle : ITextPropertiesProvider
    {
        /// <summary>
        /// The title text starts empty in this stub; DevExpress gives a new axis title a default
        /// text, "Axis of arguments" or "Axis of values".
        /// </summary>
        string m_text = string.Empty;
        Font m_font = new Font("Tahoma", 9.75f, FontStyle.Bold);
        Color m_textColor = Color.Black;
        StringAlignment m_alignment = StringAlignment.Center;

        public string Text { get { return m_text; } set { m_text = value ?? string.Empty; } }
        public Font Font { get { return m_font; } set { m_font = value; } }
        public Color TextColor { get { return m_textColor; } set { m_textColor = value; } }
        public StringAlignment Alignment { get { return m_alignment; } set { m_alignment = value; } }
    }

    public class GridLinesAppearance
    {
        Color m_color = Color.FromArgb(200, 200, 200);
        Color m_minorColor = Color.FromArgb(230, 230, 230);
        int m_thickness = 1;

        public Color Color { get { return m_color; } set { m_color = value; } }
        public Color MinorColor { get { return m_minorColor; } set { m_minorColor = value; } }
        public int Thickness { get { return m_thickness; } set { m_thickness = value; } }
    }

    public class GridLines
    {
        /// <summary>
        /// Grid lines start visible on every axis in this stub; in DevExpress an X axis hides its
        /// grid lines by default and a Y axis shows them.
        /// </summary>
        bool m_visible = true;
        bool m_minorVisible;

        public bool Visible { get { return m_visible; } set { m_visible = value; } }
        public bool MinorVisible { get { return m_minorVisible; } set { m_minorVisible = value; } }

        public GraphicsCommand CreateMajorGraphicsCommand(IEnumerable<GridLineViewData> lines, GridLinesAppearance appearance)
        {
            return CreateCommand(lines, appearance.Color, appearance.Thickness);
        }

        public GraphicsCommand CreateMinorGraphicsCommand(IEnumerable<GridLineViewData> lines, GridLinesAppearance appearance)
        {
            return CreateCommand(lines, appearance.MinorColor, appearance.Thickness);
        }

        static GraphicsCommand CreateCommand(IEnumerable<GridLineViewData> lines, Color color, int thickness)
        {
            GraphicsCommand command = new ContainerGraphicsCommand();
            foreach (GridLineViewData line in lines)
            {
                command.AddChildCommand(new LineGraphicsCommand(color, thickness, line.NearEnd, line.FarEnd));
            }
            return command;
        }
    }
}
