/*
 * Draws a rectangle outline that fills the symbol's world size, with a smaller circle outline at
 * its centre. The geometry is recorded into whichever recorder the base class hands in, so the
 * same strokes feed both DXF export and on-screen symbology. The nine image keys name the texture
 * levels that the base class loads, largest first.
 */
using System;

using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Drawing.Export.DXFWriter;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Support
{
    public class CircleInSquareDrawingSymbol : DrawingSymbolBase
    {
        #region Constructors

        public CircleInSquareDrawingSymbol() { }

        #endregion // Constructors

        #region IDrawingSymbol Members

        public override DrawingSymbol DrawingSymbol => DrawingSymbol.CircleInSquare;

        #endregion // IDrawingSymbol Members

        #region DrawingSymbolBase Members

        /// <summary>
        /// The corners go top-left, bottom-left, bottom-right, top-right around the origin. The
        /// circle's radius is a fifth of the smaller side, so a 10 by 8 size gives a radius of 1.6.
        /// </summary>
        protected override void RecordSymbol(IDrawingRecorder recorder)
        {
            // The half extents are read into locals once, because each HalfWidth or HalfHeight
            // access recomputes Size through the base class.
            double halfWidth = this.HalfWidth;
            double halfHeight = this.HalfHeight;

            // Axis-aligned bounding box
            recorder.DrawOutlineRectangle(-halfWidth, halfHeight, -halfWidth, -halfHeight, halfWidth, -halfHeight, halfWidth, halfHeight);

            // Circle centered in the square
            recorder.DrawOutlineCircle(0, 0, Math.Min(Size.X, Size.Y) * 0.2, 40);
        }

        protected override string DXFBlockName => @"CIRCLE_IN_SQUARE";

        protected override string[] ImageKeys => new string[]
        {
            "circleInSquareAlphaMask256x256",
            "circleInSquareAlphaMask128x128",
            "circleInSquareAlphaMask64x64",
            "circleInSquareAlphaMask32x32",
            "circleInSquareAlphaMask16x16",
            "circleInSquareAlphaMask8x8",
            "circleInSquareAlphaMask4x4",
            "circleInSquareAlphaMask2x2",
            "circleInSquareAlphaMask1x1"
        };

        #endregion // DrawingSymbolBase Members
    }
}
