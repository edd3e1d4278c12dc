using System.Collections;

namespace Syrofen.Domain.DataExchange.Submodels
{
	/// <summary>
	/// When trying to export the lateral table from IDAHO shouldReferenceFlowLinks to SWMM it is desired to only export the valid
	/// lateral links.  A valid reference flow link is one that is reference flow link and one that will be exported to the SWMM
	/// submodel file.  The IDs are always mapped, however, this DataTransformationGroup filters invalid mappings so that they are not
	/// exported to the submodel.  This DataTransformationGroup also remaps the flow link IDs to be contiguous (i.e. In a submodel 
	/// if you have two links in your lateral table to reference location A and link 1 is referenceLink 100 and link to link is referenceLink 400
    /// 400 will be renamed 101.) 
	/// </summary>
	public class DomainToSubmodelReferencedIDDataTransformation : DataTransformationBase
	{
		public DomainToSubmodelReferencedIDDataTransformation(Support.Support.IField field, IDictionary fieldAttributes, DataExchangeBase importer)
			: base(field, fieldAttributes, importer)
		{
		}

		/// <summary>
		/// A referenced ID becomes the ID its element has in the submodel, or null when the element
		/// is not in it. On a collection, each row is copied with its referenced IDs mapped so.
		/// </summary>
		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
		{
			return TransformReferences(m_importer, m_field, sourceValue, true);
		}

		/// <summary>
		/// Maps a referenced ID, or the referenced-ID columns of every row of a collection. Rows
		/// whose reference is not in the submodel are kept with a null reference, or dropped when
		/// keepUnmapped is false.
		/// </summary>
		internal static object TransformReferences(DataExchangeBase importer, Support.Support.IField field, object sourceValue, bool keepUnmapped)
		{
			Syrofen.Domain.ICollectionFieldListManager sourceRows = sourceValue as Syrofen.Domain.ICollectionFieldListManager;
			if (sourceRows == null)
				return MapReference(importer, sourceValue);

			Syrofen.Domain.ICollectionFieldListManager targetRows = ((Syrofen.Domain.ICollectionField)field).GetEmptyCollectionFieldListManager();
			Support.Support.FieldCollection columns = targetRows.SupportedFields();
			for (int r = 0; r < sourceRows.Count; r++)
			{
				object[] values = new object[columns.Count];
				bool keep = true;
				for (int c = 0; c < columns.Count; c++)
				{
					values[c] = sourceRows.Field(columns[c].Name).GetValue(r);
					if (columns[c].FieldDataType == Support.Support.FieldDataType.Referenced)
					{
						values[c] = MapReference(importer, values[c]);
						keep &= keepUnmapped || values[c] != null;
					}
				}
				if (!keep)
					continue;
				int index = targetRows.Add();
				for (int c = 0; c < columns.Count; c++)
				{
					Support.Support.IEditField column = columns[c] as Support.Support.IEditField;
					if (column != null)
						column.SetValue(index, values[c]);
				}
			}
			return targetRows;
		}

		private static object MapReference(DataExchangeBase importer, object sourceValue)
		{
			if (sourceValue == null || sourceValue == System.DBNull.Value)
				return null;
			int assignedID = importer.GetAssignedIDForSourceID(System.Convert.ToInt32(sourceValue));
			return assignedID == 0 ? null : assignedID;
		}
	}
}
