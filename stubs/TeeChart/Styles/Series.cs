// Stand-in for Steema TeeChart (outside chart library): a series, the points it holds (x and y
// values, labels, colours) and the axes it is drawn on, and the chart's list of series.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Steema.TeeChart.Drawing;

namespace Steema.TeeChart.Styles
{
	public enum VerticalAxis
	{
		Left,
		Right,
		Both,
		Custom
	}

	public enum HorizontalAxis
	{
		Top,
		Bottom,
		Both,
		Custom
	}

	public enum ValueListOrder
	{
		None,
		Ascending,
		Descending
	}

	/// <summary>One list of a series' values (its x values, y values, ...).</summary>
	public class ValueList : IEnumerable<double>
	{
		internal readonly List<double> Items = new List<double>();
		readonly Series m_series;

		public ValueList(Series s, string name)
		{
			m_series = s;
			Name = name;
			Order = ValueListOrder.None;
		}

		public string Name { get; set; }
		public string DataMember { get; set; }
		public bool DateTime { get; set; }
		public ValueListOrder Order { get; set; }

		public int Count
		{
			get { return Items.Count; }
		}

		public double this[int index]
		{
			get { return Items[index]; }
			set { Items[index] = value; m_series.Invalidate(); }
		}

		/// <summary>The values as an array.</summary>
		public double[] Value
		{
			get { return Items.ToArray(); }
		}

		public double Minimum
		{
			get { return Items.Count == 0 ? 0 : Items.Min(); }
		}

		public double Maximum
		{
			get { return Items.Count == 0 ? 0 : Items.Max(); }
		}

		public void Clear()
		{
			Items.Clear();
		}

		public IEnumerator<double> GetEnumerator()
		{
			return Items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return Items.GetEnumerator();
		}
	}

	static class ListMath
	{
		public static double Min(this List<double> list)
		{
			double m = double.MaxValue;
			foreach (double v in list) if (!double.IsNaN(v) && v < m) m = v;
			return m == double.MaxValue ? 0 : m;
		}

		public static double Max(this List<double> list)
		{
			double m = double.MinValue;
			foreach (double v in list) if (!double.IsNaN(v) && v > m) m = v;
			return m == double.MinValue ? 0 : m;
		}
	}

	/// <summary>The point labels of a series.</summary>
	public class StringList : List<string>
	{
	}

	public class SeriesCollection : IEnumerable
	{
		readonly List<Series> m_series = new List<Series>();
		readonly Chart m_chart;

		public SeriesCollection(Chart chart)
		{
			m_chart = chart;
		}

		public int Count
		{
			get { return m_series.Count; }
		}

		public Series this[int index]
		{
			get { return m_series[index]; }
		}

		public Series Add(Series series)
		{
			if (series.Chart != null && series.Chart != m_chart)
				series.Chart.Series.Remove(series);
			if (!m_series.Contains(series))
				m_series.Add(series);
			series.AttachTo(m_chart);
			m_chart.Invalidate();
			return series;
		}

		/// <summary>Adds a new series of the given kind.</summary>
		public Series Add(Type seriesType)
		{
			return Add((Series)Activator.CreateInstance(seriesType));
		}

		public void Remove(Series series)
		{
			if (m_series.Remove(series))
				series.AttachTo(null);
			m_chart.Invalidate();
		}

		public void RemoveAt(int index)
		{
			Remove(m_series[index]);
		}

		public void Clear()
		{
			foreach (Series series in m_series.ToArray())
				Remove(series);
		}

		public void RemoveAllSeries()
		{
			Clear();
		}

		public int IndexOf(Series series)
		{
			return m_series.IndexOf(series);
		}

		public bool Contains(Series series)
		{
			return m_series.Contains(series);
		}

		/// <summary>Moves a series to another place in the drawing order.</summary>
		public void MoveTo(Series series, int index)
		{
			if (!m_series.Remove(series))
				return;
			m_series.Insert(Math.Max(0, Math.Min(index, m_series.Count)), series);
			m_chart.Invalidate();
		}

		public void Exchange(int index1, int index2)
		{
			Series s = m_series[index1];
			m_series[index1] = m_series[index2];
			m_series[index2] = s;
			m_chart.Invalidate();
		}

		/// <summary>The first series with this title, or null.</summary>
		public Series WithTitle(string title)
		{
			return m_series.Find(s => s.Title == title);
		}

		public IEnumerator GetEnumerator()
		{
			return m_series.ToArray().GetEnumerator();
		}
	}

	public class SeriesXYPoint
	{
		readonly Series m_series;
		readonly int m_index;

		internal SeriesXYPoint(Series series, int index)
		{
			m_series = series;
			m_index = index;
		}

		public double X
		{
			get { return m_series.XValues[m_index]; }
			set { m_series.XValues[m_index] = value; }
		}

		public double Y
		{
			get { return m_series.YValues[m_index]; }
			set { m_series.YValues[m_index] = value; }
		}

		public Color Color
		{
			get { return m_series.ValueColor(m_index); }
		}
	}

	/// <summary>A series of points drawn on a chart; each kind of series draws them its own way.</summary>
	public abstract class Series : TeeBase
	{
		static readonly Color[] Palette =
		{
			Color.Red, Color.Green, Color.Yellow, Color.Blue, Color.White, Color.Gray, Color.Fuchsia, Color.Teal,
			Color.Navy, Color.Maroon, Color.Lime, Color.Olive, Color.Purple, Color.Silver, Color.Aqua, Color.Black
		};

		Color m_color = Color.Empty;
		string m_title;
		bool m_visible = true;
		internal ValueList mandatory;
		protected readonly List<Color> colors = new List<Color>();
		int m_updating;

		protected Series() : this(null)
		{
		}

		protected Series(Chart c) : base(null)
		{
			XValues = new ValueList(this, "X");
			XValues.Order = ValueListOrder.Ascending;
			YValues = new ValueList(this, "Y");
			mandatory = YValues;
			Labels = new StringList();
			Marks = new SeriesMarks(this);
			ShowInLegend = true;
			HorizAxis = HorizontalAxis.Bottom;
			VertAxis = VerticalAxis.Left;
			ValueFormat = "#,##0.###";
			if (c != null)
				c.Series.Add(this);
		}

		internal void AttachTo(Chart c)
		{
			chart = c;
			if (c != null && m_color.IsEmpty)
				m_color = Palette[Math.Max(0, c.Series.IndexOf(this)) % Palette.Length];
		}

		protected override void SetChart(Chart value)
		{
			if (chart == value)
				return;
			if (chart != null)
				chart.Series.Remove(this);
			if (value != null)
				value.Series.Add(this);
		}

		public ValueList XValues { get; private set; }
		public ValueList YValues { get; private set; }
		public StringList Labels { get; private set; }
		public SeriesMarks Marks { get; private set; }
		public object Tag { get; set; }
		public bool ShowInLegend { get; set; }
		public bool ColorEach { get; set; }
		public string ValueFormat { get; set; }
		public int ZOrder { get; set; }
		public HorizontalAxis HorizAxis { get; set; }
		public VerticalAxis VertAxis { get; set; }
		public Axis CustomVertAxis { get; set; }

		/// <summary>A short name of the kind of series.</summary>
		public virtual string Description
		{
			get { return GetType().Name; }
		}

		public string Title
		{
			get { return m_title ?? Description; }
			set { m_title = value; Invalidate(); }
		}

		public virtual Color Color
		{
			get { return m_color.IsEmpty ? Palette[0] : m_color; }
			set { m_color = value; Invalidate(); }
		}

		public bool Visible
		{
			get { return m_visible; }
			set { m_visible = value; Invalidate(); }
		}

		public bool Active
		{
			get { return Visible; }
			set { Visible = value; }
		}

		public int Count
		{
			get { return mandatory.Count; }
		}

		/// <summary>Cleared when a point is hidden from the drawing, as by zooming; the first and last drawn points.</summary>
		public int FirstVisibleIndex
		{
			get { return firstVisible; }
		}

		public int LastVisibleIndex
		{
			get { return lastVisible; }
		}
		internal int firstVisible = -1;
		internal int lastVisible = -1;

		public Axis GetVertAxis
		{
			get
			{
				if (chart == null)
					return null;
				if (VertAxis == VerticalAxis.Custom && CustomVertAxis != null)
					return CustomVertAxis;
				return VertAxis == VerticalAxis.Right ? chart.Axes.Right : chart.Axes.Left;
			}
		}

		public Axis GetHorizAxis
		{
			get
			{
				if (chart == null)
					return null;
				// A Custom horizontal axis falls back to the bottom axis here because this stub
				// has no custom horizontal axis property, unlike TeeChart, which draws such a
				// series on its chosen custom horizontal axis.
				return HorizAxis == HorizontalAxis.Top ? chart.Axes.Top : chart.Axes.Bottom;
			}
		}

		internal bool UsesAxis(Axis axis)
		{
			if (axis.Horizontal)
				return axis == GetHorizAxis || (HorizAxis == HorizontalAxis.Both && (axis == chart.Axes.Top || axis == chart.Axes.Bottom));
			return axis == GetVertAxis || (VertAxis == VerticalAxis.Both && (axis == chart.Axes.Left || axis == chart.Axes.Right));
		}

		internal string MarkText(int index)
		{
			return Marks.Text(this, index);
		}

		/// <summary>Adds a point and returns its index; x values kept in ascending order place it among the others.</summary>
		public int Add(double x, double y, string text, Color color)
		{
			int index = XValues.Count;
			if (XValues.Order == ValueListOrder.Ascending)
				while (index > 0 && XValues.Items[index - 1] > x)
					index--;
			InsertPoint(index, x, y, text, color);
			Invalidate();
			return index;
		}

		protected virtual void InsertPoint(int index, double x, double y, string text, Color color)
		{
			XValues.Items.Insert(index, x);
			YValues.Items.Insert(index, y);
			Labels.Insert(index, text ?? "");
			colors.Insert(index, color);
		}

		public int Add(double x, double y)
		{
			return Add(x, y, "", Color.Empty);
		}

		public int Add(double x, double y, Color color)
		{
			return Add(x, y, "", color);
		}

		public int Add(double x, double y, string text)
		{
			return Add(x, y, text, Color.Empty);
		}

		public int Add(DateTime x, double y)
		{
			XValues.DateTime = true;
			return Add(x.ToOADate(), y);
		}

		public int Add(DateTime x, double y, string text, Color color)
		{
			XValues.DateTime = true;
			return Add(x.ToOADate(), y, text, color);
		}

		/// <summary>Adds a point at the next x position (0, 1, 2, ...).</summary>
		public int Add(double y)
		{
			return Add(Count, y, "", Color.Empty);
		}

		public int Add(double y, string text)
		{
			return Add(Count, y, text, Color.Empty);
		}

		public int Add(double y, string text, Color color)
		{
			return Add(Count, y, text, color);
		}

		/// <summary>Adds a point with no value, which lines skip.</summary>
		public int Add()
		{
			return Add(Count, double.NaN, "", Color.Transparent);
		}

		public void Add(double[] xValues, double[] yValues)
		{
			for (int i = 0; i < Math.Min(xValues.Length, yValues.Length); i++)
				Add(xValues[i], yValues[i]);
		}

		public virtual void Clear()
		{
			XValues.Clear();
			YValues.Clear();
			Labels.Clear();
			colors.Clear();
			Invalidate();
		}

		public virtual void Delete(int index)
		{
			XValues.Items.RemoveAt(index);
			YValues.Items.RemoveAt(index);
			Labels.RemoveAt(index);
			colors.RemoveAt(index);
			Invalidate();
		}

		/// <summary>Deletes count points from index on; with removeGap the later points move back by count x positions.</summary>
		public void Delete(int index, int count, bool removeGap)
		{
			for (int i = 0; i < count && index < Count; i++)
				Delete(index);
			if (removeGap)
				for (int i = index; i < Count; i++)
					XValues.Items[i] -= count;
		}

		public void BeginUpdate()
		{
			m_updating++;
		}

		public void EndUpdate()
		{
			if (m_updating > 0)
				m_updating--;
			Invalidate();
		}

		/// <summary>Takes the settings of another series (its look and axes, not its points).</summary>
		public virtual void Assign(Series source)
		{
			m_color = source.m_color;
			m_title = source.m_title;
			m_visible = source.m_visible;
			ShowInLegend = source.ShowInLegend;
			ColorEach = source.ColorEach;
			ValueFormat = source.ValueFormat;
			HorizAxis = source.HorizAxis;
			VertAxis = source.VertAxis;
			CustomVertAxis = source.CustomVertAxis;
			Marks.Visible = source.Marks.Visible;
			Marks.Style = source.Marks.Style;
			XValues.DateTime = source.XValues.DateTime;
		}

		/// <summary>Gives destination the settings of source.</summary>
		public void Assign(Series source, Series destination)
		{
			destination.Assign(source);
		}

		/// <summary>Takes the points of another series.</summary>
		public virtual void AssignValues(Series source)
		{
			Clear();
			for (int i = 0; i < source.Count; i++)
				InsertPoint(i, source.XValues[i], source.YValues[i], i < source.Labels.Count ? source.Labels[i] : "", i < source.colors.Count ? source.colors[i] : Color.Empty);
			Invalidate();
		}

		public double MinXValue() { return XValues.Minimum; }
		public double MaxXValue() { return XValues.Maximum; }
		public virtual double MinYValue() { return YValues.Minimum; }
		public virtual double MaxYValue() { return YValues.Maximum; }

		/// <summary>The colour point index is drawn in.</summary>
		internal Color ValueColor(int index)
		{
			if (index < colors.Count && !colors[index].IsEmpty)
				return colors[index];
			if (ColorEach)
				return Palette[index % Palette.Length];
			return Color;
		}

		/// <summary>Point index, whose values can be read and changed.</summary>
		public SeriesXYPoint this[int index]
		{
			get { return new SeriesXYPoint(this, index); }
		}

		internal int CalcXPos(int index)
		{
			return GetHorizAxis.CalcXPosValue(XValues[index]);
		}

		internal int CalcYPos(int index)
		{
			return GetVertAxis.CalcYPosValue(YValues[index]);
		}

		public int CalcXPosValue(double value)
		{
			return GetHorizAxis.CalcXPosValue(value);
		}

		public int CalcYPosValue(double value)
		{
			return GetVertAxis.CalcYPosValue(value);
		}

		/// <summary>The pixel of the point (x, y) on this series' axes.</summary>
		public Point ValuePointToScreenPoint(double x, double y)
		{
			return new Point(CalcXPosValue(x), CalcYPosValue(y));
		}

		internal void Draw(Graphics3D g)
		{
			firstVisible = -1;
			lastVisible = -1;
			Axis h = GetHorizAxis, v = GetVertAxis;
			if (h == null || v == null)
				return;
			for (int i = 0; i < Count; i++)
			{
				int x = CalcXPos(i);
				if (x >= Math.Min(h.IStartPos, h.IEndPos) && x <= Math.Max(h.IStartPos, h.IEndPos))
				{
					if (firstVisible < 0)
						firstVisible = i;
					lastVisible = i;
				}
			}
			DrawValues(g);
		}

		/// <summary>Paints the points; the chart's clip keeps them inside the plot.</summary>
		protected abstract void DrawValues(Graphics3D g);
	}
}
