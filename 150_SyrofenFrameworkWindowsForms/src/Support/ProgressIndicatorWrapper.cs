/*
 * Forwards each IProgressIndicator member to a ProgressIndicatorForm that it creates on demand
 * with the AutoClose and owner values given at construction. The form is rebuilt whenever it has
 * been disposed, and after Done, so each run of progress reporting gets a fresh form. Getters such
 * as ElapsedTime go through the same factory, so reading one before any task starts creates a
 * form.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.Framework.Windows.Forms.Support
{
	public class ProgressIndicatorWrapper : IProgressIndicator
	{
		#region Fields

		private IProgressIndicator m_progressIndicator;

		#endregion //Fields
		#region Constructors

		public ProgressIndicatorWrapper() : this(false)
		{
		}

		public ProgressIndicatorWrapper(bool autoClose) : this(autoClose, null)
		{
		}

		public ProgressIndicatorWrapper(bool autoClose, object ownerWindow)
		{
			AutoClose = autoClose;
			OwnerWindow = ownerWindow;
		}

		#endregion //Constructors


		#region IProgressIndicator Implementation

		public ProgressIndicatorTask AddTask(string alabel)
		{
			return ProgressIndicator().AddTask(alabel);
		}

		public void BeginTask(int anumsteps)
		{
			ProgressIndicator().BeginTask(anumsteps);
		}

		public void Done()
		{
            IProgressIndicator iprogressindicator = ProgressIndicator();
            iprogressindicator.Done();

            // The wrapper closes the form itself only when AutoClose is false, and skips a form
            // that is already disposed.
            if (!AutoClose && iprogressindicator is Form && !((Form)iprogressindicator).IsDisposed)
            {
                ((Form) iprogressindicator).Close();
            }

            // Reset the progress indicator so a new will be created next time
            m_progressIndicator = null;
		}

		public void EndTask()
		{
			ProgressIndicator().EndTask();
		}

		public void IncrementStep()
		{
			ProgressIndicator().IncrementStep();
		}

		public void IncrementTask()
		{
			ProgressIndicator().IncrementTask();
		}

		public void Refresh()
		{
			ProgressIndicator().Refresh();
		}

		public bool CanCancel
		{
			set{ ProgressIndicator().CanCancel = value; }
		}

		public string CancelText
		{
			set{ ProgressIndicator().CancelText = value; }
		}

		public TimeSpan ElapsedTime
		{
			get{ return ProgressIndicator().ElapsedTime; }
		}

		public bool IsAborted
		{
			get{ return ProgressIndicator().IsAborted; }
			set{ ProgressIndicator().IsAborted = value; }
		}

		public ProgressIndicatorTask Task
		{
			get{ return ProgressIndicator().Task; }
		}

		public ArrayList Tasks
		{
			get{ return ProgressIndicator().Tasks; }
			set{ ProgressIndicator().Tasks = value; }
		}

		#endregion //IProgressIndicator Implementation

		#region Private Methods

		private bool AutoClose { get; set; }
		private object OwnerWindow { get; set; }


		private IProgressIndicator ProgressIndicator()
		{
			// A disposed form, such as one closed since the last call, is replaced rather than
			// reused. The cast holds because only ProgressIndicatorForm instances are stored here.
			if (m_progressIndicator == null)
				m_progressIndicator = new ProgressIndicatorForm(AutoClose, OwnerWindow);
			else if (m_progressIndicator != null && ((Form) m_progressIndicator).IsDisposed)
				m_progressIndicator = new ProgressIndicatorForm(AutoClose, OwnerWindow);

			return m_progressIndicator;
		}

		#endregion //Private Methods
	}
}
