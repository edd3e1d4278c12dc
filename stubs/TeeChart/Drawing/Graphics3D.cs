// Stand-in for Steema TeeChart (outside chart library): the canvas a chart paints on and hands to
// its AfterDraw handlers, drawing with its current Pen, Brush and Font onto a GDI+ Graphics.
using System;
using System.Drawing;

namespace Steema.TeeChart.Drawing
{
	public class Graphics3D
	{
		public Graphics3D(Graphics graphics, Chart chart)
		{
			Graphics = graphics;
			Chart = chart;
			Pen = new ChartPen(chart);
			Brush = new ChartBrush(chart);
			Font = new ChartFont(chart);
		}

		public Graphics Graphics { get; private set; }
		public Chart Chart { get; private set; }
		public ChartPen Pen { get; set; }
		public ChartBrush Brush { get; set; }
		public ChartFont Font { get; set; }

		internal static Color WithTransparency(Color color, int transparency)
		{
			if (transparency <= 0 || color.IsEmpty)
				return color;
			return Color.FromArgb(color.A * (100 - Math.Min(100, transparency)) / 100, color);
		}

		public void Line(int x0, int y0, int x1, int y1)
		{
			if (!Pen.Visible)
				return;
			using (Pen pen = Pen.CreatePen())
				Graphics.DrawLine(pen, x0, y0, x1, y1);
		}

		public void Line(Point p0, Point p1)
		{
			Line(p0.X, p0.Y, p1.X, p1.Y);
		}

		/// <summary>Fills (when the brush is visible) and outlines (when the pen is) the polygon; z is the depth, unused in 2D.</summary>
		public void Polygon(int z, Point[] points)
		{
			Polygon(points);
		}

		public void Polygon(Point[] points)
		{
			if (points == null || points.Length < 3)
				return;
			if (Brush.Visible)
				using (Brush brush = Brush.CreateBrush(Bounds(points)))
					Graphics.FillPolygon(brush, points);
			if (Pen.Visible)
				using (Pen pen = Pen.CreatePen())
					Graphics.DrawPolygon(pen, points);
		}

		public void Ellipse(Rectangle r)
		{
			if (Brush.Visible)
				using (Brush brush = Brush.CreateBrush(r))
					Graphics.FillEllipse(brush, r);
			if (Pen.Visible)
				using (Pen pen = Pen.CreatePen())
					Graphics.DrawEllipse(pen, r);
		}

		internal int TextWidth(string text)
		{
			return (int)Math.Ceiling(Graphics.MeasureString(text, Font.DrawingFont).Width);
		}

		internal int TextHeight(string text)
		{
			return (int)Math.Ceiling(Graphics.MeasureString(text, Font.DrawingFont).Height);
		}

		static Rectangle Bounds(Point[] points)
		{
			int left = int.MaxValue, top = int.MaxValue, right = int.MinValue, bottom = int.MinValue;
			foreach (Point p in points)
			{
				left = Math.Min(left, p.X);
				top = Math.Min(top, p.Y);
				right = Math.Max(right, p.X);
				bottom = Math.Max(bottom, p.Y);
			}
			return System.Drawing.Rectangle.FromLTRB(left, top, right + 1, bottom + 1);
		}

		/// <summary>
		/// Whether segment (x1,y1)-(x2,y2) crosses segment (x3,y3)-(x4,y4), and where: the
		/// crossing point comes back in x and y.
		/// </summary>
		public static bool CrossingLines(double x1, double y1, double x2, double y2,
			double x3, double y3, double x4, double y4, out double x, out double y)
		{
			x = 0;
			y = 0;
			double d = (x2 - x1) * (y4 - y3) - (y2 - y1) * (x4 - x3);
			if (d == 0)
				return false;
			double t = ((x3 - x1) * (y4 - y3) - (y3 - y1) * (x4 - x3)) / d;
			double u = ((x3 - x1) * (y2 - y1) - (y3 - y1) * (x2 - x1)) / d;
			if (t < 0 || t > 1 || u < 0 || u > 1)
				return false;
			x = x1 + t * (x2 - x1);
			y = y1 + t * (y2 - y1);
			return true;
		}
	}
}
