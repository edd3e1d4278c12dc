using System;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Support;



namespace Syrofen.Drawing
{
    /// <summary>
    /// Represents a decoration drawing object that has an array of points and each point
    /// may have its own color and angle/rotation.
    /// </summary>
    /// <remarks>
    /// This drawing object and its children are stored completely as relative coordinates.  This
    /// enables the parent, such as a link, to move these objects very quickly, which is very important
    /// when many thousands of link drawing objects need moved.  If all geometry
    /// was absolute, it would require recalculation of the location of the arrow each
    /// time the link's geometry changed.
    /// 
    /// This decoration uses the decorations generally displayed on link components,
    /// but may be applied to other elements too.  This is needed for non-link elements
    /// such as link criteria elements.
    /// </remarks>
    public interface IMultiStyleDecorationDrawingObject : IDecorationDrawingObject
    {

        /// <summary>
        /// Points, Colors, Angles and Styles are parallel arrays, one entry per decoration point,
        /// stored relative to the parent object.
        /// </summary>
        GeometryPoint[] Points { get; set; }
        DrawingColor[] Colors { get; set; }
        double[] Angles { get; set; }
        int[] Styles { get; set; }
    }

    /// <summary>
    /// Stores several entries per ID: one for each decoration point, with a style and rotation for
    /// each.
    /// </summary>
    internal interface IMultiStyleDrawingObjectTableModule : IDrawingObjectTableModule
    {
        int GetSymbolDrawingPointers(
            out IntPtr rotations,
            out IntPtr styles);
        /// <summary>
        /// Returns the style of each decoration point of one object.
        /// </summary>
        int[] GetStylesAt(int id);
        GeometryPoint[] GetCoordinatesAt(int id);
        DrawingColor[] GetColorsAt(int id);
        double[] GetRotationsAt(int id);

        void SetStylesAt(int id, int[] newVal);
        void SetCoordinatesAt(int id, GeometryPoint[] newVal);
        void SetColorsAt(int id, DrawingColor[] newVal);
        void SetRotationsAt(int id, double[] newVal);
    }
}
