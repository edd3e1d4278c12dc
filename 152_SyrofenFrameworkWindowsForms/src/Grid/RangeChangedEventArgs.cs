/*
 * Carries data for a selection-range change: an optional copy of the previous ranges and a row
 * index.
 */
using System;

namespace Syrofen.Framework.Windows.Forms.Grid
{
	public class RangeChangedEventArgs : EventArgs
	{
		public RangeChangedEventArgs()
		{
		}

		public RangeChangedEventArgs(int rowIndex, SelectionRange previousRange)
		{
			RowIndex = rowIndex;
		}

		public SelectionRangeList PreviousRangeList { get; set; }

		public int RowIndex { get; set; }

	}
}
