namespace Syrofen.Drawing
{
    /// <summary>
    /// Represents a polyline that may optionally be closed creating a polygon.  These
    /// objects are for PipelineHydrant object's plumbing.
    /// </summary>
    public interface ILinePrimitiveDrawingObject : IPolylineDrawingObject, INonDomainCompositeDrawingObject
    {

        /// <summary>
        /// Indicates whether the last point is connected with the first one.
        /// </summary>
        bool IsClosed { get; set; }

        /// <summary>
        /// Gives a meaningful area only when the primitive is closed.
        /// </summary>
        double GetEnclosedArea();


    }
}
