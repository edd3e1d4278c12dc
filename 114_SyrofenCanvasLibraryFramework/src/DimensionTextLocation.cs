/*
 * Four places where a dimension's text can sit relative to its line.
 */
namespace Syrofen.CanvasLibrary.Framework
{
    public enum DimensionTextLocation
    {
        Middle = 0,
        LeftOrBottom = 1,
        RightOrTop = 2,
        AboveLine = 3
    }
}
