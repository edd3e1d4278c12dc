/*
 * Holds the computed geometry of one axis interval and turns it into drawing commands.
 * AxisIntervalViewData carries the axis line, tickmarks, cross tickmarks and labels. It can let
 * each of them widen a LimitsCorrection and can gather their commands into one container.
 * AxisIntervalExtraViewData carries grid lines and interlaced areas from
 * AxisIntervalExtraViewDataCalculator and exposes a separate command for each kind.
 */
using System.Collections.Generic;
using DevExpress.Charts.Native;

namespace DevExpress.XtraCharts.Native {
	public class AxisIntervalViewData {
		readonly Axis axis;
		readonly AxisLineViewData lineViewData;
		readonly TickmarksViewData tickmarksViewData;
		readonly TickmarksViewData crossTickmarksViewData;
		readonly AxisLabelViewData labelViewData;

		public AxisIntervalViewData(Axis axis, AxisLineViewData lineViewData, TickmarksViewData tickmarksViewData, TickmarksViewData crossTickmarksViewData, AxisLabelViewData labelViewData) {
			this.axis = axis;
			this.lineViewData = lineViewData;
			this.tickmarksViewData = tickmarksViewData;
			this.crossTickmarksViewData = crossTickmarksViewData;
			this.labelViewData = labelViewData;
		}
		/// <summary>
		/// The line data is always consulted. Tickmarks, cross tickmarks and label are null when
		/// hidden and are skipped.
		/// </summary>
		public void CalculateDiagramBoundsCorrection(LimitsCorrection correction) {
			lineViewData.CalculateDiagramBoundsCorrection(correction);
			if (tickmarksViewData != null)
				tickmarksViewData.CalculateDiagramBoundsCorrection(correction);
			if (crossTickmarksViewData != null)
				crossTickmarksViewData.CalculateDiagramBoundsCorrection(correction);
			if (labelViewData != null)
				labelViewData.CalculateDiagramBoundsCorrection(correction);
		}
		public GraphicsCommand CreateGraphicsCommand() {
			// Children are added in the order line, tickmarks, cross tickmarks, label. The line
			// command is always added; the others are added only when their data exists. Both
			// tickmark sets are drawn by the same Tickmarks object.
			GraphicsCommand command = new ContainerGraphicsCommand();
			command.AddChildCommand(axis.CreateLineGraphicsCommand(lineViewData));
			if (tickmarksViewData != null)
				command.AddChildCommand(axis.Tickmarks.CreateGraphicsCommand(tickmarksViewData));
			if (crossTickmarksViewData != null)
				command.AddChildCommand(axis.Tickmarks.CreateGraphicsCommand(crossTickmarksViewData));
			if (labelViewData != null)
				command.AddChildCommand(axis.Label.CreateGraphicsCommand(labelViewData));
			return command;
		}
	}

	public class AxisIntervalExtraViewData {
		readonly Axis axis;
		readonly IEnumerable<GridLineViewData> majorGridLinesViewData;
		readonly IEnumerable<GridLineViewData> minorGridLinesViewData;
		readonly IEnumerable<ZPlaneRectangle> interlacedAreas;

		public AxisIntervalExtraViewData(Axis axis, IEnumerable<GridLineViewData> majorGridLinesViewData, IEnumerable<GridLineViewData> minorGridLinesViewData, IEnumerable<ZPlaneRectangle> interlacedAreas) {
			this.axis = axis;
			this.majorGridLinesViewData = majorGridLinesViewData;
			this.minorGridLinesViewData = minorGridLinesViewData;
			this.interlacedAreas = interlacedAreas;
		}
		/// <summary>
		/// A container is returned even when both lists are null, so hidden grid lines yield an
		/// empty command rather than null.
		/// </summary>
		public GraphicsCommand CreateGridLinesGraphicsCommand(GridLinesAppearance appearance) {
			GraphicsCommand command = new ContainerGraphicsCommand();
			if (majorGridLinesViewData != null)
				command.AddChildCommand(axis.GridLines.CreateMajorGraphicsCommand(majorGridLinesViewData, appearance));
			if (minorGridLinesViewData != null)
				command.AddChildCommand(axis.GridLines.CreateMinorGraphicsCommand(minorGridLinesViewData, appearance));
			return command;
		}
		/// <summary>
		/// Unlike the grid-lines command, this returns null when interlacing was not calculated, so
		/// callers must check for it.
		/// </summary>
		public GraphicsCommand CreateInterlacedGraphicsCommand() {
			return (interlacedAreas != null) ? axis.CreateInterlacedGraphicsCommand(interlacedAreas) : null;
		}
	}
}
