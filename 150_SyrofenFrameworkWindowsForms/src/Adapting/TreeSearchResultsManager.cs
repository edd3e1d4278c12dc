/*
 * Holds the rows of a search-results list. UpdateResults replaces them all, and puts a single
 * EmptyTreeSearchResult in when given none. SupportedFields exposes Label and Path as string
 * attributes, built once and cached in m_fields.
 */
using System.Collections.Generic;

using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Adapting
{
	public class TreeSearchResultsManager : ObjectListManagerBase
	{
		public void UpdateResults(IList<TreeSearchResult> results)
		{
			Elements().Clear();
			// An empty input still leaves one row, the placeholder, and the loop below then adds
			// nothing.
			if (results.Count == 0) {
				Elements().Add(new EmptyTreeSearchResult());
			}
			for (int i = 0; i < results.Count; i++) {
				Elements().Add(results[i]);
			}
		}

		public override FieldCollection SupportedFields()
		{
			if (m_fields == null) {
				m_fields = new FieldCollection();
				IAttributeDefinition attributeDefinition = new DisconnectedAttributeDefinition("Label", typeof(string));
				// The attribute name given matches the TreeSearchResult property each column
				// reads.
				m_fields.Add(new ObjectListAttributeModel(attributeDefinition, this, "Label"));
				attributeDefinition = new DisconnectedAttributeDefinition("Path", typeof(string));
				m_fields.Add(new ObjectListAttributeModel(attributeDefinition, this, "Path"));
			}
			return m_fields;
		}

		public override System.Type ElementType
		{
			get
			{
				return typeof(TreeSearchResult);
			}
		}

		protected override object NewElement(object[] aarrayArgs)
		{
			return null;
		}

		FieldCollection m_fields;
	}
}
