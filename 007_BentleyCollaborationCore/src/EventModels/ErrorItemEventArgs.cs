/*
 * Carries an ErrorItem to event subscribers; the error is stored as given, and a handler can
 * replace it.
 */
using System;
using Bentley.Collaboration.Core.Models;

namespace Bentley.Collaboration.Core.EventModels {
	public class ErrorItemEventArgs : EventArgs {
		private ErrorItem m_errorItem;

		internal ErrorItemEventArgs(ErrorItem errorItem) {
			m_errorItem = errorItem;
		}

		public ErrorItem Error {
			get {
				return m_errorItem;
			}
			set {
				m_errorItem = value;
			}
		}
	}
}
