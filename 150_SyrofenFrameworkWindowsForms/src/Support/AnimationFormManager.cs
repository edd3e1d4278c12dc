/*
 * Keeps at most one ProcessAnimationForm on screen, through a shared instance that Current creates
 * on first use. StartAnimation creates and shows the form with a wait cursor. UpdateAnimationTask
 * and Refresh act on the form while it exists, and StopAnimation closes it and restores the
 * default cursor. A start that arrives during a stop, or a stop during a start, is retried by a
 * 500 ms Windows Forms timer until the other one finishes. A repeat of the same operation while it
 * runs simply returns. With ShouldAnimate false, StartAnimation only records the task.
 */
using System;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.Framework.Windows.Forms.Support
{

	/// <summary>
	/// This class is used for managing the form that displays a
	/// ProcessAnimation to the user.
	/// </summary>
	/// <remarks>
	/// Prevents multiple threads from creating their own animation instance.
	/// </remarks>
	public sealed class AnimationFormManager
	{
		#region Fields

		/// <summary>
		/// Created on the first read of Current; the private constructor keeps it the only
		/// instance.
		/// </summary>
		private static AnimationFormManager m_instance;
		private bool m_isAnimating;
		/// <summary>
		/// Each flag is set only for the body of StartAnimation or StopAnimation. A call that
		/// re-enters through DoEvents message pumping or a timer tick therefore sees the other
		/// operation in progress.
		/// </summary>
		private bool m_startingAnimating;
		private bool m_stoppingAnimating;
		private Timer m_stopAnimatingTimer;
		private Timer m_startAnimatingTimer;
		private ProcessAnimationForm m_processAnimationForm;
		private string m_currentTask;
		private bool m_shouldAnimate = true;

		#endregion //Fields

		#region Constructors

		static AnimationFormManager()
		{
		}

		private AnimationFormManager()
		{
		}

		#endregion //Constructors

		#region Properties

		public static AnimationFormManager Current
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = new AnimationFormManager();
				}
				return m_instance;
			}
		}

		public bool ShouldAnimate
		{
			get { return m_shouldAnimate; }
			set { m_shouldAnimate = value; }
		}

		public bool IsAnimating
		{
			get { return m_isAnimating; }
			private set { m_isAnimating = value; }
		}

		public string CurrentTask
		{
			get { return m_currentTask; }
			set { m_currentTask = value; }
		}

		#endregion //Properties

		#region Methods

		public void StartAnimation(string currentTask, object ownerWindow)
		{
			// Recorded even when no form is created, so CurrentTask always holds the latest
			// request.
			m_currentTask = currentTask;

			// If a form already exists, only m_currentTask changes; the text on screen changes
			// only through UpdateAnimationTask.
			if (ProcessAnimationForm == null && ShouldAnimate)
			{
				if (m_startingAnimating)
				{
					return;
				}
				else if (m_stoppingAnimating)
				{
					// Only one retry timer exists. Its tick calls StartAnimation again with the
					// task and owner of the call that created it. The body below disables and
					// drops the timer once the stop has finished.
					if (m_startAnimatingTimer == null)
					{
						m_startAnimatingTimer = new Timer();
						m_startAnimatingTimer.Interval = 500;
						m_startAnimatingTimer.Tick += delegate(object sender, EventArgs args)
						{
							StartAnimation(currentTask, ownerWindow);
						};
						m_startAnimatingTimer.Enabled = true;
					}
					return;
				}

				m_startingAnimating = true;
				try
				{
					if (m_startAnimatingTimer != null)
					{
						m_startAnimatingTimer.Enabled = false;
					}
					m_startAnimatingTimer = null;
					
					ProcessAnimationForm = new ProcessAnimationForm(ownerWindow, currentTask);
					ProcessAnimationForm.StartPosition = FormStartPosition.CenterScreen;
					IsAnimating = true;

					ShowAnimationForm(ownerWindow);
					ProcessAnimationForm.Cursor = Cursors.WaitCursor;
				}
				finally
				{
					// The flag is cleared before DoEvents, so a deferred stop whose timer fires
					// during the pumping goes ahead instead of deferring again.
					m_startingAnimating = false;
					Cursor.Current = Cursors.WaitCursor;
					System.Windows.Forms.Application.DoEvents();
				}
			}
		}

		public void UpdateAnimationTask(string newTask)
		{
			if (ProcessAnimationForm != null && ShouldAnimate)
			{
				ProcessAnimationForm.CurrentTask = newTask;
			}
		}

		public void StopAnimation()
		{
			// With no form this does nothing.
			if (m_processAnimationForm != null)
			{
				if (m_stoppingAnimating)
				{
					return;
				}
				else if (m_startingAnimating)
				{
					// A stop that arrives while the form is still being shown polls every 500 ms.
					// For example, it fires at 500 ms, finds the start done, and closes the form.
					if (m_stopAnimatingTimer == null)
					{
						m_stopAnimatingTimer = new Timer();
						m_stopAnimatingTimer.Interval = 500;
						m_stopAnimatingTimer.Tick += delegate(object sender, EventArgs args) { StopAnimation(); };
						m_stopAnimatingTimer.Enabled = true;
					}
					return;
				}

				m_stoppingAnimating = true;
				try
				{
					if (m_stopAnimatingTimer != null)
					{
						m_stopAnimatingTimer.Enabled = false;
					}
					m_stopAnimatingTimer = null;

					ProcessAnimationForm.Close();
					ProcessAnimationForm = null;
					this.IsAnimating = false;
				}
				finally
				{
					m_stoppingAnimating = false;
					Cursor.Current = Cursors.Default;
					System.Windows.Forms.Application.DoEvents();
				}
			}
		}

		public void Refresh()
		{
			// Acts only while a form exists and IsAnimating is set.
			if (ProcessAnimationForm != null && this.IsAnimating)
			{
				ProcessAnimationForm.Refresh();
			}
		}

		#endregion //Methods

		#region Private Methods

		private ProcessAnimationForm ProcessAnimationForm
		{
			get { return m_processAnimationForm; }
			set { m_processAnimationForm = value; }
		}

		private void ShowAnimationForm(object ownerWindow)
		{
			FormLibrary.Show(ProcessAnimationForm, ownerWindow);
		}

		#endregion //Private Methods
	}
}
