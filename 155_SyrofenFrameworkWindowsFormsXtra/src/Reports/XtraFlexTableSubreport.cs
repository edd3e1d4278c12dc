/*
 * Builds its bands in code. A level-1 section header holds a centered one-cell caption table, and
 * a column header band and a detail band each hold a 650-wide one-cell table.
 */
#region Using Directives

using DevExpress.XtraReports.UI;

#endregion

namespace Syrofen.Framework.Windows.Forms.XtraReports.Reports
{
	/// <summary>
	/// One time step of a flex table: the section's caption, then the column headings (both repeated
	/// on every page), then a row of data cells that the detail band prints once per table row.
	/// </summary>
	public class XtraFlexTableSubreport : XtraReport
	{
		public DetailBand Detail;
		public GroupHeaderBand SectionHeader;
		public GroupHeaderBand ColumnHeader;
		public XRTable xrTableElementHeader;
		public XRTableCell xrTableCellElementHeader;
		public XRTable HeaderTable;
		public XRTable DataTable;

		public XtraFlexTableSubreport()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Wraps the cells, in the order given, in a new table row.
		/// </summary>
		private static XRTableRow NewRow(params XRTableCell[] cells)
		{
			XRTableRow row = new XRTableRow();
			row.Cells.AddRange(cells);
			return row;
		}

		private void InitializeComponent()
		{
			this.Detail = new DetailBand();
			this.SectionHeader = new GroupHeaderBand();
			this.ColumnHeader = new GroupHeaderBand();
			this.xrTableElementHeader = new XRTable();
			this.xrTableCellElementHeader = new XRTableCell();
			this.HeaderTable = new XRTable();
			this.DataTable = new XRTable();

			this.xrTableCellElementHeader.Name = "xrTableCellElementHeader";
			this.xrTableCellElementHeader.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
			this.xrTableElementHeader.Rows.Add(NewRow(this.xrTableCellElementHeader));
			this.xrTableElementHeader.Size = new System.Drawing.Size(650, 30);
			this.SectionHeader.Name = "SectionHeader";
			this.SectionHeader.Level = 1;
			this.SectionHeader.Height = 30;
			this.SectionHeader.RepeatEveryPage = true;
			this.SectionHeader.Controls.Add(this.xrTableElementHeader);

			this.HeaderTable.Name = "HeaderTable";
			this.HeaderTable.Rows.Add(NewRow(new XRTableCell()));
			this.HeaderTable.Size = new System.Drawing.Size(650, 25);
			this.ColumnHeader.Name = "ColumnHeader";
			this.ColumnHeader.Height = 25;
			this.ColumnHeader.RepeatEveryPage = true;
			this.ColumnHeader.Controls.Add(this.HeaderTable);

			this.DataTable.Name = "DataTable";
			this.DataTable.Rows.Add(NewRow(new XRTableCell()));
			this.DataTable.Size = new System.Drawing.Size(650, 25);
			this.Detail.Name = "Detail";
			this.Detail.Height = 25;
			this.Detail.Controls.Add(this.DataTable);

			this.Bands.AddRange(new Band[] { this.Detail, this.SectionHeader, this.ColumnHeader });
		}
	}
}
