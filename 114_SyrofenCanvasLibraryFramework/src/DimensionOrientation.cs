/*
 * Two dimension line orientations: horizontal (0) and vertical (1).
 */
namespace Syrofen.CanvasLibrary.Framework
{
    public enum DimensionOrientation
    {
        Horizontal = 0,
        Vertical = 1
    }
}
