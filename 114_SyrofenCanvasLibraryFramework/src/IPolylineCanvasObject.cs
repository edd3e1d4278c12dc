/*
 * Adds an open-or-closed flag, with its own update method, to the polyline base.
 */
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework
{
    #region IPolylineCanvasObject
    public interface IPolylineCanvasObject : IPolylineCanvasObjectBase
    {
        bool IsClosed { get; }
        void UpdateIsClosed(bool isClosed);
    }
    #endregion
}
