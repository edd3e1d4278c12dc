using System;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.Windows.Forms.Grid
{
	/// <summary>
	/// TextButton as the editing control of a DataGridViewTextButtonCell. Typing marks the cell
	/// dirty, so the grid writes the text back when the edit ends.
	/// </summary>
	public class DataGridViewTextButtonEditingControl : TextButton, IDataGridViewEditingControl
	{
		public DataGridViewTextButtonEditingControl()
		{
			textBox.TextChanged += new EventHandler(textBox_TextChanged);
		}

		private void textBox_TextChanged(object sender, EventArgs e)
		{
			// Text put in by the grid when editing starts is not an edit.
			if (m_settingValue)
			{
				return;
			}

			EditingControlValueChanged = true;
			if (EditingControlDataGridView != null)
			{
				EditingControlDataGridView.NotifyCurrentCellDirty(true);
			}
		}

		/// <summary>
		/// Aligns the text the way the column aligns its cells.
		/// </summary>
		public ColumnDefinitionHorizontalAlignment TextBoxAlignment
		{
			get
			{
				switch (textBox.TextAlign)
				{
					case HorizontalAlignment.Center:
						return ColumnDefinitionHorizontalAlignment.Center;
					case HorizontalAlignment.Right:
						return ColumnDefinitionHorizontalAlignment.Right;
					default:
						return ColumnDefinitionHorizontalAlignment.Left;
				}
			}
			set
			{
				switch (value)
				{
					case ColumnDefinitionHorizontalAlignment.Center:
						textBox.TextAlign = HorizontalAlignment.Center;
						break;
					case ColumnDefinitionHorizontalAlignment.Right:
						textBox.TextAlign = HorizontalAlignment.Right;
						break;
					default:
						textBox.TextAlign = HorizontalAlignment.Left;
						break;
				}
			}
		}

		public bool TextReadOnly
		{
			get { return textBox.ReadOnly; }
			set { textBox.ReadOnly = value; }
		}

		#region IDataGridViewEditingControl

		public DataGridView EditingControlDataGridView { get; set; }

		public object EditingControlFormattedValue
		{
			get { return Text; }
			set
			{
				m_settingValue = true;
				try
				{
					Text = value as string;
				}
				finally
				{
					m_settingValue = false;
				}
			}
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
			textBox.BackColor = dataGridViewCellStyle.BackColor;
			textBox.ForeColor = dataGridViewCellStyle.ForeColor;
		}

		/// <summary>
		/// The text box keeps the keys that move within its text; the grid gets the others.
		/// </summary>
		public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
		{
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Left:
				case Keys.Right:
				case Keys.Home:
				case Keys.End:
				case Keys.Delete:
					return true;
			}
			return !dataGridViewWantsInputKey;
		}

		public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
		{
			return Text;
		}

		public void PrepareEditingControlForEdit(bool selectAll)
		{
			if (selectAll)
			{
				textBox.SelectAll();
			}
			else
			{
				textBox.SelectionStart = textBox.Text.Length;
			}
			textBox.Focus();
		}

		#endregion

		private bool m_settingValue;

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			textBox.Focus();
		}
	}
}
