/*
 * Before each series refresh, pins the chart's time axis to a historical override model's start
 * and end times when that model asks for it, and otherwise lets the axis scale itself.
 */
#region Using Directives

using Steema.TeeChart.Styles;
using Syrofen.SCADA.Forms.EditorModel.Import;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Steema.Components;
using Syrofen.Support.Library;

#endregion

namespace Syrofen.SCADA.Forms.UserControls.Import
{
	public class HistoricalOverridesLineChartControl : LineChartControl
	{
		protected override void ApplyCustomSeriesSettingsBeforeRefresh(ref Series series, IGraphSeriesModel graphSeriesModel)
		{
			Chart.Axes.Bottom.Labels.MultiLine = true;

			var historicalOverrideDataGraphModel = GraphModel as HistoricalOverrideDataGraphModel;
			// Other model types become null here and get automatic scaling.
			if (historicalOverrideDataGraphModel != null &&
				historicalOverrideDataGraphModel.NeedsTimeAxisScaleAdjustment)
			{
				var timeAxis = AxisFor(AxisType.Time);

				timeAxis.Automatic = false;
				timeAxis.AutomaticMaximum = false;
				timeAxis.AutomaticMinimum = false;

				timeAxis.Minimum = historicalOverrideDataGraphModel.GraphStartDateTime;
				timeAxis.Maximum = historicalOverrideDataGraphModel.GraphEndDateTime;

				// Returning skips the automatic reset below, keeping the fixed range.
				return;
			}

			// Turns automatic scaling back on, so a fixed range from an earlier refresh does not
			// carry over.
			AxisFor(AxisType.Time).Automatic = true;
		}
	}
}
