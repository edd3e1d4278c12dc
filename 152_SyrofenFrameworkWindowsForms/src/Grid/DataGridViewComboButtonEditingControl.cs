/*
 * Lets a ComboButton act as a grid cell editor. The grid reads and writes the cell through its
 * Text, and the cell style's font and colours are applied. Key decisions and the focus are handed
 * to the inner combo box.
 */
using System;
using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Grid
{
	/// <summary>
	/// ComboButton as the editing control of a DataGridViewComboButtonCell.
	/// </summary>
	internal class DataGridViewComboButtonEditingControl : ComboButton, IDataGridViewEditingControl
	{
		/// <summary>
		/// The button follows the Enabled state of the column's extra edit command.
		/// </summary>
		public void EnableButton(bool enabled)
		{
			button.Enabled = enabled;
		}

		public object EditingControlFormattedValue
		{
			get { return Text; }
			// A value that is not a string, such as null, sets the text to null.
			set { Text = value as string; }
		}

		public int EditingControlRowIndex { get; set; }

		public bool EditingControlValueChanged { get; set; }

		public Cursor EditingPanelCursor
		{
			get { return Cursors.Default; }
		}

		public bool RepositionEditingControlOnValueChange
		{
			get { return false; }
		}

		public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
		{
			Font = dataGridViewCellStyle.Font;
			innerComboBox.BackColor = dataGridViewCellStyle.BackColor;
			innerComboBox.ForeColor = dataGridViewCellStyle.ForeColor;
		}

		public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
		{
			// The inner combo box decides which keys it keeps from the grid.
			return innerComboBox.EditingControlWantsInputKey(keyData, dataGridViewWantsInputKey);
		}

		public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
		{
			return Text;
		}

		public void PrepareEditingControlForEdit(bool selectAll)
		{
			innerComboBox.Focus();
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			// Focus given to this control by the grid is passed on to the combo box, so typing
			// reaches the list rather than the button.
			innerComboBox.Focus();
		}
	}
}
