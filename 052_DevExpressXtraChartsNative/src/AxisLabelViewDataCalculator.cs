/*
 * Lays out the axis labels of one interval. Every primary and staggered string is measured to size
 * the label band. One rotated text painter is built per item at its axis position, and scrolling
 * extents are recorded when scrolling is enabled. Staggered items form a second row, pushed
 * outward by the primary row's size including an indent. The combined size is returned in
 * AxisLabelViewData, and the interval calculator adds it to its running offset.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.XtraCharts;
using DevExpress.Charts.Native;
using DevExpress.XtraCharts.Native;

namespace DevExpress.XtraCharts.Native {
	public class AxisLabelViewDataCalculator : AxisElementViewDataCalculator {
		/// <summary>
		/// Spacing between the primary and staggered rows, added only when staggered strings exist.
		/// </summary>
		const int staggeredIndent = 2;
		readonly AxisTextData textData;
		readonly NearTextPosition position;

		AxisLabel Label { get { return Axis.Label; } }

		public AxisLabelViewDataCalculator(AxisTextData textData, Axis axis, int axisOffset, int elementOffset)
			: base(axis, axisOffset, elementOffset, AxisElementDirection.Outside) {
			this.textData = textData;
			// Read once here because every painter this instance builds uses the same position.
			this.position = Axis.GetNearTextPosition();
		}
		RotatedTextPainterNearLine CreatePainter(INativeGraphics gr, DiagramPoint location, string text) {
			// Text is measured with the label font, and the painter is anchored at the point
			// converted to Point and rotated by Label.Angle.
			return new RotatedTextPainterNearLine((Point)location, text, gr.MeasureString(text, new NativeFont(Label.Font)), Label, position, (float)Label.Angle, false);
		}
		IEnumerable<RotatedTextPainterNearLine> CalculateItemPainters(INativeGraphics gr, AxisIntervalMapping mapping, AxisTextItem[] textItems, int offset) {
			List<RotatedTextPainterNearLine> result = new List<RotatedTextPainterNearLine>();
			foreach (AxisTextItem textItem in textItems) {
				DiagramPoint location = GetScreenPoint(mapping, textItem.Value, 0, offset);
				result.Add(CreatePainter(gr, location, textItem.Text));
			}
			return result;
		}
		/// <summary>
		/// Each string's painter is placed at the origin because only the extent of its bounds is
		/// used.
		/// </summary>
		IEnumerable<Rectangle> CalculateAllBounds(INativeGraphics gr, string[] allTexts) {
			List<Rectangle> result = new List<Rectangle>();
			foreach (string text in allTexts) {
				RotatedTextPainterNearLine painter = CreatePainter(gr, DiagramPoint.Zero, text);
				result.Add(painter.RoundedBounds);
			}
			return result;
		}
		/// <summary>
		/// Keeps the largest extent Axis.GetTextSize reports; with no strings the result is 0, so
		/// an empty staggered row adds nothing.
		/// </summary>
		int CalculateSize(IEnumerable<Rectangle> allBounds) {
			int maxSize = 0;
			foreach (Rectangle bounds in allBounds)
				maxSize = Math.Max(maxSize, Axis.GetTextSize(bounds));
			return maxSize;
		}
		Rectangle CalculateMaxRect(IEnumerable<Rectangle> allBounds) {
			// Starting from Rectangle.Empty makes the union include the origin, the same point the
			// bounds were measured from.
			Rectangle maxRect = Rectangle.Empty;
			foreach (Rectangle bounds in allBounds)
				maxRect = Rectangle.Union(maxRect, bounds);
			return maxRect;
		}
		AxisLabelScrollingData CalculateScrollingData(IEnumerable<Rectangle> allPrimaryBounds, IEnumerable<Rectangle> allStaggeredBounds, AxisIntervalMapping mapping, int offset) {
			if (!EnableScrolling)
				return null;
			// The infinite values give the interval's screen ends, at offset 0 for the primary row
			// and at the staggered offset for the second row.
			Point firstPointForPrimaryLabels = (Point)GetScreenPoint(mapping, double.NegativeInfinity, 0, 0);
			Point lastPointForPrimaryLabels = (Point)GetScreenPoint(mapping, double.PositiveInfinity, 0, 0);
			Point firstPointForStaggeredLabels = (Point)GetScreenPoint(mapping, double.NegativeInfinity, 0, offset);
			Point lastPointForStaggeredLabels = (Point)GetScreenPoint(mapping, double.PositiveInfinity, 0, offset);
			Rectangle maxRectForPrimaryLabels = CalculateMaxRect(allPrimaryBounds);
			Rectangle maxRectForStaggeredLabels = CalculateMaxRect(allStaggeredBounds);
			return new AxisLabelScrollingData(firstPointForPrimaryLabels, lastPointForPrimaryLabels, firstPointForStaggeredLabels, lastPointForStaggeredLabels, maxRectForPrimaryLabels, maxRectForStaggeredLabels);
		}
		public AxisLabelViewData CalculateViewData(INativeGraphics gr, AxisIntervalMapping mapping) {
			IEnumerable<Rectangle> allPrimaryBounds = CalculateAllBounds(gr, textData.PrimaryStrings);
			IEnumerable<Rectangle> allStaggeredBounds = CalculateAllBounds(gr, textData.StaggeredStrings);
			int primarySize = CalculateSize(allPrimaryBounds);
			// Example: largest primary size 14 with staggered strings present gives primarySize
			// 16. Staggered items are then placed at offset 16, and a staggered size of 14 makes
			// the total 30.
			if (textData.StaggeredStrings.Length > 0)
				primarySize += staggeredIndent;
			int secondarySize = CalculateSize(allStaggeredBounds);

			List<RotatedTextPainterNearLine> itemPainters = new List<RotatedTextPainterNearLine>();
			itemPainters.AddRange(CalculateItemPainters(gr, mapping, textData.PrimaryItems, 0));
			itemPainters.AddRange(CalculateItemPainters(gr, mapping, textData.StaggeredItems, primarySize));

			AxisLabelScrollingData scrollingData = CalculateScrollingData(allPrimaryBounds, allStaggeredBounds, mapping, primarySize);
			
			return new AxisLabelViewData(itemPainters, primarySize + secondarySize, scrollingData);
		}
	}
}
