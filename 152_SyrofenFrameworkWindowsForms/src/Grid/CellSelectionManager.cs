using System;

namespace Syrofen.Framework.Windows.Forms.Grid
{
	public class CellSelectionManager : SelectionManager
	{
		#region Fields

		private SelectionRangeList m_selectionRangeList;

		#endregion Fields

		#region Constructor

		/// <summary>
		/// The list always starts with one range, and every R1, R2, C1 and C2 access below goes
		/// through element 0, so that element must exist before any other member runs.
		/// </summary>
		public CellSelectionManager()
		{
			m_selectionRangeList = new SelectionRangeList();
			m_selectionRangeList.Add(new SelectionRange());
		}

		#endregion Constructor

		#region Methods


		public override void Clear()
		{
			if (m_selectionRangeList != null)
			{
				// Only the first range is cleared, because the manager keeps a single active range
				// in element 0.
				m_selectionRangeList[0].Clear();
			}

			OnRangeChanged(new RangeChangedEventArgs());
		}

		/// <summary>
		/// Puts the range in ascending order in place. Selecting from row 8 up to row 3 gives R1 =
		/// 3 and R2 = 8.
		/// </summary>
		public override void OrganizeSelectionRange(SelectionRange range)
		{
			int r1 = range.R1;
			int r2 = range.R2;
			int c1 = range.C1;
			int c2 = range.C2;
			range.R1 = Math.Min(r1, r2);
			range.R2 = Math.Max(r1, r2);
			range.C1 = Math.Min(c1, c2);
			range.C2 = Math.Max(c1, c2);
		}

		public override SelectionRangeList GetSelectedRanges()
		{
			var selectionRangeList = new CellSelectionRangeList();

			foreach (SelectionRange range in m_selectionRangeList)
			{
				// Each range is copied before sorting, so callers get ascending bounds while the
				// stored range keeps its anchor in R1 and C1.
				var newRange = new SelectionRange(range.R1, range.R2, range.C1, range.C2);
				OrganizeSelectionRange(newRange);
				selectionRangeList.Add(newRange);
			}

			return selectionRangeList;
		}

		/// <summary>
		/// Assumptions made: first RowIndex and ColIndex are not negative value, because
		/// they usually represent the index of the currently selected cell position, similar 
		/// to fixed point. Other RowIndex and ColIndex are used after the shift key is pressed, 
		/// they represent the range selection
		/// Exception has been made, when it is a drag selection, because the last selected cell is 
		/// no longer than fixed point in terms of the drag selection 
		/// </summary>
		public override void RegisterItem(SelectionProcessInfo spi)
		{
			SelectionRangeList oldSelectionRangeList = null;
			//this needs to be deep copy
			if (m_selectionRangeList != null && m_selectionRangeList.Count > 0)
			{
				// The old range is copied by value so that PreviousRangeList still holds the
				// earlier bounds after R1 to C2 change below.
				var range = new SelectionRange(m_selectionRangeList[0].R1, m_selectionRangeList[0].R2, m_selectionRangeList[0].C1, m_selectionRangeList[0].C2);
				oldSelectionRangeList = new SelectionRangeList();
				oldSelectionRangeList.Add(range);
			}

			bool rangeChanged = false;
			//setup fixed point first
			if (!spi.shiftDown && !spi.midDrag)
			{
				// A new range starting at -1 makes the anchor come from this click. Shift-click
				// and drag moves leave R1 and C1 fixed and move only R2 and C2.
				m_selectionRangeList[0] = new SelectionRange(-1, -1, -1, -1);
				
				R1 = R2 = spi.rowIndex;
				C1 = C2 = spi.columnIndex;
				rangeChanged = true;
			}

			//the first time shift is pressed, for those index that are negative value
			if (spi.rowIndex >= R2)
			{
				R2 = spi.rowIndex;
				rangeChanged = true;
				// On the first shift-click with no anchor, R1 is still -1, so the anchor is set to
				// the clicked row.
				if (R1 == -1) R1 = R2;
			}
			if (spi.columnIndex >= C2)
			{
				C2 = spi.columnIndex;
				rangeChanged = true;
				if (C1 == -1) C1 = C2;
			}

			if (spi.rowIndex > R1 && spi.rowIndex < R2)
			{
				R2 = spi.rowIndex;
				rangeChanged = true;
			}
			if (spi.columnIndex > C1 && spi.columnIndex < C2)
			{
				C2 = spi.columnIndex;
				rangeChanged = true;
			}

			// Any row at or above the anchor becomes the far end, so R2 can end up below R1.
			// InRange and GetSelectedRanges sort the bounds before use.
			if (spi.rowIndex <= R1)
			{
				R2 = spi.rowIndex;
				rangeChanged = true;
			}
			if (spi.columnIndex <= C1)
			{
				C2 = spi.columnIndex;
				rangeChanged = true;
			}

			if (spi.rowIndex < R1 && spi.rowIndex > R2)
			{
				R2 = spi.rowIndex;
				rangeChanged = true;
			}
			if (spi.columnIndex < C1 && spi.columnIndex > C2)
			{
				C2 = spi.columnIndex;
				rangeChanged = true;
			}


			if (rangeChanged)
			{
				rangeChanged = false;
				// Every path above sets rangeChanged, so this event is raised on each call.
				OnRangeChanged(new RangeChangedEventArgs { PreviousRangeList = oldSelectionRangeList });
			}
		}



		/// <summary>
		/// Both ends are inclusive. With rows 8 to 3 and columns 2 to 2, cell (5, 2) is inside the
		/// range.
		/// </summary>
		public override bool InRange(int rowIndex, int colIndex)
		{
			int row1 = Math.Min(R1, R2);
			int col1 = Math.Min(C1, C2);
			int row2 = Math.Max(R1, R2);
			int col2 = Math.Max(C1, C2);

			if (rowIndex >= row1 && rowIndex <= row2 &&
					colIndex >= col1 && colIndex <= col2)
				return true;

			return false;
		}

		#endregion Methods

		#region Properties

		int R1
		{
			get { return m_selectionRangeList[0].R1; }
			set { m_selectionRangeList[0].R1 = value; }
		}

		int R2
		{
			get { return m_selectionRangeList[0].R2; }
			set { m_selectionRangeList[0].R2 = value; }
		}

		int C1
		{
			get { return m_selectionRangeList[0].C1; }
			set { m_selectionRangeList[0].C1 = value; }
		}

		int C2
		{
			get { return m_selectionRangeList[0].C2; }
			set { m_selectionRangeList[0].C2 = value; }
		}

		#endregion Properties
	}
}
