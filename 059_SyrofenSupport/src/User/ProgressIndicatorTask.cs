namespace Syrofen.Support.User
{
	/// <summary>
	/// One task of a progress indicator: its label and the number of steps it takes.
	/// </summary>
	public class ProgressIndicatorTask
	{
		private string m_label;
		private int m_steps;

		public ProgressIndicatorTask(string alabel, int asteps)
		{
			m_label = alabel;
			m_steps = asteps;
		}

		public string Label
		{
			get { return m_label; }
			set { m_label = value; }
		}

		public int Steps
		{
			get { return m_steps; }
			set { m_steps = value; }
		}

		/// <summary>Set when the task has ended.</summary>
		public bool IsCompleted { get; set; }
	}
}
