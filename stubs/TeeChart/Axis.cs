// Stand-in for Steema TeeChart (outside chart library): the chart's axes. An axis finds its range
// from the series drawn on it (or takes the one it is given), maps values to pixels and back, and
// paints its line, ticks, grid, labels and title.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;

namespace Steema.TeeChart
{
	public enum AxisLabelStyle
	{
		Auto,
		None,
		Value,
		Mark,
		Text,
		PointValue
	}

	public enum PositionUnits
	{
		Percent,
		Pixels,
		Value
	}

	public class Axes : IEnumerable
	{
		readonly Chart m_chart;

		public Axes(Chart chart)
		{
			m_chart = chart;
			Left = new Axis(false, false, chart);
			Right = new Axis(false, true, chart);
			Top = new Axis(true, true, chart);
			Bottom = new Axis(true, false, chart);
			Custom = new CustomAxes(chart);
			Visible = true;
			DrawBehind = true;
		}

		public Axis Left { get; private set; }
		public Axis Right { get; private set; }
		public Axis Top { get; private set; }
		public Axis Bottom { get; private set; }
		public CustomAxes Custom { get; private set; }
		public bool Visible { get; set; }

		/// <summary>When set, the axes are drawn before the series, so the series cover them.</summary>
		public bool DrawBehind { get; set; }

		/// <summary>The four standard axes, then the custom ones.</summary>
		public int Count
		{
			get { return 4 + Custom.Count; }
		}

		public Axis this[int index]
		{
			get { return index < 4 ? new[] { Left, Top, Right, Bottom }[index] : Custom[index - 4]; }
		}

		internal IEnumerable<Axis> All
		{
			get
			{
				yield return Left;
				yield return Top;
				yield return Right;
				yield return Bottom;
				foreach (Axis axis in Custom)
					yield return axis;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return ((IEnumerable)new List<Axis>(All)).GetEnumerator();
		}

		internal Axis AxisAt(Point p)
		{
			foreach (Axis axis in All)
				if (axis.Visible && axis.HasSeriesOrValues && axis.LabelArea.Contains(p))
					return axis;
			return null;
		}

		/// <summary>Leaves room for the labels and titles of the shown axes and places every axis; returns the plot rectangle.</summary>
		internal Rectangle PlaceAxes(Graphics3D g, Rectangle r)
		{
			int left = 0, right = 0, top = 0, bottom = 0;
			if (Visible)
			{
				foreach (Axis axis in All)
				{
					if (!axis.Visible || !axis.HasSeriesOrValues || (axis.IsCustom && axis.RelativePosition != 0))
						continue;
					int size = axis.MeasureSize(g);
					if (axis.Horizontal)
					{
						if (axis.OtherSide) top = Math.Max(top, size); else bottom = Math.Max(bottom, size);
					}
					else
					{
						if (axis.OtherSide) right = Math.Max(right, size); else left = Math.Max(left, size);
					}
				}
			}
			Rectangle plot = Rectangle.FromLTRB(r.Left + left, r.Top + Math.Max(top, 6), r.Right - Math.Max(right, 10), r.Bottom - bottom);
			if (plot.Width < 10 || plot.Height < 10)
				plot = r;
			foreach (Axis axis in All)
				axis.Place(plot);
			return plot;
		}
	}

	public class CustomAxes : IEnumerable
	{
		readonly List<Axis> m_axes = new List<Axis>();
		readonly Chart m_chart;

		internal CustomAxes(Chart chart)
		{
			m_chart = chart;
		}

		public int Count
		{
			get { return m_axes.Count; }
		}

		public Axis this[int index]
		{
			get { return m_axes[index]; }
		}

		public int Add(Axis axis)
		{
			axis.Chart = m_chart;
			axis.IsCustom = true;
			m_axes.Add(axis);
			m_chart.Invalidate();
			return m_axes.Count - 1;
		}

		public void Remove(Axis axis)
		{
			m_axes.Remove(axis);
			axis.Chart = null;
			m_chart.Invalidate();
		}

		/// <summary>Removes every custom axis; series drawn on one go back to the left axis.</summary>
		public void Clear()
		{
			foreach (Series series in m_chart.Series)
				if (series.VertAxis == VerticalAxis.Custom && m_axes.Contains(series.CustomVertAxis))
				{
					series.CustomVertAxis = null;
					series.VertAxis = VerticalAxis.Left;
				}
			foreach (Axis axis in m_axes)
				axis.Chart = null;
			m_axes.Clear();
			m_chart.Invalidate();
		}

		public IEnumerator GetEnumerator()
		{
			return m_axes.GetEnumerator();
		}
	}

	public class Axis : TeeBase
	{
		double m_minimum, m_maximum;
		double m_min, m_max;
		double m_increment;
		int m_startPos, m_endPos, m_otherPos;

		public Axis() : this(false, false, null)
		{
		}

		public Axis(Chart c) : this(false, false, c)
		{
		}

		public Axis(TChart c) : this(false, false, c == null ? null : c.Chart)
		{
		}

		public Axis(bool horizontal, bool otherSide, Chart c) : base(c)
		{
			Horizontal = horizontal;
			OtherSide = otherSide;
			Visible = true;
			Automatic = true;
			AutomaticMinimum = true;
			AutomaticMaximum = true;
			StartPosition = 0;
			EndPosition = 100;
			LogarithmicBase = 10;
			AxisPen = new ChartPen(c, Color.Black);
			Grid = new GridPen(c, Color.Silver);
			Grid.Style = System.Drawing.Drawing2D.DashStyle.Dot;
			// Minor grid, inner ticks and minor ticks are created here, but neither Draw nor
			// DrawGrid paints them in this stub, whatever their Visible flag. TeeChart draws each
			// of them that is visible.
			MinorGrid = new GridPen(c, Color.Gainsboro);
			MinorGrid.Visible = false;
			Ticks = new TicksPen(c, 4);
			TicksInner = new TicksPen(c, 4);
			TicksInner.Visible = false;
			MinorTicks = new TicksPen(c, 2);
			Labels = new AxisLabels(this);
			Title = new AxisTitle(c);
		}

		public bool Horizontal { get; set; }
		internal bool OtherSide { get; set; }
		internal bool IsCustom { get; set; }
		public bool Visible { get; set; }
		public bool Inverted { get; set; }
		public bool Logarithmic { get; set; }
		public double LogarithmicBase { get; set; }

		/// <summary>When set, the axis takes its range from its series; clearing it keeps Minimum and Maximum.</summary>
		public bool Automatic
		{
			get { return AutomaticMinimum && AutomaticMaximum; }
			set
			{
				AutomaticMinimum = value;
				AutomaticMaximum = value;
			}
		}

		public bool AutomaticMinimum { get; set; }
		public bool AutomaticMaximum { get; set; }

		public double Minimum
		{
			get { return m_minimum; }
			set { m_minimum = value; m_min = value; Invalidate(); }
		}

		public double Maximum
		{
			get { return m_maximum; }
			set { m_maximum = value; m_max = value; Invalidate(); }
		}

		/// <summary>The step between labels; 0 lets the axis choose one that fits.</summary>
		public double Increment
		{
			get { return m_increment; }
			set { m_increment = Math.Max(0, value); Invalidate(); }
		}

		/// <summary>Extra room in pixels below the minimum and above the maximum.</summary>
		public int MinimumOffset { get; set; }
		public int MaximumOffset { get; set; }

		/// <summary>Start and end of the axis along the plot, in percent (or the units of PositionUnits).</summary>
		public double StartPosition { get; set; }
		public double EndPosition { get; set; }
		public double RelativePosition { get; set; }
		public PositionUnits PositionUnits { get; set; }

		/// <summary>The smallest step the automatic increment may take.</summary>
		public double MinAxisIncrement { get; set; }

		public ChartPen AxisPen { get; private set; }
		public GridPen Grid { get; private set; }
		public GridPen MinorGrid { get; private set; }
		public TicksPen Ticks { get; private set; }
		public TicksPen TicksInner { get; private set; }
		public TicksPen MinorTicks { get; private set; }
		public AxisLabels Labels { get; private set; }
		public AxisTitle Title { get; set; }

		internal int IStartPos { get { return m_startPos; } }
		internal int IEndPos { get { return m_endPos; } }
		public int IAxisSize { get { return m_endPos - m_startPos; } }
		public int Position { get { return m_otherPos; } }
		internal Rectangle LabelArea { get; private set; }

		/// <summary>Sets a fixed range.</summary>
		public void SetMinMax(double min, double max)
		{
			Automatic = false;
			m_minimum = Math.Min(min, max);
			m_maximum = Math.Max(min, max);
			m_min = m_minimum;
			m_max = m_maximum;
			Invalidate();
		}

		public void SetMinMax(DateTime min, DateTime max)
		{
			SetMinMax(min.ToOADate(), max.ToOADate());
		}

		internal IEnumerable<Series> SeriesOnAxis
		{
			get
			{
				if (chart == null)
					yield break;
				foreach (Series series in chart.Series)
					if (series.Visible && series.UsesAxis(this))
						yield return series;
			}
		}

		internal bool HasSeriesOrValues
		{
			get
			{
				if (!Automatic || Labels.Items.Count > 0)
					return true;
				foreach (Series series in SeriesOnAxis)
					return true;
				return false;
			}
		}

		/// <summary>Whether the series on this axis hold dates.</summary>
		public bool IsDateTime
		{
			get
			{
				foreach (Series series in SeriesOnAxis)
					return (Horizontal ? series.XValues : series.YValues).DateTime;
				return false;
			}
		}

		public double MinXValue { get { return Extreme(true, false); } }
		public double MaxXValue { get { return Extreme(true, true); } }
		public double MinYValue { get { return Extreme(false, false); } }
		public double MaxYValue { get { return Extreme(false, true); } }

		double Extreme(bool x, bool max)
		{
			double result = double.NaN;
			foreach (Series series in SeriesOnAxis)
			{
				if (series.Count == 0)
					continue;
				double v = x ? (max ? series.MaxXValue() : series.MinXValue()) : (max ? series.MaxYValue() : series.MinYValue());
				if (double.IsNaN(result) || (max ? v > result : v < result))
					result = v;
			}
			return double.IsNaN(result) ? 0 : result;
		}

		/// <summary>The range to draw: the automatic ends from the series, the others as set.</summary>
		internal void AdjustRange()
		{
			double min = m_minimum, max = m_maximum;
			if (AutomaticMinimum || AutomaticMaximum)
			{
				bool any = false;
				double smin = double.MaxValue, smax = double.MinValue;
				foreach (Series series in SeriesOnAxis)
				{
					if (series.Count == 0)
						continue;
					any = true;
					smin = Math.Min(smin, Horizontal ? series.MinXValue() : series.MinYValue());
					smax = Math.Max(smax, Horizontal ? series.MaxXValue() : series.MaxYValue());
				}
				if (!any)
				{
					smin = 0;
					smax = 0;
				}
				if (AutomaticMinimum) min = smin;
				if (AutomaticMaximum) max = smax;
			}
			if (max < min)
				max = min;
			if (max == min)
			{
				min -= 1;
				max += 1;
			}
			if (Logarithmic && min <= 0)
				min = Math.Min(1, max / 10);
			m_min = min;
			m_max = max;
		}

		internal void Place(Rectangle plot)
		{
			double start = StartPosition, end = EndPosition;
			if (Horizontal)
			{
				m_startPos = plot.Left + (int)Math.Round(plot.Width * start / 100.0);
				m_endPos = plot.Left + (int)Math.Round(plot.Width * end / 100.0);
				m_otherPos = OtherSide ? plot.Top : plot.Bottom;
			}
			else
			{
				m_startPos = plot.Top + (int)Math.Round(plot.Height * start / 100.0);
				m_endPos = plot.Top + (int)Math.Round(plot.Height * end / 100.0);
				int shift = PositionUnits == PositionUnits.Pixels ? (int)RelativePosition : (int)Math.Round(plot.Width * RelativePosition / 100.0);
				m_otherPos = (OtherSide ? plot.Right : plot.Left) + (OtherSide ? -shift : shift);
			}
			// The offsets widen the range so that its ends sit the given pixels inside the axis.
			int size = Math.Max(1, m_endPos - m_startPos - MinimumOffset - MaximumOffset);
			double perPixel = (Scaled(m_max) - Scaled(m_min)) / size;
			m_scaledMin = Scaled(m_min) - MinimumOffset * perPixel;
			m_scaledMax = Scaled(m_max) + MaximumOffset * perPixel;
		}
		double m_scaledMin, m_scaledMax = 1;

		double Scaled(double value)
		{
			if (!Logarithmic)
				return value;
			return value > 0 ? Math.Log(value, LogarithmicBase <= 1 ? 10 : LogarithmicBase) : double.MinValue / 1e300;
		}

		double Unscaled(double value)
		{
			return Logarithmic ? Math.Pow(LogarithmicBase <= 1 ? 10 : LogarithmicBase, value) : value;
		}

		/// <summary>The pixel at which value lies along this axis.</summary>
		internal int CalcPosValue(double value)
		{
			double range = m_scaledMax - m_scaledMin;
			double fraction = range == 0 ? 0 : (Scaled(value) - m_scaledMin) / range;
			if (Horizontal != Inverted)
				return (int)Math.Round(m_startPos + fraction * (m_endPos - m_startPos));
			return (int)Math.Round(m_endPos - fraction * (m_endPos - m_startPos));
		}

		public int CalcXPosValue(double value)
		{
			return CalcPosValue(value);
		}

		public int CalcYPosValue(double value)
		{
			return CalcPosValue(value);
		}

		/// <summary>The value at a pixel along this axis.</summary>
		public double CalcPosPoint(int position)
		{
			double size = m_endPos - m_startPos;
			double fraction = size == 0 ? 0 : (Horizontal != Inverted ? position - m_startPos : m_endPos - position) / size;
			return Unscaled(m_scaledMin + fraction * (m_scaledMax - m_scaledMin));
		}

		/// <summary>The label step: Increment when it leaves room for the labels, else a round step that does.</summary>
		public double CalcIncrement
		{
			get { return CalcXYIncrement(Horizontal ? 60 : 20); }
		}

		public double CalcXYIncrement(int maxLabelSize)
		{
			double range = m_max - m_min;
			int pixels = Math.Max(1, Math.Abs(m_endPos - m_startPos));
			int fits = Math.Max(1, pixels / Math.Max(1, maxLabelSize + Labels.Separation));
			double step = Math.Max(Increment, MinAxisIncrement);
			if (step > 0 && range / step <= fits)
				return step;
			double raw = range / fits;
			if (raw <= 0)
				return 1;
			double magnitude = Math.Pow(10, Math.Floor(Math.Log10(raw)));
			foreach (double m in new[] { 1.0, 2.0, 5.0, 10.0 })
				if (magnitude * m >= raw && magnitude * m >= step)
					return magnitude * m;
			return Math.Max(step, magnitude * 10);
		}

		/// <summary>The labels to draw: the custom items, the series' texts, or values at each increment.</summary>
		internal List<KeyValuePair<double, string>> LabelValues(Graphics3D g)
		{
			List<KeyValuePair<double, string>> labels = new List<KeyValuePair<double, string>>();
			if (!Labels.Visible || Labels.Style == AxisLabelStyle.None)
				return labels;
			if (Labels.Items.Count > 0)
			{
				foreach (AxisLabelItem item in Labels.Items)
					labels.Add(new KeyValuePair<double, string>(item.Value, item.Text));
				return labels;
			}
			if (Labels.Style == AxisLabelStyle.Text || Labels.Style == AxisLabelStyle.Mark || Labels.Style == AxisLabelStyle.PointValue
				|| (Labels.Style == AxisLabelStyle.Auto && Horizontal && HasTextLabels))
			{
				foreach (Series series in SeriesOnAxis)
				{
					for (int i = 0; i < series.Count; i++)
					{
						double v = Horizontal ? series.XValues[i] : series.YValues[i];
						string text = Labels.Style == AxisLabelStyle.PointValue || i >= series.Labels.Count || string.IsNullOrEmpty(series.Labels[i])
							? Labels.FormatValue(v, IsDateTime) : series.Labels[i];
						labels.Add(new KeyValuePair<double, string>(v, chart.OnGetAxisLabel(this, series, i, text)));
					}
					break;
				}
				return labels;
			}
			double step = Logarithmic ? 1 : CalcXYIncrement(Horizontal ? MaxLabelWidth(g) : g.TextHeight("0"));
			double first = Logarithmic ? Math.Ceiling(Scaled(m_min) - 1e-9) : Math.Ceiling(m_min / step - 1e-9) * step;
			double last = Logarithmic ? Scaled(m_max) : m_max;
			for (int i = 0; i < 1000; i++)
			{
				double s = first + i * step;
				if (s > last + step * 1e-9)
					break;
				double v = Logarithmic ? Unscaled(s) : (Math.Abs(s) < step * 1e-9 ? 0 : s);
				labels.Add(new KeyValuePair<double, string>(v, chart.OnGetAxisLabel(this, null, -1, Labels.FormatValue(v, IsDateTime))));
			}
			return labels;
		}

		bool HasTextLabels
		{
			get
			{
				foreach (Series series in SeriesOnAxis)
					foreach (string label in series.Labels)
						if (!string.IsNullOrEmpty(label))
							return true;
				return false;
			}
		}

		int MaxLabelWidth(Graphics3D g)
		{
			g.Font = Labels.Font;
			return Math.Max(g.TextWidth(Labels.FormatValue(m_min, IsDateTime)), g.TextWidth(Labels.FormatValue(m_max, IsDateTime)));
		}

		/// <summary>The room the labels and the title take beside the plot.</summary>
		internal int MeasureSize(Graphics3D g)
		{
			g.Font = Labels.Font;
			int size = Ticks.Visible ? Ticks.Length : 0;
			if (Labels.Visible && Labels.Style != AxisLabelStyle.None)
			{
				if (Labels.CustomSize > 0)
					size += Labels.CustomSize;
				else if (Horizontal)
					size += Labels.Angle == 0 ? g.TextHeight("0") : MaxLabelWidth(g);
				else
					size += Math.Max(MaxLabelWidth(g), 1);
				size += 2;
			}
			if (Title.Visible && !string.IsNullOrEmpty(Title.Text))
			{
				g.Font = Title.Font;
				size += g.TextHeight(Title.Text) + 2;
			}
			return size;
		}

		internal void DrawGrid(Graphics3D g, Rectangle plot)
		{
			if (!Grid.Visible)
				return;
			List<KeyValuePair<double, string>> labels = LabelValues(g);
			using (Pen pen = Grid.CreatePen())
				for (int i = 0; i < labels.Count; i++)
				{
					int p = CalcPosValue(labels[i].Key);
					if (Grid.Centered)
					{
						if (i == labels.Count - 1)
							break;
						p = (p + CalcPosValue(labels[i + 1].Key)) / 2;
					}
					if (Horizontal && p >= plot.Left && p <= plot.Right)
						g.Graphics.DrawLine(pen, p, plot.Top, p, plot.Bottom);
					else if (!Horizontal && p >= plot.Top && p <= plot.Bottom)
						g.Graphics.DrawLine(pen, plot.Left, p, plot.Right, p);
				}
		}

		internal void Draw(Graphics3D g, Rectangle plot)
		{
			Graphics graphics = g.Graphics;
			int sign = OtherSide ? -1 : 1;
			if (AxisPen.Visible)
				using (Pen pen = AxisPen.CreatePen())
				{
					if (Horizontal)
						graphics.DrawLine(pen, m_startPos, m_otherPos, m_endPos, m_otherPos);
					else
						graphics.DrawLine(pen, m_otherPos, m_startPos, m_otherPos, m_endPos);
				}

			int tick = Ticks.Visible ? Ticks.Length : 0;
			int extent = 0;
			g.Font = Labels.Font;
			StringFormat format = new StringFormat();
			List<KeyValuePair<double, string>> labels = LabelValues(g);
			using (Pen tickPen = Ticks.CreatePen())
			using (Brush textBrush = new SolidBrush(Labels.Font.Color))
				foreach (KeyValuePair<double, string> label in labels)
				{
					int p = CalcPosValue(label.Key);
					if (p < Math.Min(m_startPos, m_endPos) - 1 || p > Math.Max(m_startPos, m_endPos) + 1)
						continue;
					SizeF size = graphics.MeasureString(label.Value ?? "", Labels.Font.DrawingFont);
					if (Horizontal)
					{
						if (tick > 0)
							graphics.DrawLine(tickPen, p, m_otherPos, p, m_otherPos + sign * tick);
						float y = OtherSide ? m_otherPos - tick - size.Height : m_otherPos + tick + 1;
						if (Labels.Angle != 0)
						{
							var state = graphics.Save();
							graphics.TranslateTransform(p, y);
							graphics.RotateTransform(-Labels.Angle);
							graphics.DrawString(label.Value, Labels.Font.DrawingFont, textBrush, -size.Width, -size.Height / 2);
							graphics.Restore(state);
							extent = Math.Max(extent, (int)size.Width);
						}
						else
						{
							graphics.DrawString(label.Value, Labels.Font.DrawingFont, textBrush, p - size.Width / 2, y);
							extent = Math.Max(extent, (int)size.Height);
						}
					}
					else
					{
						if (tick > 0)
							graphics.DrawLine(tickPen, m_otherPos, p, m_otherPos - sign * tick, p);
						float x = OtherSide ? m_otherPos + tick + 1 : m_otherPos - tick - 1 - size.Width;
						graphics.DrawString(label.Value, Labels.Font.DrawingFont, textBrush, x, p - size.Height / 2);
						extent = Math.Max(extent, (int)size.Width);
					}
				}

			int far = tick + extent + 2;
			LabelArea = Horizontal
				? Rectangle.FromLTRB(m_startPos, OtherSide ? m_otherPos - far : m_otherPos, m_endPos, OtherSide ? m_otherPos : m_otherPos + far)
				: Rectangle.FromLTRB(OtherSide ? m_otherPos : m_otherPos - far, m_startPos, OtherSide ? m_otherPos + far : m_otherPos, m_endPos);

			if (Title.Visible && !string.IsNullOrEmpty(Title.Text))
			{
				g.Font = Title.Font;
				SizeF size = graphics.MeasureString(Title.Text, Title.Font.DrawingFont);
				using (Brush brush = new SolidBrush(Title.Font.Color))
				{
					if (Horizontal)
						graphics.DrawString(Title.Text, Title.Font.DrawingFont, brush, (m_startPos + m_endPos - size.Width) / 2,
							OtherSide ? m_otherPos - far - size.Height : m_otherPos + far);
					else
					{
						var state = graphics.Save();
						float x = OtherSide ? m_otherPos + far + size.Height : m_otherPos - far - size.Height;
						graphics.TranslateTransform(x, (m_startPos + m_endPos + size.Width) / 2);
						graphics.RotateTransform(OtherSide ? 90 : -90);
						graphics.DrawString(Title.Text, Title.Font.DrawingFont, brush, OtherSide ? -size.Width : 0, OtherSide ? -size.Height : 0);
						graphics.Restore(state);
					}
				}
			}
		}
	}

	/// <summary>The grid lines; Centered puts them between the labels instead of at them.</summary>
	public class GridPen : ChartPen
	{
		public GridPen(Chart c, Color color) : base(c, color)
		{
		}

		public bool Centered { get; set; }
	}

	public class TicksPen : ChartPen
	{
		public TicksPen(Chart c, int length) : base(c, Color.DarkGray)
		{
			Length = length;
		}

		public int Length { get; set; }
	}

	public class AxisLabels : TeeBase
	{
		readonly Axis m_axis;

		internal AxisLabels(Axis axis) : base(axis.Chart)
		{
			m_axis = axis;
			Visible = true;
			Separation = 10;
			ValueFormat = "#,##0.###";
			DateTimeFormat = "";
			Font = new ChartFont(axis.Chart);
			Items = new AxisLabelsItems(axis);
		}

		public bool Visible { get; set; }
		public AxisLabelStyle Style { get; set; }
		public string ValueFormat { get; set; }
		public string DateTimeFormat { get; set; }
		public int Angle { get; set; }
		public int Separation { get; set; }
		public bool OnAxis { get; set; }
		/// <summary>
		/// OnAxis and MultiLine are only stored: the stub's label code never reads them, so a label
		/// is always drawn on one line. TeeChart breaks a label over several lines when MultiLine
		/// is set.
		/// </summary>
		public bool MultiLine { get; set; }
		public int CustomSize { get; set; }
		public ChartFont Font { get; private set; }
		public AxisLabelsItems Items { get; private set; }

		internal string FormatValue(double value, bool dateTime)
		{
			if (dateTime)
			{
				DateTime date = DateTime.FromOADate(value);
				return date.ToString(string.IsNullOrEmpty(DateTimeFormat) ? "g" : DateTimeFormat, CultureInfo.CurrentCulture);
			}
			return value.ToString(string.IsNullOrEmpty(ValueFormat) ? "G" : ValueFormat, CultureInfo.CurrentCulture);
		}
	}

	public class AxisLabelItem
	{
		public AxisLabelItem(double value, string text)
		{
			Value = value;
			Text = text;
		}

		public double Value { get; set; }
		public string Text { get; set; }
	}

	/// <summary>Labels set by hand; while there are any, the axis shows only these.</summary>
	public class AxisLabelsItems : List<AxisLabelItem>
	{
		readonly Axis m_axis;

		internal AxisLabelsItems(Axis axis)
		{
			m_axis = axis;
		}

		public AxisLabelItem Add(double value, string text)
		{
			AxisLabelItem item = new AxisLabelItem(value, text);
			base.Add(item);
			m_axis.Invalidate();
			return item;
		}
	}

	public class AxisTitle : TextShape
	{
		public AxisTitle() : this(null)
		{
		}

		public AxisTitle(Chart c) : base(c)
		{
			Visible = true;
		}

		/// <summary>
		/// Angle is only stored. Draw turns a vertical axis title by a fixed 90 degrees and leaves
		/// a horizontal one unturned, whereas TeeChart rotates the title by this angle.
		/// </summary>
		public int Angle { get; set; }

		/// <summary>The title text.</summary>
		public string Caption
		{
			get { return Text; }
			set { Text = value; }
		}
	}
}
