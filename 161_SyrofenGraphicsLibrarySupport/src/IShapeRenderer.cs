/*
 * Declares immediate shape drawing from double coordinates: points, lines, polylines, triangles,
 * rectangles, circles, rings, ellipses, their partial forms and polygons. Most shapes come in a
 * solid and an outline form. Curved shapes take a segment count as their last argument.
 */
namespace Syrofen.GraphicsLibrary.Support
{
	public interface IShapeRenderer
	{
		void DrawPoint( double x, double y );
		void DrawLine( double x1, double y1, double x2, double y2 );
		/// <summary>
		/// xValues[i] and yValues[i] give vertex i, so both arrays must be equally long.
		/// </summary>
		void DrawPolyline( double[] xValues, double[] yValues );
		void DrawPolylineLoop( double[] xValues, double[] yValues );
		void DrawSolidTriangle( double x1, double y1, double x2, double y2, double x3, double y3 );
		void DrawOutlineTriangle( double x1, double y1, double x2, double y2, double x3, double y3 );
		/// <summary>
		/// Takes all four corners rather than two opposite ones, so the corners need not lie on the
		/// axes.
		/// </summary>
		void DrawSolidRectangle( double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4 );
		void DrawOutlineRectangle( double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4 );
		/// <summary>
		/// numSlices is the segment count, so a larger value gives a smoother edge at the cost of
		/// more vertices.
		/// </summary>
		void DrawSolidCircle( double centerX, double centerY, double radius, int numSlices );
		void DrawOutlineCircle( double centerX, double centerY, double radius, int numSlices );
		/// <summary>
		/// Only this overload lets the caller choose drawBorder.
		/// </summary>
		void DrawSolidPolygon( double[] xValues, double[] yValues, bool drawBorder );
		void DrawSolidPolygon( double[] xValues, double[] yValues );
		/// <summary>
		/// Angles are in radians. The sweep (fillRatio) is measured from angleOffset, so a sweep of
		/// 2π draws the full circle; offsetX and offsetY are the centre.
		/// </summary>
		void DrawOutlinePartialCircle( double offsetX, double offsetY, double radius, double angleOffset, double fillRatio, int numVertices );
		/// <summary>
		/// Takes, in the same order, the start and sweep angles that DrawOutlinePartialCircle names
		/// angleOffset and fillRatio.
		/// </summary>
		void DrawSolidPartialCircle( double centerX, double centerY, double radius, double startAngleInRadians, double sweepAngleInRadians, int numSlices );
		void DrawSolidRing( double centerX, double centerY, double outerRadius, double innerRadius, int numSlices );
		void DrawSolidEllipse( double centerX, double centerY, double horizontalRadius, double verticalRadius, int numSlices );
		void DrawOutlineEllipse( double centerX, double centerY, double horizontalRadius, double verticalRadius, int numSlices );
		void DrawSolidPartialEllipse( double centerX, double centerY, double horizontalRadius, double verticalRadius, double startAngleInRadians, double sweepAngleInRadians, int numSlices );
		void DrawOutlinePartialEllipse( double centerX, double centerY, double horizontalRadius, double verticalRadius, double startAngleInRadians, double sweepAngleInRadians, int numSlices );
		void DrawSolidTessellatedPolygon( double[] xValues, double[] yValues );
	}
}
