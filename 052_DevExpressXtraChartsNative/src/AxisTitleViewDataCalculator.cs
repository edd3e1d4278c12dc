/*
 * Places an axis title for one interval. It picks an axis coordinate from the title alignment and
 * shifts near or far titles along the axis by half their width. It then builds a rotated painter
 * outward from the axis. The result holds the painter, bounds flattened along the axis for diagram
 * correction, and the title size across the axis.
 */
using System;
using System.Drawing;
using DevExpress.Charts.Native;

namespace DevExpress.XtraCharts.Native {
	public class AxisTitleViewDataCalculator : AxisElementViewDataCalculator {
		AxisTitle Title { get { return Axis.Title; } }

		public AxisTitleViewDataCalculator(Axis axis, int axisOffset, int elementOffset)
			: base(axis, axisOffset, elementOffset, AxisElementDirection.Outside) {
		}
		RotatedTextPainterNearLine CreatePainter(INativeGraphics gr, Point location, int angle, NearTextPosition nearTextPosition) {
			return new RotatedTextPainterNearLine(location, Title.Text, gr.MeasureString(Title.Text, new NativeFont(Title.Font)),
				Title, nearTextPosition, (float)angle, false);
		}
		/// <summary>
		/// Near and far use infinite values for the interval's ends, while center uses the
		/// midpoint, so limits 10..30 give 20. Any other alignment throws.
		/// </summary>
		double CalculateLocationOnAxis(AxisIntervalMapping mapping) {
			switch (Title.Alignment) { 
				case StringAlignment.Near:
					return double.NegativeInfinity;
				case StringAlignment.Far:
					return double.PositiveInfinity;
				case StringAlignment.Center:
					return mapping.Limits.Min + mapping.Limits.Delta / 2d;
				default:
					throw new DefaultSwitchException();
			}
		}
		/// <summary>
		/// The title is measured unrotated at the origin, and half its width is floored. The value
		/// is positive for near alignment and negated for far, so a width of 41 gives 20 or -20.
		/// </summary>
		int CalculateOffsetOnAxis(INativeGraphics gr) {
			if (Title.Alignment == StringAlignment.Center)
				return 0;
			RotatedTextPainterNearLine painter = CreatePainter(gr, Point.Empty, 0, 0);
			Rectangle bounds = painter.RoundedBounds;
			int offset = (int)Math.Floor(bounds.Width / 2d);
			if (Title.Alignment == StringAlignment.Far)
				offset = -offset;
			return offset;
		}
		/// <summary>
		/// The extent along the axis is zeroed (height when vertical, width otherwise), so only the
		/// depth away from the axis affects bounds correction.
		/// </summary>
		Rectangle CalculateBoundsForCorrection(Rectangle bounds) {
			if (Axis.Vertical)
				bounds.Height = 0;
			else
				bounds.Width = 0;
			return bounds;
		}
		public AxisTitleViewData CalculateViewData(INativeGraphics gr, AxisIntervalMapping mapping) {
			double locationOnAxis = CalculateLocationOnAxis(mapping);
			int offsetOnAxis = CalculateOffsetOnAxis(gr);
			DiagramPoint location = GetScreenPoint(mapping, locationOnAxis, offsetOnAxis, 0);
			int angle = Axis.GetAxisTitleActualAngle();
			NearTextPosition nearTextPosition = Axis.GetNearTextPosition();
			RotatedTextPainterNearLine painter = CreatePainter(gr, (Point)location, angle, nearTextPosition);
			Rectangle bounds = painter.RoundedBounds;
			Rectangle boundsForCorrection = CalculateBoundsForCorrection(bounds);
			int size = Axis.GetTextSize(bounds);
			return new AxisTitleViewData(painter, boundsForCorrection, size);
		}
	}
}
