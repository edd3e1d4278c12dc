/*
 * Defines a report whose 17-unit detail band holds one 645-wide label, xrFileLine. The label is
 * multiline, can grow and does not word-wrap, so a long line runs on unbroken while embedded line
 * breaks make the label taller.
 */
#region Using Directives

using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

#endregion

namespace Syrofen.Framework.Windows.Forms.XtraReports.Reports
{
	/// <summary>
	/// Text file subreport: the detail band prints one line of the file per pass in xrFileLine.
	/// </summary>
	public class XtraFileSubreport : XtraReport
	{
		#region Constructors

		public XtraFileSubreport()
		{
			InitializeComponent();
		}

		#endregion Constructors

		#region Fields

		private System.ComponentModel.IContainer components = null;

		public DetailBand Detail;
		public XRLabel xrFileLine;

		#endregion Fields

		#region Methods

		protected override void Dispose(bool disposing)
		{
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
			this.xrFileLine = new DevExpress.XtraReports.UI.XRLabel();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			// 
			// Detail
			// 
			this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
			this.xrFileLine});
			this.Detail.Height = 17;
			this.Detail.Name = "Detail";
			this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100);
			this.Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
			// 
			// xrFileLine
			// 
			this.xrFileLine.CanGrow = true;
			this.xrFileLine.Location = new System.Drawing.Point(0, 0);
			this.xrFileLine.Multiline = true;
			this.xrFileLine.Name = "xrFileLine";
			this.xrFileLine.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100);
			this.xrFileLine.Size = new System.Drawing.Size(645, 17);
			this.xrFileLine.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
			this.xrFileLine.WordWrap = false;
			// 
			// XtraFileSubreport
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
