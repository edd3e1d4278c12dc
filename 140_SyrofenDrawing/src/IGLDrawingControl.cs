/*
 * Extends IDrawingControl with line drawing, XOR selection-rectangle drawing that returns a
 * GeometryRectangle, and a flag for bypassing the selection rectangle.
 */
using System.Drawing;


using Syrofen.Drawing.Tools;
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
    public interface IGLDrawingControl : IDrawingControl
    {
        void DrawLine(Point point1, Point point2);
        GeometryRectangle DrawXORSelectionRect(Rectangle rect);
        GeometryRectangle DrawXORSelectionRects(Rectangle[] rects);

        bool BypassSelectionRectangle { get; set; }
    }
}
