using System.Drawing;
using System.Windows.Forms;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Forms
{
	/// <summary>
	/// Edits the text of a drawn text element. Text is the text entered (the window's caption is
	/// its own).
	/// </summary>
	public class TextEditorForm : Form
	{
		private readonly TextBox textBoxText = new TextBox { Location = new Point(12, 12), Size = new Size(356, 80), Multiline = true, AcceptsReturn = true, ScrollBars = ScrollBars.Vertical, Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right };

		public TextEditorForm(string text)
		{
			base.Text = TextManager.Current["EditText"];
			textBoxText.Text = text;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			MinimizeBox = false;
			ClientSize = new Size(380, 133);
			Button ok = new Button { Text = TextManager.Current["buttonOK"], DialogResult = DialogResult.OK, Location = new Point(212, 100), Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
			Button cancel = new Button { Text = TextManager.Current["buttonCancel"], DialogResult = DialogResult.Cancel, Location = new Point(293, 100), Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
			Controls.AddRange(new Control[] { textBoxText, ok, cancel });
			CancelButton = cancel;
		}

		/// <summary>The text entered.</summary>
		public override string Text
		{
			get { return textBoxText == null ? base.Text : textBoxText.Text; }
			set { if (textBoxText == null) base.Text = value; else textBoxText.Text = value; }
		}
	}
}
