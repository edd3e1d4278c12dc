/*
 * Builds a report as two DevExpress tables driven by a table editor model's column definitions: a
 * header row in a group header band, and one data row per record in the detail band.
 * CreateTableHeaders computes each column's width and stores the per-column widths and their total
 * in ColumnWidths and TableWidth. PopulateTableData reuses those values so data cells line up
 * under the headers, so it relies on CreateTableHeaders having run first. GenerateReport itself
 * adds no controls and returns 0, and NewXtraReport names the report from ReportName.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

using DevExpress.XtraPrinting;
using DevExpress.XtraReports;
using DevExpress.XtraReports.UI;

using Syrofen.Framework.Windows.Forms.XtraReports.Library;
using Syrofen.Framework.Windows.Forms.XtraReports.Reports;

namespace Syrofen.Framework.Windows.Forms.XtraReports.EditorModel
{
	public class XtraFlexTableReportModel : XtraReportModelBase
	{
		/// <summary>
		/// The header and data tables are created by CreateTableHeaders and PopulateTableData and
		/// stay null until those run.
		/// </summary>
		private XRTable m_headerTable;
		private XRTable m_dataTable;
		/// <summary>
		/// The total width and the per-column widths are written by CreateTableHeaders and read by
		/// PopulateTableData.
		/// </summary>
		private int m_tableWidth;
		private int[] m_columnWidths;
		private ITableEditorModel m_tableEditorModel;

		public XtraFlexTableReportModel(IProject project, ITableEditorModel tableEditorModel): base(project)
		{
			m_tableEditorModel = tableEditorModel;
		}


		protected override int GenerateReport()
		{
			return 0;
		}

		protected override XtraReport NewXtraReport()
		{
			XtraReport report = new XtraBasicTabularReport();
			string reportName = ReportName;

			List<char> list = new List<char>();
			list.AddRange (Path.GetInvalidPathChars());
			list.AddRange (Path.GetInvalidFileNameChars());

			// Spaces become underscores, and characters from the invalid path or file-name lists
			// found after the first position are also replaced with '_'.
			reportName = reportName.Replace(" ","_");
			for(int i = 0;i<list.Count;i++)
			{
				if(reportName.IndexOf(list[i]) >0)
				{
					reportName = reportName.Replace(list[i],'_');
				}
			}
			report.Name = reportName;
		
			return report;
		}

		private void CreateTableHeaders()
		{ 
			// Reuses an existing group header band or adds one with a height of 65. After adding,
			// the band is looked up again so headerBand refers to the instance the report holds.
			GroupHeaderBand headerBand = (GroupHeaderBand)XtraReport.Bands[BandKind.GroupHeader];
			if(headerBand == null)
			{
				XtraReport.Bands.Add(new GroupHeaderBand());
				headerBand = (GroupHeaderBand)XtraReport.Bands[BandKind.GroupHeader];
				headerBand.Height = 65; 
			}

			headerBand.Borders = DevExpress.XtraPrinting.BorderSide.All;
			headerBand.BorderWidth = 1;

			// The table starts as one row with no cells, spanning the page width; one cell per
			// column is appended below.
			m_headerTable = XRTable.CreateTable(new Rectangle(0, 0, XtraReportLibrary.GetPageWidth(XtraReport), headerBand.Height), 1, 0);
			m_headerTable.Borders = DevExpress.XtraPrinting.BorderSide.All; 
			HeaderTable.Height = 65; 

			int headerWidth = 0;
			XRTableRow row = HeaderTable.Rows.FirstRow;
			int[] columnWidths = new int[TableEditorModel.ColumnDefinitions.Count];

			for (int i = 0; i < TableEditorModel.ColumnDefinitions.Count; i++)
			{
				ColumnDefinition columnDefinition = (ColumnDefinition)TableEditorModel.ColumnDefinitions[i];
				XRTableCell cell = new XRTableCell();
				InitializeCell(cell, TextAlignment.MiddleCenter);
				cell.BackColor = SystemColors.Control;
				
				string unitLabel = string.Empty;

				// A unit suffix is added only for unitized fields whose display unit is not None
				// and has a non-empty label. The suffix text comes from a localized format that
				// takes the unit label.
				if (columnDefinition.FieldDefinition is IUnitizedFieldDefinition)
				{
					Unit displayUnit = ((IUnitizedFieldDefinition)columnDefinition.FieldDefinition).DisplayUnit;
					if (displayUnit.Label != string.Empty &&  displayUnit != Unit.None)
					{
						unitLabel = TextManager.Current["hfwfda.BasicTabularReportUnitizedFieldDefinitionReportColumnHeaderControlLabel",((IUnitizedFieldDefinition)columnDefinition.FieldDefinition).DisplayUnit.Label];
					}
				}

				cell.Text = columnDefinition.Label + unitLabel;

				// The width from GetControlWidth is multiplied by 100, so a column measured at 115
				// becomes 11500. The header total is the sum of these scaled widths.
				float width = GetControlWidth(columnDefinition.Width, columnDefinition.WidthInCharacters, new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point)) * 100;
				headerWidth += (int)width;
				columnWidths[i] = (int)width;
				row.Cells.Add(cell);
			}

			HeaderTable.Width = headerWidth;
			row = HeaderTable.Rows[0];
			// Widths are applied only after all cells exist. The index check keeps reads inside
			// the computed array if the row holds more cells than there are columns.
			for (int i = 0; i < row.Cells.Count; i++)
			{
				if (i < columnWidths.Length)
					row.Cells[i].Width = columnWidths[i];
			}

			// These values are kept for PopulateTableData, which sizes its data cells from them.
			TableWidth = HeaderTable.Width;
			ColumnWidths = columnWidths;
			headerBand.Controls.Add(HeaderTable);
		}

		private void PopulateTableData()
		{
			// The detail band is looked up by name and must already exist in the report.
			DetailBand detailBand = (DetailBand)XtraReport.Bands["Detail"];
			detailBand.Height = 65; 
			detailBand.Borders = DevExpress.XtraPrinting.BorderSide.All;
			detailBand.BorderWidth = 1;


			// The data table starts with no rows, and one row per record is added below.
			m_dataTable = XRTable.CreateTable(new Rectangle(0, 0, XtraReportLibrary.GetPageWidth(XtraReport), detailBand.Height), 0, 0);
			DataTable.Height = 65; 
		
			for (int j = 0; j < TableEditorModel.Count; j++)
			{
				XRTableRow row = new XRTableRow();
				InitializeRow(row);

				for (int i = 0; i < TableEditorModel.ColumnDefinitions.Count; i++)
				{
					ColumnDefinition columnDefinition = (ColumnDefinition)TableEditorModel.ColumnDefinitions[i];
					XRTableCell cell = new XRTableCell();
					TextAlignment cellTextAlignment = TextAlignment.MiddleLeft;
					// Unitized values are right-aligned, and all other values are left-aligned.
					if (columnDefinition.FieldDefinition is IUnitizedFieldDefinition)
					{
						cellTextAlignment = TextAlignment.MiddleRight;
					}
					InitializeCell(cell, cellTextAlignment);

					// A null value shows as an empty cell; any other value is shown through
					// ToString.
					Object cellValue = columnDefinition.FieldDefinition.GetValueAt(j);

					if (cellValue != null)
					{
						cell.Text = columnDefinition.FieldDefinition.GetValueAt(j).ToString();
					}
					else
					{
						cell.Text = string.Empty;
					}
					row.Cells.Add(cell);
				}
				DataTable.Rows.Add(row);
			}

			DataTable.Width = TableWidth;
			// With no records, ColumnWidths is not read at all, so a table with no data does not
			// need the header widths.
			if (TableEditorModel.Count > 0)
			{
				for (int j = 0; j < DataTable.Rows.Count; j++)
				{
					XRTableRow row = DataTable.Rows[j];
					for (int i = 0; i < row.Cells.Count; i++)
					{
						if (i < ColumnWidths.Length)
							row.Cells[i].Width = ColumnWidths[i];
					}
				}
			}

			detailBand.Controls.Add(DataTable);
		}

		private void InitializeCell(XRTableCell cell, TextAlignment alignment)
		{
			cell.CanGrow = true;
			cell.CanShrink = true;
			cell.KeepTogether = true;
			cell.Multiline = true;
			cell.WordWrap = true;
			cell.TextAlignment = alignment;
			cell.Text = string.Empty;
		}

		private void InitializeRow(XRTableRow row)
		{
			row.CanGrow = true;
			row.CanShrink = true;
			row.KeepTogether = true;
		}

		/// <summary>
		/// Uses the same rule as the basic tabular model: 10% extra plus converted padding for
		/// pixel widths, and the base rule for widths of zero or less.
		/// </summary>
		protected override float GetControlWidth(int pixelWidth, int awidthInCharacters, Font afont)
		{
			if (pixelWidth > 0)
			{
				// The +5 accounts for the padding on a cell.
				float width = pixelWidth * 1.1f + GraphicsUnitConverter.Convert(5f, GraphicsDpi.Pixel, 100f);
				return (int)Math.Ceiling(Math.Round((double)width, 0));
			}
			else
			{
				return base.GetControlWidth (pixelWidth, awidthInCharacters, afont);
			}
		}

		private XRTable HeaderTable
		{
			get
			{
				return m_headerTable;
			}
		}

		private XRTable DataTable
		{
			get
			{
				return m_dataTable;
			}
		}

		private int[] ColumnWidths
		{
			get
			{
				return m_columnWidths;
			}
			set
			{
				m_columnWidths = value;
			}
		}

		private int TableWidth
		{
			get
			{
				return m_tableWidth;
			}
			set
			{
				m_tableWidth = value;
			}
		}

		private ITableEditorModel TableEditorModel
		{
			get
			{
				return m_tableEditorModel;
			}
		}
	}
}
