/*
 * Combines the decoration and point drawing objects, and adds an angle and a call that places and
 * rotates the object against polyline points.
 */
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Support;



namespace Syrofen.Drawing
{
    /// <summary>
    /// Summary description for IPointDecorationDrawingObject.
    /// </summary>
    public interface IPointDecorationDrawingObject : IDecorationDrawingObject, IPointDrawingObject
    {

        double Angle { get; set; }
        void CenterAndRotateOnPolyline(GeometryPoint[] points);

    }
}
