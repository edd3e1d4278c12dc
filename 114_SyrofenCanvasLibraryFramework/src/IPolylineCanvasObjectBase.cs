/*
 * Shared base of polylines and leader lines: a point array, plus a ContainsPoint overload that
 * also outputs a segment number beside the handle.
 */
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework
{
    public interface IPolylineCanvasObjectBase : ICanvasObject, IStorageAtom, INamable
    {
        GeometryPoint[] Points { get; }

        void UpdateGeometry(GeometryPoint[] points);
        bool ContainsPoint(GeometryPoint point, ICanvasDriver canvasDriver,
                           out ICanvasObjectHandle canvasObjectHandle, out int segmentNumber);        
    }
}
