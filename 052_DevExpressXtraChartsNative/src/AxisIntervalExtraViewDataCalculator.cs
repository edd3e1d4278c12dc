/*
 * Builds the screen geometry for one axis interval's grid lines and interlaced stripes. It
 * converts values from the shared GridAndTextData through an AxisIntervalMapping that the axis
 * mapping creates for the interval. CalculateViewData gets that mapping first. It computes major
 * lines only when grid lines are visible, minor lines only when the minor flag is also set, and
 * stripes only when the axis is interlaced. Anything skipped is passed to
 * AxisIntervalExtraViewData as null.
 */
using System.Collections.Generic;
using DevExpress.XtraCharts.Native;
using DevExpress.Charts.Native;
using System.Diagnostics;

namespace DevExpress.XtraCharts.Native {
	public class AxisIntervalExtraViewDataCalculator {
		readonly AxisInterval interval;
		readonly GridAndTextData gridAndTextData;

		AxisGridData GridData { get { return gridAndTextData.GridData; } }

		public AxisIntervalExtraViewDataCalculator(AxisInterval interval, GridAndTextData gridAndTextData) {
			this.interval = interval;
			this.gridAndTextData = gridAndTextData;
		}
		IEnumerable<GridLineViewData> CalculateGridLinesViewData(AxisIntervalMapping mapping, IEnumerable<double> values) {
			List<GridLineViewData> allLines = new List<GridLineViewData>();
			foreach (double value in values) {
				double valueOnAxis = (double)value;
				// Each grid value becomes a segment spanning the mapping from its near side to its
				// far side at that axis coordinate, with both offsets zero.
				DiagramPoint nearEnd = MappingHelper.GetNearScreenPoint(mapping, valueOnAxis, 0, 0);
				DiagramPoint farEnd = MappingHelper.GetFarScreenPoint(mapping, valueOnAxis, 0, 0);
				allLines.Add(new GridLineViewData(nearEnd, farEnd));
			}
			return allLines;
		}
		/// <summary>
		/// A band starting below the interval minimum is opened to negative infinity, and one
		/// ending above the maximum to positive infinity. Example: limits 0..10 turn band -2..3
		/// into -inf..3, while 4..12 becomes 4..+inf.
		/// </summary>
		void NormalizeInterlaceValues(ref double value1, ref double value2) {
			if (value1 < interval.Limits.Min)
				value1 = double.NegativeInfinity;
			if (value2 > interval.Limits.Max)
				value2 = double.PositiveInfinity;
		}
		IEnumerable<ZPlaneRectangle> CalculateInterlacedAreas(AxisIntervalMapping mapping, IEnumerable<InterlacedData> interlacedData) {
			List<ZPlaneRectangle> list = new List<ZPlaneRectangle>();
			foreach (InterlacedData data in interlacedData) {
				double value1 = data.Near;
				double value2 = data.Far;
				// Bands whose Near is not below Far, including zero-width ones, produce no
				// rectangle.
				if (value1 < value2) {
					NormalizeInterlaceValues(ref value1, ref value2);
					DiagramPoint nearEnd = MappingHelper.GetNearScreenPoint(mapping, value1, 0, 0);
					DiagramPoint farEnd = MappingHelper.GetFarScreenPoint(mapping, value2, 0, 0);
					list.Add(new ZPlaneRectangle(nearEnd, farEnd));
				}
			}
			return list;
		}
		AxisIntervalExtraViewData CalculateViewDataInternal(INativeGraphics gr, AxisIntervalMapping mapping) {
			IEnumerable<GridLineViewData> majorGridLinesViewData = null;
			IEnumerable<GridLineViewData> minorGridLinesViewData = null;
			Axis axis = interval.Axis;
			if (axis.GridLines.Visible) {
				majorGridLinesViewData = CalculateGridLinesViewData(mapping, GridData.Values);
				if (axis.GridLines.MinorVisible)
					minorGridLinesViewData = CalculateGridLinesViewData(mapping, GridData.MinorValues);
			}
			IEnumerable<ZPlaneRectangle> interlacedAreas = null;
			if (axis.Interlaced) {
				interlacedAreas = CalculateInterlacedAreas(mapping, GridData.InterlacedData);
			}
			return new AxisIntervalExtraViewData(axis, majorGridLinesViewData, minorGridLinesViewData, interlacedAreas);
		}
		public AxisIntervalExtraViewData CalculateViewData(INativeGraphics gr, AxisMapping axisMapping) {
			AxisIntervalMapping intervalMapping = axisMapping.CreateIntervalMapping(interval);
			if (intervalMapping != null)
				return CalculateViewDataInternal(gr, intervalMapping);
			// A missing interval mapping is reported by Debug.Fail in debug builds, and the caller
			// receives null.
			Debug.Fail("AxisIntervalMapping for AxisInterval doesn't exist.");
			return null;
		}
	}
}
