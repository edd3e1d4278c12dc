/*
 * Builds a DevExpress report section that shows values as a grid split into two side-by-side
 * XRTables, a left one with a label column and a right one placed next to it. Callers fill the row
 * labels, column headers, merged headers, column counts and field-definition lists through the
 * properties, and can check IsValid before calling GenerateSection. GenerateSection reads the
 * element id, creates both tables, writes headers and values row by row, and adds them to the
 * detail band of a lazily created subreport that Section returns. Each value comes from GetValue,
 * which depends on the ElementId set at the start of GenerateSection.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;

using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Reporting.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Reports;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Support
	{
	/// <summary>
	/// XtraReportSplitTableSection allows the user to create a matrix-type table with a column header and a fundamental approach to organizing the reports content without requiring 10 - 15
	/// 	lines of code for every new section.
	/// </summary>
	public class XtraReportSplitTableSection : ReportSectionBase, IReportSplitTableSection
		{
		#region Fields 
		
		/// <summary>
		/// Created on first use of Subreport; both tables are added to its detail band.
		/// </summary>
		private XtraReportSplitTableReport m_subreport;
		int m_intNumberRightColumns;
		int m_intNumberLeftColumns;
		/// <summary>
		/// Field definitions are read row by row: with 3 row labels and 2 left columns, entries 0
		/// and 1 fill the first data row, 2 and 3 the second, 4 and 5 the third.
		/// </summary>
		IList m_listLeftTableFieldDefinitions;
		IList m_listRightTableFieldDefinitions;
		StringCollection m_rowHeaderLabels;
		string m_stringLeftTableMergedColumnHeader;
		string m_stringRightTableMergedColumnHeader;
		StringCollection m_leftColumnHeaders;
		StringCollection m_rightColumnHeaders;
		#endregion 

		#region Constructors 
		public XtraReportSplitTableSection(
			string name, string label, IReportGenerator generator) 
			: base(name, label, generator)
			{}
		#endregion
		
		#region Methods 
		public override bool GenerateSection(params object[] args)
			{
			// args[0] must be present and hold a boxed int, or the cast throws.
			ElementId = (int)args[0];

			if (UseGeneratorElementId)
				ElementId = ReportGenerator.ElementId;

			// Two extra rows come before the data rows: row 0 holds the merged header and row 1
			// holds the column headers.
			int rows = RowHeaderLabels.Count + 2;
			// The extra column is the row-label column at index 0.
			XRTable leftTable = XRTable.CreateTable(new Rectangle(new Point(0,25),new Size(275,30)), rows, NumberLeftColumns+1);

			// Adds up the widths of every left column except the label column, so the right table
			// gets the same total width as the left data columns.
			int width = 0;
			for (int i = 1; i < leftTable.Rows[0].Cells.Count; i++)
				width += leftTable.Rows[0].Cells[i].Width;

			XRTable rightTable = XRTable.CreateTable(new Rectangle(new Point(leftTable.Width,25),new Size(width,30)), rows, NumberRightColumns);

			for(int row=0; row<leftTable.Rows.Count; row++)
				{
				XRTableRow currRow = leftTable.Rows[row];
				for(int cell=0; cell<currRow.Cells.Count; cell++)
					{
					XRTableCell currCell = currRow.Cells[cell];
					currCell.StylePriority.UseFont = true;
					currCell.ParentStyleUsing.UseFont = true;
					currCell.Font = new Font("Tahoma", 8);
					currCell.CanGrow = true;
					currCell.CanShrink = true;
					currCell.KeepTogether = true;
					currCell.WordWrap = true;
					currCell.Multiline = true;
					currCell.Padding = new PaddingInfo(5, 5, 0, 0);
					}
				}

			for(int row=0; row<rightTable.Rows.Count; row++)
				{
				XRTableRow currRow = rightTable.Rows[row];
				for(int cell=0; cell<currRow.Cells.Count; cell++)
					{
					XRTableCell currCell = currRow.Cells[cell];
					currCell.StylePriority.UseFont = true;
					currCell.ParentStyleUsing.UseFont = true;
					currCell.Font = new Font("Tahoma", 8);
					currCell.CanGrow = true;
					currCell.CanShrink = true;
					currCell.KeepTogether = true;
					currCell.WordWrap = true;
					currCell.Multiline = true;
					currCell.Padding = new PaddingInfo(5, 5, 0, 0);
					currCell.Parent = currRow;
					// Each right cell takes the width of left cell cell+1, skipping the label
					// column, so right column n lines up in width with left data column n.
					currCell.Width = leftTable.Rows[row].Cells[cell+1].Width;
					}
				}

			// Clears the two header cells above the row-label column.
			leftTable.Rows[0].Cells[0].Text = string.Empty;
			leftTable.Rows[1].Cells[0].Text = string.Empty;

			XRTableRow mergedColRow = leftTable.Rows[0];
			// Removes cells from the end until only the label cell and one cell are left, so that
			// cell can span the whole header over the left data columns.
			while (mergedColRow.Cells.Count > 2)
				mergedColRow.Cells.Remove(mergedColRow.Cells[mergedColRow.Cells.Count-1]);

			mergedColRow = rightTable.Rows[0];
			// Leaves a single cell in the right table's first row to carry its merged header.
			while (mergedColRow.Cells.Count > 1)
				mergedColRow.Cells.Remove(mergedColRow.Cells[mergedColRow.Cells.Count-1]);

			//Add header labels for better look
			for(int counter=0;counter<RowHeaderLabels.Count; counter++)
				leftTable.Rows[counter+2].Cells[0].Text = RowHeaderLabels[counter];

			leftTable.Rows[0].Cells[1].Text = LeftTableMergedColumnHeader;	
			leftTable.Rows[0].Cells[1].TextAlignment = TextAlignment.MiddleCenter;	
			// The right table's header is written only when it has field definitions, the same
			// test that decides whether it is added to the report.
			if (RightTableFieldDefinitions.Count > 0)
				{
				rightTable.Rows[0].Cells[0].Text = RightTableMergedColumnHeader;	
				rightTable.Rows[0].Cells[0].TextAlignment = TextAlignment.MiddleCenter;	
				}

			int row0 = 1, cell0 = 1;
			for (int i = 0; i < LeftTableColumnHeaders.Count; i++)
				{
				XRTableCell cell = leftTable.Rows[row0].Cells[cell0];
				cell.TextAlignment = TextAlignment.TopCenter;
				cell.Text = (string)LeftTableColumnHeaders[i];
				cell0++;
				// Stops once the last left data column is filled, so extra headers are ignored.
				if (cell0 > NumberLeftColumns)
					break;
				}

			if (RightTableFieldDefinitions.Count > 0)
				{
				row0 = 1;
				cell0 = 0;
				for (int i = 0; i < RightTableColumnHeaders.Count; i++)
					{
					XRTableCell cell = rightTable.Rows[row0].Cells[cell0];
					cell.TextAlignment = TextAlignment.TopCenter;
					cell.Text = (string)RightTableColumnHeaders[i];
					cell0++;
					if (cell0 > NumberRightColumns)
						break;
					}
				}

			row0 = 2;
			cell0 = 1;
			int count = 0;
			// Walks the data rows in order and takes one left field definition per cell; the list
			// needs one entry per data cell, and fewer entries make the indexer throw.
			for(int row=row0; row<RowHeaderLabels.Count+2; row++)
				{
				XRTableRow currRow = leftTable.Rows[row];
				for(int cell=cell0; cell<currRow.Cells.Count; cell++)
					{
					XRTableCell currCell = currRow.Cells[cell];
					currCell.TextAlignment = TextAlignment.MiddleRight;
					currCell.Text = GetValue((Syrofen.Framework.Adapting.IFieldDefinition)LeftTableFieldDefinitions[count]);
					count++;
					}
				}

			if (RightTableFieldDefinitions.Count > 0)
				{
				cell0 = 0;
				count = 0;
				for(int row=row0; row<RowHeaderLabels.Count+2; row++)
					{
					XRTableRow currRow = rightTable.Rows[row];
					for(int cell=cell0; cell<currRow.Cells.Count; cell++)
						{
						XRTableCell currCell = currRow.Cells[cell];
						currCell.TextAlignment = TextAlignment.MiddleRight;
						// Uses its own counter restarted at zero, so the right list is read from
						// its first entry with the same row-by-row order.
						currCell.Text = GetValue((Syrofen.Framework.Adapting.IFieldDefinition)RightTableFieldDefinitions[count]);
						count++;
						}
					}
				}
	
			Subreport.Bands[BandKind.Detail].Controls.Add(leftTable);
			if (RightTableFieldDefinitions.Count > 0)
				Subreport.Bands[BandKind.Detail].Controls.Add(rightTable);

			((DetailBand)Subreport.Bands[BandKind.Detail]).RepeatCountOnEmptyDataSource = 1;
			
			return true;
			}

		/// <summary>
		/// A domain field definition is looked up with the current ElementId; any other definition
		/// is cast to a binding field definition and its Value is used, so a definition of neither
		/// kind throws on the cast.
		/// </summary>
		private string GetValue(Syrofen.Framework.Adapting.IFieldDefinition fd)
			{
			if (fd is Syrofen.Framework.Adapting.IDomainFieldDefinition)
				return ((Syrofen.Framework.Adapting.IDomainFieldDefinition)fd).GetValue(ElementId).ToString();
			else
				return ((Syrofen.Framework.Adapting.IBindingFieldDefinition)fd).Value.ToString();
			}

		/// <summary>
		/// Does nothing and reports success.
		/// </summary>
		public override bool RegenerateSection(params object[] args)
			{
			return true;
			}
		#endregion	

		#region Properties 
		
		public XtraReportSplitTableReport Subreport
			{
			get
				{
				if (m_subreport == null)
					m_subreport = new XtraReportSplitTableReport();
				return m_subreport;
				}
			}


		public override object Section
			{
			get { return Subreport; }
			}

		/// <summary>
		/// Checks that each field-definition list holds a whole number of entries per row label and
		/// that the header counts match the column counts; with no row labels the modulo divides by
		/// zero and throws.
		/// </summary>
		public override bool IsValid
			{
			get
				{
				int numleft = LeftTableFieldDefinitions.Count % RowHeaderLabels.Count;
				int numright = RightTableFieldDefinitions.Count % RowHeaderLabels.Count;
				return ((numleft == 0) && (numright == 0) && (LeftTableColumnHeaders.Count == NumberLeftColumns) && (RightTableColumnHeaders.Count == NumberRightColumns));
				}
			}

		public int NumberRightColumns
			{
			get { return m_intNumberRightColumns; }
			set { m_intNumberRightColumns = value; }
			}

		public int NumberLeftColumns
			{
			get { return m_intNumberLeftColumns; }
			set { m_intNumberLeftColumns = value; }
			}

		public IList LeftTableFieldDefinitions
			{
			get
				{
				if (m_listLeftTableFieldDefinitions == null)
					m_listLeftTableFieldDefinitions = new ArrayList();

				return m_listLeftTableFieldDefinitions;
				}
			}

		public IList RightTableFieldDefinitions
			{
			get
				{
				if(m_listRightTableFieldDefinitions == null)
					m_listRightTableFieldDefinitions = new ArrayList();

				return m_listRightTableFieldDefinitions;
				}
			}

		public StringCollection RowHeaderLabels
			{
			get
				{
				if (m_rowHeaderLabels == null)
					m_rowHeaderLabels = new StringCollection();

				return m_rowHeaderLabels;
				}
			}

		public string LeftTableMergedColumnHeader
			{
			get { return m_stringLeftTableMergedColumnHeader; }
			set { m_stringLeftTableMergedColumnHeader = value; }
			}

		public string RightTableMergedColumnHeader
			{
			get { return m_stringRightTableMergedColumnHeader; }
			set { m_stringRightTableMergedColumnHeader = value; }
			}

		public StringCollection LeftTableColumnHeaders
			{
			get
				{
				if (m_leftColumnHeaders == null)
					m_leftColumnHeaders = new StringCollection();

				return m_leftColumnHeaders;
				}
			}

		public StringCollection RightTableColumnHeaders
			{
			get
				{
				if(m_rightColumnHeaders == null)
					m_rightColumnHeaders = new StringCollection();

				return m_rightColumnHeaders;
				}
			}
		#endregion
		}
	}
