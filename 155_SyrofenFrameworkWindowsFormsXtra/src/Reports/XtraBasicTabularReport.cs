/*
 * Defines a report with three empty bands, each exposed as a public field: a 25-unit detail band
 * with zero padding, and 30-unit page header and page footer bands. No controls are placed in them
 * here.
 */
#region Using Directives

using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

#endregion

namespace Syrofen.Framework.Windows.Forms.XtraReports.Reports
{
	/// <summary>
	/// Master report of a tabular report: its table sections go into the detail band, the project header and footer into the page header and footer bands.
	/// </summary>
	public class XtraBasicTabularReport : XtraReport
	{
		#region Constructors

		public XtraBasicTabularReport()
		{
			InitializeComponent();
		}

		#endregion Constructors

		#region Fields

		private System.ComponentModel.IContainer components = null;

		public DetailBand Detail;
		public PageHeaderBand Header;
		public PageFooterBand Footer;

		#endregion Fields

		#region Methods

		protected override void Dispose(bool disposing)
		{
			// components is never assigned in this class, so disposal reduces to the base call.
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
			this.Header = new DevExpress.XtraReports.UI.PageHeaderBand();
			this.Footer = new DevExpress.XtraReports.UI.PageFooterBand();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			// 
			// Detail
			// 
			this.Detail.Height = 25;
			this.Detail.Name = "Detail";
			this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100);
			this.Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
			// 
			// Header
			// 
			this.Header.Height = 30;
			this.Header.Name = "Header";
			// 
			// Footer
			// 
			this.Footer.Height = 30;
			this.Footer.Name = "Footer";
			// 
			// XtraBasicTabularReport
			// 
			this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
			this.Detail,
			this.Header,
			this.Footer});
			this.Version = "8.3";
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
		}

		#endregion

		#endregion Methods
	}
}
