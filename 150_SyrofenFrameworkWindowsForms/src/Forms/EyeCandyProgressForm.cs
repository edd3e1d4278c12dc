using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Framework.Windows.Forms.Forms
{
	/// <summary>
	/// Shows the progress of a process: its description and a bar over ProgressValue (0 to 100),
	/// with a Cancel button when the process allows it. The form opens when the process starts,
	/// follows its updates and, with CloseOnFinish, closes when it finishes. A failed process
	/// closes it too, and so does its Owner closing or hiding. Every form is kept by FormManager,
	/// whose CloseAll ends them.
	/// </summary>
	public class EyeCandyProgressForm : Form
	{
		private readonly IProcessInProgress m_process;
		private readonly object m_ownerWindow;

		private Label labelDescription;
		private ProgressBar progressBar;
		private Button buttonCancel;

		private bool m_closeOnFinish;
		private bool m_useDoEvents = true;
		private bool m_showCancelPrompt = true;
		private string m_cancelWarningMessage;

		public EyeCandyProgressForm(IProcessInProgress aprocess) : this(aprocess, null)
		{
		}

		public EyeCandyProgressForm(IProcessInProgress aprocess, object aownerWindow)
		{
			InitializeComponent();

			m_process = aprocess;
			m_ownerWindow = aownerWindow;

			Text = m_process.Label;
			buttonCancel.Text = TextManager.Current["buttonCancel"];
			buttonCancel.Visible = m_process.AllowCancel;

			m_process.ProcessStarted += new EventHandler(HandleProcessStarted);
			m_process.ProcessUpdated += new EventHandler(HandleProcessUpdated);
			m_process.ProcessFinished += new EventHandler(HandleProcessFinished);
			m_process.ProcessFailed += new ExceptionEventHandler(HandleProcessFailed);

			FormManager.Current.Add(this);
		}

		#region Public Members

		public ProgressBar ProgressBar
		{
			get { return progressBar; }
		}

		/// <summary>
		/// Whether the form closes itself when the process finishes. Off by default: the caller
		/// closes it, usually through FormManager.CloseAll.
		/// </summary>
		public bool CloseOnFinish
		{
			get { return m_closeOnFinish; }
			set { m_closeOnFinish = value; }
		}

		/// <summary>
		/// Whether each update lets the message loop run, so the form repaints while the process
		/// holds the UI thread.
		/// </summary>
		public bool UseDoEvents
		{
			get { return m_useDoEvents; }
			set { m_useDoEvents = value; }
		}

		/// <summary>
		/// Whether Cancel asks for confirmation before the process is cancelled.
		/// </summary>
		public bool ShowCancelPrompt
		{
			get { return m_showCancelPrompt; }
			set { m_showCancelPrompt = value; }
		}

		public string CancelWarningMessage
		{
			get { return m_cancelWarningMessage; }
			set { m_cancelWarningMessage = value; }
		}

		public void SetButtonText(string atext)
		{
			buttonCancel.Text = atext;
		}

		#endregion

		#region Protected Members

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				m_process.ProcessStarted -= new EventHandler(HandleProcessStarted);
				m_process.ProcessUpdated -= new EventHandler(HandleProcessUpdated);
				m_process.ProcessFinished -= new EventHandler(HandleProcessFinished);
				m_process.ProcessFailed -= new ExceptionEventHandler(HandleProcessFailed);
				FormManager.Current.Remove(this);
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Private Members

		private void InitializeComponent()
		{
			this.labelDescription = new System.Windows.Forms.Label();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelDescription
			// 
			this.labelDescription.AutoEllipsis = true;
			this.labelDescription.Location = new System.Drawing.Point(12, 12);
			this.labelDescription.Name = "labelDescription";
			this.labelDescription.Size = new System.Drawing.Size(360, 20);
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(12, 38);
			this.progressBar.Maximum = 100;
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(360, 18);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(297, 66);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// EyeCandyProgressForm
			// 
			this.ClientSize = new System.Drawing.Size(384, 100);
			this.ControlBox = false;
			this.Controls.Add(this.labelDescription);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EyeCandyProgressForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Process events may come from a worker thread; the form is only touched on its own.
		/// </summary>
		private void RunOnFormThread(MethodInvoker amethod)
		{
			if (IsDisposed)
			{
				return;
			}

			if (IsHandleCreated && InvokeRequired)
			{
				Invoke(amethod);
			}
			else
			{
				amethod();
			}
		}

		private void ShowProgress()
		{
			labelDescription.Text = m_process.ProgressDescription;
			progressBar.Value = Math.Max(progressBar.Minimum, Math.Min(progressBar.Maximum, m_process.ProgressValue));
			Refresh();

			if (m_useDoEvents)
			{
				System.Windows.Forms.Application.DoEvents();
			}
		}

		private void HandleProcessStarted(object sender, EventArgs e)
		{
			RunOnFormThread(delegate
			{
				if (!Visible)
				{
					FormLibrary.Show(this, m_ownerWindow);
				}
				ShowProgress();
			});
		}

		private void HandleProcessUpdated(object sender, EventArgs e)
		{
			RunOnFormThread(ShowProgress);
		}

		/// <summary>
		/// A form given an Owner goes when the owner closes or is hidden (a modal dialog that
		/// ends), as an owned window does; callers that set Owner leave the closing to it.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			if (Owner != null)
			{
				Owner.VisibleChanged += new EventHandler(HandleOwnerVisibleChanged);
			}
			base.OnLoad(e);
		}

		private void HandleOwnerVisibleChanged(object sender, EventArgs e)
		{
			Form owner = (Form)sender;
			if (!owner.Visible)
			{
				owner.VisibleChanged -= new EventHandler(HandleOwnerVisibleChanged);
				RunOnFormThread(Close);
			}
		}

		private void HandleProcessFinished(object sender, EventArgs e)
		{
			if (m_closeOnFinish)
			{
				RunOnFormThread(Close);
			}
		}

		private void HandleProcessFailed(object sender, ExceptionEventArgs e)
		{
			RunOnFormThread(Close);
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			if (m_showCancelPrompt)
			{
				string message = string.IsNullOrEmpty(m_cancelWarningMessage) ? TextManager.Current["buttonCancel"] : m_cancelWarningMessage;
				if (MessageBoxLibrary.ConfirmYesNo(this, message, Text) != DialogResult.Yes)
				{
					return;
				}
			}

			m_process.CancelProcess(sender, e);
		}

		#endregion
	}
}
