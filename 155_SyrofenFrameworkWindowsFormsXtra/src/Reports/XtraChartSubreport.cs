/*
 * Defines a report whose 300-unit detail band holds, at its top-left corner, a 650 by 300
 * WinControlContainer wrapping a TChart of the same size. Both are public fields, so the chart can
 * be set up from outside before printing.
 */
#region Using Directives

using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using global::Steema.TeeChart;

#endregion

namespace Syrofen.Framework.Windows.Forms.XtraReports.Reports
{
	/// <summary>
	/// Chart subreport: the detail band prints the chart control tChart.
	/// </summary>
	public class XtraChartSubreport : XtraReport
	{
		#region Constructors

		public XtraChartSubreport()
		{
			InitializeComponent();
		}

		#endregion Constructors

		#region Fields

		private System.ComponentModel.IContainer components = null;

		public DetailBand Detail;
		public WinControlContainer xrChartContainer;
		public TChart tChart;

		#endregion Fields

		#region Methods

		protected override void Dispose(bool disposing)
		{
			// components stays null, so only base disposal runs.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer generated code

		private void InitializeComponent()
		{
			this.Detail = new DevExpress.XtraReports.UI.DetailBand();
			this.xrChartContainer = new DevExpress.XtraReports.UI.WinControlContainer();
			this.tChart = new global::Steema.TeeChart.TChart();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			// 
			// Detail
			// 
			this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
			this.xrChartContainer});
			this.Detail.Height = 300;
			this.Detail.Name = "Detail";
			this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100);
			this.Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
			// 
			// xrChartContainer
			// 
			this.xrChartContainer.Location = new System.Drawing.Point(0, 0);
			this.xrChartContainer.Name = "xrChartContainer";
			this.xrChartContainer.Size = new System.Drawing.Size(650, 300);
			this.xrChartContainer.WinControl = this.tChart;
			// 
			// tChart
			// 
			this.tChart.Name = "tChart";
			this.tChart.Size = new System.Drawing.Size(650, 300);
			// 
			// XtraChartSubreport
			// 
			this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
			this.Detail});
			this.Version = "8.3";
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
		}

		#endregion

		#endregion Methods
	}
}
