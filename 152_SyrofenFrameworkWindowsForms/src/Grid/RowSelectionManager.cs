using System;

namespace Syrofen.Framework.Windows.Forms.Grid
{
	/// <summary>
	/// Selection of whole rows, made through the row headers. A click selects one row, a
	/// shift-click or a drag stretches the last range from its anchor row, and a control-click
	/// starts another range, so several blocks of rows can be selected at once.
	/// </summary>
	public class RowSelectionManager : SelectionManager
	{
		#region Fields

		private SelectionRangeList m_selectionRangeList = new SelectionRangeList();
		private bool m_dragging;

		#endregion Fields

		#region Methods

		public override void Clear()
		{
			m_selectionRangeList.Clear();
			m_dragging = false;
			OnRangeChanged(new RangeChangedEventArgs());
		}

		/// <summary>
		/// Rows are copied as RowSelectionRange, in ascending order, so callers can walk R1 to R2.
		/// </summary>
		public override SelectionRangeList GetSelectedRanges()
		{
			SelectionRangeList selectionRangeList = new SelectionRangeList();
			foreach (SelectionRange range in m_selectionRangeList)
			{
				RowSelectionRange newRange = new RowSelectionRange(range.R1, range.R2, range.C1, range.C2);
				OrganizeSelectionRange(newRange);
				selectionRangeList.Add(newRange);
			}
			return selectionRangeList;
		}

		/// <summary>
		/// Items flagged midDrag come from the current cell following the mouse while the button
		/// is held: the first one of a press starts a new range (the row header click itself), and
		/// the later ones stretch it until CommitTransaction ends the press.
		/// </summary>
		public override void RegisterItem(SelectionProcessInfo spi)
		{
			if (spi.rowIndex < 0)
			{
				return;
			}

			SelectionRangeList oldSelectionRangeList = GetSelectedRanges();
			int count = m_selectionRangeList.Count;
			SelectionRange last = count > 0 ? m_selectionRangeList[count - 1] : null;

			if (last != null && (spi.shiftDown || (spi.midDrag && m_dragging)))
			{
				// The anchor (R1) stays where the range was started; only the far end moves.
				last.R2 = spi.rowIndex;
			}
			else if (!spi.controlDown)
			{
				m_selectionRangeList.Clear();
				m_selectionRangeList.Add(new RowSelectionRange(spi.rowIndex, spi.columnIndex));
			}
			else if (last == null || last.R1 != spi.rowIndex || last.R2 != spi.rowIndex)
			{
				// Control adds a range, unless the row was just registered by the same click.
				m_selectionRangeList.Add(new RowSelectionRange(spi.rowIndex, spi.columnIndex));
			}

			if (spi.midDrag)
			{
				m_dragging = true;
			}

			OnRangeChanged(new RangeChangedEventArgs { PreviousRangeList = oldSelectionRangeList });
		}

		/// <summary>
		/// The mouse button was released: the next drag item starts a new range.
		/// </summary>
		public override void CommitTransaction()
		{
			m_dragging = false;
		}

		/// <summary>
		/// A row is selected when any range covers it; the column is not looked at.
		/// </summary>
		public override bool InRange(int rowIndex, int colIndex)
		{
			foreach (SelectionRange range in m_selectionRangeList)
			{
				if (rowIndex >= Math.Min(range.R1, range.R2) && rowIndex <= Math.Max(range.R1, range.R2))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Replaces the whole selection at once, raising RangeChanged once (RowBatchRangeBuilder).
		/// </summary>
		internal void SetRanges(SelectionRangeList ranges)
		{
			SelectionRangeList oldSelectionRangeList = GetSelectedRanges();
			m_selectionRangeList = ranges;
			OnRangeChanged(new RangeChangedEventArgs { PreviousRangeList = oldSelectionRangeList });
		}

		#endregion Methods
	}
}
