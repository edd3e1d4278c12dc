/*
 * Implements the progress-indicator interface with members that do nothing, so code can report
 * progress with no display; queries answer as if nothing ran or was cancelled.
 */
using System;
using System.Collections;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects
{
	internal class NullProgressIndicator : IProgressIndicator
	{
		#region Private members
		/// <summary>
		/// Stays empty unless a caller assigns or fills it, because AddTask and ClearTasks never
		/// touch it.
		/// </summary>
		private ArrayList tasks = new ArrayList();
		#endregion Private members

		#region Properties
		public ArrayList Tasks
		{
			get { return tasks; }
			set { tasks = value; }
		}
		#endregion Properties

		#region IProgressIndicator Implementation
		public void EndTask()
		{
		}

		public void IncrementStep()
		{
		}

		public string CancelText
		{
			set { return; }
		}

		public void Done()
		{
			return;
		}

		public void IncrementTask()
		{
		}

		public TimeSpan ElapsedTime
		{
			get { return new TimeSpan(0); }
		}

		public bool CanCancel
		{
			set { return; }
		}

		public void BeginTask(int anumsteps)
		{
		}

		public ProgressIndicatorTask AddTask(  string alabel )
		{
			// No task is created, so a caller that uses the result gets null.
			return null;
		}

		public bool IsAborted
		{
			get { return false; }
			// Assignments are dropped, so IsAborted still reads false after a caller sets it true.
			set {}
		}

		public ProgressIndicatorTask Task
		{
			get { return null; }
		}

		public void ClearTasks()
		{
		}

		public void Refresh()
		{
		}
		#endregion

	}
}
