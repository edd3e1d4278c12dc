using System;
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
    /// <summary>
    /// Handles are the editable small rectangles around a selected drawing object.
    /// </summary>
    public interface IDrawingObjectHandle
    {
        GeometryPoint Location { get; set; }
        /// <summary>
        /// Owner is the drawing object this handle edits, and Index is passed to that object's
        /// MoveBy or MoveTo overloads that take an index.
        /// </summary>
        IDrawingObject Owner { get; }
        int Index { get; }
        bool ContainsPoint(double x, double y, IDrawingControl drawingControl);
        void MoveBy(double x, double y);
        void MoveTo(double x, double y);
        bool IntersectsWith(GeometryRectangle rectangle);
        bool IsContainedBy(GeometryRectangle rectangle);
    }
}
