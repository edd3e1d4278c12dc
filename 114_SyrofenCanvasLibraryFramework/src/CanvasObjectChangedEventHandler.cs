/*
 * A callback type that receives a canvas and the identifier of one changed object.
 */
namespace Syrofen.CanvasLibrary.Framework
{
    public delegate void CanvasObjectChangedEventHandler(ICanvas canvas, CanvasObjectIdentifier canvasObjectIdentifier);
}
