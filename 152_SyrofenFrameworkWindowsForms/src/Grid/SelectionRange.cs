namespace Syrofen.Framework.Windows.Forms.Grid
{
	/// <summary>
	/// A block of grid cells from row R1 to row R2 and column C1 to column C2, both ends
	/// inclusive. The bounds are kept in the order they were registered, so R2 can be less than
	/// R1; SelectionManager.OrganizeSelectionRange puts them in ascending order. A bound of -1
	/// means the range is empty.
	/// </summary>
	public class SelectionRange
	{
		#region Constructors

		public SelectionRange()
		{
			Clear();
		}

		public SelectionRange(int rowIndex, int colIndex)
			: this(rowIndex, rowIndex, colIndex, colIndex)
		{
		}

		public SelectionRange(int rowIndexStart, int rowIndexEnd, int colIndexStart, int colIndexEnd)
		{
			R1 = rowIndexStart;
			R2 = rowIndexEnd;
			C1 = colIndexStart;
			C2 = colIndexEnd;
		}

		#endregion Constructors

		#region Methods

		public void Clear()
		{
			R1 = R2 = C1 = C2 = -1;
		}

		#endregion Methods

		#region Properties

		public int R1 { get; set; }

		public int R2 { get; set; }

		public int C1 { get; set; }

		public int C2 { get; set; }

		/// <summary>
		/// Rows covered, whatever the order of the bounds: rows 8 to 3 count 6. An empty range
		/// counts 0.
		/// </summary>
		public int RowCount
		{
			get
			{
				if (R1 < 0 || R2 < 0)
				{
					return 0;
				}
				return System.Math.Abs(R2 - R1) + 1;
			}
		}

		/// <summary>
		/// Cells covered: rows 3 to 8 and columns 2 to 3 count 12. An empty range counts 0.
		/// </summary>
		public int CellCount
		{
			get
			{
				if (C1 < 0 || C2 < 0)
				{
					return 0;
				}
				return RowCount * (System.Math.Abs(C2 - C1) + 1);
			}
		}

		#endregion Properties
	}
}
