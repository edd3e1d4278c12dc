/*
 * Lays out the shared dialog once in the constructor, then works through the form hooks it
 * overrides: InitializeBindings loads the hosted control over FormModel and wires help from
 * FormModel.HelpId, InitializeText sets the title from FormModel.Label and localized captions, and
 * DisposeEvents unloads the control. OK calls FormModel.Ok, then OnButtonOK; Cancel calls
 * FormModel.Cancel and carries DialogResult.Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.StormSewer.Forms.EngineeringLibrary.Rainfall
{
	/// <summary>
	/// The layout the rainfall library dialogs share: one element control over the form model, with
	/// OK, Cancel and Help under it. A dialog passes its control and name, and loads the control as it
	/// needs to.
	/// </summary>
	public abstract class RainfallLibraryElementEditorFormBase : SyrofenForm
	{
		private SyrofenUserControl m_control;
		private Button buttonOk;
		private Button buttonCancel;
		private Button buttonHelp;

		protected RainfallLibraryElementEditorFormBase(SyrofenFormModel aformmodel, SyrofenUserControl control, string name)
			: base(aformmodel)
		{
			InitializeComponent(control, name);
		}

		/// <summary>
		/// The control at (8,8), sized 560x400, leaves an 8-pixel margin in the 576-wide client;
		/// the buttons sit at y 416, 8 below its bottom edge at 408. The anchors let the control
		/// grow while the buttons stay at the bottom right.
		/// </summary>
		private void InitializeComponent(SyrofenUserControl control, string name)
		{
			m_control = control;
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
			Name = name;
			StartPosition = FormStartPosition.CenterParent;
			ResumeLayout(false);
		}

		protected override void InitializeBindings()
		{
			LoadControl();
			InitializeHelpEx(buttonHelp, FormModel.HelpId);
		}

		/// <summary>
		/// The element control the dialog hosts.
		/// </summary>
		protected SyrofenUserControl HostedControl
		{
			get { return m_control; }
		}

		/// <summary>
		/// Loads the hosted control over the form model.
		/// </summary>
		protected virtual void LoadControl()
		{
			m_control.LoadUserControl(FormModel);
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
