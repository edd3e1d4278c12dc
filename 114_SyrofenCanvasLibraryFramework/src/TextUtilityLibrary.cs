/*
 * Computes text geometry for canvas drawing and DXF export: a rotated, justified box around
 * measured text, its axis-aligned bounding rectangle, and one DXF text record per line.
 * CalculateBoundingBox chains the box and rectangle helpers, and the box builder relies on the
 * justification offset. Rotation happens while Y is stretched by the horizontal-to-vertical
 * drawing-scale ratio, and the stretch is undone afterwards.
 */
using System;
using System.Drawing;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Units;

namespace Syrofen.CanvasLibrary.Framework
{
	static class TextUtilityLibrary
	{
		#region Utility Methods

		public static GeometryPoint[] CalculateOrientedBoxPoints(ICanvasDriver canvasDriver, string text, Font font, GeometryPoint location, GeometryPoint scale, double rotation, HorizontalJustification horizontalJustification, VerticalJustification verticalJustification, double horizontalDrawingScale, double verticalDrawingScale)
		{
			GeometryPoint[] retVal = new GeometryPoint[5];
			// The measured size is multiplied by the driver's base scale for the font before the
			// box is built.
			GeometryPoint size = canvasDriver.StringDriver.MeasureString(text, font);
			GeometryPoint baseScale = canvasDriver.GetBaseScaleForFont(font);
			size.X *= baseScale.X;
			size.Y *= baseScale.Y;

			GeometryPoint offsetFromBottomLeft = CalculateOffsetForJustificationFromBottomLeft(size, horizontalJustification, verticalJustification);

			// Corners run counter-clockwise from bottom-left, and a fifth point repeats the first
			// to close the ring. For example, size (10,2) with Center and Middle at (0,0) gives
			// (-5,-1), (5,-1), (5,1), (-5,1).
			retVal[0] = new GeometryPoint(location.X - offsetFromBottomLeft.X, location.Y - offsetFromBottomLeft.Y);
			retVal[1] = new GeometryPoint(location.X + size.X - offsetFromBottomLeft.X, location.Y - offsetFromBottomLeft.Y);
			retVal[2] = new GeometryPoint(location.X + size.X - offsetFromBottomLeft.X, location.Y + size.Y - offsetFromBottomLeft.Y);
			retVal[3] = new GeometryPoint(location.X - offsetFromBottomLeft.X, location.Y + size.Y - offsetFromBottomLeft.Y);
			retVal[4] = retVal[0];

			// Y is stretched by the scale ratio before rotating and compressed afterwards, so the
			// rotation angle applies in the stretched space. The text scale is applied last, about
			// the location.
			retVal = MathLibrary.ScalePolygon(retVal, 1.0, horizontalDrawingScale / verticalDrawingScale, location);
			retVal = MathLibrary.RotatePolygon(retVal, rotation, location);
			retVal = MathLibrary.ScalePolygon(retVal, 1.0, verticalDrawingScale / horizontalDrawingScale, location);
			retVal = MathLibrary.ScalePolygon(retVal, scale.X, scale.Y, location);

			return retVal;
		}

		public static GeometryRectangle CalculateBoundingBoxFromOrientedBoxPoints(ICanvasDriver canvasDriver, GeometryPoint[] orientedBoxPoints)
		{
			// Only the first four points are read, because the fifth repeats the first.
			double left = MathLibrary.Min(orientedBoxPoints[0].X, orientedBoxPoints[1].X, orientedBoxPoints[2].X, orientedBoxPoints[3].X);
			double right = MathLibrary.Max(orientedBoxPoints[0].X, orientedBoxPoints[1].X, orientedBoxPoints[2].X, orientedBoxPoints[3].X);
			double bottom = MathLibrary.Min(orientedBoxPoints[0].Y, orientedBoxPoints[1].Y, orientedBoxPoints[2].Y, orientedBoxPoints[3].Y);
			double top = MathLibrary.Max(orientedBoxPoints[0].Y, orientedBoxPoints[1].Y, orientedBoxPoints[2].Y, orientedBoxPoints[3].Y);
			GeometryRectangle boundingBox = GeometryRectangle.FromLTRB(left, top, right, bottom);
			return boundingBox;
		}

		public static GeometryPoint CalculateOffsetForJustificationFromBottomLeft(GeometryPoint textSize, HorizontalJustification horizontalJustification, VerticalJustification verticalJustification)
		{
			GeometryPoint retVal = GeometryPoint.Empty;
			// Left, Bottom and any unlisted value leave that component at zero, which makes the
			// location the bottom-left corner along that axis.
			switch (horizontalJustification)
			{
				case HorizontalJustification.Center:
					retVal.X = 0.5 * textSize.X;
					break;
				case HorizontalJustification.Right:
					retVal.X = textSize.X;
					break;
			}
			switch (verticalJustification)
			{
				case VerticalJustification.Middle:
					retVal.Y = 0.5 * textSize.Y;
					break;
				case VerticalJustification.Top:
					retVal.Y = textSize.Y;
					break;
			}
			return retVal;
		}

		public static GeometryRectangle CalculateBoundingBox(ICanvasDriver canvasDriver, string text, Font font, GeometryPoint location, GeometryPoint scale, double rotation, HorizontalJustification horizontalJustification, VerticalJustification verticalJustification, double horizontalDrawingScale, double verticalDrawingScale)
		{
			GeometryPoint[] orientedBoxPoints = CalculateOrientedBoxPoints(canvasDriver, text, font, location, scale, rotation, horizontalJustification, verticalJustification, horizontalDrawingScale, verticalDrawingScale);
			return CalculateBoundingBoxFromOrientedBoxPoints(canvasDriver, orientedBoxPoints);
		}

		public static SingleLineTextDXFData[] BreakUpTextIntoSingleLinesForDXF(ICanvasDriver canvasDriver, string text, GeometryPoint location, DrawingColor color, GeometryPoint scale, double rotation, HorizontalJustification horizontalJustification, VerticalJustification verticalJustification, GenericGetOneObjectWithOneParameterEventHandler<HorizontalJustification, int> convertHorizontalJustificationToDXFValueDelegate, GenericGetOneObjectWithOneParameterEventHandler<VerticalJustification, int> convertVerticalJustificationToDXFValueDelegate, double lineSpacingPercent, Unit verticalLengthUnit)
		{
			double ratio = (canvasDriver.HorizontalDrawingScale / canvasDriver.VerticalDrawingScale);
			// Location Y is multiplied by the scale ratio, as the polyline export does for its
			// vertices.
			location.Y *= ratio;
			string[] labelArray = text.Split(new char[] { '\n' });
			SingleLineTextDXFData[] retVal;
			if (labelArray != null && labelArray.Length > 0)
			{
				int dxfColor = ColorIndexLookupMapManager.Current.ConvertDrawingColorToDXFColor(color);
				double actualScale = Math.Max(scale.X, scale.Y) * canvasDriver.HorizontalDrawingScale / canvasDriver.VerticalDrawingScale;
				int dxfHorizontalJustificationValue = convertHorizontalJustificationToDXFValueDelegate(horizontalJustification);
				int dxfVerticalJustificationValue = convertVerticalJustificationToDXFValueDelegate(verticalJustification);
				// The text height is the driver's base height in inches, converted to feet, times
				// the vertical drawing scale, and then expressed in the vertical unit. Each line
				// step is that height plus lineSpacingPercent of it.
				double textHeight = verticalLengthUnit.ConvertFrom(Unit.Feet.ConvertFrom(canvasDriver.BaseTextHeightInInches, Unit.Inches) * canvasDriver.VerticalDrawingScale, Unit.Feet);
				double lineSpacing = lineSpacingPercent * textHeight;
				GeometryPoint[] points = new GeometryPoint[labelArray.Length];
				for (int i = 0; i < labelArray.Length; i++)
				{
					// Let pitch p = textHeight + lineSpacing. With three lines, Bottom places them
					// at +2p, +p, 0 from the location, Top at 0, -p, -2p, and Middle at +p, 0, -p.
					// Four Middle lines sit at +1.5p, +0.5p, -0.5p, -1.5p.
					switch (verticalJustification)
					{
						case VerticalJustification.Bottom:
							points[i] = new GeometryPoint(location.X, ((labelArray.Length - 1 - i) * (textHeight + lineSpacing)) + location.Y);
							break;
						case VerticalJustification.Middle:
							if (labelArray.Length % 2 == 0)
							{
								points[i] = new GeometryPoint(location.X, location.Y + (((labelArray.Length / 2 - 1) - i) * (textHeight + lineSpacing) + (0.5 * (textHeight + lineSpacing))));
							}
							else
							{
								points[i] = new GeometryPoint(location.X, location.Y + (((labelArray.Length / 2) - i) * (textHeight + lineSpacing)));
							}
							break;
						case VerticalJustification.Top:
							points[i] = new GeometryPoint(location.X, location.Y - (i * (textHeight + lineSpacing)));
							break;
						default:
							points[i] = location;
							break;
					}
				}
				// Line positions are rotated and then scaled about the location, so the block of
				// lines turns and grows as one.
				for (int i = 0; i < points.Length; i++)
				{
					points[i] = MathLibrary.RotatePoint(points[i], rotation, location);
					points[i] = MathLibrary.ScalePoint(points[i], actualScale, actualScale, location);
				}
				retVal = new SingleLineTextDXFData[points.Length];
				for (int i = 0; i < points.Length; i++)
				{
					// Each record's height uses the same product as the positions: the larger of
					// the two scales times the ratio.
					retVal[i] = new SingleLineTextDXFData(labelArray[i], points[i].X, points[i].Y, dxfColor, textHeight * Math.Max(scale.X, scale.Y) * canvasDriver.HorizontalDrawingScale / canvasDriver.VerticalDrawingScale, rotation, dxfHorizontalJustificationValue, dxfVerticalJustificationValue);
				}
			}
			else
			{
				retVal = new SingleLineTextDXFData[] { };
			}
			return retVal;
		}

		#endregion
	}
}
