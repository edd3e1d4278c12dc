/*
 * A canvas object made of points, with a read-only center point; only the points can be updated.
 */
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework
{
    #region IPolygonCanvasObject
    public interface IPolygonCanvasObject : ICanvasObject, IStorageAtom, INamable
    {
        GeometryPoint[] Points { get; }
        GeometryPoint CenterPoint { get; }

        void UpdateGeometry( GeometryPoint[] points );
    }
    #endregion
}
