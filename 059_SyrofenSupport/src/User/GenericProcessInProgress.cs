using System;

namespace Syrofen.Support.User
{
	/// <summary>
	/// A process in progress that a caller drives by hand: setting the progress value or description
	/// starts it (ProcessStarted, once) and reports the change (ProcessUpdated); FinishProcess ends it
	/// and CancelProcess fails it, when cancelling is allowed.
	/// </summary>
	public class GenericProcessInProgress : IProcessInProgress
	{
		private string m_name;
		private string m_label;
		private bool m_allowCancel;
		private int m_progressValue;
		private string m_progressDescription = string.Empty;
		private bool m_started;

		public GenericProcessInProgress(string name, string label, bool allowCancel)
		{
			m_name = name;
			m_label = label;
			m_allowCancel = allowCancel;
		}

		public event EventHandler ProcessStarted;
		public event EventHandler ProcessFinished;
		public event ExceptionEventHandler ProcessFailed;
		public event EventHandler ProcessUpdated;

		public string Name
		{
			get { return m_name; }
		}

		public string Label
		{
			get { return m_label; }
		}

		public bool AllowCancel
		{
			get { return m_allowCancel; }
		}

		public int ProgressValue
		{
			get { return m_progressValue; }
			set
			{
				m_progressValue = value;
				Refresh();
			}
		}

		public string ProgressDescription
		{
			get { return m_progressDescription; }
			set
			{
				m_progressDescription = value;
				Refresh();
			}
		}

		/// <summary>
		/// Raises ProcessStarted the first time, then ProcessUpdated.
		/// </summary>
		public void Refresh()
		{
			if (!m_started)
			{
				m_started = true;
				if (ProcessStarted != null)
					ProcessStarted(this, EventArgs.Empty);
			}
			if (ProcessUpdated != null)
				ProcessUpdated(this, EventArgs.Empty);
		}

		public void FinishProcess()
		{
			if (ProcessFinished != null)
				ProcessFinished(this, EventArgs.Empty);
		}

		public void CancelProcess(object sender, EventArgs e)
		{
			if (m_allowCancel && ProcessFailed != null)
				ProcessFailed(this, new ExceptionEventArgs(string.Empty));
		}
	}
}
