/*
 * Shows the form model's list of elements in a list view and turns each button into a call on that
 * model. Select runs a drawing selection and rebinds the list when it reports back, Remove All
 * empties the list model, and OK commits the list model's changes before closing. The constructor
 * hands its typed model to the base, and the form reads it back through a casting property.
 */
using System;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Mapping.Application;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Forms
{
	/// <summary>
	/// The elements the post-calculation processor works on: a list of them, with Select to pick
	/// them in the drawing, Remove All, and OK and Cancel; Cancel has the form model put back the
	/// elements it was given.
	/// </summary>
	public class PostCalculationProcessorSelectedElementsForm : SyrofenForm
	{
		private ListViewControl listViewControlElements;
		private Button buttonSelect;
		private Button buttonRemoveAll;
		private Button buttonOK;
		private Button buttonCancel;

		public PostCalculationProcessorSelectedElementsForm(PostCalculationProcessorSelectedElementsFormModel formModel)
			: base(formModel)
		{
			InitializeComponent();
		}

		protected override void InitializeBindings()
		{
			BindList();
		}

		protected override void InitializeText()
		{
			Text = TextManager.Current["PostCalculationProcessorSelectedElementsFormTitle"];
			buttonSelect.Text = TextManager.Current["Select"];
			buttonRemoveAll.Text = TextManager.Current["RemoveAll"];
			buttonOK.Text = TextManager.Current["OK"];
			buttonCancel.Text = TextManager.Current["Cancel"];
		}

		private PostCalculationProcessorSelectedElementsFormModel SelectedElementsFormModel
		{
			// The cast holds because the constructor only accepts this model type and passes it to
			// the base.
			get { return (PostCalculationProcessorSelectedElementsFormModel)FormModel; }
		}

		/// <summary>
		/// The form model builds a new list model whenever the elements are loaded again.
		/// </summary>
		private void BindList()
		{
			listViewControlElements.ListViewModel = SelectedElementsFormModel.PostCalculationProcessorSelectedElementsListViewEditorModel;
			listViewControlElements.BindToListViewModel();
		}

		private void buttonSelect_Click(object sender, EventArgs e)
		{
			// The count passed to the callback is not used: the list is rebound whatever it is.
			SelectedElementsFormModel.DoSelectionBeforeFormOpen(delegate(int count)
			{
				// The control drops its old list model before BindList gives it the current one.
				listViewControlElements.UnbindToListViewModel();
				BindList();
			});
		}

		private void buttonRemoveAll_Click(object sender, EventArgs e)
		{
			SelectedElementsFormModel.PostCalculationProcessorSelectedElementsListViewEditorModel.RemoveAll();
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// Remove All only changes the list model; OK commits those changes, while Cancel
			// closes without committing.
			SelectedElementsFormModel.PostCalculationProcessorSelectedElementsListViewEditorModel.CommitChanges();
			Close();
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			SelectedElementsFormModel.Cancel();
			Close();
		}

		private void InitializeComponent()
		{
			this.listViewControlElements = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
			this.buttonSelect = new System.Windows.Forms.Button();
			this.buttonRemoveAll = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// listViewControlElements
			// 
			this.listViewControlElements.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
			this.listViewControlElements.Location = new System.Drawing.Point(8, 8);
			this.listViewControlElements.Name = "listViewControlElements";
			this.listViewControlElements.Size = new System.Drawing.Size(300, 260);
			this.listViewControlElements.TabIndex = 0;
			// 
			// buttonSelect
			// 
			this.buttonSelect.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.buttonSelect.Location = new System.Drawing.Point(316, 8);
			this.buttonSelect.Name = "buttonSelect";
			this.buttonSelect.Size = new System.Drawing.Size(90, 23);
			this.buttonSelect.TabIndex = 1;
			this.buttonSelect.Click += new System.EventHandler(this.buttonSelect_Click);
			// 
			// buttonRemoveAll
			// 
			this.buttonRemoveAll.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.buttonRemoveAll.Location = new System.Drawing.Point(316, 37);
			this.buttonRemoveAll.Name = "buttonRemoveAll";
			this.buttonRemoveAll.Size = new System.Drawing.Size(90, 23);
			this.buttonRemoveAll.TabIndex = 2;
			this.buttonRemoveAll.Click += new System.EventHandler(this.buttonRemoveAll_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.buttonOK.Location = new System.Drawing.Point(250, 276);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 3;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.buttonCancel.Location = new System.Drawing.Point(331, 276);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// PostCalculationProcessorSelectedElementsForm
			// 
			this.ClientSize = new System.Drawing.Size(414, 307);
			this.Controls.Add(this.listViewControlElements);
			this.Controls.Add(this.buttonSelect);
			this.Controls.Add(this.buttonRemoveAll);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PostCalculationProcessorSelectedElementsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
	}
}
