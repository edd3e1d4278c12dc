/*
 * Draws an outlined partial circle offset to the right of centre, plus an outlined triangle below
 * and to the left, all sized as fractions of the base-class half extents. The arc's radius is the
 * larger of two scaled half extents, so it grows with whichever dimension is bigger.
 */
using System;
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Drawing.Export.DXFWriter;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Support
{
    public class ConstituentSourceDrawingSymbol : DrawingSymbolBase
    {
        #region Constructors

        public ConstituentSourceDrawingSymbol() { }

        #endregion // Constructors

        #region IDrawingSymbol Members

        public override DrawingSymbol DrawingSymbol => DrawingSymbol.ConstituentSourceDecoration;

        #endregion // IDrawingSymbol Members

        #region DrawingSymbolBase Members

        protected override void RecordSymbol(IDrawingRecorder recorder)
        {
            // The 4/3-scaled values serve only as candidates for the radius below. With a 12 by 12
            // size both are 8, so the radius is 8.
            double outlineCenterX = HalfWidth * 1.3333333333333333;
            double outlineCenterY = HalfHeight * 1.3333333333333333;
            // The arc is placed off the origin: with half extents of 6 it is offset to (5.5,
            // -1.5).
            double outlineOffsetX = HalfWidth * 0.91666666666666663;
            double outlineOffsetY = -HalfHeight * 0.25;
            double outlineRadius = Math.Max(outlineCenterX, outlineCenterY); // Just in case the center is taller than wide then we still want to cover it. 
            // Both values are π/2 and are passed straight to the recorder as the angle offset and
            // the fill ratio.
            double outlineOffset = Math.PI * 0.5;
            double outlineFillRatio = Math.PI * 0.5;
            // This is the vertex count handed to the partial-circle call.
            int vertexCount = 10;

            recorder.DrawOutlinePartialCircle(outlineOffsetX, outlineOffsetY, outlineRadius, outlineOffset, outlineFillRatio, vertexCount);

            // The triangle's corners are fractions of the half extents. With half extents of 6
            // they are (-6, -1), (1, -1) and (-2.5, -6).
            recorder.DrawOutlineTriangle(-HalfWidth, -HalfHeight * 0.16666666666666666,
                                       HalfWidth * 0.16666666666666666, -HalfHeight * 0.16666666666666666,
                                       -HalfWidth * 0.41666666666666669, -HalfHeight);
        }

        protected override string DXFBlockName => @"CONSTITUENTSOURCE";

        protected override string[] ImageKeys => new string[]
        {
            "constituentSourceAlphaMask256x256",
            "constituentSourceAlphaMask128x128",
            "constituentSourceAlphaMask64x64",
            "constituentSourceAlphaMask32x32",
            "constituentSourceAlphaMask16x16",
            "constituentSourceAlphaMask8x8",
            "constituentSourceAlphaMask4x4",
            "constituentSourceAlphaMask2x2",
            "constituentSourceAlphaMask1x1"
        };

        #endregion // DrawingSymbolBase Members
    }
}
