using System;
using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Grid
{
	/// <summary>
	/// A colour cell edited with a DataGridViewColorPickerEditingControl. FlexGridControl gives
	/// the control its colour when editing starts.
	/// </summary>
	public class DataGridViewColorPickerCell : DataGridViewTextBoxCell
	{
		public override Type EditType
		{
			get { return typeof(DataGridViewColorPickerEditingControl); }
		}

		/// <summary>
		/// Leaves the colour picker in place of the text box the base cell would use.
		/// </summary>
		public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
		{
			DataGridViewColorPickerEditingControl editingControl = DataGridView.EditingControl as DataGridViewColorPickerEditingControl;
			if (editingControl != null)
			{
				editingControl.ApplyCellStyleToEditingControl(dataGridViewCellStyle);
			}
		}
	}
}
