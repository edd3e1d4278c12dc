using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Drawing.Export.DXFWriter;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Support
{
    /// <summary>
    /// Applicable Element Types - Link which has been diverted through
    /// DecLocation - Downstream End Vertex
    /// </summary>
    public class DiversionLinkDecorationDrawingSymbol : DrawingSymbolBase
    {
        #region Constructors

        public DiversionLinkDecorationDrawingSymbol() { }

        #endregion // Constructors

        #region IDrawingSymbol Members

        public override DrawingSymbol DrawingSymbol => DrawingSymbol.DiversionLinkDecoration;

        #endregion // IDrawingSymbol Members

        #region DrawingSymbolBase Members

        protected override void RecordSymbol(IDrawingRecorder recorder)
        {
            // Valve AWWA drawing, with vertical scale adjusted to make more of the drawing visible.
            double ty = .1 * HalfHeight;
            // tx is 0.4 of HalfWidth and tz is 0.4 of HalfHeight. With HalfWidth 5 and HalfHeight
            // 5, tx and tz are both 2.
            double tx = .4 * HalfWidth;
            double tz = .4 * HalfHeight;
            // The arc sweeps half a circle, PI, starting at angle 0. Its radius is HalfHeight,
            // offset left by tx and up by ty.
            recorder.DrawOutlinePartialCircle(
                offsetX: -tx,
                offsetY: ty,
                radius: HalfHeight,
                angleOffset: 0,
                fillRatio: System.Math.PI,
                numVertices: 10);

            // The chevron's three x values are HalfWidth-2tx, HalfWidth-tx and HalfWidth, so it
            // ends exactly at the right edge.
            recorder.DrawPolyline(new[] { HalfWidth - 2 * tx, HalfWidth - tx, HalfWidth }, new[] { tz + ty, ty, tz + ty });   //Some fudging to make it look like a valve.
        }

        protected override string DXFBlockName => @"DIVERSIONLINKDECORATION";

        protected override string[] ImageKeys => new string[0];

        #endregion // DrawingSymbolBase Members
    }
}
