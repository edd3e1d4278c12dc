/*
 * Plain event data holding a ScreenboardItem, an ErrorItem and the sender's JidItem, each set by
 * the raiser.
 */
using System;
using Bentley.Collaboration.Core.Models;

namespace Bentley.Collaboration.Core.EventModels {
	public class ScreenboardItemEventArgs : EventArgs{
		public ScreenboardItemEventArgs() {
			
		}

		public ScreenboardItem ScreenboardItem {
			get; set;
		}

		public ErrorItem Error {
			get;set;
		}

		public JidItem Sender {
			get; set;
		}
	}
}
