/*
 * Lays out a table editor model's columns as a tabular report that is split across pages by width.
 * GenerateReport groups column indices into page-wide segments and turns each segment into an
 * XtraReportTableSection on a new XtraTableReportGenerator. It then has that generator build all
 * sections into the XtraReport. NewXtraReport supplies the report object with a name derived from
 * ReportName, and GetControlWidth changes the base width rule for columns given in pixels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;

using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

using Syrofen.Framework.Windows.Forms.XtraReports.Reports;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Framework.Windows.Forms.Reporting.Support;

namespace Syrofen.Framework.Windows.Forms.XtraReports.EditorModel
{
	public class XtraBasicTabularReportModel : XtraReportModelBase
	{
		/// <summary>
		/// Source of the column definitions and rows, set once by either constructor.
		/// </summary>
		private ITableEditorModel m_tableEditorModel;
		/// <summary>
		/// Replaced on each GenerateReport call and read through ReportGenerator, so it is null
		/// before the first run.
		/// </summary>
		private IReportGenerator m_reportGenerator;

		public XtraBasicTabularReportModel(IProject project, ITableEditorModel tableEditorModel)
			: base(project)
		{
			m_tableEditorModel = tableEditorModel;
		}

		public XtraBasicTabularReportModel(ITableEditorModel tableEditorModel)
		{
			m_tableEditorModel = tableEditorModel;
		}


		/// <summary>
		/// Pixel widths get 10% extra plus five pixels of cell padding converted to 100-dpi report
		/// units, so 100 pixels gives 110 plus that padding, rounded to a whole number. Zero or
		/// negative widths fall back to the base rule, which uses the character count and font.
		/// </summary>
		protected override float GetControlWidth(int pixelWidth, int awidthInCharacters, Font afont)
		{
			if (pixelWidth > 0)
			{
				// The +5 accounts for the padding on a cell.
				float width = pixelWidth * 1.1f + GraphicsUnitConverter.Convert(5f, GraphicsDpi.Pixel, 100f);
				// Math.Round already yields a whole value, so Ceiling leaves it unchanged.
				return (int)Math.Ceiling(Math.Round((double)width, 0));
			}
			else
			{
				return base.GetControlWidth (pixelWidth, awidthInCharacters, afont);
			}

		}

		/// <summary>
		/// Returns the number of rows in the table model, not the number of sections built.
		/// </summary>
		protected override int GenerateReport()
		{
			// Break up the columns

			IList columns = new ArrayList();  // Columns to go on first page
			IList tableSegments = new ArrayList();
			int pageWidth = (int)EffectivePageWidth;
			int runningPageWidth = 0;
			// Every column counts as 125 units wide here, whatever its definition says. With a
			// 400-unit page, columns 0 to 2 fill 375 units and column 3 starts a new segment.
			for (int i = 0; i < TableEditorModel.ColumnDefinitions.Count; i++)
			{
				UpdateProgress(MathLibrary.ComputePercentage(i, TableEditorModel.ColumnDefinitions.Count));

				ColumnDefinition cd = (ColumnDefinition)TableEditorModel.ColumnDefinitions[i];

				int columnWidth = 125;
				if (runningPageWidth + columnWidth <= pageWidth)
				{
					runningPageWidth = runningPageWidth + columnWidth;
					columns.Add(i);
				}
				else
				{
					// A column that does not fit closes the current segment and starts the next
					// one as that segment's first member.
					tableSegments.Add(columns);
					columns = new ArrayList();  // Columns to go on next page
					columns.Add(i);
					runningPageWidth = columnWidth;
				}
			}
			tableSegments.Add(columns);  // Columns to go on last page

			// Sort each sub array to original order
			((ArrayList)tableSegments).Sort(new Reporting.Support.ColumnIndexComparer());
			m_reportGenerator = new XtraTableReportGenerator("BasicTabularReport", null);

			ResetProgress();
			for (int i = 0; i < tableSegments.Count; i++)
			{
				UpdateProgress(MathLibrary.ComputePercentage(i, tableSegments.Count));
				IList columnsInPage = (IList)tableSegments[i];
				// Sections are named Table_0, Table_1 and so on, one for each segment, and each
				// receives its segment's column indices as an int array.
				XtraReportTableSection tableSection = new XtraReportTableSection("Table_" + i.ToString(CultureInfo.InvariantCulture), string.Empty, ReportGenerator, TableEditorModel, XtraReport, (int[])((ArrayList)columnsInPage).ToArray(typeof(int)), MeasureStringDelegate);
				ReportGenerator.ReportSections.Add(tableSection);
			}

			UpdateProgress(50);

			ReportGenerator.GenerateSections(new object[]{XtraReport ,XtraReport});
			UpdateProgress(100);

			return TableEditorModel.Count;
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

		/// <summary>
		/// Lets the cell grow, shrink and wrap with its content, and clears its text.
		/// </summary>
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

		private ITableEditorModel TableEditorModel
		{
			get
			{
				return m_tableEditorModel;
			}
		}

		private IReportGenerator ReportGenerator
		{
			get
			{
				return m_reportGenerator;
			}
		}

	}
}
