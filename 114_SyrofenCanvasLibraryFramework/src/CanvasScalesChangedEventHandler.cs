/*
 * A callback type that receives a canvas with its horizontal and vertical scales before and after
 * a change.
 */
namespace Syrofen.CanvasLibrary.Framework
{
    public delegate void CanvasScalesChangedEventHandler(ICanvas canvas,
        double oldHorizontalScale, double oldVerticalScale, double newHorizontalScale,
        double newVerticalScale);
}
