/*
 * Stores, for each element ID, a table from alternative ID to a value or collection, and later
 * writes those values onto another element. AddElement and AddAlternativeData fill the nested
 * tables. SetValues walks one source element's entries: in each alternative it makes the target
 * record local, then writes the stored data through the supplied field, handing collection values
 * to SetCollection.
 */
using Syrofen.Support.Support;
using System;
using System.Collections;
using System.Data;
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Water
{
	public class AlternatorIdAlternativeMap
	{
		/// <summary>
		/// The outer key is an element ID; each value is a Hashtable from alternative ID to the
		/// stored object, which may be null.
		/// </summary>
		private Hashtable m_ElementMap = new Hashtable();

		public AlternatorIdAlternativeMap()
		{
		}

		public int Count
		{
			get
			{
				return m_ElementMap.Count;
			}
		}

		/// <summary>
		/// An element with no entries leaves everything unchanged. After the loop, the field's
		/// ActiveAlternativeID stays at the last alternative processed.
		/// </summary>
		public void SetValues(int fromElementID, int toElementID, int toDomType, IAlternativeField field, IAlternativeManager altMan)
		{
			Hashtable idAltMap = (Hashtable)m_ElementMap[fromElementID];
			if (idAltMap == null)
			{
				return;
			}
			IList altKeys = new ArrayList(idAltMap.Keys);
			for (int i = 0; i < altKeys.Count; i++)
			{
				int altID = (int)altKeys[i];
				field.ActiveAlternativeID = altID;
				IAlternative alt = (IAlternative)altMan.Element(altID);
				alt.AlternativeRecord(toDomType).MakeLocal(toElementID);
				// A null entry still makes the target record local but writes nothing.
				if (idAltMap[altID] != null)
				{
					object data = idAltMap[altID];
					if (data is ICollectionFieldListManager)
					{
						SetCollection((ICollectionFieldListManager)data, field, toElementID);
					}
					else
					{
						((IEditField)field).SetValue(toElementID, data);
					}
				}
			}
		}

		public void SetCollection(ICollectionFieldListManager fromCollection, IField collectionField, int toElementID)
		{
			int fromCollectionCount = fromCollection.Count;
			// An empty source leaves the target field untouched. Otherwise rows are appended to
			// the target's existing collection rather than replacing it.
			if (fromCollectionCount > 0)
			{
				ICollectionFieldListManager collectionFieldList = (ICollectionFieldListManager)collectionField.GetValue(toElementID);
				// Column names come from the source's DataTable, so the source must be an
				// InMemoryCollectionFieldListManagerBase; with three columns, only the third is
				// copied for each row.
				DataTable srcCollectionDataTable = ((InMemoryCollectionFieldListManagerBase)fromCollection).DataTable;
				ArrayList sourceFieldNames = new ArrayList();
				for (int i = 0; i < srcCollectionDataTable.Columns.Count; i++)
				{
					sourceFieldNames.Add(srcCollectionDataTable.Columns[i].ColumnName);
				}
				for (int i = 0; i < fromCollectionCount; i++)
				{
					// Skip Status & ID Fields Initially
					int newIndex = collectionFieldList.Add();
					for (int j = 2; j < sourceFieldNames.Count; j++)
					{
						string fieldName = (string)sourceFieldNames[j];
						IField srcFld = fromCollection.Field(fieldName);
						IField dstFld = collectionFieldList.Field(fieldName);
						((IEditField)dstFld).SetValue(newIndex, srcFld.GetValue(i));
					}
				}
				((IEditField)collectionField).SetValue(toElementID, collectionFieldList);
			}

			return;
		}

		public void AddElement(int elementID)
		{
			// Hashtable.Add throws ArgumentException when the element ID is already present.
			m_ElementMap.Add(elementID, new Hashtable());
		}

		public void AddAlternativeData(int elementID, int altID, object data)
		{
			Hashtable idAltMap;
			if (m_ElementMap.Contains(elementID))
			{
				idAltMap = (Hashtable)m_ElementMap[elementID];
			}
			else
			{
				idAltMap = new Hashtable();
				m_ElementMap.Add(elementID, idAltMap);
			}
			// The inner table is created on first use; a second entry for the same alternative of
			// one element throws.
			idAltMap.Add(altID, data);
		}
	}


}
