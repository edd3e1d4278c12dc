using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Grid
{
	/// <summary>
	/// A choice cell: shows its display text like a text cell and is edited with a combo box
	/// (DataGridViewComboNoButtonEditingControl). FlexGridControl fills the combo with the cell's
	/// choices when editing starts.
	/// </summary>
	public class DataGridViewComboNoButtonCell : DataGridViewTextBoxCell
	{
		public override Type EditType
		{
			get { return typeof(DataGridViewComboNoButtonEditingControl); }
		}

		/// <summary>
		/// The text box cell would put its own text box in place of the combo, so the combo is
		/// set up here instead.
		/// </summary>
		public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
		{
			DataGridViewComboNoButtonEditingControl editingControl = DataGridView.EditingControl as DataGridViewComboNoButtonEditingControl;
			if (editingControl == null)
			{
				return;
			}

			DataGridViewComboNoButtonColumn column = OwningColumn as DataGridViewComboNoButtonColumn;
			editingControl.PickOnly = column != null && column.PickOnly;
			editingControl.ApplyCellStyleToEditingControl(dataGridViewCellStyle);
			editingControl.EditingControlFormattedValue = initialFormattedValue;
		}

		/// <summary>
		/// The value written back for an edited cell is the value of the item picked in the combo;
		/// typed text that matches no item is written as it is.
		/// </summary>
		public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
		{
			return ComboValue(DataGridView, formattedValue);
		}

		internal static object ComboValue(DataGridView dataGridView, object formattedValue)
		{
			IDataGridViewComboBoxEditingControl combo = dataGridView == null ? null : dataGridView.EditingControl as IDataGridViewComboBoxEditingControl;
			if (combo != null && combo.SelectedIndex != -1)
			{
				return combo.SelectedValue;
			}
			return formattedValue;
		}
	}
}
