/*
 * Draws two filled triangles and an outline circle centred on the origin, all from coordinates and
 * a radius supplied by a shared helper. It has no texture levels.
 */
using Syrofen.Drawing.Export.DXFWriter;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Support.Export.DXFWriter;

namespace Syrofen.Drawing.Support
{
    public class IsolateBreakDrawingSymbol : DrawingSymbolBase
    {
        #region Constructors

        public IsolateBreakDrawingSymbol() { }

        #endregion // Constructors

        #region IDrawingSymbol Members

        public override DrawingSymbol DrawingSymbol => DrawingSymbol.IsolateBreak;

        #endregion // IDrawingSymbol Members

        #region DrawingSymbolBase Members

        protected override void RecordSymbol(IDrawingRecorder recorder)
        {
            double circleRadius;
            double[] xCoords;
            double[] yCoords;
            double[] secondTrianglePoints_x;
            double[] secondTrianglePoints_y;
            // One call returns the circle radius plus two triangles, each as parallel x and y
            // arrays.
            DrawingSymbolLibraryHelper.GetIsolateBreakSymbolCoordinates(
                out circleRadius, out xCoords, out yCoords,
                out secondTrianglePoints_x, out secondTrianglePoints_y);

            // The fills are recorded before the circle, so the outline comes after them in the
            // recorded sequence.
            recorder.DrawSolidTessellatedPolygon(xCoords, yCoords);
            recorder.DrawSolidTessellatedPolygon(secondTrianglePoints_x, secondTrianglePoints_y);
            // The circle is centred on the origin, and 60 is passed where the other circle symbols
            // pass 40.
            recorder.DrawOutlineCircle(0.0, 0.0, circleRadius, 60);
        }

        protected override string DXFBlockName => @"ISOLATEBREAK";

        protected override string[] ImageKeys => new string[0];

        #endregion // DrawingSymbolBase Members
    }
}
