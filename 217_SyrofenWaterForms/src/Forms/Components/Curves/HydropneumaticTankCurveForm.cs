using System.Drawing;
using System.Windows.Forms;
using Steema.TeeChart;
using Steema.TeeChart.Styles;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Forms.Components.Curves
{
	/// <summary>
	/// A hydropneumatic tank's pressure against its liquid volume (its caller is the water action
	/// that the core's PressureHeadVolumeCurve command runs): one line of the points the water
	/// engine's gas-law curve gives, in its units, pounds per square inch and cubic feet.
	/// </summary>
	public class HydropneumaticTankCurveForm : Form
	{
		public HydropneumaticTankCurveForm(string tankLabel, double[] volumes, double[] pressures)
		{
			Text = TextManager.Current["HydropneumaticTankCurveForm", tankLabel];
			ClientSize = new Size(520, 360);
			StartPosition = FormStartPosition.CenterParent;

			Chart = new TChart();
			Chart.Dock = DockStyle.Fill;
			Chart.Legend.Visible = false;
			Chart.Header.Text = tankLabel;
			Chart.Axes.Bottom.Title.Text = TextManager.Current["HydropneumaticTankCurveVolumeAxis"];
			Chart.Axes.Left.Title.Text = TextManager.Current["HydropneumaticTankCurvePressureAxis"];
			Line curve = new Line();
			for (int i = 0; i < volumes.Length; i++)
			{
				curve.Add(volumes[i], pressures[i]);
			}
			Chart.Series.Add(curve);
			Controls.Add(Chart);
		}

		public TChart Chart { get; private set; }
	}
}
