/*
 * Exposes a roster event from the XMPP library as a contact and a version string, and writes every
 * change back into the wrapped event.
 */
using Bentley.Collaboration.Core.Models;
using Matrix.Xmpp.Roster;
using System;

namespace Bentley.Collaboration.Core.EventModels {
	public class ContactItemEventArgs : EventArgs{
		private RosterEventArgs m_rosterEventArgs;
		internal ContactItemEventArgs(RosterEventArgs rosterEventArgs) {
			m_rosterEventArgs = rosterEventArgs;
		}

		public ContactItem Contact {
			get {
				// A new ContactItem is built on each read.
				return new ContactItem(m_rosterEventArgs.RosterItem);
			}
			set {
				m_rosterEventArgs.RosterItem = value.ToMatrix();
			}
		}

		public string Version {
			get {
				return m_rosterEventArgs.Version;
			}
			set {
				m_rosterEventArgs.Version = value;
			}
		}
	}
}
