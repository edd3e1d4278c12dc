/*
 * Declares a polygon drawing object that is also a link end, so links can attach to it. It has
 * point and color arrays and edge hit tests. The internal table storage keeps the point and color
 * arrays by ID.
 */
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
    /// <summary>
    /// Represents a sub-area with a set of geometric points and a color for each point.
    /// </summary>
    public interface IPolygonDrawingObject : ILinkEndDrawingObject
    {
        bool IsPointOnEdge(double x, double y, IDrawingControl drawingControl);
        bool IntersectsWithEdges(GeometryRectangle rectangle, IDrawingControl drawingControl);

        GeometryPoint[] Points { get; set; }
        DrawingColor[] Colors { get; set; }
    }

    internal interface IPolygonDrawingObjectTableModule : IDrawingObjectTableModule
    {

        GeometryPoint[] GetCoordinatesAt(int id);
        DrawingColor[] GetColorsAt(int id);

        void SetCoordinatesAt(int id, GeometryPoint[] newVal);
        /// <summary>
        /// Unlike the per-ID array setters, SetAllCoordinatesTo and SetAllColorsTo take a single
        /// value.
        /// </summary>
        void SetAllCoordinatesTo(GeometryPoint newVal);

        void SetColorsAt(int id, DrawingColor[] newVal);
        void SetAllColorsTo(DrawingColor newVal);
    }
}
