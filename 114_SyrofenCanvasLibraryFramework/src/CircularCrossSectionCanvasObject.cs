/*
 * Draws a circle of a given diameter in the square from (0, 0) to (Diameter, Diameter), with a
 * vertical dimension line through its center labelled with the diameter. An owned dimension
 * decoration carries that dimension. The Update helpers at the end copy the diameter-based end
 * points, cap length and text, plus the font, line width and color, into it. They must run again
 * whenever the diameter, units, font or line width change. Draw recomputes the text scale from the
 * canvas driver before drawing the decoration, export appends the decoration's DXF elements after
 * the circle, and only the diameter is persisted.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Framework.Support.Export.DXFWriter.Shapes;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.CanvasLibrary.Framework
{
    /// <summary>
    /// Class that encapsulates a circular cross section canvas object.
    /// </summary>
    public class CircularCrossSectionCanvasObject : CanvasObjectBase, ICircularCrossSectionCanvasObject
    {
        #region Constants

        /// <summary>
        /// Passed to CalculateTextScaleFactor as the text size share; the two MAX constants below
        /// cap the text width and height at 85% of the diameter.
        /// </summary>
        private const double TEXT_PERCENT = 0.25;
        private const double DIMENSION_END_CAP_LENGTH_PERCENT = 0.5;
        private const double MAX_TEXT_WIDTH_PERCENT = 0.85;
        private const double MAX_TEXT_HEIGHT_PERCENT = 0.85;

        #endregion // Constants

        #region Private Member Variables

        private Double m_diameter;
        private NumericFormatter m_diameterNumericFormatter;
        private Unit m_diameterUnit;
        /// <summary>
        /// Created when the field is initialized, so the constructor can configure it at once;
        /// nothing else assigns this field.
        /// </summary>
        private IDimensionDecorationObject m_diameterDimensionDecorationObject = new DimensionDecorationObject();

        #endregion // Private Member Variables

        #region Constructors

        /// <summary>
        /// The decoration is set up while the diameter is still 0, so both end points start at (0,
        /// 0). With no formatter set yet, the label reads "0".
        /// </summary>
        public CircularCrossSectionCanvasObject(int id, ICanvasLayer canvasLayer)
            : base(CanvasObjectType.CircularCrossSectionCanvasObject, id, canvasLayer)
        {
            InitializeDimensionDecoration();
        }

        #endregion // Constructors

        #region Public Properties

        public override string Name
        {
            get
            {
                return "CircularCrossSectionCanvasObject";
            }
        }

        public Double Diameter
        {
            get
            {
                return m_diameter;
            }
        }

        public NumericFormatter DiameterNumericFormatter
        {
            get
            {
                return m_diameterNumericFormatter;
            }
        }

        public Unit DiameterUnit
        {
            get
            {
                return m_diameterUnit;
            }
        }

        #endregion // Public Properties

        #region Public Methods

        public override void Write(IStorageWriteStream stream)
        {
            base.Write(stream);

            IStorageBinaryWriteStream binaryStream = (IStorageBinaryWriteStream)stream;

            // Only the diameter is saved; the formatter and unit are not, so after Read the
            // dimension text uses the formatter and unit already set, if any.
            binaryStream.Write(this.m_diameter);
        }

        public override void Read(IStorageReadStream stream, int version)
        {
            base.Read(stream, version);

            IStorageBinaryReadStream binaryStream = (IStorageBinaryReadStream)stream;

            this.m_diameter = binaryStream.ReadDouble();
            // End points and the label text come from the diameter and must be rebuilt after
            // loading.
            UpdateDimensionEndPointsAndCaps();
            UpdateDimensionText();
        }

        #region ICanvasObject Interface member functions

        /// <summary>
        /// Exports the circle, then the dimension elements, all shifted by the origin and converted
        /// from feet to the requested units.
        /// </summary>
        public override Syrofen.Framework.Support.Export.DXFWriter.IDXFElement[] GetDXFElements(ICanvasDriver canvasDriver, GeometryPoint origin, Unit horizontalLengthUnit, Unit verticalLengthUnit)
        {
            List<IDXFElement> shapes = new List<IDXFElement>();
            // get the drawing scale of canvas
            double canvasHorizontalVerticalScaleFactor = canvasDriver.HorizontalDrawingScale / canvasDriver.VerticalDrawingScale;
            // Example: Diameter 2 and origin (0.5, 0), exported in feet with equal drawing scales,
            // give a center of (0.5, 1) and a radius of 1.
            double radius = 0.5 * Diameter;
            // The center is (radius, radius) less the origin, converted to the export units, and Y
            // is scaled by the drawing-scale ratio. The radius is converted to the horizontal export unit.
            DXFCircle circle = new DXFCircle(UnitizeDouble(radius - origin.X, horizontalLengthUnit), UnitizeDouble(radius - origin.Y, verticalLengthUnit) * canvasHorizontalVerticalScaleFactor, UnitizeDouble(radius, horizontalLengthUnit));
            shapes.Add(circle);

            shapes.AddRange(DiameterDimensionDecorationObject.GetDXFElements(canvasDriver, origin, horizontalLengthUnit, verticalLengthUnit));

            return shapes.ToArray();
        }

        /// <summary>
        /// Draws the circle as an ellipse inscribed in the Diameter-sized square, then draws the
        /// dimension, under the object's smoothing mode. The driver's previous mode is restored in
        /// the finally block even if drawing throws.
        /// </summary>
        public override void Draw(ICanvasDriver canvasDriver, GeometryPoint selectionOffset)
        {
            DrawingColor drawingColor = GetDrawColor();
            double lineWidth = GetLineWidth();
            lineWidth = ConvertLineWidthToWorldUnits(lineWidth, canvasDriver, true);
            SmoothingMode oldSmoothingMode = canvasDriver.DrawDriver.SmoothingMode;
            canvasDriver.DrawDriver.SetSmoothingMode(this.GetSmoothingMode());

            try
            {
                canvasDriver.DrawDriver.DrawEllipse(GeometryRectangle.FromLTRB(0, Diameter, Diameter, 0), drawingColor, lineWidth);

                // Draw the dimension and text.
                UpdateDimensionTextScaleFactor(canvasDriver);
                // The text scale set just above depends on the canvas driver passed here, so it is
                // recalculated on every draw before the decoration uses it.
                DiameterDimensionDecorationObject.Draw(canvasDriver);
            }
            finally
            {
                canvasDriver.DrawDriver.SetSmoothingMode(oldSmoothingMode);
            }
        }
 
        #endregion // ICanvasObject Interface member functions

        #region ICircularCrossSectionCanvasObject Interface member functions

        /// <summary>
        /// The decoration's end points, caps and text are rebuilt from the new diameter before the
        /// cached box is cleared and the change reported, so the decoration already matches when
        /// listeners are told. For example, a diameter of 4 puts the end points at (2, 4) and (2,
        /// 0).
        /// </summary>
        public void UpdateGeometry(Double diameter)
        {
            m_diameter = diameter;
            UpdateDimensionEndPointsAndCaps();
            UpdateDimensionText();

            InvalidateBoundingBox();

            ReportGeometryChange();
        }

        /// <summary>
        /// Only the label depends on the formatter and unit, so only the text is rebuilt; the end
        /// points stay as they are and no geometry change is reported.
        /// </summary>
        public void UpdateDimensionUnits(NumericFormatter diameterNumericFormatter, Unit diameterUnit)
        {
            this.m_diameterNumericFormatter = diameterNumericFormatter;
            this.m_diameterUnit = diameterUnit;
            UpdateDimensionText();

            InvalidateBoundingBox();
        }

        #endregion

        #region Hit Testing

        /// <summary>
        /// Hit testing never matches: the handle is null and the result is false.
        /// </summary>
        public override bool ContainsPoint(GeometryPoint point, ICanvasDriver canvasDriver, out ICanvasObjectHandle canvasObjectHandle)
        {
            canvasObjectHandle = null;
            return (false);
        }

        public override void MoveBy(GeometryPoint offset)
        {
        }

        public override void MoveBy(GeometryPoint offset, int handleIndex)
        {
            MoveBy(offset);
        }

        /// <summary>
        /// The box is the diameter square padded by the line width on every side. For example,
        /// Diameter 3 and a width of 0.1 give left -0.1, top 3.1, right 3.1 and bottom -0.1.
        /// </summary>
        protected override GeometryRectangle CalculateBoundingBox(ICanvasDriver canvasDriver)
        {
            double lineWidth = this.GetLineWidth();
            lineWidth = ConvertLineWidthToWorldUnits(lineWidth, canvasDriver, false);
            return GeometryRectangle.FromLTRB(-lineWidth, Diameter + lineWidth, Diameter + lineWidth, -lineWidth);
        }

        #endregion //Hit Testing

        #region Overridden events

        /// <summary>
        /// The new layer width is passed on to the decoration through UpdateDimensionLineWidth, and
        /// then the cached box is cleared.
        /// </summary>
        protected override void CanvasLayer_LineWidthChanged(ICanvasLayer canvasLayer, Double oldLineWidth, Double newLineWidth)
        {
            base.CanvasLayer_LineWidthChanged(canvasLayer, oldLineWidth, newLineWidth);
            this.UpdateDimensionLineWidth();

            this.InvalidateBoundingBox();
        }

        /// <summary>
        /// The new layer font is passed on to the decoration through UpdateDimensionFont, and then
        /// the cached box is cleared.
        /// </summary>
        protected override void CanvasLayer_FontChanged(ICanvasLayer canvasLayer, Font oldFont, Font newFont)
        {
            base.CanvasLayer_FontChanged(canvasLayer, oldFont, newFont);
            this.UpdateDimensionFont();

            this.InvalidateBoundingBox();
        }

        #endregion // Overridden Events

        /// <summary>
        /// Returns null: this object exposes no handles.
        /// </summary>
        protected override ICanvasObjectHandle[] GetHandles()
        {
            return null;
        }

        #endregion // Public Methods

        #region Private Dimension Helper Methods

        private IDimensionDecorationObject DiameterDimensionDecorationObject
        {
            get
            {
                return m_diameterDimensionDecorationObject;
            }
        }

        /// <summary>
        /// Color and vertical orientation are set only here. Font and line width are refreshed by
        /// the layer events, and text and end points by UpdateGeometry, UpdateDimensionUnits and
        /// Read.
        /// </summary>
        private void InitializeDimensionDecoration()
        {
            DiameterDimensionDecorationObject.UpdateColor(GetDrawColor());
            DiameterDimensionDecorationObject.UpdateDimensionOrientation(DimensionOrientation.Vertical);

            UpdateDimensionFont();
            UpdateDimensionLineWidth();
            UpdateDimensionText();
            UpdateDimensionEndPointsAndCaps();
        }

        /// <summary>
        /// The dimension runs vertically through the center, from the top of the square to the
        /// bottom, and its end caps are half the diameter long. For example, Diameter 4 gives (2,
        /// 4), (2, 0) and a cap length of 2.
        /// </summary>
        private void GetDimensionPoints(out GeometryPoint point1, out GeometryPoint point2, out double endCapLength)
        {
            double radius = 0.5 * Diameter;
            point1 = new GeometryPoint(radius, Diameter);
            point2 = new GeometryPoint(radius, 0);
            endCapLength = 0.5 * Diameter;
        }

        /// <summary>
        /// With a formatter, the formatter's text for the value in unitNumberIsIn is combined with
        /// the display unit's short label through the text resource. Without a formatter, the
        /// result is the plain number in the current culture with no unit, so 1.5 becomes "1,5"
        /// under a culture that uses a decimal comma.
        /// </summary>
        private string ConvertNumberToString(double number, NumericFormatter numericFormatter, Unit unitNumberIsIn)
        {
            if (numericFormatter != null)
            {
                return (TextManager.Current["hcf_UnitizedNumberWithUnitLabel", numericFormatter.StringFromDoubleUnit(number, unitNumberIsIn), numericFormatter.DisplayUnit.ShortLabel]);
            }
            else
            {
                return (number.ToString(CultureInfo.CurrentCulture));
            }
        }

        #region Dimension Update Methods

        private void UpdateDimensionEndPointsAndCaps()
        {
            GeometryPoint point1;
            GeometryPoint point2;
            double endCapLength;
            GetDimensionPoints(out point1, out point2, out endCapLength);

            DiameterDimensionDecorationObject.UpdateEndPoints(point1, point2);
            DiameterDimensionDecorationObject.UpdateEndCapLength(endCapLength);
        }

        private void UpdateDimensionText()
        {
            DiameterDimensionDecorationObject.UpdateText(ConvertNumberToString(Diameter, DiameterNumericFormatter, DiameterUnit));
        }

        private void UpdateDimensionLineWidth()
        {
            DiameterDimensionDecorationObject.UpdateLineWidth(GetLineWidth());
        }

        private void UpdateDimensionFont()
        {
            DiameterDimensionDecorationObject.UpdateFont(GetFont());
        }

        /// <summary>
        /// The text may take up to 85% of the diameter in width and in height, so a diameter of 2
        /// allows 1.7 by 1.7.
        /// </summary>
        private void UpdateDimensionTextScaleFactor(ICanvasDriver canvasDriver)
        {
            GeometryPoint point1;
            GeometryPoint point2;
            double endCapLength;
            GetDimensionPoints(out point1, out point2, out endCapLength);

            double dimensionTextScaleFactor = DiameterDimensionDecorationObject.CalculateTextScaleFactor(canvasDriver, TEXT_PERCENT, MAX_TEXT_WIDTH_PERCENT * Diameter, MAX_TEXT_HEIGHT_PERCENT * Diameter);
            DiameterDimensionDecorationObject.UpdateTextScaleFactor(dimensionTextScaleFactor);
        }

        #endregion // Dimension Update Methods

        #endregion //Private Dimension Helper Methods
    }
}
