/*
 * Asks a yes/no question that can also answer for all remaining items, in a modal box. Each of the
 * four buttons records its answer in m_result and closes the dialog. ShowMessage resets the answer
 * to Cancel, shows the box over the stored owner if there is one, and returns what a button
 * recorded. ShowYesNoToAllPrompt does construction, setup and disposal in one call.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Framework.Windows.Forms.Forms
{
	/// <summary>
	/// A question answered with Yes, Yes to All, No or No to All, for a question asked once for
	/// each of many items.
	/// </summary>
	public class YesNoToAllMessageForm : Form, IYesNoToAllPrompt
	{
		private Label labelMessage;
		private Button buttonYes;
		private Button buttonYesToAll;
		private Button buttonNo;
		private Button buttonNoToAll;
		private DialogYesNoToAllResult m_result = DialogYesNoToAllResult.Cancel;
		private IWin32Window m_owner;

		public YesNoToAllMessageForm() : this(null)
		{
		}

		public YesNoToAllMessageForm(IWin32Window aowner)
		{
			m_owner = aowner;
			InitializeComponent();
		}

		/// <summary>
		/// Asks the question over aowner, with the product name as the caption.
		/// </summary>
		public static DialogYesNoToAllResult ShowYesNoToAllPrompt(IWin32Window aowner, string amessage, string aproduct)
		{
			using (YesNoToAllMessageForm form = new YesNoToAllMessageForm(aowner))
			{
				form.Title = aproduct;
				form.Message = amessage;
				return form.ShowMessage();
			}
		}

		#region IYesNoToAllPrompt

		public string Title
		{
			set { Text = value; }
		}

		public string Message
		{
			set { labelMessage.Text = value; }
		}

		public DialogYesNoToAllResult DefaultButton
		{
			// Any value other than the three named cases, Cancel included, makes Yes the accept
			// button.
			set { AcceptButton = ButtonFor(value); }
		}

		/// <summary>
		/// Closing the box without a button answers Cancel.
		/// </summary>
		public DialogYesNoToAllResult ShowMessage()
		{
			// Reset so that a form shown a second time and closed by its border does not return
			// the earlier answer.
			m_result = DialogYesNoToAllResult.Cancel;
			if (m_owner == null)
			{
				ShowDialog();
			}
			else
			{
				ShowDialog(m_owner);
			}
			return m_result;
		}

		#endregion

		private Button ButtonFor(DialogYesNoToAllResult aresult)
		{
			switch (aresult)
			{
				case DialogYesNoToAllResult.YesToAll:
					return buttonYesToAll;
				case DialogYesNoToAllResult.No:
					return buttonNo;
				case DialogYesNoToAllResult.NoToAll:
					return buttonNoToAll;
				default:
					return buttonYes;
			}
		}

		private void InitializeComponent()
		{
			this.labelMessage = new System.Windows.Forms.Label();
			this.buttonYes = new System.Windows.Forms.Button();
			this.buttonYesToAll = new System.Windows.Forms.Button();
			this.buttonNo = new System.Windows.Forms.Button();
			this.buttonNoToAll = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelMessage
			// 
			this.labelMessage.Location = new System.Drawing.Point(12, 12);
			this.labelMessage.Name = "labelMessage";
			this.labelMessage.Size = new System.Drawing.Size(336, 60);
			// 
			// buttons
			// 
			InitializeButton(this.buttonYes, "buttonYes", "&Yes", 12, DialogYesNoToAllResult.Yes);
			InitializeButton(this.buttonYesToAll, "buttonYesToAll", "Yes to &All", 96, DialogYesNoToAllResult.YesToAll);
			InitializeButton(this.buttonNo, "buttonNo", "&No", 180, DialogYesNoToAllResult.No);
			InitializeButton(this.buttonNoToAll, "buttonNoToAll", "No to A&ll", 264, DialogYesNoToAllResult.NoToAll);
			// 
			// YesNoToAllMessageForm
			// 
			this.AcceptButton = this.buttonYes;
			this.ClientSize = new System.Drawing.Size(360, 116);
			this.Controls.Add(this.labelMessage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "YesNoToAllMessageForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}

		private void InitializeButton(Button abutton, string aname, string atext, int aleft, DialogYesNoToAllResult aresult)
		{
			abutton.Location = new Point(aleft, 80);
			abutton.Name = aname;
			abutton.Size = new Size(80, 23);
			string text = TextManager.Current[aname];
			// When TextManager gives back the key unchanged, the built-in English caption is used
			// instead.
			abutton.Text = (text == aname) ? atext : text;
			abutton.Click += delegate
			{
				m_result = aresult;
				// Setting DialogResult ends ShowDialog; the answer itself travels in m_result.
				DialogResult = DialogResult.OK;
			};
			Controls.Add(abutton);
		}
	}
}
