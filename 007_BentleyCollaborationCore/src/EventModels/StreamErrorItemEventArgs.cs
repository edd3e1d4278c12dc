/*
 * Exposes the stream error from a library event as a StreamErrorItem, wrapping it anew on each
 * read and converting a new value back through ToMatrix on each write.
 */
using Bentley.Collaboration.Core.Models;
using Matrix;
using System;

namespace Bentley.Collaboration.Core.EventModels {
	public class StreamErrorItemEventArgs : System.EventArgs{
		private StreamErrorEventArgs m_streamErrorEventArgs;
		internal StreamErrorItemEventArgs(StreamErrorEventArgs streamErrorEventArgs) {
			m_streamErrorEventArgs = streamErrorEventArgs;
		}

		public StreamErrorItem Error {
			get {
				return new StreamErrorItem(m_streamErrorEventArgs.Error);
			}
			set {
				m_streamErrorEventArgs.Error = value.ToMatrix();
			}
		}
	}
}
