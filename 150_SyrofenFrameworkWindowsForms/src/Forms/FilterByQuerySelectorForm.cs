using System;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Forms
{
	/// <summary>
	/// Picks the query whose result filters a flex table: the query source (project, shared or
	/// predefined) and then a query of the table's element type from that source. OK commits the
	/// choice to the query element the form model was given.
	/// </summary>
	public class FilterByQuerySelectorForm : SyrofenForm
	{
		public FilterByQuerySelectorForm(FilterByQuerySelectorFormModel aformModel)
			: base(aformModel)
		{
			InitializeComponent();

			// Paired with End when the form closes.
			FormModel.Begin();
		}

		private void InitializeComponent()
		{
			fieldDefinitionControlQueryType = new FieldDefinitionControl();
			fieldDefinitionControlQuery = new FieldDefinitionControl();
			buttonOk = new Button();
			buttonCancel = new Button();
			this.SuspendLayout();
			fieldDefinitionControlQueryType.Name = "fieldDefinitionControlQueryType";
			fieldDefinitionControlQueryType.Location = new Point(8, 8);
			fieldDefinitionControlQueryType.Size = new Size(320, 24);
			fieldDefinitionControlQuery.Name = "fieldDefinitionControlQuery";
			fieldDefinitionControlQuery.Location = new Point(8, 40);
			fieldDefinitionControlQuery.Size = new Size(320, 24);
			buttonOk.Name = "buttonOk";
			buttonOk.Location = new Point(172, 76);
			buttonOk.Size = new Size(75, 23);
			buttonOk.Click += new EventHandler(buttonOk_Click);
			buttonCancel.Name = "buttonCancel";
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new Point(253, 76);
			buttonCancel.Size = new Size(75, 23);
			buttonCancel.Click += new EventHandler(buttonCancel_Click);
			this.AcceptButton = buttonOk;
			this.CancelButton = buttonCancel;
			this.ClientSize = new Size(336, 108);
			this.Controls.Add(buttonCancel);
			this.Controls.Add(buttonOk);
			this.Controls.Add(fieldDefinitionControlQuery);
			this.Controls.Add(fieldDefinitionControlQueryType);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FilterByQuerySelectorForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}

		protected override void InitializeBindings()
		{
			fieldDefinitionControlQueryType.FieldDefinition = (IBindingFieldDefinition)FilterFormModel.FilterByQuerySelectorEditorModel.FieldDefinitionNamed("QueryElementManagerType");
			fieldDefinitionControlQuery.FieldDefinition = (IBindingFieldDefinition)FilterFormModel.FilterByQuerySelectorEditorModel.FieldDefinitionNamed("QueryElementId");
		}

		protected override void InitializeEvents()
		{
			fieldDefinitionControlQueryType.ComboSelectionCommitted += HandleQueryTypeCommitted;
		}

		protected override void DisposeEvents()
		{
			fieldDefinitionControlQueryType.ComboSelectionCommitted -= HandleQueryTypeCommitted;
		}

		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			fieldDefinitionControlQueryType.RefreshControls();
			fieldDefinitionControlQuery.RefreshControls();
		}

		protected override void InitializeText()
		{
			this.Text = TextManager.Current[this.Name, new string[0]];
			buttonOk.Text = TextManager.Current[buttonOk.Name, new string[0]];
			buttonCancel.Text = TextManager.Current[buttonCancel.Name, new string[0]];
		}

		/// <summary>
		/// Another source offers other queries: the first of them is chosen.
		/// </summary>
		private void HandleQueryTypeCommitted(object sender, ComboSelectionCommittedEventArgs e)
		{
			FilterFormModel.FilterByQuerySelectorEditorModel.RefreshAvailableQueries();
			fieldDefinitionControlQuery.RefreshControls();
		}

		private FilterByQuerySelectorFormModel FilterFormModel
		{
			get { return (FilterByQuerySelectorFormModel)FormModel; }
		}

		private void buttonOk_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			FilterFormModel.Ok();
			Close();
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			FilterFormModel.Cancel();
			Close();
		}

		protected override void SyrofenForm_Closed(object sender, EventArgs e)
		{
			FormModel.End();
			base.SyrofenForm_Closed(sender, e);
		}

		private Button buttonOk;
		private Button buttonCancel;
		private FieldDefinitionControl fieldDefinitionControlQueryType;
		private FieldDefinitionControl fieldDefinitionControlQuery;
	}
}
