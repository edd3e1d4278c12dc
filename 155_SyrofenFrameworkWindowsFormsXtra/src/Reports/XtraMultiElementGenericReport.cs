/*
 * Builds a report whose group header holds a one-cell table for each element's title, above an
 * empty detail band. A constructor flag chooses whether each header begins a new page. At print
 * time the header table is widened to the page width, with the work timed and logged through
 * XtraReportLibrary.
 */
#region Using Directives

using System.Drawing;
using System.ComponentModel;

using DevExpress.Utils;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

using Syrofen.Framework.Windows.Forms.XtraReports.Library;

#endregion

namespace Syrofen.Framework.Windows.Forms.XtraReports.Reports
{
	/// <summary>
	/// Summary description for XtraMultiElementGenericReport.
	/// </summary>
	public class XtraMultiElementGenericReport : DevExpress.XtraReports.UI.XtraReport
	{
		private DevExpress.XtraReports.UI.DetailBand Detail;
		private DevExpress.XtraReports.UI.GroupHeaderBand ElementHeader;
		public DevExpress.XtraReports.UI.XRTable xrTableElementHeader;
		private DevExpress.XtraReports.UI.XRTableRow xrTableRow1;
		public DevExpress.XtraReports.UI.XRTableCell xrTableCellElementHeader;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public XtraMultiElementGenericReport()
		{
			InitializeComponent();
		}

		/// <summary>
		/// InitializeComponent runs first so that ElementHeader exists; BeforeBand then starts each
		/// element header on a new page.
		/// </summary>
		public XtraMultiElementGenericReport(bool usePageBreak)
		{
			InitializeComponent();

			if (usePageBreak)
			{
				ElementHeader.PageBreak = PageBreak.BeforeBand;
			}
			else
			{
				ElementHeader.PageBreak = PageBreak.None;
			}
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(XtraMultiElementGenericReport));
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.ElementHeader = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.xrTableElementHeader = new DevExpress.XtraReports.UI.XRTable();
            this.xrTableRow1 = new DevExpress.XtraReports.UI.XRTableRow();
            this.xrTableCellElementHeader = new DevExpress.XtraReports.UI.XRTableCell();
            ((System.ComponentModel.ISupportInitialize)this.xrTableElementHeader).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Height = 41;
            this.Detail.Name = "Detail";
            // 
            // ElementHeader
            // 
            this.ElementHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrTableElementHeader});
            this.ElementHeader.Height = 30;
            this.ElementHeader.Name = "ElementHeader";
            // 
            // xrTableElementHeader
            // 
            this.xrTableElementHeader.AnchorVertical = DevExpress.XtraReports.UI.VerticalAnchorStyles.None;
            this.xrTableElementHeader.Location = new System.Drawing.Point(0, 0);
            this.xrTableElementHeader.Name = "xrTableElementHeader";
            this.xrTableElementHeader.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.xrTableRow1});
            this.xrTableElementHeader.Size = new System.Drawing.Size(650, 30);
            this.xrTableElementHeader.Text = resources.GetString("xrTableElementHeader.Text");
            this.xrTableElementHeader.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrTableElementHeader_BeforePrint);
            // 
            // xrTableRow1
            // 
            this.xrTableRow1.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.xrTableCellElementHeader});
            this.xrTableRow1.Name = "xrTableRow1";
            this.xrTableRow1.Size = new System.Drawing.Size(650, 30);
            this.xrTableRow1.Text = resources.GetString("xrTableRow1.Text");
            // 
            // xrTableCellElementHeader
            // 
            this.xrTableCellElementHeader.CanShrink = true;
            this.xrTableCellElementHeader.KeepTogether = true;
            this.xrTableCellElementHeader.Location = new System.Drawing.Point(0, 0);
            this.xrTableCellElementHeader.Multiline = true;
            this.xrTableCellElementHeader.Name = "xrTableCellElementHeader";
            this.xrTableCellElementHeader.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrTableCellElementHeader.Size = new System.Drawing.Size(650, 30);
            this.xrTableCellElementHeader.Text = resources.GetString("xrTableCellElementHeader.Text");
            this.xrTableCellElementHeader.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // XtraMultiElementGenericReport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.ElementHeader});
            ((System.ComponentModel.ISupportInitialize)this.xrTableElementHeader).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

		}
		#endregion
		#region bands/fields

		/// <summary>
		/// The designer sets the table to 650 wide; this resizes it to the width
		/// XtraReportLibrary.GetPageWidth returns for this report, just before it renders.
		/// </summary>
		private void xrTableElementHeader_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
		{
			XtraReportLibrary.ResumeCodeTimer(LogType.BeforePrint);

			try
			{
				(sender as XRControl).Width = XtraReportLibrary.GetPageWidth(this);
			}
			finally
			{
				// Because this runs in finally, the log entry and the timer pause stay paired with
				// the resume above even if resizing throws.
				XtraReportLibrary.Log(LogType.BeforePrint, this.Name + ".XtraMultiElementGenericReport.xrTableElementHeader_BeforePrint");
				XtraReportLibrary.PauseCodeTimer(LogType.BeforePrint);
			}
		}
		#endregion
	}
}
