/*
 * Defines the watermark symbol for DrawingSymbolBase. It reports DrawingSymbol.Watermark and
 * records one outline triangle sized from the inherited HalfWidth and HalfHeight. It also supplies
 * a DXF block name and an ordered list of image keys.
 */
using Syrofen.GraphicsLibrary;
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing.Support
{
    /// <summary>
    /// Drawing symbol for a watermark.
    /// </summary>
    public class WatermarkDrawingSymbol : DrawingSymbolBase
    {
        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public WatermarkDrawingSymbol()
            : base()
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// DrawingSymbol.
        /// </summary>
        public override DrawingSymbol DrawingSymbol
        {
            get
            {
                // The value is fixed per class, so every instance reports the same symbol kind.
                return DrawingSymbol.Watermark;
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// RecordSymbol.  All drawing of symbol takes place in this method.
        /// </summary>
        /// <param name="recorder">IDrawingRecorder to record the symbol in.</param>
        protected override void RecordSymbol(IDrawingRecorder recorder)
        {
            // The apex sits at (0, -HalfHeight) and the base corners at (±HalfWidth, HalfHeight),
            // so the triangle spans the whole symbol box; with HalfWidth 10 and HalfHeight 8 the
            // points are (0,-8), (10,8) and (-10,8).
            recorder.DrawOutlineTriangle(0, -HalfHeight, HalfWidth, HalfHeight, -HalfWidth, HalfHeight );
        }

        #endregion

        #region Protected Properties

        /// <summary>
        /// DXFBlockName.
        /// </summary>
        protected override string DXFBlockName
        {
            get
            {
                return "WATERMARK";
            }
        }

        /// <summary>
        /// ImageKeys.
        /// </summary>
        protected override string[] ImageKeys
        {
            get
            {
                // There are nine keys, one per square size, halving from 256 down to 1 and listed
                // largest first; a new array is built on every read, so changing a returned array
                // does not alter later reads.
                string[] keys = new string[] { "watermarkAlphaMask256x256",
                                                "watermarkAlphaMask128x128",
                                                "watermarkAlphaMask64x64",
                                                "watermarkAlphaMask32x32",
                                                "watermarkAlphaMask16x16",
                                                "watermarkAlphaMask8x8",
                                                "watermarkAlphaMask4x4",
                                                "watermarkAlphaMask2x2",
                                                "watermarkAlphaMask1x1" };
                return keys;
            }
        }

        #endregion
    }
}
