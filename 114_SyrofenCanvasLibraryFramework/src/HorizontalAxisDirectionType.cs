/*
 * The horizontal axis direction: left to right (0) or right to left (1).
 */
namespace Syrofen.CanvasLibrary.Framework
{
    public enum HorizontalAxisDirectionType
    {
        LeftRight = 0,
        RightLeft = 1
    }
}
