#region Using Directives

using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

#endregion

namespace Syrofen.Framework.Windows.Forms.XtraReports.Reports
{
	public class XtraReportSplitTableReport : XtraReport
	{

		#region Constructors (1) 

		public XtraReportSplitTableReport()
		{
			InitializeComponent();
		}

		#endregion Constructors 

		#region Fields (2) 

		private System.ComponentModel.IContainer components = null;

		public DetailBand Detail;

		#endregion Fields 

		#region Methods (2) 

		// Protected Methods (1) 

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		// Private Methods (1) 

		#region Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Detail = new DevExpress.XtraReports.UI.DetailBand();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			// 
			// Detail
			// 
			this.Detail.Height = 33;
			this.Detail.Name = "Detail";
			this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100);
			this.Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
			// 
			// XtraReportSplitTableReport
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
