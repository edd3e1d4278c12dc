/*
 * Passes the exception from an XMPP library event to subscribers; reads and writes go straight to
 * the wrapped event, so that event must not be null.
 */
using Matrix;
using System;

namespace Bentley.Collaboration.Core.EventModels {
	public class ExceptionItemEventArgs : System.EventArgs{
		private ExceptionEventArgs m_exceptionEventArgs;

		internal ExceptionItemEventArgs(ExceptionEventArgs exceptionEventArgs) {
			this.m_exceptionEventArgs = exceptionEventArgs;
		}

		public Exception Exception {
			get {
				return m_exceptionEventArgs.Exception;
			}
			set {
				m_exceptionEventArgs.Exception = value;
			}
		}
	}
}
