using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.Support
{
	/// <summary>
	/// Draws a profile drawing and an optional annotation table, both scaled by their drawing
	/// scales as the DXF creator does, into a metafile held in memory (202's profile viewer copies
	/// and prints it). The scaled data is in storage units (feet or meters, the vertical one
	/// exaggerated to the horizontal scale), so dividing by the horizontal drawing scale (storage
	/// units per inch) gives inches on paper; the drawing's y axis points up, so it is flipped. The
	/// annotation table is placed under the profile. It is the metafile counterpart of
	/// ScaledProfileDXFDrawingCreator.
	/// </summary>
	public class ScaledProfileMetafileDrawingCreator : ScaledProfileDrawingCreatorBase
	{
		// Inches between the profile and the annotation table, and around the drawing.
		private const double TABLE_GAP = 0.5;
		private const float MARGIN = 0.25f;

		private double m_inchesPerUnit = 1.0;

		public ScaledProfileMetafileDrawingCreator(bool isSI)
			: base(isSI)
		{
		}

		/// <summary>
		/// Returns false, with a null metafile, when the drawing data has nothing to draw.
		/// </summary>
		public bool CreateMetafileInMemory(Graphics referenceGraphics, Font font, ScaledProfileDrawingData drawingData, ScaledProfileDrawingData annotationTableDrawingData, out Metafile metafile)
		{
			metafile = null;
			List<Shape> shapes = new List<Shape>();
			AddShapes(shapes, drawingData);
			if (annotationTableDrawingData != null)
			{
				double left, right, profileBottom, top;
				Bounds(shapes, out left, out right, out profileBottom, out top);
				List<Shape> tableShapes = new List<Shape>();
				AddShapes(tableShapes, annotationTableDrawingData);
				if (tableShapes.Count > 0 && shapes.Count > 0)
				{
					double tableBottom, tableTop;
					Bounds(tableShapes, out left, out right, out tableBottom, out tableTop);
					double shift = profileBottom - TABLE_GAP - tableTop;
					foreach (Shape shape in tableShapes)
						for (int i = 0; i < shape.Points.Length; i++)
							shape.Points[i].Y += shift;
				}
				shapes.AddRange(tableShapes);
			}
			if (shapes.Count == 0)
			{
				return false;
			}

			double minX, maxX, minY, maxY;
			Bounds(shapes, out minX, out maxX, out minY, out maxY);
			float pixelsPerInch = referenceGraphics.DpiX;
			float margin = MARGIN * pixelsPerInch;
			RectangleF frame = new RectangleF(0, 0, (float)(maxX - minX) * pixelsPerInch + 2 * margin, (float)(maxY - minY) * pixelsPerInch + 2 * margin);

			IntPtr hdc = referenceGraphics.GetHdc();
			try
			{
				metafile = new Metafile(hdc, frame, MetafileFrameUnit.GdiCompatible, EmfType.EmfPlusDual);
			}
			finally
			{
				referenceGraphics.ReleaseHdc(hdc);
			}

			using (Graphics graphics = Graphics.FromImage(metafile))
			{
				graphics.PageUnit = GraphicsUnit.Pixel;
				graphics.SmoothingMode = SmoothingMode.AntiAlias;
				Func<GeometryPoint, PointF> toPage = p => new PointF((float)(p.X - minX) * pixelsPerInch + margin, (float)(maxY - p.Y) * pixelsPerInch + margin);
				foreach (Shape shape in shapes)
				{
					Color color = Color.FromArgb(shape.Color.Alpha, shape.Color.Red, shape.Color.Green, shape.Color.Blue);
					PointF[] points = Array.ConvertAll(shape.Points, new Converter<GeometryPoint, PointF>(toPage));
					if (shape.Text != null)
					{
						using (Brush brush = new SolidBrush(color))
							graphics.DrawString(shape.Text, font, brush, points[0]);
					}
					else if (shape.IsPolygon)
					{
						using (Brush brush = new SolidBrush(color))
							graphics.FillPolygon(brush, points);
					}
					else
					{
						using (Pen pen = new Pen(color, Math.Max(1, shape.Width)))
							graphics.DrawLines(pen, points);
					}
				}
			}
			return true;
		}

		private class Shape
		{
			public GeometryPoint[] Points;
			public DrawingColor Color;
			public int Width;
			public bool IsPolygon;
			public string Text;
		}

		/// <summary>
		/// Collects the polylines (of two points or more), polygons (of three or more), texts and
		/// title of the data, each point scaled by the data's drawing scales and given in inches.
		/// </summary>
		private void AddShapes(List<Shape> shapes, ScaledProfileDrawingData data)
		{
			GeometryPoint drawingScale = new GeometryPoint(data.HorizontalDrawingScale, data.VerticalDrawingScale);
			m_inchesPerUnit = data.HorizontalDrawingScale > 0 ? 1.0 / data.HorizontalDrawingScale : 1.0;
			GeometryPoint[] geometry;
			DrawingColor[] colors;
			int[] lengths, widths;
			char[] characters;

			int count = data.GetPolylineData(out geometry, out colors, out lengths, out widths);
			AddLines(shapes, geometry, colors, lengths, widths, count, 2, false, drawingScale);
			count = data.GetPolygonData(out geometry, out colors, out lengths, out widths);
			AddLines(shapes, geometry, colors, lengths, widths, count, 3, true, drawingScale);

			count = data.GetTextData(out geometry, out colors, out characters, out lengths);
			AddTexts(shapes, geometry, colors, characters, lengths, count, drawingScale);
			count = data.GetAnnotationTableRowHeaderTextData(out geometry, out colors, out characters, out lengths);
			AddTexts(shapes, geometry, colors, characters, lengths, count, drawingScale);

			if (!string.IsNullOrEmpty(data.Title) && shapes.Count > 0)
			{
				double left, right, bottom, top;
				Bounds(shapes, out left, out right, out bottom, out top);
				shapes.Add(new Shape { Points = new[] { new GeometryPoint(left, top + TABLE_GAP) }, Color = new DrawingColor(0, 0, 0, 255), Text = data.Title });
			}
		}

		private void AddLines(List<Shape> shapes, GeometryPoint[] geometry, DrawingColor[] colors, int[] lengths, int[] widths, int count, int minimumPoints, bool isPolygon, GeometryPoint drawingScale)
		{
			int next = 0;
			for (int i = 0; i < count; i++)
			{
				if (lengths[i] >= minimumPoints)
				{
					GeometryPoint[] points = new GeometryPoint[lengths[i]];
					for (int j = 0; j < points.Length; j++)
						points[j] = ToInches(ScalePoint(geometry[next + j], GeometryPoint.Empty, drawingScale));
					shapes.Add(new Shape { Points = points, Color = colors[i], Width = widths[i], IsPolygon = isPolygon });
				}
				next += lengths[i];
			}
		}

		private void AddTexts(List<Shape> shapes, GeometryPoint[] geometry, DrawingColor[] colors, char[] characters, int[] lengths, int count, GeometryPoint drawingScale)
		{
			int next = 0;
			for (int i = 0; i < count; i++)
			{
				shapes.Add(new Shape { Points = new[] { ToInches(ScalePoint(geometry[i], GeometryPoint.Empty, drawingScale)) }, Color = colors[i], Text = new string(characters, next, lengths[i]) });
				next += lengths[i];
			}
		}

		private GeometryPoint ToInches(GeometryPoint point)
		{
			return new GeometryPoint(point.X * m_inchesPerUnit, point.Y * m_inchesPerUnit);
		}

		/// <summary>The extremes of the shapes' points (MaxValue and MinValue the wrong way round when there are none).</summary>
		private static void Bounds(List<Shape> shapes, out double minX, out double maxX, out double minY, out double maxY)
		{
			minX = double.MaxValue; maxX = double.MinValue; minY = double.MaxValue; maxY = double.MinValue;
			foreach (Shape shape in shapes)
				foreach (GeometryPoint point in shape.Points)
				{
					minX = Math.Min(minX, point.X); maxX = Math.Max(maxX, point.X);
					minY = Math.Min(minY, point.Y); maxY = Math.Max(maxY, point.Y);
				}
		}
	}
}
