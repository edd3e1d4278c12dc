using System;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Support;


namespace Syrofen.Drawing
{
    /// <summary>
    /// Represents an element in a <see cref="Drawing"/>.
    /// </summary>
    public interface IDrawingObject
    {
        /// <summary>
        /// Indicats whether any part of this drawing object crosses the specified
        /// point.
        /// </summary>
        bool ContainsPoint(double x, double y, IDrawingControl drawingControl);

        /// <summary>
        /// Indicates whether any part of this drawing object intersects the
        /// rectangle.
        /// </summary>
        bool IntersectsWith(GeometryRectangle rectangle, IDrawingControl drawingControl);

        /// <summary>
        /// Indicates whether any part of this drawing object intersects the edges of the
        /// specified polygon.
        /// </summary>
        bool IntersectsWith(GeometryPoint[] polygon, IDrawingControl drawingControl);

        /// <summary>
        /// Indicates whether this drawing object is located completely within the
        /// rectangle.  Any nodes, part of a link, or any part of an annotation bounding
        /// box crossing the edge of the rectangle will cause the element's ID to be
        /// omitted from the map selection notification.
        /// </summary>
        bool IsContainedBy(GeometryRectangle rectangle, IDrawingControl drawingControl);

        /// <summary>
        /// Indicates whether this drawing object is contained within the specified
        /// polygon.
        /// </summary>
        bool IsContainedBy(GeometryPoint[] polygon, IDrawingControl drawingControl);

        /// <summary>
        /// Indicates whether this drawing object is located strictly within (edges don't count) 
        /// the specified polygon
        /// </summary>
        bool IsStrictlyContainedBy(GeometryPoint[] polygon, IDrawingControl drawingControl);

        /// <summary>
        /// Gets the handles of this drawing object, if supported.
        /// </summary>
        IDrawingObjectHandle[] GetHandles();

        /// <summary>
        /// Gets the starting index in the Handle Cache and the number of handles this drawing object has
        /// </summary>
        /// <param name="startingIndex">The Starting Index</param>
        /// <param name="length">The Number of Handles</param>
        /// <returns>Returns true if the Drawing Object supports Handles</returns>
        bool GetHandleIndexInfo(out int startingIndex, out int length);

        /// <summary>
        /// Moves all points of this drawing object by the specified amounts.
        /// </summary>
        void MoveBy(double x, double y);

        /// <summary>
        /// Moves the points of the specified index by the specified amounts.
        /// This method is used when a handle of the drawing object is moved.
        /// </summary>
        void MoveBy(double x, double y, int index);

        /// <summary>
        /// Moves this drawing object to the specified point.
        /// </summary>
        void MoveTo(double x, double y);

        /// <summary>
        /// Moves the points of the specified index to the specified point.
        /// This method is used when a handle of the drawing object is moved.
        /// </summary>
        void MoveTo(double x, double y, int index);

        /// <summary>
        /// Gets the center point of this drawing object.
        /// </summary>
        /// <returns>The center point of this drawing object.</returns>
        GeometryPoint GetCenterPoint();

        /// <summary>
        /// Finds the minimum rectangle that contains every point of this drawing object taking the annotation offset into account.
        /// </summary>
        /// <returns>The minimum rectangle required to contain every point of this drawing object.</returns>
        GeometryRectangle GetBoundingBox(IDrawingControl drawingControl);

        /// <summary>
        /// Finds the minimum rectangle that contains every point of this drawing object taking the annotation offset into account.
        /// </summary>
        /// <param name="result">The minimum rectangle required to contain every point of this drawing object.</param>
        void GetBoundingBox(IDrawingControl drawingControl, ref GeometryRectangle result);

        /// <summary>
        /// Finds the minimum rectangle that contains every point of this drawing object not taking the annotation offset into account.
        /// (e.g. = Annotation offset + drawing object geometry).
        /// </summary>
        /// <returns>The minimum rectangle required to contain every point of this drawing object.</returns>
        GeometryRectangle GetDrawingRegion(IDrawingControl drawingControl);

        /// <summary>
        /// Tells this drawing object to drop any references it has to other objects.  This can be used to minimize memory
        /// usage and prevent memory leaks.
        /// </summary>
        void RemoveReferences();

        /// <summary>
        /// Tells this drawing object to resolve any references it has to other objects when it does not already have
        /// references.  An example of when this is needed is after de-serialization of a link.
        /// </summary>
        void RestoreReferences();

        /// <summary>
        /// Returns the scale factors (X and Y) for this drawing object aggregated with its parent's scale factors.
        /// </summary>
        /// <returns>Aggregate scale factors in X and Y.</returns>
        GeometryPoint GetTotalScaleFactor();

        /// <summary>
        /// This method is used when the drawing offset changes and if any of this drawing object's geometry is
        /// stored as relative coordinates, this method should update those properties as if the drawing offset hadn't
        /// changed.
        /// </summary>
        void UpdateGeometryAfterDrawingOffsetChange(GeometryPoint oldDrawingOffset,
            GeometryPoint newDrawingOffset);

        /// <summary>
        /// Indicates whether this instance of a drawing object is still connected to its layer.
        /// </summary>
        bool StillExists { get; }

        /// The ID will be unique across all DrawingObjects in a drawing.
        int ID { get; }

        /// The ElementID will be unique for all DrawingObjects of the same ElementTypeID.
        int ElementID { get; }
        /// <summary>
        /// ElementID is unique only within one ElementTypeID, so an element is identified only by
        /// the pair of the two.
        /// </summary>
        int ElementTypeID { get; }

        /// <summary>
        /// Determines whether or not the drawing object is actively part of the drawing.  If the drawing object is
        /// not active then it will not be drawn and will not be selectable from the GUI.
        /// </summary>
        bool IsActive { get; set; }
        /// <summary>
        /// Returns false if the object, any parent drawing or its layer is hidden.
        /// </summary>
        bool IsVisible { get; } // Checks object, parent drawings, and layers since these will all need their Hide flags to be true to return false.
        DrawingSymbol Symbol { get; }


        /// <summary>
        /// Holds this object's own scale factors in X and Y. GetTotalScaleFactor combines them with
        /// the parent's factors.
        /// </summary>
        GeometryPoint Scale { get; set; }
        bool IsLayerVisible { get; }

        bool IsSelected { get; }
        DrawingSelectionType DrawingSelectionType { get; set; }

        /// <summary>
        /// Used for the index group of this object, which is also stored in the table data handed
        /// out as pointers.
        /// </summary>
        IndexGroup CurrentIndexGroup { get; set; }
   }
}
