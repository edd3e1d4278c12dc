using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Grid
{
	/// <summary>
	/// A choice cell edited with a combo box and a button (DataGridViewComboButtonEditingControl).
	/// </summary>
	internal class DataGridViewComboButtonCell : DataGridViewTextBoxCell
	{
		public override Type EditType
		{
			get { return typeof(DataGridViewComboButtonEditingControl); }
		}

		/// <summary>
		/// Sets up the combo in place of the text box the base cell would use, and hooks the
		/// column's button handler (once, since the control is reused from cell to cell).
		/// </summary>
		public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
		{
			DataGridViewComboButtonEditingControl editingControl = DataGridView.EditingControl as DataGridViewComboButtonEditingControl;
			if (editingControl == null)
			{
				return;
			}

			DataGridViewComboButtonColumn column = OwningColumn as DataGridViewComboButtonColumn;
			if (column != null)
			{
				editingControl.PickOnly = column.PickOnly;
				if (column.ButtonClickHandler != null)
				{
					editingControl.ButtonClick -= column.ButtonClickHandler;
					editingControl.ButtonClick += column.ButtonClickHandler;
				}
			}
			editingControl.ApplyCellStyleToEditingControl(dataGridViewCellStyle);
			editingControl.EditingControlFormattedValue = initialFormattedValue;
		}

		public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
		{
			return DataGridViewComboNoButtonCell.ComboValue(DataGridView, formattedValue);
		}
	}
}
