/*
 * Draws a plus sign that spans exactly the symbol's size, with a small circle outline at the
 * crossing. It lists nine texture levels, largest first, for the base class to load.
 */
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Drawing.Export.DXFWriter;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using System;

namespace Syrofen.Drawing.Support
{
    public class CrossWithSmallCircleDrawingSymbol : DrawingSymbolBase
    {
        public CrossWithSmallCircleDrawingSymbol()
        {
        }

        #region IDrawingSymbol Members

        public override DrawingSymbol DrawingSymbol => DrawingSymbol.CrossWithSmallCircle;

        #endregion // IDrawingSymbol Members

        #region DrawingSymbolBase Members

        protected override void RecordSymbol(IDrawingRecorder recorder)
        {
            // The arms use the half extents, so the lines stay inside the size box, unlike
            // CrossDrawingSymbol.
            recorder.DrawLine(-HalfWidth, 0.0, HalfWidth, 0.0);
            recorder.DrawLine(0.0, -HalfHeight, 0.0, HalfHeight);
            // The radius is a fifth of the smaller side, so a 10 by 6 size gives 1.2. The circle
            // is centred where the two lines cross.
            recorder.DrawOutlineCircle(0.0, 0.0, Math.Min(Size.X, Size.Y) * 0.2, 40);
        }

        protected override string DXFBlockName => @"CROSS_WITH_SMALL_CIRCLE";

        protected override string[] ImageKeys => new string[]
        {
            "crossWithSmallCircleAlphaMask256x256",
            "crossWithSmallCircleAlphaMask128x128",
            "crossWithSmallCircleAlphaMask64x64",
            "crossWithSmallCircleAlphaMask32x32",
            "crossWithSmallCircleAlphaMask16x16",
            "crossWithSmallCircleAlphaMask8x8",
            "crossWithSmallCircleAlphaMask4x4",
            "crossWithSmallCircleAlphaMask2x2",
            "crossWithSmallCircleAlphaMask1x1"
        };

        #endregion // DrawingSymbolBase Members
    }
}
