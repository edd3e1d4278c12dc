using System;

namespace Syrofen.Framework.Windows.Forms.Grid.Components
{
	/// <summary>
	/// The row whose header was double-clicked, or that was current when Enter was pressed in row
	/// selection.
	/// </summary>
	public class FlexGridRowEventArgs : EventArgs
	{
		public FlexGridRowEventArgs(int row)
		{
			Row = row;
		}

		public int Row { get; private set; }
	}
}
