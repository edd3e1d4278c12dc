/*
 * Wraps a cancellable progress form and a status manager for a long operation on one file. Callers
 * show the form, open tasks with AddTask, advance them with IncrementTaskStep or IncrementTask,
 * finish each with EndTask, poll IsCanceled, and call Close at the end.
 */
using System.Windows.Forms;

using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;

namespace Zalveria.MicroStation.Telremex
{
    public class DrainageStatusManager
	{
		private IProgressIndicator m_pProgressIndicator;
		private IStatusManager m_pStatusManager;
		private object m_pOwnerWindow;

		/// <summary>
		/// The status manager is given the same progress indicator, so both report through one
		/// form.
		/// </summary>
		public DrainageStatusManager(string pFileName, object pOwnerWindow)
		{
            m_pOwnerWindow = pOwnerWindow;
            m_pProgressIndicator = new ProgressIndicatorForm(false) { CanCancel = true };
            m_pStatusManager = new Syrofen.Support.User.StatusManager(pFileName, string.Empty, m_pProgressIndicator);
		}
		public void Show()
		{
		    FormLibrary.Show(m_pProgressIndicator as Form, m_pOwnerWindow);
		}
		/// <summary>
		/// A second call does nothing because the first one clears the reference.
		/// </summary>
		public void Close()
		{
			if (m_pProgressIndicator != null)
			{
				(m_pProgressIndicator as Form).Close();
				m_pProgressIndicator = null;
			}
		}
		/// <summary>
		/// Adds the task, moves the indicator onto it, and starts it with the given number of
		/// steps.
		/// </summary>
		public void AddTask(string value, int steps)
		{
			m_pProgressIndicator.AddTask(value);
			m_pProgressIndicator.IncrementTask();
			m_pProgressIndicator.BeginTask(steps);
		}

		/// <summary>
		/// Starts a one-step task, so IncrementTaskStep has no effect on it.
		/// </summary>
		public void AddTask(string value)
		{
			m_pProgressIndicator.AddTask(value);
			m_pProgressIndicator.IncrementTask();
			m_pProgressIndicator.BeginTask(1);
		}
		public void IncrementTaskStep()
		{
			// Steps advance only for tasks with more than one step. For example, a task begun with
			// AddTask(name) has one step and is left alone, while AddTask(name, 10) advances by
			// one step per call.
			if (m_pProgressIndicator.Task.Steps > 1)
				m_pProgressIndicator.IncrementStep();
		}
		public void IncrementTask()
		{
			m_pProgressIndicator.IncrementTask();
		}
		public void EndTask()
		{
			m_pProgressIndicator.EndTask();
		}
		public void Refresh()
		{
			(m_pProgressIndicator as Form).Refresh();
		}
		/// <summary>
		/// Reports whether the user aborted through the form, which the constructor allows by
		/// setting CanCancel.
		/// </summary>
		public bool IsCanceled
		{
			get { return m_pProgressIndicator.IsAborted; }
		}
		protected IStatusManager Status
		{
			get { return m_pStatusManager; }
			set { m_pStatusManager = value; }
		}
		protected IProgressIndicator Progress
		{
			get { return m_pProgressIndicator; }
			set { m_pProgressIndicator = value; }
		}
		protected Form ProgressForm
		{
			get { return m_pProgressIndicator as Form; }
		}
		protected object OwnerWindow
		{
			get { return m_pOwnerWindow; }
			set { m_pOwnerWindow = value; }
		}
	};
}
