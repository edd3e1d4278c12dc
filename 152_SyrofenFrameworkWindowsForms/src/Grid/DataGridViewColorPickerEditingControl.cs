using System;
using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Grid
{
	/// <summary>
	/// ColorPicker as the editing control of a DataGridViewColorPickerCell. A colour picked with
	/// the button marks the cell dirty, so the grid writes its text back when the edit ends.
	/// </summary>
	public class DataGridViewColorPickerEditingControl : ColorPicker, IDataGridViewEditingControl
	{
		/// <summary>
		/// A colour picked in the dialog (the handler set Handled) is an edit of the cell.
		/// </summary>
		protected override void OnButtonClick(ColorPickerEventArgs e)
		{
			base.OnButtonClick(e);

			if (e.Handled)
			{
				EditingControlValueChanged = true;
				if (EditingControlDataGridView != null)
				{
					EditingControlDataGridView.NotifyCurrentCellDirty(true);
				}
			}
		}

		#region IDataGridViewEditingControl

		public DataGridView EditingControlDataGridView { get; set; }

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
		}

		public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
		{
			return !dataGridViewWantsInputKey;
		}

		public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
		{
			return Text;
		}

		public void PrepareEditingControlForEdit(bool selectAll)
		{
		}

		#endregion
	}
}
