/*
 * Drives a cancellable progress window for a drainage run. The constructor builds a
 * ProgressIndicatorForm and a StatusManager tied to it, and Show displays the form over the owner
 * window. Callers then add, step and end tasks and poll IsCanceled. Close should come last,
 * because it closes the form and clears Progress, which the other members use without checking for
 * null.
 */
using System;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Forms;
using System.Windows.Forms;

namespace Syrofen.MX.Base
{
	public class DrainageStatusManager
	{
		private IProgressIndicator m_ProgressIndicator;
		private IStatusManager m_StatusManager;
        private object m_oOwnerWindow;

        public DrainageStatusManager(string Filename, object oOwnerWindow)
		{
            OwnerWindow = oOwnerWindow;
            Progress = new ProgressIndicatorForm(false);

			Progress.CanCancel = true;
			Status = new StatusManager(Filename, string.Empty, Progress);
		}

		public void Show()
		{
            FormLibrary.Show(ProgressForm, OwnerWindow );
		}

		public void Close()
		{
			if (Progress != null)
			{
				ProgressForm.Close();
				Progress = null;
			}
		}

		public void AddTask(string value)
		{
			AddTask(value, 1);
		}

		/// <summary>
		/// Registers the task, advances the indicator onto it and starts it with the given step
		/// count, in that order; AddTask(value) passes one step.
		/// </summary>
		public void AddTask(string value, int steps)
		{
			Progress.AddTask(value);
			Progress.IncrementTask();
			Progress.BeginTask(steps);
		}

		public void IncrementTaskStep()
		{
			// Tasks with a single step are never stepped, so this does nothing for tasks added
			// through AddTask(value).
			if (Progress.Task.Steps > 1)
			{
				Progress.IncrementStep();
			}
		}

		public void IncrementTask()
		{
			Progress.IncrementTask();
		}

		public void EndTask()
		{
			Progress.EndTask();
		}

		public void Refresh()
		{
			ProgressForm.Refresh();
		}

		public bool IsCanceled
		{
			get
			{
				return Progress.IsAborted;
			}
		}

        protected IStatusManager Status
        {
            get
            {
                return m_StatusManager;
            }
            set
            {
                m_StatusManager = value;
            }
        }

        protected IProgressIndicator Progress
        {
            get
            {
                return m_ProgressIndicator;
            }
            set
            {
                m_ProgressIndicator = value;
            }
        }

		protected Form ProgressForm
        {
            get
            {
				// Null when the indicator is not a Form.
				return Progress as Form;
            }
        }

        protected object OwnerWindow
        {
            get
            {
                return m_oOwnerWindow;
            }

            set
            {
                m_oOwnerWindow = value;
            }
        }
    }
}
