using System.Collections.Generic;

namespace Syrofen.Framework.Windows.Forms.Grid
{
	/// <summary>
	/// The ranges a selection manager hands out; each is a copy, so changing one does not change
	/// the selection.
	/// </summary>
	public class SelectionRangeList : List<SelectionRange>
	{
		/// <summary>
		/// Rows covered by all ranges together, counting a row once for each range it is in.
		/// </summary>
		public int RowCount
		{
			get
			{
				int count = 0;
				foreach (SelectionRange range in this)
				{
					count += range.RowCount;
				}
				return count;
			}
		}

		/// <summary>
		/// Cells covered by all ranges together, counting a cell once for each range it is in.
		/// </summary>
		public int CellCount
		{
			get
			{
				int count = 0;
				foreach (SelectionRange range in this)
				{
					count += range.CellCount;
				}
				return count;
			}
		}
	}
}
