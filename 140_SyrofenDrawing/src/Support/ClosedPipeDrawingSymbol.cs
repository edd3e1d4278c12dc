/*
 * Draws two vertical lines at the left and right edges of the symbol's size, each spanning its
 * full height, with nothing joining them. The base class replays these strokes into DXF or
 * on-screen recorders and loads the nine listed texture levels.
 */
using Syrofen.Drawing.Export.DXFWriter;
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Support
{
    public class ClosedPipeDrawingSymbol : DrawingSymbolBase
    {
        #region Constructors

        public ClosedPipeDrawingSymbol() { }

        #endregion // Constructors

        #region IDrawingSymbol Members

        public override DrawingSymbol DrawingSymbol => DrawingSymbol.ClosedPipeDecoration;

        #endregion // IDrawingSymbol Members

        #region DrawingSymbolBase Members

        protected override void RecordSymbol(IDrawingRecorder recorder)
        {
            // Read once into locals, since each base-class half-extent access looks the size up
            // again.
            double halfWidth = this.HalfWidth;
            double halfHeight = this.HalfHeight;

            // This is the left edge, drawn top to bottom; at a 6 by 4 size it runs from (-3, 2) to
            // (-3, -2).
            recorder.DrawLine(-halfWidth, halfHeight, -halfWidth, -halfHeight);
            // The right edge mirrors the left one at +halfWidth, so the pair is symmetric about
            // the vertical axis.
            recorder.DrawLine(halfWidth, halfHeight, halfWidth, -halfHeight);
        }

        protected override string DXFBlockName => @"CLOSEDPIPE";

        protected override string[] ImageKeys => new string[]
        {
            "closedPipeAlphaMask256x256",
            "closedPipeAlphaMask128x128",
            "closedPipeAlphaMask64x64",
            "closedPipeAlphaMask32x32",
            "closedPipeAlphaMask16x16",
            "closedPipeAlphaMask8x8",
            "closedPipeAlphaMask4x4",
            "closedPipeAlphaMask2x2",
            "closedPipeAlphaMask1x1"
        };

        #endregion // DrawingSymbolBase Members
    }
}
