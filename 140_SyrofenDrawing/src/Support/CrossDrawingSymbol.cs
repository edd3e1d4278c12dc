/*
 * Draws a plus sign centred on the origin. It has no texture levels, so the base class passes an
 * empty image list to texture creation.
 */
using Syrofen.Drawing.Export.DXFWriter;
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Support
{
    public class CrossDrawingSymbol : DrawingSymbolBase
    {
        #region Constructors

        public CrossDrawingSymbol() { }

        #endregion // Constructors

        #region IDrawingSymbol Members

        public override DrawingSymbol DrawingSymbol => DrawingSymbol.Cross;

        #endregion // IDrawingSymbol Members

        #region DrawingSymbolBase Members

        protected override void RecordSymbol(IDrawingRecorder recorder)
        {
            // Each arm reaches the full Size rather than half of it, so the cross spans twice the
            // symbol size. A 4 by 4 size gives lines from -4 to 4.
            recorder.DrawLine(-Size.X, 0.0, Size.X, 0.0);
            recorder.DrawLine(0.0, Size.Y, 0.0, -Size.Y);
        }

        protected override string DXFBlockName => @"CROSS";

        protected override string[] ImageKeys => new string[0];

        #endregion // DrawingSymbolBase Members
    }
}
