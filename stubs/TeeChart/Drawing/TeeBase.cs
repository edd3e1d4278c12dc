// Stand-in for Steema TeeChart (outside chart library): the base of the objects that belong to a
// chart, and the pen, brush, font and framing settings they are drawn with.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Steema.TeeChart.Drawing
{
	public enum BevelStyles
	{
		None,
		Lowered,
		Raised
	}

	/// <summary>Something owned by a chart: a change to it repaints the chart.</summary>
	public class TeeBase : Component
	{
		protected Chart chart;

		public TeeBase()
		{
		}

		public TeeBase(Chart c)
		{
			chart = c;
		}

		[Browsable(false)]
		public Chart Chart
		{
			get { return chart; }
			set { SetChart(value); }
		}

		protected virtual void SetChart(Chart value)
		{
			chart = value;
		}

		public void Invalidate()
		{
			if (chart != null)
				chart.Invalidate();
		}

		protected void SetBooleanProperty(ref bool field, bool value)
		{
			if (field != value)
			{
				field = value;
				Invalidate();
			}
		}

		protected void SetIntegerProperty(ref int field, int value)
		{
			if (field != value)
			{
				field = value;
				Invalidate();
			}
		}

		protected void SetDoubleProperty(ref double field, double value)
		{
			if (field != value)
			{
				field = value;
				Invalidate();
			}
		}

		protected void SetColorProperty(ref Color field, Color value)
		{
			if (field != value)
			{
				field = value;
				Invalidate();
			}
		}

		protected void SetStringProperty(ref string field, string value)
		{
			if (field != value)
			{
				field = value;
				Invalidate();
			}
		}
	}

	public class ChartPen : TeeBase
	{
		public ChartPen() : this(null)
		{
		}

		public ChartPen(Chart c) : this(c, Color.Black)
		{
		}

		public ChartPen(Chart c, Color color) : base(c)
		{
			Color = color;
			Width = 1;
			Visible = true;
			Style = DashStyle.Solid;
			DashCap = DashCap.Flat;
		}

		/// <summary>
		/// In this stub, setting any of these only stores the value and does not repaint the chart,
		/// unlike TeeChart, where changing a pen setting repaints its chart. The brush, gradient,
		/// font, shadow and bevel settings below behave the same way.
		/// </summary>
		public Color Color { get; set; }
		public int Width { get; set; }
		public bool Visible { get; set; }
		public DashStyle Style { get; set; }
		public DashCap DashCap { get; set; }
		public LineCap EndCap { get; set; }
		public int Transparency { get; set; }

		/// <summary>A GDI+ pen for these settings; the caller disposes of it.</summary>
		internal Pen CreatePen()
		{
			Pen pen = new Pen(Graphics3D.WithTransparency(Color, Transparency), Math.Max(1, Width));
			pen.DashStyle = Style;
			pen.DashCap = DashCap;
			pen.EndCap = EndCap;
			return pen;
		}
	}

	public class Gradient : TeeBase
	{
		public Gradient() : this(null)
		{
		}

		public Gradient(Chart c) : base(c)
		{
		}

		/// <summary>When set, the fill fades from its colour at the top to white at the bottom.</summary>
		public bool Visible { get; set; }
		public int Transparency { get; set; }

		/// <summary>
		/// The gradient is built from the brush colour passed in and always runs vertically.
		/// TeeChart's gradient has its own start and end colours and a direction, which this stub
		/// lacks.
		/// </summary>
		internal Brush CreateBrush(Rectangle area, Color color)
		{
			return new LinearGradientBrush(area, Graphics3D.WithTransparency(color, Transparency),
				Graphics3D.WithTransparency(Color.White, Transparency), LinearGradientMode.Vertical);
		}
	}

	public class ChartBrush : TeeBase
	{
		public ChartBrush() : this(null)
		{
		}

		public ChartBrush(Chart c) : this(c, Color.White)
		{
		}

		public ChartBrush(Chart c, Color color) : base(c)
		{
			Color = color;
			Visible = true;
			Solid = true;
			Gradient = new Gradient(c);
		}

		public Color Color { get; set; }
		public Color ForegroundColor { get; set; }
		public bool Visible { get; set; }
		public bool Solid { get; set; }
		public HatchStyle Style { get; set; }
		public int Transparency { get; set; }
		public Image Image { get; set; }
		public Gradient Gradient { get; private set; }

		/// <summary>A GDI+ brush filling the given area with these settings; the caller disposes of it.</summary>
		internal Brush CreateBrush(Rectangle area)
		{
			if (Gradient.Visible && area.Width > 0 && area.Height > 0)
				return Gradient.CreateBrush(area, Color);
			Color color = Graphics3D.WithTransparency(Color, Transparency);
			if (!Solid)
				return new HatchBrush(Style, ForegroundColor.IsEmpty ? Color.Black : ForegroundColor, color);
			return new SolidBrush(color);
		}
	}

	public class ChartFont : TeeBase
	{
		Font m_font = new Font(FontFamily.GenericSansSerif, 8F);

		public ChartFont() : this(null)
		{
		}

		public ChartFont(Chart c) : base(c)
		{
			Color = Color.Black;
			Brush = new ChartBrush(c, Color.Black);
		}

		public Color Color
		{
			get { return Brush == null ? Color.Black : Brush.Color; }
			set { if (Brush != null) Brush.Color = value; }
		}

		public ChartBrush Brush { get; private set; }

		public string Name
		{
			get { return m_font.Name; }
			set { m_font = new Font(value, m_font.Size, m_font.Style); }
		}

		public int Size
		{
			get { return (int)Math.Round(m_font.SizeInPoints); }
			set { m_font = new Font(m_font.FontFamily, value, m_font.Style); }
		}

		public bool Bold
		{
			get { return m_font.Bold; }
			set { SetStyle(FontStyle.Bold, value); }
		}

		public Shadow Shadow
		{
			get { return m_shadow ?? (m_shadow = new Shadow(chart)); }
		}
		Shadow m_shadow;

		void SetStyle(FontStyle style, bool on)
		{
			m_font = new Font(m_font, on ? m_font.Style | style : m_font.Style & ~style);
		}

		internal Font DrawingFont
		{
			get { return m_font; }
			set { m_font = value; }
		}
	}

	public class Shadow : TeeBase
	{
		public Shadow() : this(null)
		{
		}

		public Shadow(Chart c) : base(c)
		{
			Brush = new ChartBrush(c, Color.DarkGray);
		}

		public bool Visible { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		public ChartBrush Brush { get; private set; }
		public Color Color
		{
			get { return Brush.Color; }
			set { Brush.Color = value; }
		}
	}

	public class Bevel : TeeBase
	{
		public Bevel() : this(null)
		{
		}

		public Bevel(Chart c) : base(c)
		{
			Width = 1;
		}

		public BevelStyles Inner { get; set; }
		public BevelStyles Outer { get; set; }
		public int Width { get; set; }
	}
}
