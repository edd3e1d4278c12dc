using System;
using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Grid.Components
{
	/// <summary>
	/// A menu FlexGridControl is about to show for a row header, a cell or the empty space of the
	/// grid; subscribers add their items to ContextMenu. Row and Column are the grid indices that
	/// were clicked (-1 for a header or for empty space).
	/// </summary>
	public class FlexGridMenuEventArgs : EventArgs
	{
		public FlexGridMenuEventArgs(ContextMenu contextMenu, int row, int column)
		{
			ContextMenu = contextMenu;
			Row = row;
			Column = column;
		}

		public ContextMenu ContextMenu { get; set; }

		public int Row { get; private set; }

		public int Column { get; private set; }
	}
}
