/*
 * Converts points and distances between window and world coordinates. The window side uses integer
 * Point and Size, so a trip from world to window and back can lose precision.
 */
using System.Drawing;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework
{
    #region ITransformDriver
    public interface ITransformDriver
    {
        GeometryPoint TransformWindowToWorldPoint( Point windowPoint );
        Point TransformWorldToWindowPoint( GeometryPoint worldPoint );
        GeometryPoint TransformWindowToWorldDistance( Size windowDistance );
        Size TransformWorldToWindowDistance( GeometryPoint worldDistance );
    }
    #endregion
}
