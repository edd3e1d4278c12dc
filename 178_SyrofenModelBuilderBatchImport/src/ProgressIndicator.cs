namespace Syrofen.ModelBuilder.BatchImport
{
	using System;
	using System.Collections;
	using System.Resources;
	using Syrofen.Support.Support;
	using Syrofen.Support.User;

	/// <summary>
	/// Summary description for ProgressIndicator.
	/// </summary>
	public class ProgressIndicator : IProgressIndicator
	{
		private bool m_aborted = false;
		private DateTime m_startTime = DateTime.MinValue;
		private DateTime m_stopTime = DateTime.MinValue;
		/// <summary>
		/// -1 means that no task has started yet. IncrementTask moves it to 0 on the first call.
		/// </summary>
		private int m_taskindex = -1;
		private ArrayList m_tasks = new ArrayList();

		/// <summary>
		/// Initializes a new instance of the <see cref="ProgressIndicator"/> class.
		/// </summary>
		public ProgressIndicator()
		{
			// Replaces the list built by the field initializer, so Tasks and m_tasks refer to the
			// same new list.
			Tasks = new ArrayList();
		}
		
		// interface members
		/// <summary>
		/// Gets or sets a value indicating whether this instance can cancel.
		/// </summary>
		/// <value>
		///     <c>true</c> if this instance can cancel; otherwise, <c>false</c>.
		/// </value>
		public bool CanCancel { get; set; }

		/// <summary>
		/// Gets or sets the cancel text.
		/// </summary>
		/// <value>The cancel text.</value>
		public string CancelText { get; set; }

		/// <summary>
		/// Gets the elapsed time.
		/// </summary>
		/// <value>The elapsed time.</value>
		public TimeSpan ElapsedTime
		{
			get
			{
				// While the indicator is running, elapsed time is measured to now. Until
				// IncrementTask has run, the start time is MinValue, so the span covers almost the
				// whole calendar.
				DateTime thestoptime = m_stopTime == DateTime.MinValue ? DateTime.Now : m_stopTime;
				return thestoptime - m_startTime;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is aborted.
		/// </summary>
		/// <value></value>
		/// <returns>True if the abort button has been clicked by the user, false otherwise.
		///	</returns>
		/// <remarks>
		///		<para>
		///			If yes, ModelLibrrary should terminate the operation.
		///		</para>
		/// </remarks>
		public bool IsAborted
		{
			get { return m_aborted; }
			set
			{
				m_aborted = value;
				// Freezes elapsed time at the moment of abort. Clearing the flag does not undo
				// that.
				if (m_aborted)
				{
					m_stopTime = DateTime.Now;
				}
			}
		}

		/// <summary>
		/// Gets the task.
		/// </summary>
		/// <value></value>
		/// <returns>The current progress indicator task.
		///	</returns>
		public ProgressIndicatorTask Task
		{
			// Needs IncrementTask to have run and the index to be within Tasks. Otherwise
			// ArrayList throws ArgumentOutOfRangeException.
			get { return (ProgressIndicatorTask)m_tasks[m_taskindex]; }
		}

		/// <summary>
		/// Gets or sets the tasks.
		/// </summary>
		/// <value></value>
		/// <returns>ArrayList containing the progress indicator tasks.
		///	</returns>
		public ArrayList Tasks
		{
			get { return m_tasks; }
			set { m_tasks = value; }
		}

		/// <summary>
		/// Adds the task.
		/// </summary>
		/// <param name="alabel">The label of the task.</param>
		/// <returns>The task that was added.
		///	</returns>
		public ProgressIndicatorTask AddTask(string alabel)
		{
			// Tasks are created with zero steps.
			ProgressIndicatorTask task1 = new ProgressIndicatorTask(alabel, 0);
			Tasks.Add(task1);
			return task1;
		}

		/// <summary>
		/// Begins the task.
		/// </summary>
		/// <param name="anumsteps">The anumsteps.</param>
		/// <example>
		///		<code>
		///			IProgressIndicator pi = new ProgressIndicator();
		///			pi.BeginTask(this.OperationList.Count);
		///			
		///			foreach (...)
		///			{
		///				pi.IncrementTask();
		///			}
		///			
		///			pi.EndTask();
		///		</code>
		/// </example>
		public void BeginTask(int anumsteps)
		{
			// Zero or negative step counts do nothing. Otherwise it writes nothing visible.
			if (anumsteps > 0)
			{
				Console.Write("");
			}
		}

		/// <summary>
		/// Informs the progress indicator that all tasks are done.
		/// </summary>
		public void Done()
		{
			Console.WriteLine("");
			m_stopTime = DateTime.Now;
		}

		/// <summary>
		/// Ends the current task.
		/// </summary>
		public void EndTask()
		{
			((ProgressIndicatorTask)m_tasks[m_taskindex]).IsCompleted = true;
			Console.Write("");
		}

		/// <summary>
		/// Increments the step; does nothing in this implementation.
		/// </summary>
		public void IncrementStep()
		{
		}

		/// <summary>
		/// Increments the task.
		/// </summary>
		public void IncrementTask()
		{
			Console.Write(".");
			// The start time is recorded only on the first increment. Later tasks do not reset it.
			if(m_taskindex == -1)
				m_startTime = DateTime.Now;
			m_taskindex++;
		}

		/// <summary>
		/// Refresh minimalistically.
		/// </summary>
		public void Refresh()
		{
		}
	}
}
