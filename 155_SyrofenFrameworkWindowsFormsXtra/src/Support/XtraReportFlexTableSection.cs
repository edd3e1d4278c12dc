/*
 * Lays out a tabular subreport from a table editor model: a header table with one cell per column
 * definition, sized by measuring each column, and a one-row data table whose cells are refilled on
 * every detail repetition. GenerateSection must run CreateHeaderTable before SetupDataTable,
 * because the data cells use the column widths and total width that the header pass stores. The
 * detail band repeats once per model row, and DataTable_BeforePrint fills row CurrentPosition and
 * then advances it, so rows print in the model's order. The Obsolete attribute is marked as an
 * error, so any code referring to this class fails to compile.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using DevExpress.XtraReports.UI;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Library;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.XtraReports.Reports;
using DevExpress.XtraPrinting;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Support
{
	/// <summary>
	/// This class is obsolete and should not be used.
	/// Use XtraReportCollectionSection instead.
	/// </summary>
	[Obsolete("The XtraReportCollectionSection should be used instead of this class.", true)]
	public class XtraReportFlexTableSection : XtraReportTableSectionBase
	{
		#region Private Member Variables
		private XtraFlexTableSubreport m_subreport;
		private XRTable m_headerTable;
		private XtraReport m_masterReport;
		private ITableEditorModel m_tableEditorModel;
		private MeasureStringDelegate m_measureStringDelegate = null;
		private int m_intTableWidth;
		private int[] m_columnWidths;
		private XRTable m_dataTable;
		/// <summary>
		/// Index of the model row that the next data-table print fills; GenerateSection and
		/// RegenerateSection reset it to 0.
		/// </summary>
		private int m_intCurrentPosition;
		#endregion

		#region Constructor
		public XtraReportFlexTableSection(string name, string label,
			IReportGenerator generator, ITableEditorModel tableEditorModel)
			:
			base(name, label, generator)
		{
			m_tableEditorModel = tableEditorModel;
			ReportSectionType = ReportSectionType.TabularSubreport;
			SupportsRegeneration = true;
		}
		#endregion

		#region "Overriden Base Section Methods"
		public override bool GenerateSection(params object[] args)
		{
			// Arguments are [1] the master report, [2] the measuring delegate, and optionally [3]
			// a scenario and [4] a time step index, which default to null and -1 when absent.
			MasterReport = (XtraReport)args[1];
			MeasureStringDelegate = (MeasureStringDelegate)args[2];
			ActiveScenario = args.Length > 3 ? (IScenario)args[3] : null;
			ActiveTimeStepIndex = args.Length > 4 ? (int)args[4] : -1;

			Subreport.SectionHeader.Visible = DisplayGroupHeader;
			Subreport.SectionHeader.BeforePrint += SectionHeader_BeforePrint;
			CreateHeaderTable();
			SetupDataTable();
			HeaderTable.AnchorVertical = VerticalAnchorStyles.None;
			DataTable.AnchorVertical = VerticalAnchorStyles.None;

			// Starting at row 0 with a repeat count of TableEditorModel.Count makes each detail
			// pass print one model row; a model with 4 rows prints positions 0 to 3.
			CurrentPosition = 0;
			((DetailBand)Subreport.Bands[BandKind.Detail]).RepeatCountOnEmptyDataSource = TableEditorModel.Count;
			return true;
		}

		public override bool RegenerateSection(params object[] args)
		{
			// Only the row position is reset; the tables, widths and handlers built by
			// GenerateSection are reused.
			CurrentPosition = 0;
			return true;
		}
		#endregion

		#region Public Member Properties
		public override object Section
		{
			get { return Subreport; }
		}
		#endregion

		#region "Private Methods"
		private void CreateHeaderTable()
		{
			HeaderTable = Subreport.HeaderTable;
			HeaderTable.Rows.FirstRow.Cells.Clear();
			HeaderTable.Borders = UseBorders ? BorderSide.All : BorderSide.None;

			int tableWidth = 0;
			XRTableRow headerRow = HeaderTable.Rows.FirstRow;
			// Widths are kept per column so SetupDataTable can give each data cell the width of
			// the header cell above it.
			int[] columnWidths = new int[TableEditorModel.ColumnDefinitions.Count];

			for (int i = 0; i < TableEditorModel.ColumnDefinitions.Count; i++)
			{
				ColumnDefinition columnDefinition = (ColumnDefinition)TableEditorModel.ColumnDefinitions[i];
				XRTableCell headerCell = new XRTableCell();
				InitializeCell(headerCell, TextAlignment.MiddleCenter);
				headerCell.Text = columnDefinition.Label;
				if (columnDefinition.FieldDefinition is IUnitizedFieldDefinition)
				{
					Unit displayUnit = ((IUnitizedFieldDefinition)columnDefinition.FieldDefinition).DisplayUnit;
					// The unit suffix is added only for a unit that has a label and is not
					// Unit.None; TextManager formats it from the unit label.
					if (displayUnit.Label != string.Empty && displayUnit != Unit.None)
					{
						headerCell.Text += TextManager.Current[
							"hfwfda.BasicTabularReportUnitizedFieldDefinitionReportColumnHeaderControlLabel",
							displayUnit.Label];
					}
				}

				// Each column is measured in 8.25 pt Tahoma and truncated to an int, and the table
				// width is the sum of the truncated widths; for example, widths of 115.4 and 80.9
				// give columns of 115 and 80 and a table of 195.
				float columnWidth = GetControlWidth(MeasureStringDelegate, columnDefinition.Width,
					columnDefinition.WidthInCharacters,
					new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point));
				tableWidth += (int)columnWidth;
				columnWidths[i] = (int)columnWidth;
				headerRow.Cells.Add(headerCell);
			}
			HeaderTable.Width = tableWidth;

			for (int i = 0; i < headerRow.Cells.Count; i++)
			{
				headerRow.Cells[i].Width = columnWidths[i];
			}

			TableWidth = tableWidth;
			ColumnWidths = columnWidths;
		}

		private void SetupDataTable()
		{
			// The data row is cleared and rebuilt with one cell per column, named after its field
			// definition and given the matching header width.
			DataTable = Subreport.DataTable;
			DataTable.Width = TableWidth;
			DataTable.StylePriority.UseFont = true;
			DataTable.StylePriority.UseBorders = true;

			XRTableRow dataRow = DataTable.Rows.FirstRow;
			dataRow.Cells.Clear();
			for (int i = 0; i < ColumnWidths.Length; i++)
			{
				XRTableCell dataCell = new XRTableCell();
				InitializeCell(dataCell, TextAlignment.MiddleLeft);
				dataCell.Name = ((ColumnDefinition)TableEditorModel.ColumnDefinitions[i]).FieldDefinition.Name;
				dataCell.Width = ColumnWidths[i];
				dataCell.Parent = dataRow;
				dataRow.Cells.Add(dataCell);
			}
			Subreport.Bands[BandKind.Detail].BeforePrint += new PrintEventHandler(Detail_BeforePrint);
			DataTable.BeforePrint += new PrintEventHandler(DataTable_BeforePrint);
		}

		/// <summary>
		/// Cells grow, shrink and wrap, so long values raise the row height instead of being
		/// clipped, and they start with empty text.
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
		#endregion

		#region "Private Member Properties"
		private XtraFlexTableSubreport Subreport
		{
			get
			{
				if (m_subreport == null)
				{
					m_subreport = new XtraFlexTableSubreport();
				}
				return m_subreport;
			}
		}

		private XRTable HeaderTable
		{
			get { return m_headerTable; }
			set { m_headerTable = value; }
		}

		private XtraReport MasterReport
		{
			get { return m_masterReport; }
			set { m_masterReport = value; }
		}

		private ITableEditorModel TableEditorModel
		{
			get { return m_tableEditorModel; }
		}

		private MeasureStringDelegate MeasureStringDelegate
		{
			get { return m_measureStringDelegate; }
			set { m_measureStringDelegate = value; }
		}

		private int TableWidth
		{
			get { return m_intTableWidth; }
			set { m_intTableWidth = value; }
		}

		private int[] ColumnWidths
		{
			get { return m_columnWidths; }
			set { m_columnWidths = value; }
		}

		private XRTable DataTable
		{
			get { return m_dataTable; }
			set { m_dataTable = value; }
		}

		private int CurrentPosition
		{
			get { return m_intCurrentPosition; }
			set { m_intCurrentPosition = value; }
		}
		#endregion

		#region "Private Events"
		private void Detail_BeforePrint(object sender, PrintEventArgs e)
		{
			if (base.IsCancelled)
			{
				e.Cancel = true;
			}
			else
			{
				// Before each detail row the scenario is switched to the chosen time step, so
				// values read in DataTable_BeforePrint come from that step; with no scenario, or
				// an index of -1, nothing changes.
				if (ActiveScenario != null && ActiveTimeStepIndex > -1)
				{
					ActiveScenario.ActiveTimeStep = ActiveTimeStepIndex;
				}
			}
		}

		private void DataTable_BeforePrint(object sender, PrintEventArgs e)
		{
			// Each print handler cancels its element once the section has been cancelled.
			if (base.IsCancelled)
			{
				e.Cancel = true;
			}
			else
			{
				(sender as XRTable).Width = TableWidth;

				// The table's last row is filled, with its cells indexed by column, so it needs
				// one cell per column definition, which SetupDataTable creates.
				XRTableRow currentRow = (sender as XRTable).Rows.LastRow;

				for (int i = 0; i < TableEditorModel.ColumnDefinitions.Count; i++)
				{
					XRTableCell cell = currentRow.Cells[i];
					ColumnDefinition columnDefinition = (ColumnDefinition)TableEditorModel.ColumnDefinitions[i];
					// Unitized values are right-aligned; other cells keep the left alignment set
					// in SetupDataTable.
					if (columnDefinition.FieldDefinition is IUnitizedFieldDefinition)
					{
						cell.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
					}

					IFieldDefinition countFieldDefinition = null;
					// This check is in support of flex tables that have the count in them.
					if (columnDefinition.FieldDataType == FieldDataType.SizedEnumeratedValue)
					{
						// The companion count field is found by adding Count to the column's field
						// name; for example, a field named Layers uses LayersCount.
						countFieldDefinition = ((IElementEditorModel)TableEditorModel).FieldDefinitionNamed(columnDefinition.FieldDefinition.Name + "Count");
					}
					cell.Text = GetDisplayValueAt(columnDefinition, CurrentPosition, countFieldDefinition).ToString();
					cell.CanGrow = true;
					cell.CanShrink = true;
				}
				// Advancing after filling keeps CurrentPosition in step with the detail repeat,
				// one model row per print.
				CurrentPosition++;
			}
		}

		private void SectionHeader_BeforePrint(object sender, PrintEventArgs e)
		{
			if (base.IsCancelled)
			{
				e.Cancel = true;
			}
			else
			{
				// The element header's table takes the same width as the header and data tables,
				// and its text is the section label.
				Subreport.xrTableCellElementHeader.Row.Table.Width = TableWidth;
				Subreport.xrTableCellElementHeader.Text = Label;
			}
		}
		#endregion
	}
}
