/*
 * Shows the question with the document's name filled in. Each of the three buttons stores its
 * ProjectCloseResult in Result and ends the dialog with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Forms
{
	/// <summary>
	/// Asks what to do with a ProjectWise document when its project closes: check it in, unlock it,
	/// or leave it checked out. Closing the box without a button leaves it checked out.
	/// </summary>
	public class CloseProjectForm : Form
	{
		private Label labelQuestion;
		private Button buttonCheckIn;
		private Button buttonUnlock;
		private Button buttonLeaveCheckedOut;
		/// <summary>
		/// Starts as LeaveOut, so a dialog closed without a button reports that choice.
		/// </summary>
		private ProjectCloseResult m_result = ProjectCloseResult.LeaveOut;

		public CloseProjectForm(string astringDocumentName)
		{
			InitializeComponent();

			Text = TextManager.Current["CloseProjectForm"];
			labelQuestion.Text = TextManager.Current["CloseProjectFormQuestion", astringDocumentName];
		}

		public ProjectCloseResult Result
		{
			get { return m_result; }
		}

		private void InitializeComponent()
		{
			this.labelQuestion = new System.Windows.Forms.Label();
			this.buttonCheckIn = new System.Windows.Forms.Button();
			this.buttonUnlock = new System.Windows.Forms.Button();
			this.buttonLeaveCheckedOut = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelQuestion
			// 
			this.labelQuestion.Location = new System.Drawing.Point(12, 12);
			this.labelQuestion.Name = "labelQuestion";
			this.labelQuestion.Size = new System.Drawing.Size(336, 48);
			// 
			// buttons
			// 
			InitializeButton(this.buttonCheckIn, "buttonCheckIn", 12, ProjectCloseResult.CheckIn);
			InitializeButton(this.buttonUnlock, "buttonUnlock", 124, ProjectCloseResult.Unlock);
			InitializeButton(this.buttonLeaveCheckedOut, "buttonLeaveCheckedOut", 236, ProjectCloseResult.LeaveOut);
			// 
			// CloseProjectForm
			// 
			this.AcceptButton = this.buttonCheckIn;
			this.CancelButton = this.buttonLeaveCheckedOut;
			this.ClientSize = new System.Drawing.Size(360, 104);
			this.Controls.Add(this.labelQuestion);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CloseProjectForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}

		private void InitializeButton(Button abutton, string aname, int aleft, ProjectCloseResult aresult)
		{
			abutton.Location = new Point(aleft, 68);
			abutton.Name = aname;
			abutton.Size = new Size(112, 23);
			abutton.Text = TextManager.Current[aname];
			// The delegate captures aresult, so each button keeps its own choice.
			abutton.Click += delegate
			{
				m_result = aresult;
				DialogResult = DialogResult.OK;
			};
			Controls.Add(abutton);
		}
	}
}
