using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Grid
{
	/// <summary>
	/// Grid column of choice cells edited with a combo box (ComboNoButton). Pick-only columns
	/// take only items of the list; the others also take typed text.
	/// </summary>
	public class DataGridViewComboNoButtonColumn : DataGridViewColumn
	{
		public DataGridViewComboNoButtonColumn(bool pickOnly)
			: base(new DataGridViewComboNoButtonCell())
		{
			PickOnly = pickOnly;
		}

		public bool PickOnly { get; set; }
	}
}
