/*
 * A fixed-size dialog that binds four field controls, in FieldNames order, to fields of the
 * connection editor model and sets Test Connection, OK, Cancel and Help buttons beneath them. The
 * form model is begun in the constructor and ended when the form closes. Changes to the first two
 * fields, or the model's ItemsChanged event, refresh every bound control.
 */
using System;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.SCADA.Forms.Application.Connections;
using Syrofen.Support.Support;

namespace Syrofen.SCADA.Forms.Forms.Connections
{
	/// <summary>
	/// The connection dialog of a database data source: the database kind, the custom connection
	/// string and the data source path of the connection editor model, with Test Connection.
	/// </summary>
	public class ScadaDatabaseConnectionForm : SyrofenForm
	{
		/// <summary>
		/// Order matters: the control at index i binds FieldNames[i], and InitializeBindings hooks
		/// ValueSet on indexes 0 and 1 only.
		/// </summary>
		private static readonly string[] FieldNames = { "DatabaseDatasourceType", "DatabaseType_UseCustomConnectionString", "DatabaseType_ConnectionString", "DatabaseType_DatasourcePath" };

		private FieldDefinitionControl[] fieldDefinitionControls;
		private Button buttonTestConnection;
		private Button buttonOK;
		private Button buttonCancel;
		private Button buttonHelp;

		public ScadaDatabaseConnectionForm(SyrofenFormModel formModel) : base(formModel)
		{
			// Begin here and End when the form closes, as the other connection dialog does.
			FormModel.Begin();

			// Must run before InitializeHelpEx, because it creates buttonHelp.
			InitializeComponent();

			InitializeHelpEx(buttonHelp, FormModel.HelpId);
		}

		/// <summary>
		/// Layout for the four fields: rows start at y = 12 + i*28, so the last ends at 120;
		/// buttons sit at 20 + 4*28 = 132; the client height is 40 + 112 + 40 = 192.
		/// </summary>
		private void InitializeComponent()
		{
			SuspendLayout();
			Name = "ScadaDatabaseConnectionForm";
			ClientSize = new System.Drawing.Size(460, 40 + FieldNames.Length * 28 + 40);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;

			fieldDefinitionControls = new FieldDefinitionControl[FieldNames.Length];
			for (int i = 0; i < FieldNames.Length; i++)
			{
				fieldDefinitionControls[i] = new FieldDefinitionControl();
				fieldDefinitionControls[i].Name = "fieldDefinitionControl" + FieldNames[i];
				fieldDefinitionControls[i].LabelWidthPercent = 40;
				fieldDefinitionControls[i].ControlWidthPercent = 60;
				fieldDefinitionControls[i].SetBounds(12, 12 + i * 28, 436, 24);
				Controls.Add(fieldDefinitionControls[i]);
			}

			int top = 20 + FieldNames.Length * 28;
			buttonTestConnection = NewButton("buttonTestConnection", 12, top, buttonTestConnection_Click);
			buttonOK = NewButton("buttonOK", 210, top, buttonOK_Click);
			buttonCancel = NewButton("buttonCancel", 290, top, buttonCancel_Click);
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonHelp = NewButton("buttonHelp", 370, top, null);
			buttonTestConnection.Width = 120;
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			ResumeLayout(false);
		}

		/// <summary>
		/// Every button starts 75 by 24; a null handler leaves Click unhooked, as for Help.
		/// </summary>
		private Button NewButton(string name, int left, int top, EventHandler click)
		{
			Button button = new Button();
			button.Name = name;
			button.SetBounds(left, top, 75, 24);
			button.UseVisualStyleBackColor = true;
			if (click != null)
			{
				button.Click += click;
			}
			Controls.Add(button);
			return button;
		}

		protected override void InitializeBindings()
		{
			// Relies on InitializeComponent having filled fieldDefinitionControls with one control
			// per name.
			for (int i = 0; i < FieldNames.Length; i++)
			{
				fieldDefinitionControls[i].FieldDefinition = ScadaDatabaseConnectionFormModel.ScadaConnectionEditorModel.BindingFieldDefinitionNamed(FieldNames[i]);
			}
			// Changing the kind or the custom flag changes which of the other fields can be edited.
			((FieldDefinitionBase)fieldDefinitionControls[0].FieldDefinition).ValueSet += Field_ValueSet;
			((FieldDefinitionBase)fieldDefinitionControls[1].FieldDefinition).ValueSet += Field_ValueSet;
		}

		protected override void InitializeEvents()
		{
			ScadaDatabaseConnectionFormModel.ScadaConnectionEditorModel.ItemsChanged += ScadaConnectionEditorModel_ItemsChanged;
		}

		protected override void DisposeEvents()
		{
			// Removes the handler InitializeEvents added, so the editor model stops calling into
			// this form.
			ScadaDatabaseConnectionFormModel.ScadaConnectionEditorModel.ItemsChanged -= ScadaConnectionEditorModel_ItemsChanged;
		}

		protected override void InitializeText()
		{
			Text = TextManager.Current[Name];
			buttonTestConnection.Text = TextManager.Current[buttonTestConnection.Name];
			buttonOK.Text = TextManager.Current[buttonOK.Name];
			buttonCancel.Text = TextManager.Current[buttonCancel.Name];
			buttonHelp.Text = TextManager.Current[buttonHelp.Name];
		}

		private ScadaDatabaseConnectionFormModel ScadaDatabaseConnectionFormModel
		{
			get { return FormModel as ScadaDatabaseConnectionFormModel; }
		}

		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			foreach (FieldDefinitionControl control in fieldDefinitionControls)
			{
				control.RefreshControls();
			}
		}

		private void Field_ValueSet(object sender, EventArgs e)
		{
			RefreshBoundControls(this, EventArgs.Empty);
		}

		private void ScadaConnectionEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{
			RefreshBoundControls(this, EventArgs.Empty);
		}

		private void buttonTestConnection_Click(object sender, EventArgs e)
		{
			// The finally block restores the cursor even when TestConnection throws.
			Cursor = Cursors.WaitCursor;
			try
			{
				ScadaDatabaseConnectionFormModel.TestConnection();
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// The result is set before the model is told, and Close then raises Closed, where End
			// runs.
			DialogResult = DialogResult.OK;
			FormModel.Ok();
			Close();
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			FormModel.Cancel();
			Close();
		}

		protected override void SyrofenForm_Closed(object sender, EventArgs e)
		{
			// Pairs the constructor's Begin; it runs on OK, Cancel or any other close.
			FormModel.End();
			base.SyrofenForm_Closed(sender, e);
		}
	}
}
