/*
 * Exposes the JID of a library JID event as a JidItem; each read wraps the current JID anew, and
 * each write converts back through ToMatrix.
 */
using Bentley.Collaboration.Core.Models;
using Matrix;
using System;

namespace Bentley.Collaboration.Core.EventModels {
	public class JidItemEventArgs : System.EventArgs{
		private JidEventArgs m_jidEventArgs;
		internal JidItemEventArgs(JidEventArgs jidEventArgs) {
			this.m_jidEventArgs = jidEventArgs;
		}

		public JidItem Jid {
			get {
				return new JidItem(m_jidEventArgs.Jid);
			}
			set {
				this.m_jidEventArgs.Jid = value.ToMatrix();
			}
		}
	}
}
