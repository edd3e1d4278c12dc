/*
 * Binds the form model's list view model to the list control and places the cursor on the first
 * row when there is one. OK and Cancel pass straight through to the form model's Ok and Cancel,
 * set the dialog result and close; AcceptButton and CancelButton map Enter and Escape to them.
 */
using System;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.StormSewerProduct.Application.Import.DGN;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Forms.Import.DGN
{
	/// <summary>
	/// Lists the models embedded in a DGN file by label and lets the user pick one; the form
	/// model hands back the model of the row selected when OK closes the dialog. Its caller is
	/// SelectDGNEmbeddedModelAction.
	/// </summary>
	public class DGNEmbeddedModelSelectionForm : SyrofenForm
	{
		private ListViewControlEx listViewControlModels;
		private Button buttonOK;
		private Button buttonCancel;

		public DGNEmbeddedModelSelectionForm(SyrofenFormModel formModel)
			: base(formModel)
		{
			InitializeComponent();
		}

		protected override void InitializeBindings()
		{
			listViewControlModels.ListViewModel = DGNEmbeddedModelFormModel.ListViewModel;
			// The first model is chosen until the user picks another row.
			if (DGNEmbeddedModelFormModel.ListViewModel.Count > 0)
				listViewControlModels.Position = 0;
		}

		protected override void InitializeText()
		{
			this.Text = TextManager.Current["DGNEmbeddedModelSelectionForm"];
			buttonOK.Text = TextManager.Current["OK"];
			buttonCancel.Text = TextManager.Current["Cancel"];
		}

		private DGNEmbeddedModelFormModel DGNEmbeddedModelFormModel
		{
			// The form model must be a DGNEmbeddedModelFormModel; with any other type this is null
			// and the bindings cannot be set.
			get { return FormModel as DGNEmbeddedModelFormModel; }
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// Ok runs while the list position still holds the user's pick, before the form closes.
			FormModel.Ok();
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			FormModel.Cancel();
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void InitializeComponent()
		{
			this.listViewControlModels = new ListViewControlEx();
			this.buttonOK = new Button();
			this.buttonCancel = new Button();
			this.SuspendLayout();
			this.listViewControlModels.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.listViewControlModels.Location = new System.Drawing.Point(8, 8);
			this.listViewControlModels.Name = "listViewControlModels";
			this.listViewControlModels.Size = new System.Drawing.Size(296, 200);
			this.listViewControlModels.TabIndex = 0;
			this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonOK.Location = new System.Drawing.Point(148, 216);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
			this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonCancel.Location = new System.Drawing.Point(229, 216);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(312, 247);
			this.Controls.Add(this.listViewControlModels);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.Name = "DGNEmbeddedModelSelectionForm";
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
	}
}
