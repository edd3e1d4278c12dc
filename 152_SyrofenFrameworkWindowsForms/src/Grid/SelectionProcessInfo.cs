/*
 * Carries one selection input: a cell position, the Control and Shift key states, and a mid-drag
 * flag.
 */
namespace Syrofen.Framework.Windows.Forms.Grid
{
	public class SelectionProcessInfo
	{

		/// <param name="midDrag">whether it is a middle stage of dragging</param>
		public SelectionProcessInfo(int rowIndex, int columnIndex, bool controlDown, bool shiftDown, bool midDrag)
		{
			this.rowIndex = rowIndex;
			this.columnIndex = columnIndex;
			this.controlDown = controlDown;
			this.shiftDown = shiftDown;
			this.midDrag = midDrag;
		}

		public int rowIndex { get; set; }
		public int columnIndex { get; set; }
		public bool controlDown { get; set; }
		/// <summary>
		/// When neither this nor midDrag is set, the cell selection manager resets its fixed point
		/// to this cell.
		/// </summary>
		public bool shiftDown { get; set; }
		public bool midDrag { get; set; }
	}
}
