using System;
using System.Collections;

namespace Syrofen.Domain.DataExchange.Submodels
{
	/// <summary>
	/// Data transformation class for selection set fields.
	/// This checks the source selection sets 'SelectionSetElementIDs' field
	/// to ensure that the IDs have been imported into the target dataset.  This
	/// transformation should only be added once per element manager.  After the
	/// import only the IDs that were successfully imported will be contained in the
	/// field.
	/// </summary>
	public class DomainToDomainSelectionSetDataTransformation : DataTransformationBase
	{
		private bool m_isSelectionSetField = false;

		public DomainToDomainSelectionSetDataTransformation(Support.Support.IField field, IDictionary fieldAttributes, DataExchangeBase importer)
			: base(field, fieldAttributes, importer)
		{
			// The flag is set once here, so the field name comparison is case-sensitive and exact.
			m_isSelectionSetField = field.Name.Equals("SelectionSetElementIDs");
		}

		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
		{
			// This should only attempt to remap the element ids if this is the 'SelectionSetElementIDs' field.
			// This assumes that the 'selectionsetelementids' XML element attribute 'datatransformation' of 
			// 'DomainToDomainSelectionSetDataTransformation' is only specified once per element manager.

			if (m_isSelectionSetField && sourceValue != null && sourceValue != DBNull.Value) {
				Support.Support.HmIDCollection sourceIDs = (Support.Support.HmIDCollection) sourceValue;
				Support.Support.HmIDCollection targetIDs = new Support.Support.HmIDCollection(sourceIDs.Count);

				for (int i = 0; i < sourceIDs.Count; i++) {
					// An assigned ID of 0 means the source element was not imported, so that
					// reference is dropped. For example, source IDs {5, 9} with only 5 imported
					// become {newID(5)}.
					int newID = m_importer.GetAssignedIDForSourceID(sourceIDs[i]);
					if (newID != 0) {
						targetIDs.Add(newID);
					}
				}

				return targetIDs;
			} else {
				return sourceValue;
			}
		}
	}
}
