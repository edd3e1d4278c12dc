/*
 * Keeps a positional list of collection items, each an ItemID paired with its parent ElementID,
 * and reads and writes their fields in a SQLite table whose name comes from a subclass. The pairs
 * are loaded lazily from a cross-element reader into an in-memory list, and each method turns a
 * list index into an ItemID before running SQL. Sub-enumerated fields live in a separate enum
 * table keyed by item ID, and a missing row there is inserted on demand and the operation retried.
 * In bulk load mode, values come straight off the forward-only reader, so indices must be visited
 * one after another from the start. Add and Delete also adjust a cached child count stored on the
 * parent element.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.SQLite;

namespace Syrofen.Domain.DataObjects.Sqlite
{
	/// <summary>
	/// Subclasses supply the table names, the cross-element query, the statistics SQL, the bulk
	/// SetValues SQL and the test for sub-enumerated fields; this base keeps the index cache and
	/// runs the per-row SQL.
	/// </summary>
	public abstract class SqliteCrossElementFieldListManagerDataBrokerBase: SqliteMetaDataBrokerBase, ICrossElementFieldListManagerDataBroker
	{
		#region ICrossElementFieldListManagerDataBroker Members

		/// <summary>
		/// Reads the ElementID half of the cached pair directly, without applying the pending
		/// ItemID remaps that GetItemIDElementIDPair applies.
		/// </summary>
		public int GetActiveElementID(int index)
		{
			return IndexToItemIDMap[index].Value;
		}

		/// <summary>
		/// Prepares for a new sort and filter: closes any open reader, drops both caches so they
		/// rebuild from the new query, and rewinds Position to -1 so a bulk read of index 0
		/// advances exactly one row.
		/// </summary>
		public void Initialize(SortContextCollection sortContexts, FilterContextCollection filterContexts)
		{
			this.sortContexts = sortContexts;
			this.filterContexts = filterContexts;
			DisposeSQLiteObjects();
			InitializeCaches();
			position = -1;
			// The subclass builds the query and fills the map from field name to reader column
			// that bulk reads use.
			crossElementCommand = NewCrossElementCommand(out fieldNameToRecordsetIndexMap);
			crossElementRecordset = crossElementCommand.ExecuteReader();
		}
		public SortContextCollection ActiveSortContexts { get { return sortContexts; } }

		public FilterContextCollection ActiveFilterContexts { get { return filterContexts; } }

		public abstract string GetTableName(int fieldTypeId);

		/// <summary>
		/// Raises the parent's cached count before the insert and lowers it again if the insert
		/// throws; on success it appends the new pair to the cache and returns its index, which
		/// equals the old Count.
		/// </summary>
		public virtual int Add(int elementID)
		{
			EnsureIndexToItemIDMapInitialized();

			UpdateCollectionCachedCount(elementID, 1);

			try
			{
				SQLiteCommand cmd;
				// The cache key includes the table name, so each collection table gets its own
				// cached insert command.
				string methodName = BaseAddCommandName + CollectionTableName;
				CachedCommand(methodName, AddItemQueryText, null, out cmd);

				cmd.Parameters["@ElementID"].Value = elementID;

				// Exactly one row must be inserted; any other count raises ArgumentException, and
				// the catch below rolls the count back.
				if (1 != cmd.ExecuteNonQuery())
				{
					throw new ArgumentException();
				}
			}
			catch (Exception e)
			{
				//If the add operation fails, reset the count of the parent  element.
				UpdateCollectionCachedCount(elementID, -1);

				throw e;
			}
			// The new ItemID is the connection's last inserted rowid, so no other insert may run
			// on this connection between the INSERT and this call.
			int itemID = (int)SqliteConnection.GetLastInsertRowId();
			return AddItemIDToCache(itemID, elementID);
		}

		protected virtual string AddItemQueryText(CommandTextContext context, out DbParameter[] parameters)
		{
			parameters = new DbParameter[] { NewParameter("@ElementID", DbType.Int32) };
			return String.Format(
				CultureInfo.InvariantCulture,
				"INSERT INTO {0} (ElementID) VALUES (@ElementID);",
				CollectionTableName);
		}

		/// <summary>
		/// Resolves the index to its current ItemID, deletes that row, then removes the cache
		/// entry, so every later index shifts down by one, and lowers the parent's count.
		/// </summary>
		public virtual void Delete(int index)
		{
			EnsureIndexToItemIDMapInitialized();

			KeyValuePair<int, int> itemIDElementIDPair = GetItemIDElementIDPair(index);

			int itemID = itemIDElementIDPair.Key;
			int elementID = itemIDElementIDPair.Value;

			using (SQLiteCommand cmd = NewCommand(String.Format(CultureInfo.InvariantCulture,
				"DELETE FROM {0} WHERE ItemID = {1};",
				CollectionTableName,
			 	itemID)))
			{
				if (1 != cmd.ExecuteNonQuery())
				{
					throw new ArgumentException();
				}
			}

			RemoveItemIDFromCache(index);

			UpdateCollectionCachedCount(elementID, -1);
		}

		/// <summary>
		/// Deletes several items in one statement. Example: indices {0,2,3} whose elements are A, A
		/// and B give counts A→2 and B→1, which become {2:[A], 1:[B]} for BulkUpdateCachedCounts;
		/// the base version of that method throws NotSupportedException, so this path works only
		/// where a subclass overrides it.
		/// </summary>
		public virtual void Delete(HmIDCollection indices)
		{
			// Null or empty input does nothing, which also guarantees the IN list below is never
			// empty.
			if (indices == null || indices.Count == 0)
			{
				return;
			}

			EnsureIndexToItemIDMapInitialized();

			IDictionary<int, int> elementIDToChildCountMap = TypeLibrary.NewGenericDictionaryFor<int, int>(indices.Count);
			StringBuilder whereClauseSB = new StringBuilder();

			foreach (int index in indices)
			{
				KeyValuePair<int, int> itemIDElementIDPair = GetItemIDElementIDPair(index);

				whereClauseSB.Append(itemIDElementIDPair.Key);
				whereClauseSB.Append(',');

				int elementID = itemIDElementIDPair.Value;
				int count = 0;
				// TryGetValue leaves count at 0 on a miss, so a new element starts at 1 and a
				// repeated one goes up by one each time.
				if (!elementIDToChildCountMap.TryGetValue(elementID, out count))
				{
					elementIDToChildCountMap.Add(elementID, ++count);
				}
				else
				{
					elementIDToChildCountMap[elementID] = ++count;
				}
			}

			// Drops the trailing comma left by the loop.
			whereClauseSB.Remove(whereClauseSB.Length - 1, 1);

			// Turns element→count into count→elements, so parents that lose the same number of
			// children can be updated together.
			var offsetCountToIdsMap = new Dictionary<int, HmIDCollection>();
			foreach(var kvp in elementIDToChildCountMap)
			{
				HmIDCollection ids;
				if (!offsetCountToIdsMap.TryGetValue(kvp.Value, out ids))
				{
					ids = new HmIDCollection(1);
					offsetCountToIdsMap.Add(kvp.Value, ids);
				}

				ids.Add(kvp.Key);
			}

			using (SQLiteCommand cmd = NewCommand(String.Format(CultureInfo.InvariantCulture,
				"DELETE FROM {0} WHERE ItemID IN ({1})",
				CollectionTableName,
				whereClauseSB)))
			{
				// The deleted row count must equal the number of indices; a repeated index matches
				// one ItemID only once, so it raises ArgumentException.
				if (indices.Count != cmd.ExecuteNonQuery())
				{
					throw new ArgumentException();
				}
			}

			BulkUpdateCachedCounts(offsetCountToIdsMap);

			// Removes from the last listed index backwards; with ascending indices, each removal
			// leaves the positions still to remove unchanged.
			for (int i = indices.Count - 1; i >= 0; i--)
			{
				IndexToItemIDMap.RemoveAt(indices[i]);
			}
		}

		public void Clear()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// In bulk load mode, reads the column from the reader's current row after stepping to the
		/// index; otherwise ElementID and ItemID come from the cache and any other field runs a
		/// per-item SELECT.
		/// </summary>
		public object GetValue(int index, int fieldTypeId, string fieldTypeName)
		{
			if (IsInBulkLoadMode)
			{
				// In bulk mode, Position may only stay put or move forward by one, so asking for
				// any other index throws IndexOutOfRangeException.
				Position = index;
				// AdvanceRecordset disposes the reader after its last row, so a null or closed
				// reader means no data, and DBNull is returned.
				if (crossElementRecordset == null || CrossElementRecordset.IsClosed)
				{
					return DBNull.Value;
				}
				int i = 0;
				if (!FieldNameToRecordsetIndexMap.TryGetValue(fieldTypeName, out i))
				{
					throw new IndexOutOfRangeException();
				}
				if (CrossElementRecordset.IsDBNull(i))
				{
					return null;
				}
				return CrossElementRecordset.GetValue(i);
			}

			switch (fieldTypeName)
			{
				case "ElementID":
					// An ElementID past the end gives DBNull, while ItemID has no such check and
					// lets the list indexer throw.
					if (index < IndexToItemIDMap.Count)
					{
						return GetItemIDElementIDPair(index).Value;
					}
					return DBNull.Value;
				case "ItemID":
					return GetItemIDElementIDPair(index).Key;
			}

			SQLiteCommand cmd;

			KeyValuePair<int, int> itemIDElementIDPair = GetItemIDElementIDPair(index);
			int itemID = itemIDElementIDPair.Key;

			// Sub-enumerated values sit in their own table, matched on EnumTableFieldIDName; the
			// command is cached per table and field name.
			if (IsSubEnumeratedField(fieldTypeId))
			{
				string enumTableName = EnumTableNameFor(fieldTypeId);
				CachedCommand("SqliteCrossElementFieldListManagerDataBrokerBase.GetValue" + enumTableName + fieldTypeName,
					delegate(CommandTextContext context, out DbParameter[] parameters)
					{
						parameters = new DbParameter[] { NewParameter("@ItemID", DbType.Int32) };

						return String.Format(
							CultureInfo.InvariantCulture,
							"SELECT {0} FROM {1} WHERE {2} = @ItemID;",
							fieldTypeName,
							enumTableName,
							EnumTableFieldIDName);
					},
					null,
					out cmd);

				cmd.Parameters["@ItemID"].Value = itemID;

				// The two delegates go to ExecuteNullableScalar; the second inserts a row holding
				// only this item's ID into the enum table and reads the value again through
				// GetValue.
				return SqliteLibrary.ExecuteNullableScalar(cmd, 
					delegate { return null; }, 
					delegate(ref object returnValue)
					{
						using (SQLiteCommand command = NewCommand(
							String.Format(
								CultureInfo.InvariantCulture,
								"INSERT INTO {0} ({1}) VALUES ({2});",
								enumTableName,
								EnumTableFieldIDName,
								itemID)))
						{
							if (1 != command.ExecuteNonQuery())
							{
								throw new ArgumentException();
							}
						}

                        returnValue = GetValue(index, fieldTypeId, fieldTypeName);
					});
			}
			else
			{
				CachedCommand("SqliteCrossElementFieldListManagerDataBrokerBase.GetValue" + CollectionTableName + fieldTypeName,
					delegate(CommandTextContext context, out DbParameter[] parameters)
					{
						parameters = new DbParameter[] { NewParameter("@ItemID", DbType.Int32) };

						return String.Format(
							CultureInfo.InvariantCulture,
							"SELECT {0} FROM {1} WHERE ItemID = @ItemID;",
							fieldTypeName,
							CollectionTableName);
					},
					null,
					out cmd);

				cmd.Parameters["@ItemID"].Value = itemID;

				return SqliteLibrary.ExecuteNullableScalar(cmd);
			}
		}

		/// <summary>
		/// Follows the same paths as GetValue but returns double.NaN for NULL, DBNull or a reader
		/// with no more rows.
		/// </summary>
		public double GetDoubleValue(int index, int fieldTypeId, string fieldTypeName)
		{
			if (IsInBulkLoadMode)
			{
				Position = index;
				if (crossElementRecordset == null || CrossElementRecordset.IsClosed)
				{
					return double.NaN;
				}
				int i = 0;
				if (!FieldNameToRecordsetIndexMap.TryGetValue(fieldTypeName, out i))
				{
					throw new IndexOutOfRangeException();
				}
				if (CrossElementRecordset.IsDBNull(i))
				{
					return double.NaN;
				}
				return CrossElementRecordset.GetDouble(i);
			}

			if (IsSubEnumeratedField(fieldTypeId))
			{
				object value = GetValue(index, fieldTypeId, fieldTypeName);
				// The boxed value is unboxed as a double, so the enum column must return a double.
				return (value == null || value == DBNull.Value) ? double.NaN : (double)value;
			}

			SQLiteCommand cmd;

			KeyValuePair<int, int> itemIDElementIDPair = GetItemIDElementIDPair(index);
			int itemID = itemIDElementIDPair.Key;

			// Uses the same cache key and SELECT as GetValue's non-enum branch, so whichever
			// method runs first creates the shared command.
			CachedCommand("SqliteCrossElementFieldListManagerDataBrokerBase.GetValue" + CollectionTableName + fieldTypeName,
				delegate(CommandTextContext context, out DbParameter[] parameters)
				{
					parameters = new DbParameter[] { NewParameter("@ItemID", DbType.Int32) };

					return String.Format(
						CultureInfo.InvariantCulture,
						"SELECT {0} FROM {1} WHERE ItemID = @ItemID;",
						fieldTypeName,
						CollectionTableName);
				},
				null,
				out cmd);

			cmd.Parameters["@ItemID"].Value = itemID;
			
			double? returnValue = null;
			cmd.ExecuteDouble(ref returnValue);

			return returnValue.HasValue ? returnValue.Value : double.NaN;
		}

		/// <summary>
		/// Writes one field of one item. In bulk insert mode, or for ordinary fields, it updates
		/// the collection table; otherwise the value goes to the field's enum table.
		/// </summary>
		public virtual void SetValue(int index, int fieldTypeId, string fieldTypeName, object value)
		{
			KeyValuePair<int, int> itemIDElementIDPair = GetItemIDElementIDPair(index);

			int itemID = itemIDElementIDPair.Key;
			int elementID = itemIDElementIDPair.Value;

			if (IsInBulkInsertMode || !IsSubEnumeratedField(fieldTypeId))
			{
				SQLiteCommand cmd;
				CachedCommand(
					"SqliteCrossElementFieldListManagerDataBroker.SetValue" + CollectionTableName + fieldTypeName,
					delegate(CommandTextContext context, out DbParameter[] parameters)
					{
						// The field's data type sets the parameter's DbType only when the command
						// is first built; later calls reuse the cached parameters.
						FieldDataType dataType = DataConnection.ModelingElementFieldTypeDataBroker(ModelingElementType.All).GetFieldDataType(fieldTypeId);
						parameters = new DbParameter[] { NewParameter("@Value", SqliteLibrary.GetDbType(dataType)), NewParameter("@ItemID", DbType.Int32) };

						return String.Format(
							CultureInfo.InvariantCulture,
							"UPDATE {0} SET {1} = @Value WHERE ItemID = @ItemID;",
							CollectionTableName,
							fieldTypeName);
					},
					null,
					out cmd);

				cmd.Parameters["@ItemID"].Value = itemID;
                // Null becomes DBNull so the column is set to SQL NULL.
                cmd.Parameters["@Value"].Value = value == null ? DBNull.Value : value;

				if (1 != cmd.ExecuteNonQuery())
				{
					throw new ArgumentException();
				}
			}
			else
			{
				string tableName = EnumTableNameFor(fieldTypeId);

				SQLiteCommand cmd;
				CachedCommand(
					"SqliteCrossElementFieldListManagerDataBroker.SetValue" + tableName + fieldTypeName,
					delegate(CommandTextContext context, out DbParameter[] parameters)
					{
						FieldDataType dataType = DataConnection.ModelingElementFieldTypeDataBroker(ModelingElementType.All).GetFieldDataType(fieldTypeId);
						parameters = new DbParameter[] { NewParameter("@Value", SqliteLibrary.GetDbType(dataType)), NewParameter("@ItemID", DbType.Int32) };

						return String.Format(
							CultureInfo.InvariantCulture,
							"UPDATE {0} SET {1} = @Value WHERE {2} = @ItemID;",
							tableName,
							fieldTypeName,
							EnumTableFieldIDName);
					},
					null,
					out cmd);

				cmd.Parameters["@ItemID"].Value = itemID;
                cmd.Parameters["@Value"].Value = value == null ? DBNull.Value : value;

				// No updated row means the enum row does not exist yet: a row holding only the
				// item ID is inserted, then the recursive SetValue's UPDATE finds that row.
				if (1 != cmd.ExecuteNonQuery())
				{
					using (SQLiteCommand command = NewCommand(
						String.Format(
							CultureInfo.InvariantCulture,
							"INSERT INTO {0} ({1}) VALUES ({2});",
							tableName,
							EnumTableFieldIDName,
							itemID)))
					{
						if (1 != command.ExecuteNonQuery())
						{
							throw new ArgumentException();
						}
					}

					SetValue(index, fieldTypeId, fieldTypeName, value);
				}
			}
		}

		//
		// Generates the command text for setting MULTIPLE records to single value
		// it should only be used for bulk operations and especially dangerous for ad-hoc use
		// as criteria and query manipulation might alter the results, therefore I don't pass
		// query information to this method
		//
		public virtual void SetValues(string fieldTypeName, SetValuesOperation operation, object value, FilterContextCollection filterContextCollection)
		{
			// delegate generation of the command text to inheriting classes
			using (SQLiteCommand command = NewCommand(this.SetValuesCommandTextDelegate(fieldTypeName, operation, value, filterContextCollection)))
			{
				// Any number of rows may change here; the affected count is not checked.
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Column in each enum table that holds the ItemID.
		/// </summary>
		protected abstract string EnumTableFieldIDName { get; }

		/// <summary>
		/// Throws in bulk load mode, because building the index cache would consume the same reader
		/// that bulk reads step through.
		/// </summary>
		public int Count
		{
			get
			{
				if (IsInBulkLoadMode)
				{
					throw new NotSupportedException();
				}
				return IndexToItemIDMap.Count;
			}
		}

		/// <summary>
		/// Makes sure lazily created enum rows exist for the active sort and filter fields, then
		/// runs the subclass's query and maps column i to statTypes[i]; a NULL column or an empty
		/// result gives NaN.
		/// </summary>
		public double[] GetStatisticValues(int fieldTypeID, string fieldTypeName, StatisticType[] statTypes)
		{
			CheckForLazyInitializedRows(ActiveSortContexts, ActiveFilterContexts);

			using (SQLiteCommand cmd = NewCommand(GetStatisticValuesQueryText(fieldTypeID, fieldTypeName, statTypes)))
			{
				using (DbDataReader reader = cmd.ExecuteReader())
				{
					double[] retVal = new double[statTypes.Length];

					if (reader.Read())
					{
						for (int i = 0; i < statTypes.Length; ++i)
						{
							if (reader.IsDBNull(i))
							{
								retVal[i] = double.NaN;
							}
							else
							{
								retVal[i] = reader.GetDouble(i);
							}
						}
					}
					else
					{
						for (int i = 0; i < statTypes.Length; ++i)
						{
							retVal[i] = double.NaN;
						}
					}

					return retVal;
				}
			}
		}
		protected abstract string GetStatisticValuesQueryText(int fieldTypeID, string fieldTypeName, StatisticType[] statTypes);
		#endregion

		#region Constructors
		/// <summary>
		/// The count field type's Id names the field on the parent element that Add and Delete
		/// adjust.
		/// </summary>
		public SqliteCrossElementFieldListManagerDataBrokerBase(ISqliteDataConnection dataConnection, IFieldType collFieldType, IFieldType countCollFieldType)
			: base(dataConnection)
		{
			this.collFieldType = collFieldType;
			this.countCollFieldType = countCollFieldType;
		}
		#endregion

		#region Etc
		protected virtual IModelingElementManagerDataBroker ModelingElementManagerDataBroker { get { return DataConnection.ModelingElementManagerDataBroker(ModelingElementType.All, 0); } }

		/// <summary>
		/// Opens the query when no reader is held, also refilling the field-name map; after an
		/// exhausted reader has been disposed, the next access starts again from the first row.
		/// </summary>
		protected DbDataReader CrossElementRecordset
		{
			get
			{
				if (crossElementRecordset == null)
				{
					crossElementCommand = NewCrossElementCommand(out fieldNameToRecordsetIndexMap);
					crossElementRecordset = crossElementCommand.ExecuteReader();
				}
				return crossElementRecordset;
			}
		}

		protected string CollectionTableName
		{
			get
			{
				if (collectionTableName == null)
				{
					collectionTableName = this.GetCollectionTableName();
				}
				return collectionTableName;
			}
		}

		protected abstract string GetCollectionTableName();

		/// <summary>
		/// Read from the shared data-set broker on every call, so the mode can change between
		/// calls.
		/// </summary>
		protected bool IsInBulkLoadMode
		{
			get { return DataConnection.DomainDataSetDataBroker.CurrentBulkOperationState == BulkOperationType.Load; }
		}

		protected bool IsInBulkInsertMode
		{
			get { return DataConnection.DomainDataSetDataBroker.CurrentBulkOperationState == BulkOperationType.Insert; }
		}

		protected abstract SQLiteCommand NewCrossElementCommand(out IDictionary<string, int> fieldNameToRecordsetIndexMap);

		/// <summary>
		/// Each entry is (ItemID, ElementID) at its list position; the first access fills it from
		/// reader columns 0 and 1.
		/// </summary>
		protected IList<KeyValuePair<int, int>> IndexToItemIDMap
		{
			get
			{
				EnsureIndexToItemIDMapInitialized();
				return indexToItemIDMap;
			}
		}
		/// <summary>
		/// Maps old ItemIDs to replacement IDs, and GetItemIDElementIDPair applies and removes each
		/// entry on lookup; its initial capacity comes from Count, so the first access throws in
		/// bulk load mode.
		/// </summary>
		protected IDictionary<int, int> ModifiedItemIDMap
		{
			get
			{
				if (modifiedItemIDMap == null)
				{
					modifiedItemIDMap = new Dictionary<int, int>(Count);
				}
				return modifiedItemIDMap;
			}
		}

		/// <summary>
		/// In normal mode any value is stored. In bulk load mode only +1 is allowed and reads the
		/// next row: from -1, index 0 reads the first row, index 1 the second, and jumping to 3
		/// throws.
		/// </summary>
		protected int Position
		{
			get { return position; }

			set
			{
				if (value == Position)
				{
					return;
				}

				if (!IsInBulkLoadMode)
				{
					position = value;
					return;
				}

				if (value == Position + 1)
				{
					AdvanceRecordset();
					position = value;
				}
				else
				{
					throw new IndexOutOfRangeException();
				}
			}
		}

		protected IDictionary<string, int> FieldNameToRecordsetIndexMap {
			get { return fieldNameToRecordsetIndexMap; }
		}

		protected IFieldType CollectionFieldType { get { return this.collFieldType; } }
		protected IFieldType CollectionCountFieldType { get { return this.countCollFieldType;} }

		protected abstract bool IsSubEnumeratedField(int fieldTypeId);

		protected abstract string EnumTableNameForBasic(int fieldTypeId);

		/// <summary>
		/// True when any filter or sort uses a field named Label, or the extra filter SQL contains
		/// "Label" anywhere, matched case-sensitively.
		/// </summary>
		protected bool IncludesLabelCriteria()
		{
			if (ActiveFilterContexts != null)
			{
				for (int i = 0; i < ActiveFilterContexts.Count; ++i)
				{
					if (ActiveFilterContexts[i].Field.Name == "Label")
					{
						return true;
					}
				}
				if (ActiveFilterContexts.AdditionalFilterSQL != null && ActiveFilterContexts.AdditionalFilterSQL.IndexOf("Label") > -1)
				{
					return true;
				}
			}
			if (ActiveSortContexts != null)
			{
				for (int i = 0; i < ActiveSortContexts.Count; ++i)
				{
					if (ActiveSortContexts[i].Field.Name == "Label")
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Example: the cache holds (10,5) at index 3 and the remap has 10→42; the call stores
		/// (42,5) at index 3, removes key 10 and returns (42,5).
		/// </summary>
		protected KeyValuePair<int, int> GetItemIDElementIDPair(int index)
		{
			KeyValuePair<int, int> keyValuePair = IndexToItemIDMap[index];

			// Are any pending updates?
			if (ModifiedItemIDMap.Count > 0)
			{
				int updatedItemID;
				int itemID = keyValuePair.Key;
				if (ModifiedItemIDMap.TryGetValue(itemID, out updatedItemID))
				{
					keyValuePair = new KeyValuePair<int, int>(updatedItemID, keyValuePair.Value);
					IndexToItemIDMap[index] = keyValuePair;
					ModifiedItemIDMap.Remove(itemID);
				}
			}

			return keyValuePair;
		}

		/// <summary>
		/// Caches the subclass's table name per field type ID; Dispose clears this cache.
		/// </summary>
		protected string EnumTableNameFor(int fieldTypeId)
		{
			if (enumTableDic == null)
			{
				enumTableDic = new Dictionary<int, string>();
			}
			string retVal;
			if (!enumTableDic.TryGetValue(fieldTypeId, out retVal))
			{
				retVal = EnumTableNameForBasic(fieldTypeId);
				enumTableDic.Add(fieldTypeId, retVal);
			}
			return retVal;
		}
		#endregion

		#region Virtuals
		protected void CheckForLazyInitializedRows(SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection)
		{
			CheckForLazyInitializedRows(sortContextCollection, filterContextCollection, new int[] { });
		}

		/// <summary>
		/// Gathers the IDs of enumerated-member fields used in sorts and filters (for filters, also
		/// the parent field type), plus the extra IDs, and passes them sorted and without
		/// duplicates to the subclass; it calls nothing when the set is empty.
		/// </summary>
		protected void CheckForLazyInitializedRows(SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection, int[] additionalFieldIdsToCheck)
		{
			IDictionary<int, bool> fieldIdCollection = new Dictionary<int, bool>();

			if (sortContextCollection != null)
			{
				for (int i = 0; i < sortContextCollection.Count; ++i)
				{
					IDomainField field = sortContextCollection[i].Field as IDomainField;
					if (field != null)
					{
						if (field.FieldType.IsEnumeratedMemberField)
						{
							fieldIdCollection[field.Id] = true;
						}
					}
				}
			}
			if (filterContextCollection != null)
			{
				for (int i = 0; i < filterContextCollection.Count; ++i)
				{
					IDomainField field = filterContextCollection[i].Field as IDomainField;
					if (field != null)
					{
						if (field.FieldType.IsEnumeratedMemberField)
						{
							fieldIdCollection[field.FieldType.ParentEnumeratedTypeMember.ParentFieldType.Id] = fieldIdCollection[field.Id] = true;
						}
					}
				}
			}
			foreach (int stId in additionalFieldIdsToCheck)
			{
				fieldIdCollection[stId] = true;
			}

			if (fieldIdCollection.Count > 0)
			{
				int[] fieldIds = new int[fieldIdCollection.Count];
				int j = 0;
				foreach (KeyValuePair<int, bool> pair in fieldIdCollection)
				{
					fieldIds[j++] = pair.Key;
				}
				Array.Sort(fieldIds);
				HmIDCollection ids = new HmIDCollection(fieldIds);
				CheckForLazyInitializedRowsImpl(ids);
			}
		}
		protected abstract void CheckForLazyInitializedRowsImpl(HmIDCollection fieldIds);

		protected abstract string SetValuesCommandTextDelegate(string fieldTypeName, SetValuesOperation operation, object value, FilterContextCollection filterContextCollection);

		protected override void Dispose(bool disposing)
		{
			if (crossElementRecordset != null)
			{
				DisposeSQLiteObjects();
			}
			enumTableDic = null;
			base.Dispose(disposing);
		}

		/// <summary>
		/// Returns the new entry's index, the last position in the list.
		/// </summary>
		protected int AddItemIDToCache(int itemID, int elementID)
		{
			IndexToItemIDMap.Add(new KeyValuePair<int, int>(itemID, elementID));
			return IndexToItemIDMap.Count - 1;
		}

		protected void RemoveItemIDFromCache(int index)
		{
			IndexToItemIDMap.RemoveAt(index);
		}

		/// <summary>
		/// After the last row, the reader and command are disposed and set to null, which bulk
		/// reads then treat as no data.
		/// </summary>
		protected void AdvanceRecordset()
		{
			if (!CrossElementRecordset.Read())
			{
				DisposeSQLiteObjects();
			}
		}
		#endregion

		#region Virtuals
		protected virtual string BaseAddCommandName { get { return "SqliteCrossElementFieldListManagerDataBrokerBase.Add"; } }

		/// <summary>
		/// Reads, adjusts and writes back the parent's count field; for example, a stored 4 with
		/// increment -1 becomes 3. The stored value is unboxed as int, so a null count throws.
		/// </summary>
		protected virtual void UpdateCollectionCachedCount(int elementID, int increment)
		{
			IModelingElementManagerDataBroker modelingElementManagerDataBroker = ModelingElementManagerDataBroker;
			int count = (int) modelingElementManagerDataBroker.GetValue(elementID, CollectionCountFieldType.Id);
			count += increment;
			modelingElementManagerDataBroker.SetValue(elementID, CollectionCountFieldType.Id, count);
		}

		/// <summary>
		/// The base version always throws, so Delete(HmIDCollection) works only where a subclass
		/// overrides this method.
		/// </summary>
		protected virtual void BulkUpdateCachedCounts(IDictionary<int, HmIDCollection> offsetCountToIdsMap)
		{
			throw new NotSupportedException();
		}
		#endregion

		#region Privates - General
		/// <summary>
		/// Setting both caches to null makes the next access rebuild them from the current reader.
		/// </summary>
		private void InitializeCaches()
		{
			indexToItemIDMap = null;
			modifiedItemIDMap = null;
		}

		private void DisposeSQLiteObjects()
		{
			if (crossElementRecordset != null)
			{
				crossElementRecordset.Dispose();
				crossElementRecordset = null;
			}
			if (crossElementCommand != null)
			{
				crossElementCommand.Dispose();
				crossElementCommand = null;
			}
		}

		/// <summary>
		/// Reads the reader from its current position to the end; rows already stepped past, such
		/// as by bulk reads, are not cached.
		/// </summary>
		private void EnsureIndexToItemIDMapInitialized()
		{
			if (indexToItemIDMap == null)
			{
				indexToItemIDMap = new List<KeyValuePair<int, int>>();

				while (CrossElementRecordset.Read())
				{
					indexToItemIDMap.Add(new KeyValuePair<int, int>(CrossElementRecordset.GetInt32(0), CrossElementRecordset.GetInt32(1)));
				}
			}
		}
		#endregion

		private SortContextCollection sortContexts;

		private FilterContextCollection filterContexts;

		/// <summary>
		/// -1 means no row has been read yet.
		/// </summary>
		private int position = -1;

		private DbDataReader crossElementRecordset;

		private SQLiteCommand crossElementCommand;

		private string collectionTableName;

		private IDictionary<string, int> fieldNameToRecordsetIndexMap;

		/// <summary>
		/// Kept in step with the table by Add and both Delete methods.
		/// </summary>
		private IList<KeyValuePair<int, int>> indexToItemIDMap;

		private IDictionary<int, int> modifiedItemIDMap;

		private IFieldType countCollFieldType;

		private IFieldType collFieldType;

		private IDictionary<int, string> enumTableDic;
	}
}
