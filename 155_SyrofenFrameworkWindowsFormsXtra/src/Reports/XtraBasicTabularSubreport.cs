/*
 * Defines a report with an empty 25-unit detail band and an empty 30-unit group header band, both
 * exposed as public fields. No controls are placed in them and no grouping field is set here.
 */
#region Using Directives

using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

#endregion

namespace Syrofen.Framework.Windows.Forms.XtraReports.Reports
{
	/// <summary>
	/// One table of a tabular report: the column headings go into the group header band, which repeats on every page, and the rows into the detail band.
	/// </summary>
	public class XtraBasicTabularSubreport : XtraReport
	{
		#region Constructors

		public XtraBasicTabularSubreport()
		{
			InitializeComponent();
		}

		#endregion Constructors

		#region Fields

		private System.ComponentModel.IContainer components = null;

		public DetailBand Detail;
		public GroupHeaderBand GroupHeader;

		#endregion Fields

		#region Methods

		protected override void Dispose(bool disposing)
		{
			// components is never assigned here, so only the base report is disposed.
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
			this.GroupHeader = new DevExpress.XtraReports.UI.GroupHeaderBand();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			// 
			// Detail
			// 
			this.Detail.Height = 25;
			this.Detail.Name = "Detail";
			this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100);
			this.Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
			// 
			// GroupHeader
			// 
			this.GroupHeader.Height = 30;
			this.GroupHeader.Name = "GroupHeader";
			this.GroupHeader.RepeatEveryPage = true;
			// 
			// XtraBasicTabularSubreport
			// 
			this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
			this.Detail,
			this.GroupHeader});
			this.Version = "8.3";
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
		}

		#endregion

		#endregion Methods
	}
}
