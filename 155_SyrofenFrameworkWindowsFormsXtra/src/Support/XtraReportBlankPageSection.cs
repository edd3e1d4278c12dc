/*
 * Creates a section holding one centred table cell with a localized notice, for pages that are
 * meant to stay blank. The constructor sets the inherited AddPageBreak flag. GenerateSection finds
 * the master report and measures its bands so the table fits the space left on the page. The
 * private helpers all read MasterReport, so they can only run after GenerateSection has set it,
 * and RegenerateSection leaves the section as it is.
 */
using System;
using System.Drawing;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;

using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Library;
using Syrofen.Framework.Windows.Forms.XtraReports.Reports;
using Syrofen.Framework.Windows.Forms.Reporting.Support;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Support 
{
	public class XtraReportBlankPageSection : ReportSectionBase 
	{
		#region Methods
        
		public XtraReportBlankPageSection(string name, string label, IReportGenerator generator) : base(name, label, generator) 
		{
			AddPageBreak = true;
		}
		
		public override bool GenerateSection(params object[] args) 
		{
			// The master report comes from args[0], or from args[1] when the first is not an
			// XtraReport. With no arguments, the report kept from an earlier call is used; when
			// none is found, the method returns false without building anything.
			if (args.Length != 0) 
			{
				MasterReport = args[0] as XtraReport;
			}
			
			if (MasterReport == null && args.Length > 1) 
			{
				MasterReport = args[1] as XtraReport;
			}
			
			if (MasterReport != null) 
			{
				int pageHeight = XtraReportLibrary.GetPageHeight(MasterReport);
				int pageWidth = GetWidthFor(BandKind.TopMargin);  // Subtract 4 to take borders into account.
                pageWidth = pageWidth - 4;
				
				// The height left for the table is the page height minus the measured heights of
				// the master's report header, group header, page footer and top margin bands,
				// minus a further fixed amount.
				pageHeight = pageHeight - GetHeightFor(BandKind.ReportHeader);
				pageHeight = pageHeight - GetHeightFor(BandKind.GroupHeader);
				pageHeight = pageHeight - GetHeightFor(BandKind.PageFooter);
				pageHeight = pageHeight - GetHeightFor(BandKind.TopMargin);

				pageHeight = pageHeight - 104;

				XRTable noteTable = XRTable.CreateTable(new Rectangle(new Point(2, 2), new Size(pageWidth, pageHeight)), 1, 1);

				noteTable.Rows[0].Cells[0].TextAlignment = TextAlignment.MiddleCenter;
				noteTable.Rows[0].Cells[0].Font = new Font("Tahoma", 18, FontStyle.Bold, GraphicsUnit.Pixel);
				noteTable.Rows[0].Cells[0].Text = TextManager.Current["BlankLeftIntentionallyBlankMessage"];
				
				if (Subsection.Bands[BandKind.Detail] == null) 
				{
					Subsection.Bands.Add(new DetailBand());
				}
				Subsection.Bands[BandKind.Detail].Controls.Add(noteTable);
				return true;
			}
			return false;
		}

		public override bool RegenerateSection(params object[] args)
		{
			return true;
		}

		/// <summary>
		/// Returns the width of the last control in the band, capped at the page width, or 0 when
		/// the band is missing or empty.
		/// </summary>
		private int GetWidthFor(BandKind bandKind) 
		{
			int controlWidth = 0;

			int pageWidth = XtraReportLibrary.GetPageWidth(MasterReport);
			Band band = MasterReport.Bands[bandKind];
			if (band != null) 
			{
				for (int i = 0; i < band.Controls.Count; i++) 
				{
					controlWidth = band.Controls[i].Width;

					if (controlWidth > pageWidth) 
					{
						controlWidth = pageWidth;
					}
				}
			}
			return controlWidth;
		}

		/// <summary>
		/// Sums each control's height, using the measured height for tables, plus twice its
		/// effective border width. A missing band gives 0.
		/// </summary>
		private int GetHeightFor(BandKind bandKind) 
		{
			int controlHeight = 0;
			Band band = MasterReport.Bands[bandKind];
			if (band != null) 
			{
				for (int i = 0; i < band.Controls.Count; i++) 
				{
					if (band.Controls[i] is XRTable) 
					{
						controlHeight = controlHeight + GetTableHeight((XRTable)band.Controls[i], true);
					}
					else 
					{
						controlHeight = controlHeight + band.Controls[i].Height;
					}
					controlHeight = controlHeight + (band.Controls[i].GetEffectiveBorderWidth() * 2);
				}
			}
			return controlHeight;
		}

		/// <summary>
		/// Starts from the first row's height and adds a height for each later visible row. That
		/// height is built from the row's cells and raised to the measured text height where the
		/// text, wrapped by GetCellText, is wider than the cell. The factor converts Graphics
		/// measurements to report units: 100 with inch units for hundredths of an inch, and 10 with
		/// millimetre units for tenths of a millimetre, so 0.5 inch counts as 50.
		/// </summary>
		private int GetTableHeight(XRTable table, bool checkAllCells) 
		{
			// Get top table row height
			int maxTableHeight = table.Rows[0].Height;

			using (Graphics gr = Graphics.FromHwnd(System.IntPtr.Zero)) 
			{
				int factor = 1;
				if (MasterReport.ReportUnit == ReportUnit.HundredthsOfAnInch) 
				{
					factor = 100;
					gr.PageUnit = GraphicsUnit.Inch;
				}
				else if (MasterReport.ReportUnit == ReportUnit.TenthsOfAMillimeter) 
				{
					factor = 10;
					gr.PageUnit = GraphicsUnit.Millimeter;
				}

				for (int i = 1; i < table.Rows.Count; i++) 
				{
					XRTableRow row = table.Rows[i];
					if (row.Visible) 
					{
						int rowHeight = row.Height;

						rowHeight = rowHeight + (row.GetEffectiveBorderWidth() * 2);
						for (int j = 0; j < row.Cells.Count; j++) 
						{
							XRTableCell cell = row.Cells[j];
							string testString = GetCellText(gr, factor, cell.Width, cell.Padding.Left + cell.Padding.Right, cell.Text, cell.GetEffectiveFont());
							rowHeight = cell.Height;
							rowHeight = rowHeight + (cell.GetEffectiveBorderWidth() * 2);
							if (!string.IsNullOrEmpty(testString)) 
							{
								SizeF stringSize = gr.MeasureString(testString, cell.GetEffectiveFont());
								int widthAdjust = cell.Padding.Left + cell.Padding.Right;
								int cellStringWidth = (int)(stringSize.Width * factor);
								cellStringWidth = cellStringWidth + widthAdjust;

								if (cellStringWidth > cell.Width) 
								{
									int heightAdjust = cell.Padding.Top + cell.Padding.Bottom;
									int cellStringHeight = (int)(stringSize.Height * factor);
									cellStringHeight = cellStringHeight + heightAdjust;
									rowHeight = Math.Max(rowHeight, cellStringHeight);
								}
							}
						}
						maxTableHeight = maxTableHeight + rowHeight;
					}
				}
			}

			return maxTableHeight;
		}



		/// <summary>
		/// Builds lines by measuring a growing prefix one character at a time. Once the prefix plus
		/// padding is wider than the cell, a line break is appended after the character that caused
		/// the overflow and a new prefix starts. With a cell width of 100 and padding of 4, a
		/// prefix measuring 0.97 inch at factor 100 gives 101 and ends the line. Empty text gives
		/// an empty string.
		/// </summary>
		private string GetCellText(Graphics gr, int factor, int cellWidth, int padding, string text, Font font) 
		{
			char[] arrayEnt = text.ToCharArray();
			string retValue = string.Empty;
			string stringToMeasure = string.Empty;
			for (int i = 0; i < arrayEnt.Length; i++) 
			{
				stringToMeasure = stringToMeasure + arrayEnt[i];
				SizeF stringSize = gr.MeasureString(stringToMeasure, font);
				int cellStringWidth = (int)(stringSize.Width * factor);
				cellStringWidth = cellStringWidth + padding;

				if (cellStringWidth > cellWidth) 
				{
					stringToMeasure = stringToMeasure + "\n";
					retValue = retValue + stringToMeasure;
					stringToMeasure = string.Empty;
				}
			}
			retValue = retValue + stringToMeasure;
			return retValue;
		}
		#endregion  //Methods


		#region Properties

		public override Object Section 
		{
			get 
			{
				return Subsection;
			}
		}

		public override bool IsValid 
		{
			get { return true; }
		}

		XtraReport m_report;
		XtraReport Subsection 
		{
			get 
			{
				if (m_report == null) 
				{
					m_report = new XtraReport();
				}
				return m_report;
			}
		}

        private XtraReport MasterReport { get; set; }
		#endregion  //Properties
	}
}
