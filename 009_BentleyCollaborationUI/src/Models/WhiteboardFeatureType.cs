/*
 * Whiteboard tools plus a SaveAs action; Pen is 0, so an unset feature reads as Pen.
 */
namespace Bentley.Collaboration.UI.Models
{
    public enum WhiteboardFeatureType
    {
        Pen,
        Eraser,
        Highlight,
        Text,
        Pointer,
        SaveAs
    }
}
