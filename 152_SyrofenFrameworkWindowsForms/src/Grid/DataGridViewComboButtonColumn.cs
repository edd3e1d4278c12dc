using System;
using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Grid
{
	/// <summary>
	/// Grid column of choice cells edited with a combo box and a "..." button (ComboButton); the
	/// button runs ButtonClickHandler, the column's extra edit command.
	/// </summary>
	internal class DataGridViewComboButtonColumn : DataGridViewColumn
	{
		public DataGridViewComboButtonColumn(bool pickOnly)
			: base(new DataGridViewComboButtonCell())
		{
			PickOnly = pickOnly;
		}

		public bool PickOnly { get; set; }

		public EventHandler<ComboButton.ComboButtonEventArgs> ButtonClickHandler { get; set; }
	}
}
