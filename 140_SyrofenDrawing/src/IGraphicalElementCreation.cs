/*
 * Declares creation of point, polyline and polygon elements through a drawing control; a point
 * takes one GeometryPoint, while polylines and polygons take an untyped IList.
 */
using System.Collections;
using Syrofen.Support.Support;



namespace Syrofen.Drawing
{

    /// <summary>
    /// Interface to Layer Definitions
    /// </summary>
    public interface IGraphicalElementCreation
    {
		void CreatePoint(
			IDrawingControl  drawingControl,
			GeometryPoint geometry);

		void CreatePolyline(
			IDrawingControl  drawingControl,
			IList            geometry);

        void CreatePolygon(
            IDrawingControl drawingControl,
            IList geometry);
    }
}
