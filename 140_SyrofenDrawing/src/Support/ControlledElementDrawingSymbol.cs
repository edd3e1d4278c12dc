/*
 * Draws two solid bars against the left edge, one at the top and one at the bottom, joined by a
 * vertical line through their middle. Every measurement is a fraction of the base-class half
 * extents, so the symbol scales with the configured world size.
 */
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Drawing.Export.DXFWriter;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Support
{
    public class ControlledElementDrawingSymbol : DrawingSymbolBase
    {
        #region Constructors

        public ControlledElementDrawingSymbol() { }

        #endregion // Constructors

        #region IDrawingSymbol Members

        public override DrawingSymbol DrawingSymbol => DrawingSymbol.ControlledElementDecoration;

        #endregion // IDrawingSymbol Members

        #region DrawingSymbolBase Members

        protected override void RecordSymbol(IDrawingRecorder recorder)
        {
            // width and height are a quarter of the full size. text_height, an eighth of the full
            // height, sets the bar width (twice its value) and the line's inset.
            double width = HalfWidth * 0.5;
            double height = HalfHeight * 0.5;

            double text_width = width * 0.5;
            double text_height = height * 0.5;
            double x, y;

            x = -HalfWidth;
            y = HalfHeight;
            // This is the top bar. For an 8 by 8 size it spans x from -4 to -2 and y from 4 down
            // to 2. Its width comes from the height, so a wide, short size gives narrow bars.
            recorder.DrawSolidRectangle(x, y, x, height, x + 2.0 * text_height, height, x + 2.0 * text_height, y);

            x = -HalfWidth;
            y = -HalfHeight;
            // The bottom bar mirrors the top one; at an 8 by 8 size it spans y from -2 down to -4.
            recorder.DrawSolidRectangle(x, -height, x, y, x + 2.0 * text_height, y, x + 2.0 * text_height, -height);

            x = -HalfWidth + text_height;
            y = -HalfHeight + text_height;
            // The line sits at x -3, midway across the bars' width, and runs from y -3 to 3, so
            // each end lies inside a bar.
            recorder.DrawLine(x, y, x, HalfHeight - text_height);
        }

        protected override string DXFBlockName => "CONTROLLEDELEMENT";

        protected override string[] ImageKeys => new string[]
        {
            "controlledElementAlphaMask256x256",
            "controlledElementAlphaMask128x128",
            "controlledElementAlphaMask64x64",
            "controlledElementAlphaMask32x32",
            "controlledElementAlphaMask16x16",
            "controlledElementAlphaMask8x8",
            "controlledElementAlphaMask4x4",
            "controlledElementAlphaMask2x2",
            "controlledElementAlphaMask1x1"
        };

        #endregion // DrawingSymbolBase Members
    }
}
