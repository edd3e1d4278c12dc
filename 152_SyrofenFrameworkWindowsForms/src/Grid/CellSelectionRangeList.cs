namespace Syrofen.Framework.Windows.Forms.Grid
{
	/// <summary>
	/// The ranges of a cell selection (CellSelectionManager.GetSelectedRanges).
	/// </summary>
	public class CellSelectionRangeList : SelectionRangeList
	{
	}
}
