/*
 * Draws a single filled polygon whose outline comes from a shared coordinate helper. It has no
 * texture levels, so the base class creates its texture from an empty image list.
 */
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Drawing.Export.DXFWriter;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Support
{
    public class FilledLightningBolt : DrawingSymbolBase
    {
        #region Constructors

        public FilledLightningBolt() { }

        #endregion // Constructors

        #region IDrawingSymbol Members

        public override DrawingSymbol DrawingSymbol => DrawingSymbol.FilledLightningBolt;

        #endregion // IDrawingSymbol Members

        #region DrawingSymbolBase Members

        protected override void RecordSymbol(IDrawingRecorder recorder)
        {
            double[] xCoords;
            double[] yCoords;
            // The helper fills parallel x and y arrays, and the recorder pairs them by index. No
            // code in this class scales them by Size.
            DrawingSymbolLibraryHelper.GetFilledLightningBolt(out xCoords, out yCoords);

            recorder.DrawSolidTessellatedPolygon(xCoords, yCoords);
        }

        protected override string DXFBlockName => @"FILLED_LIGHTNINGBOLT";

        protected override string[] ImageKeys => new string[0];

        #endregion // DrawingSymbolBase Members
    }
}
