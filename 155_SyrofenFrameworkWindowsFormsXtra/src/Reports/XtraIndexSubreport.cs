/*
 * Defines a report whose only band is an empty 25-unit detail band with zero padding and top-left
 * text alignment, exposed through the public Detail field.
 */
#region Using Directives

using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

#endregion

namespace Syrofen.Framework.Windows.Forms.XtraReports.Reports
{
	/// <summary>
	/// Index subreport: the index table goes into the detail band.
	/// </summary>
	public class XtraIndexSubreport : XtraReport
	{
		#region Constructors

		public XtraIndexSubreport()
		{
			InitializeComponent();
		}

		#endregion Constructors

		#region Fields

		private System.ComponentModel.IContainer components = null;

		public DetailBand Detail;

		#endregion Fields

		#region Methods

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				// components stays null here, so disposing falls through to the base report.
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer generated code

		private void InitializeComponent()
		{
			this.Detail = new DevExpress.XtraReports.UI.DetailBand();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			// 
			// Detail
			// 
			this.Detail.Height = 25;
			this.Detail.Name = "Detail";
			this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100);
			this.Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
			// 
			// XtraIndexSubreport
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
