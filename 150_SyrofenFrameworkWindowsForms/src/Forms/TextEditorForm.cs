/*
 * Edits one string in a modal dialog: the constructor localizes the captions through TextManager
 * and fills the multi-line box, and Text reads the box back whether OK or Cancel closed it.
 */
using System.Windows.Forms;

using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Forms
{
	/// <summary>
	/// Modal editor of a drawing's free text, which may run over several lines. Text is the edited
	/// text (the caption is the form's own); it is read once the dialog closes with OK.
	/// </summary>
	public class TextEditorForm : Form
	{
		private TextBox textBoxText;
		private Button buttonOk;
		private Button buttonCancel;

		public TextEditorForm(string text)
		{
			InitializeComponent();

			// base.Text sets the caption; the new Text below has no setter.
			base.Text = TextManager.Current["TextEditorForm"];
			buttonOk.Text = TextManager.Current["buttonOk"];
			buttonCancel.Text = TextManager.Current["buttonCancel"];
			textBoxText.Text = text;
		}

		public new string Text
		{
			get { return textBoxText.Text; }
		}

		private void InitializeComponent()
		{
			this.textBoxText = new TextBox();
			this.buttonOk = new Button();
			this.buttonCancel = new Button();
			this.SuspendLayout();
			// 
			// textBoxText
			// 
			this.textBoxText.AcceptsReturn = true;
			this.textBoxText.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.textBoxText.Location = new System.Drawing.Point(12, 12);
			this.textBoxText.Multiline = true;
			this.textBoxText.Name = "textBoxText";
			this.textBoxText.ScrollBars = ScrollBars.Vertical;
			this.textBoxText.Size = new System.Drawing.Size(296, 110);
			this.textBoxText.TabIndex = 0;
			// 
			// buttonOk
			// 
			this.buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonOk.DialogResult = DialogResult.OK;
			this.buttonOk.Location = new System.Drawing.Point(152, 132);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(75, 23);
			this.buttonOk.TabIndex = 1;
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(233, 132);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 2;
			// 
			// TextEditorForm
			// 
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(320, 167);
			this.Controls.Add(this.textBoxText);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.buttonCancel);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TextEditorForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
