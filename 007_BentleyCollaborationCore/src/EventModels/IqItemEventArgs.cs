/*
 * Wraps an IQ event from the XMPP library so subscribers can read or replace the IQ and mark the
 * event handled.
 */
using Bentley.Collaboration.Core.Models;
using Matrix.Xmpp.Client;
using System;

namespace Bentley.Collaboration.Core.EventModels{
	public class IqItemEventArgs : EventArgs{
		private IqEventArgs m_iqEventArgs;

		internal IqItemEventArgs(IqEventArgs iqEventArgs) {
			m_iqEventArgs = iqEventArgs;
		}

		/// <summary>
		/// The flag is stored on the library's own event object, not on this wrapper.
		/// </summary>
		public bool Handled {
			get {
				return m_iqEventArgs.Handled;
			}
			set {
				m_iqEventArgs.Handled = value;
			}
		}

		public IqItem Iq {
			get {
				return new IqItem(m_iqEventArgs.Iq);
			}
			set {
				m_iqEventArgs.Iq = value.ToMatrix();
			}
		}
	}
}
