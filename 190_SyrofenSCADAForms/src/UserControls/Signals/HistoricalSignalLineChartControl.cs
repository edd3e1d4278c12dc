/*
 * Line chart whose only change to the base LineChartControl is enabling multi-line labels on the
 * bottom axis.
 */
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Steema.Components;

namespace Syrofen.SCADA.Forms.UserControls.Signals
{
	public partial class HistoricalSignalLineChartControl : LineChartControl
	{
		public HistoricalSignalLineChartControl()
		{
			InitializeComponent();
		}

		protected override void ApplyCustomGraphSettings()
		{
			Chart.Axes.Bottom.Labels.MultiLine = true;
		}
	}
}
