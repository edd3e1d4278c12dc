using System;
using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Grid
{
	/// <summary>
	/// ComboNoButton as the editing control of a DataGridViewComboNoButtonCell.
	/// </summary>
	internal class DataGridViewComboNoButtonEditingControl : ComboNoButton, IDataGridViewEditingControl
	{
		public object EditingControlFormattedValue
		{
			get { return Text; }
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

		/// <summary>
		/// The combo does not take the focus by tabbing, so the focus the grid gives this control
		/// is handed on to it.
		/// </summary>
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			innerComboBox.Focus();
		}
	}
}
