/*
 * Maps each alternative of one alternative type to a data record through a record table that holds
 * AlternativeID, RecordID and IsLocal. A local alternative owns its data row, while an inherited
 * one shares the RecordID of its parent, so a chain of inherited descendants reads one row. Making
 * a record local copies the shared row and repoints inherited descendants to the copy; making it
 * inherited or merging repoints them and deletes the row that is no longer used. Value access
 * first seeks the alternative's RecordID, then the data table for the field type: the main data
 * table or an enumerated member table, cached per field type. Copying goes through plain columns,
 * enumerated member rows, one-to-one references and collection item rows, recursing into each.
 * Recordsets are opened lazily, kept open, and closed in Dispose.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;

using Syrofen.Support.Support;
using Syrofen.Domain.DaoInterop;

namespace Syrofen.Domain.DataObjects.Dao
{
	public abstract class DaoSystemAlternativeRecordDataBrokerBase : DaoElementDataBrokerBase , ISystemAlternativeRecordDataBroker
	{
        #region DaoSystemAlternativeRecordDataBrokerBase
		/// <summary>
		/// alternativeTypeID fixes which alternative type's tables this broker reads and writes;
		/// table names are built from that type's name.
		/// </summary>
		public DaoSystemAlternativeRecordDataBrokerBase(IDaoDataConnection dataConnection, int alternativeTypeID)
			: base(dataConnection)
		{
			this.alternativeTypeID = alternativeTypeID;
		}

		/// <summary>
		/// A base alternative gets a fresh data row and a record row with IsLocal true, so it owns
		/// its data from the start.
		/// </summary>
		public void InsertBaseRecord(int alternativeID)
		{
			int recordID = InsertSystemDataRecord();

			SystemAlternativeRecordTable.AddNew();
			SystemAlternativeRecordTable.SetFieldValue("AlternativeID", alternativeID);
			SystemAlternativeRecordTable.SetFieldValue("RecordID", recordID);
			SystemAlternativeRecordTable.SetFieldValue("IsLocal", true);
			SystemAlternativeRecordTable.Update();
		}

		/// <summary>
		/// A child starts inherited: its record row points at the parent's RecordID and no data row
		/// is created. A parent ID of 0 means there is no parent, and then an
		/// ArgumentOutOfRangeException is thrown.
		/// </summary>
		public void InsertChildRecord(int alternativeID)
		{
			int parentAlternativeID = GetParentID(alternativeID);
			if (parentAlternativeID == 0)
				throw new ArgumentOutOfRangeException(TextManager.Current["ex_AlternativeDoesNotHaveParent", alternativeID.ToString(CultureInfo.InvariantCulture)]);

			int parentRecordID = GetRecordID(parentAlternativeID);

			SystemAlternativeRecordTable.AddNew();
			SystemAlternativeRecordTable.SetFieldValue("AlternativeID", alternativeID);
			SystemAlternativeRecordTable.SetFieldValue("RecordID", parentRecordID);
			SystemAlternativeRecordTable.SetFieldValue("IsLocal", false);
			SystemAlternativeRecordTable.Update();
		}

		public bool IsRecordLocal(int alternativeID)
		{
			return GetIsLocal(alternativeID);
		}

		/// <summary>
		/// Example: A is local on row 10, B inherits from A and C inherits from B, so both point at
		/// 10. MakeRecordLocal(B) copies row 10 into a new row 11, moves C to 11, then sets B to 11
		/// with IsLocal true, while A keeps 10.
		/// </summary>
		public void MakeRecordLocal(int alternativeID)
		{
			// if already local then do nothing.
			if (GetIsLocal(alternativeID))
				return;

			// get record id of parent.
			int oldRecordID = GetRecordID(alternativeID);

			// create record from copy of parent's record.
			int newRecordID = InsertSystemDataRecord();
			// Passing true marks the copy as one between different alternatives; during a bulk
			// insert this skips the collection rows (see CopyRecordImpl).
			CopyRecordImpl(oldRecordID, newRecordID, true);

			// update record id of inherited child records.
			UpdateInheritedChildrenRecords(alternativeID, newRecordID);

			// update this record to be local.
			SetRecordID(alternativeID, newRecordID);
			SetIsLocal(alternativeID, true);
		}

		/// <summary>
		/// Reverses MakeRecordLocal. If B is local on row 11 and its parent A is on 10, B and its
		/// inherited descendants are repointed to 10, B's IsLocal becomes false and row 11 is
		/// deleted last, once no record row points at it. A base alternative (parent 0) throws
		/// ArgumentException.
		/// </summary>
		public void MakeRecordInherited(int alternativeID)
		{
			// if already inherit then do nothing.
			if (!GetIsLocal(alternativeID))
				return;

			// cannot make inherited if base.
			int parentAlternativeID = GetParentID(alternativeID);
			if (parentAlternativeID == 0)
				throw new ArgumentException(TextManager.Current["ex_CannotMakeBaseAlternativeInherited"]);

			int oldRecordID = GetRecordID(alternativeID);
			int parentRecordID = GetRecordID(parentAlternativeID);

			// update this's record id to be parent's.
			SetRecordID(alternativeID, parentRecordID);

			//update children.
			UpdateInheritedChildrenRecords(alternativeID, parentRecordID);

			// update this record to be inherited.
			SetIsLocal(alternativeID, false);

			// delete old data record.
			DeleteDataRecord(oldRecordID);
		}

		/// <summary>
		/// Writes into whatever row toAlternativeID currently points at, whether that alternative
		/// is local or inherited; the flag is false only when both IDs are the same alternative.
		/// </summary>
		public virtual void CopyRecord(int fromAlternativeID, int toAlternativeID)
		{
			int fromRecordID = GetRecordID(fromAlternativeID);
			int toRecordID = GetRecordID(toAlternativeID);
			bool betweenDifferentAlternatives = (fromAlternativeID != toAlternativeID);
			CopyRecordImpl(fromRecordID, toRecordID, betweenDifferentAlternatives);
		}

		/// <summary>
		/// Folds a childless local alternative's row into its parent. Example: parent P is local on
		/// row 10, sibling S inherits 10 and X is local on 20. MergeRecord(X) leaves P on 20, moves
		/// S to 20 and deletes row 10. If P was inherited, MakeRecordLocal first gives it a copied
		/// row, and that row is the one deleted.
		/// </summary>
		public void MergeRecord(int alternativeID)
		{
			// cannot merge if children.
			if (ChildCount(alternativeID) > 0)
				throw new Exception(TextManager.Current["ex_CannotMergeAlternativeWithChildren"]);

			// if already inherited then do nothing.
			if (!GetIsLocal(alternativeID))
				return;

			// get record id's.
			int parentAlternativeID = GetParentID(alternativeID);
			int oldRecordID = GetRecordID(alternativeID);

			// make parent local.
			MakeRecordLocal(parentAlternativeID);
			int parentOldRecordID = GetRecordID(parentAlternativeID);

			// switch parent's record id to this ones.
			SetRecordID(parentAlternativeID, oldRecordID);
			UpdateInheritedChildrenRecords(parentAlternativeID, oldRecordID);

			// delete unused record.
			DeleteDataRecord(parentOldRecordID);
		}

		/// <summary>
		/// Reading can write. When the data table has no row for the RecordID, a row is added, the
		/// column's value is read from the pending row and the row is saved, so later reads find
		/// it. The column name is the field type's name, and DBNull comes back as null.
		/// </summary>
		public object GetValue(int alternativeID, int fieldTypeID)
		{
			SystemAlternativeRecordTable.Seek(alternativeID);
			int recordID = (int)SystemAlternativeRecordTable.GetFieldValue("RecordID");

			string valueColumnName = DataConnection.SystemRecordFieldTypeDataBroker.GetName(fieldTypeID);
			DaoRecordset dataTable = GetDataTableForFieldType(fieldTypeID);
			dataTable.Seek(recordID);

			object result;

			// add new row if needed.
			if (dataTable.NoMatch)
			{
				dataTable.AddNew();
				dataTable.SetFieldValue("RecordID", recordID);

				result = dataTable.GetFieldValue(valueColumnName);
				dataTable.Update();
			}

			// just get value, existing row is available.
			else
			{
				result = dataTable.GetFieldValue(valueColumnName);
			}

			if (result == DBNull.Value)
				result = null;

			return result;
		}

		/// <summary>
		/// Follows the same path as GetValue, including adding a missing row, but reads through
		/// GetDoubleFieldValue and does no DBNull mapping of its own.
		/// </summary>
		public double GetDoubleValue(int alternativeID, int fieldTypeID)
		{
			SystemAlternativeRecordTable.Seek(alternativeID);
			int recordID = (int)SystemAlternativeRecordTable.GetFieldValue("RecordID");

			string valueColumnName = DataConnection.SystemRecordFieldTypeDataBroker.GetName(fieldTypeID);
			DaoRecordset dataTable = GetDataTableForFieldType(fieldTypeID);
			dataTable.Seek(recordID);

			double result;
			// Add new row if needed.
			if (dataTable.NoMatch)
			{
				dataTable.AddNew();
				dataTable.SetFieldValue("RecordID", recordID);

				result = dataTable.GetDoubleFieldValue(valueColumnName);
				dataTable.Update();
			}

			// just get value, existing row is available.
			else
			{
				result = dataTable.GetDoubleFieldValue(valueColumnName);
			}

			return result;

		}

		/// <summary>
		/// An inherited record is made local first, so the write does not change the row that the
		/// parent and its other inheriting alternatives share. The seek comes after that step so it
		/// reads the new local RecordID.
		/// </summary>
		public void SetValue(int alternativeID, int fieldTypeID, object newValue)
		{
				// make sure record is local if record is inherited.
				if (!IsRecordLocal(alternativeID))
				{
					MakeRecordLocal(alternativeID);
				}

				SystemAlternativeRecordTable.Seek(alternativeID);
				int recordID = (int)SystemAlternativeRecordTable.GetFieldValue("RecordID");

				string valueColumnName = DataConnection.SystemRecordFieldTypeDataBroker.GetName(fieldTypeID);
				DaoRecordset dataTable = GetDataTableForFieldType(fieldTypeID);
				dataTable.Seek(recordID);

				// add row if needed.
				if (dataTable.NoMatch)
				{
					dataTable.AddNew();
					dataTable.SetFieldValue("RecordID", recordID);
				}
				// Update row if needed.
				else
				{
					dataTable.Edit();
				}

				dataTable.SetFieldValue(valueColumnName, newValue);

				dataTable.Update();
		}
		/// <summary>
		/// A DataTable can belong to only one DataSet, so the table is placed in a new
		/// invariant-culture DataSet only when NewDataTable returned it without one.
		/// </summary>
		public DataTable GetEmptyCollectionTable(int fieldTypeID)

		{
			// create new table.
			DataTable table = NewDataTable(AlternativeTypeID, fieldTypeID);

			// add table to temp dataset if not already in a dataset.
			if (table.DataSet == null)
			{
				DataSet dataSet = new DataSet();
				dataSet.Locale = System.Globalization.CultureInfo.InvariantCulture;
				dataSet.Tables.Add(table);
			}

			return table;
		}

		/// <summary>
		/// The alternative type ID serves as the element type, so the collection table name comes
		/// from the alternative type's name and the field's name.
		/// </summary>
		public DataTable GetCollectionValue(int alternativeID, int fieldTypeID)
		{
			SystemAlternativeRecordTable.Seek(alternativeID);
			int recordID = (int)(SystemAlternativeRecordTable.GetFieldValue("RecordID"));
			return GetCollectionValueImpl(recordID, AlternativeTypeID, fieldTypeID);
		}

		/// <summary>
		/// The item count is kept in a sibling field type of the same alternative type named after
		/// the collection plus "Count"; for example, field X uses XCount.
		/// </summary>
		public void SetCollectionValue(int alternativeID, int fieldTypeID, DataTable value)
		{
			// update count field
			ISystemRecordFieldTypeDataBroker record = DataConnection.SystemRecordFieldTypeDataBroker;
			int countFieldTypeId = record.GetId(record.GetName(fieldTypeID) + "Count", AlternativeTypeID);
	         // The old count is read before SetValue overwrites it; a non-int old value, such as
	         // null from DBNull, is passed on as 0.
	         object oldValue = GetValue(alternativeID, countFieldTypeId);
			SetValue(alternativeID, countFieldTypeId, value.Rows.Count);

			// update table.
			SystemAlternativeRecordTable.Seek(alternativeID);
			int recordID = (int)(SystemAlternativeRecordTable.GetFieldValue("RecordID"));
			SetCollectionValueImpl(recordID, AlternativeTypeID, fieldTypeID, oldValue is int ? (int)oldValue : 0, value);
		}
		#endregion

		#region Helpers

		#region fields/properties

		// cache data tables since they will be used all of the time.
		private IDictionary dataRecordSubTypeTables = new Hashtable();
		/// <summary>
		/// Maps a field type ID to an open recordset. Several field types can map to the same
		/// SystemAlternativeDataTable instance; the others get the enumerated member table they
		/// belong to.
		/// </summary>
		private IDictionary DataRecordSubTypeTables
		{
			get { return dataRecordSubTypeTables; }
		}



		private int alternativeTypeID;
		protected int AlternativeTypeID
		{
			get { return alternativeTypeID; }
		}
		/// <summary>
		/// Opened once from the alternative type's name and kept open. It is a single shared
		/// cursor, so every helper seeks before it reads or edits.
		/// </summary>
		protected DaoRecordset SystemAlternativeRecordTable
		{
			get
			{
				if (systemAlternativeRecordTable == null)
				{
					string schemaVersionName = DataConnection.AlternativeTypeDataBroker.GetName(AlternativeTypeID);

					systemAlternativeRecordTable = OpenTable(
						DaoSystemRecordFieldTypeDataBrokerBase.GetSystemAlternativeRecordTableName(
						schemaVersionName));
				}

				return systemAlternativeRecordTable;
			}
		}
		private DaoRecordset systemAlternativeRecordTable;

		/// <summary>
		/// Column 0 holds the record ID: InsertSystemDataRecord reads it as the new ID, and the
		/// copy skips it.
		/// </summary>
		protected DaoRecordset SystemAlternativeDataTable
		{
			get
			{
				if (systemAlternativeDataTable == null)
				{
					string schemaVersionName = DataConnection.AlternativeTypeDataBroker.GetName(AlternativeTypeID);

					systemAlternativeDataTable = OpenTable(
						DaoSystemRecordFieldTypeDataBrokerBase.GetSystemAlternativeDataTableName(
						schemaVersionName));
				}

				return systemAlternativeDataTable;
			}
		}

		private DaoRecordset systemAlternativeDataTable;

		/// <summary>
		/// The cache holds snapshot recordsets keyed by collection table name and record ID, but only during
		/// CopyMergeVersions bulk copies. A non-bulk copy or Dispose closes it.
		/// </summary>
		private IDictionary copyCollectionQueryRecordsetCache;

		/// <summary>
		/// Collection item tables link back to their data record through this column.
		/// </summary>
		protected override String CollectionAttributeForeignKeyFieldName
		{
			get { return "RecordID"; }
		}
		#endregion

		/// <summary>
		/// Field 0 is read from the pending row after AddNew and before Update saves it, and that
		/// value becomes the new RecordID.
		/// </summary>
		protected virtual int InsertSystemDataRecord()
		{
			SystemAlternativeDataTable.AddNew();
			int id = (int)SystemAlternativeDataTable.GetFieldValue(0);
			SystemAlternativeDataTable.Update();
			return id;
		}

		protected virtual int GetParentID(int alternativeID)
		{
			return DataConnection.AlternativeManagerDataBroker(AlternativeTypeID).GetParentID(alternativeID);
		}

		protected virtual HmIDCollection ChildIDs(int alternativeID)
		{
			return DataConnection.AlternativeManagerDataBroker(AlternativeTypeID).ChildIDs(alternativeID);
		}

		protected virtual int GetRecordID(int alternativeID)
		{
			SystemAlternativeRecordTable.Seek(alternativeID);
			return (int)SystemAlternativeRecordTable.GetFieldValue("RecordID");
		}

		protected virtual void SetRecordID(int alternativeID, int recordID)
		{
			SystemAlternativeRecordTable.Seek(alternativeID);
			SystemAlternativeRecordTable.Edit();
			SystemAlternativeRecordTable.SetFieldValue("RecordID", recordID);
			SystemAlternativeRecordTable.Update();
		}

		protected virtual bool GetIsLocal(int alternativeID)
		{
			SystemAlternativeRecordTable.Seek(alternativeID);
			return (bool)SystemAlternativeRecordTable.GetFieldValue("IsLocal");
		}

		protected virtual void SetIsLocal(int alternativeID, bool isLocal)
		{
			SystemAlternativeRecordTable.Seek(alternativeID);
			SystemAlternativeRecordTable.Edit();
			SystemAlternativeRecordTable.SetFieldValue("IsLocal", isLocal);
			SystemAlternativeRecordTable.Update();
		}

		/// <summary>
		/// Acts only while alternativeID is inherited, and then recurses into every child before
		/// repointing the alternative itself. A local alternative ends the recursion, so its
		/// subtree keeps its rows.
		/// </summary>
		protected virtual void UpdateRecordID(int alternativeID, int recordID)
		{
			// update all inherited child records.
			if (!GetIsLocal(alternativeID))
			{
				HmIDCollection childIds = ChildIDs(alternativeID);
				for (int index = 0; index < childIds.Count; index++)
				{
					UpdateRecordID(childIds[index], recordID);
				}

				SetRecordID(alternativeID, recordID);
			}
		}

		/// <summary>
		/// The alternative itself is left alone; the walk goes down only through inherited
		/// children, and a local child and everything below it keep their rows.
		/// </summary>
		protected virtual void UpdateInheritedChildrenRecords(int alternativeID, int recordID)
		{
			HmIDCollection childIds = DataConnection.AlternativeManagerDataBroker(AlternativeTypeID).ChildIDs(alternativeID);
			for (int index = 0; index < childIds.Count; index++)
			{
				if (!GetIsLocal(childIds[index]))
				{
					SetRecordID(childIds[index], recordID);
					UpdateInheritedChildrenRecords(childIds[index], recordID);
				}
			}
		}

		/// <summary>
		/// Only the row in the main data table is deleted.
		/// </summary>
		protected void DeleteDataRecord(int recordID)
		{
			SystemAlternativeDataTable.Seek(recordID);
			SystemAlternativeDataTable.Delete();
		}

		/// <summary>
		/// Each recordset field is closed and set to null, so a second Dispose skips it;
		/// base.Dispose runs first.
		/// </summary>
		protected override void Dispose(Boolean disposing)
		{
			base.Dispose(disposing);
			if (systemAlternativeRecordTable != null)
			{
				systemAlternativeRecordTable.Close();
				systemAlternativeRecordTable = null;
			}
			if (systemAlternativeDataTable != null)
			{
				systemAlternativeDataTable.Close();
				systemAlternativeDataTable = null;
			}
			if (copyCollectionQueryRecordsetCache != null)
			{
				DisposeDictionary(copyCollectionQueryRecordsetCache);
				copyCollectionQueryRecordsetCache = null;
			}
			if (DataRecordSubTypeTables.Count > 0)
			{
				IDictionaryEnumerator valueEnum = DataRecordSubTypeTables.GetEnumerator();
				while (valueEnum.MoveNext())
				{
					((DaoRecordset)valueEnum.Value).Close();
				}
				DataRecordSubTypeTables.Clear();
			}
		}

		protected virtual int ChildCount(int alternativeID)
		{
			return DataConnection.AlternativeManagerDataBroker(AlternativeTypeID).ChildCount(alternativeID);
		}

		/// <summary>
		/// The Hashtable indexer gives null for a missing key, so the lookup runs once per field
		/// type. Field types whose enumerated member parent is the null member use the main data
		/// table; the rest use a table named after that member.
		/// </summary>
		protected DaoRecordset GetDataTableForFieldType(int attributeTypeId)
		{
			if (DataRecordSubTypeTables[attributeTypeId] == null)
			{
				ISystemRecordFieldTypeDataBroker record = DataConnection.SystemRecordFieldTypeDataBroker;
				int parentMemberID = record.GetEnumeratedTypeMemberParentID(attributeTypeId);
				if (parentMemberID == DataConnection.SystemRecordEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID)
				{
					DataRecordSubTypeTables[attributeTypeId] = SystemAlternativeDataTable;
				}
				else
				{
					string enumeratedMemberTableName = DataConnection.SystemRecordEnumeratedTypeMemberDataBroker.GetName(parentMemberID);
					DaoRecordset dataTable = OpenTable(enumeratedMemberTableName);
					DataRecordSubTypeTables[attributeTypeId] = dataTable;
				}
			}

			return (DaoRecordset)DataRecordSubTypeTables[attributeTypeId];
		}
		/// <summary>
		/// The collection table is built from the cached metadata row for the parent field type,
		/// with RecordID as its link column; names come from the field type broker and this class's
		/// name providers.
		/// </summary>
		protected override DataTable NewDataTable(int elementTypeId, int parentFieldTypeId)
		{
			MetaDataCache.FieldTypeRow parentFieldTypeRow = DataConnection.CurrentSchemaVersion.MetaDataCache.FieldType.FindByFieldTypeID(parentFieldTypeId);
			return DataLibrary.NewCollectionFieldDataTable(
				parentFieldTypeRow,
				elementTypeId,
				"RecordID",
				new FieldTypeNameHandler(DataConnection.SystemRecordFieldTypeDataBroker.GetName),
				new FieldTypeDataTableNameHandler(CollectionDataTableNameProvider),
				new EnumeratedMemberDataTableNameHandler(EnumeratedMemberDataTableNameProvider));
		}
		/// <summary>
		/// The name is built from the alternative type's name and the field type's name.
		/// </summary>
		protected override string GetCollectionTableName(int elementTypeID, int fieldTypeID)
		{
			return DaoSystemRecordFieldTypeDataBrokerBase.GetCollectionFieldTableName(DataConnection.AlternativeTypeDataBroker.GetName(elementTypeID), DataConnection.SystemRecordFieldTypeDataBroker.GetName(fieldTypeID));
		}
		/// <summary>
		/// The table name depends only on the enumerated member's own name.
		/// </summary>
		protected override string GetEnumeratedMemberTableName(int elementTypeID, int enumeratedTypeMemberID)
		{
			return DataConnection.SystemRecordEnumeratedTypeMemberDataBroker.GetName(enumeratedTypeMemberID);
		}

		/// <summary>
		/// One column, the record ID, is skipped, and every system record field type of this
		/// alternative type is considered.
		/// </summary>
		protected virtual void CopyRecordImpl(int fromRecordID, int toRecordID, bool betweenDifferentAlternatives)
		{
			HmIDCollection systemRecordFieldTypeIDs = DataConnection.SystemRecordFieldTypeDataBroker.GetSystemRecordFieldTypeIDs(AlternativeTypeID);
			CopyRecordImpl(SystemAlternativeDataTable, 1, fromRecordID, toRecordID,
				systemRecordFieldTypeIDs, betweenDifferentAlternatives);
		}

		/// <summary>
		/// The steps run in this order: plain columns, then enumerated member rows and one-to-one
		/// references, then collections. Collections are skipped only when a bulk insert is running
		/// and the copy is between different alternatives.
		/// </summary>
		private void CopyRecordImpl(DaoRecordset table, short numColumnsToSkip, int fromRecordID, int toRecordID, HmIDCollection fieldTypeIDs, bool betweenDifferentAlternatives)
		{
			// copy basic properties.
			CopyRecordBasic(table, numColumnsToSkip, fromRecordID, toRecordID);

			// copy referenced and enumerated types.
			CopyReferencedAndEnumeratedFieldTypesBasic(
				table, fromRecordID, toRecordID, fieldTypeIDs, betweenDifferentAlternatives);

			//not needed for bulk copy
			bool bulkCopy = (DataConnection.DomainDataSetDataBroker.CurrentBulkOperationState == BulkOperationType.Insert);
			if (!(bulkCopy && betweenDifferentAlternatives))
			{
				// copy collections.
				CopyCollectionFieldTypesBasic(fromRecordID, toRecordID, fieldTypeIDs, betweenDifferentAlternatives);
			}

        }
		/// <summary>
		/// The source values are buffered before the seek to toRecordID, because the same cursor is
		/// then moved. Columns below numColumnsToSkip (the keys) are not touched, and nothing
		/// happens when fromRecordID has no row.
		/// </summary>
		private void CopyRecordBasic(DaoRecordset table, short numColumnsToSkip, int fromRecordID, int toRecordID)
		{
			object[] columnValues = new object[table.FieldCount];
			table.Seek(fromRecordID);
			if (!table.NoMatch)
			{
				for (short index = numColumnsToSkip; index < columnValues.Length; index++)
				{
					columnValues[index] = table.GetFieldValue(index);
				}

				table.Seek(toRecordID);
				table.Edit();
				for (short index = numColumnsToSkip; index < columnValues.Length; index++)
				{
					table.SetFieldValue(index, columnValues[index]);
				}
				table.Update();
			}
		}
        /// <summary>
        /// A collection field is skipped when it is stored as binary, or when its enumerated member
        /// parent belongs to an Enumerated field that came earlier in the sorted order.
        /// </summary>
        private void CopyCollectionFieldTypesBasic(int fromRecordID, int toRecordID, HmIDCollection fieldTypeIDs, bool betweenDifferentAlternatives)
		{
			// sort so we do this always in the same order (to prevent deadlocks).
			int[] fieldTypeIDsSorted = new int[fieldTypeIDs.Count];
			fieldTypeIDs.CopyTo(fieldTypeIDsSorted);
			Array.Sort<int>(fieldTypeIDsSorted);
			fieldTypeIDs = new HmIDCollection(fieldTypeIDsSorted);

            IDictionary processedEnumTypeIDs = new Hashtable();

			// copy collection types.

            ISystemRecordFieldTypeDataBroker fieldTypeDataBroker = DataConnection.SystemRecordFieldTypeDataBroker;
            string alternativeTypeName = DataConnection.AlternativeTypeDataBroker.GetName(AlternativeTypeID);
            bool bulkCopy = (DataConnection.DomainDataSetDataBroker.CurrentBulkOperationState == BulkOperationType.Insert);
			for (int index = 0; index < fieldTypeIDs.Count; index++)
			{
				int fieldTypeID = fieldTypeIDs[index];

                if (fieldTypeDataBroker.GetFieldDataType(fieldTypeID) == FieldDataType.Enumerated)
                {
                    HmIDCollection enumMemberTypeIDs = fieldTypeDataBroker.GetEnumeratedTypeMemberIDs(fieldTypeID);
                    for (int indexEnumMember = 0; indexEnumMember < enumMemberTypeIDs.Count; indexEnumMember++)
                    {
                        int enumMemberTypeID = enumMemberTypeIDs[indexEnumMember];
                        
                        //make sure we process enum members only once across all of the field types.
                        processedEnumTypeIDs.Add(enumMemberTypeID, true);
                    }
               
                }

                if (fieldTypeDataBroker.GetFieldDataType(fieldTypeID) == FieldDataType.Collection && !fieldTypeDataBroker.GetIsSerializedAsBinary(fieldTypeID) &&
                    !processedEnumTypeIDs.Contains(fieldTypeDataBroker.GetEnumeratedTypeMemberParentID(fieldTypeID)))
				{
					// collectionFieldTypeIDs are the item's own field types, passed to the
					// recursive copy so that nested data is copied too.
					HmIDCollection collectionFieldTypeIDs = fieldTypeDataBroker.FieldTypeIDsForCollectionFieldType(fieldTypeID);
					string tableName = DaoSystemRecordFieldTypeDataBrokerBase.GetCollectionFieldTableName(alternativeTypeName, fieldTypeDataBroker.GetName(fieldTypeID));
					using (DaoRecordset table = OpenTable(tableName))
					{
						DaoQueryDef systemRecordQuery = null;
                        DaoRecordset systemRecordQueryRS = null;
                        try
                        {
                            /** In the bulk case we can reuse the query recordset object so we wont need to close and reopen each time. To do this we check if the query already exists in the cache,
                             * and reuse. If the query does not exist in the cache we will create the query and it to the cache. Before creating a new cache entry we will need to clear the cache list since
                             * we are no longer using previously cached quries.*/
							
                            if (bulkCopy)
                            {
                                if (copyCollectionQueryRecordsetCache == null)
                                {
                                    copyCollectionQueryRecordsetCache = new Hashtable();
                                }

			                // The cache is keyed by table name and fromRecordID, so a cached snapshot
			                // is reused only for the record it was built with.
			                string cacheKey = tableName + "|" + fromRecordID.ToString(CultureInfo.InvariantCulture);
			                systemRecordQueryRS = (DaoRecordset)copyCollectionQueryRecordsetCache[cacheKey];

                            if (systemRecordQueryRS == null)
								{
									systemRecordQuery = NewQuery(string.Format(
										CultureInfo.InvariantCulture, "SELECT ItemID FROM {0} WHERE RecordID = {1}", tableName, fromRecordID));
									// Being a snapshot, the recordset does not show the item rows
									// this loop adds to the same table.
									systemRecordQueryRS = systemRecordQuery.OpenRecordset(RecordsetType.OpenSnapshot);
                                copyCollectionQueryRecordsetCache[cacheKey] = systemRecordQueryRS;
							}
                        }
                        else
                        {
                            // A non-bulk copy empties the cache, so snapshots kept from a bulk run
                            // are closed before a fresh query is opened.
                            if (copyCollectionQueryRecordsetCache != null)
                            {
                                DisposeDictionary(copyCollectionQueryRecordsetCache);
                                copyCollectionQueryRecordsetCache = null;
                            }
                            
                            systemRecordQuery = NewQuery(string.Format(
									CultureInfo.InvariantCulture, "SELECT ItemID FROM {0} WHERE RecordID = {1}", tableName, fromRecordID));
                                systemRecordQueryRS = systemRecordQuery.OpenRecordset(RecordsetType.OpenSnapshot);
                        }


							bool hasRecords = false;

                         while (!systemRecordQueryRS.EOF)
						{
							// Each source item gets a new item row under toRecordID. Its columns
							// are then copied with two columns skipped (ItemID and RecordID), so
							// the new ItemID and link stay in place.
							table.AddNew();
							int itemID = (int)table.GetFieldValue("ItemID");
							table.SetFieldValue("RecordID", toRecordID);
							table.Update();

                            CopyRecordImpl(table, 2,(int)systemRecordQueryRS.GetFieldValue("ItemID"), itemID, collectionFieldTypeIDs, betweenDifferentAlternatives);

                            systemRecordQueryRS.MoveNext();
                            hasRecords = true;
						}

                            // The cached snapshot is rewound so the next reuse starts at its first
                            // row; this only happens once a row was read, so an empty recordset is
                            // never moved.
                            if (hasRecords) systemRecordQueryRS.MoveFirst();
                        }
                        finally
                        {
                            // In the bulk case the recordset stays open in the cache until a
                            // non-bulk copy or Dispose closes it; the query def is disposed either
                            // way.
                            if (!bulkCopy)
                            {
                                if (systemRecordQueryRS != null) systemRecordQueryRS.Dispose();
                            }
                            
                            if (systemRecordQuery != null) systemRecordQuery.Dispose();

                            
						}
					}
				}
			}
		}

		private void CopyReferencedAndEnumeratedFieldTypesBasic(DaoRecordset table, int fromParentRecordID, int toParentRecordID, HmIDCollection fieldTypeIDs, bool betweenDifferentAlternatives)
		{
			// sort so we do this always in the same order (to prevent deadlocks).
			int[] fieldTypeIDsSorted = new int[fieldTypeIDs.Count];
			fieldTypeIDs.CopyTo(fieldTypeIDsSorted);
			Array.Sort(fieldTypeIDsSorted);
			fieldTypeIDs = new HmIDCollection(fieldTypeIDsSorted);

            IDictionary processedEnumTypeIDs = new Hashtable();

			// copy some types.
			ISystemRecordFieldTypeDataBroker record = DataConnection.SystemRecordFieldTypeDataBroker;
			// parentTable holds the table passed in, because table is reassigned per field below.
			DaoRecordset parentTable = table;
			for (int index = 0; index < fieldTypeIDs.Count; index++)
			{
				int fieldTypeID = fieldTypeIDs[index];
				FieldDataType fieldType = record.GetFieldDataType(fieldTypeID);
                // Field types whose own enumerated member parent was already handled are skipped,
                // because the recursive copy of that member covers them.
                if (fieldType == FieldDataType.Enumerated && !processedEnumTypeIDs.Contains(record.GetEnumeratedTypeMemberParentID(fieldTypeID)))
                {
                    HmIDCollection enumMemberTypeIDs = record.GetEnumeratedTypeMemberIDs(fieldTypeID);
                    for (int indexEnumMember = 0; indexEnumMember < enumMemberTypeIDs.Count; indexEnumMember++)
                    {
                        int enumMemberTypeID = enumMemberTypeIDs[indexEnumMember];
                        
                        //make sure we process enum members only once across all of the field types.
                        processedEnumTypeIDs.Add(enumMemberTypeID, true);

                        // for enumerated types we need to do the copy recursively.
                        HmIDCollection enumMemberTypeFieldTypeIDs = DataConnection.SystemRecordEnumeratedTypeMemberDataBroker.SupportedFieldTypeIDs(enumMemberTypeID);
                        if (enumMemberTypeFieldTypeIDs.Count > 0)
                        {
                            // use the first non-collection field type to get table.
                            int copyFieldTypeID = 0;
                            // The member's table is found through its first non-collection field
                            // type; a member made up only of collections has no such table, so
                            // nothing is copied for it.
                            while (copyFieldTypeID < enumMemberTypeFieldTypeIDs.Count &&
                                record.GetFieldDataType(enumMemberTypeFieldTypeIDs[copyFieldTypeID]) == FieldDataType.Collection)
                                copyFieldTypeID++;
                            if (copyFieldTypeID < enumMemberTypeFieldTypeIDs.Count)
                            {
                                using (DaoRecordset enumMemberTable =
                                    OpenTable(DataConnection.SystemRecordFieldTypeDataBroker.GetTableName(
                                        enumMemberTypeFieldTypeIDs[copyFieldTypeID])))
                                {
                                    // if enum member exists for from id then copy to to id.
                                    enumMemberTable.Seek(fromParentRecordID);
                                    {
                                        // A copy happens only when the source has a member row and
                                        // the target has none. The new target row gets
                                        // toParentRecordID in column 0, and the rest is then
                                        // copied recursively, skipping that column.
                                        if (!enumMemberTable.NoMatch)
                                        {
                                            // enum member missing for to id.
                                            enumMemberTable.Seek(toParentRecordID);
                                            if (enumMemberTable.NoMatch)
                                            {
                                                enumMemberTable.AddNew();
                                                enumMemberTable.SetFieldValue(0, toParentRecordID);
                                                enumMemberTable.Update();

                                                // recursive copy.
                                                CopyRecordImpl(enumMemberTable, 1, fromParentRecordID, toParentRecordID,
                                                    enumMemberTypeFieldTypeIDs, betweenDifferentAlternatives);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
				}
                else if (fieldType == FieldDataType.Referenced &&
					record.GetReferenceCardinality(fieldTypeID) == ReferenceCardinality.OneToOne)
				{
					// get referenced element type.
					IModelingElementManagerDataBroker elementManagerDataBroker;
					int referencedTypeId = record.GetReferencedTypeId(fieldTypeID);
					// The manager comes from the referenced element kind; any kind other than
					// DomainElement or SupportElement throws.
					switch (record.GetReferencedElementType(fieldTypeID))
					{
						case ReferencedElementType.DomainElement:
							elementManagerDataBroker = DataConnection.DomainElementManagerDataBroker(referencedTypeId);
							break;
						case ReferencedElementType.SupportElement:
							elementManagerDataBroker = DataConnection.SupportElementManagerDataBroker(referencedTypeId);
							break;
						default:
							throw new ArgumentNullException();
					}

					// if is enum type member then copy enum element.
					int parentEnumTypeMemberID = record.GetEnumeratedTypeMemberParentID(fieldTypeID);
					// A field that belongs to an enumerated member is stored in that member's
					// table; any other field is stored in the table passed in.
					if (parentEnumTypeMemberID != DataConnection.SupportElementEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID)
					{
						table = GetDataTableForFieldType(fieldTypeID);
					}
					else
					{
						table = parentTable;
					}

					// if parent id exists then copy referenced element.
					table.Seek(fromParentRecordID);
					if (!table.NoMatch)
					{
						// copy referenced element.
						string referenceFieldName = record.GetName(fieldTypeID);
						object oldValue = table.GetFieldValue(referenceFieldName);
						// An int value is copied as a new referenced element of this alternative
						// type, and the target row stores the new ID rather than the old one; a
						// null or non-int value leaves the target as it is.
						if (oldValue is int)
						{
							int oldId = (int)oldValue;
							int newId = elementManagerDataBroker.Copy(oldId, AlternativeTypeID);

							table.Seek(toParentRecordID);
							table.Edit();
							table.SetFieldValue(referenceFieldName, newId);
							table.Update();
						}
					}
				}
			}
		}

		#endregion
	}

    #region DaoSystemRecordEnumeratedTypeMemberDataBroker
    /// <summary>
    /// Passes the connection to DaoEnumeratedTypeMemberDataBrokerBase and adds no members of its
    /// own.
    /// </summary>
    internal sealed class DaoSystemRecordEnumeratedTypeMemberDataBroker : DaoEnumeratedTypeMemberDataBrokerBase
    {
        public DaoSystemRecordEnumeratedTypeMemberDataBroker(IDaoDataConnection dataConnection)
            : base(dataConnection)
        { }
    }
    #endregion

}
