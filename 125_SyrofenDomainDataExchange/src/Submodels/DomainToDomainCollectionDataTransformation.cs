/*
 * Transforms a collection field's value by copying each source row into a target row list. Each
 * listed column passes through its own data transformation. A member field of an enumerated field
 * reuses the element's existing list after emptying it; any other field gets a new empty list.
 */
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange.Submodels
{
	public partial class DomainToDomainCollectionDataTransformation : CollectionDataTransformationBase
	{
		public DomainToDomainCollectionDataTransformation(IField field, IDictionary fieldAttributes, DataExchangeBase importer)
			: base(field, fieldAttributes, importer)
		{
		}

		protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
		{
			ICollectionFieldListManager colFldMgr;
			ICollectionField colFld = (ICollectionField) m_field;
			IDomainField domFld = (IDomainField) m_field;

			// If the field is a member field of an enumerated field,
			//   empty the field before importing value
			if (domFld.FieldType.IsEnumeratedMemberField) {
				colFldMgr = (ICollectionFieldListManager) colFld.GetValue(context.ElementID);

				// Remove each of the items from the field
				for (int i = colFldMgr.Count - 1; i >= 0; i--) {
					colFldMgr.Delete(i);
				}
			} else {
				colFldMgr = colFld.GetEmptyCollectionFieldListManager();
			}

			ImportCollectionFieldBasic(context, (ICollectionFieldListManager)sourceValue, colFldMgr, m_fieldAttributes);
			return colFldMgr;
		}

		/// <summary>
		/// Columns come from the "fields" attribute as pairs of a column name and that column's
		/// attributes. Fields and transformations are looked up once; then each source row adds one
		/// target row and every column is copied into it. An empty source yields an empty list.
		/// </summary>
		private void ImportCollectionFieldBasic(DataTransformationContext context, ICollectionFieldListManager sourceMgr, ICollectionFieldListManager colFldMgr, IDictionary fieldAttributes)
		{
			IList fields = (IList)fieldAttributes["fields"];

			IEditField[] sourceFields = new IEditField[fields.Count];
			IField[] source = new IField[sourceFields.Length];
			IDataTransformation[] trans = new IDataTransformation[fields.Count];

			for (int i = 0; i < sourceFields.Length; i++) {
				Pair column = (Pair) fields[i];

				sourceFields[i] = (IEditField) colFldMgr.Field((string) column.First);
				source[i] = sourceMgr.Field((string) column.First);
				trans[i] = m_importer.GetDataTransformation(sourceFields[i], (IDictionary)column.Second);
			}

			for (int r=0; r < sourceMgr.Count; r++) {
				int targetRecordIndex = colFldMgr.Add();

				for (int c=0; c < sourceFields.Length; c++) {
					ImportSubFieldBasic(context, sourceMgr, source[c], colFldMgr, sourceFields[c], r, targetRecordIndex, trans[c], (IDictionary)((Pair)fields[c]).Second);
				}
			}
		}

		private void ImportSubFieldBasic(DataTransformationContext context, ICollectionFieldListManager sourceMgr, IField sourceField, ICollectionFieldListManager listMgr,
			IEditField field, int sourceIndex, int targetIndex, IDataTransformation transf, IDictionary fieldAttributes)
		{
			object sourceValue = sourceField.GetValue(sourceIndex);
			// The column transformation gets the source and target row indexes as its context, not
			// element IDs.
			object targetValue = transf.TransformValue(new DataTransformationContext(sourceIndex, targetIndex), sourceValue);

			field.SetValue(targetIndex, targetValue);

			// If this is an enumerated field we should additional stuff
			if (field.FieldDataType == FieldDataType.Enumerated) {
				ImportSubEnumeratedFields(context, sourceMgr, sourceIndex, listMgr, targetIndex, sourceValue, fieldAttributes);
			}
		}
	}
}
