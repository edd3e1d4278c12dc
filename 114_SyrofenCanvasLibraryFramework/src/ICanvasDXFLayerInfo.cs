/*
 * Declares one DXF layer's integer id, name and color.
 */
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework
{
    public interface ICanvasDXFLayerInfo
    {
        int ID { get; }
        string LayerName { get; }
        DrawingColor LayerColor { get; }
    }
}
