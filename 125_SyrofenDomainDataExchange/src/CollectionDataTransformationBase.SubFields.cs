using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange {
	public abstract partial class CollectionDataTransformationBase {

		/// <summary>
		/// Copies, from the same source row, the fields listed under the enumeration member that
		/// the column's value selects (or under the "*" member when none matches).
		/// </summary>
		private void ImportSubEnumeratedFields( int index, IField enumTargetField, IDictionary enumFieldAttributes, object dataValue,
			object[] data, int columnIndex, IDictionary[] header, DataTransformationContext context, ICollectionFieldListManager colFldMgr ){

			IList fields=DataExchangeBase.GetEnumMemberFields(enumFieldAttributes, dataValue);
			for (int n=0; fields!=null && n<fields.Count; n++){
				Pair pair=(Pair)fields[n];
				IField subField=(pair.First as IField) ?? colFldMgr.Field((string)pair.First);
				IDictionary subFieldAttributes=(IDictionary)pair.Second;
				CopyValueBasic(index, subField, subFieldAttributes, m_importer.GetDataTransformation(subField, subFieldAttributes),
					data, columnIndex, header, context, colFldMgr);
			}
		}
	}
}
