using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;
using Syrofen.StormSewer.Forms.Components.Rainfall;

namespace Syrofen.StormSewer.Forms.EngineeringLibrary.Rainfall
{
	/// <summary>
	/// The dialog in which a storm event of the engineering library is edited: it shows the storm event
	/// element control over the storm event library element form model, with OK and Cancel.
	/// (Declared nowhere in the first commit; written from its caller, StormEventEngineeringLibraryElementEditorModel.ShowStormEventEditor, and the user
	/// control it hosts.)
	/// </summary>
	public class StormEventLibraryElementEditorForm : SyrofenForm
	{
		private StormEventLibraryElementUserControl m_control;
		private Button buttonOk;
		private Button buttonCancel;
		private Button buttonHelp;

		public StormEventLibraryElementEditorForm(SyrofenFormModel aformmodel)
			: base(aformmodel)
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			m_control = new StormEventLibraryElementUserControl();
			buttonOk = new Button();
			buttonCancel = new Button();
			buttonHelp = new Button();
			SuspendLayout();

			m_control.Name = "m_control";
			m_control.Location = new Point(8, 8);
			m_control.Size = new Size(560, 400);
			m_control.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

			buttonOk.Name = "buttonOK";
			buttonOk.Location = new Point(332, 416);
			buttonOk.Size = new Size(75, 23);
			buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			buttonOk.Click += new EventHandler(buttonOk_Click);

			buttonCancel.Name = "buttonCancel";
			buttonCancel.Location = new Point(413, 416);
			buttonCancel.Size = new Size(75, 23);
			buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Click += new EventHandler(buttonCancel_Click);

			buttonHelp.Name = "buttonHelp";
			buttonHelp.Location = new Point(494, 416);
			buttonHelp.Size = new Size(75, 23);
			buttonHelp.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

			AcceptButton = buttonOk;
			CancelButton = buttonCancel;
			ClientSize = new Size(576, 447);
			Controls.Add(m_control);
			Controls.Add(buttonOk);
			Controls.Add(buttonCancel);
			Controls.Add(buttonHelp);
			Name = "StormEventLibraryElementEditorForm";
			StartPosition = FormStartPosition.CenterParent;
			ResumeLayout(false);
		}

		protected override void InitializeBindings()
		{
			m_control.LoadUserControl(FormModel);
			InitializeHelpEx(buttonHelp, FormModel.HelpId);
		}

		protected override void InitializeText()
		{
			Text = FormModel.Label;
			buttonOk.Text = TextManager.Current["buttonOK"];
			buttonCancel.Text = TextManager.Current["buttonCancel"];
			buttonHelp.Text = TextManager.Current["buttonHelp"];
		}

		protected override void DisposeEvents()
		{
			m_control.UnloadUserControl();
		}

		private void buttonOk_Click(object sender, EventArgs e)
		{
			FormModel.Ok();
			OnButtonOK();
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			FormModel.Cancel();
		}
	}
}
