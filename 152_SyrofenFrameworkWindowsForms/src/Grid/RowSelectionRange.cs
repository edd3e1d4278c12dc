/*
 * A row-oriented selection range that builds through the base range constructors and reports only
 * its row bounds as text.
 */
namespace Syrofen.Framework.Windows.Forms.Grid
{
	public class RowSelectionRange : SelectionRange
	{
		#region Constructors
		public RowSelectionRange()
		{
		}
		public RowSelectionRange(int rowIndex, int colIndex)
			: base(rowIndex, colIndex)
		{
		}
		public RowSelectionRange(int rowIndexStart, int rowIndexEnd, int colIndexStart, int colIndexEnd)
			: base(rowIndexStart, rowIndexEnd, colIndexStart, colIndexEnd)
		{

		}
		#endregion Constructors

		public override string ToString()
		{
			// Column bounds are left out, so R1 = 2 and R2 = 5 print as "{R2:R5}".
			return "{" + "R" + this.R1 + ":" +
								"R" + this.R2 +
					"}";
		}

	}
}
