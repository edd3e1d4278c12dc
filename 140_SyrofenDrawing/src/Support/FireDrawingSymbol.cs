/*
 * Draws a single filled polygon whose points come from a shared coordinate helper. It has no
 * texture levels, so the base class creates its texture from an empty image list.
 */
using Syrofen.Drawing.Export.DXFWriter;
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Support
{
    public class FireDrawingSymbol : DrawingSymbolBase
    {
        #region Constructors

        public FireDrawingSymbol() { }

        #endregion // Constructors

        #region IDrawingSymbol Members

        public override DrawingSymbol DrawingSymbol => DrawingSymbol.Fire;

        #endregion // IDrawingSymbol Members

        #region DrawingSymbolBase Members

        protected override void RecordSymbol(IDrawingRecorder recorder)
        {
            double[] xCoords;
            double[] yCoords;
            // The helper fills the two arrays, which are matched by index. No code in this class
            // scales them by Size.
            DrawingSymbolLibraryHelper.GetFireDrawingSymbolCoordinates(out xCoords, out yCoords);

            recorder.DrawSolidTessellatedPolygon(xCoords, yCoords);
        }

        protected override string DXFBlockName => @"FIRE";

        protected override string[] ImageKeys => new string[0];

        #endregion // DrawingSymbolBase Members
    }
}
