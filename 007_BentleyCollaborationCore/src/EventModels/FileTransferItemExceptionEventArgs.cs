/*
 * Wraps a file transfer exception so that subscribers can read or change its session id, and gives
 * internal callers the same exception object back through ToMatrix.
 */
using Matrix;
using Matrix.Xmpp.Client;

namespace Bentley.Collaboration.Core.EventModels {
	public class FileTransferItemExceptionEventArgs {
		private FileTransferException m_fileTransferException;
		internal FileTransferItemExceptionEventArgs(FileTransferException fileTransferException) {
			m_fileTransferException = fileTransferException;
		}

		public string Sid {
			get {
				return m_fileTransferException.Sid;
			}
			set {
				m_fileTransferException.Sid = value;
			}
		}

		internal FileTransferException ToMatrix() {
			return m_fileTransferException;
		}
	}
}
