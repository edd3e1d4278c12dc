// Stand-in for Steema TeeChart (outside chart library): the framed parts of a chart: titles, the
// legend, the panel behind everything, the walls, the 3D aspect, and the zoom, scroll and print
// behaviour.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;

namespace Steema.TeeChart
{
	public enum LegendAlignments
	{
		Left,
		Right,
		Top,
		Bottom
	}

	public enum LegendStyles
	{
		Auto,
		Series,
		Values,
		LastValues,
		Palette
	}

	public enum ScrollModes
	{
		None,
		Horizontal,
		Vertical,
		Both
	}

	/// <summary>A framed text: a shape with brush, pen, font, shadow and lines of text.</summary>
	public class TextShape : TeeBase
	{
		List<string> m_lines = new List<string>();

		public TextShape() : this(null)
		{
		}

		public TextShape(Chart c) : base(c)
		{
			Font = new ChartFont(c);
			Brush = new ChartBrush(c, Color.White);
			Brush.Visible = false;
			Pen = new ChartPen(c, Color.Black);
			Pen.Visible = false;
			Shadow = new Shadow(c);
			Visible = true;
		}

		public bool Visible { get; set; }
		public bool Transparent { get; set; }
		public ChartFont Font { get; private set; }
		public ChartBrush Brush { get; private set; }
		public ChartPen Pen { get; private set; }
		public Shadow Shadow { get; private set; }
		public Color Color
		{
			get { return Brush.Color; }
			set { Brush.Color = value; Brush.Visible = true; }
		}

		public string[] Lines
		{
			get { return m_lines.ToArray(); }
			set { m_lines = new List<string>(value ?? new string[0]); Invalidate(); }
		}

		public string Text
		{
			get { return string.Join(Environment.NewLine, m_lines.ToArray()); }
			set { Lines = string.IsNullOrEmpty(value) ? new string[0] : value.Replace("\r\n", "\n").Split('\n'); }
		}
	}

	/// <summary>The header, sub-header, footer or sub-footer: centred text lines above or below the plot.</summary>
	public class Title : TextShape
	{
		public Title(Chart c, bool bold) : base(c)
		{
			Font.Size = bold ? 10 : 8;
			Font.Bold = bold;
		}

		public StringAlignment Alignment { get; set; }

		/// <summary>
		/// Draws only the text lines, always centred, and ignores Alignment, Brush, Pen and Shadow,
		/// unlike TeeChart, which places a title by its Alignment and draws its frame when that is
		/// visible.
		/// </summary>
		internal Rectangle DrawAt(Graphics3D g, Rectangle r, bool top)
		{
			if (!Visible || Lines.Length == 0)
				return r;
			g.Font = Font;
			int height = 0;
			foreach (string line in Lines)
				height += g.TextHeight(string.IsNullOrEmpty(line) ? "0" : line);
			int y = top ? r.Top : r.Bottom - height;
			using (Brush brush = new SolidBrush(Font.Color))
				foreach (string line in Lines)
				{
					int w = g.TextWidth(line);
					g.Graphics.DrawString(line, Font.DrawingFont, brush, r.Left + (r.Width - w) / 2, y);
					y += g.TextHeight(string.IsNullOrEmpty(line) ? "0" : line);
				}
			return top ? Rectangle.FromLTRB(r.Left, r.Top + height + 4, r.Right, r.Bottom) : Rectangle.FromLTRB(r.Left, r.Top, r.Right, r.Bottom - height - 4);
		}
	}

	public class LegendSymbol : TeeBase
	{
		public LegendSymbol(Chart c) : base(c)
		{
			Width = 20;
			Squared = false;
		}

		public int Width { get; set; }
		public bool Squared { get; set; }
	}

	/// <summary>
	/// The legend: a box at one side of the chart with an entry for each series (or for each point
	/// of the first series), each with a symbol in the series' colour and, when CheckBoxes is set,
	/// a box that shows and hides the series.
	/// </summary>
	public class Legend : TextShape
	{
		readonly List<KeyValuePair<Rectangle, Series>> m_checkBoxes = new List<KeyValuePair<Rectangle, Series>>();

		public Legend(Chart c) : base(c)
		{
			Alignment = LegendAlignments.Right;
			Symbol = new LegendSymbol(c);
			TextSymbolGap = 4;
			VertSpacing = 2;
			VertMargin = 4;
			HorizMargin = 4;
			Pen.Visible = true;
			Brush.Visible = true;
		}

		public LegendAlignments Alignment { get; set; }
		public LegendStyles LegendStyle { get; set; }
		public LegendSymbol Symbol { get; private set; }
		public int TextSymbolGap { get; set; }
		public int VertSpacing { get; set; }
		public int VertMargin { get; set; }
		public int HorizMargin { get; set; }
		public bool CheckBoxes { get; set; }

		struct Item
		{
			public string Text;
			public Color Color;
			public Series Series;
		}

		List<Item> Items()
		{
			List<Item> items = new List<Item>();
			bool values = LegendStyle == LegendStyles.Values || LegendStyle == LegendStyles.LastValues
				|| (LegendStyle == LegendStyles.Auto && chart.Series.Count == 1 && chart.Series[0].ColorEach);
			if (values)
			{
				foreach (Series series in chart.Series)
				{
					if (!series.ShowInLegend)
						continue;
					int from = LegendStyle == LegendStyles.LastValues ? Math.Max(0, series.Count - 1) : 0;
					for (int i = from; i < series.Count; i++)
						items.Add(new Item
						{
							Text = i < series.Labels.Count && !string.IsNullOrEmpty(series.Labels[i]) ? series.Labels[i] : series.YValues[i].ToString(series.ValueFormat),
							Color = series.ValueColor(i),
							Series = null
						});
					break;
				}
				return items;
			}
			foreach (Series series in chart.Series)
				if (series.ShowInLegend && (series.Visible || CheckBoxes))
					items.Add(new Item { Text = series.Title, Color = series.Color, Series = series });
			return items;
		}

		/// <summary>Draws the legend at its side of r and returns what is left for the rest.</summary>
		internal Rectangle Draw(Graphics3D g, Rectangle r)
		{
			m_checkBoxes.Clear();
			if (!Visible)
				return r;
			List<Item> items = Items();
			if (items.Count == 0)
				return r;
			g.Font = Font;
			int lineHeight = g.TextHeight("Wg") + VertSpacing;
			int box = CheckBoxes ? lineHeight - 4 + TextSymbolGap : 0;
			int textWidth = 0;
			foreach (Item item in items)
				textWidth = Math.Max(textWidth, g.TextWidth(item.Text ?? ""));
			int itemWidth = box + Symbol.Width + TextSymbolGap + textWidth;
			bool vertical = Alignment == LegendAlignments.Left || Alignment == LegendAlignments.Right;
			int columns = vertical ? 1 : Math.Max(1, Math.Min(items.Count, (r.Width - 2 * HorizMargin) / Math.Max(1, itemWidth + 8)));
			int rows = (items.Count + columns - 1) / columns;
			int width = columns * (itemWidth + 8) + 2 * HorizMargin;
			int height = rows * lineHeight + 2 * VertMargin;

			Rectangle frame;
			Rectangle rest;
			switch (Alignment)
			{
				case LegendAlignments.Left:
					frame = new Rectangle(r.Left, r.Top + (r.Height - height) / 2, width, height);
					rest = Rectangle.FromLTRB(r.Left + width + 6, r.Top, r.Right, r.Bottom);
					break;
				case LegendAlignments.Top:
					frame = new Rectangle(r.Left + (r.Width - width) / 2, r.Top, width, height);
					rest = Rectangle.FromLTRB(r.Left, r.Top + height + 6, r.Right, r.Bottom);
					break;
				case LegendAlignments.Bottom:
					frame = new Rectangle(r.Left + (r.Width - width) / 2, r.Bottom - height, width, height);
					rest = Rectangle.FromLTRB(r.Left, r.Top, r.Right, r.Bottom - height - 6);
					break;
				default:
					frame = new Rectangle(r.Right - width, r.Top + (r.Height - height) / 2, width, height);
					rest = Rectangle.FromLTRB(r.Left, r.Top, r.Right - width - 6, r.Bottom);
					break;
			}
			if (Brush.Visible && !Transparent)
				using (Brush brush = Brush.CreateBrush(frame))
					g.Graphics.FillRectangle(brush, frame);
			if (Pen.Visible && !Transparent)
				using (Pen pen = Pen.CreatePen())
					g.Graphics.DrawRectangle(pen, frame);

			using (Brush text = new SolidBrush(Font.Color))
				for (int i = 0; i < items.Count; i++)
				{
					int x = frame.Left + HorizMargin + (i % columns) * (itemWidth + 8);
					int y = frame.Top + VertMargin + (i / columns) * lineHeight;
					if (CheckBoxes && items[i].Series != null)
					{
						Rectangle check = new Rectangle(x, y + 2, lineHeight - 6, lineHeight - 6);
						ControlPaint.DrawCheckBox(g.Graphics, check, items[i].Series.Visible ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
						m_checkBoxes.Add(new KeyValuePair<Rectangle, Series>(check, items[i].Series));
						x += box;
					}
					int symbolHeight = Symbol.Squared ? Math.Min(Symbol.Width, lineHeight - 4) : lineHeight - 6;
					using (Brush symbol = new SolidBrush(items[i].Color))
						g.Graphics.FillRectangle(symbol, x, y + (lineHeight - symbolHeight) / 2, Symbol.Squared ? symbolHeight : Symbol.Width, symbolHeight);
					g.Graphics.DrawString(items[i].Text, Font.DrawingFont, text, x + Symbol.Width + TextSymbolGap, y);
				}
			return rest;
		}

		/// <summary>A click on a series' check box shows or hides that series.</summary>
		internal bool ClickCheckBox(Point p)
		{
			foreach (KeyValuePair<Rectangle, Series> check in m_checkBoxes)
				if (check.Key.Contains(p))
				{
					check.Value.Visible = !check.Value.Visible;
					chart.Invalidate();
					return true;
				}
			return false;
		}
	}

	/// <summary>The background of the whole chart.</summary>
	public class TeePanel : TeeBase
	{
		public TeePanel(Chart c) : base(c)
		{
			Brush = new ChartBrush(c, SystemColors.Control);
			Bevel = new Bevel(c);
			Bevel.Outer = BevelStyles.Raised;
			Shadow = new Shadow(c);
			Pen = new ChartPen(c, Color.Black);
			Pen.Visible = false;
		}

		public ChartBrush Brush { get; private set; }
		public Bevel Bevel { get; private set; }
		public Shadow Shadow { get; private set; }
		public ChartPen Pen { get; private set; }

		public Color Color
		{
			get { return Brush.Color; }
			set { Brush.Color = value; Invalidate(); }
		}

		public int BevelWidth
		{
			get { return Bevel.Width; }
			set { Bevel.Width = value; }
		}

		/// <summary>Room left free at the right edge, in percent of the width.</summary>
		public double MarginRight { get; set; }

		/// <summary>
		/// Bevel.Width only decides whether a bevel is drawn, since ControlPaint draws a border of
		/// fixed width, unlike TeeChart, which draws a bevel that many pixels wide; Shadow is not
		/// drawn here.
		/// </summary>
		internal void Draw(Graphics3D g, Rectangle bounds)
		{
			using (Brush brush = Brush.CreateBrush(bounds))
				g.Graphics.FillRectangle(brush, bounds);
			if (Bevel.Outer != BevelStyles.None && Bevel.Width > 0)
				ControlPaint.DrawBorder3D(g.Graphics, bounds, Bevel.Outer == BevelStyles.Raised ? Border3DStyle.Raised : Border3DStyle.Sunken);
			if (Pen.Visible)
				using (Pen pen = Pen.CreatePen())
					g.Graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
		}
	}

	/// <summary>3D settings; the stand-in always draws the chart flat.</summary>
	public class Aspect : TeeBase
	{
		public Aspect(Chart c) : base(c)
		{
			Zoom = 100;
			ZoomFloat = 100;
			ZoomText = true;
		}

		/// <summary>
		/// View3D starts false here, whereas a new TeeChart chart is 3D by default.
		/// </summary>
		public bool View3D { get; set; }
		public double ZOffset { get; set; }
		public int Zoom { get; set; }
		public double ZoomFloat { get; set; }
		public bool ZoomText { get; set; }
	}

	public class Wall : TeeBase
	{
		public Wall(Chart c, Color color) : base(c)
		{
			Brush = new ChartBrush(c, color);
			Bevel = new Bevel(c);
			Pen = new ChartPen(c, Color.Black);
			Visible = true;
			ApplyDark = true;
		}

		public ChartBrush Brush { get; private set; }
		public Bevel Bevel { get; private set; }
		public ChartPen Pen { get; private set; }
		public bool Visible { get; set; }
		public bool ApplyDark { get; set; }
		public Color Color
		{
			get { return Brush.Color; }
			set { Brush.Color = value; }
		}
	}

	/// <summary>The walls around the plot; the back wall is filled behind the series.</summary>
	public class Walls : TeeBase
	{
		public Walls(Chart c) : base(c)
		{
			Back = new Wall(c, Color.White);
			Back.Brush.Visible = false;
			Left = new Wall(c, Color.LightYellow);
			Right = new Wall(c, Color.LightYellow);
			Bottom = new Wall(c, Color.White);
			Visible = true;
		}

		public Wall Back { get; private set; }
		public Wall Left { get; private set; }
		public Wall Right { get; private set; }
		public Wall Bottom { get; private set; }
		public bool Visible { get; set; }
	}

	/// <summary>Zooming by dragging a rectangle over the plot; Undo gives the axes back the ranges they had.</summary>
	public class Zoom : TeeBase
	{
		// Each axis' minimum, maximum and automatic flags from before the first zoom.
		readonly Dictionary<Axis, object[]> m_saved = new Dictionary<Axis, object[]>();

		public Zoom(Chart c) : base(c)
		{
			Allow = true;
		}

		public bool Allow { get; set; }
		public bool Zoomed { get; set; }

		/// <summary>The corners of the last zoom rectangle, in pixels.</summary>
		public int x0 { get; private set; }
		public int y0 { get; private set; }
		public int x1 { get; private set; }
		public int y1 { get; private set; }

		internal void SetRectangle(Point from, Point to)
		{
			x0 = from.X;
			y0 = from.Y;
			x1 = to.X;
			y1 = to.Y;
		}

		/// <summary>Shows only the part of the plot inside r, in pixels.</summary>
		internal void ZoomRect(Rectangle r)
		{
			if (r.Width < 3 || r.Height < 3)
				return;
			SetRectangle(r.Location, new Point(r.Right, r.Bottom));
			foreach (Axis axis in chart.Axes.All)
			{
				if (!m_saved.ContainsKey(axis))
					m_saved[axis] = new object[] { axis.Minimum, axis.Maximum, axis.AutomaticMinimum, axis.AutomaticMaximum };
				axis.SetMinMax(axis.CalcPosPoint(axis.Horizontal ? r.Left : r.Top), axis.CalcPosPoint(axis.Horizontal ? r.Right : r.Bottom));
			}
			Zoomed = true;
			chart.Invalidate();
			if (chart.Parent != null)
				chart.Parent.OnZoomed();
		}

		public void Undo()
		{
			foreach (KeyValuePair<Axis, object[]> saved in m_saved)
			{
				saved.Key.Minimum = (double)saved.Value[0];
				saved.Key.Maximum = (double)saved.Value[1];
				saved.Key.AutomaticMinimum = (bool)saved.Value[2];
				saved.Key.AutomaticMaximum = (bool)saved.Value[3];
			}
			m_saved.Clear();
			Zoomed = false;
			chart.Invalidate();
			if (chart.Parent != null)
				chart.Parent.OnUndoneZoom();
		}
	}

	/// <summary>Scrolling the plot by dragging with the right mouse button.</summary>
	public class Scroll : TeeBase
	{
		public Scroll(Chart c) : base(c)
		{
			Allow = ScrollModes.Both;
		}

		public ScrollModes Allow { get; set; }

		internal void Pan(Point from, Point to)
		{
			foreach (Axis axis in chart.Axes.All)
			{
				if (axis.Horizontal ? Allow == ScrollModes.Vertical : Allow == ScrollModes.Horizontal)
					continue;
				int delta = axis.Horizontal ? to.X - from.X : to.Y - from.Y;
				int start = axis.Horizontal ? axis.IStartPos : axis.IStartPos;
				int end = axis.IEndPos;
				axis.SetMinMax(axis.CalcPosPoint(start - delta), axis.CalcPosPoint(end - delta));
			}
			chart.Invalidate();
		}
	}

	/// <summary>Prints the chart on one page, or shows it in a print preview.</summary>
	public class Printer : TeeBase
	{
		public Printer(Chart c) : base(c)
		{
		}

		PrintDocument NewDocument()
		{
			PrintDocument document = new PrintDocument();
			document.PrintPage += (sender, e) =>
			{
				chart.Draw(e.Graphics, e.MarginBounds);
				e.HasMorePages = false;
			};
			return document;
		}

		/// <summary>Prints the chart; with showDialog the user first picks the printer.</summary>
		public void Print(bool showDialog)
		{
			using (PrintDocument document = NewDocument())
			{
				if (showDialog)
					using (PrintDialog dialog = new PrintDialog())
					{
						dialog.Document = document;
						if (dialog.ShowDialog() != DialogResult.OK)
							return;
					}
				document.Print();
			}
		}

		public void Print()
		{
			Print(false);
		}

		public void Preview()
		{
			using (PrintDocument document = NewDocument())
			using (PrintPreviewDialog dialog = new PrintPreviewDialog())
			{
				dialog.Document = document;
				dialog.ShowDialog();
			}
		}
	}
}
