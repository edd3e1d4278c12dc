/*
 * Plain event data holding an IceLinkItem, an ErrorItem and the sender's JidItem, each filled in
 * by the raiser.
 */
using Bentley.Collaboration.Core.Models;
using System;

namespace Bentley.Collaboration.Core.EventModels {
	public class IceLinkItemEventArgs : EventArgs{
		public IceLinkItemEventArgs() {
			
		}

		public IceLinkItem IceLinkItem {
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
