/*
 * Keeps database tables, columns and foreign keys in step with the metadata rows in MetaDataCache
 * for field types attached to domain element types, whether keyed by an alternative type, an
 * enumerated type member or a parent collection. Adding flows from the Add overloads through
 * InternalAddEnumeratedMemberAttribute into InternalAddSupportedDomainElementType and
 * CreateAttributeColumn, with GetTableNameBasic choosing which physical table holds a field. When
 * an element type first gets record tables for an alternative type, AddRowsForNewAlternative fills
 * them and swaps RecordIDs in dependent data tables so existing child data stays attached. Removal
 * runs Delete and DropSupportedDomainElementType, which recurse into collection sub-fields and
 * enumerated member fields before dropping columns and tables. A per-instance name cache is filled
 * by GetName and emptied by SetName and Dispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Domain.DaoInterop;

namespace Syrofen.Domain.DataObjects.Dao
{
	/// <summary>
	/// Most public members forward to DomainElementFieldTypeDataBrokerPriv; the schema-changing
	/// members below work on Database directly and update MetaDataCache rows alongside.
	/// </summary>
	public class DaoDomainElementFieldTypeDataBroker : DaoFieldTypeDataBrokerBase, IDomainElementFieldTypeDataBroker
	{
        /// <summary>
        /// Maps field type ID to name; entries are added only in schema-edit mode or with no
        /// connection, and the whole map is cleared on rename and on dispose, so it never holds a
        /// stale name after SetName.
        /// </summary>
        private Dictionary<int, string> nameCache = new Dictionary<int, string>();

		public DaoDomainElementFieldTypeDataBroker(IDaoDataConnection dataConnection)
			: base(dataConnection)
		{
		}

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Cleared after the base has disposed, so any name cached during that call is also
            // discarded.
            nameCache.Clear();
        }

		/// <summary>
		/// Removes foreign keys whose primary table is an element type's alternative data table for
		/// this field's alternative type, keeping those pointing at the field's enumerated member
		/// tables, its collection tables and child element types' data tables. Relation names are
		/// collected first and dropped only after the scan finishes.
		/// </summary>
		public void CleanUpEnumeratedMembersDbSchema(int fieldTypeID)
		{
			// Member names are resolved once here because the same names are combined with every
			// supported element type below.
			HmIDCollection enumMemberIDs = GetEnumeratedTypeMemberIDs(fieldTypeID);
			string[] enumMemberNames = new string[enumMemberIDs.Count];
			for (int iDes = 0; iDes < enumMemberIDs.Count; iDes++)
			{
				enumMemberNames[iDes] = DataConnection.DomainElementEnumeratedTypeMemberDataBroker.GetName(enumMemberIDs[iDes]);
			}
			HmIDCollection supportedElementTypeIDs = SupportedDomainElementTypeIDs(fieldTypeID);
			// Used as a set of table names; the capacity is members times element types, e.g. 3
			// members on 2 element types gives 6 expected names.
			IDictionary recordTablesToPreserveSet = new System.Collections.Hashtable(enumMemberNames.Length * supportedElementTypeIDs.Count); //{ElemtName}{EnumName}Data -> true
			for (int iDet = 0; iDet < supportedElementTypeIDs.Count; iDet++)
			{
				string elementTypeName = DataConnection.DomainElementTypeDataBroker.GetName(supportedElementTypeIDs[iDet]);
				for (int iEn = 0; iEn < enumMemberNames.Length; iEn++)
				{
					string dataTableName = DaoAlternativeRecordDataBrokerBase.GetDomainEnumeratedTypeMemberTableName(elementTypeName, enumMemberNames[iEn]);
					recordTablesToPreserveSet[dataTableName] = true;
				}
			}
			// The alternative type name is needed to build each element type's base data table
			// name for comparison with a relation's primary table.
			string subtypedFieldName = DataConnection.AlternativeTypeDataBroker.GetName(GetAlternativeTypeID(fieldTypeID));
			ArrayList removedRelationNames = new ArrayList();
			// The relation array is read once; relations are not dropped inside this loop, so the
			// array stays consistent with what the loop walks.
			DaoRelation[] relations = Database.Relations;
			for (int iRel = 0; iRel < relations.Length; iRel++)
			{
				DaoRelation rel = relations[iRel];
				for (int iDet = 0; iDet < supportedElementTypeIDs.Count; iDet++)
				{
					// Resolved per relation and per element type; the base data table name is
					// rebuilt for each comparison.
					string elementTypeName = DataConnection.DomainElementTypeDataBroker.GetName(supportedElementTypeIDs[iDet]);
					string baseDataTableName = DaoGenericAlternativeRecordDataBroker.AlternativeDataTableName(elementTypeName, subtypedFieldName);
					// A relation is marked only when all three tests hold: it starts at this
					// element type's base data table, its foreign table is not an enumerated
					// member table to preserve, and it is not a collection or child data table.
					if (rel.PrimaryTableName == baseDataTableName && !recordTablesToPreserveSet.Contains(rel.ForeignTableName)
						&& !IsChildOrCollectionDataTable(rel.ForeignTableName, supportedElementTypeIDs[iDet], elementTypeName, subtypedFieldName))
					{
						// A relation matching more than one supported element type would be listed
						// more than once.
						removedRelationNames.Add(rel.Name);
					}
				}
			}
			for (int iRem = 0; iRem < removedRelationNames.Count; iRem++)
			{
				// Dropped by name after the scan so the relations array read above is not walked
				// while the schema changes.
				Database.DropForeignKey((string)removedRelationNames[iRem]);
			}
		}

		/// <summary>
		/// True when tableName is one of the element type's collection tables for this alternative
		/// type, or the alternative data table of any child element type returned by ChildIDs with
		/// true.
		/// </summary>
		private bool IsChildOrCollectionDataTable(string tableName, int domainElementTypeID, string elementTypeName, string alternativeTypeName)
		{
			// Called with an empty collection name, the helper yields a prefix such as
			// "Pipe_Design_", so every collection table of that element and alternative type
			// matches by ordinal prefix.
			if (tableName.StartsWith(GetCollectionAttributeTableName(elementTypeName, alternativeTypeName, string.Empty), StringComparison.Ordinal))
			{
				return true;
			}
			// Each child's data table name is built from the child's own name and compared by
			// exact string equality.
			HmIDCollection childIDs = DataConnection.DomainElementTypeDataBroker.ChildIDs(domainElementTypeID, true);
			foreach (int childID in childIDs)
			{
				if (tableName == DaoGenericAlternativeRecordDataBroker.AlternativeDataTableName(DataConnection.DomainElementTypeDataBroker.GetName(childID), alternativeTypeName))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Looks the collection field type up by name in the collection field type view; the value
		/// 0 is passed where typeId might be expected, so typeId has no effect on the result.
		/// </summary>
		public override int GetCollectionFieldTypeID(string name, int typeId)
		{
			return DomainElementFieldTypeDataBrokerPriv.GetCollectionFieldTypeID(MetaDataCache, CollectionFieldTypeDataView, name, 0);
		}

		/// <summary>
		/// Drops the physical column(s) or tables for the field type according to its kind, then
		/// removes the metadata through base.Delete, which runs last so the lookups above still
		/// find the field's rows.
		/// </summary>
		public override void Delete(int id)
		{
			// The name is read before any schema changes and reused for every column drop below.
			string name = GetName(id);
			DataConnection.DisconnectBrokers();

			// Only one-to-one references with a referenced element type carry a foreign key;
			// failure to drop it is traced, not rethrown, and deletion continues.
			if (GetFieldDataType(id) == FieldDataType.Referenced &&
				GetReferenceCardinality(id) == ReferenceCardinality.OneToOne &&
				GetReferencedElementType(id) != ReferencedElementType.None)
			{
				try
				{
					DropForeignKeys(id, GetReferencedTypeId(id), GetReferencedElementType(id));
				}
				catch (Exception ex)
				{//The relation won't exist if there are not values for the reference
					TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "Delete", ex);
				}
			}

			// Non-zero means this field belongs to a parent collection field type; the branch
			// below uses it only when the field is not a non-alternative field.
			bool isInCollection = GetCollectionFieldTypeParentID(id) != 0;
			// Non-alternative fields live as a column directly on the element type's own table,
			// which is named after the element type.
			if (IsNonAlternativeFieldType(id))
			{
				MetaDataCache.FieldTypeRow fieldTypeRow = MetaDataCache.FieldType.FindByFieldTypeID(id);
				// Takes the first modeling-element row; IsNonAlternativeFieldType just returned
				// true only when at least one such row exists, so index 0 is present.
				int domainElementTypeId = fieldTypeRow.GetModelingElementFieldTypeRows()[0].ElementTypeID;

				string tableName = DataConnection.DomainElementTypeDataBroker.GetName(domainElementTypeId);

				// The existence check lets a partly removed schema be deleted again without a
				// failure from DropColumn.
				if (FieldExists(Database, tableName, name))
				{
					DropColumn(Database, tableName, name);
				}
			}
			else if (isInCollection)
			{
				// The parent collection's supported element types decide which collection tables
				// hold this sub-field's column.
				int collectionFieldTypeId = GetCollectionFieldTypeParentID(id);
				HmIDCollection supportedDomainElementTypeIDs = SupportedDomainElementTypeIDs(collectionFieldTypeId);

				// Binary-serialized collections store their items inside a single column, so
				// sub-fields have no physical column and nothing is dropped.
				if (GetIsSerializedAsBinary(collectionFieldTypeId) == false)
				{
					DataConnection.DisconnectBrokers();

					for (int iET = 0; iET < supportedDomainElementTypeIDs.Count; iET++)
					{
						int domainElementTypeId = supportedDomainElementTypeIDs[iET];

						// GetTableName resolves through the element hierarchy, so a sub-field on
						// an inherited collection maps to the base type's collection table.
						string tableName = GetTableName(id, domainElementTypeId);
						if (TableExists(Database, tableName))
						{
							// make sure it's still there
							if (FieldExists(Database, tableName, name))
							{
								DropColumn(Database, tableName, name);
							}
						}
					}
				}
			}
			else
			{
				// alternative and domain specific attribute type
				int alternativeTypeID = GetAlternativeTypeID(id);
				// Resolved before DisconnectBrokers and before the recursive deletes below change
				// metadata.
				string alternativeTypeName = DataConnection.AlternativeTypeDataBroker.GetName(alternativeTypeID);
				HmIDCollection supportedDomainElementTypeIDs = SupportedDomainElementTypeIDs(id);
				DataConnection.DisconnectBrokers();
				// Collection fields first delete their sub-fields and their collection tables,
				// then fall through to drop the Count column from the data tables.
				if (GetFieldDataType(id) == FieldDataType.Collection)
				{
					// delete collection attributes for this 
					HmIDCollection collectionAttributeIds = FieldTypeIDsForCollectionFieldType(id);
					// first remove all the enum member sub-collections
					for (int iCAtr = collectionAttributeIds.Count - 1; iCAtr >= 0; iCAtr--)
					{
						// if we're left with an enum member collection in this list it's because it is of an enumerated type member (thus having a non-null parent) and it is *not* supported by the collection - so we skip it.
						if (GetEnumeratedTypeMemberParentID(collectionAttributeIds[iCAtr]) != 0)
						{
							// Walking backwards keeps indices valid while RemoveAt shifts later
							// entries; e.g. with IDs [10, 11, 12] where 11 has an enumerated
							// member parent, index 1 is removed and the loop continues at index 0.
							collectionAttributeIds.RemoveAt(iCAtr);
						}
					}
					for (int iCAtr = 0; iCAtr < collectionAttributeIds.Count; iCAtr++)
					{
						// Each remaining sub-field goes through this same Delete, so a nested
						// collection is handled by the same branches.
						Delete(collectionAttributeIds[iCAtr]);
					}
					for (int iET = 0; iET < supportedDomainElementTypeIDs.Count; iET++)
					{
						// drop collection tables
						string dataElementType = DataConnection.DomainElementTypeDataBroker.GetName(supportedDomainElementTypeIDs[iET]);
						// The collection table name uses GetName(id), which still resolves because
						// base.Delete has not yet run.
						string tableName = GetCollectionAttributeTableName(dataElementType, alternativeTypeName, GetName(id));
						if (TableExists(Database, tableName))
						{
							DropTable(Database, tableName);
						}
					}
				}

				for (int iET = 0; iET < supportedDomainElementTypeIDs.Count; iET++)
				{
					int domainElementTypeId = supportedDomainElementTypeIDs[iET];
					string dataElementType = DataConnection.DomainElementTypeDataBroker.GetName(domainElementTypeId);
					// For a collection this drops the column named after the field; the Count
					// column carries a different name and is handled as its own field type.
					string tableName = DaoGenericAlternativeRecordDataBroker.AlternativeDataTableName(dataElementType, alternativeTypeName);
					// make sure it's still there
					if (TableExists(Database, tableName) && FieldExists(Database, tableName, name))
					{
						DropColumn(Database, tableName, name);
					}
				}
			}
			// Metadata removal comes after all physical drops so earlier steps could still resolve
			// names and relations.
			base.Delete(id);
		}

		/// <summary>
		/// Drops the column of a non-alternative field from the element type's own table without
		/// checking that the column exists first.
		/// </summary>
		public void DropNonAlternativeFieldType(int fieldTypeID)
		{
			string fieldTypeName = GetName(fieldTypeID);

			// Filters the modeling-element rows by the field type ID and takes the first match;
			// with no matching row the [0] index throws.
			int domainElementTypeID = (int)MetaDataCache.ModelingElementFieldType.Select("FieldTypeID = " + fieldTypeID.ToString())[0]["ElementTypeID"];
			string domainElementTypeName = DataConnection.DomainElementTypeDataBroker.GetName(domainElementTypeID);

			DropColumn(Database, domainElementTypeName, fieldTypeName);
		}


		/// <summary>
		/// Returns the name from the cache when present; otherwise reads it from MetaDataCache and
		/// caches it only under the condition below.
		/// </summary>
		public override string GetName(int id)
		{
            string name;
            if (!nameCache.TryGetValue(id, out name))
            {
				name = DomainElementFieldTypeDataBrokerPriv.GetName(MetaDataCache, id);
                // In any other connection mode the name is read fresh each time, so renames made
                // elsewhere are seen.
                if (DataConnection == null || DataConnection.ConnectionMode == ConnectionMode.SchemaEdit)
                {
                    // Add is safe here because TryGetValue just reported the key missing.
                    nameCache.Add(id, name);
                }
            }
        	return name;
		}

		public int GetNonAlternativeFieldTypeId(string name, int domainElementTypeID)
		{
			return DomainElementFieldTypeDataBrokerPriv.GetNonAlternativeFieldTypeId(MetaDataCache, name, domainElementTypeID);
		}

		public int GetId(string name, int alternativeTypeId)
		{
			return DomainElementFieldTypeDataBrokerPriv.GetId(this, name, alternativeTypeId);
		}

		/// <summary>
		/// Renames the field in metadata and renames its column in every supported element type's
		/// table, then empties the name cache.
		/// </summary>
		public override void SetName(int id, string name)
		{
			string oldName;
			MetaDataCache.DomainElementFieldTypeRow fieldRow = DomainElementFieldTypeRowFor(id);
			if (fieldRow != null)
			{
				// The old name is kept to locate the existing column for RenameField.
				oldName = fieldRow.Name;
				fieldRow.Name = name;
			}
			else
			{
				// must be a subtype
				MetaDataCache.CollectionFieldTypeRow subTypedFieldRow = MetaDataCache.CollectionFieldType.FindByCollectionFieldTypeID(id);
				// Neither a domain element field row nor a collection field row exists, so the ID
				// is rejected with a localized message.
				if (subTypedFieldRow == null)
				{
					throw new ApplicationException(TextManager.Current["ex_InvalidAttributeSubTypeID"]);
				}
				oldName = subTypedFieldRow.Name;
				subTypedFieldRow.Name = name;
				// switch id to the parent field type to avoid duplicate fields - if there are duplicate fields
				// the table rename below with throw an exception that the column name has been aleady used
				// duplication of column names will give a rename error
				int parentFieldTypeId = subTypedFieldRow.FieldTypeRow.CollectionFieldTypeID;
				// From here id is the parent collection field type; the supported element types
				// and table names below come from the parent, not the sub-field.
				id = parentFieldTypeId;
			}
			HmIDCollection supportedDomainElementTypeIDs = SupportedDomainElementTypeIDs(id);
			for (int iET = 0; iET < supportedDomainElementTypeIDs.Count; iET++)
			{
				string tableName = GetTableName(id, supportedDomainElementTypeIDs[iET]);
				// RenameField is called once per supported element type; a type that maps to the
				// same table as another would be renamed twice.
				RenameField(Database, tableName, oldName, name);
			}
            // The whole cache is cleared rather than one entry, because id may have been switched
            // to the parent above.
            nameCache.Clear();
		}

		/// <summary>
		/// A field is non-alternative when its field type row has any modeling-element rows; a
		/// missing row yields false instead of throwing.
		/// </summary>
		public bool IsNonAlternativeFieldType(int fieldTypeID)
		{
			MetaDataCache.FieldTypeRow row = MetaDataCache.FieldType.FindByFieldTypeID(fieldTypeID);
			return row != null && row.GetModelingElementFieldTypeRows().Length != 0;
		}

		public bool NonAlternativeFieldTypeExists(int fieldTypeID, int domainElementTypeID, bool includeHierarchy, out int baseDomainElementTypeID)
		{
			return DomainElementFieldTypeDataBrokerPriv.NonAlternativeFieldTypeExists(MetaDataCache, fieldTypeID, domainElementTypeID, includeHierarchy, out baseDomainElementTypeID);
		}

		public bool NonAlternativeFieldTypeExists(string name, int domainElementTypeID, bool includeHierarchy)
		{
			return DomainElementFieldTypeDataBrokerPriv.NonAlternativeFieldTypeExists(MetaDataCache, name, domainElementTypeID, includeHierarchy);
		}

		/// <summary>
		/// The trailing 0 is passed through unchanged to the shared helper for every call from this
		/// class.
		/// </summary>
		public int GetAlternativeTypeID(int fieldTypeID)
		{
			return DomainElementFieldTypeDataBrokerPriv.GetAlternativeTypeID(this, fieldTypeID, 0);
		}

		public bool Exists(int attributeTypeID, int alternativeTypeID)
		{
			return DomainElementFieldTypeDataBrokerPriv.Exists(MetaDataCache, attributeTypeID, alternativeTypeID);
        }

		/// <summary>
		/// Defaults to not searching parent element types.
		/// </summary>
		public bool SupportsFieldType(int fieldTypeID, int domainElementTypeID)
		{
			return SupportsFieldType(fieldTypeID, domainElementTypeID, false);
		}

		public bool SupportsFieldType(int fieldTypeID, int domainElementTypeID, bool includeParentTypes)
		{
			return DomainElementFieldTypeDataBrokerPriv.SupportsFieldType(this, fieldTypeID, domainElementTypeID, includeParentTypes);
		}

		/// <summary>
		/// DisconnectBrokers and the column creation happen inside
		/// InternalAddNonAlternativeFieldType.
		/// </summary>
		public int AddNonAlternativeFieldType(string name, int domainElementTypeID, FieldDataType type)
		{
			return InternalAddNonAlternativeFieldType(name, domainElementTypeID, type);
		}

		/// <summary>
		/// Defaults to non-binary storage and, through the next overload, to no shared enumerated
		/// members.
		/// </summary>
		public int Add(string name, int alternativeTypeID, FieldDataType type)
		{
			return Add(name, alternativeTypeID, type, false);
		}

		public int Add(string name, int alternativeTypeID, FieldDataType type, bool serializeAsBinary)
		{
            return Add(name, alternativeTypeID, type, serializeAsBinary, new HmIDCollection());
		}

		public int Add(string name, int alternativeTypeID, FieldDataType type, bool serializeAsBinary, HmIDCollection sharedEnumMembers)
		{
			// Plain fields are added with the null enumerated member ID and no collection parent,
			// so they attach directly to the alternative type.
			return InternalAddEnumeratedMemberAttribute(name, alternativeTypeID, type, DataConnection.DomainElementEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID, 0, sharedEnumMembers, serializeAsBinary);
		}

		/// <summary>
		/// Adds a field scoped to an enumerated type member, optionally inside a collection; no
		/// shared members are given.
		/// </summary>
		public int AddEnumeratedMemberFieldType(string name, int alternativeTypeID, FieldDataType type, int enumeratedTypeMemberID, int collectionAttributeParentID, bool serializeAsBinary)
		{
			return InternalAddEnumeratedMemberAttribute(name, alternativeTypeID, type, enumeratedTypeMemberID, collectionAttributeParentID, new HmIDCollection(), serializeAsBinary);
		}

		public HmIDCollection FieldTypeIDs(int alternativeTypeID)
		{
			return DomainElementFieldTypeDataBrokerPriv.FieldTypeIDs(this, alternativeTypeID);
		}

		public int AddFieldTypeForCollection(string name, int alternativeTypeID, FieldDataType type, int collectionAttributeParentID)
		{
			// A field added to a collection takes the collection's binary setting;
			// InternalAddEnumeratedMemberAttribute enforces the same for a binary parent.
			return InternalAddEnumeratedMemberAttribute(name, alternativeTypeID, type, DataConnection.DomainElementEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID, collectionAttributeParentID, new HmIDCollection(), GetIsSerializedAsBinary(collectionAttributeParentID));
		}

		public HmIDCollection FieldTypeIDs(int alternativeTypeID, int domainElementTypeID)
		{
			return FieldTypeIDs(alternativeTypeID, domainElementTypeID, false);
		}

		public HmIDCollection FieldTypeIDs(int alternativeTypeID, int domainElementTypeID, bool ignoreProductFiltering)
		{
			return DomainElementFieldTypeDataBrokerPriv.FieldTypeIDs(this, alternativeTypeID, domainElementTypeID, ignoreProductFiltering);
		}

		public HmIDCollection FieldTypeIDsForDomainElementType(int domainElementTypeID)
		{
			return DomainElementFieldTypeDataBrokerPriv.FieldTypeIDsForDomainElementType(this, domainElementTypeID);
		}

		public HmIDCollection NonAlternativeFieldTypeIDs(int domainElementTypeID)
		{
			return DomainElementFieldTypeDataBrokerPriv.NonAlternativeFieldTypeIDs(this, domainElementTypeID);
		}

		/// <summary>
		/// Only fields without an enumerated member parent may be attached directly to an element
		/// type; sub-typed fields reach element types through their member instead.
		/// </summary>
		public void AddSupportedDomainElementType(int domainElementTypeID, int domainElementFieldTypeID)
		{
			if (GetEnumeratedTypeMemberParentID(domainElementFieldTypeID) != DataConnection.DomainElementEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID)
			{
				throw new ApplicationException(TextManager.Current["ex_CannotAddSubTypedAttributeToDomainElementType"]);
			}
			DataConnection.DisconnectBrokers();
			InternalAddSupportedDomainElementType(domainElementTypeID, domainElementFieldTypeID);
			DataConnection.DisconnectBrokers();
		}

		public void DropSupportedDomainElementType(int domainElementTypeID, int domainElementFieldTypeID)
		{
			// The metadata row is removed first when present; the physical cleanup below runs even
			// if it was absent.
			MetaDataCache.SupportedDomainElementTypeRow row = SupportedDomainElementTypeRowFor(domainElementTypeID, domainElementFieldTypeID);
			if (row != null)
			{
				MetaDataCache.SupportedDomainElementType.RemoveSupportedDomainElementTypeRow(row);
			}
			// Names are resolved before DisconnectBrokers and before the recursive calls below
			// change metadata.
			int alternativeTypeID = GetAlternativeTypeID(domainElementFieldTypeID);
			string domainElementTypeName = DataConnection.DomainElementTypeDataBroker.GetName(domainElementTypeID);
			string alternativeTypeName = DataConnection.AlternativeTypeDataBroker.GetName(alternativeTypeID);

			DataConnection.DisconnectBrokers();

			// The foreign key for a one-to-one reference is dropped before its column, since the
			// column cannot be removed while the relation uses it.
			if (GetFieldDataType(domainElementFieldTypeID) == FieldDataType.Referenced &&
				GetReferenceCardinality(domainElementFieldTypeID) == ReferenceCardinality.OneToOne)
			{
				string referenceFieldName = GetName(domainElementFieldTypeID);
				DropForeignKey(ChildTableName(domainElementFieldTypeID, GetReferencedTypeId(domainElementFieldTypeID), GetReferencedElementType(domainElementFieldTypeID)), GetTableName(domainElementFieldTypeID, domainElementTypeID), referenceFieldName);
			}

			switch (GetFieldDataType(domainElementFieldTypeID))
			{
				case FieldDataType.Collection:
					{
						// Each sub-field is detached from this element type recursively before the
						// collection's own table is dropped.
						HmIDCollection subAttributes = FieldTypeIDsForCollectionFieldType(domainElementFieldTypeID);
						for (int iCol = 0; iCol < subAttributes.Count; iCol++)
						{
							DropSupportedDomainElementType(domainElementTypeID, subAttributes[iCol]);
						}
						// Built from this element type's own name, not a hierarchy parent's.
						string dataTableName = GetCollectionAttributeTableName(domainElementTypeName, alternativeTypeName, GetName(domainElementFieldTypeID));
						DropCollectionAttributeTable(Database, dataTableName);
					}
					break;
				case FieldDataType.Enumerated:
					{
						// For each member, every field the member supports is detached first, then
						// the member's table for this element type is dropped.
						HmIDCollection enumIDs = GetEnumeratedTypeMemberIDs(domainElementFieldTypeID);
						IEnumeratedTypeMemberDataBroker enumeratedTypeMemberDataBroker = DataConnection.DomainElementEnumeratedTypeMemberDataBroker;
						for (int iEnum = 0; iEnum < enumIDs.Count; iEnum++)
						{
							string enumTypeName = enumeratedTypeMemberDataBroker.GetName(enumIDs[iEnum]);
							HmIDCollection supportedFieldIDs = DataConnection.DomainElementEnumeratedTypeMemberDataBroker.SupportedFieldTypeIDs(enumIDs[iEnum]);
							for (int iSup = 0; iSup < supportedFieldIDs.Count; iSup++)
							{
								DropSupportedDomainElementType(domainElementTypeID, supportedFieldIDs[iSup]);
							}
							DaoGenericAlternativeRecordDataBroker.DropDomainEnumeratedTypeMemberTable(Database, domainElementTypeName, enumTypeName);
						}
					}
					break;
			}

			string name;
			// The element type's own table is tried first; if it does not exist the hierarchy
			// lookup gives the base type's table that actually holds the column.
			string tableName = GetTableNameBasic(domainElementFieldTypeID, domainElementTypeID, false);
			if (!TableExists(Database, tableName))
			{
				tableName = GetTableNameBasic(domainElementFieldTypeID, domainElementTypeID, true);
			}
			name = GetName(domainElementFieldTypeID);
			if (TableExists(Database, tableName) && FieldExists(Database, tableName, name))
			{
				// Referenced columns are isolated before being dropped; other types are dropped
				// directly.
				if (GetFieldDataType(domainElementFieldTypeID) == FieldDataType.Referenced)
				{
					IsolateField(Database, tableName, name);
				}
				DropColumn(Database, tableName, name);
			}

			// With inherited support counted, the alternative type is no longer supported at all,
			// so this type's alternative record tables go; records are first copied down to
			// children that still support it directly.
			if (!IsSupportedAlternativeType(alternativeTypeID, domainElementTypeID, false))
			{
				int superParentDomainElementTypeID = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(domainElementTypeID, alternativeTypeID);
				string superParentDomainElementTypeName = DataConnection.DomainElementTypeDataBroker.GetName(superParentDomainElementTypeID);

				HmIDCollection childDomainElementTypeIDs = DataConnection.DomainElementTypeDataBroker.ChildIDs(domainElementTypeID, false);
				// Children are handled before DropAlternativeRecordTables so they can still read
				// rows from the super parent's record table.
				CopyRecordTableBeforeDropingItIfNeeded(childDomainElementTypeIDs, alternativeTypeID, superParentDomainElementTypeName);

				DaoGenericAlternativeRecordDataBroker.DropAlternativeRecordTables(Database, domainElementTypeName, alternativeTypeName, superParentDomainElementTypeName);
			}
			else if (!IsSupportedAlternativeType(alternativeTypeID, domainElementTypeID, true))
			{
				// Reached when the type still inherits the alternative type but no longer supports
				// it directly, so only its own data table is dropped.
				if (TableExists(Database, tableName))
				{
					DropTable(Database, tableName);
				}
			}
		}

		public HmIDCollection SupportedDomainElementTypeIDs(int domainElementFieldTypeID)
		{
			return DomainElementFieldTypeDataBrokerPriv.SupportedDomainElementTypeIDs(this, domainElementFieldTypeID);
		}

		/// <summary>
		/// Public table lookup always resolves through the element hierarchy.
		/// </summary>
		public string GetTableName(int fieldTypeID, int domainElementTypeID)
		{
			return GetTableNameBasic(fieldTypeID, domainElementTypeID, true);
		}

		/// <summary>
		/// Moves a field out of an enumerated member's table into the table the member's owning
		/// field lives in, keeping values tied to the same keys, then clears its member parent.
		/// </summary>
		public void RefactorSubEnumFieldTypeToNonEnumerated(int fieldTypeID, int alternativeTypeID)
		{
			int subTypedFieldTypeParentID = GetEnumeratedTypeMemberParentID(fieldTypeID);
			// The member's owning field decides where the column goes: its own data table, or its
			// parent collection's table when it has one.
			int parentFieldTypeID = DataConnection.DomainElementEnumeratedTypeMemberDataBroker.GetFieldTypeID(subTypedFieldTypeParentID);

			// Holds the field types supported by the member; only its count is used below.
			HmIDCollection supportedDomainElementTypeIDs = DataConnection.DomainElementEnumeratedTypeMemberDataBroker.SupportedFieldTypeIDs(subTypedFieldTypeParentID);
			int subTypedCollectionFieldTypeParentID = GetCollectionFieldTypeParentID(parentFieldTypeID);
			string colTypeID;
			int attributeTypeIDToRefactorInto;
			if (subTypedCollectionFieldTypeParentID == 0)
			{
				// Member tables of non-collection fields join their parent table on RecordID;
				// collection tables join on ItemID.
				colTypeID = "RecordID";
				attributeTypeIDToRefactorInto = parentFieldTypeID;
			}
			else
			{
				colTypeID = "ItemID";
				attributeTypeIDToRefactorInto = subTypedCollectionFieldTypeParentID;
			}
			string columnName = GetName(fieldTypeID);
			FieldDataType fieldType = GetFieldDataType(fieldTypeID);

			// Non-binary collection fields own whole tables and are left in place; only a trace
			// line is written before returning.
			if (fieldType == FieldDataType.Collection && GetIsSerializedAsBinary(fieldTypeID) == false)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "RefactorSubEnumFieldTypeToNonEnumerated", "Collection-refactoring not supported at this time: " + columnName);
                return;
			}

			int textLength = GetTextLength(fieldTypeID);
			object defaultValue = GetDefaultValue(fieldTypeID);
			// Element types are taken from the target field, so each one's source and target table
			// can be resolved separately.
			HmIDCollection domainElementTypeIDs = SupportedDomainElementTypeIDs(attributeTypeIDToRefactorInto);
			MetaDataCache.FieldTypeRow subTypedFieldTypeRow;
			for (int iSupTyp = 0; iSupTyp < domainElementTypeIDs.Count; iSupTyp++)
			{
				int domainElementTypeID = domainElementTypeIDs[iSupTyp];
				string tableName = GetTableName(fieldTypeID, domainElementTypeID);
				string targetTableName = GetTableName(attributeTypeIDToRefactorInto, domainElementTypeID);
				
				// This moves the column with all the values intact, 
				// and the values are tied to the records accordingly.
				MoveColumn(Database, tableName, targetTableName, columnName, fieldType, textLength, defaultValue, "RecordID", colTypeID);


				// With exactly one supported field type, the member table would be left with only
				// its key after the move, so it is dropped.
				if (supportedDomainElementTypeIDs.Count == 1)
				{//We delete the empty datatable.  If we left the table without the enum attribute column, the erd would fail to build.
					DropTable(Database, tableName);
				}
			}
			subTypedFieldTypeRow = MetaDataCache.FieldType.FindByFieldTypeID(fieldTypeID);
			// Cleared after all moves so GetTableName above still resolved the member table as the
			// source.
			subTypedFieldTypeRow.EnumeratedTypeMemberParentID = 0;
		}

		public override void SetLabel(int id, string label)
		{
			base.SetLabel(id, label);
			// The base label is set first, then the shared helper applies it with the fixed
			// trailing 0.
			DomainElementFieldTypeDataBrokerPriv.SetLabel(this, id, label, 0);
		}

        /// <summary>
        /// Adds a binary column for the collection in each supported element type's table, then
        /// rewrites every local record's collection value as a serialized blob and refreshes its
        /// Count.
        /// </summary>
        protected override void UpdateCollectionFieldTypeIntoBinary(int fieldTypeId)
        {
            int alternativeTypeID = GetAlternativeTypeID(fieldTypeId);
            string alternativeTypeName = DataConnection.AlternativeTypeDataBroker.GetName(alternativeTypeID);

            HmIDCollection elementIds = SupportedDomainElementTypeIDs(fieldTypeId);

            int enumeratedTypeMemberID = GetEnumeratedTypeMemberParentID(fieldTypeId);

            for (int iDom = 0; iDom < elementIds.Count; iDom++)
            {
                string elementTypeName = DataConnection.DomainElementTypeDataBroker.GetName(elementIds[iDom]);
                // A field with an enumerated member parent lives in that member's table for the
                // element type; otherwise it lives in the alternative data table.
                string tableName = enumeratedTypeMemberID != 0
                                       ? DaoAlternativeRecordDataBrokerBase.GetDomainEnumeratedTypeMemberTableName(
                                           elementTypeName,
                                           DataConnection.DomainElementEnumeratedTypeMemberDataBroker.GetName(
                                               enumeratedTypeMemberID))
                                       : DaoGenericAlternativeRecordDataBroker.AlternativeDataTableName(
                                           elementTypeName,
                                           alternativeTypeName);

                // The final true requests binary storage, so CreateAttributeColumn adds a text
                // column rather than a collection table.
                CreateAttributeColumn(tableName, elementIds[iDom], fieldTypeId, elementTypeName, alternativeTypeName, true);
            }

            // The Count field is found by name: the collection's name followed by "Count", e.g.
            // "Readings" gives "ReadingsCount".
            int collectionFieldId = GetId(GetName(fieldTypeId) + "Count", alternativeTypeID);
            // Only data sets of the active data set type are rewritten.
            HmIDCollection domainDataSetIds = DataConnection.DomainDataSetDataBroker.DomainDataSetIDs(DataConnection.ActiveDataSetTypeID);

            for (int iDom = 0; iDom < elementIds.Count; iDom++)
            {
                IAlternativeRecordDataBroker altDb = DataConnection.AlternativeRecordDataBroker(alternativeTypeID, elementIds[iDom]);

                for (int iDst = 0; iDst < domainDataSetIds.Count; iDst++)
                {
                    HmIDCollection doms = DataConnection.DomainElementManagerDataBroker(elementIds[iDom]).ElementIDs(domainDataSetIds[iDst]);
                    HmIDCollection alts = DataConnection.AlternativeManagerDataBroker(alternativeTypeID).ElementIDs(domainDataSetIds[iDst]);

                    for (int iEl = 0; iEl < doms.Count; iEl++)
                    {
                        for (int iAlt = 0; iAlt < alts.Count; iAlt++)
                        {
                            // Inherited records are skipped; only records stored locally for that
                            // element and alternative are converted.
                            if (altDb.IsRecordLocal(doms[iEl], alts[iAlt]))
                            {
                                object collectionCountValue = altDb.GetValue(doms[iEl], alts[iAlt], collectionFieldId);
                                // A missing, non-integer or zero count means there is no
                                // collection data to serialize.
                                if (collectionCountValue is int && (int)collectionCountValue > 0)
                                {
                                    // Read from the existing collection storage before the binary
                                    // column is written, then both the blob and a count taken from
                                    // its row total are stored.
                                    DataTable value = altDb.GetCollectionValue(doms[iEl], alts[iAlt], fieldTypeId);

                                    // Update collection.
                                    altDb.SetValue(doms[iEl], alts[iAlt], fieldTypeId, DataLibrary.SerializeCollectionValue(value));

                                    // Update collection count.
                                    altDb.SetValue(doms[iEl], alts[iAlt], collectionFieldId, value.Rows.Count);
                                }
                            }
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Applies a new default value to the field's column in every supported element type's
		/// table.
		/// </summary>
		protected override void ChangeDefaultValue(int id, object value)
		{
			string name = GetName(id);
			FieldDataType type = GetFieldDataType(id);
			int enumID = GetEnumeratedTypeMemberParentID(id);

			DataConnection.DisconnectBrokers();

			// Fields without an enumerated member go through GetTableName; member fields always
			// target the member's table for each element type.
			if (enumID == DataConnection.DomainElementEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID)
			{
				int alternativeTypeID = GetAlternativeTypeID(id);
				string alternativeTypeName = DataConnection.AlternativeTypeDataBroker.GetName(alternativeTypeID);
				HmIDCollection supportedDomainElementTypeIDs = SupportedDomainElementTypeIDs(id);

				for (int iET = 0; iET < supportedDomainElementTypeIDs.Count; iET++)
				{
					int domainElementTypeId = supportedDomainElementTypeIDs[iET];
					string tableName = GetTableName(id, domainElementTypeId);

					ChangeColumnDefaultValue(Database, tableName, name, type, GetTextLength(id), value);
				}
			}
			else
			{
				string enumName = DataConnection.DomainElementEnumeratedTypeMemberDataBroker.GetName(enumID);
				// Uses the connection's field type broker rather than this instance, to get the
				// supported element types.
				HmIDCollection domainElementTypeIDs = DataConnection.DomainElementFieldTypeDataBroker.SupportedDomainElementTypeIDs(id);

				for (int i = 0; i < domainElementTypeIDs.Count; i++)
				{
					int domainElementTypeId = domainElementTypeIDs[i];
					string domainElementTypeName = DataConnection.DomainElementTypeDataBroker.GetName(domainElementTypeId);
					string tableName = DaoAlternativeRecordDataBrokerBase.GetDomainEnumeratedTypeMemberTableName(domainElementTypeName, enumName);
					ChangeColumnDefaultValue(Database, tableName, name, type, GetTextLength(id), value);
				}
			}
		}

		/// <summary>
		/// Changes the column type in each table holding the field; a collection sub-field uses the
		/// element types supported by its parent collection.
		/// </summary>
		protected override void ChangeFieldDataType(int id, FieldDataType type)
		{
			string name = GetName(id);

			int alternativeTypeID = GetAlternativeTypeID(id);
			string alternativeTypeName = DataConnection.AlternativeTypeDataBroker.GetName(alternativeTypeID);

			int parentHmId = GetCollectionFieldTypeParentID(id);
			int enumMemberID = GetEnumeratedTypeMemberParentID(id);

			HmIDCollection domainElementTypeIDs = SupportedDomainElementTypeIDs(parentHmId != 0 ? parentHmId : id);

			foreach (int domElemTypeId in domainElementTypeIDs)
			{
				string domainElementTypeName = DataConnection.DomainElementTypeDataBroker.GetName(domElemTypeId);

				string tableName;
				// Table choice order: enumerated member table first, then the alternative data
				// table for a top-level field, otherwise the parent collection's table.
				if (enumMemberID != DataConnection.DomainElementEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID)
				{
					tableName = DaoAlternativeRecordDataBrokerBase.GetDomainEnumeratedTypeMemberTableName(domainElementTypeName, DataConnection.DomainElementEnumeratedTypeMemberDataBroker.GetName(enumMemberID));
				}
				else if (parentHmId == 0)
				{
					tableName = DaoGenericAlternativeRecordDataBroker.AlternativeDataTableName(domainElementTypeName, alternativeTypeName);
				}
				else
				{
					tableName = GetCollectionAttributeTableName(domainElementTypeName, alternativeTypeName, GetName(parentHmId));
				}

				ChangeColumnDataType(Database, tableName, name, type, GetTextLength(id));
			}
		}

		/// <summary>
		/// Returns one table name per supported element type, in the order
		/// SupportedDomainElementTypeIDs gives them.
		/// </summary>
		protected override string[] ParentTableNames(int attributeTypeID)
		{
			int altId = GetAlternativeTypeID(attributeTypeID);
			string alternativeTypeName = DataConnection.AlternativeTypeDataBroker.GetName(altId);
			HmIDCollection domainElementTypeIDs = SupportedDomainElementTypeIDs(attributeTypeID);
			string[] names = new string[domainElementTypeIDs.Count];
			for (int i = 0; i < domainElementTypeIDs.Count; i++)
			{
				names[i] = GetTableName(attributeTypeID, domainElementTypeIDs[i]);
			}
			return names;
		}

		protected override IEnumeratedTypeMemberDataBroker EnumeratedTypeMemberDataBroker
		{
			get { return DataConnection.DomainElementEnumeratedTypeMemberDataBroker; }
		}

		/// <summary>
		/// Picks the physical table for a field on an element type; includeHierarchy makes the
		/// element part come from the base type that supports the field, and an ID of 0 falls back
		/// to the element type itself.
		/// </summary>
		private string GetTableNameBasic(int fieldTypeID, int domainElementTypeID, bool includeHierarchy)
		{
			string tableName;

			int enumTypeMemberID = GetEnumeratedTypeMemberParentID(fieldTypeID);
			int parentFieldTypeID = GetCollectionFieldTypeParentID(fieldTypeID);
			int nullSubTypedFieldTypeParentID = DataConnection.DomainElementEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID;

			// Without hierarchy the element type itself names the table; e.g. a field declared on
			// Base and asked for Child gives the Base table with hierarchy and the Child table
			// without.
			int superParentID = (includeHierarchy) ? DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingFieldTypeID(domainElementTypeID, fieldTypeID) : domainElementTypeID;
			string name = DataConnection.DomainElementTypeDataBroker.GetName((superParentID == 0) ? domainElementTypeID : superParentID);
			string alternativeTypeName = DataConnection.AlternativeTypeDataBroker.GetName(GetAlternativeTypeID(fieldTypeID));

			FieldDataType fieldDataType = GetFieldDataType(fieldTypeID);


			// A non-binary collection owns its own table, always named after the given element
			// type, not the hierarchy parent.
			if (fieldDataType == FieldDataType.Collection && GetIsSerializedAsBinary(fieldTypeID) == false)
			{
				string domainElementTypeName = DataConnection.DomainElementTypeDataBroker.GetName(domainElementTypeID);
				tableName = GetCollectionAttributeTableName(domainElementTypeName, alternativeTypeName, GetName(fieldTypeID));
			}
			else if (parentFieldTypeID != 0 && enumTypeMemberID == nullSubTypedFieldTypeParentID)
			{
				// A collection sub-field resolves its base type from the parent collection, since
				// that field decides which type holds the collection table.
				superParentID = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingFieldTypeID(domainElementTypeID, parentFieldTypeID);
				name = DataConnection.DomainElementTypeDataBroker.GetName((superParentID == 0) ? domainElementTypeID : superParentID);

				tableName = GetCollectionAttributeTableName(name, alternativeTypeName, GetName(parentFieldTypeID));
			}
			else if (enumTypeMemberID == nullSubTypedFieldTypeParentID)
			{
				// Plain alternative fields live in the alternative data table of the resolved
				// type.
				tableName = DaoGenericAlternativeRecordDataBroker.AlternativeDataTableName(name, alternativeTypeName);
			}
			else
			{
				// Remaining case: the field belongs to an enumerated member, so it sits in that
				// member's table.
				string enumeratedMemberName = DataConnection.DomainElementEnumeratedTypeMemberDataBroker.GetName(enumTypeMemberID);
				tableName = DaoAlternativeRecordDataBrokerBase.GetDomainEnumeratedTypeMemberTableName(name, enumeratedMemberName);
			}
			return tableName;
		}

		/// <summary>
		/// Makes RecordID of the given table an autonumber, dropping and later restoring every
		/// relation touching the table, and rebuilding the table when ALTER COLUMN fails.
		/// </summary>
		private void ChangeDataTableRecordIDFieldTypeToAutoNumber(string dataTableName)
		{
			if (TableExists(Database, dataTableName))
			{
				DaoRelation[] rels = Database.Relations;
				// Sized for the worst case; only the first removedRelCount entries are filled.
				string[][] removedRels = new string[rels.Length][];
				int removedRelCount = 0;

				// Remove relations before changing the RecordID field type.
				DataConnection.DisconnectBrokers();
				for (int i = rels.Length - 1; i >= 0; --i)
				{
					DaoRelation rel = rels[i];

					if (rel.PrimaryTableName == dataTableName || rel.ForeignTableName == dataTableName)
					{
						// Each relation is saved as name, primary table, primary field, foreign
						// table, foreign field and attributes as text so it can be recreated after
						// the change.
						removedRels[removedRelCount++] = new string[]
                                              {
                                                  rel.Name,
                                                  rel.PrimaryTableName,
                                                  rel.Fields[0].Name,
                                                  rel.ForeignTableName,
                                                  rel.Fields[0].ForeignName,
                                                  rel.Attributes.ToString(),
                                              };
					}
				}

				for (int i = 0; i < removedRelCount; i++)
				{
					// Relations are dropped in the order saved; the column change below needs them
					// gone.
					Database.DropForeignKey(removedRels[i][0]);
				}
				// COUNTER is the Jet SQL autonumber type.
				try
				{
                    // We alter the table to change the data type of the RecordID field.  There is a change here that DAO will not allow this ALTER TABLE. If
                    // it does not, we recreate the table to get that effect.  There is no other way to do this.
					Database.Execute(String.Format(CultureInfo.InvariantCulture, "ALTER TABLE `{0}` ALTER COLUMN `RecordID` COUNTER;", dataTableName)); 
				}
				catch (Exception)
				{
                    // We were unable to alter the RecordID field type -> we recreate the table.  We cannot drop it with the ALTER TABLE
                    // command because we get this dreaded msg "Record(s) cannot be read; no read permission on XXXXX".

                    // 1. we rename the current original table to recordsDataOld
                    // 2. we create a new table called recordsData (with RecordID as an autonumber)
                    // 3. we iterate the original table and move all the records with given RecordID
                    // 4. we drop the original
                    string tempTableName = String.Format(CultureInfo.InvariantCulture, "{0}Old", dataTableName);
                    // The original is kept under the name with "Old" appended until all rows are
                    // copied.
                    Database.RenameTable(dataTableName, tempTableName);
                    // The fresh table gets an autonumber RecordID from the shared create query;
                    // the remaining columns are added next.
                    Database.Execute(DaoGenericAlternativeRecordDataBroker.CreateDataTableQueryText(dataTableName, false));

                    using (DaoRecordset oldRecords = Database.OpenTable(tempTableName))
                    {
                        // Some data tables may not have all of their fields defined correctly,
                        // so we add any fields of the original table to the new table.
                        for (short i = 1; i < oldRecords.FieldCount; ++i)
                        {
                            DaoField field = oldRecords.get_Fields(i);
                            // Columns are added from index 1, skipping RecordID; values are later
                            // copied by matching index, so the new table's columns must come out
                            // in the old table's order.
                            Database.Execute(String.Format(CultureInfo.InvariantCulture, "ALTER TABLE `{0}` ADD COLUMN `{1}` {2} {3}", dataTableName, field.Name, DaoLibrary.GetDaoText(field), field.DefaultValue != null && field.DefaultValue.ToString().Length != 0 ? "DEFAULT " + field.DefaultValue.ToString() : ""));
                        }

                        using (DaoRecordset newRecords = Database.OpenTable(dataTableName))
                        {
                            // Each old row is rebuilt with the same RecordID by adding rows until
                            // the autonumber reaches that ID.
                            while (!oldRecords.EOF)
                            {
                                int recordId = oldRecords.GetInt32FieldValue(0);
                                while (true)
                                {
                                    newRecords.AddNew();
                                    // Field 0 is RecordID; its autonumber value is read right
                                    // after AddNew.
                                    int newRecordId = newRecords.GetInt32FieldValue(0);
                                    if (newRecordId == recordId)
                                    {
                                        break;
                                    }

                                    // Overshooting means the wanted ID can no longer be produced,
                                    // e.g. old IDs read as 7 then 5, or a counter already past the
                                    // ID, and the rebuild stops with an exception.
                                    if (newRecordId > recordId)
                                    {
                                        throw new IndexOutOfRangeException();
                                    }
                                    // Filler rows are saved and deleted to use up counter values;
                                    // e.g. with old IDs 3 and 7 and a counter at 1, IDs 1 and 2
                                    // are burned, 3 is kept, then 4 to 6 are burned before 7.
                                    newRecords.Update();
                                    // Once the number of new records exceeds the old record count, the new records will start using the old record ids..
                                    newRecords.MoveLast();
                                    newRecords.Delete();
                                }

                                // Copies every non-key field by index into the row that already
                                // holds the matching RecordID.
                                for (short i = 1; i < oldRecords.FieldCount; ++i)
                                {
                                    DaoField field = oldRecords.get_Fields(i);
                                    newRecords.get_Fields(i).Value = field.Value;
                                }

                                newRecords.Update();

                                oldRecords.MoveNext();
                            }
                        }
                    }

                    try
                    {
                        // Failure to drop the renamed original is only traced; the rebuilt table
                        // is already in place.
                        Database.Execute(String.Format(CultureInfo.InvariantCulture, "DROP TABLE {0};", tempTableName));
                    }
                    catch (Exception ex)
                    {
                        TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "ChangeDataTableRecordIDFieldType", ex);
                    }
				}

				// Restore the removed relations.
				for (int i = 0; i < removedRelCount; i++)
				{
					string[] rel = removedRels[i];

					try
					{
						// Each relation is restored from the saved strings; one that fails is
						// traced and the rest are still tried.
						Database.CreateForeignKey(rel[0], rel[1], rel[2], rel[3], rel[4], int.Parse(rel[5]));
					}
					catch (Exception ex)
					{
						TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "ChangeDataTableRecordIDFieldType", ex);
					}
				}
			}
		}

		/// <summary>
		/// Drops the "_FK1" foreign key of each descendant element type's alternative data table,
		/// but only for descendants with fields of this alternative type whose table exists.
		/// </summary>
		public void DropChildDataTableForeignKeys(int domainElementTypeID, int alternativeTypeID)
		{
			string alternativeTypeName = DataConnection.AlternativeTypeDataBroker.GetName(alternativeTypeID);
			string elementTypeName = DataConnection.DomainElementTypeDataBroker.GetName(domainElementTypeID);
			string baseTableName = DaoGenericAlternativeRecordDataBroker.AlternativeDataTableName(elementTypeName, alternativeTypeName);

			HmIDCollection childElementTypeIDs = DataConnection.DomainElementTypeDataBroker.ChildIDs(domainElementTypeID, true);
			for (int iChd = 0; iChd < childElementTypeIDs.Count; iChd++)
			{
				int childElementTypeID = childElementTypeIDs[iChd];
				// Descendants without fields of this alternative type are skipped.
				if (FieldTypeIDs(alternativeTypeID, childElementTypeID).Count > 0)
				{
					string childElementTypeName = DataConnection.DomainElementTypeDataBroker.GetName(childElementTypeID);
					string childTableName = DaoGenericAlternativeRecordDataBroker.AlternativeDataTableName(childElementTypeName, alternativeTypeName);
					if (TableExists(Database, childTableName))
					{
						try
						{
							// A missing key is traced and ignored, so the call works whether or
							// not the key was created before.
							Database.DropForeignKey(childTableName + "_FK1");
						}
						catch (Exception ex)
						{
							TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "DropChildDataTableForeignKeys", ex);
						}
					}
				}
			}
		}

		/// <summary>
		/// Restores the link between a base alternative data table and each descendant's: backfills
		/// missing base rows, makes a descendant's autonumber RecordID a plain long, and recreates
		/// "_FK1".
		/// </summary>
		public void UpdateChildDataTableForeignKeys(int domainElementTypeID, int alternativeTypeID)
		{
			string alternativeTypeName = DataConnection.AlternativeTypeDataBroker.GetName(alternativeTypeID);
			string elementTypeName = DataConnection.DomainElementTypeDataBroker.GetName(domainElementTypeID);
			string baseTableName = DaoGenericAlternativeRecordDataBroker.AlternativeDataTableName(elementTypeName, alternativeTypeName);

			HmIDCollection childElementTypeIDs = DataConnection.DomainElementTypeDataBroker.ChildIDs(domainElementTypeID, true);
			for (int iChd = 0; iChd < childElementTypeIDs.Count; iChd++)
			{
				int childElementTypeID = childElementTypeIDs[iChd];
				if (FieldTypeIDs(alternativeTypeID, childElementTypeID).Count > 0)
				{
					string childElementTypeName = DataConnection.DomainElementTypeDataBroker.GetName(childElementTypeID);
					string childTableName = DaoGenericAlternativeRecordDataBroker.AlternativeDataTableName(childElementTypeName, alternativeTypeName);
                    if (TableExists(Database, childTableName))
                    {
                        // Make sure all RecordIDs in the child exist in the base, and re-add them if they don't.
                        using (DaoQueryDef qd = Database.CreateQueryDef(String.Format(CultureInfo.InvariantCulture, "SELECT RecordID FROM {0} WHERE RecordID NOT IN (SELECT RecordID FROM {1});", childTableName, baseTableName)))
                        using (DaoRecordset recordIDsRs = qd.OpenRecordset(RecordsetType.OpenForwardOnly))
                        using (DaoRecordset baseRs = Database.OpenTable(baseTableName))
                        {
                            // Every child RecordID missing from the base table gets a base row
                            // with the same ID, so the foreign key below can be created without
                            // orphans.
                            while (!recordIDsRs.EOF)
                            {
                                baseRs.AddNew();
                                baseRs.SetFieldValue("RecordID", recordIDsRs.GetInt32FieldValue(0));
                                baseRs.Update();
                                recordIDsRs.MoveNext();
                            }
                        }

                        bool modifiedRelations = false;
                        // If the child table was the product of an upgrade (refactoring) then its RecordID will not be AutoNumber and it will be linked to the base with referential integrity from the base in the direction of the child.
                        using (DaoRecordset childRecordIds = Database.OpenTable(childTableName))
                        {
                            // An autonumber RecordID on the child means it must be converted
                            // before the child can act as the foreign side of the base relation.
                            modifiedRelations = childRecordIds.get_Fields("RecordID").IsAutoIncrement;
                        }

                        if (modifiedRelations)
                        {
                            DaoRelation[] rels = Database.Relations;
                            string[][] removedRels = new string[rels.Length][];
                            int removedRelCount = 0;

                            for (int i = rels.Length - 1; i >= 0; --i)
                            {
                                DaoRelation rel = rels[i];
                                // Only relations where the child is the primary table on RecordID
                                // must be removed, because they would block the ALTER COLUMN.
                                if (rel.PrimaryTableName == childTableName && rel.Fields[0].Name == "RecordID")
                                {
                                    removedRels[removedRelCount++] = new string[]
                                                          {
                                                              rel.Name,
                                                              rel.PrimaryTableName,
                                                              rel.Fields[0].Name,
                                                              rel.ForeignTableName,
                                                              rel.Fields[0].ForeignName,
                                                              rel.Attributes.ToString(),
                                                          };
                                }
                            }

                            for (int i = 0; i < removedRelCount; i++)
                            {
                                Database.DropForeignKey(removedRels[i][0]);
                            }

                            // LONG is a plain long integer in Jet SQL, so the child now takes its
                            // RecordID values from the base.
                            Database.Execute(String.Format(CultureInfo.InvariantCulture, "ALTER TABLE `{0}` ALTER COLUMN `RecordID` LONG;", childTableName));

                            for (int i = 0; i < removedRelCount; i++)
                            {
                                // Recreated with the saved attributes; unlike the restore loop in
                                // ChangeDataTableRecordIDFieldTypeToAutoNumber, a failure here is
                                // not caught.
                                Database.CreateForeignKey(removedRels[i][0], removedRels[i][1], removedRels[i][2], removedRels[i][3], removedRels[i][4], int.Parse(removedRels[i][5]));
                            }
                        }

                        // Re-add the foreign key.
                        if (!RelationExists(Database, childTableName + "_FK1"))
                        {
                            try
                            {
                                // The key runs from the base table's RecordID to the child's
                                // RecordID; failure is traced, not rethrown.
                                Database.CreateForeignKey(childTableName + "_FK1", baseTableName, "RecordID", childTableName, "RecordID");
                            }
                            catch (Exception ex)
                            {
                                TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "UpdateChildDataTableForeignKeys", ex);
                            }
                        }
                    }
				}
			}
		}

		/// <summary>
		/// The children will not be initialized for the particular set of alternatives - we add them to the rows cached for all other sets of alternatives.
		/// </summary>
		private void CopyRecordTableBeforeDropingItIfNeeded(HmIDCollection childDomainElementTypeIDs, int alternativeTypeID, string superParentDomainElementTypeName)
		{
			// Before the super parent's record tables are dropped, each descendant that directly
			// supports the alternative type gets its own record tables filled with the super
			// parent's rows for its elements; other descendants are searched one level deeper.
			string alternativeTypeName = DataConnection.AlternativeTypeDataBroker.GetName(alternativeTypeID);
			string superParentAltRecordTableName = DaoGenericAlternativeRecordDataBroker.GetAlternativeRecordTableName(superParentDomainElementTypeName, alternativeTypeName);
            foreach (int childDomainElementTypeID in childDomainElementTypeIDs)
			{
				// Only direct support counts here; a child that only inherits the alternative type
				// is handled through its own children in the else branch.
				if (IsSupportedAlternativeType(alternativeTypeID, childDomainElementTypeID, true))
				{
					string childElementTypeName = DataConnection.DomainElementTypeDataBroker.GetName(childDomainElementTypeID);
					// The child becomes its own super parent for the new record tables.
					DaoGenericAlternativeRecordDataBroker.CreateNewAlternativeRecordTables(Database, childElementTypeName, alternativeTypeName, childElementTypeName);

					string childAltRecordTableName = DaoGenericAlternativeRecordDataBroker.GetAlternativeRecordTableName(childElementTypeName, alternativeTypeName);
					string childDataTableName = DaoGenericAlternativeRecordDataBroker.AlternativeDataTableName(childElementTypeName, alternativeTypeName);
					// The foreign keys are dropped, RecordID is made autonumber, and the keys are
					// rebuilt, in that order, because the column cannot change while the keys
					// exist.
					DropChildDataTableForeignKeys(childDomainElementTypeID, alternativeTypeID);
					ChangeDataTableRecordIDFieldTypeToAutoNumber(childDataTableName);
					UpdateChildDataTableForeignKeys(childDomainElementTypeID, alternativeTypeID);

					using (DaoRecordset superParentRs = Database.OpenTable(superParentAltRecordTableName))
					using (DaoRecordset childRs = Database.OpenTable(childAltRecordTableName))
					{
						HmIDCollection domainDataSetIDs = DataConnection.DomainDataSetDataBroker.DomainDataSetIDs(DataConnection.ActiveDataSetTypeID);
						foreach (int hmID in domainDataSetIDs)
						{
							// Empty sort and filter contexts are passed, so all element IDs of the
							// child type in the data set are copied.
							HmIDCollection domainElementIDs = DataConnection.DomainElementManagerDataBroker(childDomainElementTypeID).ElementIDs(hmID, new SortContextCollection(), new FilterContextCollection());
							HmIDCollection alternativeIDs = DataConnection.AlternativeManagerDataBroker(alternativeTypeID).ElementIDs(hmID);
							foreach (int alternativeID in alternativeIDs)
							{
								foreach (int elementID in domainElementIDs)
								{
									// Record tables are sought by alternative ID then element ID.
									superParentRs.Seek(alternativeID, elementID);
									if (!superParentRs.NoMatch)
									{
										childRs.Seek(alternativeID, elementID);
										// Existing child rows are left untouched; only missing
										// rows are copied, keeping RecordID and IsLocal from the
										// super parent.
										if (childRs.NoMatch)
										{
											childRs.AddNew();
											childRs.SetFieldValue("AlternativeID", alternativeID);
											childRs.SetFieldValue("DomainElementID", elementID);
											childRs.SetFieldValue("RecordID", superParentRs.GetFieldValue("RecordID"));
											childRs.SetFieldValue("IsLocal", superParentRs.GetFieldValue("IsLocal"));
											childRs.Update();
										}
									}
								}
							}
						}
					}
				}
				else
				{
					// Recurses one level down with the same super parent name, so grandchildren
					// that support the alternative type directly still receive rows.
					CopyRecordTableBeforeDropingItIfNeeded(DataConnection.DomainElementTypeDataBroker.ChildIDs(childDomainElementTypeID, false), alternativeTypeID, superParentDomainElementTypeName);
				}
			}
		}

		/// <summary>
		/// Creates a field type and its metadata, then attaches it where its context needs: an
		/// alternative type directly, a parent collection's table, an enumerated member's tables,
		/// or shared members.
		/// </summary>
		private int InternalAddEnumeratedMemberAttribute(string name, int alternativeTypeID, FieldDataType type, int enumeratedTypeMemberID, int collectionAttributeParentID, HmIDCollection sharedEnumMembers, bool serializeAsBinary)
		{
			// A member-scoped field is allowed only when the member's owning field is Enumerated;
			// otherwise NotSupportedException is thrown before anything is added.
			if (enumeratedTypeMemberID != 0)
			{
				int fieldTypeId = DataConnection.DomainElementEnumeratedTypeMemberDataBroker.GetFieldTypeID(enumeratedTypeMemberID);
				if (GetFieldDataType(fieldTypeId) != FieldDataType.Enumerated)
					throw new NotSupportedException();
			}
			// A sub-field of a binary-serialized collection is forced to binary, since the
			// collection has no table for its columns.
			if (collectionAttributeParentID != 0 && GetIsSerializedAsBinary(collectionAttributeParentID))
			{
				serializeAsBinary = true;
			}
			int id = BasicAdd(type, enumeratedTypeMemberID, collectionAttributeParentID, serializeAsBinary);
			// Shared members mark the row and get one link row per member ID.
			if (sharedEnumMembers.Count > 0)
			{
				MetaDataCache.FieldTypeRow row = FieldTypeRowFor(id);
				row.IsSharedEnumeratedMember = true;
				for (int iSharedMember = 0; iSharedMember < sharedEnumMembers.Count; iSharedMember++)
				{
					MetaDataCache.SharedEnumeratedMemberFieldType.AddSharedEnumeratedMemberFieldTypeRow(row, MetaDataCache.EnumeratedTypeMember.FindByEnumeratedTypeMemberID(sharedEnumMembers[iSharedMember]));
				}
			}
			// Zero means the field is top-level, neither inside a collection nor under a
			// collection via its member.
			int superParentID = DomainElementFieldTypeDataBrokerPriv.CollectionSuperParentID(this, enumeratedTypeMemberID, collectionAttributeParentID, 0);
			if (superParentID == 0)
			{
				// Top-level fields get a domain element field row keyed by alternative type;
				// collections also get their Count field type.
				MetaDataCache.DomainElementFieldTypeRow row = MetaDataCache.DomainElementFieldType.NewDomainElementFieldTypeRow();
				row.FieldTypeID = id;
				row.AlternativeTypeID = alternativeTypeID;
				row.Name = name;
				MetaDataCache.DomainElementFieldType.AddDomainElementFieldTypeRow(row);
				if (type == FieldDataType.Collection)
				{
					DomainElementFieldTypeDataBrokerPriv.AddCollectionCountFieldType(this, 0, name, enumeratedTypeMemberID, alternativeTypeID, 0);
				}
			}
			else
			{
				// Fields under a collection get a collection field row instead, holding their
				// name.
				MetaDataCache.CollectionFieldTypeRow subFieldRow = MetaDataCache.CollectionFieldType.AddCollectionFieldTypeRow(MetaDataCache.FieldType.FindByFieldTypeID(id), name);
				if (type == FieldDataType.Collection)
				{
					DomainElementFieldTypeDataBrokerPriv.AddCollectionCountFieldType(this, superParentID, name, enumeratedTypeMemberID, alternativeTypeID, 0);
				}
				else
				{
					// Non-collection sub-fields get a column in the collection table of every
					// element type that supports the top collection, keyed by ItemID.
					HmIDCollection supportedTypeIDs = SupportedDomainElementTypeIDs(superParentID);
					string nameParent = GetName(superParentID);
					string alternativeTypeName = DataConnection.AlternativeTypeDataBroker.GetName(alternativeTypeID);
					for (int iPar = 0; iPar < supportedTypeIDs.Count; iPar++)
					{
						string elementTypeName = DataConnection.DomainElementTypeDataBroker.GetName(supportedTypeIDs[iPar]);
						string tableName = GetCollectionAttributeTableName(elementTypeName, alternativeTypeName, nameParent);
						InternalAddSupportedDomainElementType(supportedTypeIDs[iPar], id, tableName, tableName, "ItemID", alternativeTypeName);
					}
				}
			}
			// Every new field starts unitless.
			SetStorageUnit(id, UnitConversionManager.UnitIndex.UnitlessUnit);
			// Member-scoped fields are then created on element types that already support the
			// member's owning field.
			if (enumeratedTypeMemberID != 0)
			{
				AddEnumeratedMemberAttributeToExistingDomainElementTypes(enumeratedTypeMemberID, id, alternativeTypeID, collectionAttributeParentID);
			}
			if (sharedEnumMembers.Count > 0)
			{
				AddSharedEnumMemberAttributeToExistingDomainElementTypes(id, alternativeTypeID, sharedEnumMembers, collectionAttributeParentID);
			}
			return id;
		}

		/// <summary>
		/// Adds a member-scoped field to each element type supporting the owning field (or the
		/// parent collection), creating the member's table when missing.
		/// </summary>
		private void AddEnumeratedMemberAttributeToExistingDomainElementTypes(int enumeratedTypeMemberID, int fieldTypeId, int alternativeTypeID, int collectionAttributeParentID)
		{
			// Resolves the top field owning the member; its supported element types are used when
			// there is no collection parent.
			int superParentFieldTypeId = DomainElementFieldTypeDataBrokerPriv.EnumeratedFieldSuperParentID(this, enumeratedTypeMemberID, 0);

			HmIDCollection elementIDs;
			if (collectionAttributeParentID == 0)
			{
				elementIDs = SupportedDomainElementTypeIDs(superParentFieldTypeId);
			}
			else
			{
				elementIDs = SupportedDomainElementTypeIDs(collectionAttributeParentID);
			}
			// With no supported element types there are no tables yet; the field gets them later
			// when a type is attached.
			if (elementIDs.Count == 0)
			{//This can happen on new projects. 
				return;
			}

			string alternativeTypeName = DataConnection.AlternativeTypeDataBroker.GetName(alternativeTypeID);
			IEnumeratedTypeMemberDataBroker enumeratedTypeMemberDB = DataConnection.DomainElementEnumeratedTypeMemberDataBroker;
			string enumeratedTypeMemberName = enumeratedTypeMemberDB.GetName(enumeratedTypeMemberID);

			foreach (int domainElementTypeID in elementIDs)
			{
				string domainElementTypeName = DataConnection.DomainElementTypeDataBroker.GetName(domainElementTypeID);
				string enumTableName = DaoAlternativeRecordDataBrokerBase.GetDomainEnumeratedTypeMemberTableName(domainElementTypeName, enumeratedTypeMemberName);
				// The member table is created once per element type and reused by later fields of
				// the same member.
				if (!TableExists(Database, enumTableName))
				{
					string colTypeId;
					string tableName;
					// The member table links to the alternative data table on RecordID, or to the
					// collection table on ItemID when inside a collection.
					if (collectionAttributeParentID == 0)
					{
						colTypeId = "RecordID";
						tableName = DaoGenericAlternativeRecordDataBroker.AlternativeDataTableName(domainElementTypeName, alternativeTypeName);
					}
					else
					{
						colTypeId = "ItemID";
						tableName = GetCollectionAttributeTableName(domainElementTypeName, alternativeTypeName, GetName(collectionAttributeParentID));
					}
					DaoGenericAlternativeRecordDataBroker.CreateNewDomainEnumeratedTypeMemberTable(Database, domainElementTypeName, enumeratedTypeMemberName, tableName, colTypeId);
				}
				// Adds the field's column to the member table (unless binary or a Count field) and
				// records its support.
				InternalAddEnumeratedFieldSupportedDomainElementType(fieldTypeId, enumTableName, domainElementTypeID, domainElementTypeName, alternativeTypeName);
			}
		}

		private void AddSharedEnumMemberAttributeToExistingDomainElementTypes(int fieldTypeId, int alternativeTypeID, HmIDCollection sharedEnumMembers, int collectionAttributeParentID)
		{
			// The first shared member's owning field decides the supported element types and
			// tables; all shared members are expected to belong to that field.
			int superParentFieldTypeId = DataConnection.DomainElementEnumeratedTypeMemberDataBroker.GetFieldTypeID(sharedEnumMembers[0]);

			HmIDCollection domainElementTypeIDs;
			if (collectionAttributeParentID == 0)
			{
				domainElementTypeIDs = SupportedDomainElementTypeIDs(superParentFieldTypeId);
			}
			else
			{
				domainElementTypeIDs = SupportedDomainElementTypeIDs(collectionAttributeParentID);
			}
			if (domainElementTypeIDs.Count == 0)
			{//This can happen on new project.
				return;
			}


			string alternativeTypeName = DataConnection.AlternativeTypeDataBroker.GetName(alternativeTypeID);
			for (int iType = 0; iType < domainElementTypeIDs.Count; iType++)
			{
				int domainElementTypeID = domainElementTypeIDs[iType];
				string domainElementTypeName = DataConnection.DomainElementTypeDataBroker.GetName(domainElementTypeID);
				// The column goes into whatever table holds the owning field for each element
				// type, found with the hierarchy.
				string tableName = GetTableName(superParentFieldTypeId, domainElementTypeID);
				InternalAddEnumeratedFieldSupportedDomainElementType(fieldTypeId, tableName, domainElementTypeID, domainElementTypeName, alternativeTypeName);
			}
		}

		private MetaDataCache.DomainElementTypeRow DomainElementTypeRowFor(int id)
		{
			MetaDataCache.DomainElementTypeRow row = MetaDataCache.DomainElementType.FindByDomainElementTypeID(id);
			return row;
		}

		private MetaDataCache.DomainElementFieldTypeRow DomainElementFieldTypeRowFor(int id)
		{
			// Returns the first domain element field row for the field type, or null when the
			// field type or its rows are missing; SetName relies on null meaning a collection
			// sub-field.
			MetaDataCache.FieldTypeRow row = MetaDataCache.FieldType.FindByFieldTypeID(id);
			if (row != null)
			{
				MetaDataCache.DomainElementFieldTypeRow[] field = row.GetDomainElementFieldTypeRows();
				if (field.Length == 0)
				{
					return null;
				}
				return field[0];
			}
			return null;
		}

		private MetaDataCache.DomainElementFieldTypeRow DomainElementFieldTypeRowFor(string name, int alternativeTypeId)
		{
			return MetaDataCacheLibrary.DomainElementFieldTypeRowFor(MetaDataCache, name, alternativeTypeId);
		}

		private MetaDataCache.SupportedDomainElementTypeRow SupportedDomainElementTypeRowFor(int domainElementTypeID, int domainElementFieldTypeID)
		{
			return MetaDataCacheLibrary.SupportedDomainElementTypeRowFor(MetaDataCache, domainElementTypeID, domainElementFieldTypeID);
		}

		/// <summary>
		/// Linear scan over the element type's supported alternative type IDs; excludeInherited
		/// true limits it to direct support.
		/// </summary>
		private bool IsSupportedAlternativeType(int altTypeID, int domainElementTypeID, bool excludeInherited)
		{
			HmIDCollection supportedAlternativeIDs = DataConnection.DomainElementTypeDataBroker.SupportedAlternativeTypeIDs(domainElementTypeID, excludeInherited);
			for (int i = 0; i < supportedAlternativeIDs.Count; i++)
			{
				if (supportedAlternativeIDs[i] == altTypeID)
				{
					return true;
				}
			}
			return false;
		}

		private void InternalAddSupportedDomainElementType(int domainElementTypeID, int domainElementFieldTypeID)
		{
			InternalAddSupportedDomainElementType(domainElementTypeID, domainElementFieldTypeID, null, null, null);
		}

		private void InternalAddSupportedDomainElementType(int domainElementTypeID, int domainElementFieldTypeID, string tableName, string parentTableName, string parentFieldName)
		{
			InternalAddSupportedDomainElementType(domainElementTypeID, domainElementFieldTypeID, null, null, null, null);
		}

		/// <summary>
		/// Registers a field on an element type in metadata and physically: creates alternative
		/// record tables when first needed, adds the column, cascades to shared and enumerated
		/// member fields, and fills new record tables.
		/// </summary>
		private void InternalAddSupportedDomainElementType(int domainElementTypeID, int domainElementFieldTypeID, string tableName, string parentTableName, string parentFieldName, string alternativeTypeName)
		{
			bool serializeAsBinary = GetIsSerializedAsBinary(domainElementFieldTypeID);
			int alternativeTypeID = GetAlternativeTypeID(domainElementFieldTypeID);
			string domainElementTypeName = DataConnection.DomainElementTypeDataBroker.GetName(domainElementTypeID);

			// The base type that supports the alternative type names the record tables the new
			// ones attach to.
			int superParentDomainElementTypeID = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(domainElementTypeID, alternativeTypeID);
			string superParentDomainElementTypeName = DataConnection.DomainElementTypeDataBroker.GetName(superParentDomainElementTypeID);
			int parentFieldTypeID = GetCollectionFieldTypeParentID(domainElementFieldTypeID);
			int subTypedFieldTypeParentID = GetEnumeratedTypeMemberParentID(domainElementFieldTypeID);
			// Zero means a top-level field, so a supported-element row is written; sub-fields are
			// not recorded this way.
			int superParentFieldTypeID = DomainElementFieldTypeDataBrokerPriv.CollectionSuperParentID(this, subTypedFieldTypeParentID, parentFieldTypeID, 0);

			if (superParentFieldTypeID == 0)
			{
				MetaDataCache.SupportedDomainElementTypeRow row = MetaDataCache.SupportedDomainElementType.NewSupportedDomainElementTypeRow();
				row.DomainElementTypeID = domainElementTypeID;
				row.DomainElementFieldTypeID = domainElementFieldTypeID;
				MetaDataCache.SupportedDomainElementType.AddSupportedDomainElementTypeRow(row);
				// A passed-in alternative type name is kept; otherwise it is looked up.
				if (alternativeTypeName == null) alternativeTypeName = DataConnection.AlternativeTypeDataBroker.GetName(alternativeTypeID);

				if (GetFieldDataType(domainElementFieldTypeID) == FieldDataType.Collection && subTypedFieldTypeParentID == 0)//If we are in this condition we are dealing with the collection's "Count" field
				{//It is not possible to have subTypedFieldTypeParentID != 0.  We are in the root field here, the parent would be 0.
					// Passes the ID that follows the collection's ID, which the comment above
					// treats as the collection's Count field.
					InternalAddEnumeratedFieldSupportedDomainElementType(domainElementFieldTypeID + 1, tableName, domainElementTypeID, domainElementTypeName, alternativeTypeName);
				}
			}
			else
			{
				// Sub-fields take the alternative type name from their top parent field.
				if (alternativeTypeName == null) alternativeTypeName = DataConnection.AlternativeTypeDataBroker.GetName(GetAlternativeTypeID(superParentFieldTypeID));
			}
			bool changes = false;
			List<KeyValuePair<string, int>> newRecordTables = null;

			// Fields without an enumerated member use the alternative data table; member fields
			// skip to the cascade below.
			if (GetEnumeratedTypeMemberParentID(domainElementFieldTypeID) == DataConnection.DomainElementEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID)
			{
				// A null table name means the caller wants the element type's own alternative data
				// table.
				if (tableName == null)
				{
					tableName = DaoGenericAlternativeRecordDataBroker.AlternativeDataTableName(domainElementTypeName, alternativeTypeName);
					// When record tables are missing, nearby descendants that already have their
					// own are found first, so their records can be merged after the new tables are
					// created.
					if (!DaoGenericAlternativeRecordDataBroker.AlternativeRecordTablesExist(Database, domainElementTypeName, alternativeTypeName, superParentDomainElementTypeName))
					{
						newRecordTables = new List<KeyValuePair<string, int>>();


						//First, find all recordTables
						Stack<HmIDCollection> pendingPaths = new Stack<HmIDCollection>();
						// Depth-first walk over child types using a stack of ID lists; a branch
						// stops at the first type with a record table, e.g. Base -> {A, B} where A
						// has a table and B does not descends only into B's children.
						pendingPaths.Push(DataConnection.DomainElementTypeDataBroker.ChildIDs(domainElementTypeID, false));
						do
						{
							HmIDCollection childTypeIds = pendingPaths.Peek();
							if (childTypeIds.Count == 0)
							{
								pendingPaths.Pop();
								continue;
							}
							int childTypeId = childTypeIds[0];
							// Consumes the head of the list on top of the stack; an emptied list
							// is popped on the next pass.
							childTypeIds.RemoveAt(0);
							string childType = DataConnection.DomainElementTypeDataBroker.GetName(childTypeId);
							string recordTableName = DaoGenericAlternativeRecordDataBroker.GetAlternativeRecordTableName(childType, alternativeTypeName);
							if (TableExists(Database, recordTableName))
							{
								newRecordTables.Add(new KeyValuePair<string, int>(recordTableName, childTypeId));
							}
							else
							{
								pendingPaths.Push(DataConnection.DomainElementTypeDataBroker.ChildIDs(childTypeId, false));
							}
						} while (pendingPaths.Count > 0);


                        //Now, create the new table set.
						DaoGenericAlternativeRecordDataBroker.CreateNewAlternativeRecordTables(Database, domainElementTypeName, alternativeTypeName, superParentDomainElementTypeName);
						// Marks that record rows must be populated for every active data set after
						// the cascade.
						changes = true;
					}
				}
				// The column goes into the resolved data table, or the collection/member table
				// passed by the caller.
				CreateAttributeColumn(tableName, domainElementTypeID, domainElementFieldTypeID, domainElementTypeName, alternativeTypeName, serializeAsBinary);
			}

			// Enumerated and Boolean fields cascade to their shared member fields and to each
			// member's supported fields.
			if (GetFieldDataType(domainElementFieldTypeID) == FieldDataType.Enumerated || GetFieldDataType(domainElementFieldTypeID) == FieldDataType.Boolean)
			{
				HmIDCollection sharedMemberFieldTypeIDs = DataConnection.DomainElementFieldTypeDataBroker.GetSharedEnumeratedMemberFieldTypeIDs(domainElementFieldTypeID);
				for (int shmID = 0; shmID < sharedMemberFieldTypeIDs.Count; shmID++)
				{
					// Shared members use the caller's parent table when no table was given;
					// otherwise the field's own table.
					InternalAddEnumeratedFieldSupportedDomainElementType(sharedMemberFieldTypeIDs[shmID], tableName == null ? parentTableName : tableName, domainElementTypeID, domainElementTypeName, alternativeTypeName);
				}

				HmIDCollection enumIDs = DataConnection.DomainElementFieldTypeDataBroker.GetEnumeratedTypeMemberIDs(domainElementFieldTypeID);
				IEnumeratedTypeMemberDataBroker enumTypeMemDB = DataConnection.DomainElementEnumeratedTypeMemberDataBroker;
				// Without parent details the member tables link to the alternative data table on
				// RecordID.
				if (parentTableName == null || parentFieldName == null)
				{
					parentTableName = DaoGenericAlternativeRecordDataBroker.AlternativeDataTableName(domainElementTypeName, alternativeTypeName);
					parentFieldName = "RecordID";
				}
				for (int iEnum = 0; iEnum < enumIDs.Count; iEnum++)
				{
					string enumTypeName = enumTypeMemDB.GetName(enumIDs[iEnum]);
					tableName = DaoAlternativeRecordDataBrokerBase.GetDomainEnumeratedTypeMemberTableName(domainElementTypeName, enumTypeName);

					HmIDCollection supportedTypeIDs = enumTypeMemDB.SupportedFieldTypeIDs(enumIDs[iEnum]);

					// Member tables are created only for non-binary fields whose member supports
					// at least one field type.
					if (!serializeAsBinary && supportedTypeIDs.Count > 0 && !TableExists(Database, tableName))
					{
						DaoGenericAlternativeRecordDataBroker.CreateNewDomainEnumeratedTypeMemberTable(Database, domainElementTypeName, enumTypeName, parentTableName, parentFieldName);
					}
					for (int iSup = 0; iSup < supportedTypeIDs.Count; iSup++)
					{
						// Each supported field of the member gets its column and support in the
						// member table, through the same recursion.
						InternalAddEnumeratedFieldSupportedDomainElementType(supportedTypeIDs[iSup], tableName, domainElementTypeID, domainElementTypeName, alternativeTypeName);
					}
				}
			}

			if (changes)
			{
				HmIDCollection activeDataSetTypeIDs = DataConnection.DomainDataSetDataBroker.DomainDataSetIDs(DataConnection.ActiveDataSetTypeID);
				for (int iDs = 0; iDs < activeDataSetTypeIDs.Count; iDs++)
				{
					// Runs once per data set of the active data set type, passing the descendant
					// record tables found above.
					AddRowsForNewAlternative(activeDataSetTypeIDs[iDs], GetAlternativeTypeID(domainElementFieldTypeID), domainElementTypeID, newRecordTables);
				}
			}
		}

		/// <summary>
		/// Non-alternative fields live on the element type's own table, so the table name equals
		/// the element type name and the alternative type name is empty.
		/// </summary>
		private int InternalAddNonAlternativeFieldType(string name, int domainElementTypeID, FieldDataType type)
		{
			DataConnection.DisconnectBrokers();

            int id = DomainElementFieldTypeDataBrokerPriv.AddNonAlternativeFieldType(this, name, domainElementTypeID, type, 0);
            string typeName = DataConnection.DomainElementTypeDataBroker.GetName(domainElementTypeID);
            string tableName = typeName;

            CreateAttributeColumn(tableName, domainElementTypeID, id, typeName, string.Empty, false);
            return id;
		}

		/// <summary>
		/// Adds the column unless the field is binary or named with a "Count" suffix, then records
		/// support with RecordID as the parent key.
		/// </summary>
		private void InternalAddEnumeratedFieldSupportedDomainElementType(int subTypedFieldTypeID, string tableName, int domainElementTypeID, string domainElementTypeName, string alternativeTypeName)
		{
			bool serializeAsBinary = GetIsSerializedAsBinary(subTypedFieldTypeID);
			if (!serializeAsBinary && !GetName(subTypedFieldTypeID).EndsWith("Count"))
			{
				CreateAttributeColumn(tableName, domainElementTypeID, subTypedFieldTypeID, domainElementTypeName, alternativeTypeName, serializeAsBinary);
			}

			InternalAddSupportedDomainElementType(domainElementTypeID, subTypedFieldTypeID, null, tableName, "RecordID", alternativeTypeName);
		}

		/// <summary>
		/// Fills newly created alternative record tables for one data set, merges records from
		/// descendants' earlier record tables, and fixes RecordIDs in their data tables; relations
		/// dropped along the way are restored in finally.
		/// </summary>
		private void AddRowsForNewAlternative(int domainDataSetID, int alternativeTypeID, int domainElementTypeID, List<KeyValuePair<string, int>> previousRecordTables)
		{
			// For each alternative ID, the set of element IDs that had local records in a
			// descendant's earlier record table; read later to decide which child records must be
			// made local.
			Dictionary<int, Dictionary<int, bool>> altIdToelementIdsWithLocalChildRecordsMap = new Dictionary<int, Dictionary<int, bool>>(); //maps alternativeIds to elementIds with records that need to propagate
			string alternativeTypeName = DataConnection.AlternativeTypeDataBroker.GetName(alternativeTypeID);

			if (previousRecordTables != null && previousRecordTables.Count > 0)
			{
				// The ID list covers the element type and all its descendants, joined with commas,
				// e.g. 4, 9 and 2 give "4,9,2" after the trailing comma is removed.
				HmIDCollection childElementTypeIDs = DataConnection.DomainElementTypeDataBroker.ChildIDs(domainElementTypeID, true);
				childElementTypeIDs.Add(domainElementTypeID);
				StringBuilder domainElementTypeIDs = new StringBuilder();
				foreach (int childElementTypeID in childElementTypeIDs)
				{
					domainElementTypeIDs.Append(childElementTypeID.ToString());
					domainElementTypeIDs.Append(",");
				}
				if (domainElementTypeIDs.Length > 0)
				{
					domainElementTypeIDs.Remove(domainElementTypeIDs.Length - 1, 1);
				}
				foreach (KeyValuePair<string, int> prevRecTable in previousRecordTables)
				{
					// Collects local, non-deleted records on non-root alternatives (ParentID not
					// null) for the listed element types from this earlier record table.
					using (DaoQueryDef qd = Database.CreateQueryDef(
                        string.Format(CultureInfo.InvariantCulture, "SELECT HMIAlternative.AlternativeID, HMIDomainElement.DomainElementID FROM HMIDomainElement INNER JOIN (HMIAlternative INNER JOIN {0} ON HMIAlternative.AlternativeID = {0}.AlternativeID) ON HMIDomainElement.DomainElementID = {0}.DomainElementID WHERE HMIDomainElement.DomainElementTypeID IN ({1}) AND HMIDomainElement.IsDeleted = False AND HMIAlternative.IsDeleted = False AND NOT HMIAlternative.ParentID IS NULL AND {0}.IsLocal = True", prevRecTable.Key, domainElementTypeIDs.ToString())))
					using (DaoRecordset rs = qd.OpenRecordset(RecordsetType.OpenForwardOnly))
					{
						while (!rs.EOF)
						{
							int alternativeId = rs.GetInt32FieldValue(0);
							int domainElementId = rs.GetInt32FieldValue(1);

							Dictionary<int, bool> elementIdsWithLocalChildRecords;
							if (!altIdToelementIdsWithLocalChildRecordsMap.TryGetValue(alternativeId, out elementIdsWithLocalChildRecords))
							{
								elementIdsWithLocalChildRecords = new Dictionary<int, bool>();
								altIdToelementIdsWithLocalChildRecordsMap.Add(alternativeId, elementIdsWithLocalChildRecords);
							}
							elementIdsWithLocalChildRecords[domainElementId] = true;

							rs.MoveNext();
						}
					}

					// Data tables of that descendant and its own descendants are cleaned and freed
					// from autonumber RecordIDs.
					HmIDCollection childETypIds = DataConnection.DomainElementTypeDataBroker.ChildIDs(prevRecTable.Value, true);
					childETypIds.Add(prevRecTable.Value);

					foreach (int parentETypId in childETypIds)
					{
						string dataTableName = DataConnection.DomainElementTypeDataBroker.GetName(parentETypId);
						string dataTableName2 = DaoGenericAlternativeRecordDataBroker.AlternativeDataTableName(dataTableName, alternativeTypeName);


						if (TableExists(Database, dataTableName2))
						{
							bool needToRedoRelations = false;
							using (DaoRecordset dataTable = Database.OpenTable(dataTableName2))
							{
								if (dataTable.FieldCount > 0)
								{
									DaoField recordIdField = dataTable.get_Fields("RecordID");
									// A table with no fields or no RecordID leaves relations
									// untouched.
									needToRedoRelations = recordIdField != null && recordIdField.IsAutoIncrement;
								}
							}

							// An autonumber RecordID must become a plain long so RecordIDs can
							// later be rewritten by UpdateRecordIDOnChildDataTables; relations
							// from it on RecordID are dropped and recreated around the change.
							if (needToRedoRelations)
							{
								DaoRelation[] rels = Database.Relations;
								string[][] removedRels = new string[rels.Length][];
								int removedRelCount = 0;

								for (int i = rels.Length - 1; i >= 0; --i)
								{
									DaoRelation rel = rels[i];
									if (rel.PrimaryTableName == dataTableName2 && rel.Fields[0].Name == "RecordID")
									{
										removedRels[removedRelCount++] = new string[]
                                                              {
                                                                  rel.Name,
                                                                  rel.PrimaryTableName,
                                                                  rel.Fields[0].Name,
                                                                  rel.ForeignTableName,
                                                                  rel.Fields[0].ForeignName,
                                                                  rel.Attributes.ToString(),
                                                              };
									}
								}

								for (int i = 0; i < removedRelCount; i++)
								{
									Database.DropForeignKey(removedRels[i][0]);
								}

								Database.Execute(
                                    String.Format(CultureInfo.InvariantCulture, "ALTER TABLE {0} ALTER COLUMN `RecordID` LONG;", dataTableName2));

								for (int i = 0; i < removedRelCount; i++)
								{
									Database.CreateForeignKey(removedRels[i][0], removedRels[i][1], removedRels[i][2], removedRels[i][3], removedRels[i][4], int.Parse(removedRels[i][5]));

								}
							}

                            // Removes data rows whose element is deleted, or whose alternative is
                            // deleted and the record was local.
                            Database.Execute(
                                String.Format(CultureInfo.InvariantCulture, "DELETE * FROM {0} WHERE {0}.RecordID IN ( SELECT {1}.RecordID FROM ({1} INNER JOIN HMIDomainElement ON {1}.DomainElementID = HMIDomainElement.DomainElementID) INNER JOIN HMIAlternative ON {1}.AlternativeID = HMIAlternative.AlternativeID WHERE HMIDomainElement.IsDeleted = True OR (HMIAlternative.IsDeleted = True AND {1}.IsLocal = True))", dataTableName2, prevRecTable.Key));
                            // Removes data rows of local records whose element no longer exists at
                            // all.
                            Database.Execute(String.Format(CultureInfo.InvariantCulture, "DELETE * FROM {0} WHERE {0}.RecordID IN (SELECT {1}.RecordID FROM {1} LEFT JOIN HMIDomainElement ON {1}.DomainElementID = HMIDomainElement.DomainElementID WHERE HMIDomainElement.DomainElementID IS NULL AND {1}.IsLocal = True);", dataTableName2, prevRecTable.Key));
						}
					}
				}
			}

			/* Add records in new table and copy the old values across if possible */
			IAlternativeRecordDataBroker alternateBroker = DataConnection.AlternativeRecordDataBroker(alternativeTypeID, domainElementTypeID);
			IAlternativeManagerDataBroker alternateMngr = DataConnection.AlternativeManagerDataBroker(alternativeTypeID);

			// Prototype elements, when that broker exists, are processed along with the ordinary
			// ones.
			HmIDCollection elIDs = DataConnection.DomainElementManagerDataBroker(domainElementTypeID).ElementIDs(domainDataSetID);
			if (DataConnection.PrototypeDomainElementManagerDataBroker(domainElementTypeID) != null)
			{
				elIDs.AddRange(DataConnection.PrototypeDomainElementManagerDataBroker(domainElementTypeID).ElementIDs(domainDataSetID));
			}
			// Only base alternatives are iterated here; child alternatives are reached recursively
			// through InsertChildAlternativeRecords.
			HmIDCollection altIDs = alternateMngr.BaseIDs(domainDataSetID);
            // Every earlier record table is opened once and kept open for Seek calls until
            // finally.
            List<KeyValuePair<DaoRecordset, int>> oldRecordTables = new List<KeyValuePair<DaoRecordset, int>>(previousRecordTables.Count);
            foreach (KeyValuePair<string, int> prevRecTable in previousRecordTables)
            {
                oldRecordTables.Add(new KeyValuePair<DaoRecordset, int>(Database.OpenTable(prevRecTable.Key), prevRecTable.Value));
            }
			// Maps data table name to its open recordset and the relations dropped from it, filled
			// by UpdateRecordIDOnChildDataTables.
			Dictionary<string, KeyValuePair<DaoRecordset, string[][]>> dataTablesModifiedCache = new Dictionary<string, KeyValuePair<DaoRecordset, string[][]>>();
			// Caches child alternative IDs per alternative so each list is fetched once per call.
			Dictionary<int, HmIDCollection> alternativeIdToChildAlternativesMap = new Dictionary<int,HmIDCollection>();
            try
            {
                IProgressIndicator indicator = ((IDataConnectionMessaging) DataConnection).ProgressIndicator;
                for (int item = 0; item < altIDs.Count; item++)
                {
                    int alternativeID = altIDs[item];
                    for (int iEl = 0; iEl < elIDs.Count; iEl++)
                    {
                        int elementID = elIDs[iEl];
                        // The base record comes first; its RecordID is then reconciled with any
                        // earlier record of the same element and alternative.
                        alternateBroker.InsertBaseRecord(elementID, alternativeID);

                        UpdateRecordIDOnChildDataTables(alternateBroker, alternativeTypeName, elementID, alternativeID, oldRecordTables, dataTablesModifiedCache);
                        InsertChildAlternativeRecords(alternateBroker, alternateMngr, alternativeID, elementID, alternativeTypeName, altIdToelementIdsWithLocalChildRecordsMap, oldRecordTables, dataTablesModifiedCache, alternativeIdToChildAlternativesMap);

                        // Refreshes on element indexes 0, 500, 1000 and so on within each
                        // alternative.
                        if (indicator != null && iEl%500 == 0)
                        {
                            indicator.Refresh();
                        }
                    }
                }
            }
            finally
            {
                // Recordsets are closed before DisconnectBrokers and before the relations are
                // recreated below.
                foreach (KeyValuePair<DaoRecordset, int> prevRecTable in oldRecordTables)
                {
                    prevRecTable.Key.Dispose();
                }
                foreach (KeyValuePair<string, KeyValuePair<DaoRecordset, string[][]>> kvp in dataTablesModifiedCache)
                {
                    kvp.Value.Key.Dispose();
                }

                DataConnection.DisconnectBrokers();

                // Each cached table's relations are recreated from the saved definitions.
                foreach (KeyValuePair<string, KeyValuePair<DaoRecordset, string[][]>> kvp in dataTablesModifiedCache)
                {
                    KeyValuePair<DaoRecordset, string[][]> value = kvp.Value;
                    if (value.Value != null)
                    {
                        string[][] relationDefinitions = value.Value;
                        for (int iRel = 0; iRel < relationDefinitions.Length; iRel++)
                        {
                            // The saved array is larger than needed and its first null entry marks
                            // the end.
                            if (relationDefinitions[iRel] == null)
                            {//Null terminated. 
                                break;
                            }
                            Database.CreateForeignKey(relationDefinitions[iRel][0], relationDefinitions[iRel][1], relationDefinitions[iRel][2], relationDefinitions[iRel][3],
                                relationDefinitions[iRel][4], int.Parse(relationDefinitions[iRel][5]));
                        }
                    }
                }
            }
		}

        /// <summary>
        /// Adds the missing child records when the new alternative type is added to the domain schema via "Add Enumerated Type Member".
        /// This method falls under the umbrella of AddRowsForNewAlternative and should not be invoked independently.
        /// This method must also be called whenever a RecordID is inserted into the data record table as otherwise the child records
        /// might incorrectly re-associated with the previous record. 
        /// </summary>
        private void UpdateRecordIDOnChildDataTables(IAlternativeRecordDataBroker altRecDataBroker, string alternativeTypeName, int domainElementID, int alternativeID, List<KeyValuePair<DaoRecordset, int>> previousRecordTables, Dictionary<string, KeyValuePair<DaoRecordset, string[][]>> dataTablesModifiedCache)
        {
            // Compares the RecordID of the newly inserted base record with the one each earlier
            // record table holds for the same alternative and element; on a mismatch data rows in
            // the descendant data tables are renamed or swapped to the new ID.
            int recordID = ((DaoAlternativeRecordDataBrokerBase)altRecDataBroker).GetRecordID(domainElementID, alternativeID);
			// Called after the RecordID is read and before relations are dropped.
			DataConnection.DisconnectBrokers();

            foreach (KeyValuePair<DaoRecordset, int> prevRecTable in previousRecordTables)
            {
                prevRecTable.Key.Seek(alternativeID, domainElementID);
                if (!prevRecTable.Key.NoMatch)
                {
                    int childrenRecordId = (int)prevRecTable.Key.GetFieldValue("RecordID");
                    // Matching IDs need no change; only differing ones are reconciled.
                    if (childrenRecordId != recordID)
                    {
                        // Find all of the child domain element types and rename any records that currently exist.
                        HmIDCollection domElemTypeIds = DataConnection.DomainElementTypeDataBroker.ChildIDs(prevRecTable.Value, true);
                        domElemTypeIds.Add(prevRecTable.Value);
                        Dictionary<string, DaoRecordset> tablePrimaryKeyCache = new Dictionary<string, DaoRecordset>();

                        // Before we can delete any records we must drop the foreign keys to the target RecordIDs.
                        foreach (int domElemTypeId in domElemTypeIds)
                        {
                            string domElemTypeName = DataConnection.DomainElementTypeDataBroker.GetName(domElemTypeId);
                            string dataTableName = DaoGenericAlternativeRecordDataBroker.AlternativeDataTableName(domElemTypeName, alternativeTypeName);
                            KeyValuePair<DaoRecordset, string[][]> rsAndRelations = new KeyValuePair<DaoRecordset, string[][]>(null, null);
                            // A table already in the cache was prepared by an earlier call;
                            // otherwise it is prepared only if it exists.
                            if (dataTablesModifiedCache.TryGetValue(dataTableName, out rsAndRelations) || TableExists(Database, dataTableName))
                            {
                                // Cached tables have a non-null recordset, so relations are
                                // dropped once per table across all calls.
                                if (rsAndRelations.Key == null)
                                {
                                    string[][] removedRels = new string[Database.Relations.Length][];
                                    int removedRelCount = 0;
                                    for (int i = Database.Relations.Length - 1; i >= 0; --i)
                                    {
                                        DaoRelation rel = Database.Relations[i];
                                        // Relations where this table is the foreign side on
                                        // RecordID are saved and dropped so its RecordIDs can
                                        // change.
                                        if (rel.ForeignTableName == dataTableName && rel.Fields[0].Name == "RecordID")
                                        {
                                            removedRels[removedRelCount++] = new string[]
                                                                  {
                                                                      rel.Name,
                                                                      rel.PrimaryTableName,
                                                                      rel.Fields[0].Name,
                                                                      rel.ForeignTableName,
                                                                      rel.Fields[0].ForeignName,
                                                                      rel.Attributes.ToString(),
                                                                  };
                                        }
                                    }
                                    for (int i = 0; i < removedRelCount; i++)
                                    {
                                        DaoRecordset primaryRs;
                                        bool wasRemoved = false;
                                        string primaryDataTableName = removedRels[i][1];
                                        // A recordset already open on the primary table is closed
                                        // before the relation is dropped and reopened afterwards,
                                        // replacing the open handle in both caches.
                                        if (tablePrimaryKeyCache.TryGetValue(primaryDataTableName, out primaryRs))
                                        {
                                            primaryRs.Close();
                                            wasRemoved = true;
                                        }

                                        Database.DropForeignKey(removedRels[i][0]);

                                        if (wasRemoved)
                                        {
                                            primaryRs = Database.OpenTable(primaryDataTableName);
                                            tablePrimaryKeyCache[primaryDataTableName] = primaryRs;
                                            KeyValuePair<DaoRecordset, string[][]> pair = dataTablesModifiedCache[primaryDataTableName];
                                            dataTablesModifiedCache[primaryDataTableName] = new KeyValuePair<DaoRecordset, string[][]>(primaryRs, pair.Value);
                                        }
                                    }

                                    // The recordset stays open in the cache until
                                    // AddRowsForNewAlternative's finally closes it and recreates
                                    // the saved relations.
                                    DaoRecordset dataTableRs = Database.OpenTable(dataTableName);
                                    tablePrimaryKeyCache[dataTableName] = dataTableRs;
                                    rsAndRelations = new KeyValuePair<DaoRecordset, string[][]>(dataTableRs, removedRels);
                                    dataTablesModifiedCache.Add(dataTableName, rsAndRelations);
                                }
                            }
                        }

                        // Now that we've removed any foreign keys we can swap record IDs.
                        foreach (int domElemTypeId in domElemTypeIds)
                        {
                            string domElemTypeName = DataConnection.DomainElementTypeDataBroker.GetName(domElemTypeId);
                            string dataTableName = DaoGenericAlternativeRecordDataBroker.AlternativeDataTableName(domElemTypeName, alternativeTypeName);
                            KeyValuePair<DaoRecordset, string[][]> rsAndRelations = new KeyValuePair<DaoRecordset, string[][]>(null, null);
                            if (dataTablesModifiedCache.TryGetValue(dataTableName, out rsAndRelations))
                            {
                                DaoRecordset dataTableRs = rsAndRelations.Key;
                                // Only the earlier ID is present: no data row to swap, so the base
                                // row, if any, is given the earlier ID instead.
                                dataTableRs.Seek(childrenRecordId);
                                if (dataTableRs.NoMatch)
                                {
                                    dataTableRs.Seek(recordID);
                                    if (!dataTableRs.NoMatch)
                                    {
                                        // There is only a base record, no record ID swap necessary.
                                        dataTableRs.Edit();
                                        // The base row takes the earlier ID so the rows tied to
                                        // that earlier record keep it.
                                        dataTableRs.SetFieldValue("RecordID", childrenRecordId);
                                        dataTableRs.Update();
                                    }
                                }
                                else
                                {
                                    // Both records exist.
                                    bool was0Removed = false;

                                    // Zero out the child records if they exist.
                                    dataTableRs.Seek(recordID);
                                    // Both IDs exist: a three-step swap via a negative key, e.g.
                                    // new ID 12 and earlier ID 5 give 12 -> -12, 5 -> 12, then -12
                                    // -> 5; this relies on RecordIDs being positive.
                                    if (!dataTableRs.NoMatch)
                                    {
                                        // The base record exists - make it a negative value to remove the primary key constraint.
                                        was0Removed = true;
                                        dataTableRs.Edit();
                                        dataTableRs.SetFieldValue("RecordID", -recordID);
                                        dataTableRs.Update();
                                    }

                                    // In all cases there needs to be a record change in a child's position.
                                    dataTableRs.Seek(childrenRecordId);
                                    dataTableRs.Edit();
                                    // The earlier record's data row moves to the new base
                                    // RecordID.
                                    dataTableRs.SetFieldValue("RecordID", recordID);
                                    dataTableRs.Update();

                                    // Finally, zero out the record keys that were updated above.
                                    if (was0Removed)
                                    {
                                        dataTableRs.Seek(-recordID);
                                        dataTableRs.Edit();
                                        // The temporarily negated row takes the freed earlier ID.
                                        dataTableRs.SetFieldValue("RecordID", childrenRecordId);
                                        dataTableRs.Update();
                                    }
                                }
                            }
                        }
                    }
                }
            }      
        }
        
        /// <summary>
        /// We want to add only the missing child alternative records.  If we add more, and for example the base is not inherited, we will have two wrongly set records.
        /// Therefore, we should start from the root.
        /// </summary>
        private void InsertChildAlternativeRecords(IAlternativeRecordDataBroker altRecDataBroker, IAlternativeManagerDataBroker alternativeManagerDataBroker, int alternativeID, int elementID, string alternativeTypeName, 
            Dictionary<int, Dictionary<int, bool>> altIdToelementIdsWithLocalChildRecordsMap, List<KeyValuePair<DaoRecordset, int>> previousRecordTables, Dictionary<string, KeyValuePair<DaoRecordset, string[][]>> dataTablesModifiedCache, 
            Dictionary<int, HmIDCollection> alternativeIdToChildAlternativesMap)
        {
            // Walks the alternative tree under alternativeID for one element, creating or checking
            // each child alternative's record, then recursing.
            HmIDCollection childAlternGen;

            // With the cache map, child alternative IDs are fetched once per alternative; without
            // it they are fetched on every call.
            if (alternativeIdToChildAlternativesMap != null)
            {
                if (!alternativeIdToChildAlternativesMap.TryGetValue(alternativeID, out childAlternGen))
                {
                    childAlternGen = alternativeManagerDataBroker.ChildIDs(alternativeID);
                    alternativeIdToChildAlternativesMap.Add(alternativeID, childAlternGen);
                }
            }
            else
            {
                childAlternGen = alternativeManagerDataBroker.ChildIDs(alternativeID);
            }

            for (int iChldAlt = 0; iChldAlt < childAlternGen.Count; iChldAlt++)
            {
                int childAlternativeId = childAlternGen[iChldAlt];

                // True when the earlier record table had a local record for this element on this
                // child alternative.
                bool alternativeHasUnpropagatedRecords = false;
                Dictionary<int, bool> elementIdsWithLocalChildRecords;
                if (altIdToelementIdsWithLocalChildRecordsMap != null && altIdToelementIdsWithLocalChildRecordsMap.TryGetValue(childAlternativeId, out elementIdsWithLocalChildRecords))
                {
                    alternativeHasUnpropagatedRecords = elementIdsWithLocalChildRecords.ContainsKey(elementID);
                }

				// An initialized record is kept; its inheritance is verified only when it is local
				// or had a local record before.
				if (altRecDataBroker.IsRecordInitialized(elementID, childAlternativeId))
				{
					// No matter the case, we should verify the inheritance.
					if (altRecDataBroker.IsRecordLocal(elementID, childAlternativeId) || alternativeHasUnpropagatedRecords)
					{
						altRecDataBroker.VerifyInheritanceForLocalRecord(elementID, childAlternativeId);
					}
				}
				else if (alternativeHasUnpropagatedRecords)
				{
					// We are on the right path (per alternativeHasUnpropagatedRecords), but the parent record does not exist so we make it local.
					altRecDataBroker.InsertBaseRecord(elementID, childAlternativeId);
                    // A record that was local before but is missing now becomes a base record, and
                    // its RecordID is reconciled with the earlier table like the top-level base
                    // record.
                    UpdateRecordIDOnChildDataTables(altRecDataBroker, alternativeTypeName, elementID, childAlternativeId, previousRecordTables, dataTablesModifiedCache);
				}
				else
				{
                    // Otherwise the child alternative gets an inheriting child record.
                    altRecDataBroker.InsertChildRecord(elementID, childAlternativeId);
                }
                // Recursion continues down the tree whichever case applied above.
                InsertChildAlternativeRecords(altRecDataBroker, alternativeManagerDataBroker, childAlternativeId, elementID, alternativeTypeName, altIdToelementIdsWithLocalChildRecordsMap, previousRecordTables, dataTablesModifiedCache, alternativeIdToChildAlternativesMap);
			}
		}

		/// <summary>
		/// Creates or updates the physical column for a field in tableName; collections also get
		/// their own table or blob column, register sub-fields, and finish with an integer Count
		/// column.
		/// </summary>
		private void CreateAttributeColumn(string tableName, int domainElementTypeID, int domainElementFieldTypeID, string domainElementTypeName, string alternativeTypeName, bool serializeAsBinary)
		{
			FieldDataType type = GetFieldDataType(domainElementFieldTypeID);
			object defaultValue;

			string name = GetName(domainElementFieldTypeID);

			// A collection's name is used for its table, and the rest of the method then works on
			// the Count column.
			if (type == FieldDataType.Collection)
			{
				// we create a standalone table for serialized collections
				string tblName = GetCollectionAttributeTableName(domainElementTypeName, alternativeTypeName, name);

				DataConnection.DisconnectBrokers();
				if (serializeAsBinary == false)
				{
					if (!TableExists(Database, tblName))
					{
						// Non-binary collections get a table linked to tableName on RecordID,
						// created only once.
						CreateCollectionAttributeTable(Database, tblName, tableName, "RecordID");
					}
				}
				else if (!FieldExists(Database, tableName, name))
				{
					// Binary collections store their items in a text column named after the
					// collection.
					AddNewColumn(Database, tableName, name, FieldDataType.Text, GetTextLength(domainElementFieldTypeID), GetDefaultValue(domainElementFieldTypeID));
				}

				HmIDCollection subAttributes = FieldTypeIDsForCollectionFieldType(domainElementFieldTypeID);
				for (int iSub = 0; iSub < subAttributes.Count; iSub++)
				{
					// Sub-fields are registered against the collection table and keyed on ItemID.
					InternalAddSupportedDomainElementType(domainElementTypeID, subAttributes[iSub], tblName, tblName, "ItemID", alternativeTypeName);
				}
				// the count
				name = name + "Count";
				// From here on the column is the Count column: integer with default 0, e.g.
				// "Readings" becomes "ReadingsCount".
				type = FieldDataType.Integer;
				defaultValue = 0;
			}
			else
			{
				defaultValue = GetDefaultValue(domainElementFieldTypeID);
			}

			bool columnExists = TableExists(Database, tableName) && FieldExists(Database, tableName, name);
			// A binary field gets no column of its own unless its name ends with "Count"; an
			// existing column only has its default updated.
			if ((!serializeAsBinary || name.EndsWith("Count")) && !columnExists)
			{
				AddNewColumn(Database, tableName, name, type, GetTextLength(domainElementFieldTypeID), defaultValue);
			}
			else if (columnExists && defaultValue != null)
			{
				// Existing columns are only touched when a default is present; a null default
				// leaves them as they are.
				ChangeColumnDefaultValue(Database, tableName, name, type, GetTextLength(domainElementFieldTypeID), defaultValue);
			}

			// add relationship if it's invalid
			if (type == FieldDataType.Referenced &&
				GetReferenceCardinality(domainElementFieldTypeID) == ReferenceCardinality.OneToOne)
			{
				ReferencedElementType referencedElementType = GetReferencedElementType(domainElementFieldTypeID);
				if (referencedElementType != ReferencedElementType.None)
				{
					// One-to-one references with a referenced element type get a foreign key from
					// the referenced table to this column.
					AddForeignKey(ChildTableName(domainElementFieldTypeID, GetReferencedTypeId(domainElementFieldTypeID), referencedElementType),
						ChildColumnName(referencedElementType), tableName, ParentColumnName(domainElementFieldTypeID));
				}
			}
			if (!serializeAsBinary)
			{
				// Existing rows with nulls take the default, so older records agree with new ones.
				SetDefaultValuesForExistingNulls(Database, tableName, name, defaultValue);
			}
		}

		/// <summary>
		/// Joins element type, alternative type and collection name with underscores, e.g. "Pipe",
		/// "Design", "Readings" give "Pipe_Design_Readings"; an empty collection name gives the
		/// "Pipe_Design_" prefix used by IsChildOrCollectionDataTable.
		/// </summary>
		public static string GetCollectionAttributeTableName(string elementTypeName, string alternativeTypeName, string collectionName)
		{
			return string.Format(CultureInfo.InvariantCulture, "{0}_{1}_{2}", elementTypeName, alternativeTypeName, collectionName);
		}
	}
}
