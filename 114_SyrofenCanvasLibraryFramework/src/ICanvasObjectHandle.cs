/*
 * Describes a handle attached to a host canvas object. The handle draws, hit-tests and can be
 * moved, and MoveBy chooses whether the host moves with it. Its Index is an int, the same kind of
 * value as the handleIndex that ICanvasObject.MoveBy takes.
 */
using System;
using System.Drawing;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework
{
    #region ICanvasObjectHandle
    public interface ICanvasObjectHandle
    {
        ICanvasObject HostCanvasObject { get; }
        GeometryPoint Location { get; }
        Size SizeInPixels { get; }
        int Index { get; }

        void Draw(ICanvasDriver canvasDriver, GeometryPoint selectionOffset);
        GeometryRectangle GetBoundingBox(ICanvasDriver canvasDriver);
        bool ContainsPoint(GeometryPoint point, ICanvasDriver canvasDriver);
        void MoveBy(GeometryPoint offset, bool moveHostCanvasObject);
        void UpdateGeometry(GeometryPoint location);
    }
    #endregion
}
