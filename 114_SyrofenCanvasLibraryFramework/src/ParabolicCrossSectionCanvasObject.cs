using System;
using System.Collections.Generic;
using System.Drawing;
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Framework.Support.Export.DXFWriter.Shapes;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System.Globalization;

namespace Syrofen.CanvasLibrary.Framework
{
    /// <summary>
    /// Draws a symmetric parabolic cross section with its vertex at the origin and its rim at
    /// (±Width/2, Height). Width and height dimension labels are drawn below it and to its left. It
    /// has no handles and does not move.
    /// </summary>
    public class ParabolicCrossSectionCanvasObject : CanvasObjectBase, IParabolicCrossSectionCanvasObject
    {
        #region Constructors

        public ParabolicCrossSectionCanvasObject(Int32 id, ICanvasLayer canvasLayer)
            : base(CanvasObjectType.ParabolicCrossSectionCanvasObject, id, canvasLayer)
        {
            // The decorations are created in field initializers, so they already exist when this
            // runs. This call gives them colour, orientation, font, line width, text and end
            // points from the start.
            InitializeDimensionDecorations();
        }

        #endregion

        #region Properties

        public override String Name
        {
            get { return "ParabolicCrossSectionCanvasObject"; }
        }

        /// <summary>
        /// The width of this cross section in world units.
        /// </summary>
        public Double Width
        {
            get { return m_width; }
        }
        private Double m_width;

        /// <summary>
        /// The height of this cross section in world units.
        /// </summary>
        public Double Height
        {
            get { return m_height; }
        }
        private Double m_height;

        /// <summary>
        /// The NumericFormatter currently being used to display the width on the screen.
        /// </summary>
        public NumericFormatter WidthNumericFormatter
        {
            get { return m_widthNumericFormatter; }
        }
        private NumericFormatter m_widthNumericFormatter;

        /// <summary>
        /// The unit the width is displayed in.
        /// </summary>
        public Unit WidthUnit
        {
            get { return m_widthUnit; }
        }
        private Unit m_widthUnit;

        /// <summary>
        /// The NumericFormatter currently being used to display the height on the screen.
        /// </summary>
        public NumericFormatter HeightNumericFormatter
        {
            get { return m_heightNumericFormatter; }
        }
        private NumericFormatter m_heightNumericFormatter;

        /// <summary>
        /// The unit the height is displayed in.
        /// </summary>
        public Unit HeightUnit
        {
            get { return m_heightUnit; }
        }
        private Unit m_heightUnit;

        private IDimensionDecorationObject WidthDimensionDecorationObject
        {
            get { return m_widthDimensionDecorationObject; }
        }
        private IDimensionDecorationObject m_widthDimensionDecorationObject = new DimensionDecorationObject();

        private IDimensionDecorationObject HeightDimensionDecorationObject
        {
            get { return m_heightDimensionDecorationObject; }
        }
        private IDimensionDecorationObject m_heightDimensionDecorationObject = new DimensionDecorationObject();

        private const Double WIDTH_DIMENSION_PERCENT_OFFSET = .25;
        private const Double HEIGHT_DIMENSION_PERCENT_OFFSET = .25;
        private const Double HORIZONTAL_TEXT_PERCENT = .40;
        private const Double VERTICAL_TEXT_PERCENT = .25;
        private const Double DIMENSION_END_CAP_LENGTH_PERCENT = .50;

        private const Int32 NUM_POINTS_IN_CURVE = 50;

        #endregion

        #region Methods

        /// <summary>
        /// Only width and height are stored. The dimension units and formatters are not saved, so
        /// after Read the label text uses the ones in place before the read.
        /// </summary>
        public override void Write(IStorageWriteStream stream)
        {
            base.Write(stream);
            IStorageBinaryWriteStream binaryStream = (IStorageBinaryWriteStream)stream;

            //v0
            binaryStream.Write(m_width);
            binaryStream.Write(m_height);
        }

        public override void Read(IStorageReadStream stream, Int32 version)
        {
            base.Read(stream, version);
            IStorageBinaryReadStream binaryStream = (IStorageBinaryReadStream)stream;

            //v0
            m_width = binaryStream.ReadDouble();
            m_height = binaryStream.ReadDouble();
            // The end points and the label text are rebuilt from the loaded size.
            UpdateDimensionEndPointsAndCaps();
            UpdateDimensionText();
        }

        /// <summary>
        /// Get the DXF elements representing this object.
        /// </summary>
        /// <param name="origin">The origin that should be subtracted from all vertices.</param>
        public override IDXFElement[] GetDXFElements(ICanvasDriver canvasDriver, GeometryPoint origin, Unit horizontalLengthUnit, Unit verticalLengthUnit)
        {
            List<IDXFElement> dxfElements = new List<IDXFElement>();

            //translate world to origin
            GeometryPoint[] translatedPoints = MoveGeometryPoints(BuildPoints(), -origin);
            //calculate the vertical to horizontal ratio
            Double verticalToHorizontalRatio = canvasDriver.HorizontalDrawingScale / canvasDriver.VerticalDrawingScale;

            //convert units to those given
            GeometryPoint[] unitedPoints = UnitizeGeometryPoints(translatedPoints, horizontalLengthUnit, verticalLengthUnit);
            DXFPolyLine drawable = new DXFPolyLine(unitedPoints[0].X, unitedPoints[0].Y * verticalToHorizontalRatio);
            for (Int32 i = 0; i < unitedPoints.Length; ++i)
            {
                drawable.AddVertex(unitedPoints[i].X, unitedPoints[i].Y * verticalToHorizontalRatio);
            }

            //set other settings
            drawable.Closed = false; //closure is handled by the size elements
            drawable.Color = ConvertDrawingColorToDXFColor(GetDrawColor());
            drawable.LineWeight = UnitizeDouble(ConvertLineWidthToDXFWorldUnits(GetLineWidth()), horizontalLengthUnit);
            dxfElements.Add(drawable);

            // Both dimension decorations are exported after the curve, so the DXF output holds the
            // curve and then the dimension elements.
            dxfElements.AddRange(WidthDimensionDecorationObject.GetDXFElements(canvasDriver, origin, horizontalLengthUnit, verticalLengthUnit));
            dxfElements.AddRange(HeightDimensionDecorationObject.GetDXFElements(canvasDriver, origin, horizontalLengthUnit, verticalLengthUnit));

            return dxfElements.ToArray();
        }

        public override void Draw(ICanvasDriver canvasDriver, GeometryPoint selectionOffset)
        {
            DrawingColor drawColor = GetDrawColor();
            Double lineWidth = GetLineWidth();

            //size the line width for the drawing scales
            lineWidth = ConvertLineWidthToWorldUnits(lineWidth, canvasDriver, true);
            
            //store the current smoothing mode and set the new one
            System.Drawing.Drawing2D.SmoothingMode previousSmoothingMode = canvasDriver.DrawDriver.SmoothingMode;
            canvasDriver.DrawDriver.SetSmoothingMode(GetSmoothingMode());

            try
            {
                GeometryPoint[] points = BuildPoints();
                canvasDriver.DrawDriver.DrawPolyline(
                    points,
                    drawColor,
                    lineWidth,
                    false);

                // The text scale is worked out again on every draw because it depends on the
                // current drawing scales of the driver.
                UpdateDimensionTextScaleFactors(canvasDriver);
                WidthDimensionDecorationObject.Draw(canvasDriver);
                HeightDimensionDecorationObject.Draw(canvasDriver);
            }
            finally
            {
                canvasDriver.DrawDriver.SetSmoothingMode(previousSmoothingMode);
            }
        }

        /// <summary>
        /// Updates the width and height of this cross section
        /// </summary>
        /// <param name="width">The new width in world units.</param>
        /// <param name="height">The new height in world units.</param>
        public void UpdateGeometry(Double width, Double height)
        {
            m_width = width;
            m_height = height;
            // The end points must be updated before the text and the bounding box, because the box
            // unions in the decoration bounds.
            UpdateDimensionEndPointsAndCaps();
            UpdateDimensionText();
            InvalidateBoundingBox();
            ReportGeometryChange();
        }

        /// <summary>
        /// Updates the units used to display the dimensions.
        /// </summary>
        /// <param name="widthNumericFormatter">The numeric formatter use to display the width.</param>
        /// <param name="widthUnit">The unit that the width is displayed in.</param>
        /// <param name="heightNumericFormatter">The numeric formatter use to display the height.</param>
        /// <param name="heightUnit">The unit that the height is displayed in.</param>
        public void UpdateDimensionUnits(NumericFormatter widthNumericFormatter, Unit widthUnit, NumericFormatter heightNumericFormatter, Unit heightUnit)
        {
            m_widthNumericFormatter = widthNumericFormatter;
            m_widthUnit = widthUnit;
            m_heightNumericFormatter = heightNumericFormatter;
            m_heightUnit = heightUnit;
            UpdateDimensionText();
            InvalidateBoundingBox();
        }

        public override Boolean ContainsPoint(GeometryPoint point, ICanvasDriver canvasDriver, out ICanvasObjectHandle canvasObjectHandle)
        {
            canvasObjectHandle = null;
            return false;
        }

        public override void MoveBy(GeometryPoint offset)
        {
            return; //no move ability
        }

        public override void MoveBy(GeometryPoint offset, Int32 handleIndex)
        {
            MoveBy(offset);
        }

        #endregion

        #region Framework Methods

        protected override GeometryRectangle CalculateBoundingBox(ICanvasDriver canvasDriver)
        {
            Double lineWidth = GetLineWidth();
            lineWidth = ConvertLineWidthToWorldUnits(lineWidth, canvasDriver, false);

            // The shape spans x from -Width/2 to Width/2 and y from 0 to Height, plus the line
            // width on every side.
            Double halfWidth = .5 * Width;
            GeometryRectangle shapeRectangle = GeometryRectangle.FromLTRB(
                -halfWidth - lineWidth,
                Height + lineWidth,
                halfWidth + lineWidth,
                -lineWidth);

            // The text scale must be set for this driver before the decoration bounds are read, or
            // the label boxes would have stale sizes.
            UpdateDimensionTextScaleFactors(canvasDriver); //must be in canvas driver for correct size
            GeometryRectangle widthDimensionRectangle = WidthDimensionDecorationObject.GetBoundingBox(canvasDriver);
            GeometryRectangle heightDimensionRectangle = HeightDimensionDecorationObject.GetBoundingBox(canvasDriver);

            GeometryRectangle fullRectangle = GeometryRectangle.Union(shapeRectangle, widthDimensionRectangle);
            fullRectangle = GeometryRectangle.Union(fullRectangle, heightDimensionRectangle);

            return fullRectangle;
        }

        protected override void CanvasLayer_LineWidthChanged(ICanvasLayer canvasLayer, Double oldLineWidth, Double newLineWidth)
        {
            base.CanvasLayer_LineWidthChanged(canvasLayer, oldLineWidth, newLineWidth);
            UpdateDimensionLineWidth();
            InvalidateBoundingBox();
        }

        protected override void CanvasLayer_FontChanged(ICanvasLayer canvasLayer, Font oldFont, Font newFont)
        {
            base.CanvasLayer_FontChanged(canvasLayer, oldFont, newFont);
            UpdateDimensionFont();
            InvalidateBoundingBox();
        }

        protected override ICanvasObjectHandle[] GetHandles()
        {
            return null;
        }

        #endregion

        #region Private Methods

        private GeometryPoint[] BuildPoints()
        {
            // A Width of zero makes the coefficient infinite or NaN, and the inner points become
            // invalid.
            Double coefficient = SolveForCoefficient();

            Double halfWidth = .5 * Width;
            // The step is Width/50 but only 50 points are produced, so the last inner x is Width/2
            // - 2·deltaX. For example, Width 10 gives deltaX 0.2, inner x from -4.8 to 4.6, and
            // then a jump to the rim point at 5.
            Double deltaX = Width / NUM_POINTS_IN_CURVE;

            Double x = -halfWidth + deltaX; //we will already be starting with the left most point

            GeometryPoint[] points = new GeometryPoint[NUM_POINTS_IN_CURVE];

            //the first point
            points[0] = new GeometryPoint(-halfWidth, Height);
            
            //get the evenly spaced points and calculate their y value with our equation
            for (Int32 i = 1; i < NUM_POINTS_IN_CURVE-1; ++i)
            {
                //linear parabola equation with center at the origin of f(x) = ax^2
                points[i] = new GeometryPoint(x, coefficient*x*x);
                //move to the next x value which should be evenly spaced away
                x = x + deltaX;
            }

            //the last point
            points[points.Length - 1] = new GeometryPoint(halfWidth, this.Height);

            return points;
        }

        private Double SolveForCoefficient()
        {
            Double halfWidth = .5 * Width;
            //f(x) = ax^2 => a = f(x) / x^2
            //          ^=this should work since we are not using the corners for our equations
            return Height / (halfWidth * halfWidth);
        }

        private void InitializeDimensionDecorations()
        {
            WidthDimensionDecorationObject.UpdateColor(GetDrawColor());
            WidthDimensionDecorationObject.UpdateDimensionOrientation(DimensionOrientation.Horizontal);
            WidthDimensionDecorationObject.UpdateDimensionTextLocation(DimensionTextLocation.LeftOrBottom);

            HeightDimensionDecorationObject.UpdateColor(GetDrawColor());
            HeightDimensionDecorationObject.UpdateDimensionOrientation(DimensionOrientation.Vertical);
            HeightDimensionDecorationObject.UpdateDimensionTextLocation(DimensionTextLocation.LeftOrBottom);

            UpdateDimensionFont();
            UpdateDimensionLineWidth();
            UpdateDimensionText();
            UpdateDimensionEndPointsAndCaps();
        }

        /// <summary>
        /// Calculates the dimension points for the width and height dimensions.
        /// </summary>
        /// <param name="widthPoint1">The left point of the width dimension.</param>
        /// <param name="widthPoint2">The right point of the width dimension.</param>
        /// <param name="heightPoint1">The top point of the height dimension.</param>
        /// <param name="heightPoint2">The bottom point of the height dimension.</param>
        /// <param name="endCapLength">The world unit end cap length to use for drawing the dimensions.</param>
        private void GetDimensionPoints(
            out GeometryPoint widthPoint1, out GeometryPoint widthPoint2,
            out GeometryPoint heightPoint1, out GeometryPoint heightPoint2,
            out Double endCapLength)
        {
            //see which percent offset is bigger
            Double heightBasedOffset = WIDTH_DIMENSION_PERCENT_OFFSET * Math.Abs(Height);
            Double widthBasedOffset = HEIGHT_DIMENSION_PERCENT_OFFSET * Math.Abs(Width);
            //use the larger percent offset for both dimensions
            Double dimensionOffset = Math.Max(heightBasedOffset, widthBasedOffset);

            Double halfWidth = .5 * Width;

            // The width dimension sits below y = 0 and the height dimension sits to the left of
            // the left rim, both at the same offset.
            widthPoint1 = new GeometryPoint(-halfWidth, -dimensionOffset);
            widthPoint2 = new GeometryPoint(halfWidth, -dimensionOffset);
            heightPoint1 = new GeometryPoint(-halfWidth - dimensionOffset, 0);
            heightPoint2 = new GeometryPoint(-halfWidth - dimensionOffset, Height);
            // The end caps are half the offset long. With an offset of 2, the caps are 1.
            endCapLength = DIMENSION_END_CAP_LENGTH_PERCENT * dimensionOffset;
        }

        private String ConvertNumberToString(Double number, NumericFormatter numericFormatter, Unit unitNumberIsIn)
        {
            if (numericFormatter != null)
            {
                return TextManager.Current["hcf_UnitizedNumberWithUnitLabel",
                    numericFormatter.StringFromDoubleUnit(number, unitNumberIsIn),
                    numericFormatter.DisplayUnit.ShortLabel];
            }
            else
            {
                return number.ToString(CultureInfo.CurrentCulture);
            }
        }

        #endregion

        #region Helper Methods

        private void UpdateDimensionEndPointsAndCaps()
        {
            GeometryPoint widthPoint1, widthPoint2, heightPoint1, heightPoint2;
            Double endCapLength;
            GetDimensionPoints(out widthPoint1, out widthPoint2, out heightPoint1, out heightPoint2, out endCapLength);
            WidthDimensionDecorationObject.UpdateEndPoints(widthPoint1, widthPoint2);
            WidthDimensionDecorationObject.UpdateEndCapLength(endCapLength);
            HeightDimensionDecorationObject.UpdateEndPoints(heightPoint1, heightPoint2);
            HeightDimensionDecorationObject.UpdateEndCapLength(endCapLength);
        }

        private void UpdateDimensionText()
        {
            WidthDimensionDecorationObject.UpdateText(ConvertNumberToString(Width, WidthNumericFormatter, WidthUnit));
            HeightDimensionDecorationObject.UpdateText(ConvertNumberToString(Height, HeightNumericFormatter, HeightUnit));
        }

        private void UpdateDimensionLineWidth()
        {
            Double newLineWidth = GetLineWidth();
            WidthDimensionDecorationObject.UpdateLineWidth(newLineWidth);
            HeightDimensionDecorationObject.UpdateLineWidth(newLineWidth);
        }

        private void UpdateDimensionFont()
        {
            Font newFont = GetFont();
            WidthDimensionDecorationObject.UpdateFont(newFont);
            HeightDimensionDecorationObject.UpdateFont(newFont);
        }

        private void UpdateDimensionTextScaleFactors(ICanvasDriver canvasDriver)
        {
            GeometryPoint widthPoint1, widthPoint2, heightPoint1, heightPoint2;
            Double endCapLength;
            GetDimensionPoints(out widthPoint1, out widthPoint2, out heightPoint1, out heightPoint2, out endCapLength);

            //find the the distance between the cross section's shape and the dimension line
            Double halfWidth = .5 * Width;
            // The gap between the left rim and the height line is the offset, so this is 2·offset.
            // It depends on heightPoint1.X being -halfWidth - offset.
            Double availableWidthSpace = 2.0 * (-halfWidth - heightPoint1.X);
            //!we can assume that it is symmetrical, so if it's not (someone has changed the code)
            // the following calculation will need to be changed!
            Double availableHeightSpace = 2.0 * -widthPoint1.Y;

            //update the size of the dimension text
            Double widthTextScaleFactor = WidthDimensionDecorationObject.CalculateTextScaleFactor(
                canvasDriver,
                HORIZONTAL_TEXT_PERCENT,
                availableWidthSpace,
                availableHeightSpace);
            Double heightTextScaleFactor = HeightDimensionDecorationObject.CalculateTextScaleFactor(
                canvasDriver,
                VERTICAL_TEXT_PERCENT,
                availableWidthSpace,
                availableHeightSpace);

            //get the biggest of the two sizes
            Double maxFactor = Math.Max(widthTextScaleFactor, heightTextScaleFactor);

            //set both scale factors to the biggest size to ensure even text scaling
            WidthDimensionDecorationObject.UpdateTextScaleFactor(maxFactor);
            HeightDimensionDecorationObject.UpdateTextScaleFactor(maxFactor);
        }

        #endregion
    }
}
