/*
 * Draws a trapezoidal cross section as an open four-point polyline that runs from the top-left
 * corner down the left side, across the bottom and up the right side. Two dimension decorations,
 * one for bottom width and one for height, are placed outside the shape. Geometry arrives through
 * UpdateGeometry or Read, and both recompute the decorations' end points and text before
 * invalidating the cached bounding box; unit formatting arrives separately through
 * UpdateDimensionUnits. Text scale depends on the driver, so Draw and CalculateBoundingBox refresh
 * it before they use the decorations. ContainsPoint always reports no hit, GetHandles returns null
 * and MoveBy does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Units;
using System.Drawing.Drawing2D;

namespace Syrofen.CanvasLibrary.Framework
{
    /// <summary>
    /// Coordinates are local to the shape: y = 0 is the channel bottom, y = Height is the top, and
    /// x = 0 is the top end of the left side.
    /// </summary>
    public class TrapezoidalCrossSectionCanvasObject : CanvasObjectBase, ITrapezoidalCrossSectionCanvasObject
    {
        #region Fields (10) 

        //Needed to not represent critical geometry.
        private const double BOTTOM_WIDTH_DIMENSION_PERCENT_OFFSET = 0.25;
        /// <summary>
        /// This fraction of |Height| competes with BOTTOM_WIDTH_DIMENSION_PERCENT_OFFSET times the
        /// total width, and GetDimensionPoints uses the larger of the two as the gap between the
        /// shape and the dimension lines.
        /// </summary>
        private const double HEIGHT_DIMENSION_PERCENT_OFFSET = 0.25;

        /// <summary>
        /// These text percents are passed to CalculateTextScaleFactor for the bottom width label
        /// and the height label; the larger resulting factor is then applied to both labels.
        /// </summary>
        private const double HORIZONTAL_TEXT_PERCENT = 0.4;
        private const double VERTICAL_TEXT_PERCENT = 0.25;
        /// <summary>
        /// End caps are half the dimension offset; for example, an offset of 2.25 gives caps of
        /// 1.125.
        /// </summary>
        private const double DIMENSION_END_CAP_LENGTH_PERCENT = 0.5;

        /// <summary>
        /// A slope of zero or below gives a vertical side with no horizontal run; any other slope
        /// gives a run of Height / slope.
        /// </summary>
        private double m_height;
        private double m_bottomWidth;
        private double m_leftSideSlope;
        private double m_rightSideSlope;

        /// <summary>
        /// Each formatter and unit pair is set by UpdateDimensionUnits; a null formatter makes a
        /// label a plain number formatted in the current culture.
        /// </summary>
        private NumericFormatter m_heightNumericFormatter;
        private NumericFormatter m_bottomWidthNumericFormatter;
        private NumericFormatter m_leftSideSlopeNumericFormatter;
        private NumericFormatter m_rightSideSlopeNumericFormatter;
        private Unit m_heightUnit;
        private Unit m_bottomWidthUnit;
        private Unit m_leftSideSlopeUnit;
        private Unit m_rightSideSlopeUnit;

        /// <summary>
        /// These are created by field initializers, so they already exist when the constructor body
        /// calls InitializeDimensionDecorations.
        /// </summary>
        private IDimensionDecorationObject m_bottomWidthDimensionDecorationObject = new DimensionDecorationObject();
        private IDimensionDecorationObject m_heightDimensionDecorationObject = new DimensionDecorationObject();

        #endregion // Fields 

        #region Constructors (1) 

        /// <summary>
        /// All geometry starts at zero, so both dimensions begin collapsed at the origin with the
        /// text 0 until UpdateGeometry or Read supplies real values.
        /// </summary>
        public TrapezoidalCrossSectionCanvasObject(int id, ICanvasLayer canvasLayer)
            : base(CanvasObjectType.TrapezoidalCrossSectionCanvasObject, id, canvasLayer)
        {
            InitializeDimensionDecorations();
        }

        #endregion // Constructors 

        #region Properties (22) 

        public override string Name
        {
            get { return "TrapezoidalCrossSectionCanvasObject"; }
        }

        public double Height
        {
            get { return m_height; }
        }

        public double BottomWidth
        {
            get { return m_bottomWidth; }
        }

        public double LeftSideSlope
        {
            get { return m_leftSideSlope; }
        }

        public double RightSideSlope
        {
            get { return m_rightSideSlope; }
        }

        public NumericFormatter HeightNumericFormatter
        {
            get { return m_heightNumericFormatter; }
        }

        public Unit HeightUnit
        {
            get { return m_heightUnit; }
        }

        public NumericFormatter BottomWidthNumericFormatter
        {
            get { return m_bottomWidthNumericFormatter; }
        }

        public Unit BottomWidthUnit
        {
            get { return m_bottomWidthUnit; }
        }

        public NumericFormatter LeftSideSlopeNumericFormatter
        {
            get { return m_leftSideSlopeNumericFormatter; }
        }

        public Unit LeftSideSlopeUnit
        {
            get { return m_leftSideSlopeUnit; }
        }

        public NumericFormatter RightSideSlopeNumericFormatter
        {
            get { return m_rightSideSlopeNumericFormatter; }
        }

        public Unit RightSideSlopeUnit
        {
            get { return m_rightSideSlopeUnit; }
        }

        private IDimensionDecorationObject BottomWidthDimensionDecorationObject
        {
            get { return m_bottomWidthDimensionDecorationObject; }
        }

        private IDimensionDecorationObject HeightDimensionDecorationObject
        {
            get { return m_heightDimensionDecorationObject; }
        }

        #endregion Properties 

        #region Methods (30) 

        // Public Methods (15) 

        public override void Write(IStorageWriteStream stream)
        {
            // Base data is written first, followed by the four geometry values in this order; Read
            // must consume them in the same order.
            base.Write(stream);

            // The cast requires a binary stream; any other IStorageWriteStream throws
            // InvalidCastException.
            IStorageBinaryWriteStream binaryWriteStream = (IStorageBinaryWriteStream)stream;
            binaryWriteStream.Write(m_height);
            binaryWriteStream.Write(m_bottomWidth);
            binaryWriteStream.Write(m_leftSideSlope);
            binaryWriteStream.Write(m_rightSideSlope);
        }

        public override void Read(IStorageReadStream stream, int version)
        {
            base.Read(stream, version);

            IStorageBinaryReadStream binaryReadStream = (IStorageBinaryReadStream)stream;
            // Geometry is restored, then the dimension decorations are refreshed to follow it.
            m_height = binaryReadStream.ReadDouble();
            m_bottomWidth = binaryReadStream.ReadDouble();
            m_leftSideSlope = binaryReadStream.ReadDouble();
            m_rightSideSlope = binaryReadStream.ReadDouble();

            // Unlike UpdateGeometry, this path does not call ReportGeometryChange.
            UpdateDimensionEndPointsAndCaps();
            UpdateDimensionText();
            InvalidateBoundingBox();
        }

        public override Syrofen.Framework.Support.Export.DXFWriter.IDXFElement[] GetDXFElements(
            ICanvasDriver canvasDriver, GeometryPoint origin, Unit horizontalLengthUnit, Unit verticalLengthUnit)
        {
            List<Syrofen.Framework.Support.Export.DXFWriter.IDXFElement> dxfElementsList =
                new List<Syrofen.Framework.Support.Export.DXFWriter.IDXFElement>();

            // The shape points are shifted so that origin becomes (0,0), then unitized separately
            // in x and y.
            GeometryPoint[] points = MoveGeometryPoints(BuildPoints(), -origin);
            // Y values are multiplied by HorizontalDrawingScale / VerticalDrawingScale; for
            // example, scales of 100 and 10 give a factor of 10, so a unitized height of 2 is
            // written as 20.
            double aspectFactor = canvasDriver.HorizontalDrawingScale / canvasDriver.VerticalDrawingScale;

            GeometryPoint[] unitizedPoints = UnitizeGeometryPoints(points, horizontalLengthUnit, verticalLengthUnit);
            Syrofen.Framework.Support.Export.DXFWriter.Shapes.DXFPolyLine polyLine =
                new Syrofen.Framework.Support.Export.DXFWriter.Shapes.DXFPolyLine(
                unitizedPoints[0].X, unitizedPoints[0].Y * aspectFactor);

            // Adds all four shape points as vertices, in BuildPoints order.
            for (int i = 0; i < unitizedPoints.Length; i++)
            {
                polyLine.AddVertex(unitizedPoints[i].X, unitizedPoints[i].Y * aspectFactor);
            }

            // The polyline is left open to match Draw, so the top edge between the two upper
            // corners is not emitted.
            polyLine.Closed = false;
            polyLine.Color = ConvertDrawingColorToDXFColor(GetDrawColor());
            // The line weight is unitized with the horizontal unit only.
            polyLine.LineWeight = UnitizeDouble(ConvertLineWidthToDXFWorldUnits(GetLineWidth()), horizontalLengthUnit);
            dxfElementsList.Add(polyLine);

            // The dimension elements follow the polyline, bottom width first and then height.
            dxfElementsList.AddRange(BottomWidthDimensionDecorationObject.GetDXFElements(
                canvasDriver, origin, horizontalLengthUnit, verticalLengthUnit));

            dxfElementsList.AddRange(HeightDimensionDecorationObject.GetDXFElements(
                canvasDriver, origin, horizontalLengthUnit, verticalLengthUnit));

            return dxfElementsList.ToArray();
        }

        public override void Draw(ICanvasDriver canvasDriver, GeometryPoint selectionOffset)
        {
            DrawingColor drawColor = GetDrawColor();
            double lineWidth = GetLineWidth();
            lineWidth = ConvertLineWidthToWorldUnits(lineWidth, canvasDriver, true);

            // The driver's smoothing mode is saved here and restored in finally, so an exception
            // while drawing still leaves the driver as it was.
            SmoothingMode oldSmoothingMode = canvasDriver.DrawDriver.SmoothingMode;
            canvasDriver.DrawDriver.SetSmoothingMode(GetSmoothingMode());
            try
            {
                GeometryPoint[] points = BuildPoints();
                canvasDriver.DrawDriver.DrawPolyline(points, drawColor, lineWidth, false);

                // Text scale depends on the driver, so it is recalculated on every draw before the
                // decorations render.
                UpdateDimensionTextScaleFactors(canvasDriver);
                BottomWidthDimensionDecorationObject.Draw(canvasDriver);
                HeightDimensionDecorationObject.Draw(canvasDriver);
            }
            finally
            {
                canvasDriver.DrawDriver.SetSmoothingMode(oldSmoothingMode);
            }
        }

        public void UpdateGeometry(
            double height,
            double bottomWidth,
            double leftSideSlope,
            double rightSideSlope)
        {
            m_height = height;
            m_bottomWidth = bottomWidth;
            m_leftSideSlope = leftSideSlope;
            m_rightSideSlope = rightSideSlope;

            // End points must match the new size before the box is invalidated, because
            // CalculateBoundingBox unions in the decoration boxes.
            UpdateDimensionEndPointsAndCaps();
            UpdateDimensionText();
            InvalidateBoundingBox();
            ReportGeometryChange();
        }

        /// <summary>
        /// Only the labels depend on units; the end points stay put, but the box is still
        /// invalidated because the text size may change.
        /// </summary>
        public void UpdateDimensionUnits(
            NumericFormatter heightNumericFormatter,
            Unit heightUnit,
            NumericFormatter bottomWidthNumericFormatter,
            Unit bottomWidthUnit,
            NumericFormatter leftSideSlopeNumericFormatter,
            Unit leftSideSlopeUnit,
            NumericFormatter rightSideSlopeNumericFormatter,
            Unit rightSideSlopeUnit)
        {
            m_heightNumericFormatter = heightNumericFormatter;
            m_heightUnit = heightUnit;
            m_bottomWidthNumericFormatter = bottomWidthNumericFormatter;
            m_bottomWidthUnit = bottomWidthUnit;
            m_leftSideSlopeNumericFormatter = leftSideSlopeNumericFormatter;
            m_leftSideSlopeUnit = leftSideSlopeUnit;
            m_rightSideSlopeNumericFormatter = rightSideSlopeNumericFormatter;
            m_rightSideSlopeUnit = rightSideSlopeUnit;

            UpdateDimensionText();
            InvalidateBoundingBox();
        }

        /// <summary>
        /// Always reports no hit and returns a null handle.
        /// </summary>
        public override bool ContainsPoint(GeometryPoint point, ICanvasDriver canvasDriver, out ICanvasObjectHandle canvasObjectHandle)
        {
            canvasObjectHandle = null;
            return false;
        }

        public override void MoveBy(GeometryPoint offset)
        {
            //We base location off of the cross section height and width
            //  so we don't allow the user to move ourselves.
        }

        /// <summary>
        /// Handle moves fall through to MoveBy, which ignores them.
        /// </summary>
        public override void MoveBy(GeometryPoint offset, int handleIndex)
        {
            MoveBy(offset);
        }

        // Protected Methods (5) 

        protected override GeometryRectangle CalculateBoundingBox(ICanvasDriver canvasDriver)
        {
            // The line width is converted to world units and added as padding on every side of the
            // shape box.
            double worldLineWidth = GetLineWidth();
            worldLineWidth = ConvertLineWidthToWorldUnits(worldLineWidth, canvasDriver, false);

            double totalWidth = CalculateTotalWidth;
            // The top is Height + w and the bottom is -w, with y growing upward; for example,
            // height 2, total width 9 and w 0.1 give left -0.1, top 2.1, right 9.1 and bottom
            // -0.1.
            GeometryRectangle box = GeometryRectangle.FromLTRB(
                -worldLineWidth,
                Height + worldLineWidth,
                totalWidth + worldLineWidth,
                -worldLineWidth);

            // Text scale is refreshed first so that the decoration boxes are measured at this
            // driver's scale.
            UpdateDimensionTextScaleFactors(canvasDriver);
            GeometryRectangle bottomWidthDimensionBoundingBox = BottomWidthDimensionDecorationObject.GetBoundingBox(canvasDriver);
            GeometryRectangle heightDimensionBoundingBox = HeightDimensionDecorationObject.GetBoundingBox(canvasDriver);

            GeometryRectangle unionBox = GeometryRectangle.Union(box, bottomWidthDimensionBoundingBox);
            unionBox = GeometryRectangle.Union(unionBox, heightDimensionBoundingBox);
            return unionBox;
        }

        protected override void CanvasLayer_LineWidthChanged(ICanvasLayer canvasLayer, double oldLineWidth, double newLineWidth)
        {
            // Base handling runs first; then both dimensions take the new line width before the
            // box is invalidated.
            base.CanvasLayer_LineWidthChanged(canvasLayer, oldLineWidth, newLineWidth);
            UpdateDimensionLineWidths();
            InvalidateBoundingBox();
        }

        protected override void CanvasLayer_FontChanged(ICanvasLayer canvasLayer, System.Drawing.Font oldFont, System.Drawing.Font newFont)
        {
            // Base handling runs first; then both dimension labels take the new font before the
            // box is invalidated, since the text size may change.
            base.CanvasLayer_FontChanged(canvasLayer, oldFont, newFont);
            UpdateDimensionFonts();
            InvalidateBoundingBox();
        }

        protected override ICanvasObjectHandle[] GetHandles()
        {
            // Returns null for the handles rather than an empty array.
            return null;
        }

        // Private Methods (10) 

        private GeometryPoint[] BuildPoints()
        {
            // Builds the four corners, top-left first; for example, height 2, bottom width 4, left
            // slope 0.5 and right slope 2 give (0,2), (4,0), (8,0) and (9,2).
            GeometryPoint[] points = new GeometryPoint[4];
            
            points[0] = new GeometryPoint(0.0, Height);

            // The left run is Height / LeftSideSlope, or 0 when the slope is at or below zero,
            // which avoids dividing by zero or producing a negative run.
            double currX = LeftSideSlope > 0.0 ? Height / LeftSideSlope : 0.0;

            points[1] = new GeometryPoint(currX, 0.0);
            currX += BottomWidth;
            points[2] = new GeometryPoint(currX, 0.0);
            currX += RightSideSlope > 0.0 ? Height / RightSideSlope : 0.0;
            points[3] = new GeometryPoint(currX, Height);
            
            return points;
        }

        private void InitializeDimensionDecorations()
        {
            // Both dimensions take the object's draw color here, and their orientation and text
            // side are set only here.
            BottomWidthDimensionDecorationObject.UpdateColor(GetDrawColor());
            BottomWidthDimensionDecorationObject.UpdateDimensionOrientation(DimensionOrientation.Horizontal);
            BottomWidthDimensionDecorationObject.UpdateDimensionTextLocation(DimensionTextLocation.LeftOrBottom);

            HeightDimensionDecorationObject.UpdateColor(GetDrawColor());
            HeightDimensionDecorationObject.UpdateDimensionOrientation(DimensionOrientation.Vertical);
            HeightDimensionDecorationObject.UpdateDimensionTextLocation(DimensionTextLocation.LeftOrBottom);

            // End points are set last, from the current geometry.
            UpdateDimensionFonts();
            UpdateDimensionLineWidths();
            UpdateDimensionText();
            UpdateDimensionEndPointsAndCaps();
        }

        private void GetDimensionPoints(
            out GeometryPoint bottomWidthPoint1,
            out GeometryPoint bottomWidthPoint2,
            out GeometryPoint heightPoint1,
            out GeometryPoint heightPoint2,
            out double endCapLength)
        {
            // The gap between the shape and the dimensions is the larger of 25% of |Height| and
            // 25% of the total width; for example, height 2 and total width 9 give max(0.5, 2.25)
            // = 2.25.
            double heightBasedOffset = HEIGHT_DIMENSION_PERCENT_OFFSET * (Math.Abs(Height));
            double combinedWidthBasedOffset = BOTTOM_WIDTH_DIMENSION_PERCENT_OFFSET * (Math.Abs(CalculateTotalWidth));

            double offset = Math.Max(heightBasedOffset, combinedWidthBasedOffset);

            // The bottom width dimension starts under the bottom-left corner, using the same left
            // run as BuildPoints.
            double x = LeftSideSlope > 0.0 ? Height / LeftSideSlope : 0.0;

            // With an offset of 2.25 and a left run of 4, the bottom dimension runs from (4,-2.25)
            // to (8,-2.25) and the height dimension from (-2.25,0) to (-2.25,2).
            bottomWidthPoint1 = new GeometryPoint(x, -offset);
            bottomWidthPoint2 = new GeometryPoint(x + BottomWidth, -offset);
            heightPoint1 = new GeometryPoint(-offset, 0.0);
            heightPoint2 = new GeometryPoint(-offset, Height);
            endCapLength = DIMENSION_END_CAP_LENGTH_PERCENT * offset;
        }

        /// <summary>
        /// Converts a given number to a string using the provided NumericFormatter.
        /// If the NumericFormatter is null, then we simply return the number.ToString().
        /// Also, the string returned is appended with the correct abbreviation of the
        /// NumericFormatter's unit, e.g,. "cm" or "ft".
        /// </summary>
        /// <param name="number">The number to convert.</param>
        /// <param name="numericFormatter">
        /// The NumericFormatter to format the number in.  This may be null.
        /// </param>
        /// <param name="unitNumberIsIn">
        /// The unit the number is currently in, i.e., 'number' is a quantity in this unit.
        /// If 'numericFormatter' is null, this parameter is ignored and may be null.
        /// </param>
        /// <returns>The formatted string representation of 'number'.</returns>
        private string ConvertNumberToString(double number, NumericFormatter numericFormatter, Unit unitNumberIsIn)
        {
            // With a formatter, the value text and the short label of the formatter's display unit
            // are combined through the hcf_UnitizedNumberWithUnitLabel text resource.
            return (numericFormatter == null) ?
                number.ToString(System.Globalization.CultureInfo.CurrentCulture) :
                TextManager.Current["hcf_UnitizedNumberWithUnitLabel", numericFormatter.StringFromDoubleUnit(number, unitNumberIsIn), numericFormatter.DisplayUnit.ShortLabel];
        }

        private void UpdateDimensionEndPointsAndCaps()
        {
            GeometryPoint bottomPoint1;
            GeometryPoint bottomPoint2;
            GeometryPoint heightPoint1;
            GeometryPoint heightPoint2;
            double endCapLength;

            GetDimensionPoints(out bottomPoint1, out bottomPoint2, out heightPoint1, out heightPoint2, out endCapLength);

            // Both dimensions share one end cap length.
            BottomWidthDimensionDecorationObject.UpdateEndPoints(bottomPoint1, bottomPoint2);
            BottomWidthDimensionDecorationObject.UpdateEndCapLength(endCapLength);

            HeightDimensionDecorationObject.UpdateEndPoints(heightPoint1, heightPoint2);
            HeightDimensionDecorationObject.UpdateEndCapLength(endCapLength);
        }

        private void UpdateDimensionText()
        {
            // Only bottom width and height get labels, and each uses its own formatter and unit.
            BottomWidthDimensionDecorationObject.UpdateText(
                ConvertNumberToString(BottomWidth, BottomWidthNumericFormatter, BottomWidthUnit));

            HeightDimensionDecorationObject.UpdateText(
                ConvertNumberToString(Height, HeightNumericFormatter, HeightUnit));
        }

        private void UpdateDimensionLineWidths()
        {
            // The dimension lines use the object's line width before any world-unit conversion.
            double lineWidth = GetLineWidth();
            BottomWidthDimensionDecorationObject.UpdateLineWidth(lineWidth);
            HeightDimensionDecorationObject.UpdateLineWidth(lineWidth);
        }

        private void UpdateDimensionFonts()
        {
            // Both labels share the object's font.
            System.Drawing.Font font = GetFont();
            BottomWidthDimensionDecorationObject.UpdateFont(font);
            HeightDimensionDecorationObject.UpdateFont(font);
        }
        private void UpdateDimensionTextScaleFactors(ICanvasDriver canvasDriver)
        {
            GeometryPoint bottomPoint1;
            GeometryPoint bottomPoint2;
            GeometryPoint heightPoint1;
            GeometryPoint heightPoint2;
            double endCapLength;

            GetDimensionPoints(out bottomPoint1, out bottomPoint2, out heightPoint1, out heightPoint2, out endCapLength);

            // Both sizes equal twice the offset, because heightPoint1.X and bottomPoint1.Y are
            // both -offset; for example, an offset of 2.25 gives 4.5 for each.
            double dimensionWidth = 2.0 * -heightPoint1.X;
            double dimensionHeight = 2.0 * -bottomPoint1.Y;
            double widthBasedTextScaleFactor = BottomWidthDimensionDecorationObject.CalculateTextScaleFactor(
                canvasDriver, HORIZONTAL_TEXT_PERCENT, dimensionWidth, dimensionHeight);

            double heightBasedTextScaleFactor = HeightDimensionDecorationObject.CalculateTextScaleFactor(
                canvasDriver, VERTICAL_TEXT_PERCENT, dimensionWidth, dimensionHeight);

            // The larger factor goes to both labels, so the two render at the same size.
            double textScaleFactor = Math.Max(widthBasedTextScaleFactor, heightBasedTextScaleFactor);

            BottomWidthDimensionDecorationObject.UpdateTextScaleFactor(textScaleFactor);
            HeightDimensionDecorationObject.UpdateTextScaleFactor(textScaleFactor);
        }

        private double CalculateTotalWidth
        {
            get
            {
                // These are the same runs BuildPoints uses, so the result equals the x of the
                // top-right corner; for example, 4 + 4 + 1 = 9.
                double leftSlopeOffset = LeftSideSlope > 0.0 ? (Height / LeftSideSlope) : 0.0;
                double rightSlopeOffset = RightSideSlope > 0.0 ? (Height / RightSideSlope) : 0.0;
                return leftSlopeOffset + BottomWidth + rightSlopeOffset;
            }
        }
        #endregion Methods 
    }
}
