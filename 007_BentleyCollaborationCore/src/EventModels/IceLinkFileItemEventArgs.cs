/*
 * Plain event data for an IceLink file: the file item, an error and the sender's JID, all set by
 * whoever raises the event.
 */
using Bentley.Collaboration.Core.Models;
using System;

namespace Bentley.Collaboration.Core.EventModels {
	public class IceLinkFileItemEventArgs : EventArgs {
		public IceLinkFileItemEventArgs() {
			
		}

		public IceLinkFileItem IceLinkFileItem {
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
