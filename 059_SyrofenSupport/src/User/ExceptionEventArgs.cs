using System;

namespace Syrofen.Support.User
{
	/// <summary>
	/// Carries the message of a failed process to ProcessFailed listeners.
	/// </summary>
	public class ExceptionEventArgs : EventArgs
	{
		private string m_message;

		public ExceptionEventArgs(string amessage)
		{
			m_message = amessage;
		}

		public string Message
		{
			get { return m_message; }
		}
	}
}
