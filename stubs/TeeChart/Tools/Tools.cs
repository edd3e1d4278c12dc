// Stand-in for Steema TeeChart (outside chart library): chart tools: a line across the plot at a
// value that the user may drag (ColorLine), and dragging of series marks (DragMarks).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;

namespace Steema.TeeChart.Tools
{
	public class ToolsCollection : IEnumerable
	{
		readonly List<Tool> m_tools = new List<Tool>();
		readonly Chart m_chart;

		public ToolsCollection(Chart chart)
		{
			m_chart = chart;
		}

		public int Count
		{
			get { return m_tools.Count; }
		}

		public Tool this[int index]
		{
			get { return m_tools[index]; }
		}

		public Tool Add(Tool tool)
		{
			if (!m_tools.Contains(tool))
				m_tools.Add(tool);
			tool.Chart = m_chart;
			m_chart.Invalidate();
			return tool;
		}

		public void Remove(Tool tool)
		{
			m_tools.Remove(tool);
			m_chart.Invalidate();
		}

		public void RemoveAt(int index)
		{
			m_tools.RemoveAt(index);
			m_chart.Invalidate();
		}

		public void Clear()
		{
			m_tools.Clear();
			m_chart.Invalidate();
		}

		public int IndexOf(Tool tool)
		{
			return m_tools.IndexOf(tool);
		}

		public IEnumerator GetEnumerator()
		{
			return m_tools.ToArray().GetEnumerator();
		}
	}

	public abstract class Tool : TeeBase
	{
		protected Tool() : this(null)
		{
		}

		protected Tool(Chart c) : base(null)
		{
			Active = true;
			if (c != null)
				c.Tools.Add(this);
		}

		public bool Active { get; set; }
		public object Tag { get; set; }

		/// <summary>Setting the chart adds the tool to the chart's tools.</summary>
		protected override void SetChart(Chart value)
		{
			if (chart == value)
				return;
			if (chart != null)
				chart.Tools.Remove(this);
			chart = value;
			if (value != null && value.Tools.IndexOf(this) < 0)
				value.Tools.Add(this);
		}

		internal virtual void Draw(Graphics3D g)
		{
		}

		/// <summary>True when the tool took the mouse press.</summary>
		internal virtual bool MouseDown(MouseEventArgs e)
		{
			return false;
		}

		internal virtual bool MouseMove(MouseEventArgs e)
		{
			return false;
		}

		internal virtual void MouseUp(MouseEventArgs e)
		{
		}
	}

	public delegate void ColorLineToolOnDragEventHandler(object sender);

	/// <summary>A line across the plot at Value on Axis; when AllowDrag is set the user drags it along the axis.</summary>
	public class ColorLine : Tool
	{
		bool m_dragging;
		double m_value;

		public ColorLine() : this(null)
		{
		}

		public ColorLine(Chart c) : base(c)
		{
			Pen = new ChartPen(c, Color.Red);
			AllowDrag = true;
			NoLimitDrag = false;
			OriginalCursor = Cursors.Default;
		}

		public Axis Axis { get; set; }
		public ChartPen Pen { get; private set; }
		public bool AllowDrag { get; set; }

		/// <summary>When false, dragging stops at the ends of the axis.</summary>
		public bool NoLimitDrag { get; set; }
		public Cursor OriginalCursor { get; set; }

		public double Value
		{
			get { return m_value; }
			set { m_value = value; Invalidate(); }
		}

		public event ColorLineToolOnDragEventHandler EndDragLine;

		int Position
		{
			get { return Axis.CalcPosValue(m_value); }
		}

		internal override void Draw(Graphics3D g)
		{
			if (Axis == null || chart == null || !Pen.Visible)
				return;
			Rectangle plot = chart.ChartRect;
			int p = Position;
			using (Pen pen = Pen.CreatePen())
			{
				if (Axis.Horizontal)
					g.Graphics.DrawLine(pen, p, plot.Top, p, plot.Bottom);
				else
					g.Graphics.DrawLine(pen, plot.Left, p, plot.Right, p);
			}
		}

		bool Near(Point point)
		{
			if (Axis == null || chart == null || !chart.ChartRect.Contains(point))
				return false;
			return Math.Abs((Axis.Horizontal ? point.X : point.Y) - Position) <= 3;
		}

		internal override bool MouseDown(MouseEventArgs e)
		{
			if (!AllowDrag || e.Button != MouseButtons.Left || !Near(e.Location))
				return false;
			m_dragging = true;
			return true;
		}

		internal override bool MouseMove(MouseEventArgs e)
		{
			if (chart == null || chart.Parent == null || Axis == null)
				return false;
			if (!m_dragging)
			{
				chart.Parent.Cursor = AllowDrag && Near(e.Location) ? (Axis.Horizontal ? Cursors.VSplit : Cursors.HSplit) : OriginalCursor;
				return false;
			}
			double value = Axis.CalcPosPoint(Axis.Horizontal ? e.X : e.Y);
			if (!NoLimitDrag)
			{
				double a = Axis.CalcPosPoint(Axis.IStartPos), b = Axis.CalcPosPoint(Axis.IEndPos);
				value = Math.Max(Math.Min(a, b), Math.Min(Math.Max(a, b), value));
			}
			Value = value;
			return true;
		}

		internal override void MouseUp(MouseEventArgs e)
		{
			if (!m_dragging)
				return;
			m_dragging = false;
			if (EndDragLine != null)
				EndDragLine(this);
		}
	}

	/// <summary>Lets the user drag the marks of Series (or of every series) to other places.</summary>
	public class DragMarks : Tool
	{
		Series m_dragged;
		int m_index = -1;
		Point m_offset;

		public DragMarks() : this(null)
		{
		}

		public DragMarks(Chart c) : base(c)
		{
		}

		public Series Series { get; set; }

		internal override bool MouseDown(MouseEventArgs e)
		{
			if (chart == null || chart.Parent == null)
				return false;
			using (Graphics graphics = chart.Parent.CreateGraphics())
			{
				Graphics3D g = new Graphics3D(graphics, chart);
				foreach (Series series in chart.Series)
				{
					if ((Series != null && series != Series) || !series.Visible || !series.Marks.Visible)
						continue;
					for (int i = 0; i < series.Count; i++)
					{
						Rectangle r = series.Marks.MarkBounds(g, series, i);
						if (r.Contains(e.Location))
						{
							m_dragged = series;
							m_index = i;
							m_offset = new Point(e.X - r.X, e.Y - r.Y);
							return true;
						}
					}
				}
			}
			return false;
		}

		internal override bool MouseMove(MouseEventArgs e)
		{
			if (m_dragged == null)
				return false;
			m_dragged.Marks.Positions[m_index] = new Point(e.X - m_offset.X, e.Y - m_offset.Y);
			chart.Invalidate();
			return true;
		}

		internal override void MouseUp(MouseEventArgs e)
		{
			m_dragged = null;
			m_index = -1;
		}
	}
}
