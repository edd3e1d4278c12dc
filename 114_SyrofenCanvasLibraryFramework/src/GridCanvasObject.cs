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
	public class GridCanvasObject : CanvasObjectBase, IGridCanvasObject
	{
		#region Fields (4)

		private double m_horizontalMinimum;

		private double m_horizontalMaximum;

		private double m_horizontalIncrement;

		private double m_verticalMinimum;

		private double m_verticalMaximum;

		private double m_verticalIncrement;

		private VerticalAxisLabelingType m_verticalAxisLabelingType = VerticalAxisLabelingType.Left;

		private DrawingColor? m_textColor;

		private bool m_isTextVisible = true;

		private double? m_minimumHorizontalIncrement;

		private double? m_minimumVerticalIncrement;

		private NumericFormatter m_horizontalAxisNumericFormatter;

		private NumericFormatter m_verticalAxisNumericFormatter;

		/// <summary> Storage version 4+ must specify axis working units </summary>
		private Unit m_horizontalAxisWorkingUnit = Unit.Feet;

		/// <summary> Storage version 4+ must specify axis working units </summary>
		private Unit m_verticalAxisWorkingUnit = Unit.Feet;

		private bool m_shouldPreventOverlappingText;

		private bool m_shouldDrawRightToLeft;

		private bool m_shouldFitToBox;

		private double m_fitToBoxLeft;

		private double m_fitToBoxRight;

		private double m_fitToBoxBottom;

		private double m_fitToBoxTop;

		/// <summary>
		/// Percent of text size to leave as padding when text does not fit.
		/// </summary>
		private const double HORIZONTAL_TEXT_PADDING_PERCENT = 0.2;

		/// <summary>
		/// Percent of text size to leave as padding when text does not fit.
		/// </summary>
		private const double VERTICAL_TEXT_PADDING_PERCENT = 0.0;

		/// <summary>
		/// Additional text height multiplier. The height of the font of the axis text gets multiplied by the product of this and the canvas layer's total text height multiplier.
		/// </summary>
		private double m_textHeightMultiplier = 1.0;

		#endregion Fields

		#region Constructors (1)

		/// <summary>
		/// Starts with left-side labels, visible text, feet working units and a text multiplier of
		/// 1. The axis range stays zero, so nothing is drawn until UpdateAxisData is called.
		/// </summary>
		public GridCanvasObject(int id, ICanvasLayer canvasLayer)
			: base(CanvasObjectType.GridCanvasObject, id, canvasLayer) { }

		#endregion Constructors

		#region Properties (16)

		public override string Name => @"GridCanvasObject";

		/// <summary>
		/// Right-to-left negates the stored horizontal values. A stored range of 0..100 becomes
		/// 0..-100, with a negative increment. The drawing loops then walk downward, and the labels
		/// negate x again so that they show the stored values.
		/// </summary>
		public double HorizontalMinimum => ShouldDrawRightToLeft ? -m_horizontalMinimum : m_horizontalMinimum;

		public double HorizontalMaximum => ShouldDrawRightToLeft ? -m_horizontalMaximum : m_horizontalMaximum;

		/// <summary>
		/// The sign of this increment selects which horizontal loop can run: negative when
		/// right-to-left, positive otherwise. A stored increment of zero or less therefore draws no
		/// vertical lines.
		/// </summary>
		public double HorizontalIncrement => ShouldDrawRightToLeft ? -m_horizontalIncrement : m_horizontalIncrement;

		public double VerticalMinimum => m_verticalMinimum;

		public double VerticalMaximum => m_verticalMaximum;

		public double VerticalIncrement => m_verticalIncrement;

		public VerticalAxisLabelingType VerticalAxisLabelingType => m_verticalAxisLabelingType;

		public DrawingColor TextColor => m_textColor != null ? (DrawingColor)m_textColor : GetDrawColor();

		public bool IsTextVisible => m_isTextVisible;
		public double TextHeightMultiplier => m_textHeightMultiplier;
		public NumericFormatter HorizontalAxisNumericFormatter => m_horizontalAxisNumericFormatter;
		public NumericFormatter VerticalAxisNumericFormatter => m_verticalAxisNumericFormatter;

		public Unit HorizontalAxisWorkingUnit => m_horizontalAxisWorkingUnit;

		public Unit VerticalAxisWorkingUnit => m_verticalAxisWorkingUnit;

		public bool ShouldPreventOverlappingText => m_shouldPreventOverlappingText;

		/// <summary>
		/// Fit-to-box always wins over right-to-left, so the negated horizontal values below are
		/// only ever used with the identity transform.
		/// </summary>
		public bool ShouldDrawRightToLeft => !ShouldFitToBox && m_shouldDrawRightToLeft;

		public bool ShouldFitToBox => m_shouldFitToBox;

		public double FitToBoxLeft => m_fitToBoxLeft;

		public double FitToBoxRight => m_fitToBoxRight;

		public double FitToBoxBottom => m_fitToBoxBottom;

		public double FitToBoxTop => m_fitToBoxTop;

		#endregion Properties

		#region Methods (31)
		public void UpdateAxisData(double horizontalMinimum, double horizontalMaximum, double horizontalIncrement, double verticalMinimum, double verticalMaximum, double verticalIncrement)
		{
			m_horizontalMinimum = horizontalMinimum;
			m_horizontalMaximum = horizontalMaximum;
			m_horizontalIncrement = horizontalIncrement;
			m_verticalMinimum = verticalMinimum;
			m_verticalMaximum = verticalMaximum;
			m_verticalIncrement = verticalIncrement;

			// Changing the axis range or increments changes both the bounds and the label set, so
			// the minimum increments must be recomputed as well.
			InvalidateBoundingBox();
			InvalidateMinimumIncrements();
		}

		public void UpdateVerticalAxisLabelingType(VerticalAxisLabelingType labelingType)
		{
			m_verticalAxisLabelingType = labelingType;

			// Moving labels between sides changes the text extents included in the bounds.
			InvalidateBoundingBox();
		}

		public void UpdateTextColor(DrawingColor? textColor)
		{
			m_textColor = textColor;
		}

		public void UpdateTextVisibility(bool isTextVisible)
		{
			m_isTextVisible = isTextVisible;

			InvalidateBoundingBox();
		}

		public void UpdateTextHeightMultiplier(double textHeightMultiplier)
		{
			m_textHeightMultiplier = textHeightMultiplier;

			InvalidateBoundingBox();
		}

		public void UpdateAxisNumericFormatters(NumericFormatter horizontalAxisNumericFormatter, NumericFormatter verticalAxisNumericFormatter)
		{
			m_horizontalAxisNumericFormatter = horizontalAxisNumericFormatter;
			m_verticalAxisNumericFormatter = verticalAxisNumericFormatter;

			// The canvas object should be invalidated and its canvas driver cache should be invalidated (done within) when a new numeric formatter is specified for displaying an axis.
			InvalidateBoundingBox();
		}

		public void UpdateAxisWorkingUnits(Unit horizontalAxisWorkingUnit, Unit verticalAxisWorkingUnit)
		{
			m_horizontalAxisWorkingUnit = horizontalAxisWorkingUnit;
			m_verticalAxisWorkingUnit = verticalAxisWorkingUnit;

			InvalidateBoundingBox();
		}

		public void UpdateShouldPreventOverlappingText(bool shouldPreventOverlappingText)
		{
			m_shouldPreventOverlappingText = shouldPreventOverlappingText;

			InvalidateBoundingBox();
			// Turning overlap prevention on or off changes what the cached minimum increments
			// mean, so they are cleared.
			InvalidateMinimumIncrements();
		}

		public void UpdateShouldDrawRightToLeft(bool shouldDrawRightToLeft)
		{
			m_shouldDrawRightToLeft = shouldDrawRightToLeft;

			// Mirroring moves the labels and flips which edge is leftmost, so the bounds change.
			InvalidateBoundingBox();
			InvalidateMinimumIncrements();
		}

		public void UpdateShouldFitToBox(bool shouldFitToBox)
		{
			m_shouldFitToBox = shouldFitToBox;

			// Switching fit-to-box also disables right-to-left (see ShouldDrawRightToLeft) and
			// rescales the grid.
			InvalidateBoundingBox();
		}

		public void UpdateFitToBox(double fitToBoxLeft, double fitToBoxRight, double fitToBoxBottom, double fitToBoxTop)
		{
			m_fitToBoxLeft = fitToBoxLeft;
			m_fitToBoxRight = fitToBoxRight;
			m_fitToBoxBottom = fitToBoxBottom;
			m_fitToBoxTop = fitToBoxTop;

			InvalidateBoundingBox();
		}

		/// <summary> Write the canvas object out to a storage stream. </summary>
		/// <param name="stream"> The storage stream on which to write this object. </param>
		public override void Write(IStorageWriteStream stream)
		{
			base.Write(stream);
			// The stream must be a binary stream. Any other implementation throws
			// InvalidCastException here.
			IStorageBinaryWriteStream storageBinaryWriteStream = (IStorageBinaryWriteStream)stream;

			storageBinaryWriteStream.Write(m_horizontalMinimum);
			storageBinaryWriteStream.Write(m_horizontalMaximum);
			storageBinaryWriteStream.Write(m_horizontalIncrement);
			storageBinaryWriteStream.Write(m_verticalMinimum);
			storageBinaryWriteStream.Write(m_verticalMaximum);
			storageBinaryWriteStream.Write(m_verticalIncrement);
			storageBinaryWriteStream.Write((int)m_verticalAxisLabelingType);
			// Each optional value is written as a presence flag followed by the value. Read must
			// consume them in this order.
			storageBinaryWriteStream.Write(m_textColor != null);
			if (m_textColor != null)
				storageBinaryWriteStream.Write((DrawingColor)m_textColor);
			storageBinaryWriteStream.Write(m_isTextVisible);
			// The cached minimum increments are persisted, so a loaded grid reuses them until
			// something invalidates them.
			storageBinaryWriteStream.Write(m_minimumHorizontalIncrement != null);
			if (m_minimumHorizontalIncrement != null)
				storageBinaryWriteStream.Write((double)m_minimumHorizontalIncrement);
			storageBinaryWriteStream.Write(m_minimumVerticalIncrement != null);
			if (m_minimumVerticalIncrement != null)
				storageBinaryWriteStream.Write((double)m_minimumVerticalIncrement);
			bool hasHorizontalFormatter = m_horizontalAxisNumericFormatter != null;
			storageBinaryWriteStream.Write(hasHorizontalFormatter);
			if (hasHorizontalFormatter)
			{
				// Only the formatter name is stored. Read looks it up again through the canvas's
				// NumericPresentationManager, so the name must still be registered there when
				// loading.
				storageBinaryWriteStream.Write(m_horizontalAxisNumericFormatter.Name);
			}

			bool hasVerticalFormatter = m_verticalAxisNumericFormatter != null;
			storageBinaryWriteStream.Write(hasVerticalFormatter);
			if (hasVerticalFormatter)
			{
				storageBinaryWriteStream.Write(m_verticalAxisNumericFormatter.Name);
			}

			storageBinaryWriteStream.Write(m_shouldPreventOverlappingText);
			// Fields from here on are appended by storage version. New fields must be added at the
			// end and read behind a matching version check.
			storageBinaryWriteStream.Write(m_shouldDrawRightToLeft); // Storage version 2 added this.

			// Added in storage version 3.
			storageBinaryWriteStream.Write(m_shouldFitToBox);
			storageBinaryWriteStream.Write(m_fitToBoxLeft);
			storageBinaryWriteStream.Write(m_fitToBoxRight);
			storageBinaryWriteStream.Write(m_fitToBoxBottom);
			storageBinaryWriteStream.Write(m_fitToBoxTop);

			// Added in storage version 4.
			storageBinaryWriteStream.Write(m_horizontalAxisWorkingUnit);
			storageBinaryWriteStream.Write(m_verticalAxisWorkingUnit);

			// Added in storage version 6.
			storageBinaryWriteStream.Write(m_textHeightMultiplier);

		}

		/// <summary> Read the canvas object from a storage stream. </summary>
		/// <param name="stream"> The storage stream on which this object is stored. </param>
		/// <param name="version"> The version of the storage this object is in. </param>
		public override void Read(IStorageReadStream stream, int version)
		{
			base.Read(stream, version);
			IStorageBinaryReadStream storageBinaryReadStream = (IStorageBinaryReadStream)stream;

			m_horizontalMinimum = storageBinaryReadStream.ReadDouble();
			m_horizontalMaximum = storageBinaryReadStream.ReadDouble();
			m_horizontalIncrement = storageBinaryReadStream.ReadDouble();
			m_verticalMinimum = storageBinaryReadStream.ReadDouble();
			m_verticalMaximum = storageBinaryReadStream.ReadDouble();
			m_verticalIncrement = storageBinaryReadStream.ReadDouble();
			// The read order must mirror Write exactly. A single mismatch shifts every later
			// field.
			m_verticalAxisLabelingType = (VerticalAxisLabelingType)storageBinaryReadStream.ReadInt();
			bool hasTextColor = storageBinaryReadStream.ReadBoolean();
			if (hasTextColor)
				m_textColor = storageBinaryReadStream.ReadDrawingColor();
			else
				m_textColor = null;
			m_isTextVisible = storageBinaryReadStream.ReadBoolean();
			bool hasMinimumHorizontalIncrement = storageBinaryReadStream.ReadBoolean();
			if (hasMinimumHorizontalIncrement)
				m_minimumHorizontalIncrement = storageBinaryReadStream.ReadDouble();
			else
				m_minimumHorizontalIncrement = null;
			bool hasMinimumVerticalIncrement = storageBinaryReadStream.ReadBoolean();
			if (hasMinimumVerticalIncrement)
				m_minimumVerticalIncrement = storageBinaryReadStream.ReadDouble();
			else
				m_minimumVerticalIncrement = null;
			bool hasHorizontalFormatter = storageBinaryReadStream.ReadBoolean();
			if (hasHorizontalFormatter)
			{
				string horizontalFormatterName = storageBinaryReadStream.ReadString();
				// Resolves the stored name through the canvas manager. What an unknown name yields
				// depends on that manager's indexer.
				m_horizontalAxisNumericFormatter = Canvas.NumericPresentationManager[horizontalFormatterName];
			}
			else
			{
				m_horizontalAxisNumericFormatter = null;
			}

			bool hasVerticalFormatter = storageBinaryReadStream.ReadBoolean();
			if (hasVerticalFormatter)
			{
				string verticalFormatterName = storageBinaryReadStream.ReadString();
				m_verticalAxisNumericFormatter = Canvas.NumericPresentationManager[verticalFormatterName];
			}
			else
			{
				m_verticalAxisNumericFormatter = null;
			}

			m_shouldPreventOverlappingText = storageBinaryReadStream.ReadBoolean();

			// Older streams do not contain this field. It keeps its current value, which is false
			// on a new object.
			if (version >= 2)
				m_shouldDrawRightToLeft = storageBinaryReadStream.ReadBoolean();

			if (version >= 3)
			{
				m_shouldFitToBox = storageBinaryReadStream.ReadBoolean();
				m_fitToBoxLeft = storageBinaryReadStream.ReadDouble();
				m_fitToBoxRight = storageBinaryReadStream.ReadDouble();
				m_fitToBoxBottom = storageBinaryReadStream.ReadDouble();
				m_fitToBoxTop = storageBinaryReadStream.ReadDouble();
			}

			// Before version 4, the working units keep their Feet defaults.
			if (version >= 4)
			{
				m_horizontalAxisWorkingUnit = storageBinaryReadStream.ReadUnit();
				m_verticalAxisWorkingUnit = storageBinaryReadStream.ReadUnit();
			}

			// Version 6 adds the text height multiplier. Nothing is read conditionally for version
			// 5.
			if (version >= 6)
				m_textHeightMultiplier = storageBinaryReadStream.ReadDouble();
		}

		/// <summary> Gets the DXF representation of the primitive(s) that make up this canvas object. </summary>
		/// <param name="canvasDriver"> The canvas driver to use to help calculate extents. </param>
		/// <param name="origin"> The origin that the DXF will be moved by. </param>
		/// <param name="horizontalLengthUnit"> The unit that horizontal lengths are based upon. </param>
		/// <param name="verticalLengthUnit"> The unit that vertical lengths are based upon. </param>
		/// <returns> The DXF elements created. </returns>
		public override IDXFElement[] GetDXFElements(ICanvasDriver canvasDriver, GeometryPoint origin, Unit horizontalLengthUnit, Unit verticalLengthUnit)
		{
			GeometryPoint fitToBoxTranslation;
			GeometryPoint fitToBoxScale;
			GetFitToBoxTransformData(out fitToBoxTranslation, out fitToBoxScale);

			DrawingColor drawingColor = GetDrawColor();
			DrawingColor textColor = TextColor;
			double lineWidth = GetLineWidth();
			lineWidth = ConvertLineWidthToDXFWorldUnits(lineWidth);
			lineWidth = UnitizeDouble(lineWidth, horizontalLengthUnit);
			// Text size is the layer's total multiplier times this grid's own multiplier. The same
			// product is used in Draw and in the bounds calculation, so that what is measured
			// matches what is drawn.
			double fontHeightMultiplier = CanvasLayer.GetTotalTextHeightMultiplier() * TextHeightMultiplier;
			GeometryPoint scale = new GeometryPoint(fontHeightMultiplier, fontHeightMultiplier);

			// The increments are converted to export units after the minimum-spacing rule is
			// applied in canvas units. Unitizing first would compare values in different units.
			double horizontalIncrement = UnitizeDouble(ShouldDrawRightToLeft ? Math.Min(HorizontalIncrement, GetMinimumHorizontalIncrement(canvasDriver)) : Math.Max(HorizontalIncrement, GetMinimumHorizontalIncrement(canvasDriver)), horizontalLengthUnit);
			double verticalIncrement = UnitizeDouble(Math.Max(VerticalIncrement, GetMinimumVerticalIncrement(canvasDriver)), verticalLengthUnit);
			// The text gap is measured in canvas units and then converted to vertical export
			// units, like the other vertical lengths.
			double maxHeightForTextOnVerticalAxis = UnitizeDouble(CalculateMaxHeightForTextOnVerticalAxis(canvasDriver, new GeometryPoint(1, 1)), verticalLengthUnit);
			double horizontalMinimum = UnitizeDouble(HorizontalMinimum, horizontalLengthUnit);
			double horizontalMaximum = UnitizeDouble(HorizontalMaximum, horizontalLengthUnit);
			double verticalMinimum = UnitizeDouble(VerticalMinimum, verticalLengthUnit);
			double verticalMaximum = UnitizeDouble(VerticalMaximum, verticalLengthUnit);

			List<IDXFElement> dxfElements = new List<IDXFElement>();

			// draw vertical tick lines and text
			if (verticalIncrement > 0.0)
			{
				for (double y = verticalMinimum; y < verticalMaximum; y += verticalIncrement)
				{
					// Draw tick marks on the axis
					GeometryPoint point1 = TransformPoint(horizontalMinimum, y, fitToBoxTranslation, fitToBoxScale);
					GeometryPoint point2 = TransformPoint(horizontalMaximum, y, fitToBoxTranslation, fitToBoxScale);

					// Each point is shifted by -origin before export, so the exported drawing sits
					// relative to the given origin.
					IDXFElement line = CreateDXFLine(canvasDriver, MoveGeometryPoint(point1, -origin), MoveGeometryPoint(point2, -origin), drawingColor, lineWidth);
					if (line != null) dxfElements.Add(line);

					// Draw text next to the ticks
					IDXFElement[] axisText = CreateVerticalAxisDXFText(canvasDriver, y, textColor, scale, maxHeightForTextOnVerticalAxis, origin, horizontalLengthUnit, verticalLengthUnit, fitToBoxTranslation, fitToBoxScale);
					if (axisText != null && axisText.Length > 0) dxfElements.AddRange(axisText);
				}

				// Draw the last top line
				GeometryPoint point1_last = TransformPoint(horizontalMinimum, verticalMaximum, fitToBoxTranslation, fitToBoxScale);
				GeometryPoint point2_last = TransformPoint(horizontalMaximum, verticalMaximum, fitToBoxTranslation, fitToBoxScale);
				IDXFElement line_last = CreateDXFLine(canvasDriver, MoveGeometryPoint(point1_last, -origin), MoveGeometryPoint(point2_last, -origin), drawingColor, lineWidth);
				if (line_last != null) dxfElements.Add(line_last);

				// Draw text next to the last top line
				IDXFElement[] axisText_last = CreateVerticalAxisDXFText(canvasDriver, verticalMaximum, textColor, scale, maxHeightForTextOnVerticalAxis, origin, horizontalLengthUnit, verticalLengthUnit, fitToBoxTranslation, fitToBoxScale);
				if (axisText_last != null && axisText_last.Length > 0) dxfElements.AddRange(axisText_last);
			}

			// draw horizontal tick lines and text
			if (ShouldDrawRightToLeft)
			{
				if (horizontalIncrement < 0.0)
				{
					for (double x = horizontalMinimum; x > horizontalMaximum; x += horizontalIncrement)
					{
						// Draw tick marks on the axis
						GeometryPoint point1 = TransformPoint(x, verticalMinimum, fitToBoxTranslation, fitToBoxScale);
						GeometryPoint point2 = TransformPoint(x, verticalMaximum, fitToBoxTranslation, fitToBoxScale);

						IDXFElement line = CreateDXFLine(canvasDriver, MoveGeometryPoint(point1, -origin), MoveGeometryPoint(point2, -origin), drawingColor, lineWidth);
						if (line != null)
							dxfElements.Add(line);

						// Draw text next to the ticks
						IDXFElement dxfText = CreateHorizontalAxisDXFText(canvasDriver, x, textColor, scale, maxHeightForTextOnVerticalAxis, origin, horizontalLengthUnit, verticalLengthUnit, fitToBoxTranslation, fitToBoxScale);
						if (dxfText != null)
							dxfElements.Add(dxfText);
					}

					// Draw the last left line
					GeometryPoint point1_last = TransformPoint(horizontalMaximum, verticalMinimum, fitToBoxTranslation, fitToBoxScale);
					GeometryPoint point2_last = TransformPoint(horizontalMaximum, verticalMaximum, fitToBoxTranslation, fitToBoxScale);
					IDXFElement line_last = CreateDXFLine(canvasDriver, MoveGeometryPoint(point1_last, -origin), MoveGeometryPoint(point2_last, -origin), drawingColor, lineWidth);
					if (line_last != null)
						dxfElements.Add(line_last);

					// Draw text next to the last left line
					IDXFElement dxfText_last = CreateHorizontalAxisDXFText(canvasDriver, horizontalMaximum, textColor, scale, maxHeightForTextOnVerticalAxis, origin, horizontalLengthUnit, verticalLengthUnit, fitToBoxTranslation, fitToBoxScale);
					if (dxfText_last != null)
						dxfElements.Add(dxfText_last);
				}
			}
			else
			{
				if (horizontalIncrement > 0.0)
				{
					for (double x = horizontalMinimum; x < horizontalMaximum; x += horizontalIncrement)
					{
						// Draw tick marks on the axis
						GeometryPoint point1 = TransformPoint(x, verticalMinimum, fitToBoxTranslation, fitToBoxScale);
						GeometryPoint point2 = TransformPoint(x, verticalMaximum, fitToBoxTranslation, fitToBoxScale);

						IDXFElement line = CreateDXFLine(canvasDriver, MoveGeometryPoint(point1, -origin), MoveGeometryPoint(point2, -origin), drawingColor, lineWidth);
						if (line != null)
							dxfElements.Add(line);

						// Draw text next to the ticks
						IDXFElement dxfText = CreateHorizontalAxisDXFText(canvasDriver, x, textColor, scale, maxHeightForTextOnVerticalAxis, origin, horizontalLengthUnit, verticalLengthUnit, fitToBoxTranslation, fitToBoxScale);
						if (dxfText != null)
							dxfElements.Add(dxfText);
					}

					// Draw the last right line
					GeometryPoint point1_last = TransformPoint(horizontalMaximum, verticalMinimum, fitToBoxTranslation, fitToBoxScale);
					GeometryPoint point2_last = TransformPoint(horizontalMaximum, verticalMaximum, fitToBoxTranslation, fitToBoxScale);
					IDXFElement line_last = CreateDXFLine(canvasDriver, MoveGeometryPoint(point1_last, -origin), MoveGeometryPoint(point2_last, -origin), drawingColor, lineWidth);
					if (line_last != null)
						dxfElements.Add(line_last);

					// Draw text next to the last right line
					IDXFElement dxfText_last = CreateHorizontalAxisDXFText(canvasDriver, horizontalMaximum, textColor, scale, maxHeightForTextOnVerticalAxis, origin, horizontalLengthUnit, verticalLengthUnit, fitToBoxTranslation, fitToBoxScale);
					if (dxfText_last != null)
						dxfElements.Add(dxfText_last);
				}
			}

			return dxfElements.ToArray();
		}

		/// <summary> This canvas object draws itself. </summary>
		/// <param name="canvasDriver"> The canvas drawing API to use to draw the object. </param>
		/// <param name="selectionOffset"> The offset of the selected canvas object from its actual location. </param>
		public override void Draw(ICanvasDriver canvasDriver, GeometryPoint selectionOffset)
		{
			GeometryPoint fitToBoxTranslation;
			GeometryPoint fitToBoxScale;
			GetFitToBoxTransformData(out fitToBoxTranslation, out fitToBoxScale);

			DrawingColor drawingColor = IsSelected ? GetSelectionColor() : GetDrawColor();
			DrawingColor textColor = IsSelected ? GetSelectionColor() : TextColor;
			double lineWidth = GetLineWidth();
			lineWidth = ConvertLineWidthToWorldUnits(lineWidth, canvasDriver, true);
			Font font = GetFont();
			double fontHeightMultiplier = CanvasLayer.GetTotalTextHeightMultiplier() * TextHeightMultiplier;
			GeometryPoint scale = new GeometryPoint(fontHeightMultiplier, fontHeightMultiplier);

			// Spacing only ever widens beyond the user's increment to avoid overlapping labels. It
			// is never narrowed.
			double horizontalIncrement = ShouldDrawRightToLeft ? Math.Min(HorizontalIncrement, GetMinimumHorizontalIncrement(canvasDriver)) : Math.Max(HorizontalIncrement, GetMinimumHorizontalIncrement(canvasDriver));
			double verticalIncrement = Math.Max(VerticalIncrement, GetMinimumVerticalIncrement(canvasDriver));
			double maxHeightForTextOnVerticalAxis = CalculateMaxHeightForTextOnVerticalAxis(canvasDriver, new GeometryPoint(1, 1));

			// The driver's smoothing mode is restored in the finally block, so a thrown draw call
			// cannot leave other objects drawn with this grid's mode.
			SmoothingMode previousSmoothingMode = canvasDriver.DrawDriver.SmoothingMode;
			canvasDriver.DrawDriver.SetSmoothingMode(GetSmoothingMode());
			try
			{
				// draw vertical tick lines and text
				if (verticalIncrement > 0.0)
				{
					// Floating-point stepping can land just below VerticalMaximum and draw a line
					// almost on top of the closing line drawn after the loop. The loop stops
					// before the maximum so that the top line and label are always drawn once, at
					// the exact maximum.
					for (double y = VerticalMinimum; y < VerticalMaximum; y += verticalIncrement)
					{
						// Draw tick marks on the axis
						canvasDriver.DrawDriver.DrawLine(TransformPoint(HorizontalMinimum, y, fitToBoxTranslation, fitToBoxScale), TransformPoint(HorizontalMaximum, y, fitToBoxTranslation, fitToBoxScale), drawingColor, lineWidth);

						// Draw text next to the ticks
						DrawVerticalAxisTickLabel(canvasDriver, y, font, textColor, scale, maxHeightForTextOnVerticalAxis, fitToBoxTranslation, fitToBoxScale);
					}

					// Draw the last top line
					canvasDriver.DrawDriver.DrawLine(TransformPoint(HorizontalMinimum, VerticalMaximum, fitToBoxTranslation, fitToBoxScale), TransformPoint(HorizontalMaximum, VerticalMaximum, fitToBoxTranslation, fitToBoxScale), drawingColor, lineWidth);

					// Draw text next to the last top line
					DrawVerticalAxisTickLabel(canvasDriver, VerticalMaximum, font, textColor, scale, maxHeightForTextOnVerticalAxis, fitToBoxTranslation, fitToBoxScale);
				}

				// draw horizontal tick lines and text
				if (ShouldDrawRightToLeft)
				{
					if (horizontalIncrement < 0.0)
					{
						// Right-to-left walks from the negated minimum down to the negated maximum
						// with a negative step. The closing line then sits at HorizontalMaximum,
						// the leftmost edge in negated terms.
						for (double x = HorizontalMinimum; x > HorizontalMaximum; x += horizontalIncrement)
						{
							// Draw tick marks on the axis
							canvasDriver.DrawDriver.DrawLine(TransformPoint(x, VerticalMinimum, fitToBoxTranslation, fitToBoxScale), TransformPoint(x, VerticalMaximum, fitToBoxTranslation, fitToBoxScale), drawingColor, lineWidth);

							// Draw text next to the ticks
							DrawHorizontalAxisTickLabel(canvasDriver, x, font, textColor, scale, maxHeightForTextOnVerticalAxis, fitToBoxTranslation, fitToBoxScale);
						}

						// Draw the last left line
						canvasDriver.DrawDriver.DrawLine(TransformPoint(HorizontalMaximum, VerticalMinimum, fitToBoxTranslation, fitToBoxScale), TransformPoint(HorizontalMaximum, VerticalMaximum, fitToBoxTranslation, fitToBoxScale), drawingColor, lineWidth);

						// Draw text next to the last left line
						DrawHorizontalAxisTickLabel(canvasDriver, HorizontalMaximum, font, textColor, scale, maxHeightForTextOnVerticalAxis, fitToBoxTranslation, fitToBoxScale);
					}
				}
				else
				{
					if (horizontalIncrement > 0.0)
					{
						for (double x = HorizontalMinimum; x < HorizontalMaximum; x += horizontalIncrement)
						{
							// Draw tick marks on the axis
							canvasDriver.DrawDriver.DrawLine(TransformPoint(x, VerticalMinimum, fitToBoxTranslation, fitToBoxScale), TransformPoint(x, VerticalMaximum, fitToBoxTranslation, fitToBoxScale), drawingColor, lineWidth);

							// Draw text next to the ticks
							DrawHorizontalAxisTickLabel(canvasDriver, x, font, textColor, scale, maxHeightForTextOnVerticalAxis, fitToBoxTranslation, fitToBoxScale);
						}

						// Draw the last right line
						canvasDriver.DrawDriver.DrawLine(TransformPoint(HorizontalMaximum, VerticalMinimum, fitToBoxTranslation, fitToBoxScale), TransformPoint(HorizontalMaximum, VerticalMaximum, fitToBoxTranslation, fitToBoxScale), drawingColor, lineWidth);

						// Draw text next to the last right line
						DrawHorizontalAxisTickLabel(canvasDriver, HorizontalMaximum, font, textColor, scale, maxHeightForTextOnVerticalAxis, fitToBoxTranslation, fitToBoxScale);
					}
				}

				if (IsSelected)
				{
					DrawHandles(canvasDriver, selectionOffset);
				}
			}
			finally
			{
				canvasDriver.DrawDriver.SetSmoothingMode(previousSmoothingMode);
			}
		}

		/// <summary> Checks if the point is within this canvas object. </summary>
		/// <param name="point"> The point to check. </param>
		/// <param name="canvasDriver"> The canvas driver to user to transform from world to screen coordinates. </param>
		/// <param name="canvasObjectHandle"> An output argument to retrieve the object handle, if any, that the point hits. </param>
		/// <returns> True if the point is within the bounds of the canvas object. </returns>
		public override bool ContainsPoint(GeometryPoint point, ICanvasDriver canvasDriver, out ICanvasObjectHandle canvasObjectHandle)
		{
			if (IsSelected)
			{
				canvasObjectHandle = GetHandleThatContainsPoint(point, canvasDriver);
			}
			else
			{
				canvasObjectHandle = null;
			}

			// A hit handle takes priority over the box test. GetHandles returns null, so in
			// practice only the bounding box decides.
			if (canvasObjectHandle != null)
				return true;

			// convert into world coordinates
			GeometryPoint selectionOffset = GetSelectionOffset(canvasDriver);
			GeometryRectangle boundingBox = GetBoundingBox(canvasDriver);
			// Widens the box by the selection offset on each side, so a grid drawn displaced while
			// selected still registers hits.
			double screenLeft = boundingBox.Left - selectionOffset.X;
			double screenRight = boundingBox.Right + selectionOffset.X;
			double screenBottom = boundingBox.Bottom - selectionOffset.Y;
			double screenTop = boundingBox.Top + selectionOffset.Y;

			return point.X >= screenLeft && point.X <= screenRight && point.Y >= screenBottom && point.Y <= screenTop;
		}

		/// <summary> Finds the minimum horizontal increment that allows the grid to be drawn without any text overlap. </summary>
		/// <param name="canvasDriver"> Canvas driver to be used to determine text size. </param>
		/// <returns> The minimum horizontal increment that allows the grid to be drawn without any text overlap. </returns>
		public double GetMinimumHorizontalIncrement(ICanvasDriver canvasDriver)
		{
			// Cached until InvalidateMinimumIncrements clears it, on axis, font, text-height or
			// overlap-setting changes. A fit-to-box or formatter change does not clear it, so a
			// stale value can persist. A loaded file also restores the cached value.
			if (m_minimumHorizontalIncrement == null)
				m_minimumHorizontalIncrement = ShouldPreventOverlappingText ? CalculateMinimumHorizontalIncrement(canvasDriver) : HorizontalIncrement;
			return (double)m_minimumHorizontalIncrement;
		}

		/// <summary> Finds the minimum vertical increment that allows the grid to be drawn without any text overlap. </summary>
		/// <param name="canvasDriver"> Canvas driver to be used to determine text size. </param>
		/// <returns> The minimum vertical increment that allows the grid to be drawn without any text overlap. </returns>
		public double GetMinimumVerticalIncrement(ICanvasDriver canvasDriver)
		{
			if (m_minimumVerticalIncrement == null)
				m_minimumVerticalIncrement = ShouldPreventOverlappingText ? CalculateMinimumVerticalIncrement(canvasDriver) : VerticalIncrement;
			return (double)m_minimumVerticalIncrement;
		}

		/// <summary> Move this canvas object by the specified offset (moving the canvas object correctly to screen-space movements using CalculateXYDistance). </summary>
		/// <param name="offset"> The offset to move the object by. </param>
		public override void MoveBy(GeometryPoint offset)
		{
			// Not supported by grid canvas object.
		}

		/// <summary> Move a particular handle by the specified offset (moving the canvas object correctly to screen-space movements using CalculateXYDistance). </summary>
		/// <param name="offset"> The offset to move the object by. </param>
		/// <param name="handleIndex"> The index of the handle to move. </param>
		public override void MoveBy(GeometryPoint offset, int handleIndex)
		{
			// Not supported by grid canvas object.
		}

		/// <summary>Get the bounding box of this canvas object in canvas space, or null if no bounding box is necessary because the canvas object is not visible on-screen.</summary>
		/// <param name="canvasDriver"> The canvas driver to use to get the bounding box. </param>
		/// <returns> Returns the bounding box of this canvas object in canvas space, or null if no bounding box is necessary because the canvas object is not visible on-screen.</returns>
		public override GeometryRectangle? GetVisibleBoundingBox(ICanvasDriver canvasDriver)
		{
			// A hidden layer contributes no visible bounds, so no text measurement happens for it.
			return CanvasLayer.IsVisible ? CalculateBoundingBox(canvasDriver, IsTextVisible) : null;
		}

		/// <summary> Gets the scale and offset data for fitting the grid to a box. </summary>
		/// <param name="fitToBoxTranslation"> The translation to move the grid by to fit to a box. </param>
		/// <param name="fitToBoxScale"> The scale to place the grid at to fit to a box. </param>
		public void GetFitToBoxTransformData(out GeometryPoint fitToBoxTranslation, out GeometryPoint fitToBoxScale)
		{
			if (ShouldFitToBox)
			{
				// The translation takes the grid's lower-left corner to the box's lower-left
				// corner. TransformPoint scales about that corner, so the minimum maps exactly
				// onto (FitToBoxLeft, FitToBoxBottom).
				fitToBoxTranslation = new GeometryPoint(FitToBoxLeft - HorizontalMinimum, FitToBoxBottom - VerticalMinimum);
				// Ranges that map the grid onto the box: grid 0..100 into box 10..60 gives a scale
				// of 0.5. Equal minimum and maximum on an axis divide by zero, and the resulting
				// infinity or NaN then reaches every transformed point.
				fitToBoxScale = new GeometryPoint((FitToBoxRight - FitToBoxLeft) / (HorizontalMaximum - HorizontalMinimum), (FitToBoxTop - FitToBoxBottom) / (VerticalMaximum - VerticalMinimum));
			}
			else
			{
				fitToBoxTranslation = new GeometryPoint(0.0, 0.0);
				fitToBoxScale = new GeometryPoint(1.0, 1.0);
			}
		}

		/// <summary> Calculates the bounding box for this canvas object in world units. </summary>
		/// <param name="canvasDriver"> Canvas driver to be used to calculate bounding box, including text. </param>
		/// <returns> The bounding box for this canvas object in world units. </returns>
		protected override GeometryRectangle CalculateBoundingBox(ICanvasDriver canvasDriver)
		{
			return CalculateBoundingBox(canvasDriver, true);
		}

		/// <summary> Calculates the bounding box for this canvas object in world units. </summary>
		/// <param name="canvasDriver"> Canvas driver to be used to calculate bounding box, including text. </param>
		/// <param name="isTextVisible"> Whether or not the text is visible on this grid - overrides the base class's overload. </param>
		/// <returns> The bounding box for this canvas object in world units. </returns>
		protected GeometryRectangle CalculateBoundingBox(ICanvasDriver canvasDriver, bool isTextVisible)
		{
			double lineWidth = GetLineWidth();
			lineWidth = ConvertLineWidthToWorldUnits(lineWidth, canvasDriver, false);

			GeometryPoint fitToBoxTranslation;
			GeometryPoint fitToBoxScale;
			GetFitToBoxTransformData(out fitToBoxTranslation, out fitToBoxScale);

			GeometryPoint bottomLeft = TransformPoint(HorizontalMinimum, VerticalMinimum, fitToBoxTranslation, fitToBoxScale);
			GeometryPoint topRight = TransformPoint(HorizontalMaximum, VerticalMaximum, fitToBoxTranslation, fitToBoxScale);

			// The grid box is padded by one line width on every side so that thick edge lines stay
			// inside the bounds.
			double minX = bottomLeft.X - lineWidth;
			double maxX = topRight.X + lineWidth;
			double minY = bottomLeft.Y - lineWidth;
			double maxY = topRight.Y + lineWidth;
			// Text is included only on request. GetVisibleBoundingBox passes IsTextVisible, while
			// the base overload always includes text.
			if (isTextVisible)
				FixupBoundsFromText(canvasDriver, fitToBoxTranslation, fitToBoxScale, ref minX, ref maxX, ref minY, ref maxY);

			// The rectangle is built from left, top, right, bottom with y up, so top is maxY.
			return GeometryRectangle.FromLTRB(minX, maxY, maxX, minY);
		}

		///<summary> Invalidates the cached minimum increment data, such that it is recalculated when needed. </summary>
		protected void InvalidateMinimumIncrements()
		{
			m_minimumHorizontalIncrement = null;
			m_minimumVerticalIncrement = null;
		}

		/// <summary>Gets all handles for this specific canvas object.</summary>
		/// <returns>An array of CanvasObjectHandle representing all handles for this canvas object.</returns>
		protected override ICanvasObjectHandle[] GetHandles()
		{
			// The grid has no handles, so it cannot be dragged or resized, which matches the empty
			// MoveBy overrides.
			return null;
		}

		/// <summary> Handles the LineWidthChanged event of the Layer control. </summary>
		/// <param name="canvasLayer"> The layer sending this event. </param>
		/// <param name="oldLineWidth"> The old line width. </param>
		/// <param name="newLineWidth"> The new line width. </param>
		protected override void CanvasLayer_LineWidthChanged(ICanvasLayer canvasLayer, double oldLineWidth, double newLineWidth)
		{
			base.CanvasLayer_LineWidthChanged(canvasLayer, oldLineWidth, newLineWidth);

			InvalidateBoundingBox();
		}

		/// <summary> Handles the FontChanged event of the Layer control. </summary>
		/// <param name="canvasLayer"> The layer sending this event. </param>
		/// <param name="oldFont"> The old font. </param>
		/// <param name="newFont"> The new font. </param>
		protected override void CanvasLayer_FontChanged(ICanvasLayer canvasLayer, Font oldFont, Font newFont)
		{
			base.CanvasLayer_FontChanged(canvasLayer, oldFont, newFont);

			InvalidateBoundingBox();
			// Font size drives the label extents, which both the bounds and the anti-overlap
			// spacing depend on.
			InvalidateMinimumIncrements();
		}

		/// <summary> Handles the TextHeightMultiplierChanged event of the Layer control. </summary>
		/// <param name="canvasLayer"> The layer sending this event. </param>
		protected override void CanvasLayer_TextHeightMultiplierChanged(ICanvasLayer canvasLayer)
		{
			base.CanvasLayer_TextHeightMultiplierChanged(canvasLayer);

			InvalidateBoundingBox();
			InvalidateMinimumIncrements();
		}

		/// <summary> Draws a line for a grid. </summary>
		/// <param name="canvasDriver"> The canvas driver. </param>
		/// <param name="point1"> The first point for the line. </param>
		/// <param name="point2"> The second point for the line. </param>
		/// <param name="color"> The color of the line. </param>
		/// <param name="lineWidth"> The width of the line. </param>
		/// <returns> The DXF element representing the line. </returns>
		private IDXFElement CreateDXFLine(ICanvasDriver canvasDriver, GeometryPoint point1, GeometryPoint point2, DrawingColor color, double lineWidth)
		{
			// Vertical coordinates are multiplied by the horizontal/vertical scale ratio so that
			// the exported drawing keeps the canvas's vertical exaggeration. With scales 100 and
			// 10, y is multiplied by 10.
			double stretchFactor = canvasDriver.HorizontalDrawingScale / canvasDriver.VerticalDrawingScale;

			// The polyline starts at point1 and then adds point1 as a vertex again, so it holds
			// three vertices, the first two coincident.
			DXFPolyLine dxfPolyline = new DXFPolyLine(point1.X, point1.Y * stretchFactor);
			dxfPolyline.AddVertex(point1.X, point1.Y * stretchFactor);
			dxfPolyline.AddVertex(point2.X, point2.Y * stretchFactor);
			dxfPolyline.Closed = false;
			dxfPolyline.Color = ConvertDrawingColorToDXFColor(color);
			dxfPolyline.LineWeight = lineWidth;
			return dxfPolyline;
		}

		/// <summary> Draws a label for a specified tick mark along the horizontal axis. </summary>
		/// <param name="canvasDriver"> The canvas driver to use for helping to draw the primitives. </param>
		/// <param name="x"> The location along the horizontal axis to draw the tick mark label. </param>
		/// <param name="font"> The font in which to draw the tick mark label. </param>
		/// <param name="color"> The color in which to draw the tick mark label. </param>
		/// <param name="scale"> The scale to draw the tick label at. </param>
		/// <param name="offset"> The offset to apply to the tick from the tick mark, in world units. </param>
		/// <param name="fitToBoxTranslation"> The translation to move the tick mark label to to fit to a box. </param>
		/// <param name="fitToBoxScale"> The scale to set the display of tick mark labels at to fit to a box. </param>
		private void DrawHorizontalAxisTickLabel(ICanvasDriver canvasDriver, double x, Font font, DrawingColor color, GeometryPoint scale, double offset, GeometryPoint fitToBoxTranslation, GeometryPoint fitToBoxScale)
		{
			if (IsTextVisible)
			{
				// The label shows the stored, un-negated value, so a right-to-left axis reads
				// 0..100 while being drawn at 0..-100.
				string textString = ConvertNumberToString(ShouldDrawRightToLeft ? -x : x, HorizontalAxisNumericFormatter, HorizontalAxisWorkingUnit);
				TextFormat textFormat = new TextFormat(HorizontalJustification.Center, VerticalJustification.Top);
				GeometryPoint point = TransformPoint(x, VerticalMinimum, fitToBoxTranslation, fitToBoxScale);
				// Horizontal labels hang below the bottom line, offset by the tallest
				// vertical-axis label height, which is used as a uniform gap.
				point.Y -= offset;

				canvasDriver.DrawDriver.DrawString(textString, font, point, color, scale, 0.0, textFormat);
			}
		}

		/// <summary> Creates a DXF text object for a specified tick mark along the horizontal axis. </summary>
		/// <param name="canvasDriver"> The canvas driver to use for helping to draw the primitives. </param>
		/// <param name="x"> The location along the horizontal axis to draw the tick mark label. </param>
		/// <param name="color"> The color in which to draw the tick mark label. </param>
		/// <param name="scale"> The scale to draw the tick label at. </param>
		/// <param name="offset"> The offset to apply to the tick from the tick mark, in world units. </param>
		/// <param name="origin"> The origin of the DXF content. </param>
		/// <param name="horizontalLengthUnit"> The unit that horizontal lengths are based upon. </param>
		/// <param name="verticalLengthUnit"> The unit that vertical lengths are based upon. </param>
		/// <param name="fitToBoxTranslation"> The translation to move the tick mark label to to fit to a box. </param>
		/// <param name="fitToBoxScale"> The scale to set the display of tick mark labels at to fit to a box. </param>
		private IDXFElement CreateHorizontalAxisDXFText(ICanvasDriver canvasDriver, double x, DrawingColor color, GeometryPoint scale, double offset, GeometryPoint origin, Unit horizontalLengthUnit, Unit verticalLengthUnit, GeometryPoint fitToBoxTranslation, GeometryPoint fitToBoxScale)
		{
			if (IsTextVisible)
			{
				double stretchFactor = canvasDriver.HorizontalDrawingScale / canvasDriver.VerticalDrawingScale;
				double y = UnitizeDouble(VerticalMinimum, verticalLengthUnit);
				// This converts the value from the formatter's display unit into the working unit
				// before formatting. Without a horizontal formatter the value is formatted as is,
				// as Draw does.
				double labelValue = ShouldDrawRightToLeft ? -x : x;
				string textString = ConvertNumberToString(HorizontalAxisNumericFormatter != null ? HorizontalAxisWorkingUnit.ConvertFrom(labelValue, HorizontalAxisNumericFormatter.DisplayUnit) : labelValue, HorizontalAxisNumericFormatter, HorizontalAxisWorkingUnit);
				GeometryPoint point = TransformPoint(x, y, fitToBoxTranslation, fitToBoxScale);
				point.Y -= offset;

				DXFText dxfText = new DXFText(textString, point.X - origin.X, (point.Y - origin.Y) * stretchFactor, 0.0);
				dxfText.Color = ConvertDrawingColorToDXFColor(color);
				dxfText.Justification = ConvertHorizontalJustificationToDXFJustification(HorizontalJustification.Center);
				dxfText.VerticalJustification = ConvertVerticalJustificationToDXFVerticalJustification(VerticalJustification.Top);
				// Text height in feet is the base height in inches converted to feet, times the
				// larger text scale, times the horizontal drawing scale (the vertical scale
				// cancels), then converted to the export unit.
				dxfText.Scale = UnitizeDouble(Unit.Feet.ConvertFrom(canvasDriver.BaseTextHeightInInches, Unit.Inches) * Math.Max(scale.X, scale.Y) * canvasDriver.VerticalDrawingScale * canvasDriver.HorizontalDrawingScale / canvasDriver.VerticalDrawingScale, verticalLengthUnit);
				return dxfText;
			}

			return null;
		}

		/// <summary> Draws a label for a specified tick mark along the vertical axis. </summary>
		/// <param name="canvasDriver"> The canvas driver to use for helping to draw the primitives. </param>
		/// <param name="y"> The location along the vertical axis to draw the tick mark label. </param>
		/// <param name="font"> The font in which to draw the tick mark label. </param>
		/// <param name="color"> The color in which to draw the tick mark label. </param>
		/// <param name="scale"> The scale to draw the tick label at. </param>
		/// <param name="offset"> The offset to apply to the tick from the tick mark, in world units. </param>
		/// <param name="fitToBoxTranslation"> The translation to move the tick mark label to to fit to a box. </param>
		/// <param name="fitToBoxScale"> The scale to set the display of tick mark labels at to fit to a box. </param>
		private void DrawVerticalAxisTickLabel(ICanvasDriver canvasDriver, double y, Font font, DrawingColor color, GeometryPoint scale, double offset, GeometryPoint fitToBoxTranslation, GeometryPoint fitToBoxScale)
		{
			// Converts the gap, measured as a vertical text height, into horizontal distance on a
			// canvas whose horizontal and vertical drawing scales differ.
			offset *= canvasDriver.HorizontalDrawingScale / canvasDriver.VerticalDrawingScale;

			if (IsTextVisible)
			{
				string textString = ConvertNumberToString(y, VerticalAxisNumericFormatter, VerticalAxisWorkingUnit);
				if (VerticalAxisLabelingType == VerticalAxisLabelingType.Left || VerticalAxisLabelingType == VerticalAxisLabelingType.Both)
				{
					TextFormat textFormat = new TextFormat(HorizontalJustification.Right, VerticalJustification.Middle);
					// In right-to-left mode HorizontalMaximum is the smaller x, so the "Left"
					// label still goes on the visually left edge.
					GeometryPoint point = TransformPoint(ShouldDrawRightToLeft ? HorizontalMaximum : HorizontalMinimum, y, fitToBoxTranslation, fitToBoxScale);
					point.X -= offset;

					canvasDriver.DrawDriver.DrawString(textString, font, point, color, scale, 0.0, textFormat);
				}

				if (VerticalAxisLabelingType == VerticalAxisLabelingType.Right || VerticalAxisLabelingType == VerticalAxisLabelingType.Both)
				{
					TextFormat textFormat = new TextFormat(HorizontalJustification.Left, VerticalJustification.Middle);
					GeometryPoint point = TransformPoint(ShouldDrawRightToLeft ? HorizontalMinimum : HorizontalMaximum, y, fitToBoxTranslation, fitToBoxScale);
					point.X += offset;
					canvasDriver.DrawDriver.DrawString(textString, font, point, color, scale, 0.0, textFormat);
				}
			}
		}

		/// <summary> Creates a DXF text object for a specified tick mark along the vertical axis. </summary>
		/// <param name="canvasDriver"> The canvas driver to use for helping to draw the primitives. </param>
		/// <param name="y"> The location along the vertical axis to draw the tick mark label. </param>
		/// <param name="color"> The color in which to draw the tick mark label. </param>
		/// <param name="scale"> The scale to draw the tick label at. </param>
		/// <param name="offset"> The offset to apply to the tick from the tick mark, in world units. </param>
		/// <param name="origin"> The origin of the DXF content. </param>
		/// <param name="horizontalLengthUnit"> The unit that horizontal lengths are based upon. </param>
		/// <param name="verticalLengthUnit"> The unit that vertical lengths are based upon. </param>
		/// <param name="fitToBoxTranslation"> The translation to move the tick mark label to to fit to a box. </param>
		/// <param name="fitToBoxScale"> The scale to set the display of tick mark labels at to fit to a box. </param>
		private IDXFElement[] CreateVerticalAxisDXFText(ICanvasDriver canvasDriver, double y, DrawingColor color, GeometryPoint scale, double offset, GeometryPoint origin, Unit horizontalLengthUnit, Unit verticalLengthUnit, GeometryPoint fitToBoxTranslation, GeometryPoint fitToBoxScale)
		{
			List<IDXFElement> dxfElements = new List<IDXFElement>();

			if (IsTextVisible)
			{
				// Same horizontal/vertical scale conversion of the gap as in
				// DrawVerticalAxisTickLabel, so exported labels sit where the drawn ones do.
				offset *= canvasDriver.HorizontalDrawingScale / canvasDriver.VerticalDrawingScale;
				double stretchFactor = canvasDriver.HorizontalDrawingScale / canvasDriver.VerticalDrawingScale;

				double leftX = UnitizeDouble(HorizontalMinimum, horizontalLengthUnit);
				double rightX = UnitizeDouble(HorizontalMaximum, horizontalLengthUnit);
				// Like the horizontal export label, this converts only when a vertical formatter
				// is set.
				string textString = ConvertNumberToString(VerticalAxisNumericFormatter != null ? VerticalAxisWorkingUnit.ConvertFrom(y, VerticalAxisNumericFormatter.DisplayUnit) : y, VerticalAxisNumericFormatter, VerticalAxisWorkingUnit);

				if (VerticalAxisLabelingType == VerticalAxisLabelingType.Left || VerticalAxisLabelingType == VerticalAxisLabelingType.Both)
				{
					GeometryPoint point = TransformPoint(ShouldDrawRightToLeft ? rightX : leftX, y, fitToBoxTranslation, fitToBoxScale);
					point.X -= offset;
					DXFText dxfText = new DXFText(textString, point.X - origin.X, (point.Y - origin.Y) * stretchFactor, 0.0);
					dxfText.Color = ConvertDrawingColorToDXFColor(color);
					dxfText.Justification = ConvertHorizontalJustificationToDXFJustification(HorizontalJustification.Right);
					dxfText.VerticalJustification = ConvertVerticalJustificationToDXFVerticalJustification(VerticalJustification.Middle);
					dxfText.Scale = UnitizeDouble(Unit.Feet.ConvertFrom(canvasDriver.BaseTextHeightInInches, Unit.Inches) * Math.Max(scale.X, scale.Y) * canvasDriver.VerticalDrawingScale * canvasDriver.HorizontalDrawingScale / canvasDriver.VerticalDrawingScale, verticalLengthUnit);
					dxfElements.Add(dxfText);
				}

				if (VerticalAxisLabelingType == VerticalAxisLabelingType.Right || VerticalAxisLabelingType == VerticalAxisLabelingType.Both)
				{
					GeometryPoint point = TransformPoint(ShouldDrawRightToLeft ? leftX : rightX, y, fitToBoxTranslation, fitToBoxScale);
					point.X += offset;
					DXFText dxfText = new DXFText(textString, point.X - origin.X, (point.Y - origin.Y) * stretchFactor, 0.0);
					dxfText.Color = ConvertDrawingColorToDXFColor(color);
					dxfText.Justification = ConvertHorizontalJustificationToDXFJustification(HorizontalJustification.Left);
					dxfText.VerticalJustification = ConvertVerticalJustificationToDXFVerticalJustification(VerticalJustification.Middle);
					dxfText.Scale = UnitizeDouble(Unit.Feet.ConvertFrom(canvasDriver.BaseTextHeightInInches, Unit.Inches) * Math.Max(scale.X, scale.Y) * canvasDriver.VerticalDrawingScale * canvasDriver.HorizontalDrawingScale / canvasDriver.VerticalDrawingScale, verticalLengthUnit);
					dxfElements.Add(dxfText);
				}
			}

			return dxfElements.ToArray();
		}

		/// <summary> Converts a number to a string, with possible NumericFormatter application. </summary>
		/// <param name="number"> The number to convert. </param>
		/// <param name="numericFormatter"> The numeric formatter to be applied when writing the number to a string - optional. </param>
		/// <param name="unitNumberIsIn"> The unit the number is already in. </param>
		/// <returns> The number converted to string (with optional numeric formatter applied). </returns>
		private string ConvertNumberToString(double number, NumericFormatter numericFormatter, Unit unitNumberIsIn)
		{
			if (numericFormatter != null)
			{
				return numericFormatter.StringFromDoubleUnit(number, unitNumberIsIn);
			}
			else
			{
				// Without a formatter, the raw value is printed using the current UI culture, so
				// decimal separators follow the user's locale.
				return number.ToString(CultureInfo.CurrentCulture);
			}
		}

		/// <summary> Adjusts the bounds to account for the text width and height. </summary>
		/// <param name="canvasDriver"> Canvas driver to be used to calculate bounding box, including text. </param>
		/// <param name="fitToBoxTranslation"> The translation to move the grid by to fit to a box. </param>
		/// <param name="fitToBoxScale"> The scale to place the grid at to fit to a box. </param>
		/// <param name="minX"> The minimum x based on the grid. </param>
		/// <param name="maxX"> The maximum x based on the grid. </param>
		/// <param name="minY"> The minimum y based on the grid. </param>
		/// <param name="maxY"> The maximum y based on the grid. </param>
		private void FixupBoundsFromText(ICanvasDriver canvasDriver, GeometryPoint fitToBoxTranslation, GeometryPoint fitToBoxScale, ref double minX, ref double maxX, ref double minY, ref double maxY)
		{
			Font font = GetFont();
			double fontHeightMultiplier = CanvasLayer.GetTotalTextHeightMultiplier() * TextHeightMultiplier;
			GeometryPoint textScale = new GeometryPoint(fontHeightMultiplier, fontHeightMultiplier);
			double maxHeightForTextOnVerticalAxis = CalculateMaxHeightForTextOnVerticalAxis(canvasDriver, new GeometryPoint(1, 1));
			// Left and right labels are offset horizontally, so the gap uses the same scale-ratio
			// conversion as drawing. The bottom labels below use the unconverted height.
			double maxHeightForTextOnVerticalAxisInDXFWorldUnits = maxHeightForTextOnVerticalAxis * canvasDriver.HorizontalDrawingScale / canvasDriver.VerticalDrawingScale;

			if (VerticalIncrement > 0.0)
			{
				// Steps with the raw VerticalIncrement rather than the widened drawing increment.
				// The bounds therefore cover every candidate label, which may be more than are
				// drawn.
				for (double y = VerticalMinimum; y < VerticalMaximum; y += VerticalIncrement)
				{
					string textString = ConvertNumberToString(y, VerticalAxisNumericFormatter, VerticalAxisWorkingUnit);
					if (VerticalAxisLabelingType == VerticalAxisLabelingType.Left || VerticalAxisLabelingType == VerticalAxisLabelingType.Both)
					{
						GeometryPoint textPoint = TransformPoint(ShouldDrawRightToLeft ? HorizontalMaximum : HorizontalMinimum, y, fitToBoxTranslation, fitToBoxScale);
						textPoint.X -= maxHeightForTextOnVerticalAxisInDXFWorldUnits;

						GeometryRectangle textBoundingBox = TextUtilityLibrary.CalculateBoundingBox(canvasDriver, textString, font, textPoint, textScale, 0.0, HorizontalJustification.Right, VerticalJustification.Middle,
														canvasDriver.HorizontalDrawingScale, canvasDriver.VerticalDrawingScale);

						minX = Math.Min(minX, textBoundingBox.Left);
						maxX = Math.Max(maxX, textBoundingBox.Right);
						minY = Math.Min(minY, textBoundingBox.Bottom);
						maxY = Math.Max(maxY, textBoundingBox.Top);
					}

					if (VerticalAxisLabelingType == VerticalAxisLabelingType.Right || VerticalAxisLabelingType == VerticalAxisLabelingType.Both)
					{
						GeometryPoint textPoint = TransformPoint(ShouldDrawRightToLeft ? HorizontalMinimum : HorizontalMaximum, y, fitToBoxTranslation, fitToBoxScale);
						textPoint.X += maxHeightForTextOnVerticalAxisInDXFWorldUnits;

						GeometryRectangle textBoundingBox = TextUtilityLibrary.CalculateBoundingBox(canvasDriver, textString, font, textPoint, textScale, 0.0, HorizontalJustification.Left, VerticalJustification.Middle,
														canvasDriver.HorizontalDrawingScale, canvasDriver.VerticalDrawingScale);

						minX = Math.Min(minX, textBoundingBox.Left);
						maxX = Math.Max(maxX, textBoundingBox.Right);
						minY = Math.Min(minY, textBoundingBox.Bottom);
						maxY = Math.Max(maxY, textBoundingBox.Top);
					}
				}

				// Draw the last top line
				string lastTextString = ConvertNumberToString(VerticalMaximum, VerticalAxisNumericFormatter, VerticalAxisWorkingUnit);
				if (VerticalAxisLabelingType == VerticalAxisLabelingType.Left || VerticalAxisLabelingType == VerticalAxisLabelingType.Both)
				{
					GeometryPoint textPoint = TransformPoint(ShouldDrawRightToLeft ? HorizontalMaximum : HorizontalMinimum, VerticalMaximum, fitToBoxTranslation, fitToBoxScale);
					textPoint.X -= maxHeightForTextOnVerticalAxisInDXFWorldUnits;

					GeometryRectangle textBoundingBox = TextUtilityLibrary.CalculateBoundingBox(canvasDriver, lastTextString, font, textPoint, textScale, 0.0, HorizontalJustification.Right, VerticalJustification.Middle,
													canvasDriver.HorizontalDrawingScale, canvasDriver.VerticalDrawingScale);

					minX = Math.Min(minX, textBoundingBox.Left);
					maxX = Math.Max(maxX, textBoundingBox.Right);
					minY = Math.Min(minY, textBoundingBox.Bottom);
					maxY = Math.Max(maxY, textBoundingBox.Top);
				}

				if (VerticalAxisLabelingType == VerticalAxisLabelingType.Right || VerticalAxisLabelingType == VerticalAxisLabelingType.Both)
				{
					GeometryPoint textPoint = TransformPoint(ShouldDrawRightToLeft ? HorizontalMinimum : HorizontalMaximum, VerticalMaximum, fitToBoxTranslation, fitToBoxScale);
					textPoint.X += maxHeightForTextOnVerticalAxisInDXFWorldUnits;

					GeometryRectangle textBoundingBox = TextUtilityLibrary.CalculateBoundingBox(canvasDriver, lastTextString, font, textPoint, textScale, 0.0, HorizontalJustification.Left, VerticalJustification.Middle,
													canvasDriver.HorizontalDrawingScale, canvasDriver.VerticalDrawingScale);

					minX = Math.Min(minX, textBoundingBox.Left);
					maxX = Math.Max(maxX, textBoundingBox.Right);
					minY = Math.Min(minY, textBoundingBox.Bottom);
					maxY = Math.Max(maxY, textBoundingBox.Top);
				}
			}

			if (ShouldDrawRightToLeft)
			{
				if (HorizontalIncrement < 0.0)
				{
					for (double x = HorizontalMinimum; x > HorizontalMaximum; x += HorizontalIncrement)
					{
						// This check is always true inside the right-to-left branch, so the label
						// shows the un-negated value, as in drawing.
						string textString = ConvertNumberToString(ShouldDrawRightToLeft ? -x : x, HorizontalAxisNumericFormatter, HorizontalAxisWorkingUnit);
						GeometryPoint textPoint = TransformPoint(x, VerticalMinimum, fitToBoxTranslation, fitToBoxScale);
						textPoint.Y -= maxHeightForTextOnVerticalAxis;

						GeometryRectangle textBoundingBox = TextUtilityLibrary.CalculateBoundingBox(canvasDriver, textString, font, textPoint, textScale, 0.0, HorizontalJustification.Center, VerticalJustification.Top,
														canvasDriver.HorizontalDrawingScale, canvasDriver.VerticalDrawingScale);

						minX = Math.Min(minX, textBoundingBox.Left);
						maxX = Math.Max(maxX, textBoundingBox.Right);
						minY = Math.Min(minY, textBoundingBox.Bottom);
						maxY = Math.Max(maxY, textBoundingBox.Top);
					}

					string lastTextString = ConvertNumberToString(ShouldDrawRightToLeft ? -HorizontalMaximum : HorizontalMaximum, HorizontalAxisNumericFormatter, HorizontalAxisWorkingUnit);
					GeometryPoint lastTextPoint = TransformPoint(HorizontalMaximum, VerticalMinimum, fitToBoxTranslation, fitToBoxScale);
					lastTextPoint.Y -= maxHeightForTextOnVerticalAxis;

					GeometryRectangle lastTextBoundingBox = TextUtilityLibrary.CalculateBoundingBox(canvasDriver, lastTextString, font, lastTextPoint, textScale, 0.0, HorizontalJustification.Center, VerticalJustification.Top,
													canvasDriver.HorizontalDrawingScale, canvasDriver.VerticalDrawingScale);

					minX = Math.Min(minX, lastTextBoundingBox.Left);
					maxX = Math.Max(maxX, lastTextBoundingBox.Right);
					minY = Math.Min(minY, lastTextBoundingBox.Bottom);
					maxY = Math.Max(maxY, lastTextBoundingBox.Top);
				}
			}
			else
			{
				if (HorizontalIncrement > 0.0)
				{
					for (double x = HorizontalMinimum; x < HorizontalMaximum; x += HorizontalIncrement)
					{
						string textString = ConvertNumberToString(ShouldDrawRightToLeft ? -x : x, HorizontalAxisNumericFormatter, HorizontalAxisWorkingUnit);
						GeometryPoint textPoint = TransformPoint(x, VerticalMinimum, fitToBoxTranslation, fitToBoxScale);
						textPoint.Y -= maxHeightForTextOnVerticalAxis;

						GeometryRectangle textBoundingBox = TextUtilityLibrary.CalculateBoundingBox(canvasDriver, textString, font, textPoint, textScale, 0.0, HorizontalJustification.Center, VerticalJustification.Top,
														canvasDriver.HorizontalDrawingScale, canvasDriver.VerticalDrawingScale);

						minX = Math.Min(minX, textBoundingBox.Left);
						maxX = Math.Max(maxX, textBoundingBox.Right);
						minY = Math.Min(minY, textBoundingBox.Bottom);
						maxY = Math.Max(maxY, textBoundingBox.Top);
					}

					// Unlike the right-to-left branch, the value is formatted without negation.
					// This is consistent because ShouldDrawRightToLeft is false here.
					string lastTextString = ConvertNumberToString(HorizontalMaximum, HorizontalAxisNumericFormatter, HorizontalAxisWorkingUnit);
					GeometryPoint lastTextPoint = TransformPoint(HorizontalMaximum, VerticalMinimum, fitToBoxTranslation, fitToBoxScale);
					lastTextPoint.Y -= maxHeightForTextOnVerticalAxis;

					GeometryRectangle lastTextBoundingBox = TextUtilityLibrary.CalculateBoundingBox(canvasDriver, lastTextString, font, lastTextPoint, textScale, 0.0, HorizontalJustification.Center, VerticalJustification.Top,
													canvasDriver.HorizontalDrawingScale, canvasDriver.VerticalDrawingScale);

					minX = Math.Min(minX, lastTextBoundingBox.Left);
					maxX = Math.Max(maxX, lastTextBoundingBox.Right);
					minY = Math.Min(minY, lastTextBoundingBox.Bottom);
					maxY = Math.Max(maxY, lastTextBoundingBox.Top);
				}
			}
		}

		/// <summary> Calculates the max height required to display the text on the vertical axis. </summary>
		/// <param name="canvasDriver"> The canvas driver to use. </param>
		/// <param name="fitToBoxScale"> The scale to set the display of tick mark labels at to fit to a box. </param>
		/// <returns> The max height required to display the text on the vertical axis. </returns>
		private double CalculateMaxHeightForTextOnVerticalAxis(ICanvasDriver canvasDriver, GeometryPoint fitToBoxScale)
		{
			// Find the maximum bounding box in world units needed to display the grid.
			double maxHeight = 0;

			if (VerticalIncrement > 0.0)
			{
				Font font = GetFont();
				double fontHeightMultiplier = CanvasLayer.GetTotalTextHeightMultiplier() * TextHeightMultiplier;
				GeometryPoint scale = new GeometryPoint(fontHeightMultiplier, fontHeightMultiplier);
				// Measures every label the draw loop will place, plus VerticalMaximum below,
				// because the loop stops before the maximum. The tallest label sets the gap
				// between the line and the text and the minimum vertical spacing.
				for (double y = VerticalMinimum; y < VerticalMaximum; y += VerticalIncrement)
				{
					string textString = ConvertNumberToString(y, VerticalAxisNumericFormatter, VerticalAxisWorkingUnit);
					GeometryRectangle textBoundingBox = TextUtilityLibrary.CalculateBoundingBox(canvasDriver, textString, font, GeometryPoint.Empty, scale, 0.0, HorizontalJustification.Left, VerticalJustification.Bottom,
													   canvasDriver.HorizontalDrawingScale, canvasDriver.VerticalDrawingScale);

					// Abs is taken because the box height can be negative in a y-up frame.
					maxHeight = Math.Max(maxHeight, Math.Abs(textBoundingBox.Height));
				}

				string lastTextString = ConvertNumberToString(VerticalMaximum, VerticalAxisNumericFormatter, VerticalAxisWorkingUnit);
				GeometryRectangle lastTextBoundingBox = TextUtilityLibrary.CalculateBoundingBox(canvasDriver, lastTextString, font, GeometryPoint.Empty, scale, 0.0, HorizontalJustification.Left, VerticalJustification.Bottom,
														   canvasDriver.HorizontalDrawingScale, canvasDriver.VerticalDrawingScale);

				maxHeight = Math.Max(maxHeight, Math.Abs(lastTextBoundingBox.Height));
			}

			// Divides by the Y scale to turn the on-screen text height into grid units, because
			// grid distances are later multiplied by that scale. Callers that position labels pass
			// (1,1), so they get an unscaled height, which they also use as the gap between the
			// line and the text.
			return maxHeight / fitToBoxScale.Y;
		}

		/// <summary> Calculates the max width required to display the text on the horizontal axis. </summary>
		/// <param name="canvasDriver"> The canvas driver to use. </param>
		/// <param name="fitToBoxScale"> The scale to set the display of tick mark labels at to fit to a box. </param>
		/// <returns> The max height required to display the text on the horizontal axis. </returns>
		private double CalculateMaxWidthForTextOnHorizontalAxis(ICanvasDriver canvasDriver, GeometryPoint fitToBoxScale)
		{
			// Find the maximum bounding box in world units needed to display the grid.
			double maxWidth = 0;

			if (m_horizontalIncrement > 0.0)
			{
				Font font = GetFont();
				double fontHeightMultiplier = CanvasLayer.GetTotalTextHeightMultiplier() * TextHeightMultiplier;
				GeometryPoint scale = new GeometryPoint(fontHeightMultiplier, fontHeightMultiplier);
				// This loop walks the stored, un-negated values, which are the values the labels
				// show in either direction.
				for (double x = m_horizontalMinimum; x < m_horizontalMaximum; x += m_horizontalIncrement)
				{
					string textString = ConvertNumberToString(x, HorizontalAxisNumericFormatter, HorizontalAxisWorkingUnit);
					GeometryRectangle boundingBox = TextUtilityLibrary.CalculateBoundingBox(canvasDriver, textString, font, GeometryPoint.Empty, scale, 0.0, HorizontalJustification.Left, VerticalJustification.Bottom,
													   canvasDriver.HorizontalDrawingScale, canvasDriver.VerticalDrawingScale);

					maxWidth = Math.Max(maxWidth, boundingBox.Width);
				}

				string lastTextString = ConvertNumberToString(m_horizontalMaximum, HorizontalAxisNumericFormatter, HorizontalAxisWorkingUnit);
				GeometryRectangle lastBoundingBox = TextUtilityLibrary.CalculateBoundingBox(canvasDriver, lastTextString, font, GeometryPoint.Empty, scale, 0.0, HorizontalJustification.Left, VerticalJustification.Bottom,
														   canvasDriver.HorizontalDrawingScale, canvasDriver.VerticalDrawingScale);

				maxWidth = Math.Max(maxWidth, lastBoundingBox.Width);
			}

			// Same conversion to grid units as the height, using the X scale.
			return maxWidth / fitToBoxScale.X;
		}

		/// <summary> Calculates the minimum horizontal increment that allows the grid to be drawn without any text overlap. </summary>
		/// <param name="canvasDriver"> The canvas driver to be used to determine text size. </param>
		/// <returns> The minimum horizontal increment that allows the grid to be drawn without any text overlap. </returns>
		private double CalculateMinimumHorizontalIncrement(ICanvasDriver canvasDriver)
		{
			GeometryPoint fitToBoxTranslation;
			GeometryPoint fitToBoxScale;
			GetFitToBoxTransformData(out fitToBoxTranslation, out fitToBoxScale);

			double maxWidth = CalculateMaxWidthForTextOnHorizontalAxis(canvasDriver, fitToBoxScale);
			// When right-to-left, both bounds are negated, so the length is taken as a magnitude
			// and the sign of HorizontalIncrement is applied below.
			double minimumLength = Math.Abs(HorizontalMaximum - HorizontalMinimum);

			// The number of labels of maxWidth plus 20% padding that fit across the range. A range
			// of 100 with labels 8 wide gives floor(100 / 9.6) = 10 ticks. When maxWidth is zero,
			// ticks is infinite and dt becomes 0, so Math.Max in Draw keeps the stored increment.
			double ticks = Math.Floor(minimumLength / (maxWidth + HORIZONTAL_TEXT_PADDING_PERCENT * maxWidth));
			// Spacing needed so that the labels do not touch. For 100 / 10 this is 10.
			double dt = minimumLength / ticks;

			// Rounds the spacing up to a whole multiple of the configured increment, so the lines
			// stay on the user's grid. For dt 10 and increment 3 this gives ceiling(3.33) * 3 =
			// 12.
			dt = Math.Ceiling(dt / Math.Abs(HorizontalIncrement)) * HorizontalIncrement;

			return dt;
		}

		/// <summary> Calculates the minimum vertical increment that allows the grid to be drawn without any text overlap. </summary>
		/// <param name="canvasDriver"> The canvas driver to be used to determine text size. </param>
		/// <returns> The minimum vertical increment that allows the grid to be drawn without any text overlap. </returns>
		private double CalculateMinimumVerticalIncrement(ICanvasDriver canvasDriver)
		{
			GeometryPoint fitToBoxTranslation;
			GeometryPoint fitToBoxScale;
			GetFitToBoxTransformData(out fitToBoxTranslation, out fitToBoxScale);

			double maxHeight = CalculateMaxHeightForTextOnVerticalAxis(canvasDriver, fitToBoxScale);
			double minimumLength = VerticalMaximum - VerticalMinimum;

			// Vertical padding is 0%, so labels may sit edge to edge. A range of 50 with labels 4
			// high gives floor(12.5) = 12 ticks, dt 4.17, and with increment 5 the result rounds
			// up to 5.
			double ticks = Math.Floor(minimumLength / (maxHeight + VERTICAL_TEXT_PADDING_PERCENT * maxHeight));
			double dt = minimumLength / ticks;

			// Same rounding as the horizontal case. VerticalIncrement must be non-zero here, or
			// the result is NaN.
			dt = Math.Ceiling(dt / VerticalIncrement) * VerticalIncrement;

			return dt;
		}

		/// <summary> Transforms a point (grid coordinates) to a fit-to-box transform. </summary>
		/// <param name="x"> The x value of the point. </param>
		/// <param name="y"> The y value of the point. </param>
		/// <param name="fitToBoxTranslation"> The translation to move the grid points by to fit to a box. </param>
		/// <param name="fitToBoxScale"> The scale to place the grid point at to fit to a box. </param>
		/// <returns> Transformed point. </returns>
		private GeometryPoint TransformPoint(double x, double y, GeometryPoint fitToBoxTranslation, GeometryPoint fitToBoxScale)
		{
			// Maps grid coordinates into the fit-to-box frame by scaling about (HorizontalMinimum,
			// VerticalMinimum), then shifting by the translation. With min (0,0), scale (2,0.5)
			// and translation (10,5), the point (3,4) becomes (16,7). With the identity transform
			// it returns (x,y) unchanged.
			GeometryPoint point = new GeometryPoint(x, y);
			point.MoveBy(-HorizontalMinimum, -VerticalMinimum);
			point.X *= fitToBoxScale.X;
			point.Y *= fitToBoxScale.Y;
			point.MoveBy(HorizontalMinimum, VerticalMinimum);
			point.MoveBy(fitToBoxTranslation.X, fitToBoxTranslation.Y);
			return point;
		}

		#endregion Methods
	}
}
