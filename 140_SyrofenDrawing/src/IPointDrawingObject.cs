/*
 * Declares a point drawing object with a location and color, and the internal table storage that
 * keeps point coordinates, colors and rotations by ID.
 */
using System;

using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Support;


namespace Syrofen.Drawing
{
    /// <summary>
    /// Represents a point drawn on the same plane as the <see cref="DrawingControl"/>
    /// using the specified symbol and color.
    /// </summary>
    public interface IPointDrawingObject : IDrawingObject
    {
        GeometryPoint Location { get; set; }
        DrawingColor Color { get; set; }
    }


    internal interface IPointDrawingObjectTableModule : IDrawingObjectTableModule
    {
        /// <summary>
        /// Only rotations are exposed here as a raw pointer; the per-ID getters below cover
        /// coordinate, color and rotation.
        /// </summary>
        int GetSymbolDrawingPointers(
            out IntPtr rotations);

        GeometryPoint GetCoordinateAt(int id);
        DrawingColor GetColorAt(int id);
        double GetRotationAt(int id);

        /// <summary>
        /// Each property has three setters: one for a single ID, one for an ID array with a value
        /// array, and one that applies a single value to every entry.
        /// </summary>
        void SetCoordinateAt(int id, GeometryPoint newVal);
        void SetCoordinatesAt(int[] ids, GeometryPoint[] newVals);
        void SetAllCoordinatesTo(GeometryPoint newVal);

        void SetColorAt(int id, DrawingColor newVal);
        void SetColorsAt(int[] ids, DrawingColor[] newVals);
        void SetAllColorsTo(DrawingColor newVal);

        void SetRotationAt(int id, double newVal);
        void SetRotationsAt(int[] ids, double[] newVals);
        void SetAllRotationsTo(double newVal);
    }
}
