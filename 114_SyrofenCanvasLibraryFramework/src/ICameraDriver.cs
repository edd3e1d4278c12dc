/*
 * Declares a camera over the canvas view. It exposes the current extents and an ExtentsChanged
 * event that can be suppressed, and operations to reinitialize, zoom to bounds, zoom by percent
 * and pan.
 */
using System;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework
{
    public interface ICameraDriver
    {
        event EventHandler ExtentsChanged;

        GeometryRectangle Extents { get; }
        bool SuppressEvents { get; set; }

        void ReInitializeCamera();
        void ZoomExtents(double left, double right, double bottom, double top);
        void ZoomIn(double percent);
        void ZoomOut(double percent);
        void Pan(double x, double y);
    }
}
