// Stand-in for the chart engine of DevExpress.XtraCharts.Native: axis intervals and their mapping
// of values onto the screen, the calculators and view data of the axis line and tick marks, rotated
// text placement, the diagram bounds correction and the drawing commands. Coordinates are pixels.
using System;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.Charts.Native;

namespace DevExpress.XtraCharts.Native
{
    /// <summary>
    /// AxisMapping splits the diagram's width, or its height for a vertical axis, among its
    /// intervals in proportion to their ranges: intervals 0–10 and 20–50 on a 400-pixel axis get
    /// 0–100 and 100–400. AxisIntervalMapping turns a value into a point on the bottom or left
    /// edge, or on the top or right edge when far is set. The calculators build the axis line and
    /// tick marks from it. These, like the label and title view data, report pixel bounds to a
    /// LimitsCorrection, which keeps the largest overhang past each edge and shrinks the diagram by
    /// it. A GraphicsCommand draws its own step before its children.
    /// </summary>
    public enum NearTextPosition
    {
        Left,
        Top,
        Right,
        Bottom
    }

    public enum AxisElementDirection
    {
        Outside,
        Inside
    }

    /// <summary>
    /// A stretch of an axis between two values (an axis with scale breaks has several).
    /// </summary>
    public class AxisInterval
    {
        readonly Axis m_axis;
        readonly MinMaxValues m_limits;

        public AxisInterval(Axis axis, MinMaxValues limits)
        {
            m_axis = axis;
            m_limits = limits;
        }

        public Axis Axis { get { return m_axis; } }
        public MinMaxValues Limits { get { return m_limits; } }
    }

    public class GridAndTextData
    {
        readonly AxisGridData m_gridData;
        readonly AxisTextData m_textData;

        public GridAndTextData(AxisGridData gridData, AxisTextData textData)
        {
            m_gridData = gridData;
            m_textData = textData;
        }

        public AxisGridData GridData { get { return m_gridData; } }
        public AxisTextData TextData { get { return m_textData; } }
    }

    /// <summary>
    /// Places an axis along an edge of the diagram: a horizontal axis on its bottom edge (values
    /// growing to the right), a vertical axis on its left edge (values growing upwards); its
    /// intervals share the edge in proportion to their ranges.
    /// </summary>
    public class AxisMapping
    {
        readonly Axis m_axis;
        readonly Rectangle m_diagram;
        readonly List<AxisInterval> m_intervals;

        public AxisMapping(Axis axis, Rectangle diagram, IEnumerable<AxisInterval> intervals)
        {
            m_axis = axis;
            m_diagram = diagram;
            m_intervals = new List<AxisInterval>(intervals);
        }

        public Rectangle Diagram { get { return m_diagram; } }

        /// <summary>
        /// The mapping of one interval of this axis; null for an interval of another axis.
        /// </summary>
        public AxisIntervalMapping CreateIntervalMapping(AxisInterval interval)
        {
            if (interval.Axis != m_axis || !m_intervals.Contains(interval))
            {
                return null;
            }
            double total = 0;
            double before = 0;
            foreach (AxisInterval item in m_intervals)
            {
                if (item == interval)
                {
                    before = total;
                }
                total += Math.Max(item.Limits.Delta, 0);
            }
            double length = m_axis.Vertical ? m_diagram.Height : m_diagram.Width;
            double start = total > 0 ? before / total * length : 0;
            double end = total > 0 ? (before + interval.Limits.Delta) / total * length : length;
            return new AxisIntervalMapping(interval, m_axis.Vertical, m_diagram, start, end);
        }
    }

    public class AxisIntervalMapping
    {
        readonly AxisInterval m_interval;
        readonly bool m_vertical;
        readonly Rectangle m_diagram;
        readonly double m_start;
        readonly double m_end;

        public AxisIntervalMapping(AxisInterval interval, bool vertical, Rectangle diagram, double start, double end)
        {
            m_interval = interval;
            m_vertical = vertical;
            m_diagram = diagram;
            m_start = start;
            m_end = end;
        }

        public MinMaxValues Limits { get { return m_interval.Limits; } }
        public bool Vertical { get { return m_vertical; } }

        /// <summary>
        /// Distance along the axis from its origin; infinities stand for the interval's ends.
        /// </summary>
        public double GetPositionOnAxis(double value)
        {
            if (double.IsNegativeInfinity(value))
            {
                return m_start;
            }
            if (double.IsPositiveInfinity(value))
            {
                return m_end;
            }
            MinMaxValues limits = Limits;
            double ratio = limits.Delta > 0 ? (value - limits.Min) / limits.Delta : 0;
            return m_start + ratio * (m_end - m_start);
        }

        /// <summary>
        /// The screen point at a value, moved along the axis and away from the diagram (a
        /// negative distance moves into it); far takes the opposite edge of the diagram.
        /// </summary>
        public DiagramPoint GetScreenPoint(double value, double offsetOnAxis, double distanceOut, bool far)
        {
            double along = GetPositionOnAxis(value) + offsetOnAxis;
            if (m_vertical)
            {
                double edge = far ? m_diagram.Right : m_diagram.Left;
                return new DiagramPoint(far ? edge + distanceOut : edge - distanceOut, m_diagram.Bottom - along);
            }
            double bottom = far ? m_diagram.Top : m_diagram.Bottom;
            return new DiagramPoint(m_diagram.Left + along, far ? bottom - distanceOut : bottom + distanceOut);
        }
    }

    public static class MappingHelper
    {
        public static DiagramPoint GetNearScreenPoint(AxisIntervalMapping mapping, double value, int offsetOnAxis, int offset)
        {
            return mapping.GetScreenPoint(value, offsetOnAxis, offset, false);
        }

        public static DiagramPoint GetFarScreenPoint(AxisIntervalMapping mapping, double value, int offsetOnAxis, int offset)
        {
            return mapping.GetScreenPoint(value, offsetOnAxis, offset, true);
        }
    }

    /// <summary>
    /// Base of the calculators of the parts of an axis that stand at a distance from its line:
    /// axisOffset (the axis's own offset) plus elementOffset (the room taken by the parts before
    /// this one), outward or inward.
    /// </summary>
    public abstract class AxisElementViewDataCalculator
    {
        readonly Axis m_axis;
        readonly int m_axisOffset;
        readonly int m_elementOffset;
        readonly AxisElementDirection m_direction;

        protected AxisElementViewDataCalculator(Axis axis, int axisOffset, int elementOffset, AxisElementDirection direction)
        {
            m_axis = axis;
            m_axisOffset = axisOffset;
            m_elementOffset = elementOffset;
            m_direction = direction;
        }

        protected Axis Axis { get { return m_axis; } }

        protected bool EnableScrolling { get { return m_axis.ScrollingEnabled; } }

        protected DiagramPoint GetScreenPoint(AxisIntervalMapping mapping, double value, int offsetOnAxis, int offset)
        {
            int distance = m_axisOffset + m_elementOffset + offset;
            return mapping.GetScreenPoint(value, offsetOnAxis, m_direction == AxisElementDirection.Outside ? distance : -distance, false);
        }
    }

    /// <summary>
    /// Corrects the diagram for the parts of the axes drawn outside it: how far they reach beyond
    /// each of its edges.
    /// </summary>
    public class LimitsCorrection
    {
        readonly Rectangle m_diagram;
        int m_left;
        int m_top;
        int m_right;
        int m_bottom;

        public LimitsCorrection(Rectangle diagram)
        {
            m_diagram = diagram;
        }

        public int Left { get { return m_left; } }
        public int Top { get { return m_top; } }
        public int Right { get { return m_right; } }
        public int Bottom { get { return m_bottom; } }

        public void Update(Rectangle bounds)
        {
            if (bounds.Width <= 0 && bounds.Height <= 0)
            {
                return;
            }
            m_left = Math.Max(m_left, m_diagram.Left - bounds.Left);
            m_top = Math.Max(m_top, m_diagram.Top - bounds.Top);
            m_right = Math.Max(m_right, bounds.Right - m_diagram.Right);
            m_bottom = Math.Max(m_bottom, bounds.Bottom - m_diagram.Bottom);
        }

        /// <summary>
        /// The diagram shrunk so that everything outside it fits in the original rectangle.
        /// </summary>
        public Rectangle GetCorrectedDiagram()
        {
            return Rectangle.FromLTRB(m_diagram.Left + m_left, m_diagram.Top + m_top,
                Math.Max(m_diagram.Left + m_left, m_diagram.Right - m_right), Math.Max(m_diagram.Top + m_top, m_diagram.Bottom - m_bottom));
        }
    }

    public class AxisLineViewData
    {
        readonly Rectangle m_bounds;

        public AxisLineViewData(Rectangle bounds)
        {
            m_bounds = bounds;
        }

        public Rectangle Bounds { get { return m_bounds; } }

        public void CalculateDiagramBoundsCorrection(LimitsCorrection correction)
        {
            correction.Update(m_bounds);
        }
    }

    public class AxisLineViewDataCalculator : AxisElementViewDataCalculator
    {
        public AxisLineViewDataCalculator(Axis axis, int axisOffset, int elementOffset)
            : base(axis, axisOffset, elementOffset, AxisElementDirection.Outside)
        {
        }

        /// <summary>
        /// The line is a band as thick as the axis, from one end of the interval to the other.
        /// </summary>
        public AxisLineViewData CalculateViewData(AxisIntervalMapping mapping)
        {
            Point start = (Point)GetScreenPoint(mapping, double.NegativeInfinity, 0, 0);
            Point end = (Point)GetScreenPoint(mapping, double.PositiveInfinity, 0, Axis.Thickness);
            return new AxisLineViewData(Rectangle.FromLTRB(Math.Min(start.X, end.X), Math.Min(start.Y, end.Y),
                Math.Max(Math.Max(start.X, end.X), Math.Min(start.X, end.X) + 1), Math.Max(Math.Max(start.Y, end.Y), Math.Min(start.Y, end.Y) + 1)));
        }
    }

    public class TickmarksViewData
    {
        readonly List<KeyValuePair<DiagramPoint, DiagramPoint>> m_lines;
        readonly int m_thickness;

        public TickmarksViewData(List<KeyValuePair<DiagramPoint, DiagramPoint>> lines, int thickness)
        {
            m_lines = lines;
            m_thickness = thickness;
        }

        public List<KeyValuePair<DiagramPoint, DiagramPoint>> Lines { get { return m_lines; } }

        public void CalculateDiagramBoundsCorrection(LimitsCorrection correction)
        {
            foreach (KeyValuePair<DiagramPoint, DiagramPoint> line in m_lines)
            {
                Point a = (Point)line.Key;
                Point b = (Point)line.Value;
                correction.Update(Rectangle.FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X) + m_thickness, Math.Max(a.Y, b.Y) + m_thickness));
            }
        }
    }

    /// <summary>
    /// Tick marks outside the axis: major ones at the grid values, shorter minor ones between.
    /// </summary>
    public class TickmarksViewDataCalculator : AxisElementViewDataCalculator
    {
        readonly AxisGridData m_gridData;

        public TickmarksViewDataCalculator(AxisGridData gridData, Axis axis, int axisOffset, int elementOffset)
            : this(gridData, axis, axisOffset, elementOffset, AxisElementDirection.Outside)
        {
        }

        protected TickmarksViewDataCalculator(AxisGridData gridData, Axis axis, int axisOffset, int elementOffset, AxisElementDirection direction)
            : base(axis, axisOffset, elementOffset, direction)
        {
            m_gridData = gridData;
        }

        public TickmarksViewData CalculateViewData(AxisIntervalMapping mapping)
        {
            List<KeyValuePair<DiagramPoint, DiagramPoint>> lines = new List<KeyValuePair<DiagramPoint, DiagramPoint>>();
            Tickmarks tickmarks = Axis.Tickmarks;
            foreach (double value in m_gridData.Values)
            {
                lines.Add(new KeyValuePair<DiagramPoint, DiagramPoint>(GetScreenPoint(mapping, value, 0, 0), GetScreenPoint(mapping, value, 0, tickmarks.Length)));
            }
            if (tickmarks.MinorVisible)
            {
                foreach (double value in m_gridData.MinorValues)
                {
                    lines.Add(new KeyValuePair<DiagramPoint, DiagramPoint>(GetScreenPoint(mapping, value, 0, 0), GetScreenPoint(mapping, value, 0, tickmarks.MinorLength)));
                }
            }
            return new TickmarksViewData(lines, tickmarks.Thickness);
        }
    }

    /// <summary>
    /// Tick marks that cross the axis into the diagram.
    /// </summary>
    public class CrossTickmarksViewDataCalculator : TickmarksViewDataCalculator
    {
        public CrossTickmarksViewDataCalculator(AxisGridData gridData, Axis axis, int axisOffset)
            : base(gridData, axis, -axisOffset, 0, AxisElementDirection.Inside)
        {
        }
    }

    /// <summary>
    /// A text turned by an angle and set beside its anchor point on the given side.
    /// </summary>
    public class RotatedTextPainterNearLine
    {
        readonly Point m_point;
        readonly string m_text;
        readonly SizeF m_textSize;
        readonly ITextPropertiesProvider m_properties;
        readonly NearTextPosition m_position;
        readonly float m_angle;
        readonly RectangleF m_bounds;

        public RotatedTextPainterNearLine(Point point, string text, SizeF textSize, ITextPropertiesProvider properties, NearTextPosition position, float angle, bool antialiasing)
        {
            m_point = point;
            m_text = text ?? string.Empty;
            m_textSize = textSize;
            m_properties = properties;
            m_position = position;
            m_angle = angle;
            double radians = angle * Math.PI / 180.0;
            float width = (float)(Math.Abs(textSize.Width * Math.Cos(radians)) + Math.Abs(textSize.Height * Math.Sin(radians)));
            float height = (float)(Math.Abs(textSize.Width * Math.Sin(radians)) + Math.Abs(textSize.Height * Math.Cos(radians)));
            switch (position)
            {
                case NearTextPosition.Left:
                    m_bounds = new RectangleF(point.X - width, point.Y - height / 2f, width, height);
                    break;
                case NearTextPosition.Right:
                    m_bounds = new RectangleF(point.X, point.Y - height / 2f, width, height);
                    break;
                case NearTextPosition.Top:
                    m_bounds = new RectangleF(point.X - width / 2f, point.Y - height, width, height);
                    break;
                default:
                    m_bounds = new RectangleF(point.X - width / 2f, point.Y, width, height);
                    break;
            }
        }

        public string Text { get { return m_text; } }
        public float Angle { get { return m_angle; } }
        public ITextPropertiesProvider Properties { get { return m_properties; } }
        public RectangleF Bounds { get { return m_bounds; } }

        /// <summary>
        /// The bounds grown outward to whole pixels.
        /// </summary>
        public Rectangle RoundedBounds
        {
            get
            {
                return Rectangle.FromLTRB((int)Math.Floor(m_bounds.Left), (int)Math.Floor(m_bounds.Top), (int)Math.Ceiling(m_bounds.Right), (int)Math.Ceiling(m_bounds.Bottom));
            }
        }
    }

    public class AxisLabelScrollingData
    {
        public AxisLabelScrollingData(Point firstPointForPrimaryLabels, Point lastPointForPrimaryLabels, Point firstPointForStaggeredLabels, Point lastPointForStaggeredLabels, Rectangle maxRectForPrimaryLabels, Rectangle maxRectForStaggeredLabels)
        {
            FirstPointForPrimaryLabels = firstPointForPrimaryLabels;
            LastPointForPrimaryLabels = lastPointForPrimaryLabels;
            FirstPointForStaggeredLabels = firstPointForStaggeredLabels;
            LastPointForStaggeredLabels = lastPointForStaggeredLabels;
            MaxRectForPrimaryLabels = maxRectForPrimaryLabels;
            MaxRectForStaggeredLabels = maxRectForStaggeredLabels;
        }

        public Point FirstPointForPrimaryLabels { get; private set; }
        public Point LastPointForPrimaryLabels { get; private set; }
        public Point FirstPointForStaggeredLabels { get; private set; }
        public Point LastPointForStaggeredLabels { get; private set; }
        public Rectangle MaxRectForPrimaryLabels { get; private set; }
        public Rectangle MaxRectForStaggeredLabels { get; private set; }
    }

    public class AxisLabelViewData
    {
        readonly List<RotatedTextPainterNearLine> m_painters;
        readonly int m_size;
        readonly AxisLabelScrollingData m_scrollingData;

        public AxisLabelViewData(IEnumerable<RotatedTextPainterNearLine> painters, int size, AxisLabelScrollingData scrollingData)
        {
            m_painters = new List<RotatedTextPainterNearLine>(painters);
            m_size = size;
            m_scrollingData = scrollingData;
        }

        public IList<RotatedTextPainterNearLine> Painters { get { return m_painters; } }

        /// <summary>
        /// How far the labels reach away from the axis.
        /// </summary>
        public int Size { get { return m_size; } }

        public AxisLabelScrollingData ScrollingData { get { return m_scrollingData; } }

        public void CalculateDiagramBoundsCorrection(LimitsCorrection correction)
        {
            foreach (RotatedTextPainterNearLine painter in m_painters)
            {
                correction.Update(painter.RoundedBounds);
            }
        }
    }

    public class AxisTitleViewData
    {
        readonly RotatedTextPainterNearLine m_painter;
        readonly Rectangle m_boundsForCorrection;
        readonly int m_size;

        public AxisTitleViewData(RotatedTextPainterNearLine painter, Rectangle boundsForCorrection, int size)
        {
            m_painter = painter;
            m_boundsForCorrection = boundsForCorrection;
            m_size = size;
        }

        public RotatedTextPainterNearLine Painter { get { return m_painter; } }
        public int Size { get { return m_size; } }

        public void CalculateDiagramBoundsCorrection(LimitsCorrection correction)
        {
            correction.Update(m_boundsForCorrection);
        }

        public GraphicsCommand CreateGraphicsCommand()
        {
            return new TextGraphicsCommand(m_painter);
        }
    }

    public class GridLineViewData
    {
        readonly DiagramPoint m_nearEnd;
        readonly DiagramPoint m_farEnd;

        public GridLineViewData(DiagramPoint nearEnd, DiagramPoint farEnd)
        {
            m_nearEnd = nearEnd;
            m_farEnd = farEnd;
        }

        public DiagramPoint NearEnd { get { return m_nearEnd; } }
        public DiagramPoint FarEnd { get { return m_farEnd; } }
    }

    /// <summary>
    /// A rectangle on the diagram's plane between two opposite corners.
    /// </summary>
    public class ZPlaneRectangle
    {
        readonly DiagramPoint m_corner1;
        readonly DiagramPoint m_corner2;

        public ZPlaneRectangle(DiagramPoint corner1, DiagramPoint corner2)
        {
            m_corner1 = corner1;
            m_corner2 = corner2;
        }

        public RectangleF Bounds
        {
            get
            {
                return RectangleF.FromLTRB((float)Math.Min(m_corner1.X, m_corner2.X), (float)Math.Min(m_corner1.Y, m_corner2.Y),
                    (float)Math.Max(m_corner1.X, m_corner2.X), (float)Math.Max(m_corner1.Y, m_corner2.Y));
            }
        }
    }

    /// <summary>
    /// A drawing step and the steps drawn after it.
    /// </summary>
    public abstract class GraphicsCommand
    {
        readonly List<GraphicsCommand> m_children = new List<GraphicsCommand>();

        public IList<GraphicsCommand> Children { get { return m_children; } }

        public void AddChildCommand(GraphicsCommand command)
        {
            if (command != null)
            {
                m_children.Add(command);
            }
        }

        public void Execute(INativeGraphics graphics)
        {
            ExecuteInternal(graphics);
            foreach (GraphicsCommand child in m_children)
            {
                child.Execute(graphics);
            }
        }

        protected abstract void ExecuteInternal(INativeGraphics graphics);
    }

    public class ContainerGraphicsCommand : GraphicsCommand
    {
        protected override void ExecuteInternal(INativeGraphics graphics)
        {
        }
    }

    public class LineGraphicsCommand : GraphicsCommand
    {
        readonly Color m_color;
        readonly int m_thickness;
        readonly DiagramPoint m_start;
        readonly DiagramPoint m_end;

        public LineGraphicsCommand(Color color, int thickness, DiagramPoint start, DiagramPoint end)
        {
            m_color = color;
            m_thickness = thickness;
            m_start = start;
            m_end = end;
        }

        protected override void ExecuteInternal(INativeGraphics graphics)
        {
            graphics.DrawLine(m_color, m_thickness, new PointF((float)m_start.X, (float)m_start.Y), new PointF((float)m_end.X, (float)m_end.Y));
        }
    }

    public class FillRectangleGraphicsCommand : GraphicsCommand
    {
        readonly Color m_color;
        readonly RectangleF m_rect;

        public FillRectangleGraphicsCommand(Color color, RectangleF rect)
        {
            m_color = color;
            m_rect = rect;
        }

        protected override void ExecuteInternal(INativeGraphics graphics)
        {
            graphics.FillRectangle(m_color, m_rect);
        }
    }

    public class TextGraphicsCommand : GraphicsCommand
    {
        readonly RotatedTextPainterNearLine m_painter;

        public TextGraphicsCommand(RotatedTextPainterNearLine painter)
        {
            m_painter = painter;
        }

        protected override void ExecuteInternal(INativeGraphics graphics)
        {
            ITextPropertiesProvider properties = m_painter.Properties;
            graphics.DrawString(m_painter.Text, new NativeFont(properties.Font), properties.TextColor, m_painter.Bounds, m_painter.Angle);
        }
    }
}
