/*
 * Draws two filled triangles and six filled rectangles, all from coordinates returned by a shared
 * helper. It has no texture levels.
 */
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Drawing.Export.DXFWriter;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Support
{
    public class PipeBreakDrawingSymbol : DrawingSymbolBase
    {
        #region Constructors

        public PipeBreakDrawingSymbol() { }

        #endregion // Constructors

        #region IDrawingSymbol Members

        public override DrawingSymbol DrawingSymbol => DrawingSymbol.PipeBreak;

        #endregion // IDrawingSymbol Members

        #region DrawingSymbolBase Members

        protected override void RecordSymbol(IDrawingRecorder recorder)
        {
            double[] upperTrianglePoints_x;
            double[] upperTrianglePoints_y;
            double[] lowerTrianglePoints_x;
            double[] lowerTrianglePoints_y;
            double[] rectanglePoints_x;
            double[] rectanglePoints_y;
            DrawingSymbolLibraryHelper.GetPipeBreakSymbolCoordinates(
                out upperTrianglePoints_x, out upperTrianglePoints_y,
                out lowerTrianglePoints_x, out lowerTrianglePoints_y,
                out rectanglePoints_x, out rectanglePoints_y);

            // The triangles are recorded first, then the rectangles.
            recorder.DrawSolidTessellatedPolygon(upperTrianglePoints_x, upperTrianglePoints_y);
            recorder.DrawSolidTessellatedPolygon(lowerTrianglePoints_x, lowerTrianglePoints_y);

            // Each pass takes four consecutive points for one rectangle. C# evaluates arguments
            // left to right, so the post-increments read the points in order: pass 0 uses indices
            // 0 to 3, and pass 5 uses 20 to 23. Each rectangle array therefore needs at least 24
            // entries or indexing throws IndexOutOfRangeException, and any entries beyond 24 are
            // ignored.
            int xIndex = 0, yIndex = 0;
            // The count of six is fixed here rather than taken from the array length.
            for (int i = 0; i < 6; ++i)
            {
                recorder.DrawSolidRectangle(
                    rectanglePoints_x[xIndex++], rectanglePoints_y[yIndex++],
                    rectanglePoints_x[xIndex++], rectanglePoints_y[yIndex++],
                    rectanglePoints_x[xIndex++], rectanglePoints_y[yIndex++],
                    rectanglePoints_x[xIndex++], rectanglePoints_y[yIndex++]);
            }
        }

        protected override string DXFBlockName => @"PIPEBREAK";

        protected override string[] ImageKeys => new string[0];

        #endregion // DrawingSymbolBase Members
    }
}
