using System;
using System.Collections;

namespace Syrofen.Support.User
{
	/// <summary>
	/// A progress indicator for callers that show no progress: every call is accepted and does
	/// nothing, and it is never aborted.
	/// </summary>
	public class NullProgressIndicator : IProgressIndicator
	{
		private ArrayList tasks = new ArrayList();
		// An idle task of no steps, for callers that read the current task's step count.
		private readonly ProgressIndicatorTask task = new ProgressIndicatorTask(string.Empty, 0);

		public ArrayList Tasks
		{
			get { return tasks; }
			set { tasks = value; }
		}

		public ProgressIndicatorTask Task
		{
			get { return task; }
		}

		public ProgressIndicatorTask AddTask(string alabel)
		{
			return null;
		}

		public void IncrementTask()
		{
		}

		public void BeginTask(int anumsteps)
		{
		}

		public void IncrementStep()
		{
		}

		public void EndTask()
		{
		}

		public void Done()
		{
		}

		public bool IsAborted
		{
			get { return false; }
			set { }
		}

		public TimeSpan ElapsedTime
		{
			get { return TimeSpan.Zero; }
		}

		public string CancelText
		{
			set { }
		}

		public bool CanCancel
		{
			set { }
		}

		public void Refresh()
		{
		}
	}
}
