/*
 * Builds a report with one detail band that holds four chart containers (time series, scatter, bar
 * and line), all placed at the same origin with the same 650 by 333 size and all hidden at start.
 * Each container wraps one chart control and is drawn as a bitmap. The containers are public
 * fields, while the charts they wrap are private. Most chart properties are read from the class's
 * resources.
 */
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using System.Diagnostics.CodeAnalysis;
using Syrofen.Framework.Windows.Forms.Steema.Components;
using Steema.TeeChart;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Reports
{
	/// <summary>
	/// Subreport hosting line, bar, scatter and time series chart controls.
	/// </summary>
	public class XtraGraphSubreport : DevExpress.XtraReports.UI.XtraReport
	{
		/// <summary>
		/// Band height 338 fits the 333-high containers; KeepTogether is set on it.
		/// </summary>
		private DevExpress.XtraReports.UI.DetailBand Detail;
		private Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl lineChartControl;
		/// <summary>
		/// Reference to LineChartControl.
		/// </summary>
		public DevExpress.XtraReports.UI.WinControlContainer winControlContainerLineGraph;
        private BarChartControl barChartControl;
		/// <summary>
		/// Reference to BarChartControl.
		/// </summary>
		public DevExpress.XtraReports.UI.WinControlContainer winControlContainerBar;
        /// <summary>
        /// Typed as TimeInstancedChartControlBase, unlike the other three concrete chart types.
        /// </summary>
        private TimeInstancedChartControlBase timeInstancedChartControl;
        private ScatterChartControl scatterChartControl;
		/// <summary>
		/// Reference to ScatterChartControl.
		/// </summary>
		public DevExpress.XtraReports.UI.WinControlContainer winControlContainerScatter;
		/// <summary>
		/// Reference to TimeInstancedChartControl.
		/// </summary>
		public DevExpress.XtraReports.UI.WinControlContainer winControlContainerTimeSeries;
		private System.ComponentModel.Container components;

		#region Constructors

		public XtraGraphSubreport()
		{
			// Every chart starts with a null GraphModel and null settings streams.
			InitializeComponent();
		}

		#endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on explicit disposal.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(XtraGraphSubreport));
			this.Detail = new DevExpress.XtraReports.UI.DetailBand();
			this.winControlContainerTimeSeries = new DevExpress.XtraReports.UI.WinControlContainer();
			this.timeInstancedChartControl = new Syrofen.Framework.Windows.Forms.Steema.Components.TimeInstancedChartControlBase();
			this.winControlContainerScatter = new DevExpress.XtraReports.UI.WinControlContainer();
			this.scatterChartControl = new Syrofen.Framework.Windows.Forms.Steema.Components.ScatterChartControl();
			this.winControlContainerBar = new DevExpress.XtraReports.UI.WinControlContainer();
			this.barChartControl = new Syrofen.Framework.Windows.Forms.Steema.Components.BarChartControl();
			this.winControlContainerLineGraph = new DevExpress.XtraReports.UI.WinControlContainer();
			this.lineChartControl = new Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			// 
			// Detail
			// 
			this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
																																								this.winControlContainerTimeSeries,
																																								this.winControlContainerScatter,
																																								this.winControlContainerBar,
																																								this.winControlContainerLineGraph});
			this.Detail.Height = 338;
			this.Detail.KeepTogether = true;
			this.Detail.Name = "Detail";
			// 
			// winControlContainerTimeSeries
			// 
			this.winControlContainerTimeSeries.DrawMethod = DevExpress.XtraReports.UI.WinControlDrawMethod.DrawToBitmap;
			this.winControlContainerTimeSeries.Location = new System.Drawing.Point(0, 0);
			this.winControlContainerTimeSeries.Name = "winControlContainerTimeSeries";
			this.winControlContainerTimeSeries.Size = new System.Drawing.Size(650, 333);
			this.winControlContainerTimeSeries.Visible = false;
			this.winControlContainerTimeSeries.WinControl = this.timeInstancedChartControl;
			// 
			// timeInstancedChartControl
			// 
			this.timeInstancedChartControl.AccessibleDescription = resources.GetString("timeInstancedChartControl.AccessibleDescription");
			this.timeInstancedChartControl.AccessibleName = resources.GetString("timeInstancedChartControl.AccessibleName");
			this.timeInstancedChartControl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("timeInstancedChartControl.Anchor")));
			this.timeInstancedChartControl.AutoScroll = ((bool)(resources.GetObject("timeInstancedChartControl.AutoScroll")));
			this.timeInstancedChartControl.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("timeInstancedChartControl.AutoScrollMargin")));
			this.timeInstancedChartControl.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("timeInstancedChartControl.AutoScrollMinSize")));
			this.timeInstancedChartControl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("timeInstancedChartControl.BackgroundImage")));
			this.timeInstancedChartControl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("timeInstancedChartControl.Dock")));
			this.timeInstancedChartControl.Enabled = ((bool)(resources.GetObject("timeInstancedChartControl.Enabled")));
			this.timeInstancedChartControl.FactorySettingsStream = null;
			this.timeInstancedChartControl.Font = ((System.Drawing.Font)(resources.GetObject("timeInstancedChartControl.Font")));
			this.timeInstancedChartControl.GraphModel = null;
			this.timeInstancedChartControl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("timeInstancedChartControl.ImeMode")));
			this.timeInstancedChartControl.Location = ((System.Drawing.Point)(resources.GetObject("timeInstancedChartControl.Location")));
			this.timeInstancedChartControl.Name = "timeInstancedChartControl";
			this.timeInstancedChartControl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("timeInstancedChartControl.RightToLeft")));
			this.timeInstancedChartControl.SettingsStream = null;
			this.timeInstancedChartControl.Size = ((System.Drawing.Size)(resources.GetObject("timeInstancedChartControl.Size")));
			this.timeInstancedChartControl.TabIndex = ((int)(resources.GetObject("timeInstancedChartControl.TabIndex")));
			this.timeInstancedChartControl.Visible = ((bool)(resources.GetObject("timeInstancedChartControl.Visible")));
			// 
			// winControlContainerScatter
			// 
			this.winControlContainerScatter.DrawMethod = DevExpress.XtraReports.UI.WinControlDrawMethod.DrawToBitmap;
			this.winControlContainerScatter.Location = new System.Drawing.Point(0, 0);
			this.winControlContainerScatter.Name = "winControlContainerScatter";
			this.winControlContainerScatter.Size = new System.Drawing.Size(650, 333);
			this.winControlContainerScatter.Visible = false;
			this.winControlContainerScatter.WinControl = this.scatterChartControl;
			// 
			// scatterChartControl
			// 
			this.scatterChartControl.AccessibleDescription = resources.GetString("scatterChartControl.AccessibleDescription");
			this.scatterChartControl.AccessibleName = resources.GetString("scatterChartControl.AccessibleName");
			this.scatterChartControl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("scatterChartControl.Anchor")));
			this.scatterChartControl.AutoScroll = ((bool)(resources.GetObject("scatterChartControl.AutoScroll")));
			this.scatterChartControl.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("scatterChartControl.AutoScrollMargin")));
			this.scatterChartControl.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("scatterChartControl.AutoScrollMinSize")));
			this.scatterChartControl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("scatterChartControl.BackgroundImage")));
			this.scatterChartControl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("scatterChartControl.Dock")));
			this.scatterChartControl.Enabled = ((bool)(resources.GetObject("scatterChartControl.Enabled")));
			this.scatterChartControl.FactorySettingsStream = null;
			this.scatterChartControl.Font = ((System.Drawing.Font)(resources.GetObject("scatterChartControl.Font")));
			this.scatterChartControl.GraphModel = null;
			this.scatterChartControl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("scatterChartControl.ImeMode")));
			this.scatterChartControl.Location = ((System.Drawing.Point)(resources.GetObject("scatterChartControl.Location")));
			this.scatterChartControl.Name = "scatterChartControl";
			this.scatterChartControl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("scatterChartControl.RightToLeft")));
			this.scatterChartControl.SettingsStream = null;
			this.scatterChartControl.Size = ((System.Drawing.Size)(resources.GetObject("scatterChartControl.Size")));
			this.scatterChartControl.TabIndex = ((int)(resources.GetObject("scatterChartControl.TabIndex")));
			this.scatterChartControl.Visible = ((bool)(resources.GetObject("scatterChartControl.Visible")));
			// 
			// winControlContainerBar
			// 
			this.winControlContainerBar.DrawMethod = DevExpress.XtraReports.UI.WinControlDrawMethod.DrawToBitmap;
			this.winControlContainerBar.Location = new System.Drawing.Point(0, 0);
			this.winControlContainerBar.Name = "winControlContainerBar";
			this.winControlContainerBar.Size = new System.Drawing.Size(650, 333);
			this.winControlContainerBar.Visible = false;
			this.winControlContainerBar.WinControl = this.barChartControl;
			// 
			// barChartControl
			// 
			this.barChartControl.AccessibleDescription = resources.GetString("barChartControl.AccessibleDescription");
			this.barChartControl.AccessibleName = resources.GetString("barChartControl.AccessibleName");
			this.barChartControl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("barChartControl.Anchor")));
			this.barChartControl.AutoScroll = ((bool)(resources.GetObject("barChartControl.AutoScroll")));
			this.barChartControl.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("barChartControl.AutoScrollMargin")));
			this.barChartControl.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("barChartControl.AutoScrollMinSize")));
			this.barChartControl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("barChartControl.BackgroundImage")));
			this.barChartControl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("barChartControl.Dock")));
			this.barChartControl.Enabled = ((bool)(resources.GetObject("barChartControl.Enabled")));
			this.barChartControl.FactorySettingsStream = null;
			this.barChartControl.Font = ((System.Drawing.Font)(resources.GetObject("barChartControl.Font")));
			this.barChartControl.GraphModel = null;
			this.barChartControl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("barChartControl.ImeMode")));
			this.barChartControl.Location = ((System.Drawing.Point)(resources.GetObject("barChartControl.Location")));
			this.barChartControl.Name = "barChartControl";
			this.barChartControl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("barChartControl.RightToLeft")));
			this.barChartControl.SettingsStream = null;
			this.barChartControl.Size = ((System.Drawing.Size)(resources.GetObject("barChartControl.Size")));
			this.barChartControl.TabIndex = ((int)(resources.GetObject("barChartControl.TabIndex")));
			this.barChartControl.Visible = ((bool)(resources.GetObject("barChartControl.Visible")));
			// 
			// winControlContainerLineGraph
			// 
			this.winControlContainerLineGraph.DrawMethod = DevExpress.XtraReports.UI.WinControlDrawMethod.DrawToBitmap;
			this.winControlContainerLineGraph.Location = new System.Drawing.Point(0, 0);
			this.winControlContainerLineGraph.Name = "winControlContainerLineGraph";
			this.winControlContainerLineGraph.Size = new System.Drawing.Size(650, 333);
			this.winControlContainerLineGraph.Visible = false;
			this.winControlContainerLineGraph.WinControl = this.lineChartControl;
			// 
			// lineChartControl
			// 
			this.lineChartControl.AccessibleDescription = resources.GetString("lineChartControl.AccessibleDescription");
			this.lineChartControl.AccessibleName = resources.GetString("lineChartControl.AccessibleName");
			this.lineChartControl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lineChartControl.Anchor")));
			this.lineChartControl.AutoScroll = ((bool)(resources.GetObject("lineChartControl.AutoScroll")));
			this.lineChartControl.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("lineChartControl.AutoScrollMargin")));
			this.lineChartControl.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("lineChartControl.AutoScrollMinSize")));
			this.lineChartControl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("lineChartControl.BackgroundImage")));
			this.lineChartControl.ClearSeriesOnInitialization = false;
			this.lineChartControl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lineChartControl.Dock")));
			this.lineChartControl.Enabled = ((bool)(resources.GetObject("lineChartControl.Enabled")));
			this.lineChartControl.FactorySettingsStream = null;
			this.lineChartControl.Font = ((System.Drawing.Font)(resources.GetObject("lineChartControl.Font")));
			this.lineChartControl.GraphModel = null;
			this.lineChartControl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lineChartControl.ImeMode")));
			this.lineChartControl.IsStepWiseFormat = false;
			this.lineChartControl.Location = ((System.Drawing.Point)(resources.GetObject("lineChartControl.Location")));
			this.lineChartControl.MergeChart = false;
			this.lineChartControl.Name = "lineChartControl";
			this.lineChartControl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lineChartControl.RightToLeft")));
			this.lineChartControl.SettingsStream = null;
			this.lineChartControl.Size = ((System.Drawing.Size)(resources.GetObject("lineChartControl.Size")));
			this.lineChartControl.TabIndex = ((int)(resources.GetObject("lineChartControl.TabIndex")));
			this.lineChartControl.Visible = ((bool)(resources.GetObject("lineChartControl.Visible")));
			// 
			// XtraGraphSubreport
			// 
			this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
																																 this.Detail});
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
		}
		#endregion
	}
}
