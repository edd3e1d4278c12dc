using System;
using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Grid.Components
{
	/// <summary>
	/// The menu FlexGridControl is about to show for a column header (units, global edit, sort,
	/// filter, freeze...); subscribers add or remove items of ContextMenuStrip.
	/// </summary>
	public class FlexGridColumnMenuEventArgs : EventArgs
	{
		public FlexGridColumnMenuEventArgs(ContextMenuStrip contextMenuStrip, int row, int column)
		{
			ContextMenuStrip = contextMenuStrip;
			Row = row;
			Column = column;
		}

		public ContextMenuStrip ContextMenuStrip { get; private set; }

		public int Row { get; private set; }

		public int Column { get; private set; }
	}
}
