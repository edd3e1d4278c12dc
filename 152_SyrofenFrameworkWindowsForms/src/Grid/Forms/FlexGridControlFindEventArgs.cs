using System;
using System.Drawing;

namespace Syrofen.Framework.Windows.Forms.Grid.Forms
{
	/// <summary>
	/// A cell that the find form found: its grid coordinates (X the column, Y the row), the text
	/// searched for and whether the search kept to the selection.
	/// </summary>
	public class FlexGridControlFindEventArgs : EventArgs
	{
		public Point findCoordinates;
		public string searchText;
		public bool searchInSelection;

		public FlexGridControlFindEventArgs(Point coordinates, string text, bool inSelection)
		{
			findCoordinates = coordinates;
			searchText = text;
			searchInSelection = inSelection;
		}
	}
}
