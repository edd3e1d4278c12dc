using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Support.User;

namespace Syrofen.Framework.Windows.Forms.Forms
{
	/// <summary>
	/// A small window that shows the progress of a long piece of work: the label of the current
	/// task, a bar over its steps, and a Cancel button that raises IsAborted. It opens with the
	/// first task and, when AutoClose is set, closes once the work is done.
	/// </summary>
	public class ProgressIndicatorForm : Form, IProgressIndicator
	{
		private readonly bool autoClose;
		private readonly IWin32Window ownerWindow;
		private readonly Stopwatch stopwatch = Stopwatch.StartNew();
		private ArrayList tasks = new ArrayList();
		private int taskIndex = -1;
		private bool isAborted;
		private Label labelTask;
		private ProgressBarEx progressBar;
		private Button buttonCancel;

		public ProgressIndicatorForm(bool autoClose)
			: this(autoClose, null)
		{
		}

		public ProgressIndicatorForm(bool autoClose, object ownerWindow)
		{
			this.autoClose = autoClose;
			this.ownerWindow = ownerWindow as IWin32Window;

			labelTask = new Label { Location = new Point(12, 12), Size = new Size(360, 20), AutoEllipsis = true };
			progressBar = new ProgressBarEx { Location = new Point(12, 38), Size = new Size(360, 18) };
			buttonCancel = new Button { Location = new Point(297, 66), Size = new Size(75, 23), Text = "Cancel", Visible = false };
			buttonCancel.Click += delegate { isAborted = true; };

			Text = System.Windows.Forms.Application.ProductName;
			ClientSize = new Size(384, 100);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			Controls.AddRange(new Control[] { labelTask, progressBar, buttonCancel });
		}

		public bool AutoClose
		{
			get { return autoClose; }
		}

		/// <summary>
		/// Whether Done closes the form.
		/// </summary>
		protected virtual bool ShouldCloseForm
		{
			get { return AutoClose; }
		}

		/// <summary>
		/// Shows the bar as it stands, for a form that stays open after the work.
		/// </summary>
		public void EnsureProgressBarVisible()
		{
			if (IsDisposed)
				return;
			progressBar.Visible = true;
			Refresh();
		}

		#region IProgressIndicator

		public ArrayList Tasks
		{
			get { return tasks; }
			set { tasks = value; }
		}

		public ProgressIndicatorTask Task
		{
			get { return taskIndex >= 0 && taskIndex < tasks.Count ? (ProgressIndicatorTask)tasks[taskIndex] : null; }
		}

		public ProgressIndicatorTask AddTask(string alabel)
		{
			ProgressIndicatorTask task = new ProgressIndicatorTask(alabel, 0);
			tasks.Add(task);
			return task;
		}

		/// <summary>
		/// Moves on to the next task and shows its label; the form opens with the first one.
		/// </summary>
		public void IncrementTask()
		{
			taskIndex++;
			if (!Visible && !IsDisposed)
				Show(ownerWindow);
			labelTask.Text = Task == null ? string.Empty : Task.Label;
			progressBar.Value = progressBar.Minimum;
			Refresh();
		}

		public void BeginTask(int anumsteps)
		{
			if (Task != null)
				Task.Steps = anumsteps;
			progressBar.Minimum = 0;
			progressBar.Maximum = Math.Max(anumsteps, 1);
			progressBar.Value = 0;
			Refresh();
		}

		public void IncrementStep()
		{
			if (progressBar.Value < progressBar.Maximum)
				progressBar.Value++;
			Refresh();
		}

		public void EndTask()
		{
			progressBar.Value = progressBar.Maximum;
			Refresh();
		}

		public virtual void Done()
		{
			stopwatch.Stop();
			if (ShouldCloseForm && !IsDisposed)
				Close();
		}

		public bool IsAborted
		{
			get { return isAborted; }
			set { isAborted = value; }
		}

		public TimeSpan ElapsedTime
		{
			get { return stopwatch.Elapsed; }
		}

		public string CancelText
		{
			set { buttonCancel.Text = value; }
		}

		public bool CanCancel
		{
			set { buttonCancel.Visible = value; }
		}

		/// <summary>
		/// Repaints the form and lets the Cancel button be pressed while the work runs.
		/// </summary>
		public override void Refresh()
		{
			if (IsDisposed)
				return;
			base.Refresh();
			System.Windows.Forms.Application.DoEvents();
		}

		#endregion
	}
}
