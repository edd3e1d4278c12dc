/*
 * Searches the cells of a FlexGridControl's DataGridView for the typed text and reports the first
 * match through the FindCell event, leaving movement to the subscriber. The scan treats the grid
 * as one sequence of row-major cell indexes starting just after the current cell, so repeated Find
 * Next clicks walk forward and wrap. The dialog keeps no history itself; SetSearchHistory refills
 * the combo box from the caller's list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Components;

namespace Syrofen.Framework.Windows.Forms.Grid.Forms
{
	/// <summary>
	/// Modeless find dialog of a table grid: Find Next looks for the text in the cells shown after
	/// the current cell, row by row, wrapping at the end, and raises FindCell with the cell found.
	/// The caller moves to the cell and keeps the search history, which it hands back through
	/// SetSearchHistory.
	/// </summary>
	public class FlexGridControlFindForm : SyrofenForm
	{
		public delegate void FlexGridControlFindEventHandler(object sender, FlexGridControlFindEventArgs e);

		public event FlexGridControlFindEventHandler FindCell;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label labelFindWhat;
		private System.Windows.Forms.ComboBox comboBoxFindWhat;
		private System.Windows.Forms.CheckBox checkBoxMatchCase;
		private System.Windows.Forms.CheckBox checkBoxSearchInSelection;
		private System.Windows.Forms.Button buttonFindNext;
		private System.Windows.Forms.Button buttonClose;
		private readonly FlexGridControl m_flexGridControl;

		public FlexGridControlFindForm(FlexGridControlFindFormModel formModel, FlexGridControl flexGridControl) : base(formModel)
		{
			m_flexGridControl = flexGridControl;
			InitializeComponent();
		}

		/// <summary>
		/// Shows the recent searches, the most recent (the last) first.
		/// </summary>
		public void SetSearchHistory(List<string> searchHistory)
		{
			// The typed text is saved and restored around the refill so that replacing the items
			// keeps what the user typed. Example: history [a, b, c] is listed as c, b, a.
			string text = comboBoxFindWhat.Text;
			comboBoxFindWhat.Items.Clear();
			for (int i = searchHistory.Count - 1; i >= 0; i--)
			{
				comboBoxFindWhat.Items.Add(searchHistory[i]);
			}
			comboBoxFindWhat.Text = text;
		}

		private void buttonFindNext_Click(object sender, EventArgs e)
		{
			string searchText = comboBoxFindWhat.Text;
			if (searchText.Length == 0)
			{
				return;
			}

			DataGridView grid = m_flexGridControl.Grid;
			int columnCount = grid.ColumnCount;
			int cellCount = columnCount * grid.RowCount;
			if (cellCount == 0)
			{
				return;
			}

			Point current = grid.CurrentCellAddress;
			// Example: 3 columns and 4 rows with the current cell at (X 2, Y 1) give start 5, so
			// the scan goes to index 6, cell (0, 2), wraps through 0 and ends on the current cell
			// at index 5. With no current row, start is -1 and the scan begins at cell (0, 0).
			int start = current.Y < 0 ? -1 : current.Y * columnCount + Math.Max(0, current.X);
			CompareOptions options = checkBoxMatchCase.Checked ? CompareOptions.None : CompareOptions.IgnoreCase;
			for (int i = 1; i <= cellCount; i++)
			{
				int index = (start + i) % cellCount;
				DataGridViewCell cell = grid[index % columnCount, index / columnCount];
				// Unselected cells are skipped but still counted, so the loop never visits more
				// than cellCount cells.
				if (checkBoxSearchInSelection.Checked && !cell.Selected)
				{
					continue;
				}
				string value = Convert.ToString(cell.FormattedValue, CultureInfo.CurrentCulture);
				if (value != null && CultureInfo.CurrentCulture.CompareInfo.IndexOf(value, searchText, options) >= 0)
				{
					if (FindCell != null)
					{
						FindCell(this, new FlexGridControlFindEventArgs(new Point(cell.ColumnIndex, cell.RowIndex), searchText, checkBoxSearchInSelection.Checked));
					}
					return;
				}
			}
		}

		private void buttonClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.labelFindWhat = new System.Windows.Forms.Label();
			this.comboBoxFindWhat = new System.Windows.Forms.ComboBox();
			this.checkBoxMatchCase = new System.Windows.Forms.CheckBox();
			this.checkBoxSearchInSelection = new System.Windows.Forms.CheckBox();
			this.buttonFindNext = new System.Windows.Forms.Button();
			this.buttonClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelFindWhat
			// 
			this.labelFindWhat.AutoSize = true;
			this.labelFindWhat.Location = new System.Drawing.Point(8, 12);
			this.labelFindWhat.Name = "labelFindWhat";
			this.labelFindWhat.Text = "Find what:";
			// 
			// comboBoxFindWhat
			// 
			this.comboBoxFindWhat.Location = new System.Drawing.Point(80, 8);
			this.comboBoxFindWhat.Name = "comboBoxFindWhat";
			this.comboBoxFindWhat.Size = new System.Drawing.Size(220, 21);
			this.comboBoxFindWhat.TabIndex = 0;
			// 
			// checkBoxMatchCase
			// 
			this.checkBoxMatchCase.AutoSize = true;
			this.checkBoxMatchCase.Location = new System.Drawing.Point(8, 40);
			this.checkBoxMatchCase.Name = "checkBoxMatchCase";
			this.checkBoxMatchCase.TabIndex = 1;
			this.checkBoxMatchCase.Text = "Match case";
			// 
			// checkBoxSearchInSelection
			// 
			this.checkBoxSearchInSelection.AutoSize = true;
			this.checkBoxSearchInSelection.Location = new System.Drawing.Point(8, 62);
			this.checkBoxSearchInSelection.Name = "checkBoxSearchInSelection";
			this.checkBoxSearchInSelection.TabIndex = 2;
			this.checkBoxSearchInSelection.Text = "Search in selection";
			// 
			// buttonFindNext
			// 
			this.buttonFindNext.Location = new System.Drawing.Point(310, 7);
			this.buttonFindNext.Name = "buttonFindNext";
			this.buttonFindNext.Size = new System.Drawing.Size(80, 23);
			this.buttonFindNext.TabIndex = 3;
			this.buttonFindNext.Text = "Find Next";
			this.buttonFindNext.Click += new System.EventHandler(this.buttonFindNext_Click);
			// 
			// buttonClose
			// 
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonClose.Location = new System.Drawing.Point(310, 36);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(80, 23);
			this.buttonClose.TabIndex = 4;
			this.buttonClose.Text = "Close";
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// FlexGridControlFindForm
			// 
			this.AcceptButton = this.buttonFindNext;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonClose;
			this.ClientSize = new System.Drawing.Size(398, 90);
			this.Controls.Add(this.labelFindWhat);
			this.Controls.Add(this.comboBoxFindWhat);
			this.Controls.Add(this.checkBoxMatchCase);
			this.Controls.Add(this.checkBoxSearchInSelection);
			this.Controls.Add(this.buttonFindNext);
			this.Controls.Add(this.buttonClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FlexGridControlFindForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Find";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
