/*
 * A DevExpress report whose only band holds a one-row, one-cell table, with its layout taken from
 * resources. Two BeforePrint handlers set the width of the line that sends the event to the page
 * width minus 25 and log the call. A code timer is resumed before each handler's work and paused
 * in a finally block.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using Syrofen.Framework.Windows.Forms.XtraReports.Library;

#endregion

namespace Syrofen.Framework.Windows.Forms.XtraReports.Reports
{
	public class XtraVerticalTableSubreport : XtraReport
	{
		private DevExpress.XtraReports.UI.DetailBand Detail;

		/// <summary>
		/// Public so callers can reach the table's single cell, which can shrink and wraps text
		/// over several lines.
		/// </summary>
		public XRTableCell xrTableCell;

		private System.ComponentModel.Container components = null;

		public XRTable xrVerticalTable;

		private DevExpress.XtraReports.UI.XRTableRow xrTableRow;

		public XtraVerticalTableSubreport()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XtraVerticalTableSubreport));
			this.Detail = new DevExpress.XtraReports.UI.DetailBand();
			this.xrVerticalTable = new DevExpress.XtraReports.UI.XRTable();
			this.xrTableRow = new DevExpress.XtraReports.UI.XRTableRow();
			this.xrTableCell = new DevExpress.XtraReports.UI.XRTableCell();
			((System.ComponentModel.ISupportInitialize)(this.xrVerticalTable)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			// 
			// Detail
			// 
			this.Detail.Borders = DevExpress.XtraPrinting.BorderSide.None;
			this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrVerticalTable});
			this.Detail.Height = 58;
			this.Detail.KeepTogether = true;
			this.Detail.Name = "Detail";
			this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
			resources.ApplyResources(this.Detail, "Detail");
			// 
			// xrVerticalTable
			// 
			this.xrVerticalTable.Borders = DevExpress.XtraPrinting.BorderSide.None;
			this.xrVerticalTable.BorderWidth = 1;
			this.xrVerticalTable.KeepTogether = true;
			resources.ApplyResources(this.xrVerticalTable, "xrVerticalTable");
			this.xrVerticalTable.Name = "xrVerticalTable";
			this.xrVerticalTable.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
			this.xrVerticalTable.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.xrTableRow});
			// 
			// xrTableRow
			// 
			this.xrTableRow.Borders = DevExpress.XtraPrinting.BorderSide.None;
			this.xrTableRow.BorderWidth = 1;
			this.xrTableRow.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.xrTableCell});
			this.xrTableRow.Name = "xrTableRow";
			this.xrTableRow.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 96F);
			resources.ApplyResources(this.xrTableRow, "xrTableRow");
			this.xrTableRow.Weight = 1;
			// 
			// xrTableCell
			// 
			this.xrTableCell.CanShrink = true;
			this.xrTableCell.KeepTogether = true;
			this.xrTableCell.Multiline = true;
			this.xrTableCell.Name = "xrTableCell";
			this.xrTableCell.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			resources.ApplyResources(this.xrTableCell, "xrTableCell");
			this.xrTableCell.Weight = 1;
			// 
			// XtraVerticalTableSubreport
			//
			this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail});
			this.Version = "9.1";
			((System.ComponentModel.ISupportInitialize)(this.xrVerticalTable)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();

		}
		#endregion

		#region Event Handlers

		private void xrLineHeader_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
		{
			// Resumed before the try, so each pause in the finally block matches a resume.
			XtraReportLibrary.ResumeCodeTimer(LogType.BeforePrint);
			try
			{
				XRLine xrLine = sender as XRLine;

				xrLine.Width = XtraReportLibrary.GetPageWidth(this) - 25;

				XtraReportLibrary.Log(LogType.BeforePrint, Name + ".XtraVerticalTableSubreport.xrLineHeader_BeforePrint");
			}
			finally
			{
				XtraReportLibrary.PauseCodeTimer(LogType.BeforePrint);
			}
		}

		private void xrLineFooter_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
		{
			XtraReportLibrary.ResumeCodeTimer(LogType.BeforePrint);
			try
			{
				XRLine xrLine = sender as XRLine;

				xrLine.Width = XtraReportLibrary.GetPageWidth(this) - 25;

				XtraReportLibrary.Log(LogType.BeforePrint, Name + ".XtraVerticalTableSubreport.xrLineFooter_BeforePrint");
			}
			finally
			{
				XtraReportLibrary.PauseCodeTimer(LogType.BeforePrint);
			}
		}

		#endregion
	}
}
