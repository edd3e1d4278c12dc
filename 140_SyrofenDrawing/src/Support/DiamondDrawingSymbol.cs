/*
 * Draws a diamond outline whose corners touch the midpoints of the symbol's bounding box. It lists
 * nine texture levels for the base class to load.
 */
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Drawing.Export.DXFWriter;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Support
{
    public class DiamondDrawingSymbol : DrawingSymbolBase
    {
        #region Constructors

        public DiamondDrawingSymbol() { }

        #endregion // Constructors

        #region IDrawingSymbol Members

        public override DrawingSymbol DrawingSymbol => DrawingSymbol.Diamond;

        #endregion // IDrawingSymbol Members

        #region DrawingSymbolBase Members

        protected override void RecordSymbol(IDrawingRecorder recorder)
        {
            // The points run top, right, bottom, left, which is clockwise. Both arrays must stay
            // the same length and index-aligned. At a 6 by 4 size the points are (0,2), (3,0),
            // (0,-2) and (-3,0).
            double[] xs =
            {
                0.0, HalfWidth, 0.0, -HalfWidth
            };

            double[] ys =
            {
                HalfHeight, 0.0, -HalfHeight, 0.0
            };

            // The first point is not repeated at the end, so the loop call receives only the four
            // corners.
            recorder.DrawPolylineLoop(xs, ys);
        }

        protected override string DXFBlockName => @"DIAMOND";

        protected override string[] ImageKeys => new string[]
        {
            "diamondAlphaMask256x256",
            "diamondAlphaMask128x128",
            "diamondAlphaMask64x64",
            "diamondAlphaMask32x32",
            "diamondAlphaMask16x16",
            "diamondAlphaMask8x8",
            "diamondAlphaMask4x4",
            "diamondAlphaMask2x2",
            "diamondAlphaMask1x1"
        };

        #endregion // DrawingSymbolBase Members
    }
}
