using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.StormSewer.Application.InflowControlCenter;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Forms.InflowControlCenter
{
	/// <summary>
	/// The dialog a control center opens on the elements picked from the drawing: one row for each
	/// field of the form model's inflow element editor model (the inflow type and fixed load, and
	/// the pattern or unit load fields of the sanitary kinds), OK and Cancel. The control center
	/// builds it through its SyrofenFormModel constructor and reads the editor model after OK.
	/// </summary>
	public class InflowElementEditorForm : SyrofenForm
	{
		private readonly List<FieldDefinitionControl> m_fieldDefinitionControls = new List<FieldDefinitionControl>();
		private Panel panelFields;
		private Panel panelButtons;
		private Button buttonOK;
		private Button buttonCancel;

		public InflowElementEditorForm(SyrofenFormModel formModel)
			: base(formModel)
		{
			InitializeComponent();
		}

		private InflowElementEditorFormModel InflowElementEditorFormModel
		{
			get { return FormModel as InflowElementEditorFormModel; }
		}

		protected override void InitializeBindings()
		{
			// Docked to the top, each control added is brought to the front, so the rows keep the
			// order of the editor model's fields.
			foreach (object fieldDefinition in InflowElementEditorFormModel.InflowElementEditorModel.FieldDefinitions)
			{
				IBindingFieldDefinition bindingFieldDefinition = fieldDefinition as IBindingFieldDefinition;
				if (bindingFieldDefinition == null)
					continue;
				FieldDefinitionControl control = new FieldDefinitionControl();
				control.Dock = DockStyle.Top;
				control.FieldDefinition = bindingFieldDefinition;
				panelFields.Controls.Add(control);
				control.BringToFront();
				m_fieldDefinitionControls.Add(control);
			}
		}

		protected override void InitializeText()
		{
			Text = FormModel.Label;
			buttonOK.Text = TextManager.Current["buttonOK"];
			buttonCancel.Text = TextManager.Current["buttonCancel"];
		}

		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			foreach (FieldDefinitionControl control in m_fieldDefinitionControls)
				control.RefreshControls();
		}

		private void InitializeComponent()
		{
			this.panelFields = new Panel();
			this.panelButtons = new Panel();
			this.buttonOK = new Button();
			this.buttonCancel = new Button();
			this.panelButtons.SuspendLayout();
			this.SuspendLayout();
			this.panelFields.Dock = DockStyle.Fill;
			this.panelFields.Padding = new Padding(8);
			this.panelButtons.Dock = DockStyle.Bottom;
			this.panelButtons.Height = 40;
			this.panelButtons.Controls.Add(this.buttonOK);
			this.panelButtons.Controls.Add(this.buttonCancel);
			this.buttonOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.buttonOK.DialogResult = DialogResult.OK;
			this.buttonOK.SetBounds(196, 8, 75, 23);
			this.buttonCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.SetBounds(277, 8, 75, 23);
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(360, 200);
			this.Controls.Add(this.panelFields);
			this.Controls.Add(this.panelButtons);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Name = "InflowElementEditorForm";
			this.panelButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}

	/// <summary>
	/// The sanitary inflow control center's dialog: the same rows, over the sanitary inflow editor
	/// model that adds the pattern base flow and pattern.
	/// </summary>
	public class SanitaryInflowElementEditorForm : InflowElementEditorForm
	{
		public SanitaryInflowElementEditorForm(SyrofenFormModel formModel)
			: base(formModel)
		{
		}
	}
}
