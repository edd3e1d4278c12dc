/*
 * Records drawing calls as a list of small replayable shape objects, so a figure can be built once
 * and later drawn onto any GraphicsWrapper. Each Draw method on GDIDrawingRecorder creates one
 * shape recorder, fills it through that recorder's own setter and appends it to a list, so shapes
 * replay in call order. PlayRecording draws every entry with the single pen and brush it is given.
 * IsInView answers true when the clip is empty or as soon as one entry is visible. PointRecorder
 * and PolygonRecorder store world coordinates as float geometry and test visibility against the
 * wrapper's clip.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.GraphicsLibrary.GDI
{
	#region GDIDrawingRecorder
	/// <summary>
	/// Itself implements IPlayableRecording, so a whole recording can be played or view-tested like
	/// a single shape.
	/// </summary>
	internal class GDIDrawingRecorder : IDrawingRecorder, IPlayableRecording, IDisposable
	{
		#region private attributes
		/// <summary>
		/// Only AddRecording adds entries and it takes an IPlayableRecording, which is what the
		/// casts in PlayRecording and IsInView depend on.
		/// </summary>
		private ArrayList m_recordings;
		#endregion

		public GDIDrawingRecorder()
		{
			m_recordings = new ArrayList();
		}

		#region IDrawingRecorder members
		/// <summary>
		/// Only empties the list, so the recorder stays usable and can record again afterwards.
		/// </summary>
		public virtual void Dispose()
		{
			m_recordings.Clear();
		}

		/// <summary>
		/// Each call creates its own PointRecorder; consecutive points are not batched.
		/// </summary>
		public virtual void DrawPoint(double x, double y)
		{
			PointRecorder pointRecorder = null;
			pointRecorder = new PointRecorder();
			pointRecorder.DrawPoint(x, y);
			AddRecording(pointRecorder);
		}

		/// <summary>
		/// Records a line segment for later playback.
		/// </summary>
		/// <param name="x1">First x.</param>
		/// <param name="y1">First y.</param>
		/// <param name="x2">Second x.</param>
		/// <param name="y2">Second y.</param>
		public virtual void DrawLine(double x1, double y1, double x2, double y2)
		{
			PolylineRecorder polylineRecorder = null;
			polylineRecorder = new PolylineRecorder();
			polylineRecorder.DrawLine( x1,  y1,  x2,  y2);
			AddRecording(polylineRecorder);
		}

		public virtual void DrawPolyline(double[] xValues, double[] yValues)
		{
			PolylineRecorder polylineRecorder = null;
			polylineRecorder = new PolylineRecorder();
			polylineRecorder.DrawPolyline(xValues, yValues);
			AddRecording(polylineRecorder);
		}

		public virtual void DrawPolylineLoop(double[] xValues, double[] yValues)
		{
			PolylineRecorder polylineRecorder = null;
			polylineRecorder = new PolylineRecorder();
			polylineRecorder.DrawPolylineLoop(xValues, yValues);
			AddRecording(polylineRecorder);
		}

		/// <summary>
		/// Solid triangles and rectangles become borderless PolygonRecorders, while their outline
		/// versions become polyline loops, so in both the vertex order defines the edges.
		/// </summary>
		public virtual void DrawSolidTriangle(double x1, double y1, double x2, double y2, double x3, double y3) 
		{
			double[] xValues = null;
			double[] yValues = null;
			PolygonRecorder polygonRecorder = null;
			xValues = new double[3];
			xValues[0] = x1;
			xValues[1] = x2;
			xValues[2] = x3;
			yValues = new double[3];
			yValues[0] = y1;
			yValues[1] = y2;
			yValues[2] = y3;
			polygonRecorder = new PolygonRecorder();
			polygonRecorder.DrawSolidPolygon(xValues, yValues);
			AddRecording(polygonRecorder);
		}

		public virtual void DrawOutlineTriangle(double x1, double y1, double x2, double y2, double x3, double y3) 
		{
			double[] xValues = null;
			double[] yValues = null;
			PolylineRecorder polylineRecorder = null;
			xValues = new double[3];
			xValues[0] = x1;
			xValues[1] = x2;
			xValues[2] = x3;
			yValues = new double[3];
			yValues[0] = y1;
			yValues[1] = y2;
			yValues[2] = y3;
			polylineRecorder = new PolylineRecorder();
			polylineRecorder.DrawPolylineLoop(xValues, yValues);
			AddRecording(polylineRecorder);
		}

		public virtual void DrawSolidRectangle(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
		{
			double[] xValues = null;
			double[] yValues = null;
			PolygonRecorder polygonRecorder = null;
			xValues = new double[4];
			xValues[0] = x1;
			xValues[1] = x2;
			xValues[2] = x3;
			xValues[3] = x4;
			yValues = new double[4];
			yValues[0] = y1;
			yValues[1] = y2;
			yValues[2] = y3;
			yValues[3] = y4;
			polygonRecorder = new PolygonRecorder();
			polygonRecorder.DrawSolidPolygon(xValues, yValues);
			AddRecording(polygonRecorder);
		}

		public virtual void DrawOutlineRectangle(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
		{
			double[] xValues = null;
			double[] yValues = null;
			PolylineRecorder polylineRecorder = null;
			xValues = new double[4];
			xValues[0] = x1;
			xValues[1] = x2;
			xValues[2] = x3;
			xValues[3] = x4;
			yValues = new double[4];
			yValues[0] = y1;
			yValues[1] = y2;
			yValues[2] = y3;
			yValues[3] = y4;
			polylineRecorder = new PolylineRecorder();
			polylineRecorder.DrawPolylineLoop(xValues, yValues);
			AddRecording(polylineRecorder);
		}

		/// <summary>
		/// numSlices is not passed to the shape recorder, here or in the other circle, arc, ring
		/// and ellipse methods below.
		/// </summary>
		public virtual void DrawSolidCircle(double centerX, double centerY, double radius, int numSlices)
		{
			CircleRecorder circleRecorder = null;
			circleRecorder = new CircleRecorder();
			circleRecorder.DrawSolidCircle(centerX, centerY, radius);
			AddRecording(circleRecorder);
		}

		public virtual void DrawOutlineCircle(double centerX, double centerY, double radius, int numSlices)
		{
			CircleRecorder circleRecorder = null;
			circleRecorder = new CircleRecorder();
			circleRecorder.DrawOutlineCircle(centerX, centerY, radius);
			AddRecording(circleRecorder);
		}

		/// <summary>
		/// drawBorder decides whether PlayRecording strokes the outline with the pen after filling.
		/// </summary>
		public virtual void DrawSolidPolygon(double[] xValues, double[] yValues, bool drawBorder)
		{
			PolygonRecorder polygonRecorder = null;
			polygonRecorder = new PolygonRecorder();
			polygonRecorder.DrawSolidPolygon(xValues, yValues, drawBorder);
			AddRecording(polygonRecorder);
		}

		public virtual void DrawSolidPolygon(double[] xValues, double[] yValues)
		{
			PolygonRecorder polygonRecorder = null;
			polygonRecorder = new PolygonRecorder();
			polygonRecorder.DrawSolidPolygon(xValues, yValues);
			AddRecording(polygonRecorder);
		}

		public virtual void DrawOutlinePartialCircle( double centerX, double centerY, double radius
													, double startAngleInRadians, double sweepAngleInRadians
													, int numSlices)
		{
			ArcRecorder arcRecorder = null;
			arcRecorder = new ArcRecorder();
			arcRecorder.DrawOutlineArc(centerX, centerY, radius, startAngleInRadians, sweepAngleInRadians);
			AddRecording(arcRecorder);
		}

		public virtual void DrawSolidPartialCircle( double centerX, double centerY, double radius
												  , double startAngleInRadians, double sweepAngleInRadians
												  , int numSlices)
		{
			ArcRecorder arcRecorder = null;
			arcRecorder = new ArcRecorder();
			arcRecorder.DrawSolidArc(centerX, centerY, radius, startAngleInRadians, sweepAngleInRadians);
			AddRecording(arcRecorder);
		}

		public virtual void DrawSolidRing( double centerX, double centerY
										 , double outerRadius, double innerRadius
										 , int numSlices)
		{
			RingRecorder ringRecorder = null;
			ringRecorder = new RingRecorder();
			ringRecorder.DrawSolidRing(centerX, centerY, outerRadius, innerRadius);
			AddRecording(ringRecorder);
		}

		public virtual void DrawSolidEllipse( double centerX, double centerY
											, double horizontalRadius, double verticalRadius
											, int numSlices) 
		{
			EllipseRecorder ellipseRecorder = null;
			ellipseRecorder = new EllipseRecorder();
			ellipseRecorder.DrawSolidEllipse(centerX, centerY, horizontalRadius, verticalRadius);
			AddRecording(ellipseRecorder);
		}

		public virtual void DrawOutlineEllipse( double centerX, double centerY
											  , double horizontalRadius, double verticalRadius
											  , int numSlices)
		{
			EllipseRecorder ellipseRecorder = null;
			ellipseRecorder = new EllipseRecorder();
			ellipseRecorder.DrawOutlineEllipse(centerX, centerY, horizontalRadius, verticalRadius);
			AddRecording(ellipseRecorder);
		}
		
		public virtual void DrawSolidPartialEllipse( double centerX, double centerY
													, double horizontalRadius, double verticalRadius
													, double startAngleInRadians, double sweepAngleInRadians
													, int numSlices)
		{
			EllipticalArcRecorder ellipticalArcRecorder = null;
			ellipticalArcRecorder = new EllipticalArcRecorder();
			ellipticalArcRecorder.DrawSolidEllipticalArc(
				 centerX, centerY
				, horizontalRadius, verticalRadius
				, startAngleInRadians, sweepAngleInRadians);
			AddRecording(ellipticalArcRecorder);
		}

		public virtual void DrawOutlinePartialEllipse( double centerX, double centerY
													 , double horizontalRadius, double verticalRadius
													 , double startAngleInRadians, double sweepAngleInRadians
													 , int numSlices)
		{
			EllipticalArcRecorder ellipticalArcRecorder = null;
			ellipticalArcRecorder = new EllipticalArcRecorder();
			ellipticalArcRecorder.DrawOutlineEllipticalArc(
				centerX, centerY
				, horizontalRadius, verticalRadius
				, startAngleInRadians, sweepAngleInRadians);
			AddRecording(ellipticalArcRecorder);
		}
		
		/// <summary>
		/// Recorded as an ordinary borderless solid polygon; no tessellation happens here.
		/// </summary>
		public virtual void DrawSolidTessellatedPolygon(double[] xValues, double[] yValues)
		{
			DrawSolidPolygon(xValues, yValues);
		}
		#endregion

		#region IPlayableRecording members
		/// <summary>
		/// Entries replay in insertion order with the same pen and brush, so later shapes paint
		/// over earlier ones where they overlap.
		/// </summary>
		public virtual void PlayRecording(Syrofen.GraphicsLibrary.GDI.Support.GraphicsWrapper graphicsWrapper, Pen pen, Brush brush)
		{
			for(int index=0; index<m_recordings.Count; ++index)
			{
				((IPlayableRecording) (m_recordings[index])).PlayRecording(graphicsWrapper, pen, brush);
			}
		}

		/// <summary>
		/// An empty visible clip counts as everything in view. Otherwise the loop stops at the
		/// first visible entry, and a recorder with no entries returns false.
		/// </summary>
		public virtual bool IsInView(Syrofen.GraphicsLibrary.GDI.Support.GraphicsWrapper graphicsWrapper)
		{
			if(graphicsWrapper.IsVisibleClipEmpty)
				return true;
			
			bool isInView = false;
			for(int index=0; index<m_recordings.Count; ++index)
			{
				if(((IPlayableRecording) (m_recordings[index])).IsInView(graphicsWrapper))
				{
					isInView = true;
					break;
				}
			}
			return isInView;
		}
		#endregion

		#region private helper methods
		private void AddRecording(IPlayableRecording playableRecording)
		{
			m_recordings.Add(playableRecording);
		}
		#endregion
	}
	#endregion

	#region PointRecorder
	internal class PointRecorder : IPlayableRecording
	{
		/// <summary>
		/// World coordinates set by DrawPoint; both stay 0 until it is called.
		/// </summary>
		private double m_x;
		private double m_y;

		public PointRecorder()
		{
			m_x = 0.0;
			m_y = 0.0;
		}

		#region IPlayableRecording members
		/// <summary>
		/// Transforms (0,0) and (1,1) from world to device space and uses the absolute differences
		/// as the marker size, then fills a rectangle of that size centred on the stored point.
		/// Only the brush is used. For example, a transform that scales x by 3 and y by -2 gives
		/// differences of 3 and -2, so the size is 3 by 2, and a point at (10,5) fills from x 8.5,
		/// y 4.
		/// </summary>
		public virtual void PlayRecording(Syrofen.GraphicsLibrary.GDI.Support.GraphicsWrapper graphicsWrapper, Pen pen, Brush brush)
		{
			PointF[] transformPoints = null;
			transformPoints = new PointF[2];
			transformPoints[0] = new PointF(0.0f, 0.0f);
			transformPoints[1] = new PointF(1.0f, 1.0f);
			// The array is read back afterwards, so TransformPoints has to overwrite it in place.
			// Subtracting the two results cancels any translation, leaving only scale.
			graphicsWrapper.TransformPoints(CoordinateSpace.World, CoordinateSpace.Device, transformPoints);
			float width = (float)Math.Abs(transformPoints[1].X - transformPoints[0].X);
			float height = (float)Math.Abs(transformPoints[1].Y - transformPoints[0].Y);
			float x = (float) (m_x - 0.5 * width);
			float y = (float) (m_y - 0.5 * height);
			graphicsWrapper.FillRectangle(brush, x, y, width, height);
		}

		
		/// <summary>
		/// Repeats PlayRecording's rectangle arithmetic so the tested area matches the drawn one,
		/// which means both must change together. An empty visible clip returns true at once.
		/// </summary>
		public virtual bool IsInView(Syrofen.GraphicsLibrary.GDI.Support.GraphicsWrapper graphicsWrapper)
		{
			if (graphicsWrapper.IsVisibleClipEmpty)
				return true;

			PointF[] transformPoints = null;
			transformPoints = new PointF[2];
			transformPoints[0] = new PointF(0.0f, 0.0f);
			transformPoints[1] = new PointF(1.0f, 1.0f);
			graphicsWrapper.TransformPoints(CoordinateSpace.World, CoordinateSpace.Device, transformPoints);
			float width = (float)Math.Abs(transformPoints[1].X - transformPoints[0].X);
			float height = (float)Math.Abs(transformPoints[1].Y - transformPoints[0].Y);
			float x = (float)(m_x - 0.5 * width);
			float y = (float)(m_y - 0.5 * height);
			bool isInView = graphicsWrapper.IsVisible(x, y, width, height);
			return isInView;
		}

		#endregion
		#region special methods
		public void DrawPoint(double x, double y) 
		{
			m_x = x;
			m_y = y;
		}
		#endregion
	}
	#endregion

	#region PolygonRecorder
	internal class PolygonRecorder : IPlayableRecording
	{
		#region private attributes
		/// <summary>
		/// Null until DrawSolidPolygon runs. PlayRecording and IsInView dereference it, so the
		/// setter has to be called first.
		/// </summary>
		private PointF[] m_points;
		private bool m_drawBorder;
		#endregion

		public PolygonRecorder()
		{
			m_points = null;
			m_drawBorder = false;
		}

		#region IPlayableRecording members
		/// <summary>
		/// Fills with the Alternate (even-odd) rule, so self-overlapping regions alternate between
		/// filled and unfilled. The optional border is drawn after the fill so it stays on top.
		/// </summary>
		public virtual void PlayRecording(Syrofen.GraphicsLibrary.GDI.Support.GraphicsWrapper graphicsWrapper, Pen pen, Brush brush)
		{
			graphicsWrapper.FillPolygon(brush, m_points, FillMode.Alternate);
			if(m_drawBorder)
			{
				graphicsWrapper.DrawPolygon(pen, m_points);
			}
		}
		
		public virtual bool IsInView(Syrofen.GraphicsLibrary.GDI.Support.GraphicsWrapper graphicsWrapper) 
		{
			// Fewer than three points enclose no area and are reported out of view. This holds
			// even with an empty clip, because this check comes first.
			if (m_points.Length < 3)
				return false;

			if (graphicsWrapper.IsVisibleClipEmpty)
				return true;

			// Bounding box of the vertices: points (1,2), (4,0) and (3,5) give min (1,0) and max
			// (4,5), so IsVisible tests x 1, y 0, width 3, height 5.
			float minX = m_points[0].X;
			float maxX = m_points[0].X;
			float minY = m_points[0].Y;
			float maxY = m_points[0].Y;

			for(int i=1; i<m_points.Length; ++i)
			{
				minX = Math.Min(minX, m_points[i].X);
				maxX = Math.Max(maxX, m_points[i].X);
				minY = Math.Min(minY, m_points[i].Y);
				maxY = Math.Max(maxY, m_points[i].Y);
			}
			
			bool isInView = graphicsWrapper.IsVisible(minX, minY, maxX - minX, maxY - minY);
			return isInView;
		}
		#endregion

		#region special methods
		/// <summary>
		/// Uses the shorter of the two arrays and drops extra trailing values in the longer one; 4
		/// x values and 3 y values give 3 points. Coordinates are narrowed from double to float.
		/// </summary>
		public void DrawSolidPolygon( double[] xValues, double[] yValues
									, bool drawBorder)
		{
			int numPoints = Math.Min(xValues.Length, yValues.Length);
			m_points = new PointF[numPoints];
			for(int index=0; index<numPoints; ++index)
			{
				m_points[index] = new PointF( (float) xValues[index]
											, (float) yValues[index]);
			}
			m_drawBorder = drawBorder;
		}
		
		/// <summary>
		/// The two-argument form records a fill with no border.
		/// </summary>
		public void DrawSolidPolygon(double[] xValues, double[] yValues)
		{
			DrawSolidPolygon(xValues, yValues, false);
		}
		#endregion
	}
	#endregion
}
