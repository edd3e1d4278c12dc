using System;
using Syrofen.GraphicsLibrary;
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing.Support
{
    /// <summary>
    /// Drawing symbol for an X in a circle.
    /// </summary>
    public class XInCircleDrawingSymbol : DrawingSymbolBase
    {
        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public XInCircleDrawingSymbol()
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
                // Identifies this symbol as the X-in-circle entry when symbols are matched by
                // their DrawingSymbol value.
                return DrawingSymbol.XInCircle;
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
            // The X is shrunk to 65% of the box so that it sits inside the circle.
            double dX = HalfWidth * 0.65;
            double dY = HalfHeight * 0.65;
            recorder.DrawLine(-dX, dY, dX, -dY);
            recorder.DrawLine(dX, dY, -dX, -dY);
            // The radius is 1.4 times the larger scaled half-size, which is 0.91 of the larger
            // half dimension. With HalfWidth = HalfHeight = 10: dX = 6.5, and the radius is 9.1,
            // which falls inside the box. With unequal sides, the circle can reach past the
            // shorter half dimension.
            recorder.DrawOutlineCircle(0, 0, Math.Max(dX * 1.4, dY * 1.4), 40);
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
                return "XINCIRCLE";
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
