using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
    /// <summary>
    /// A line map object whose vertices and per-vertex colours are exposed as whole arrays.
    /// </summary>
    public interface IPolylineDrawingObject : IDrawingObject
    {
        /// <summary>
        /// Returns and takes whole arrays; change a vertex by assigning a new array, not by editing
        /// one element.
        /// </summary>
        GeometryPoint[] Points { get; set; }

        DrawingColor[] Colors { get; set; }

        /// <summary>
        /// Sets the <see cref="IDecoration"/> vertices to current polyline
        /// vertices and rotates all oriented decorations so that their
        /// <c>Angle</c> property agrees with the current polyline.
        /// </summary>
        void UpdateAllOrientedDecorations(GeometryPoint handleOffset);

        /// <summary>
        /// Sets the <see cref="IAnnotation"/> vertices to current polyline
        /// vertices and rotates all oriented decorations so that their
        /// <c>Angle</c> property agrees with the current polyline.
        /// </summary>
        void UpdateAllOrientedAnnotations(GeometryPoint handleOffset);
    }

    /// <summary>
    /// Per-id storage behind polyline objects; each id owns one coordinate array and one colour
    /// array.
    /// </summary>
    interface IPolylineDrawingObjectTableModule : IDrawingObjectTableModule
    {
        #region Getter Methods

        GeometryPoint[] GetCoordinatesAt(int id);

        DrawingColor[] GetColorsAt(int id);

        #endregion

        #region Setter Methods

        void SetCoordinatesAt(int id, GeometryPoint[] newVal);

        /// <summary>
        /// Gives every stored object the same coordinate.
        /// </summary>
        void SetAllCoordinatesTo(GeometryPoint newVal);

        void SetColorsAt(int id, DrawingColor[] newVal);

        /// <summary>
        /// Gives every stored object the same colour.
        /// </summary>
        void SetAllColorsTo(DrawingColor newVal);

        #endregion
    }
}
