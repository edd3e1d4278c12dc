/*
 * The property grid edits the query parameters editor model taken from the form model, and both
 * public properties read committed values back from that model's fields. Picking in the drawing
 * goes through SingleSelectionStarted and SingleSelectionEnded, which hide the form and show it
 * again, committing only when the pick was not cancelled. OK validates, commits and calls the form
 * model's Ok before closing, while Cancel calls the form model's Cancel and closes without
 * committing.
 */
using System;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Support;
using Syrofen.StormSewerProduct.Application.Components;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Forms.Components
{
	/// <summary>
	/// Asks for the element the automatic profiles start from (picked in the grid or in the
	/// drawing) and the direction they run in, in a property grid over the form model's query
	/// parameters. AutoCreateProfileAction reads NetworkElementID and ProfileDirection when the
	/// form closes with OK.
	/// </summary>
	public class AutoCreateProfileSelectForm : SyrofenForm
	{
		/// <summary>
		/// Names of field definitions in the editor model; ParameterValue looks them up by these
		/// strings.
		/// </summary>
		private const string NetworkToProfileParameterName = "networkToProfileParameter";
		private const string ProfileDirectionParameterName = "profileDirectionParameter";

		private PropertyGridControl propertyGridControl;
		private Button buttonOK;
		private Button buttonCancel;

		public AutoCreateProfileSelectForm(SyrofenFormModel formModel)
			: base(formModel)
		{
			InitializeComponent();
		}

		/// <summary>
		/// The element chosen; -1 until one is picked.
		/// </summary>
		public int NetworkElementID
		{
			get { return ParameterValue(NetworkToProfileParameterName); }
		}

		/// <summary>
		/// The profile direction chosen, as the ProfileDirection value.
		/// </summary>
		public int ProfileDirection
		{
			get { return ParameterValue(ProfileDirectionParameterName); }
		}

		// The committed value of a query parameter, read from its field.
		private int ParameterValue(string name)
		{
			// Reads the value for the editor model's ElementId, so it reflects the last Commit
			// rather than an uncommitted grid edit.
			IField field = ((DomainFieldDefinition)EditorModel.FieldDefinitionNamed(name)).GetAttribute();
			return Convert.ToInt32(field.GetValue(EditorModel.ElementId));
		}

		protected override void InitializeBindings()
		{
			propertyGridControl.ElementEditorModel = EditorModel;
			propertyGridControl.AllowModelChange = true;
			propertyGridControl.RefreshControls();
		}

		protected override void InitializeEvents()
		{
			// DisposeEvents detaches these same two handlers, so any handler added here must also
			// be removed there.
			EditorModel.SingleSelectionStarted += EditorModel_SingleSelectionStarted;
			EditorModel.SingleSelectionEnded += EditorModel_SingleSelectionEnded;
		}

		protected override void DisposeEvents()
		{
			EditorModel.SingleSelectionStarted -= EditorModel_SingleSelectionStarted;
			EditorModel.SingleSelectionEnded -= EditorModel_SingleSelectionEnded;
		}

		protected override void InitializeText()
		{
			this.Text = SelectFormModel.FormTitle;
			buttonOK.Text = TextManager.Current["OK"];
			buttonCancel.Text = TextManager.Current["Cancel"];
		}

		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			propertyGridControl.RefreshControls();
		}

		private AutoCreateProfileSelectFormModel SelectFormModel
		{
			// The form model must be an AutoCreateProfileSelectFormModel; with any other type this
			// is null.
			get { return FormModel as AutoCreateProfileSelectFormModel; }
		}

		private QueryParametersPropertyGridEditorModel EditorModel
		{
			get { return SelectFormModel.QueryParametersPropertyGridEditorModel; }
		}

		// While the element is picked in the drawing the form steps aside.
		private void EditorModel_SingleSelectionStarted(object sender, EventArgs e)
		{
			this.Hide();
		}

		private void EditorModel_SingleSelectionEnded(object sender, SelectionEndedEventArgs e)
		{
			// The finally block shows the form again even if Commit or the refresh throws, so the
			// dialog cannot stay hidden.
			try
			{
				if (!e.Cancelled)
				{
					EditorModel.Commit();
					RefreshBoundControls(this, EventArgs.Empty);
				}
			}
			finally
			{
				this.Show();
			}
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// Validate gives null when the parameters are valid, else the message to show.
			string error = EditorModel.Validate();
			if (error != null)
			{
				// The dialog stays open on a validation error so the user can correct the
				// parameters, and nothing is committed.
				ShowWarning(error);
				return;
			}
			// Commit runs before Ok so that the form model and the caller's property reads see the
			// validated values.
			EditorModel.Commit();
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
			this.propertyGridControl = new PropertyGridControl();
			this.buttonOK = new Button();
			this.buttonCancel = new Button();
			this.SuspendLayout();
			this.propertyGridControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.propertyGridControl.Location = new System.Drawing.Point(8, 8);
			this.propertyGridControl.Name = "propertyGridControl";
			this.propertyGridControl.Size = new System.Drawing.Size(336, 160);
			this.propertyGridControl.TabIndex = 0;
			this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonOK.Location = new System.Drawing.Point(188, 176);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
			this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonCancel.Location = new System.Drawing.Point(269, 176);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(352, 207);
			this.Controls.Add(this.propertyGridControl);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AutoCreateProfileSelectForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
	}
}
