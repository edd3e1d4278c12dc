using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange.Submodels
{
	public partial class DomainToDomainCollectionDataTransformation
	{
		/// <summary>
		/// Copies, within the same row, the sub-fields listed under the enumeration member that the
		/// source value selects (or under the "*" member when none matches).
		/// </summary>
		private void ImportSubEnumeratedFields(DataTransformationContext context, ICollectionFieldListManager sourceMgr, int sourceIndex,
			ICollectionFieldListManager listMgr, int targetIndex, object sourceValue, IDictionary fieldAttributes)
		{
			IList fields = DataExchangeBase.GetEnumMemberFields(fieldAttributes, sourceValue);
			for (int i = 0; fields != null && i < fields.Count; i++) {
				Pair column = (Pair)fields[i];
				string name = (column.First as string) ?? ((IField)column.First).Name;
				IDictionary attributes = (IDictionary)column.Second;
				IEditField targetField = (IEditField)listMgr.Field(name);
				ImportSubFieldBasic(context, sourceMgr, sourceMgr.Field(name), listMgr, targetField, sourceIndex, targetIndex,
					m_importer.GetDataTransformation(targetField, attributes), attributes);
			}
		}
	}
}
