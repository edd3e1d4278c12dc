/*
 * Hands subscribers a list of data form fields, turning each stored Field into a FieldItem when
 * the list is read.
 */
using System;
using System.Collections.Generic;
using Matrix.Xmpp.XData;
using Bentley.Collaboration.Core.Models;

namespace Bentley.Collaboration.Core.EventModels {
	public class FieldItemEventArgs : EventArgs{
		private List<Field> m_fields;

		internal FieldItemEventArgs(List<Field> fields) {
			m_fields = fields;
		}

		public List<FieldItem> Fields {
			get {
				// A null or empty field list yields an empty list, never null.
				var output = new List<FieldItem>();
				if (m_fields != null && m_fields.Count != 0) {
					foreach (var @field in m_fields) {
						output.Add(new FieldItem(@field));
					}
				}
				return output;
			}
		}
	}
}
