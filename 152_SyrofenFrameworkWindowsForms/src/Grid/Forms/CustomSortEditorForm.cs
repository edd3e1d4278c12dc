/*
 * Shows a sort table model in a FlexGridControl and closes with OK or Cancel; the caller reads
 * DialogResult and decides whether to keep the rows. The grid gets its model only through
 * TableEditorModel, so the binding and event hooks of SyrofenForm stay empty, and
 * RefreshBoundControls only redraws the grid. Texts come from TextManager keyed by control names
 * and replace the designer defaults.
 */
using System;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Grid.Forms
{
	/// <summary>
	/// Dialog that edits the sort rows (column, order) of a table in a grid. The
	/// caller hands in the sort table model and commits it when the dialog returns OK; "Save as
	/// default" keeps the sort for this kind of table when the form model allows it.
	/// </summary>
	public class CustomSortEditorForm : SyrofenForm
	{
		private System.ComponentModel.IContainer components = null;
		private FlexGridControl flexGridControlSort;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonSaveAsDefault;

		public CustomSortEditorForm(SyrofenFormModel formModel) : base(formModel)
		{
			InitializeComponent();
		}

		/// <summary>
		/// The sort rows shown in the grid.
		/// </summary>
		public ITableEditorModel TableEditorModel
		{
			// Reads and writes the grid's own model; the form keeps no field of its own for the
			// sort rows.
			get { return flexGridControlSort.TableModel; }
			set { flexGridControlSort.TableModel = value; }
		}

		#region SyrofenForm Implementation

		protected override void InitializeBindings()
		{
		}

		protected override void InitializeEvents()
		{
		}

		protected override void DisposeEvents()
		{
		}

		protected override void InitializeText()
		{
			Text = TextManager.Current[Name];
			buttonOk.Text = TextManager.Current[buttonOk.Name];
			buttonCancel.Text = TextManager.Current[buttonCancel.Name];
			buttonSaveAsDefault.Text = TextManager.Current[buttonSaveAsDefault.Name];
		}

		protected override void InitializeVisually()
		{
			CustomSortEditorFormModel customSortFormModel = FormModel as CustomSortEditorFormModel;
			// Hidden unless the form model is a CustomSortEditorFormModel that allows saving,
			// which is also what the cast in buttonSaveAsDefault_Click relies on.
			buttonSaveAsDefault.Visible = customSortFormModel != null && customSortFormModel.AllowSaveSortAsDefault;
		}

		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			flexGridControlSort.FullRefresh();
		}

		#endregion

		private void buttonOk_Click(object sender, EventArgs e)
		{
			// Ends the edit of the current cell so the last value typed is in the sort rows.
			flexGridControlSort.GridEndEdit();
			DialogResult = DialogResult.OK;
			Close();
		}

		private void buttonSaveAsDefault_Click(object sender, EventArgs e)
		{
			// Commits the open cell edit first so the saved default includes it; the dialog stays
			// open afterwards.
			flexGridControlSort.GridEndEdit();
			((CustomSortEditorFormModel)FormModel).SaveAsDefault();
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			// The designer also gives this button DialogResult.Cancel, and it is the form's
			// CancelButton, so pressing Escape ends here too.
			DialogResult = DialogResult.Cancel;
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
			this.flexGridControlSort = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonSaveAsDefault = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// flexGridControlSort
			// 
			this.flexGridControlSort.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.flexGridControlSort.Location = new System.Drawing.Point(8, 8);
			this.flexGridControlSort.Name = "flexGridControlSort";
			this.flexGridControlSort.Size = new System.Drawing.Size(420, 180);
			this.flexGridControlSort.TabIndex = 0;
			// 
			// buttonOk
			// 
			this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOk.Location = new System.Drawing.Point(264, 196);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(80, 23);
			this.buttonOk.TabIndex = 1;
			this.buttonOk.Text = "OK";
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(348, 196);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(80, 23);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonSaveAsDefault
			// 
			this.buttonSaveAsDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonSaveAsDefault.Location = new System.Drawing.Point(8, 196);
			this.buttonSaveAsDefault.Name = "buttonSaveAsDefault";
			this.buttonSaveAsDefault.Size = new System.Drawing.Size(110, 23);
			this.buttonSaveAsDefault.TabIndex = 3;
			this.buttonSaveAsDefault.Text = "Save as Default";
			this.buttonSaveAsDefault.Click += new System.EventHandler(this.buttonSaveAsDefault_Click);
			// 
			// CustomSortEditorForm
			// 
			this.AcceptButton = this.buttonOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(436, 227);
			this.Controls.Add(this.flexGridControlSort);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonSaveAsDefault);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CustomSortEditorForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Sort";
			this.ResumeLayout(false);
		}

		#endregion
	}
}
