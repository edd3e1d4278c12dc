/*
 * Horizontal text justification: left, center or right, with default numbering from 0.
 */
namespace Syrofen.CanvasLibrary.Framework
{
    public enum HorizontalJustification
    {
        Left,
        Center,
        Right
    }
}
