using System;
using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Grid
{
	/// <summary>
	/// The DataGridView inside FlexGridControl. It holds a selection manager for each selection
	/// mode of the grid (cells, rows through the row headers, list view rows), lets the owner stop
	/// painting during bulk changes, and tells whether rows may be added or removed right now:
	/// not while the grid itself is pushing a cell value into the model.
	/// </summary>
	public class DataGridViewDB : DataGridView
	{
		#region Fields

		private SelectionManager m_cellSelectionManager = new CellSelectionManager();
		private SelectionManager m_rowSelectionManager = new RowSelectionManager();
		private SelectionManager m_listViewSelectionManager = new ListViewSelectionManager();
		private int m_updateCount = 0;
		private int m_pushingValueCount = 0;

		#endregion Fields

		#region Constructor

		public DataGridViewDB()
		{
			// The row headers and the columns keep a font of their own, which the grid's owner
			// reads to measure widths; they start with the grid's font.
			if (RowHeadersDefaultCellStyle.Font == null)
			{
				RowHeadersDefaultCellStyle.Font = Font;
			}
		}

		#endregion Constructor

		#region Methods

		/// <summary>
		/// Stops painting until the matching EndUpdate; calls nest.
		/// </summary>
		public void BeginUpdate()
		{
			m_updateCount++;
		}

		public void EndUpdate()
		{
			if (m_updateCount > 0)
			{
				m_updateCount--;
			}

			if (m_updateCount == 0)
			{
				Invalidate();
			}
		}

		public void SetDoubleBuffering(bool doubleBuffered)
		{
			DoubleBuffered = doubleBuffered;
		}

		/// <summary>
		/// Makes the cell at the column and row current; -1 for either leaves no current cell.
		/// An address outside the grid is ignored.
		/// </summary>
		public void SetCurrentCell(int columnIndex, int rowIndex)
		{
			if (columnIndex == -1 || rowIndex == -1)
			{
				CurrentCell = null;
				return;
			}

			if (columnIndex < ColumnCount && rowIndex < RowCount && Columns[columnIndex].Visible)
			{
				CurrentCell = this[columnIndex, rowIndex];
			}
		}

		protected override void OnColumnAdded(DataGridViewColumnEventArgs e)
		{
			if (e.Column.DefaultCellStyle.Font == null)
			{
				e.Column.DefaultCellStyle.Font = Font;
			}
			base.OnColumnAdded(e);
		}

		protected override void OnCellValuePushed(DataGridViewCellValueEventArgs e)
		{
			m_pushingValueCount++;
			try
			{
				base.OnCellValuePushed(e);
			}
			finally
			{
				m_pushingValueCount--;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (m_updateCount > 0)
			{
				return;
			}
			base.OnPaint(e);
		}

		#endregion Methods

		#region Properties

		public SelectionManager CellSelectionManager
		{
			get { return m_cellSelectionManager; }
		}

		public SelectionManager RowSelectionManager
		{
			get { return m_rowSelectionManager; }
		}

		public SelectionManager ListViewSelectionManager
		{
			get { return m_listViewSelectionManager; }
		}

		/// <summary>
		/// Whether the grid is shown as a list: FlexGridControlListView only moves its current
		/// row and opens its menus on mouse clicks in this mode.
		/// </summary>
		public bool ListViewMode { get; set; }

		/// <summary>
		/// False while the grid is pushing an edited value into the model: changing RowCount or
		/// the columns from inside that push would re-enter the grid.
		/// </summary>
		public bool IsDimensionChangeAllowed
		{
			get { return m_pushingValueCount == 0; }
		}

		#endregion Properties
	}
}
