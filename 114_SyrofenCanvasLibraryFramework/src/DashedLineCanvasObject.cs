/*
 * Draws a polyline with a dash pattern, reusing PolylineCanvasObject for the points, the closed
 * flag, storage and DXF export. The pattern is set by UpdateDashStyle and passed unchanged to
 * DrawDashedLine. Write does not store it, so after Read the pattern keeps whatever value it had,
 * which is null on a new object.
 */
using System.Drawing.Drawing2D;
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Framework.Support.Export.DXFWriter.Shapes;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;


namespace Syrofen.CanvasLibrary.Framework
{
    /// <summary>
    /// Class that encapsulates a dashed line canvas object, reprenting a polyline with any dash style associated with it.
    /// </summary>
    public class DashedLineCanvasObject : PolylineCanvasObject, IDashedLineCanvasObject
    {
        #region Private Member Variables

        /// <summary>
        /// The dash pattern array as given to UpdateDashStyle; it is null until that method is
        /// called.
        /// </summary>
        private double[] m_dashedStyle;

        #endregion // Private Member Variables

        #region Constructors

        public DashedLineCanvasObject(int id, ICanvasLayer canvasLayer)
            : base(CanvasObjectType.DashedLineCanvasObject, id, canvasLayer)
        {
        }

        #endregion // Constructors

        #region Public Properties

        public override string Name
        {
            get
            {
                return "DashedLineCanvasObject";
            }
        }

        public double[] DashStyle
        {
            get
            {
                return m_dashedStyle;
            }
        }

        #endregion // Public Properties

        #region Public Methods

        public override void Write(IStorageWriteStream stream)
        {
            base.Write(stream);
        }

        public override void Read(IStorageReadStream stream, int version)
        {
            base.Read(stream, version);
        }

        #region ICanvasObject Interface member functions

        /// <summary>
        /// Delegates to the polyline export, so the dash pattern does not appear in the DXF output.
        /// </summary>
        public override IDXFElement[] GetDXFElements(ICanvasDriver canvasDriver, GeometryPoint origin, Unit horizontalLengthUnit, Unit verticalLengthUnit)
        {
            return base.GetDXFElements(canvasDriver, origin, horizontalLengthUnit, verticalLengthUnit);
        }

        /// <summary>
        /// A selected object uses the selection color, is drawn at its points shifted by
        /// selectionOffset, and gets its handles drawn after the line at the same offset. An
        /// unselected object uses the draw color and the points as stored.
        /// </summary>
        public override void Draw(ICanvasDriver canvasDriver, GeometryPoint selectionOffset)
        {
            DrawingColor drawingColor = this.IsSelected ? this.GetSelectionColor() : this.GetDrawColor();
            double lineWidth = GetLineWidth();
            lineWidth = ConvertLineWidthToWorldUnits(lineWidth, canvasDriver, true);
            GeometryPoint[] points;
            if (this.IsSelected == true)
            {
                points = new GeometryPoint[Points.Length];
                for (int i = 0; i < Points.Length; ++i)
                {
                    points[i] = Points[i];
                    points[i].MoveBy(selectionOffset.X, selectionOffset.Y);
                }
            }
            else
            {
                points = Points;
            }
            // The driver's smoothing mode is saved here and restored in finally, even if drawing
            // throws.
            SmoothingMode oldSmoothingMode = canvasDriver.DrawDriver.SmoothingMode;
            canvasDriver.DrawDriver.SetSmoothingMode(this.GetSmoothingMode());

            try
            {
                canvasDriver.DrawDriver.DrawDashedLine(points, drawingColor, lineWidth, IsClosed, DashStyle);
                if (this.IsSelected == true)
                {
                    DrawHandles(canvasDriver, selectionOffset);
                }
            }
            finally
            {
                canvasDriver.DrawDriver.SetSmoothingMode(oldSmoothingMode);
            }
        }

        #endregion // ICanvasObject Interface member functions

        #region IDashedLineCanvasObject Interface member functions

        /// <summary>
        /// Stores the array reference as passed; the new pattern takes effect on the next Draw.
        /// </summary>
        public void UpdateDashStyle(double[] dashValue)
        {
            this.m_dashedStyle = dashValue;
        }

        #endregion

        #endregion
    }
}
