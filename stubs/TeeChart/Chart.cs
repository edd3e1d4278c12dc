// Stand-in for Steema TeeChart (outside chart library): the chart model and its painting. A Chart
// holds the axes, series, legend, titles and tools; Draw lays them out in a rectangle and paints
// panel, titles, legend, back wall, grid, axes with their labels, the series and the tools, then
// hands the canvas to the AfterDraw handlers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Export;
using Steema.TeeChart.Styles;
using Steema.TeeChart.Tools;

namespace Steema.TeeChart
{
	public delegate void PaintChartEventHandler(object sender, Graphics3D g);

	public class Chart
	{
		public Chart() : this(null)
		{
		}

		public Chart(TChart parent)
		{
			Parent = parent;
			Axes = new Axes(this);
			Series = new SeriesCollection(this);
			Legend = new Legend(this);
			Header = new Title(this, true);
			SubHeader = new Title(this, false);
			Footer = new Title(this, false);
			SubFooter = new Title(this, false);
			Panel = new TeePanel(this);
			Aspect = new Aspect(this);
			Walls = new Walls(this);
			Tools = new ToolsCollection(this);
			Zoom = new Zoom(this);
			Panning = new Scroll(this);
			Printer = new Printer(this);
			Export = new Exports(this);
			Import = new Imports(this);
			AutoRepaint = true;
		}

		/// <summary>The control that shows the chart; null for a chart drawn only into images.</summary>
		public TChart Parent { get; internal set; }

		public Axes Axes { get; private set; }
		public SeriesCollection Series { get; private set; }
		public Legend Legend { get; private set; }
		public Title Header { get; private set; }
		public Title SubHeader { get; private set; }
		public Title Footer { get; private set; }
		public Title SubFooter { get; private set; }
		public TeePanel Panel { get; private set; }
		public Aspect Aspect { get; private set; }
		public Walls Walls { get; private set; }
		public ToolsCollection Tools { get; private set; }
		public Zoom Zoom { get; private set; }
		public Scroll Panning { get; private set; }
		public Printer Printer { get; private set; }
		public Exports Export { get; private set; }
		public Imports Import { get; private set; }

		/// <summary>While false, changes do not repaint the chart.</summary>
		public bool AutoRepaint { get; set; }

		/// <summary>The rectangle inside the axes, as last drawn.</summary>
		internal Rectangle ChartRect { get; private set; }

		public int Width
		{
			get { return Parent != null ? Parent.Width : m_lastBounds.Width; }
		}

		public int Height
		{
			get { return Parent != null ? Parent.Height : m_lastBounds.Height; }
		}
		Rectangle m_lastBounds = new Rectangle(0, 0, 400, 250);

		public event PaintChartEventHandler AfterDraw;
		public event GetAxisLabelEventHandler GetAxisLabel;

		public void Invalidate()
		{
			if (AutoRepaint && Parent != null)
				Parent.Invalidate();
		}

		internal string OnGetAxisLabel(Axis axis, Series series, int valueIndex, string text)
		{
			if (GetAxisLabel == null)
				return text;
			GetAxisLabelEventArgs e = new GetAxisLabelEventArgs(series, valueIndex, text);
			GetAxisLabel(axis, e);
			return e.LabelText;
		}

		/// <summary>Paints the whole chart into bounds.</summary>
		public void Draw(Graphics graphics, Rectangle bounds)
		{
			// Draw never reads Aspect, so the chart is always painted flat with only a back wall.
			// In TeeChart, a chart whose Aspect.View3D is on, as it is by default, is drawn in 3D
			// with its left and bottom walls as well.
			m_lastBounds = bounds;
			Graphics3D g = new Graphics3D(graphics, this);
			graphics.SetClip(bounds);
			Panel.Draw(g, bounds);

			Rectangle r = Rectangle.Inflate(bounds, -Math.Max(4, Panel.Bevel.Width + 4), -Math.Max(4, Panel.Bevel.Width + 4));
			// Only the right panel margin is taken off the drawing area here, whereas TeeChart
			// also keeps the panel's left, top and bottom margins clear.
			r.Width -= (int)(bounds.Width * Panel.MarginRight / 100);
			r = Header.DrawAt(g, r, true);
			r = SubHeader.DrawAt(g, r, true);
			r = Footer.DrawAt(g, r, false);
			r = SubFooter.DrawAt(g, r, false);
			r = Legend.Draw(g, r);

			foreach (Axis axis in Axes.All)
				axis.AdjustRange();
			ChartRect = Axes.PlaceAxes(g, r);

			if (Walls.Visible && Walls.Back.Brush.Visible)
				using (Brush brush = Walls.Back.Brush.CreateBrush(ChartRect))
					graphics.FillRectangle(brush, ChartRect);

			foreach (Axis axis in Axes.All)
				if (axis.Visible && axis.HasSeriesOrValues)
					axis.DrawGrid(g, ChartRect);
			if (Axes.DrawBehind)
				DrawAxes(g);
			graphics.SetClip(ChartRect);
			foreach (Series series in Series)
				if (series.Visible)
					series.Draw(g);
			graphics.SetClip(bounds);
			if (!Axes.DrawBehind)
				DrawAxes(g);
			foreach (Series series in Series)
				if (series.Visible && series.Marks.Visible)
					series.Marks.Draw(g, series);
			foreach (Tool tool in Tools)
				if (tool.Active)
					tool.Draw(g);

			if (AfterDraw != null)
				AfterDraw(Parent != null ? Parent : this, g);
			graphics.ResetClip();
		}

		void DrawAxes(Graphics3D g)
		{
			if (!Axes.Visible)
				return;
			foreach (Axis axis in Axes.All)
				if (axis.Visible && axis.HasSeriesOrValues)
					axis.Draw(g, ChartRect);
		}

		/// <summary>The chart painted into a new bitmap of the given size.</summary>
		public Bitmap Bitmap(int width, int height)
		{
			Bitmap bitmap = new Bitmap(Math.Max(1, width), Math.Max(1, height));
			using (Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
				Draw(graphics, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
			return bitmap;
		}
	}

	/// <summary>The chart control: a WinForms control that paints its Chart and lets the user zoom and scroll it.</summary>
	public class TChart : Control
	{
		readonly Chart m_chart;
		Point m_dragStart;
		bool m_zooming;
		bool m_panning;

		public TChart()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			m_chart = new Chart(this);
			m_chart.AfterDraw += (sender, g) => { if (AfterDraw != null) AfterDraw(this, g); };
			Size = new Size(400, 250);
		}

		[Browsable(false)]
		public Chart Chart
		{
			get { return m_chart; }
		}

		public Axes Axes { get { return m_chart.Axes; } }
		public SeriesCollection Series { get { return m_chart.Series; } }
		public Legend Legend { get { return m_chart.Legend; } }
		public Title Header { get { return m_chart.Header; } }
		public Title SubHeader { get { return m_chart.SubHeader; } }

		/// <summary>The chart's header text.</summary>
		public override string Text
		{
			get { return Header.Text; }
			set { Header.Text = value; Invalidate(); }
		}

		public Title Footer { get { return m_chart.Footer; } }
		public Title SubFooter { get { return m_chart.SubFooter; } }
		public TeePanel Panel { get { return m_chart.Panel; } }
		public Aspect Aspect { get { return m_chart.Aspect; } }
		public Walls Walls { get { return m_chart.Walls; } }
		public ToolsCollection Tools { get { return m_chart.Tools; } }
		public Zoom Zoom { get { return m_chart.Zoom; } }
		public Scroll Panning { get { return m_chart.Panning; } }
		public Printer Printer { get { return m_chart.Printer; } }
		public Exports Export { get { return m_chart.Export; } }
		public Imports Import { get { return m_chart.Import; } }

		public bool AutoRepaint
		{
			get { return m_chart.AutoRepaint; }
			set
			{
				m_chart.AutoRepaint = value;
				if (value)
					Invalidate();
			}
		}

		/// <summary>The chart as it shows now, painted into a new bitmap.</summary>
		[Browsable(false)]
		public Bitmap Bitmap
		{
			get { return m_chart.Bitmap(Width, Height); }
		}

		public event PaintChartEventHandler AfterDraw;
		public event EventHandler Zoomed;
		public event EventHandler UndoneZoom;
		public event ClickAxisEventHandler ClickAxis;

		public event GetAxisLabelEventHandler GetAxisLabel
		{
			add { m_chart.GetAxisLabel += value; }
			remove { m_chart.GetAxisLabel -= value; }
		}

		/// <summary>Opens the chart editor on this chart.</summary>
		public void ShowEditor()
		{
			new Editor(this).ShowModal(FindForm());
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			m_chart.Draw(e.Graphics, ClientRectangle);
		}

		internal void OnZoomed()
		{
			if (Zoomed != null)
				Zoomed(this, EventArgs.Empty);
		}

		internal void OnUndoneZoom()
		{
			if (UndoneZoom != null)
				UndoneZoom(this, EventArgs.Empty);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			m_dragStart = e.Location;
			if (m_chart.Legend.ClickCheckBox(e.Location))
				return;
			foreach (Tool tool in m_chart.Tools)
				if (tool.Active && tool.MouseDown(e))
					return;
			Axis clicked = m_chart.Axes.AxisAt(e.Location);
			if (clicked != null && ClickAxis != null)
				ClickAxis(clicked, e);
			if (e.Button == MouseButtons.Left && m_chart.Zoom.Allow && m_chart.ChartRect.Contains(e.Location))
				m_zooming = true;
			else if (e.Button == MouseButtons.Right && m_chart.Panning.Allow != ScrollModes.None && m_chart.ChartRect.Contains(e.Location))
				m_panning = true;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			foreach (Tool tool in m_chart.Tools)
				if (tool.Active && tool.MouseMove(e))
					return;
			if (m_zooming)
			{
				m_chart.Zoom.SetRectangle(m_dragStart, e.Location);
				Invalidate();
			}
			else if (m_panning)
			{
				m_chart.Panning.Pan(m_dragStart, e.Location);
				m_dragStart = e.Location;
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			foreach (Tool tool in m_chart.Tools)
				if (tool.Active)
					tool.MouseUp(e);
			if (m_zooming)
			{
				m_zooming = false;
				m_chart.Zoom.SetRectangle(m_dragStart, e.Location);
				// Dragging up and to the left undoes the zoom, as a drag the other way zooms in.
				if (e.X < m_dragStart.X || e.Y < m_dragStart.Y)
					m_chart.Zoom.Undo();
				else
					m_chart.Zoom.ZoomRect(Rectangle.FromLTRB(m_dragStart.X, m_dragStart.Y, e.X, e.Y));
			}
			m_panning = false;
		}

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		}
	}

	public delegate void ClickAxisEventHandler(object sender, MouseEventArgs e);

	public delegate void GetAxisLabelEventHandler(object sender, GetAxisLabelEventArgs e);

	public class GetAxisLabelEventArgs : EventArgs
	{
		internal GetAxisLabelEventArgs(Series series, int valueIndex, string labelText)
		{
			Series = series;
			ValueIndex = valueIndex;
			LabelText = labelText;
		}

		public Series Series { get; private set; }
		public int ValueIndex { get; private set; }
		public string LabelText { get; set; }
	}
}
