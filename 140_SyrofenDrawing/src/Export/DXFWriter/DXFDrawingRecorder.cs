using System;
using Syrofen.GraphicsLibrary;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Framework.Support.Export.DXFWriter.Shapes;
using Syrofen.Support.Library;

namespace Syrofen.Drawing.Export.DXFWriter
{
	/// <summary>
	/// This class is an implementation of the IDrawingRecorder interface.  It records commands
	/// given to it from drawing elements, and outputs them in DXF block format.
	/// </summary>
	public class DXFDrawingRecorder : IDrawingRecorder, IShapeRenderer
	{
		#region Fields (1) 

		/// <summary>
		/// Every Draw call appends one shape to this block, so the block holds all recorded shapes
		/// in call order until it is read through GeneratedDXFBlock.
		/// </summary>
		private DXFBlock m_GeneratedDXFBlock;

		#endregion Fields 

		#region Constructors (1) 

		/// <summary>
		/// Initializes a new instance of the DXFDrawingRecorder class.
		/// </summary>
		/// <param name="DXFBlockName">Name of the DXF block.</param>
		public DXFDrawingRecorder(string DXFBlockName)
		{
            // The block name is passed through unchanged; this class does not check it.
            m_GeneratedDXFBlock = new DXFBlock(DXFBlockName);
		}

		#endregion Constructors 

		#region Methods (25) 

		// Public Methods (23) 

		/// <summary>
		/// Draws a solid triangle.
		/// </summary>
		/// <param name="x1">The first X value</param>
		/// <param name="y1">The first Y value</param>
		/// <param name="x2">The second X value</param>
		/// <param name="y2">The second Y value</param>
		/// <param name="x3">The third X value</param>
		/// <param name="y3">The third Y value</param>
		public void DrawSolidTriangle(double x1, double y1, double x2, double y2, double x3, double y3)
		{
            // The recorder writes no fill, so a solid triangle is recorded as the same closed
            // three-vertex outline as DrawOutlineTriangle.
            this.DrawOutlineTriangle(x1, y1, x2, y2, x3, y3);
		}

		/// <summary>
		/// Draws a point.
		/// </summary>
		/// <param name="x">The X value.</param>
		/// <param name="y">The Y value.</param>
		public void DrawPoint(double x, double y)
		{
			throw new NotImplementedException("DrawPoint");
		}

		/// <summary>
		/// Draws a solid polygon.
		/// </summary>
		/// <param name="xValues">The X values.</param>
		/// <param name="yValues">The Y values.</param>
		public void DrawSolidPolygon(double[] xValues, double[] yValues)
		{
            // The fill is dropped; the polygon becomes one closed polyline through the given
            // vertices.
            this.DrawPolylineLoop(xValues, yValues);
		}

		/// <summary>
		/// Draws a solid polygon.
		/// </summary>
		/// <param name="xValues">The X values.</param>
		/// <param name="yValues">The Y values.</param>
		/// <param name="drawBorder">Whether or not to draw the border.</param>
		/// <remarks>This method is deprecated.</remarks>
		void IShapeRenderer.DrawSolidPolygon(double[] xValues, double[] yValues, bool drawBorder)
		{
            // The drawBorder flag is ignored because only the closed outline is recorded in either
            // case.
            this.DrawPolylineLoop(xValues, yValues);
		}

		/// <summary>
		/// Draws an outline partial circle.
		/// </summary>
		/// <param name="centerX">The center X value.</param>
		/// <param name="centerY">The center Y value.</param>
		/// <param name="radius">The radius value.</param>
		/// <param name="startAngleInRadians">The start angle in radians.</param>
		/// <param name="sweepAngleInRadians">The sweep angle in radians.</param>
		/// <param name="numSlices">The number of slices.</param>
		public void DrawOutlinePartialCircle(double centerX, double centerY, double radius, double startAngleInRadians, double sweepAngleInRadians, System.Int32 numSlices)
		{
			// The angles are converted to degrees, the unit DXFArc is given here.
			double startDegrees = MathLibrary.RadiansToDegrees(startAngleInRadians);
			// The sweep is added before conversion, so start π/2 with sweep π gives 90 to 270
			// degrees. A negative sweep gives an end angle below the start angle.
			double endDegrees = MathLibrary.RadiansToDegrees(startAngleInRadians + sweepAngleInRadians);

			// numSlices is not used because the arc is stored as a true arc, not as segments.
			Framework.Support.Export.DXFWriter.Shapes.DXFArc arc = new DXFArc(centerX, centerY, radius, startDegrees, endDegrees);
			
			m_GeneratedDXFBlock.AddShape(arc);
		}

		/// <summary>
		/// Draws a solid ellipse.
		/// </summary>
		/// <param name="centerX">The center X.</param>
		/// <param name="centerY">The center Y.</param>
		/// <param name="horizontalRadius">The horizontal radius.</param>
		/// <param name="verticalRadius">The vertical radius.</param>
		/// <param name="numSlices">The number of slices.</param>
		public void DrawSolidEllipse(double centerX, double centerY, double horizontalRadius, double verticalRadius, System.Int32 numSlices)
		{
			// The fill is dropped; the solid ellipse is recorded as the same closed outline
			// polyline.
			this.DrawOutlineEllipse(centerX, centerY, horizontalRadius, verticalRadius, numSlices);
		}

		/// <summary>
		/// Draws an outlined ellipse
		/// </summary>
		/// <param name="centerX">The center X.</param>
		/// <param name="centerY">The center Y.</param>
		/// <param name="horizontalRadius">The horizontal radius.</param>
		/// <param name="verticalRadius">The vertical radius.</param>
		/// <param name="numSlices">The number of slices.</param>
		public void DrawOutlineEllipse(double centerX, double centerY, double horizontalRadius, double verticalRadius, System.Int32 numSlices)
		{
			double[] x;
			double[] y;

			// The sweep is a full turn. With numSlices 4 the points sit at 0, π/2, π and 3π/2, and
			// the closed polyline adds the edge from the last point back to the first.
			this.CalculateEllipsePoints(centerX, centerY, horizontalRadius, verticalRadius, 0, Math.PI * 2.0, numSlices, out x, out y);
			this.DrawPolylineLoop(x, y);
		}

		/// <summary>
		/// Draws a solid partial ellipse.
		/// </summary>
		/// <param name="centerX">The center X.</param>
		/// <param name="centerY">The center Y.</param>
		/// <param name="horizontalRadius">The horizontal radius.</param>
		/// <param name="verticalRadius">The vertical radius.</param>
		/// <param name="startAngleInRadians">The start angle in radians.</param>
		/// <param name="sweepAngleInRadians">The sweep angle in radians.</param>
		/// <param name="numSlices">The number of slices.</param>
		public void DrawSolidPartialEllipse(double centerX, double centerY, double horizontalRadius, double verticalRadius, double startAngleInRadians, double sweepAngleInRadians, System.Int32 numSlices)
		{
			// The fill is dropped; only the open arc-shaped polyline is recorded.
			this.DrawOutlinePartialEllipse(centerX, centerY, horizontalRadius, verticalRadius, startAngleInRadians, sweepAngleInRadians, numSlices);
		}

		/// <summary>
		/// Draws an outline partial ellipse.
		/// </summary>
		/// <param name="centerX">The center X.</param>
		/// <param name="centerY">The center Y.</param>
		/// <param name="horizontalRadius">The horizontal radius.</param>
		/// <param name="verticalRadius">The vertical radius.</param>
		/// <param name="startAngleInRadians">The start angle in radians.</param>
		/// <param name="sweepAngleInRadians">The sweep angle in radians.</param>
		/// <param name="numSlices">The number of slices.</param>
		public void DrawOutlinePartialEllipse(double centerX, double centerY, double horizontalRadius, double verticalRadius, double startAngleInRadians, double sweepAngleInRadians, System.Int32 numSlices)
		{
			double[] x;
			double[] y;

			// The points run from the start angle in sweep/numSlices steps. With sweep π and 4
			// slices they fall at 0, π/4, π/2, 3π/4 and π past the start.
			this.CalculateEllipsePoints(centerX, centerY, horizontalRadius, verticalRadius, startAngleInRadians, sweepAngleInRadians * (numSlices + 1) / numSlices, numSlices + 1, out x, out y);
			// The polyline is left open, so it has no chord or radii back to the center.
			this.DrawPolyline(x, y);
		}

		/// <summary>
		/// Draws a line.
		/// </summary>
		/// <param name="x1">The first X value</param>
		/// <param name="y1">The first Y value</param>
		/// <param name="x2">The second X value</param>
		/// <param name="y2">The second Y value</param>
		public void DrawLine(double x1, double y1, double x2, double y2)
		{
			// A line is stored as a two-vertex polyline rather than as a separate line entity.
			Framework.Support.Export.DXFWriter.Shapes.DXFPolyLine polyLine = new DXFPolyLine(0, 0);

			polyLine.AddVertex(x1, y1);
			polyLine.AddVertex(x2, y2);

			m_GeneratedDXFBlock.AddShape(polyLine);
		}

		/// <summary>
		/// Draws an outline circle.
		/// </summary>
		/// <param name="centerX">The center X.</param>
		/// <param name="centerY">The center Y.</param>
		/// <param name="radius">The radius.</param>
		/// <param name="numSlices">The number of slices.</param>
		public void DrawOutlineCircle(double centerX, double centerY, double radius, System.Int32 numSlices)
		{
			// numSlices is not used because DXFCircle stores the exact center and radius.
			DXFCircle circle = new DXFCircle(centerX, centerY, radius);
			
			m_GeneratedDXFBlock.AddShape(circle);
		}

		/// <summary>
		/// Draws a solid rectangle.
		/// </summary>
		/// <param name="x1">The first X value</param>
		/// <param name="y1">The first Y value</param>
		/// <param name="x2">The second X value</param>
		/// <param name="y2">The second Y value</param>
		/// <param name="x3">The third X value</param>
		/// <param name="y3">The third Y value</param>
		/// <param name="x4">The fourth X value</param>
		/// <param name="y4">The fourth Y value</param>
		public void DrawSolidRectangle(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
		{
            // The fill is dropped; the same closed four-vertex outline as DrawOutlineRectangle is
            // recorded.
            this.DrawOutlineRectangle(x1, y1, x2, y2, x3, y3, x4, y4);
		}

		/// <summary>
		/// Draws an outline triangle.
		/// </summary>
		/// <param name="x1">The first X value</param>
		/// <param name="y1">The first Y value</param>
		/// <param name="x2">The second X value</param>
		/// <param name="y2">The second Y value</param>
		/// <param name="x3">The third X value</param>
		/// <param name="y3">The third Y value</param>
        public void DrawOutlineTriangle(double x1, double y1, double x2, double y2, double x3, double y3)
		{
			Framework.Support.Export.DXFWriter.Shapes.DXFPolyLine polyLine = new DXFPolyLine(0, 0);

			// Setting Closed makes the polyline join the third vertex back to the first, so that
			// edge is not added as a vertex.
			polyLine.Closed = true;
			polyLine.AddVertex(x1, y1);
			polyLine.AddVertex(x2, y2);
			polyLine.AddVertex(x3, y3);

			m_GeneratedDXFBlock.AddShape(polyLine);
		}

		/// <summary>
		/// Draws a polyline loop.
		/// </summary>
		/// <param name="xValues">The X values</param>
		/// <param name="yValues">The Y values</param>
		public void DrawPolylineLoop(double[] xValues, double[] yValues)
		{
			Framework.Support.Export.DXFWriter.Shapes.DXFPolyLine polyLine = new DXFPolyLine(0, 0);

			// The polyline is closed, so the first vertex must not be repeated at the end of the
			// arrays.
			polyLine.Closed = true;
			// xValues sets the vertex count. yValues must be at least as long, or indexing it
			// throws IndexOutOfRangeException. An empty array adds a polyline with no vertices.
			for(int k=0; k<xValues.Length ; k++)
			{
				polyLine.AddVertex(xValues[k], yValues[k]);
			}

			m_GeneratedDXFBlock.AddShape(polyLine);
		}

		/// <summary>
		/// Draws a solid circle.
		/// </summary>
		/// <param name="centerX">The center X.</param>
		/// <param name="centerY">The center Y.</param>
		/// <param name="radius">The radius.</param>
		/// <param name="numSlices">The number of slices.</param>
		public void DrawSolidCircle(double centerX, double centerY, double radius, System.Int32 numSlices)
		{
			// The fill is dropped; a solid circle is recorded as one outline circle.
			this.DrawOutlineCircle(centerX, centerY, radius, numSlices);
		}

		/// <summary>
		/// Draws a solid ring.
		/// </summary>
		/// <param name="centerX">The center X.</param>
		/// <param name="centerY">The center Y.</param>
		/// <param name="outerRadius">The outer radius.</param>
		/// <param name="innerRadius">The inner radius.</param>
		/// <param name="numSlices">The number of slices.</param>
		public void DrawSolidRing(double centerX, double centerY, double outerRadius, double innerRadius, System.Int32 numSlices)
		{
			// The ring is two independent concentric circles, outer first. Nothing links them as a
			// filled region.
			this.DrawOutlineCircle(centerX, centerY, outerRadius, numSlices);
			this.DrawOutlineCircle(centerX, centerY, innerRadius, numSlices);
		}
		
		/// <summary>
		/// Draws a polyline.
		/// </summary>
		/// <param name="xValues">The X values</param>
		/// <param name="yValues">The Y values</param>
		public void DrawPolyline(double[] xValues, double[] yValues)
		{
			Framework.Support.Export.DXFWriter.Shapes.DXFPolyLine polyLine = new DXFPolyLine(0, 0);

			// Closed is set to false here so the end vertices are not joined.
			polyLine.Closed = false;
			// The same length rule as DrawPolylineLoop applies: yValues must cover every index of
			// xValues.
			for(int k=0; k<xValues.Length ; k++)
			{
				polyLine.AddVertex(xValues[k], yValues[k]);
			}

			m_GeneratedDXFBlock.AddShape(polyLine);
		}

		/// <summary>
		/// Draws a solid partial circle.
		/// </summary>
		/// <param name="centerX">The center X.</param>
		/// <param name="centerY">The center Y.</param>
		/// <param name="radius">The radius.</param>
		/// <param name="startAngleInRadians">The start angle in radians.</param>
		/// <param name="sweepAngleInRadians">The sweep angle in radians.</param>
		/// <param name="numSlices">The number of slices.</param>
		public void DrawSolidPartialCircle(double centerX, double centerY, double radius, double startAngleInRadians, double sweepAngleInRadians, System.Int32 numSlices)
		{
			throw new NotImplementedException("DrawSolidPartialCircle");
		}

		/// <summary>
		/// Draws an outline rectangle.
		/// </summary>
		/// <param name="x1">The first X value</param>
		/// <param name="y1">The first Y value</param>
		/// <param name="x2">The second X value</param>
		/// <param name="y2">The second Y value</param>
		/// <param name="x3">The third X value</param>
		/// <param name="y3">The third Y value</param>
		/// <param name="x4">The fourth X value</param>
		/// <param name="y4">The fourth Y value</param>
		public void DrawOutlineRectangle(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
		{
			Framework.Support.Export.DXFWriter.Shapes.DXFPolyLine polyLine = new DXFPolyLine(0, 0);

			polyLine.Closed = true;
			polyLine.AddVertex(x1, y1);
			polyLine.AddVertex(x2, y2);
			polyLine.AddVertex(x3, y3);
			polyLine.AddVertex(x4, y4);

			m_GeneratedDXFBlock.AddShape(polyLine);
		}

		/// <summary>
		/// Draws a solid tessellated polygon.
		/// </summary>
		/// <param name="xValues">The X values.</param>
		/// <param name="yValues">The Y values.</param>
		public void DrawSolidTessellatedPolygon(double[] xValues, double[] yValues)
		{
			// No tessellation is done; the polygon is recorded as one closed polyline.
			this.DrawSolidPolygon(xValues, yValues);
		}

		// Private Methods (2) 

		/// <summary>
		/// Calculates the ellipse points.
		/// </summary>
		/// <param name="centerX">The center X.</param>
		/// <param name="centerY">The center Y.</param>
		/// <param name="horizontalRadius">The horizontal radius.</param>
		/// <param name="verticalRadius">The vertical radius.</param>
		/// <param name="startAngleInRadians">The start angle in radians.</param>
		/// <param name="sweepAngleInRadians">The sweep angle in radians.</param>
		/// <param name="numPoints">The num points.</param>
		/// <param name="xValues">The x values.</param>
		/// <param name="yValues">The y values.</param>
		private void CalculateEllipsePoints(
			double centerX, 
			double centerY, 
			double horizontalRadius, 
			double verticalRadius, 
			double startAngleInRadians, 
			double sweepAngleInRadians, 
			System.Int32 numPoints, 
			out double[] xValues, 
			out double[] yValues)
		{
			// numPoints fixes both array lengths. Zero gives empty arrays, and a negative value
			// makes the allocation throw.
			xValues = new double[numPoints];
			yValues = new double[numPoints];

			// The increment divides the sweep by the point count, not by count minus one, so the
			// last point stops one step short of start plus sweep. For a full turn this leaves
			// exactly one step for the closing edge.
			double angleIncrementInRadians = sweepAngleInRadians / numPoints;
			double cumulativeAngle = startAngleInRadians;

			for(int k=0; k<numPoints ; k++)
			{
				// Each point is center plus radius times cos or sin. The horizontal radius scales
				// x and the vertical radius scales y, so the axes stay aligned with X and Y.
				xValues[k] = (horizontalRadius * Math.Cos(cumulativeAngle)) + centerX;
				yValues[k] = (verticalRadius * Math.Sin(cumulativeAngle)) + centerY;

				// The angle is accumulated by addition, so rounding error can build up over many
				// points.
				cumulativeAngle += angleIncrementInRadians;
			}

		}

		#endregion Methods 

		#region Properties (1) 

		/// <summary>
		/// Gets the generated DXF block.
		/// </summary>
		/// <value>The generated DXF block.</value>
		public DXFBlock GeneratedDXFBlock
		{
			// This returns the live block rather than a snapshot, so shapes drawn after this call
			// still appear in it.
			get { return m_GeneratedDXFBlock; }
		}

		#endregion Properties 
	}
}
