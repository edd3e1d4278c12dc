/*
 * Holds a single rich text control in the detail band, so callers can fill the public xrRichText
 * and embed the report as a subreport.
 */
#region Using Directives

using System.Drawing;
using System.ComponentModel;

using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.Framework.Windows.Forms.XtraReports.Reports
{
	/// <summary>
	/// Summary description for XtraRTFSubreport.
	/// </summary>
	public class XtraRTFSubreport : DevExpress.XtraReports.UI.XtraReport
	{
		private DevExpress.XtraReports.UI.DetailBand Detail;
		/// <summary>
		/// Public so the owner can load its content. CanShrink lets the band shrink when the text
		/// is shorter than the 100-unit designed height, and the control keeps its own Courier New
		/// font instead of the parent's.
		/// </summary>
		public DevExpress.XtraReports.UI.XRRichText xrRichText;
		private DevExpress.XtraReports.UI.XRControlStyle xrControlStyle1;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public XtraRTFSubreport()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.xrRichText = new DevExpress.XtraReports.UI.XRRichText();
            this.xrControlStyle1 = new DevExpress.XtraReports.UI.XRControlStyle();
            ((System.ComponentModel.ISupportInitialize)(this.xrRichText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrRichText});
            this.Detail.Name = "Detail";
            // 
            // xrRichText
            // 
            this.xrRichText.CanShrink = true;
            this.xrRichText.Font = new System.Drawing.Font("Courier New", 9.75F);
            this.xrRichText.Location = new System.Drawing.Point(0, 0);
            this.xrRichText.Name = "xrRichText";
            this.xrRichText.ParentStyleUsing.UseBackColor = false;
            this.xrRichText.ParentStyleUsing.UseBorderColor = false;
            this.xrRichText.ParentStyleUsing.UseBorders = false;
            this.xrRichText.ParentStyleUsing.UseBorderWidth = false;
            this.xrRichText.ParentStyleUsing.UseFont = false;
            this.xrRichText.ParentStyleUsing.UseForeColor = false;
            this.xrRichText.Size = new System.Drawing.Size(650, 100);
            // 
            // xrControlStyle1
            // 
            this.xrControlStyle1.Name = "xrControlStyle1";
            // 
            // XtraRTFSubreport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail});
            this.StyleSheet.AddRange(new DevExpress.XtraReports.UI.XRControlStyle[] {
            this.xrControlStyle1});
            ((System.ComponentModel.ISupportInitialize)(this.xrRichText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

		}
		#endregion
	}
}
