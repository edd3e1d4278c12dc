/*
 * Exposes a library message event as a MessageItem; each read wraps the current message in a new
 * MessageItem, and each write stores the converted message back into the wrapped event.
 */
using Bentley.Collaboration.Core.Models;
using Matrix;
using Matrix.Xmpp.Client;
using System;

namespace Bentley.Collaboration.Core.EventModels {
	public class MessageItemEventArgs : System.EventArgs{
		private MessageEventArgs m_messageEventArgs;
		internal MessageItemEventArgs(MessageEventArgs messageEventArgs) {
			m_messageEventArgs = messageEventArgs;
		}

		public MessageItem Message {
			get {
				return new MessageItem(m_messageEventArgs.Message);
			}
			set {
				m_messageEventArgs.Message = value.ToMatrix();
			}
		}
	}
}
