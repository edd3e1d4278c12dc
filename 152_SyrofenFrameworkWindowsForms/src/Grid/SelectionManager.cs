using System;

namespace Syrofen.Framework.Windows.Forms.Grid
{
	/// <summary>
	/// Keeps the selection of one selection mode of the grid (cells, rows or list view rows) and
	/// tells the grid when it changes. The grid feeds it one SelectionProcessInfo for each click,
	/// shift-click, drag step or key move.
	/// </summary>
	public abstract class SelectionManager
	{
		#region Events

		public event RangeChangedEventHandler RangeChanged;

		#endregion Events

		#region Methods

		public abstract void Clear();

		/// <summary>
		/// Puts the bounds of the range in ascending order in place.
		/// </summary>
		public virtual void OrganizeSelectionRange(SelectionRange range)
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

		/// <summary>
		/// Copies of the selected ranges, with their bounds in ascending order.
		/// </summary>
		public abstract SelectionRangeList GetSelectedRanges();

		public abstract void RegisterItem(SelectionProcessInfo spi);

		public abstract bool InRange(int rowIndex, int colIndex);

		/// <summary>
		/// Called when the mouse button is released, which ends a drag selection. The managers
		/// apply every registered item at once, so nothing is left to finish here.
		/// </summary>
		public virtual void CommitTransaction()
		{
		}

		protected virtual void OnRangeChanged(RangeChangedEventArgs e)
		{
			if (RangeChanged != null)
			{
				RangeChanged(this, e);
			}
		}

		#endregion Methods
	}
}
