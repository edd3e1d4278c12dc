using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Grid
{
	/// <summary>
	/// Grid column of colour cells: FlexGridControl paints each cell in its colour and edits it
	/// with a ColorPicker.
	/// </summary>
	public class DataGridViewColorPickerColumn : DataGridViewColumn
	{
		public DataGridViewColorPickerColumn()
			: base(new DataGridViewColorPickerCell())
		{
		}
	}
}
