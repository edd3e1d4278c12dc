/*
 * Plain event data holding a WhiteboardItem, an ErrorItem and the sender's JidItem, each set by
 * the raiser.
 */
using Bentley.Collaboration.Core.Models;
using System;

namespace Bentley.Collaboration.Core.EventModels {
	public class WhiteboardItemEventArgs : EventArgs{
		public WhiteboardItemEventArgs() {
			
		}

		public WhiteboardItem WhiteboardItem {
			get;set;
		}

		public ErrorItem Error {
			get;set;
		}

		public JidItem Sender {
			get;set;
		}
	}
}
