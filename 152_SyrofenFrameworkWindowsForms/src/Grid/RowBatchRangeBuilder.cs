using System.Collections.Generic;

namespace Syrofen.Framework.Windows.Forms.Grid
{
	/// <summary>
	/// Selects many rows in one go: rows are registered one by one, in any order, and
	/// CompleteBatchBuild replaces the selection of the row manager with one range for each run
	/// of adjacent rows. Rows 2, 3, 4 and 9 give the ranges 2 to 4 and 9 to 9.
	/// </summary>
	public class RowBatchRangeBuilder
	{
		private RowSelectionManager m_rowSelectionManager;
		private List<int> m_rows = new List<int>();

		public RowBatchRangeBuilder(RowSelectionManager rowSelectionManager)
		{
			m_rowSelectionManager = rowSelectionManager;
		}

		public void RegisterItem(int rowIndex)
		{
			m_rows.Add(rowIndex);
		}

		public void CompleteBatchBuild()
		{
			m_rows.Sort();
			SelectionRangeList ranges = new SelectionRangeList();
			RowSelectionRange current = null;
			foreach (int row in m_rows)
			{
				if (current != null && row <= current.R2 + 1)
				{
					current.R2 = row;
					continue;
				}
				current = new RowSelectionRange(row, row, -1, -1);
				ranges.Add(current);
			}

			m_rowSelectionManager.SetRanges(ranges);
			m_rows.Clear();
		}
	}
}
