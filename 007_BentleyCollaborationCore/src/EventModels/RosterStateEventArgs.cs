/*
 * Exposes the State object of a generic library event to subscribers, and reads and writes it
 * directly on the wrapped event.
 */
using System;
using Matrix;

namespace Bentley.Collaboration.Core.EventModels {
	public class RosterStateEventArgs : System.EventArgs {
		private Matrix.EventArgs m_rosterEventArgs;

		internal RosterStateEventArgs(Matrix.EventArgs matrixEventArgs) {
			m_rosterEventArgs = matrixEventArgs;
		}

		public object state {
			get {
				return m_rosterEventArgs.State;
			}
			set {
				m_rosterEventArgs.State = value;
			}
		}
	}
}
