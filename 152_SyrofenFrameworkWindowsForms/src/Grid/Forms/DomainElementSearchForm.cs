/*
 * Runs a label search through the form model, shows its ResultsTableEditorModel in a grid and
 * writes the chosen element id back to the model's SelectedItem. Enter triggers Find because the
 * Find button is the AcceptButton. OK closes the dialog through its designer DialogResult after
 * buttonOK_Click has stored the selection.
 */
using System;
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Grid.Forms
{
	/// <summary>
	/// Finds elements by label: Find shows the elements whose label matches the text in a grid,
	/// and OK takes the chosen row's element as the form model's SelectedItem. With
	/// AutoSelectOnSingleResult, a search that finds exactly one element takes it and closes.
	/// </summary>
	public class DomainElementSearchForm : SyrofenForm
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label labelFind;
		private System.Windows.Forms.TextBox textBoxFind;
		private System.Windows.Forms.Button buttonFind;
		private FlexGridControl flexGridControlResults;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;

		public DomainElementSearchForm(DomainElementSearchFormModel formModel) : base(formModel)
		{
			InitializeComponent();
		}

		public bool AutoSelectOnSingleResult { get; set; }

		protected override void InitializeBindings()
		{
			// Binds the grid once to the model's result table; each search refills that table, and
			// buttonFind_Click redraws the grid.
			flexGridControlResults.TableModel = DomainElementSearchFormModel.ResultsTableEditorModel;
		}

		protected override void InitializeText()
		{
			Text = TextManager.Current["DomainElementSearchFormTitle"];
			labelFind.Text = TextManager.Current["Label"];
			buttonFind.Text = TextManager.Current["Find"];
			buttonOK.Text = TextManager.Current["OK"];
			buttonCancel.Text = TextManager.Current["Cancel"];
		}

		private DomainElementSearchFormModel DomainElementSearchFormModel
		{
			get { return (DomainElementSearchFormModel)FormModel; }
		}

		private void buttonFind_Click(object sender, EventArgs e)
		{
			DomainElementSearchFormModel.SearchByLabel(textBoxFind.Text);
			flexGridControlResults.FullRefresh();
			// Example: a search that leaves one row gives SelectedItem the id at index 0 and ends
			// the dialog with OK; with two rows or none, the user keeps choosing.
			if (AutoSelectOnSingleResult && DomainElementSearchFormModel.ResultsTableEditorModel.Count == 1)
			{
				DomainElementSearchFormModel.SelectedItem = DomainElementSearchFormModel.ElementIdAt(0);
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// Position is the current row of the result table, or -1 when no row is current; in
			// that case SelectedItem becomes -1, and the OK result still closes the form.
			int position = DomainElementSearchFormModel.ResultsTableEditorModel.Position;
			DomainElementSearchFormModel.SelectedItem = position > -1 ? DomainElementSearchFormModel.ElementIdAt(position) : -1;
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
			this.labelFind = new System.Windows.Forms.Label();
			this.textBoxFind = new System.Windows.Forms.TextBox();
			this.buttonFind = new System.Windows.Forms.Button();
			this.flexGridControlResults = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelFind
			// 
			this.labelFind.AutoSize = true;
			this.labelFind.Location = new System.Drawing.Point(8, 12);
			this.labelFind.Name = "labelFind";
			// 
			// textBoxFind
			// 
			this.textBoxFind.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
			this.textBoxFind.Location = new System.Drawing.Point(80, 8);
			this.textBoxFind.Name = "textBoxFind";
			this.textBoxFind.Size = new System.Drawing.Size(220, 20);
			this.textBoxFind.TabIndex = 0;
			// 
			// buttonFind
			// 
			this.buttonFind.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.buttonFind.Location = new System.Drawing.Point(308, 6);
			this.buttonFind.Name = "buttonFind";
			this.buttonFind.Size = new System.Drawing.Size(75, 23);
			this.buttonFind.TabIndex = 1;
			this.buttonFind.Click += new System.EventHandler(this.buttonFind_Click);
			// 
			// flexGridControlResults
			// 
			this.flexGridControlResults.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
			this.flexGridControlResults.Location = new System.Drawing.Point(8, 38);
			this.flexGridControlResults.Name = "flexGridControlResults";
			this.flexGridControlResults.Size = new System.Drawing.Size(375, 190);
			this.flexGridControlResults.TabIndex = 2;
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(227, 236);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 3;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(308, 236);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 4;
			// 
			// DomainElementSearchForm
			// 
			this.AcceptButton = this.buttonFind;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(391, 267);
			this.Controls.Add(this.labelFind);
			this.Controls.Add(this.textBoxFind);
			this.Controls.Add(this.buttonFind);
			this.Controls.Add(this.flexGridControlResults);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.Name = "DomainElementSearchForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
