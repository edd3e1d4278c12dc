/*
 * A canvas object whose geometry is one GeometryRectangle, read here and set through
 * UpdateGeometry.
 */
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework
{
    #region IRectangleCanvasObject
    public interface IRectangleCanvasObject : ICanvasObject, IStorageAtom, INamable
    {
        GeometryRectangle Rectangle { get; }

        void UpdateGeometry( GeometryRectangle rectangle );
    }
    #endregion
}
