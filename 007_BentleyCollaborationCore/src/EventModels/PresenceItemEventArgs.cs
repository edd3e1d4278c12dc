/*
 * Exposes a library presence event as a PresenceItem; each read wraps the current presence anew,
 * and each write stores the converted presence back into the wrapped event.
 */
using Bentley.Collaboration.Core.Models;
using Matrix.Xmpp.Client;
using System;

namespace Bentley.Collaboration.Core.EventModels {
	public class PresenceItemEventArgs : EventArgs{
		private PresenceEventArgs m_presenceEventArgs;
		internal PresenceItemEventArgs(PresenceEventArgs presenceEventArgs) {
			m_presenceEventArgs = presenceEventArgs;
		}

		public PresenceItem Presence {
			get {
				return new PresenceItem(m_presenceEventArgs.Presence);
			}
			set {
				m_presenceEventArgs.Presence = value.ToMatrix();
			}
		}
	}
}
