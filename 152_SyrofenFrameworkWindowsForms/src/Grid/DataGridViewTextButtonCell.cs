using System;
using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Grid
{
	/// <summary>
	/// A text cell edited with a text box and a button (DataGridViewTextButtonEditingControl).
	/// </summary>
	public class DataGridViewTextButtonCell : DataGridViewTextBoxCell
	{
		public override Type EditType
		{
			get { return typeof(DataGridViewTextButtonEditingControl); }
		}

		/// <summary>
		/// Sets up the text-and-button control in place of the base cell's text box and hooks
		/// the column's button handler once.
		/// </summary>
		public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
		{
			DataGridViewTextButtonEditingControl editingControl = DataGridView.EditingControl as DataGridViewTextButtonEditingControl;
			if (editingControl == null)
			{
				return;
			}

			DataGridViewTextButtonColumn column = OwningColumn as DataGridViewTextButtonColumn;
			if (column != null)
			{
				editingControl.TextReadOnly = column.TextReadOnly;
				if (column.ButtonClickHandler != null)
				{
					editingControl.ButtonClick -= column.ButtonClickHandler;
					editingControl.ButtonClick += column.ButtonClickHandler;
				}
			}
			editingControl.ApplyCellStyleToEditingControl(dataGridViewCellStyle);
			editingControl.EditingControlFormattedValue = initialFormattedValue;
		}
	}
}
