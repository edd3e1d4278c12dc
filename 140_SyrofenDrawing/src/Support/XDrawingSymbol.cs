using Syrofen.GraphicsLibrary;
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing.Support
{
    /// <summary>
    /// Drawing symbol for an X.
    /// </summary>
    public class XDrawingSymbol : DrawingSymbolBase
    {
        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public XDrawingSymbol()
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
                // Identifies this symbol as the X entry when symbols are matched by their
                // DrawingSymbol value.
                return DrawingSymbol.X;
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
            // The two diagonals run corner to corner, so the X fills the whole bounding box.
            recorder.DrawLine(-HalfWidth, HalfHeight, HalfWidth, -HalfHeight);
            recorder.DrawLine(HalfWidth, HalfHeight, -HalfWidth, -HalfHeight);  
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
                // Name of the block written to DXF export; every instance of the symbol refers to
                // this block.
                return "X";
            }
        }

        /// <summary>
        /// ImageKeys.
        /// </summary>
        protected override string[] ImageKeys
        {
            get
            {
                // No image keys: an empty array, not null, is returned for this symbol.
                return new string[0];
            }
        }

        #endregion
    }
}
