/*
 * Wraps a service discovery result so subscribers get its items as DiscoItem objects, its IQ as an
 * IqItem, and a feature check, each of which copes with a null event or a missing part.
 */
using System;
using System.Collections.Generic;
using Bentley.Collaboration.Core.Models;
using Matrix.Xmpp.Disco;

namespace Bentley.Collaboration.Core.EventModels {
	public class DiscoItemEventArgs : EventArgs {
		private DiscoIqEventArgs m_discoIqEventArgs;

		internal DiscoItemEventArgs(DiscoIqEventArgs discoIqEventArgs) {
			m_discoIqEventArgs = discoIqEventArgs;
		}

		public List<DiscoItem> Items {
			get {
				// Returns an empty list, never null, when the event or its items are absent.
				var output = new List<DiscoItem>();
				if (m_discoIqEventArgs != null && m_discoIqEventArgs.Items != null) {
					var items = m_discoIqEventArgs.Items.GetItems();
					foreach (var item in items) {
						output.Add(new DiscoItem(item));
					}
				}
				return output;
			}
		}

		public IqItem Iq {
			get {
				if (m_discoIqEventArgs != null && m_discoIqEventArgs.Iq != null) {
					return new IqItem(m_discoIqEventArgs.Iq);
				}
				return null;
			}
		}

		/// <summary>
		/// An exception from the feature lookup is logged and reported as false, and so is a
		/// missing info part.
		/// </summary>
		public bool HasFeature (string var) {
			try {
				if (m_discoIqEventArgs != null && m_discoIqEventArgs.Info != null) {
					return m_discoIqEventArgs.Info.HasFeature(var);
				}
			} catch (System.Exception exception) {
				Bentley.Collaboration.Logging.Logging.OperationError("execute HasFeature () in DiscoItemEventArgs", exception);
			}
			return false;
		}
	}
}
