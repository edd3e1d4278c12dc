using System;
using System.Collections.Generic;

namespace Syrofen.Framework.Windows.Forms.Grid
{
	/// <summary>
	/// Row selection the way a list view makes it: a click selects one row, a control-click adds
	/// or removes a row and a shift-click selects every row from the last clicked one. Each
	/// selected row is its own range, in the order the rows were selected; RangeChanged carries
	/// the row clicked (-1 when the selection is cleared).
	/// </summary>
	public class ListViewSelectionManager : SelectionManager
	{
		#region Fields

		private List<int> m_rows = new List<int>();
		private int m_anchorRow = -1;

		#endregion Fields

		#region Methods

		public override void Clear()
		{
			m_rows.Clear();
			m_anchorRow = -1;
			OnRangeChanged(new RangeChangedEventArgs(-1, null));
		}

		public override SelectionRangeList GetSelectedRanges()
		{
			SelectionRangeList selectionRangeList = new SelectionRangeList();
			foreach (int row in m_rows)
			{
				selectionRangeList.Add(new RowSelectionRange(row, -1));
			}
			return selectionRangeList;
		}

		public override void RegisterItem(SelectionProcessInfo spi)
		{
			if (spi.rowIndex < 0)
			{
				return;
			}

			SelectionRange previousRange = m_rows.Count > 0 ? new RowSelectionRange(m_rows[m_rows.Count - 1], -1) : null;

			if (spi.shiftDown && m_anchorRow != -1)
			{
				m_rows.Clear();
				int step = spi.rowIndex >= m_anchorRow ? 1 : -1;
				for (int row = m_anchorRow; row != spi.rowIndex + step; row += step)
				{
					m_rows.Add(row);
				}
			}
			else if (spi.controlDown)
			{
				if (!m_rows.Remove(spi.rowIndex))
				{
					m_rows.Add(spi.rowIndex);
				}
				m_anchorRow = spi.rowIndex;
			}
			else
			{
				m_rows.Clear();
				m_rows.Add(spi.rowIndex);
				m_anchorRow = spi.rowIndex;
			}

			OnRangeChanged(new RangeChangedEventArgs(spi.rowIndex, previousRange));
		}

		public override bool InRange(int rowIndex, int colIndex)
		{
			return m_rows.Contains(rowIndex);
		}

		#endregion Methods
	}
}
