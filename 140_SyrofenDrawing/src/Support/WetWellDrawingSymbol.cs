/*
 * Defines the wet-well symbol for DrawingSymbolBase. It reports DrawingSymbol.WetWell and records
 * a box with a small solid triangle and two horizontal lines inside it, all scaled from the
 * inherited HalfWidth and HalfHeight. It also supplies a DXF block name and size-ordered image
 * keys.
 */
using Syrofen.GraphicsLibrary;
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing.Support
{
    /// <summary>
    /// Drawing symbol for a wet well.
    /// </summary>
    public class WetWellDrawingSymbol : DrawingSymbolBase
    {
        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public WetWellDrawingSymbol()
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
                return DrawingSymbol.WetWell;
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
            // The corners are given in the order (-W,H), (-W,-H), (W,-H), (W,H), tracing the full
            // symbol box around its centre.
            recorder.DrawOutlineRectangle(-HalfWidth, HalfHeight, -HalfWidth, -HalfHeight, HalfWidth, -HalfHeight, HalfWidth, HalfHeight);
            // The triangle is one third of the width wide, with its two base corners at y = 2H/3
            // and its tip at y = H/3; with W = H = 12 the points are (-4,8), (4,8) and (0,4).
            recorder.DrawSolidTriangle(-HalfWidth / 3, (2 * HalfHeight) / 3, HalfWidth / 3, (2 * HalfHeight) / 3, 0, HalfHeight / 3);
            // This full-width line lies at y = H/6 (2 when H = 12), between the triangle's tip and
            // the centre.
            recorder.DrawLine(-HalfWidth, HalfHeight / 6, HalfWidth, HalfHeight / 6);
            // This shorter line reaches W/3 each side of centre and sits just past the centre at y
            // = -H/12 (-1 when H = 12).
            recorder.DrawLine(-HalfWidth / 3, -HalfHeight / 12, HalfWidth / 3, -HalfHeight / 12);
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
                return "WETWELL";
            }
        }

        /// <summary>
        /// ImageKeys.
        /// </summary>
        protected override string[] ImageKeys
        {
            get
            {
                // These are the same nine sizes as the watermark symbol, from 256 down to 1,
                // largest first, rebuilt on each read.
                string[] keys = new string[] { "wetWellAlphaMask256x256",
                                                "wetWellAlphaMask128x128",
                                                "wetWellAlphaMask64x64",
                                                "wetWellAlphaMask32x32",
                                                "wetWellAlphaMask16x16",
                                                "wetWellAlphaMask8x8",
                                                "wetWellAlphaMask4x4",
                                                "wetWellAlphaMask2x2",
                                                "wetWellAlphaMask1x1" };
                return keys;
            }
        }

        #endregion
    }
}
