using System;
using System.Collections.Generic;
using System.Globalization;
using Syrofen.CanvasLibrary.Framework;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Units;
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Framework.Support.Export.DXFWriter.Shapes;

namespace Syrofen.CanvasLibrary.Framework
{
	/// <summary>
	/// CanvasObject that represents a rectangular cross section.
	/// </summary>
	public class RectangularCrossSectionCanvasObject : CanvasObjectBase, IRectangularCrossSectionCanvasObject
	{
		#region Fields

		/// <summary>
		/// Width and height are the only stored geometry; the outline and dimension lines are
		/// rebuilt from them with the lower-left corner at (0, 0).
		/// </summary>
		private double m_width;
		private double m_height;

        /// <summary>
        /// These formatters and units start null until UpdateDimensionUnits is called;
        /// ConvertNumberToString then falls back to plain culture formatting.
        /// </summary>
        private NumericFormatter m_widthNumericFormatter;
        private NumericFormatter m_heightNumericFormatter;

        private Unit m_widthUnit;
        private Unit m_heightUnit;

		/// <summary>
		/// The dimension objects are created with the fields, before the constructor body runs, so
		/// InitializeDimensionDecorations can configure them.
		/// </summary>
		private IDimensionDecorationObject m_widthDimensionDecorationObject = new DimensionDecorationObject();
		private IDimensionDecorationObject m_heightDimensionDecorationObject = new DimensionDecorationObject();
        /// <summary>
        /// Each offset is a fraction of one side: 0.25 of the height places the width dimension,
        /// and 0.25 of the width places the height dimension.
        /// </summary>
        private const double WIDTH_DIMENSION_PERCENT_OFFSET = 0.25;
        private const double HEIGHT_DIMENSION_PERCENT_OFFSET = 0.25;
        private const double HORIZONTAL_TEXT_PERCENT = 0.4;
        private const double VERTICAL_TEXT_PERCENT = 0.25;
        /// <summary>
        /// End caps are half the dimension offset; with an offset of 10, each cap is 5 long.
        /// </summary>
        private const double DIMENSION_END_CAP_LENGTH_PERCENT = 0.5;

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor for the RectangularCrossSectionCanvasObject object.
		/// </summary>
		public 
            RectangularCrossSectionCanvasObject(Int32 id, ICanvasLayer canvasLayer) 
            : base(CanvasObjectType.RectangularCrossSectionCanvasObject, id, canvasLayer)
		{
			// Sets orientation, text placement, font, line width, text and end points so the first
			// Draw or bounding-box request finds complete dimensions.
			InitializeDimensionDecorations();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Public accessor for the Name of the RectangularCrossSectionCanvasObject.
		/// </summary>
		public override string Name
		{
			get { return "RectangularCrossSectionCanvasObject"; }
		}

		/// <summary>
		/// Public accessor for the Width of the RectangularCrossSectionCanvasObject.
		/// </summary>
		public double Width
		{
			get { return m_width; }
		}

		/// <summary>
		/// Public accessor for the Height of the RectangularCrossSectionCanvasObject.
		/// </summary>
		public double Height
		{
			get { return m_height; }
		}

        /// <summary>
        /// Returns the NumericFormatter to be used with the Width of the
        /// RectangularCrossSectionCanvasObject for formatting purposes.
        /// </summary>
        public NumericFormatter WidthNumericFormatter
        {
            get { return m_widthNumericFormatter; }
        }

        /// <summary>
        /// Returns the NumericFormatter to be used with the Height of the
        /// RectangularCrossSectionCanvasObject for formatting purposes.
        /// </summary>
        public NumericFormatter HeightNumericFormatter
        {
            get { return m_heightNumericFormatter; }
        }

        /// <summary>
        /// Gets the unit that the width value is stored in.
        /// </summary>
        public Unit WidthUnit
        {
            get { return this.m_widthUnit; }
        }

        /// <summary>
        /// Gets the unit that the height value is stored in.
        /// </summary>
        public Unit HeightUnit
        {
            get { return this.m_heightUnit; }
        }

		#endregion

		#region Public Methods

		/// <summary>
		/// Public accessor method for writing the RectangularCrossSectionCanvasObject to the storage.
		/// Used by the Backstage Environment Storage System. Tells the stream which
		/// properties of the RectangularCrossSectionCanvasObject are to be written to the stream.
		/// </summary>
		/// <param name="stream">Stream which is being written to.</param>
		public override void Write(IStorageWriteStream stream)
		{
			base.Write(stream);
			IStorageBinaryWriteStream binaryStream = (IStorageBinaryWriteStream)stream;

			// Only width and height are saved; formatters and units are not, so after Read the
			// labels format plainly until UpdateDimensionUnits is called.
			binaryStream.Write(m_width);
			binaryStream.Write(m_height);
		}

		/// <summary>
		/// Public accessor method for reading the RectangularCrossSectionCanvasObject from storage. Used 
		/// by the Backstage Environment Storage System. Tells the stream which
		/// properties of the RectangularCrossSectionCanvasObject are to be read from the stream.
		/// </summary>
		/// <param name="stream">Stream which is being read.</param>
		/// <param name="version">Version of the object.</param>
		public override void Read(IStorageReadStream stream, int version)
		{
			base.Read(stream, version);
			IStorageBinaryReadStream binaryStream = (IStorageBinaryReadStream)stream;

			m_width = binaryStream.ReadDouble();
			m_height = binaryStream.ReadDouble();
			// Read refreshes the end points and the label text from the loaded size.
			UpdateDimensionEndPointsAndCaps();
			UpdateDimensionText();
		}

		/// <summary>
		/// Public accessor method for getting the DXF elements associated with this RectangularCrossSectionCanvasObject.
		/// This method is called by the Canvas on a per-object basis when drawing to DXF is needed.
		/// </summary>
		/// <param name="canvasDriver">The ICanvasDriver that this RectangularCrossSectionCanvasObject will use to draw to its ICanvas.</param>
		/// <param name="origin">The GeometryPoint representing the external user-origin of the <paramref name="canvasDriver"/>.</param>
		/// <param name="horizontalLengthUnit">The horizontal unit of length to be used for drawing.</param>
		/// <param name="verticalLengthUnit">The vertical unit of length to be used for drawing.</param>
		/// <returns>An array of IDXFElements that comprise a RectangularCrossSectionCanvasObject.</returns>
		public override Syrofen.Framework.Support.Export.DXFWriter.IDXFElement[] GetDXFElements(ICanvasDriver canvasDriver, GeometryPoint origin, Unit horizontalLengthUnit, Unit verticalLengthUnit)
		{
			List<IDXFElement> elements = new List<IDXFElement>();
			GeometryRectangle originMovedRectangle = MoveGeometryRectangle(BuildRectangle(), -origin);
			double dxfVerticalToHorizontalRatio = canvasDriver.HorizontalDrawingScale / canvasDriver.VerticalDrawingScale;
			GeometryRectangle unitizedRectangle = UnitizeGeometryRectangle(originMovedRectangle, horizontalLengthUnit, verticalLengthUnit);
			// The first point repeats the first added vertex, scaled like it.
			DXFPolyLine dxfPolyLine = new DXFPolyLine(unitizedRectangle.Left, unitizedRectangle.Top * dxfVerticalToHorizontalRatio);
			dxfPolyLine.AddVertex(unitizedRectangle.Left, unitizedRectangle.Top * dxfVerticalToHorizontalRatio);
			dxfPolyLine.AddVertex(unitizedRectangle.Left, unitizedRectangle.Bottom * dxfVerticalToHorizontalRatio);
			dxfPolyLine.AddVertex(unitizedRectangle.Right, unitizedRectangle.Bottom * dxfVerticalToHorizontalRatio);
			dxfPolyLine.AddVertex(unitizedRectangle.Right, unitizedRectangle.Top * dxfVerticalToHorizontalRatio);
			// The outline is open at the top: it runs top-left, bottom-left, bottom-right,
			// top-right, matching BuildPoints.
			dxfPolyLine.Closed = false;
			dxfPolyLine.Color = ConvertDrawingColorToDXFColor(GetDrawColor());
			dxfPolyLine.LineWeight = UnitizeDouble(ConvertLineWidthToDXFWorldUnits(GetLineWidth()), horizontalLengthUnit);
			elements.Add(dxfPolyLine);
			// The dimension decorations export with the same origin and units, so they line up
			// with the outline in the DXF.
			elements.AddRange(WidthDimensionDecorationObject.GetDXFElements(canvasDriver, origin, horizontalLengthUnit, verticalLengthUnit));
			elements.AddRange(HeightDimensionDecorationObject.GetDXFElements(canvasDriver, origin, horizontalLengthUnit, verticalLengthUnit));
			return elements.ToArray();
		}

		/// <summary>
		/// Public accessor method for drawing a RectangularCrossSectionCanvasObject.
		/// This method is called on a per-object basis when its collection is 
		/// required to be rendered to its ICanvas display.
		/// </summary>
		/// <param name="canvasDriver">ICanvasDriver that this RectangularCrossSectionCanvasObject will use to draw to its ICanvas.</param>
		public override void Draw(ICanvasDriver canvasDriver, GeometryPoint selectionOffset)
		{
			// Unlike the rectangle object, selection does not change the colour, and the selection
			// offset is not applied.
			DrawingColor drawingColor = GetDrawColor();
			double drawingWidth = GetLineWidth();
			drawingWidth = ConvertLineWidthToWorldUnits(drawingWidth, canvasDriver, true);
			System.Drawing.Drawing2D.SmoothingMode originalSmoothingMode = canvasDriver.DrawDriver.SmoothingMode;
			canvasDriver.DrawDriver.SetSmoothingMode(GetSmoothingMode());
			try
			{
				GeometryPoint[] points = BuildPoints();
				canvasDriver.DrawDriver.DrawPolyline(points, drawingColor, drawingWidth, false);

				// Text scale depends on the driver's current zoom, so it is recalculated on every
				// draw before the dimensions are drawn.
				UpdateDimensionTextScaleFactors(canvasDriver);
				WidthDimensionDecorationObject.Draw(canvasDriver);
				HeightDimensionDecorationObject.Draw(canvasDriver);
			}
			finally
			{
				canvasDriver.DrawDriver.SetSmoothingMode(originalSmoothingMode);
			}
		}

		/// <summary>
		/// Updates the geometry of the RectangularCrossSectionCanvasObject. Enables
		/// the geometry to be modified after its creation.
		/// </summary>
		/// <param name="width">Double which contains the updated width of the RectangularCrossSectionCanvasObject.</param>
		/// <param name="height">Double which contains the updated height of the RectangularCrossSectionCanvasObject.</param>
		public void UpdateGeometry(double width, double height)
		{
			m_width = width;
			m_height = height;

			// End points must be updated before the bounding box is invalidated so the next
			// calculation uses the new dimension positions.
			UpdateDimensionEndPointsAndCaps();
			UpdateDimensionText();
			InvalidateBoundingBox();
			ReportGeometryChange();
		}

		/// <summary>
		/// Updates the NumericFormatters and Units to be used in drawing the dimention text.
		/// </summary>
        /// <param name="widthNumericFormatter">NumericFormatter used to format the width of the rectangule.</param>
        /// <param name="widthUnit">Unit that the width value is internally stored in.</param>
        /// <param name="heightNumericFormatter">NumericFormatter used to format the height of the rectangule.</param>
        /// <param name="heightUnit">Unit that the height value is internally stored in.</param>
        public void UpdateDimensionUnits(NumericFormatter widthNumericFormatter, Unit widthUnit, NumericFormatter heightNumericFormatter, Unit heightUnit)
        {
			m_widthNumericFormatter = widthNumericFormatter;
            m_widthUnit = widthUnit;
            m_heightNumericFormatter = heightNumericFormatter;
            m_heightUnit = heightUnit;
			UpdateDimensionText();
			// Changing the labels can change the text size, and the bounding box includes the
			// dimension text, so it must be recalculated.
			InvalidateBoundingBox();
		}

		/// <summary>
		/// Determines if a certain point is contained within the RectangularCrossSectionCanvasObject.
		/// Also returns the ICanvasObjectHandle<paramref name="canvasObjectHandle"/> that contains
		/// the point if applicable.
		/// </summary>
		/// <param name="point">GeometryPoint containing the X and Y coordinates
		/// of the point to check.</param>
		/// <param name="canvasDriver">The canvasDriver the check is to be performed with.</param>
		/// <param name="canvasObjectHandle">ICanvasObjectHandle output parameter which is
		/// set to the ICanvasObjectHandle contained in this object that contains 
		/// the given point. If multiple ICanvasObjectHandles contain the point, this
		/// method returns the first one encountered in order of list position.</param>
		/// <returns>A Boolean which flags whether the point is in the RectangularCrossSectionCanvasObject or not.</returns>
		public override bool ContainsPoint(GeometryPoint point, ICanvasDriver canvasDriver, out ICanvasObjectHandle canvasObjectHandle)
		{
			// This object is never reported as hit and offers no handles.
			canvasObjectHandle = null;
			return false;
		}

		/// <summary>
		/// Moves the RectangularCrossSectionCanvasObject by specified X and Y offsets and adjusts the state
		/// of the object accordingly.
		/// </summary>
		/// <param name="offset">GeometryPoint that contains the specified X and Y offsets.</param>
		public override void MoveBy(GeometryPoint offset)
		{
		}

		/// <summary>
		/// Moves the RectangularCrossSectionCanvasObject by specified X and Y offsets and adjusts the state
		/// of the object accordingly.
		/// </summary>
		/// <param name="offset">GeometryPoint that contains the specified X and Y offsets.</param>
		/// <param name="handleIndex">Index of the handle being moved.</param>
		public override void MoveBy(GeometryPoint offset, Int32 handleIndex)
		{
			MoveBy(offset);
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Method for calculating the bounding box required to draw this RectangularCrossSectionCanvasObject.
		/// Used by the Canvas for construction, zooming, and scrolling.
		/// </summary>
		/// <param name="canvasDriver">The ICanvasDriver for this RectangularCrossSectionCanvasObject.</param>
		/// <returns>GeometryRectangle representing the bounding area required to draw this RectangularCrossSectionCanvasObject.</returns>
		protected override GeometryRectangle CalculateBoundingBox(ICanvasDriver canvasDriver)
		{
			double lineWidth = GetLineWidth();
			lineWidth = ConvertLineWidthToWorldUnits(lineWidth, canvasDriver, false);

			GeometryRectangle outerRectangle = BuildRectangle();
			GeometryRectangle inflatedBoundingRectangle = GeometryRectangle.FromLTRB(outerRectangle.Left - lineWidth, outerRectangle.Top + lineWidth, outerRectangle.Right + lineWidth, outerRectangle.Bottom - lineWidth);

			// The scale factors must be current before the decorations report their bounds,
			// because text size affects the bounding box.
			UpdateDimensionTextScaleFactors(canvasDriver);
			GeometryRectangle widthBoundingRectangle = WidthDimensionDecorationObject.GetBoundingBox(canvasDriver);
			GeometryRectangle heightBoundingRectangle = HeightDimensionDecorationObject.GetBoundingBox(canvasDriver);

			// The union covers the outline grown by the line width plus both dimension labels,
			// which sit below and to the left of the outline.
			GeometryRectangle tempBoundingRectangle = GeometryRectangle.Union(inflatedBoundingRectangle, widthBoundingRectangle);
			tempBoundingRectangle = GeometryRectangle.Union(tempBoundingRectangle, heightBoundingRectangle);

            return  tempBoundingRectangle;
		}

		/// <summary>
		/// Event handler for the CanvasLayer's LineWidthChanged event.
		/// </summary>
		/// <param name="canvasLayer">ICanvasLayer raising the event.</param>
		/// <param name="oldLineWidth">Old line width.</param>
		/// <param name="newLineWidth">New line width.</param>
		protected override void CanvasLayer_LineWidthChanged(ICanvasLayer canvasLayer, double oldLineWidth, double newLineWidth)
		{
			base.CanvasLayer_LineWidthChanged(canvasLayer, oldLineWidth, newLineWidth);
			// Dimension lines copy the layer line width, so they must be refreshed or they keep
			// the old width.
			UpdateDimensionLineWidth();
			InvalidateBoundingBox();
		}

		/// <summary>
		/// Event handler for the CanvasLayer's FontChanged event.
		/// </summary>
		/// <param name="canvasLayer">ICanvasLayer raising the event.</param>
		/// <param name="oldFont">Old font.</param>
		/// <param name="newFont">New font.</param>
		protected override void CanvasLayer_FontChanged(ICanvasLayer canvasLayer, System.Drawing.Font oldFont, System.Drawing.Font newFont)
		{
			base.CanvasLayer_FontChanged(canvasLayer, oldFont, newFont);
			UpdateDimensionFont();
			InvalidateBoundingBox();
		}
		/// <summary>
		/// Method for returning the specific ICanvasObjectHandle objects that should be used 
		/// with this type of ICanvasObject. This method is called to retrieve out the handles used
		/// in creating the ICanvasObject.
		/// </summary>
		/// <remarks>
		/// No handles used in this object.
		/// </remarks>
		protected override ICanvasObjectHandle[] GetHandles()
		{
			// Returns null rather than an empty array; callers of GetHandles must handle null.
			return null;
		}

		#endregion

		#region Private Methods
        
		#region Accessor Methods

		private IDimensionDecorationObject WidthDimensionDecorationObject
		{
			get { return m_widthDimensionDecorationObject; }
		}

		private IDimensionDecorationObject HeightDimensionDecorationObject
		{
			get { return m_heightDimensionDecorationObject; }
		}
		#endregion

		private GeometryRectangle BuildRectangle()
		{
			// Rectangle describes horizontal structure... x's correspond to width and y's correspond to height.
			// The size is determined by the width and height.
			return GeometryRectangle.FromLTRB(0, Height, Width, 0);
		}

		private GeometryPoint[] BuildPoints()
		{
			GeometryRectangle rectangle = BuildRectangle();
			GeometryPoint[] rectanglePoints = new GeometryPoint[4];
			rectanglePoints[0] = new GeometryPoint(rectangle.Left, rectangle.Top);
			rectanglePoints[1] = new GeometryPoint(rectangle.Left, rectangle.Bottom);
			rectanglePoints[2] = new GeometryPoint(rectangle.Right, rectangle.Bottom);
			rectanglePoints[3] = new GeometryPoint(rectangle.Right, rectangle.Top);
			return rectanglePoints;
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

		private void GetDimensionPoints(out GeometryPoint widthPoint1, out GeometryPoint widthPoint2, out GeometryPoint heightPoint1, out GeometryPoint heightPoint2, out double endCapLength)
		{
			GeometryRectangle rectangle = BuildRectangle();
			double widthDimensionOffset = HEIGHT_DIMENSION_PERCENT_OFFSET * Math.Abs(rectangle.Height);
			double heightDimensionOffset = WIDTH_DIMENSION_PERCENT_OFFSET * Math.Abs(rectangle.Width);
			// Both dimensions use the larger offset so they stay the same distance from the
			// section; for 4 wide by 2 high, the offsets are 0.5 and 1, so 1 is used.
			double dimensionOffset = Math.Max(widthDimensionOffset, heightDimensionOffset);
            // The width dimension sits below the bottom edge, and the height dimension to the left
            // of the left edge, each dimensionOffset away.
            widthPoint1 = new GeometryPoint(rectangle.Left, rectangle.Bottom - dimensionOffset);
            widthPoint2 = new GeometryPoint(rectangle.Right, rectangle.Bottom - dimensionOffset);
			heightPoint1 = new GeometryPoint(rectangle.Left - dimensionOffset, rectangle.Bottom);
			heightPoint2 = new GeometryPoint(rectangle.Left - dimensionOffset, rectangle.Top);
			endCapLength = DIMENSION_END_CAP_LENGTH_PERCENT * dimensionOffset;
		}

        private String ConvertNumberToString(double number, NumericFormatter numericFormatter, Unit unitNumberIsIn)
		{
            if (numericFormatter != null)
            {
                // The label combines the formatted value with its display-unit short label through
                // a localized template.
                return TextManager.Current["hcf_UnitizedNumberWithUnitLabel", new string[] { numericFormatter.StringFromDoubleUnit(number, unitNumberIsIn), numericFormatter.DisplayUnit.ShortLabel }];
            }
            else
            {
                return number.ToString(CultureInfo.CurrentCulture);
            }
		}

		private void UpdateDimensionEndPointsAndCaps()
		{
			GeometryPoint widthPoint1;
			GeometryPoint widthPoint2;
			GeometryPoint heightPoint1;
			GeometryPoint heightPoint2;
			double endCapLength;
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
			double lineWidth = GetLineWidth();
			WidthDimensionDecorationObject.UpdateLineWidth(lineWidth);
			HeightDimensionDecorationObject.UpdateLineWidth(lineWidth);
		}

		private void UpdateDimensionFont()
		{
			System.Drawing.Font font = GetFont();
			WidthDimensionDecorationObject.UpdateFont(font);
			HeightDimensionDecorationObject.UpdateFont(font);
		}

		private void UpdateDimensionTextScaleFactors(ICanvasDriver canvasDriver)
		{
			GeometryRectangle rectangle = BuildRectangle();
            GeometryPoint widthPoint1;
            GeometryPoint widthPoint2;
            GeometryPoint heightPoint1;
            GeometryPoint heightPoint2;
			double endCapLength;
			GetDimensionPoints(out widthPoint1, out widthPoint2, out heightPoint1, out heightPoint2, out endCapLength);
			// Twice the gap to each dimension line bounds the text size; with an offset of 1 both
			// limits are 2.
			double availableMaximumTextWidth = 2 * (rectangle.Left - heightPoint1.X);
			double availableMaximumTextHeight = 2 * (rectangle.Bottom - widthPoint1.Y);

			double widthDimensionTextScaleFactor = WidthDimensionDecorationObject.CalculateTextScaleFactor(canvasDriver, HORIZONTAL_TEXT_PERCENT, availableMaximumTextWidth, availableMaximumTextHeight);
			double heightDimensionTextScaleFactor = HeightDimensionDecorationObject.CalculateTextScaleFactor(canvasDriver, VERTICAL_TEXT_PERCENT, availableMaximumTextWidth, availableMaximumTextHeight);
            // Taking the larger factor gives both labels the same scale, so they look consistent.
            double textScaleFactor = Math.Max(widthDimensionTextScaleFactor, heightDimensionTextScaleFactor);

			WidthDimensionDecorationObject.UpdateTextScaleFactor(textScaleFactor);
			HeightDimensionDecorationObject.UpdateTextScaleFactor(textScaleFactor);
		}
		#endregion
	}
}
