// Stand-in for Steema TeeChart (outside chart library): the kinds of series the parts draw: lines,
// points, areas, bars, bubbles, high-low bands and shapes, with their pointers and marks.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Steema.TeeChart.Drawing;

namespace Steema.TeeChart.Styles
{
	public enum PointerStyles
	{
		Rectangle,
		Circle,
		Triangle,
		DownTriangle,
		Cross,
		DiagCross,
		Star,
		Diamond,
		SmallDot,
		Nothing,
		None
	}

	public enum MarksStyles
	{
		Value,
		Percent,
		Label,
		LabelPercent,
		LabelValue,
		Legend,
		PercentTotal,
		LabelPercentTotal,
		XValue,
		XY
	}

	public enum ArrowHeadStyles
	{
		None,
		Line,
		Solid
	}

	public enum MultiBars
	{
		None,
		Side,
		Stacked,
		Stacked100,
		SideAll,
		SelfStack
	}

	public enum CustomStack
	{
		None,
		Overlap,
		Stack,
		Stack100
	}

	/// <summary>The symbol drawn at each point.</summary>
	public class SeriesPointer : TeeBase
	{
		readonly Series m_series;

		public SeriesPointer(Chart c, Series s) : base(c)
		{
			m_series = s;
			HorizSize = 4;
			VertSize = 4;
			Style = PointerStyles.Rectangle;
			Brush = new ChartBrush(c, Color.Empty);
			Pen = new ChartPen(c, Color.Black);
			Visible = true;
			Dark3D = true;
		}

		public bool Visible { get; set; }
		public PointerStyles Style { get; set; }
		public int HorizSize { get; set; }
		public int VertSize { get; set; }
		public ChartBrush Brush { get; private set; }
		public ChartPen Pen { get; private set; }
		public bool Dark3D { get; set; }
		public bool Draw3D { get; set; }

		public Color Color
		{
			get { return Brush.Color.IsEmpty ? m_series.Color : Brush.Color; }
			set { Brush.Color = value; }
		}

		/// <summary>Draws the symbol centred on (x, y).</summary>
		public void Draw(Graphics3D g, int x, int y, Color color)
		{
			// Dark3D and Draw3D are never read here, so this stub always draws a flat symbol,
			// unlike TeeChart, which shades or extrudes pointers when the chart is shown in 3D.
			Graphics graphics = g.Graphics;
			Rectangle r = Rectangle.FromLTRB(x - HorizSize, y - VertSize, x + HorizSize, y + VertSize);
			Point[] up = { new Point(x, r.Top), new Point(r.Right, r.Bottom), new Point(r.Left, r.Bottom) };
			Point[] down = { new Point(r.Left, r.Top), new Point(r.Right, r.Top), new Point(x, r.Bottom) };
			Point[] diamond = { new Point(x, r.Top), new Point(r.Right, y), new Point(x, r.Bottom), new Point(r.Left, y) };
			using (Brush brush = new SolidBrush(Brush.Color.IsEmpty ? color : Brush.Color))
			using (Pen pen = Pen.CreatePen())
			{
				switch (Style)
				{
					case PointerStyles.Nothing:
					case PointerStyles.None:
						break;
					case PointerStyles.Circle:
						graphics.FillEllipse(brush, r);
						if (Pen.Visible) graphics.DrawEllipse(pen, r);
						break;
					case PointerStyles.Triangle:
						graphics.FillPolygon(brush, up);
						if (Pen.Visible) graphics.DrawPolygon(pen, up);
						break;
					case PointerStyles.DownTriangle:
						graphics.FillPolygon(brush, down);
						if (Pen.Visible) graphics.DrawPolygon(pen, down);
						break;
					case PointerStyles.Diamond:
						graphics.FillPolygon(brush, diamond);
						if (Pen.Visible) graphics.DrawPolygon(pen, diamond);
						break;
					case PointerStyles.Cross:
					case PointerStyles.Star:
						using (Pen line = new Pen(Brush.Color.IsEmpty ? color : Brush.Color))
						{
							graphics.DrawLine(line, r.Left, y, r.Right, y);
							graphics.DrawLine(line, x, r.Top, x, r.Bottom);
							if (Style == PointerStyles.Star)
							{
								graphics.DrawLine(line, r.Left, r.Top, r.Right, r.Bottom);
								graphics.DrawLine(line, r.Left, r.Bottom, r.Right, r.Top);
							}
						}
						break;
					case PointerStyles.DiagCross:
						using (Pen line = new Pen(Brush.Color.IsEmpty ? color : Brush.Color))
						{
							graphics.DrawLine(line, r.Left, r.Top, r.Right, r.Bottom);
							graphics.DrawLine(line, r.Left, r.Bottom, r.Right, r.Top);
						}
						break;
					case PointerStyles.SmallDot:
						graphics.FillRectangle(brush, x - 1, y - 1, 2, 2);
						break;
					default:
						graphics.FillRectangle(brush, r);
						if (Pen.Visible) graphics.DrawRectangle(pen, r);
						break;
				}
			}
		}
	}

	/// <summary>The line from a mark to its point, with a pointer symbol at the point.</summary>
	public class Callout : SeriesPointer
	{
		public Callout(Series s) : base(null, s)
		{
			Visible = true;
			Length = 8;
			Style = PointerStyles.Nothing;
		}

		public ArrowHeadStyles ArrowHead { get; set; }
		public int ArrowHeadSize { get; set; }
		public int Length { get; set; }
		public int Distance { get; set; }
	}

	/// <summary>The texts shown next to the points.</summary>
	public class SeriesMarks : TextShape
	{
		readonly Series m_series;

		public SeriesMarks(Series s) : base(null)
		{
			m_series = s;
			Visible = false;
			Style = MarksStyles.LabelValue;
			Brush.Visible = true;
			Brush.Color = Color.LightYellow;
			Pen.Visible = true;
			Callout = new Callout(s);
			Arrow = new ChartPen(null, Color.White);
			Symbol = new TextShape(null);
			ArrowLength = 8;
		}

		public MarksStyles Style { get; set; }
		public Callout Callout { get; private set; }
		public ChartPen Arrow { get; private set; }
		public TextShape Symbol { get; private set; }
		public int ArrowLength
		{
			get { return Callout.Length; }
			set { Callout.Length = value; }
		}
		public bool MultiLine { get; set; }

		/// <summary>Where a dragged mark was moved to, by point index.</summary>
		public Dictionary<int, Point> Positions { get; } = new Dictionary<int, Point>();

		internal string Text(Series series, int index)
		{
			string label = index < series.Labels.Count ? series.Labels[index] : "";
			string value = series.YValues[index].ToString(series.ValueFormat);
			switch (Style)
			{
				case MarksStyles.Label:
					return string.IsNullOrEmpty(label) ? value : label;
				case MarksStyles.LabelValue:
					return string.IsNullOrEmpty(label) ? value : label + " " + value;
				case MarksStyles.XValue:
					return series.XValues[index].ToString(series.ValueFormat);
				case MarksStyles.XY:
					return series.XValues[index].ToString(series.ValueFormat) + " " + value;
				// The Percent, PercentTotal, LabelPercent, LabelPercentTotal and Legend styles all
				// fall through to the plain y value in this stub, unlike TeeChart, which shows
				// percentages or the legend text for them.
				default:
					return value;
			}
		}

		internal Rectangle MarkBounds(Graphics3D g, Series series, int index)
		{
			string text = series.MarkText(index);
			g.Font = Font;
			Size size = new Size(g.TextWidth(text) + 4, g.TextHeight(text) + 2);
			Point position;
			if (!Positions.TryGetValue(index, out position))
				position = new Point(series.CalcXPos(index) - size.Width / 2, series.CalcYPos(index) - ArrowLength - size.Height);
			return new Rectangle(position, size);
		}

		internal void Draw(Graphics3D g, Series series)
		{
			for (int i = 0; i < series.Count; i++)
			{
				if (double.IsNaN(series.YValues[i]) || (series.firstVisible >= 0 && (i < series.firstVisible || i > series.lastVisible)))
					continue;
				string text = series.MarkText(i);
				if (string.IsNullOrEmpty(text))
					continue;
				Rectangle r = MarkBounds(g, series, i);
				Point point = new Point(series.CalcXPos(i), series.CalcYPos(i));
				if (Callout.Visible && ArrowLength > 0)
				{
					using (Pen pen = new Pen(Arrow.Color == Color.White ? Color.Gray : Arrow.Color))
						g.Graphics.DrawLine(pen, point.X, point.Y, r.Left + r.Width / 2, r.Bottom);
					Callout.Draw(g, point.X, point.Y, Callout.Brush.Color.IsEmpty ? Color.Black : Callout.Brush.Color);
				}
				if (!Transparent && Brush.Visible)
					using (Brush brush = Brush.CreateBrush(r))
						g.Graphics.FillRectangle(brush, r);
				if (!Transparent && Pen.Visible)
					using (Pen pen = Pen.CreatePen())
						g.Graphics.DrawRectangle(pen, r);
				using (Brush text1 = new SolidBrush(Font.Color))
					g.Graphics.DrawString(text, Font.DrawingFont, text1, r.Left + 2, r.Top + 1);
			}
		}
	}

	/// <summary>A series drawn with a line pen.</summary>
	public abstract class BaseLine : Series
	{
		protected BaseLine(Chart c) : base(c)
		{
			LinePen = new ChartPen(c, Color.Empty);
		}

		public ChartPen LinePen { get; private set; }

		protected Color LineColor(Color color)
		{
			return LinePen.Color.IsEmpty ? color : LinePen.Color;
		}
	}

	/// <summary>A series whose points carry a pointer symbol.</summary>
	public abstract class CustomPoint : BaseLine
	{
		protected CustomPoint(Chart c) : base(c)
		{
			Pointer = new SeriesPointer(c, this);
		}

		public SeriesPointer Pointer { get; private set; }
		public CustomStack Stacked { get; set; }

		protected void DrawPointers(Graphics3D g)
		{
			if (!Pointer.Visible)
				return;
			for (int i = 0; i < Count; i++)
				if (!double.IsNaN(YValues[i]))
					Pointer.Draw(g, CalcXPos(i), CalcYPos(i), ValueColor(i));
		}
	}

	/// <summary>A series drawn as a line through its points, optionally as stairs.</summary>
	public abstract class Custom : CustomPoint
	{
		protected Custom(Chart c) : base(c)
		{
			Brush = new ChartBrush(c, Color.Empty);
			OutLine = new ChartPen(c, Color.Black);
			OutLine.Visible = false;
			ClickableLine = true;
		}

		public bool Stairs { get; set; }
		public ChartBrush Brush { get; private set; }
		public ChartPen OutLine { get; private set; }
		public bool ClickableLine { get; set; }
		public bool ColorEachLine { get; set; }

		public int Transparency
		{
			get { return LinePen.Transparency; }
			set { LinePen.Transparency = value; }
		}

		/// <summary>The pixel points of the line, with stairs steps; a point without value starts a new part.</summary>
		protected List<List<Point>> LineParts()
		{
			List<List<Point>> parts = new List<List<Point>>();
			List<Point> part = null;
			for (int i = 0; i < Count; i++)
			{
				if (double.IsNaN(YValues[i]) || double.IsInfinity(YValues[i]))
				{
					part = null;
					continue;
				}
				Point p = new Point(CalcXPos(i), CalcYPos(i));
				if (part == null)
				{
					part = new List<Point>();
					parts.Add(part);
				}
				else if (Stairs)
				{
					Point last = part[part.Count - 1];
					part.Add(new Point(p.X, last.Y));
				}
				part.Add(p);
			}
			return parts;
		}

		protected void DrawLines(Graphics3D g, List<List<Point>> parts)
		{
			if (!LinePen.Visible)
				return;
			foreach (List<Point> part in parts)
			{
				if (part.Count < 2)
					continue;
				using (Pen pen = LinePen.CreatePen())
				{
					pen.Color = Graphics3D.WithTransparency(LineColor(Color), LinePen.Transparency);
					if (OutLine.Visible)
						using (Pen outline = new Pen(OutLine.Color, pen.Width + 2 * Math.Max(1, OutLine.Width)))
							g.Graphics.DrawLines(outline, part.ToArray());
					if (ColorEachLine || ColorEach)
						for (int i = 1; i < part.Count; i++)
						{
							pen.Color = ValueColor(Math.Min(Count - 1, i));
							g.Graphics.DrawLine(pen, part[i - 1], part[i]);
						}
					else
						g.Graphics.DrawLines(pen, part.ToArray());
				}
			}
		}
	}

	public class Line : Custom
	{
		public Line() : this(null)
		{
		}

		public Line(Chart c) : base(c)
		{
			Pointer.Visible = false;
		}

		protected override void DrawValues(Graphics3D g)
		{
			DrawLines(g, LineParts());
			DrawPointers(g);
		}
	}

	public class Points : CustomPoint
	{
		public Points() : this(null)
		{
		}

		public Points(Chart c) : base(c)
		{
			XValues.Order = ValueListOrder.None;
		}

		protected override void DrawValues(Graphics3D g)
		{
			DrawPointers(g);
		}
	}

	/// <summary>Points drawn as circles whose size comes from a third value.</summary>
	public class Bubble : Points
	{
		public Bubble() : this(null)
		{
		}

		public Bubble(Chart c) : base(c)
		{
			RadiusValues = new ValueList(this, "Radius");
			Pointer.Style = PointerStyles.Circle;
		}

		internal ValueList RadiusValues { get; private set; }

		public int Add(double x, double y, double radius, string text, Color color)
		{
			int index = Add(x, y, text, color);
			RadiusValues.Items.Insert(index, radius);
			return index;
		}

		public override void Clear()
		{
			RadiusValues.Clear();
			base.Clear();
		}

		public override void Delete(int index)
		{
			if (index < RadiusValues.Count)
				RadiusValues.Items.RemoveAt(index);
			base.Delete(index);
		}

		protected override void DrawValues(Graphics3D g)
		{
			Axis v = GetVertAxis;
			for (int i = 0; i < Count; i++)
			{
				if (double.IsNaN(YValues[i]))
					continue;
				double radius = i < RadiusValues.Count ? RadiusValues[i] : 0;
				int r = Math.Max(Pointer.HorizSize, Math.Abs(v.CalcYPosValue(YValues[i] + radius) - v.CalcYPosValue(YValues[i])));
				int x = CalcXPos(i), y = CalcYPos(i);
				using (Brush brush = new SolidBrush(ValueColor(i)))
					g.Graphics.FillEllipse(brush, x - r, y - r, 2 * r, 2 * r);
			}
		}
	}

	/// <summary>A line with the area between it and the axis (or Origin) filled.</summary>
	public class Area : Custom
	{
		public Area() : this(null)
		{
		}

		public Area(Chart c) : base(c)
		{
			AreaLines = new ChartPen(c, Color.Black);
			AreaLines.Visible = false;
			AreaBrush = new ChartBrush(c, Color.Empty);
			Gradient = new Gradient(c);
			TopGradient = new Gradient(c);
			Pointer.Visible = false;
		}

		public ChartPen AreaLines { get; private set; }
		public ChartBrush AreaBrush { get; private set; }
		public Gradient Gradient { get; private set; }
		/// <summary>The fill's gradient above the line (kept, not drawn).</summary>
		public Gradient TopGradient { get; private set; }
		public MultiAreas MultiArea { get; set; }
		public bool UseOrigin { get; set; }
		public double Origin { get; set; }

		protected override void DrawValues(Graphics3D g)
		{
			Axis v = GetVertAxis;
			// MultiArea is never read here, so Stacked and Stacked100 areas are each filled from
			// the axis or Origin and overlap, unlike TeeChart, which stacks each area on the ones
			// before it.
			int bottom = UseOrigin ? v.CalcYPosValue(Origin) : (v.Inverted ? v.IStartPos : v.IEndPos);
			List<List<Point>> parts = LineParts();
			foreach (List<Point> part in parts)
			{
				if (part.Count < 2)
					continue;
				List<Point> polygon = new List<Point>(part);
				polygon.Add(new Point(part[part.Count - 1].X, bottom));
				polygon.Add(new Point(part[0].X, bottom));
				Color color = AreaBrush.Color.IsEmpty ? (Brush.Color.IsEmpty ? Color : Brush.Color) : AreaBrush.Color;
				int transparency = Math.Max(Transparency, AreaBrush.Transparency);
				Rectangle bounds = Rectangle.FromLTRB(part[0].X, v.IStartPos, Math.Max(part[0].X + 1, part[part.Count - 1].X), Math.Max(v.IStartPos + 1, v.IEndPos));
				using (Brush brush = Gradient.Visible || AreaBrush.Gradient.Visible
					? (Gradient.Visible ? Gradient : AreaBrush.Gradient).CreateBrush(bounds, color)
					: new SolidBrush(Graphics3D.WithTransparency(color, transparency)))
					g.Graphics.FillPolygon(brush, polygon.ToArray());
				if (AreaLines.Visible)
					using (Pen pen = AreaLines.CreatePen())
						foreach (Point p in part)
							g.Graphics.DrawLine(pen, p.X, p.Y, p.X, bottom);
			}
			DrawLines(g, parts);
			DrawPointers(g);
		}
	}

	public enum MultiAreas
	{
		None,
		Stacked,
		Stacked100
	}

	/// <summary>Bars from the axis (or Origin) up to each value; bar series side by side share the room.</summary>
	public class CustomBar : Series
	{
		protected CustomBar(Chart c) : base(c)
		{
			BarWidthPercent = 70;
			MultiBar = MultiBars.Side;
			SideMargins = true;
			Brush = new ChartBrush(c, Color.Empty);
			Pen = new ChartPen(c, Color.Black);
		}

		public int BarWidthPercent { get; set; }
		public MultiBars MultiBar { get; set; }
		public bool SideMargins { get; set; }
		public bool UseOrigin { get; set; }
		public double Origin { get; set; }
		public ChartBrush Brush { get; private set; }
		public ChartPen Pen { get; private set; }
		public Gradient Gradient
		{
			get { return Brush.Gradient; }
		}

		protected override void DrawValues(Graphics3D g)
		{
			List<CustomBar> side = new List<CustomBar>();
			foreach (Series series in chart.Series)
				if (series is CustomBar && series.Visible)
					side.Add((CustomBar)series);
			// Stacked, Stacked100 and SelfStack are not handled in this stub: every bar is drawn
			// from the axis or Origin at place 0, so the bars overlap, unlike TeeChart, which
			// stacks them on one another.
			bool sideBySide = MultiBar == MultiBars.Side || MultiBar == MultiBars.SideAll;
			int place = sideBySide ? side.IndexOf(this) : 0;
			int shares = sideBySide ? Math.Max(1, side.Count) : 1;

			Axis h = GetHorizAxis, v = GetVertAxis;
			double step = double.MaxValue;
			for (int i = 1; i < Count; i++)
				step = Math.Min(step, Math.Abs(XValues[i] - XValues[i - 1]));
			int slot = Count > 1 && step > 0 && step < double.MaxValue
				? Math.Abs(h.CalcXPosValue(XValues[0] + step) - h.CalcXPosValue(XValues[0]))
				: Math.Abs(h.IEndPos - h.IStartPos) / Math.Max(2, Count + 1);
			int width = Math.Max(1, slot * BarWidthPercent / 100 / shares);
			int bottom = UseOrigin ? v.CalcYPosValue(Origin) : v.IEndPos;
			for (int i = 0; i < Count; i++)
			{
				if (double.IsNaN(YValues[i]))
					continue;
				int x = CalcXPos(i) - width * shares / 2 + place * width;
				int y = CalcYPos(i);
				Rectangle r = Rectangle.FromLTRB(x, Math.Min(y, bottom), x + width, Math.Max(y, bottom));
				using (Brush brush = new SolidBrush(Brush.Color.IsEmpty ? ValueColor(i) : Brush.Color))
					g.Graphics.FillRectangle(brush, r);
				if (Pen.Visible)
					using (Pen pen = Pen.CreatePen())
						g.Graphics.DrawRectangle(pen, r);
			}
		}
	}

	public class Bar : CustomBar
	{
		public Bar() : this(null)
		{
		}

		public Bar(Chart c) : base(c)
		{
		}
	}

	/// <summary>A band between a high and a low value at each x.</summary>
	public class HighLow : Series
	{
		public HighLow() : this(null)
		{
		}

		public HighLow(Chart c) : base(c)
		{
			LowValues = new ValueList(this, "Low");
			HighPen = new ChartPen(c, Color.Empty);
			LowPen = new ChartPen(c, Color.Empty);
			Pen = new ChartPen(c, Color.Empty);
			HighBrush = new ChartBrush(c, Color.Empty);
			LowBrush = new ChartBrush(c, Color.Empty);
			HighBrush.Visible = false;
			LowBrush.Visible = false;
		}

		/// <summary>The low values; the high values are the y values.</summary>
		internal ValueList LowValues { get; private set; }
		public ChartPen HighPen { get; private set; }
		public ChartPen LowPen { get; private set; }
		/// <summary>The pen of the line joining each point's high and low value.</summary>
		public ChartPen Pen { get; private set; }
		public ChartBrush HighBrush { get; private set; }
		public ChartBrush LowBrush { get; private set; }

		public int Add(double x, double high, double low)
		{
			int index = Add(x, high);
			LowValues.Items[index] = low;
			return index;
		}

		/// <summary>A point added with one value (Add(x, y)) has the high value y and a low of 0.</summary>
		protected override void InsertPoint(int index, double x, double y, string text, Color color)
		{
			base.InsertPoint(index, x, y, text, color);
			LowValues.Items.Insert(index, 0);
		}

		public override void Clear()
		{
			LowValues.Clear();
			base.Clear();
		}

		public override double MinYValue()
		{
			return Math.Min(YValues.Minimum, LowValues.Minimum);
		}

		public override double MaxYValue()
		{
			return Math.Max(YValues.Maximum, LowValues.Maximum);
		}

		protected override void DrawValues(Graphics3D g)
		{
			Axis v = GetVertAxis;
			for (int i = 1; i < Count; i++)
			{
				Point h0 = new Point(CalcXPos(i - 1), CalcYPos(i - 1)), h1 = new Point(CalcXPos(i), CalcYPos(i));
				Point l0 = new Point(h0.X, v.CalcYPosValue(LowValues[i - 1])), l1 = new Point(h1.X, v.CalcYPosValue(LowValues[i]));
				if (HighBrush.Visible || LowBrush.Visible)
				{
					Color color = HighBrush.Visible ? (HighBrush.Color.IsEmpty ? Color : HighBrush.Color) : (LowBrush.Color.IsEmpty ? Color : LowBrush.Color);
					using (Brush brush = new SolidBrush(color))
						g.Graphics.FillPolygon(brush, new[] { h0, h1, l1, l0 });
				}
				if (HighPen.Visible)
					using (Pen pen = new Pen(HighPen.Color.IsEmpty ? Color : HighPen.Color, HighPen.Width))
						g.Graphics.DrawLine(pen, h0, h1);
				if (LowPen.Visible)
					using (Pen pen = new Pen(LowPen.Color.IsEmpty ? Color : LowPen.Color, LowPen.Width))
						g.Graphics.DrawLine(pen, l0, l1);
				if (Pen.Visible)
					using (Pen pen = new Pen(Graphics3D.WithTransparency(Pen.Color.IsEmpty ? Color : Pen.Color, Pen.Transparency), Pen.Width))
					{
						if (i == 1)
							g.Graphics.DrawLine(pen, h0, l0);
						g.Graphics.DrawLine(pen, h1, l1);
					}
			}
		}
	}

	/// <summary>A rectangle or ellipse between two corner points, given as its first two points.</summary>
	public class Shape : Series
	{
		public Shape() : this(null)
		{
		}

		public Shape(Chart c) : base(c)
		{
			Brush = new ChartBrush(c, Color.Empty);
			Pen = new ChartPen(c, Color.Black);
		}

		public ChartBrush Brush { get; private set; }
		public ChartPen Pen { get; private set; }

		protected override void DrawValues(Graphics3D g)
		{
			if (Count < 2)
				return;
			// This stub always draws a rectangle, unlike TeeChart's Shape series, which draws the
			// form set by its Style (circle, triangle and others).
			Rectangle r = Rectangle.FromLTRB(Math.Min(CalcXPos(0), CalcXPos(1)), Math.Min(CalcYPos(0), CalcYPos(1)),
				Math.Max(CalcXPos(0), CalcXPos(1)), Math.Max(CalcYPos(0), CalcYPos(1)));
			using (Brush brush = new SolidBrush(Brush.Color.IsEmpty ? Color : Brush.Color))
				g.Graphics.FillRectangle(brush, r);
			if (Pen.Visible)
				using (Pen pen = Pen.CreatePen())
					g.Graphics.DrawRectangle(pen, r);
		}
	}
}
