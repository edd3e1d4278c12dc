/*
 * Computes the axis line, tickmark and label geometry for one axis interval. It advances a running
 * elementOffset outward past each element it places. The caller passes elementOffset by reference,
 * so after the call it points just beyond the label band. Cross tickmarks are placed by axisOffset
 * only and take no room in that running offset.
 */
using DevExpress.XtraCharts.Native;
using DevExpress.XtraCharts;
using System.Diagnostics;
using DevExpress.Charts.Native;

namespace DevExpress.XtraCharts.Native {
	public class AxisIntervalViewDataCalculator {
		/// <summary>
		/// Gap added to elementOffset just before the labels, and only when labels are visible.
		/// </summary>
		const int axisLabelIndent = 3;
		readonly AxisInterval interval;
		readonly GridAndTextData gridAndTextData;

		AxisGridData GridData { get { return gridAndTextData.GridData; } }
		AxisTextData TextData { get { return gridAndTextData.TextData; } }

		public AxisIntervalViewDataCalculator(AxisInterval interval, GridAndTextData gridAndTextData) {
			this.interval = interval;
			this.gridAndTextData = gridAndTextData;
		}
		AxisIntervalViewData CalculateViewDataInternal(INativeGraphics gr, AxisIntervalMapping mapping, int axisOffset, ref int elementOffset) {
			Axis axis = interval.Axis;

			AxisLineViewDataCalculator axisLineCalculator = new AxisLineViewDataCalculator(axis, axisOffset, elementOffset);
			AxisLineViewData axisLineViewData = axisLineCalculator.CalculateViewData(mapping);
			// Trace with elementOffset 0, thickness 1, tickmark MaxLength 5 and label size 12. The
			// line is at 0 and tickmarks start at 1. Labels start at 1 + 5 + 3 = 9, and the
			// caller's offset ends at 21.
			elementOffset += axis.Thickness;

			TickmarksViewData tickmarksViewData = null;
			TickmarksViewData crossTickmarksViewData = null;
			if (axis.Tickmarks.Visible) {
				TickmarksViewDataCalculator tickmarksCalculator = new TickmarksViewDataCalculator(GridData, axis, axisOffset, elementOffset);
				tickmarksViewData = tickmarksCalculator.CalculateViewData(mapping);
				elementOffset += axis.Tickmarks.MaxLength;
				
				// The cross-tickmarks calculator receives no element offset, and elementOffset is
				// not advanced for them.
				if (axis.Tickmarks.CrossAxis) {
					CrossTickmarksViewDataCalculator crossTickmarksCalculator = new CrossTickmarksViewDataCalculator(GridData, axis, axisOffset);
					crossTickmarksViewData = crossTickmarksCalculator.CalculateViewData(mapping);
				}
			}
			
			AxisLabelViewData axisLabelViewData = null;
			if (axis.Label.Visible) {
				elementOffset += axisLabelIndent;
				AxisLabelViewDataCalculator axisLabelCalculator = new AxisLabelViewDataCalculator(TextData, axis, axisOffset, elementOffset);
				axisLabelViewData = axisLabelCalculator.CalculateViewData(gr, mapping);
				elementOffset += axisLabelViewData.Size;
			}
			
			return new AxisIntervalViewData(axis, axisLineViewData, tickmarksViewData, crossTickmarksViewData, axisLabelViewData);
		}
		public AxisIntervalViewData CalculateViewData(INativeGraphics gr, AxisMapping axisMapping, int axisOffset, ref int elementOffset) {
			AxisIntervalMapping intervalMapping = axisMapping.CreateIntervalMapping(interval);
			if (intervalMapping != null)
				return CalculateViewDataInternal(gr, intervalMapping, axisOffset, ref elementOffset);
			// elementOffset is left unchanged on this path.
			Debug.Fail("AxisIntervalMapping for AxisInterval doesn't exist.");
			return null;
		}
	}
}
