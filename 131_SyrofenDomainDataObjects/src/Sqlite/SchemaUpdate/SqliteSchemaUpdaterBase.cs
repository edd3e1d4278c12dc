/*
 * Brings an existing SQLite database schema in line with changed metadata rows in a MetaDataCache.
 * The nested generic TryAlterTable walks the field rows of one type. For each change it either
 * runs ALTER TABLE ADD COLUMN or CREATE TABLE statements at once, or records the table in
 * tablesToRecreate and returns false. For recorded tables, RenameTablesToTemp moves each existing
 * table aside and returns a parallel list of temp names. CopyDataAndDropRenamedTables later copies
 * shared columns from each temp table into the table that now holds the original name, then drops
 * the temp table, so the new tables must exist before that call. DDL text is built in
 * StringBuilders by the AddDdl and GetBasicDdl helpers, and a sub-schema is compared against a
 * parent schema that is looked up once and cached.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text;
using Syrofen.SQLite;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Sqlite.SchemaUpdate {

	public abstract class SqliteSchemaUpdaterBase {

		/// <summary>
		/// Orders strings by length alone, so two names of equal length compare as 0 whatever their
		/// text.
		/// </summary>
		private class StringLengthComparer : System.Collections.IComparer {

			public StringLengthComparer() { }

			public int Compare(object x, object y) {
				return ((string)x).Length.CompareTo(((string)y).Length);
			}
		}

		/// <summary>
		/// Logic shared by alterers of one kind of metadata row: T is the type row and F is its
		/// field row. Subclasses supply table names, lookups and DDL through the abstract members,
		/// and the base updater passed in supplies the connection, the sub-schema state and the DDL
		/// builders.
		/// </summary>
		public abstract class SqliteAlterExistingTableBase<T, F>
			where T : DataRow
			where F : DataRow {

			/// <summary>
			/// Outer updater whose connection, parent-schema cache and DDL helpers every step of
			/// TryAlterTable uses.
			/// </summary>
			private SqliteSchemaUpdaterBase m_schemaUpdater;

			public SqliteAlterExistingTableBase(SqliteSchemaUpdaterBase schemaUpdater) {
				m_schemaUpdater = schemaUpdater;
			}


			protected abstract string GetTypeTableName(T row);
			protected abstract int GetTypeID(T row);
			protected abstract string GetTypeName(T row);
			protected abstract string GetFieldTypeName(F row);
			/// <summary>
			/// TryAlterTable treats a null result as meaning the parent schema has no type with
			/// that name, and then keeps the sub-schema's own type ID.
			/// </summary>
			protected abstract T FindTypeRow(MetaDataCache metaDataCache, string name);
			protected abstract F FindFieldTypeRow(MetaDataCache metaDataCache, int typeId, string name);
			/// <summary>
			/// Maps a field row to the generic FieldType row that
			/// DoesFieldTypeChangeNeedTableRecreation compares.
			/// </summary>
			protected abstract MetaDataCache.FieldTypeRow GetFieldTypeRow(F row);
			protected abstract string GetEnumeratedMemberTableName(T typeRow, MetaDataCache metaDataCache, int enumMemberId);
			protected abstract string GetCollectionTableName(T typeRow, F fieldTypeRow);
			protected abstract string GetEnumeratedMemberTableDDL(string tableName);
			protected abstract string GetCollectionTableDDL(string collectionParentTableName, string collectionTableName);
			/// <summary>
			/// Relation name that GetFieldTypeRowCoreValues passes to GetParentRow to reach a
			/// non-deleted field's FieldType row.
			/// </summary>
			protected abstract string FieldTypeRelationName { get; }
			/// <summary>
			/// Becomes the parent ID column list of newly created collection tables. The first name
			/// also serves as the key column of enumerated-member tables.
			/// </summary>
			protected abstract string[] ColumnIDNames { get; }


			/// <summary>
			/// Returns true when every changed field could be applied in place. It returns false
			/// when at least one field needs its table rebuilt, and each such table name then
			/// appears once in tablesToRecreate. Fields that end in a continue do not lower the
			/// result, because they skip the final result update.
			/// </summary>
			public bool TryAlterTable(T typeRow, IEnumerable<F> fieldList, out IList<string> tablesToRecreate) {

				tablesToRecreate = new List<string>();

				string tableName = GetTypeTableName(typeRow);
				int typeID = GetTypeID(typeRow);
				// For a sub-schema, the type ID is swapped for the matching parent-schema type's
				// ID, because the FindFieldTypeRow lookup below searches the parent schema's
				// metadata with it.
				if (m_schemaUpdater.IsSubSchema()) {
					T baseSchemaTypeRow = FindTypeRow(m_schemaUpdater.GetParentSchemaMetaData().MetaDataCache, GetTypeName(typeRow));

					if (baseSchemaTypeRow != null) {
						typeID = GetTypeID(baseSchemaTypeRow);
					}
				}


				bool result = true;
				foreach (F fieldTypeRow in fieldList) {

					// Deleted and modified field rows start out needing recreation, since ADD
					// COLUMN can only add. This flag is also what folds into the method result.
					bool subSchemaCompareValue = true;
					if ((fieldTypeRow.RowState == DataRowState.Deleted ||
						fieldTypeRow.RowState == DataRowState.Modified)) {
						subSchemaCompareValue = false;
					}

					FieldDataType fieldDataType;
					MetaDataCache.FieldTypeRow fieldRow;
					int enumMemberParentID;
					int collectionParentID;
					bool isSerializedAsBinary;
					// For a deleted field row, the values come from the Original version of its
					// deleted FieldType row, because navigating a relation from a deleted row is
					// not possible.
					m_schemaUpdater.GetFieldTypeRowCoreValues(fieldTypeRow, this.FieldTypeRelationName, "FieldTypeID", out fieldRow, out fieldDataType, out enumMemberParentID, out collectionParentID, out isSerializedAsBinary);


					//assume dirty or dirty base
					if (fieldTypeRow.RowState != DataRowState.Unchanged ||
						(fieldRow.RowState != DataRowState.Unchanged && this.DoesFieldTypeChangeInvolveDb(fieldRow)) ||
						fieldDataType == FieldDataType.Collection) {

						string targetTableName;
						// A field under an enumerated member lives in that member's table rather
						// than in the type table.
						if (enumMemberParentID == 0) {
							targetTableName = tableName;
						}
						else {
							targetTableName = GetEnumeratedMemberTableName(typeRow, (MetaDataCache)fieldRow.Table.DataSet, enumMemberParentID);
						}

						// This branch takes plain fields, and collections serialized as binary,
						// which are stored as a column. Collections kept in their own tables go to
						// the else branch.
						if (!(fieldDataType == FieldDataType.Collection && !isSerializedAsBinary)) {

							bool tableExists = SqliteLibrary.TableExists(m_schemaUpdater.Connection, targetTableName);
							if (tableExists) {
								string alterTableSql = string.Format(CultureInfo.InvariantCulture, "ALTER TABLE `{0}` ", targetTableName);
								// In a sub-schema, a field that the parent schema already defines
								// with the same data type and default is skipped. Any difference
								// forces a rebuild. A field the parent lacks is judged by its row
								// state alone.
								if (m_schemaUpdater.IsSubSchema()) {
									F baseSchemaFieldTypeRow = this.FindFieldTypeRow(m_schemaUpdater.GetParentSchemaMetaData().MetaDataCache, typeID, GetFieldTypeName(fieldTypeRow));
									if (baseSchemaFieldTypeRow != null) {
										if (!this.DoesFieldTypeChangeNeedTableRecreation(this.GetFieldTypeRow(baseSchemaFieldTypeRow), GetFieldTypeRow(fieldTypeRow))) {
											continue;
										}
										else {
											subSchemaCompareValue = false;
										}
									}
								}
								else {
									// Outside a sub-schema, a deleted FieldType row, or one whose
									// type or default changed, cannot be handled by ALTER TABLE.
									if (this.DoesFieldTypeChangeNeedTableRecreation(fieldRow)) {
										subSchemaCompareValue = false;
									}
								}
								if (subSchemaCompareValue) {
									StringBuilder tempBuilder = new StringBuilder();
									tempBuilder.Append(alterTableSql);
									tempBuilder.Append("ADD COLUMN ");
									// AddDdlForField leaves a trailing ", " that each branch below
									// trims.
									m_schemaUpdater.AddDdlForField(tempBuilder, GetFieldTypeName(fieldTypeRow), fieldRow);

									// A referenced field gets an inline column constraint without
									// a FOREIGN KEY clause. The result reads "ALTER TABLE `T` ADD
									// COLUMN `F` <type> DEFAULT <value> CONSTRAINT
									// `<RefTable>_F_FK`  REFERENCES ... ON DELETE SET NULL;".
									if (fieldDataType == FieldDataType.Referenced) {
										tempBuilder.Remove(tempBuilder.Length - 2, 2);
										tempBuilder.Append(' ');
										m_schemaUpdater.AddDdlForReferencedField(tempBuilder, GetFieldTypeName(fieldTypeRow), fieldRow, false);
										tempBuilder.Remove(tempBuilder.Length - 2, 2);
									}
									else {
										tempBuilder.Remove(tempBuilder.Length - 2, 2);
									}
									tempBuilder.Append(';');

									using (SQLiteCommand cmd = new SQLiteCommand(tempBuilder.ToString(), m_schemaUpdater.Connection)) {
										cmd.ExecuteNonQuery();
									}

									continue;
								}
								else {
									// The list holds no duplicates, because several fields may
									// share one target table.
									if (!tablesToRecreate.Contains(targetTableName)) {
										tablesToRecreate.Add(targetTableName);
									}
								}


							}
							else {
								// A target table that does not exist yet cannot be altered, so it
								// is queued for creation through the recreate path.
								if (!tablesToRecreate.Contains(targetTableName)) {
									tablesToRecreate.Add(targetTableName);
								}
								subSchemaCompareValue = false;
							}
						}
						else {
							// A sub-schema collection gets its enumerated-member table DDL and the
							// CREATE TABLE statements for those collection tables that are still
							// missing. Statements are run in list order.
							if (m_schemaUpdater.IsSubSchema() && fieldRow.RowState != DataRowState.Deleted) {

								List<StringBuilder> sbList = new List<StringBuilder>();

								// Maps an enumerated member ID to a pair of builders (table DDL,
								// foreign-key constraints) and that member's table name.
								Dictionary<int, KeyValuePair<StringBuilder[], string>> memberParentMap = new Dictionary<int, KeyValuePair<StringBuilder[], string>>();

								if (fieldRow.EnumeratedTypeMemberParentID == 0) {
									targetTableName = tableName;
								}
								else {
									KeyValuePair<StringBuilder[], string> memberSqlKeyAndTableName;
									if (!memberParentMap.TryGetValue(fieldRow.EnumeratedTypeMemberParentID, out memberSqlKeyAndTableName)) {
										memberSqlKeyAndTableName = new KeyValuePair<StringBuilder[], string>(new StringBuilder[] { new StringBuilder(), new StringBuilder() }, GetEnumeratedMemberTableName(typeRow, (MetaDataCache)fieldRow.Table.DataSet, fieldRow.EnumeratedTypeMemberParentID));
										memberSqlKeyAndTableName.Key[0].Append(GetEnumeratedMemberTableDDL(memberSqlKeyAndTableName.Value));
										sbList.Add(memberSqlKeyAndTableName.Key[0]);
										memberParentMap.Add(fieldRow.EnumeratedTypeMemberParentID, memberSqlKeyAndTableName);
									}
									targetTableName = memberSqlKeyAndTableName.Value;
								}

								foreach (var set in m_schemaUpdater.GetBasicDdlForNewCollectionField(fieldRow, GetTypeName(typeRow), GetCollectionTableName(typeRow, fieldTypeRow), targetTableName, ColumnIDNames)) {
									// Tables that already exist are left out, so running this
									// again does not re-create them.
									if (!SqliteLibrary.TableExists(m_schemaUpdater.Connection, set.Key)) {
										sbList.Add(set.Value);
									}
								}


								foreach (StringBuilder sb in sbList) {
									string sql = sb.ToString();
									// Empty builders are skipped instead of being sent as empty
									// commands.
									if (string.IsNullOrEmpty(sql))
										continue;

									using (SQLiteCommand cmd = new SQLiteCommand(sql, m_schemaUpdater.Connection)) {
										cmd.ExecuteNonQuery();
									}
								}
							}
							else {
								// Deleted collections and collections serialized as binary are not
								// handled here. They only produce the trace message below.
								if (fieldRow.RowState != DataRowState.Deleted && !fieldRow.IsSerializedAsBinary) {
									string collectionTableName = GetCollectionTableName(typeRow, fieldTypeRow);
									bool tableExists = SqliteLibrary.TableExists(m_schemaUpdater.Connection, collectionTableName);

									if (m_schemaUpdater.IsSubSchema() && tableExists) {
										continue;
									}

									// For an existing collection table, each changed child field
									// of the collection is checked. A child whose change needs a
									// rebuild queues the collection table. The other changed
									// children can only be added rows, and these are added as
									// columns or nested tables.
									if (tableExists) {
										List<StringBuilder> nestedCollectionSbList = new List<StringBuilder>(2);
										// Child fields of a collection are the FieldType rows
										// whose CollectionFieldTypeID equals this collection's
										// FieldTypeID.
										foreach (MetaDataCache.FieldTypeRow collectionFieldType in fieldRow.Table.Select(string.Format(CultureInfo.InvariantCulture, "CollectionFieldTypeID = {0}", fieldRow.FieldTypeID))) {
											if (collectionFieldType.RowState != DataRowState.Unchanged) {
												if (this.DoesFieldTypeChangeNeedTableRecreation(collectionFieldType)) {
													subSchemaCompareValue = false;

													if (!tablesToRecreate.Contains(collectionTableName)) {
														tablesToRecreate.Add(collectionTableName);
													}
												}
												else {
													if (collectionFieldType.RowState != DataRowState.Modified) {
														// A child under an enumerated member is added to
														// that member's table, and other children are added
														// to the collection table itself.
														string tableToAddFieldTo = collectionFieldType.EnumeratedTypeMemberParentID == 0 ? collectionTableName : GetEnumeratedMemberTableName(typeRow, (MetaDataCache)fieldRow.Table.DataSet, collectionFieldType.EnumeratedTypeMemberParentID);

														MetaDataCache.CollectionFieldTypeRow collectionField = collectionFieldType.GetCollectionFieldTypeRows()[0];

														StringBuilder sb = new StringBuilder("ALTER TABLE `");
														sb.Append(tableToAddFieldTo);
														sb.Append("` ADD COLUMN ");

														FieldDataType dataType = (FieldDataType)collectionFieldType.FieldDataType;
														if (dataType == FieldDataType.Referenced) {
															m_schemaUpdater.AddDdlForField(sb, collectionField.Name, collectionFieldType);
															sb.Remove(sb.Length - 2, 2);
															sb.Append(' ');
															m_schemaUpdater.AddDdlForReferencedField(sb, collectionField.Name, collectionFieldType, false);
														}
														else if (dataType == FieldDataType.Collection) {

															// A nested collection whose parent table is missing
															// gets that table created first, ahead of its own
															// nested tables in the script list.
															if (!SqliteLibrary.TableExists(m_schemaUpdater.Connection, tableToAddFieldTo)) {
																nestedCollectionSbList.Add(new StringBuilder(this.GetCollectionTableDDL(tableToAddFieldTo, collectionTableName)));
															}

															string nestedCollectionName = GetNestedCollectionTableName(GetTypeName(typeRow), collectionField.Name);
															foreach (var set in m_schemaUpdater.GetBasicDdlForNewCollectionField(collectionFieldType, GetTypeName(typeRow), nestedCollectionName, tableToAddFieldTo, ColumnIDNames)) {
																nestedCollectionSbList.Add(set.Value);
															}

															// Nested collections are added as new tables, not as
															// a column, so the ALTER statement is emptied and
															// then skipped below.
															sb.Remove(0, sb.Length);
														}
														else {
															m_schemaUpdater.AddDdlForField(sb, collectionField.Name, collectionFieldType);
														}

														if (sb.Length > 0) {
															// Trims the trailing ", " left by AddDdlForField or
															// AddDdlForReferencedField before the statement is
															// queued.
															sb.Remove(sb.Length - 2, 2);
															nestedCollectionSbList.Add(sb);
														}
													}
												}
											}
										}

										// The queued statements run only when no child needed a
										// rebuild. Otherwise the collection table is rebuilt
										// whole.
										if (subSchemaCompareValue) {
											m_schemaUpdater.ExecuteDdlScripts(nestedCollectionSbList);
										}

									}
									else {
										List<StringBuilder> sbList = new List<StringBuilder>();
										// A missing collection table is created together with its
										// enumerated-member and nested tables, parented to the
										// type or member table chosen earlier.
										foreach (var set in m_schemaUpdater.GetBasicDdlForNewCollectionField(fieldRow, GetTypeName(typeRow), collectionTableName, targetTableName, ColumnIDNames)) {
											sbList.Add(set.Value);
										}

										m_schemaUpdater.ExecuteDdlScripts(sbList);
									}

								}
								else {
									TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "AlterSupportElementTable", "Schema-update operation not implemented");
								}
							}
						}

						// A field needing recreation makes the method return false, while the
						// remaining fields are still processed.
						result &= subSchemaCompareValue;

					}
				}

				return result;

			}


			/// <summary>
			/// Deleted rows always need a rebuild and unmodified rows never do. For a modified row,
			/// only a change in FieldDataType or DefaultValue between its Original and Current
			/// versions counts. For example, FieldDataType 2 to 2 with an unchanged default gives
			/// false.
			/// </summary>
			protected bool DoesFieldTypeChangeNeedTableRecreation(MetaDataCache.FieldTypeRow modifiedFieldType) {
				if (modifiedFieldType.RowState == DataRowState.Deleted)
					return true;

				if (modifiedFieldType.RowState != DataRowState.Modified)
					return false;

				bool result = !((int)modifiedFieldType["FieldDataType", DataRowVersion.Current] == (int)modifiedFieldType["FieldDataType", DataRowVersion.Original]);
				result |= (string)modifiedFieldType["DefaultValue", DataRowVersion.Current] != (string)modifiedFieldType["DefaultValue", DataRowVersion.Original];

				return result;
			}

			/// <summary>
			/// Compares a parent-schema field with the sub-schema's field of the same name. It
			/// returns true when their data type or default value differ.
			/// </summary>
			protected bool DoesFieldTypeChangeNeedTableRecreation(MetaDataCache.FieldTypeRow baseFieldType, MetaDataCache.FieldTypeRow subSchemaFieldType) {
				bool result = !(baseFieldType.FieldDataType == subSchemaFieldType.FieldDataType);
				result |= baseFieldType.DefaultValue != subSchemaFieldType.DefaultValue;

				return result;
			}

			/// <summary>
			/// Added and deleted rows always affect the database, while unchanged and detached rows
			/// never do. A modified row affects it when its data type, default, collection parent
			/// or enumerated member parent changed. Other column changes do not count.
			/// </summary>
			protected bool DoesFieldTypeChangeInvolveDb(MetaDataCache.FieldTypeRow modifiedFieldType) {

				if (modifiedFieldType.RowState == DataRowState.Deleted ||
					modifiedFieldType.RowState == DataRowState.Added) {
					return true;
				}

				if (modifiedFieldType.RowState == DataRowState.Unchanged ||
					modifiedFieldType.RowState == DataRowState.Detached) {
					return false;
				}

				bool result = !((int)modifiedFieldType["FieldDataType", DataRowVersion.Current] == (int)modifiedFieldType["FieldDataType", DataRowVersion.Original]);
				result |= (string)modifiedFieldType["DefaultValue", DataRowVersion.Current] != (string)modifiedFieldType["DefaultValue", DataRowVersion.Original];
				result |= AreNullableInt32RowValueVersionsDifferent(modifiedFieldType, "CollectionFieldTypeID");
				result |= AreNullableInt32RowValueVersionsDifferent(modifiedFieldType, "EnumeratedTypeMemberParentID");


				return result;
			}

			/// <summary>
			/// A value going from null to set, or back, counts as different. When both versions
			/// have the same null-ness, the two int values are compared.
			/// </summary>
			private static bool AreNullableInt32RowValueVersionsDifferent(DataRow row, string columnName) {
				if (row.IsNull(row.Table.Columns[columnName], DataRowVersion.Current) != row.IsNull(row.Table.Columns[columnName], DataRowVersion.Original))
					return true;
				else
					return !((int)row[columnName, DataRowVersion.Current] == (int)row[columnName, DataRowVersion.Original]);
			}

		}

		/// <summary>
		/// ID of the data set type whose schema is being updated. It is the key used to look up a
		/// parent type.
		/// </summary>
		private int domainDataSetTypeID;

		private ISqliteDataConnection connection;
		/// <summary>
		/// Parent schema cached by GetParentSchemaMetaData after the first successful lookup.
		/// </summary>
		private SchemaVersion parentSchemaVersion;

		public SqliteSchemaUpdaterBase(ISqliteDataConnection connection, int domainDataSetTypeID) {
			this.connection = connection;
			this.domainDataSetTypeID = domainDataSetTypeID;
		}

		/// <summary>
		/// Returns the FieldType row for a specific field row, along with its type, enumerated
		/// member parent, collection parent and binary flag.
		/// </summary>
		protected void GetFieldTypeRowCoreValues(DataRow specificRow, string fieldTypeRelationName, string idColumnName,
			out MetaDataCache.FieldTypeRow row, out FieldDataType dataType, out int enumMemberParentID,
			out int collectionParentID, out bool isSerializedAsBinary) {
			// A deleted field row is matched by the Original value of idColumnName against
			// FieldType rows in the Deleted state only. This requires that FieldType row to be
			// deleted too, since indexing [0] fails when no row matches.
			if (specificRow.RowState == DataRowState.Deleted) {
				row = (MetaDataCache.FieldTypeRow)(((MetaDataCache)specificRow.Table.DataSet).FieldType.Select(
					string.Format(CultureInfo.InvariantCulture, "FieldTypeID = {0}", specificRow[idColumnName, DataRowVersion.Original]), string.Empty, DataViewRowState.Deleted)[0]);

				dataType = (FieldDataType)row["FieldDataType", DataRowVersion.Original];
				enumMemberParentID = (int)row["EnumeratedTypeMemberParentID", DataRowVersion.Original];
				isSerializedAsBinary = (bool)row["IsSerializedAsBinary", DataRowVersion.Original];
				collectionParentID = (int)row["CollectionFieldTypeID", DataRowVersion.Original];
			}
			else {
				row = (MetaDataCache.FieldTypeRow)specificRow.GetParentRow(fieldTypeRelationName);
				dataType = (FieldDataType)row.FieldDataType;
				enumMemberParentID = row.EnumeratedTypeMemberParentID;
				isSerializedAsBinary = row.IsSerializedAsBinary;
				collectionParentID = row.CollectionFieldTypeID;
			}
		}

		/// <summary>
		/// Returns a list parallel to tableNames. It holds null for a table that does not exist,
		/// and otherwise the temp name the table was renamed to.
		/// </summary>
		protected IList<string> RenameTablesToTemp(IList<string> tableNames) {

			List<string> result = new List<string>();

			foreach (string tableName in tableNames) {
				if (!SqliteLibrary.TableExists(this.Connection, tableName)) {
					result.Add(null);
				}
				else {
					string tempTableName;
					int tempTableNameOrdinal = 0;
					// Picks the lowest free numeric suffix: "PipeTemp0", or "PipeTemp1" when
					// "PipeTemp0" already exists.
					do {
						tempTableName = tableName + "Temp" + tempTableNameOrdinal;
						tempTableNameOrdinal++;
					} while (SqliteLibrary.TableExists(this.Connection, tempTableName));

					result.Add(tempTableName);
					DataConnection.Flush(false);
					SqliteLibrary.RenameTable(this.Connection, tableName, tempTableName, false);
				}
			}

			return result;
		}

		/// <summary>
		/// Expects the two lists to be parallel, as returned by RenameTablesToTemp for the same
		/// names. A count mismatch throws ArgumentException.
		/// </summary>
		protected void CopyDataAndDropRenamedTables(IList<string> tableNamesList, IList<string> tempTableNamesList) {

			if (tableNamesList.Count != tempTableNamesList.Count) {
				throw new ArgumentException();
			}

			// The lists are copied into arrays so that the sort below leaves the caller's lists in
			// their original order.
			string[] tableNames = new string[tableNamesList.Count];
			string[] tempTableNames = new string[tempTableNamesList.Count];
			tableNamesList.CopyTo(tableNames, 0);
			tempTableNamesList.CopyTo(tempTableNames, 0);

			// Sorts by the length of the new table name and moves each temp name along with its
			// table. Nested and enumerated-member tables are named by appending "_..." to their
			// parent's name, so parents sort first and their rows are copied before the rows that
			// reference them.
			Array.Sort(tableNames, tempTableNames, new StringLengthComparer());

			for (int ii = 0; ii < tableNames.Length; ii++) {
				string modifiedTableName = tableNames[ii];
				string oldTableName = tempTableNames[ii];

				// A null entry means the table did not exist before renaming, so there is no data
				// to copy.
				if (!string.IsNullOrEmpty(oldTableName)) {
					CopyRenamedTableData(oldTableName, modifiedTableName);

					try {
						SqliteLibrary.DropTable(this.Connection, oldTableName);
					}
					catch
					{
						// When the drop fails, the temp table is emptied instead and its name is
						// recorded in HMIDeletedTables, unless a row for that name is already
						// there.
						using (SQLiteCommand cmd = new SQLiteCommand(string.Format(CultureInfo.InvariantCulture, "DELETE FROM `{0}`;", oldTableName), this.Connection))
						using (SQLiteCommand instCmd = new SQLiteCommand("SELECT 1 FROM HMIDeletedTables WHERE Name = @name;", this.Connection)) {
							AddNameParameter(instCmd, oldTableName);
							try {
								cmd.ExecuteNonQuery();
							}
							catch (Exception ex) {
								TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "CopyDataAndDropRenamedTables", ex);
							}

							int? deletedTableCount = null;
							// When the lookup reports a result, the name is already recorded and
							// the loop moves on to the next table.
							if (instCmd.ExecuteInt32(ref deletedTableCount))
								continue;

							using (SQLiteCommand markAsDeletedCmd = new SQLiteCommand("INSERT INTO HMIDeletedTables (Name) VALUES (@name)", this.Connection)) {
								AddNameParameter(markAsDeletedCmd, oldTableName);
								// The insert must affect exactly one row, otherwise
								// ArgumentException is thrown.
								if (1 != markAsDeletedCmd.ExecuteNonQuery()) {
									throw new ArgumentException();
								}
							}
						}
					}
				}
			}
		}

		private static void AddNameParameter(DbCommand command, string name) {
			DbParameter parameter = command.CreateParameter();
			parameter.ParameterName = "@name";
			parameter.Value = name;
			command.Parameters.Add(parameter);
		}

		/// <summary>
		/// Same rule as the nested class's single-row check: a deleted row means a rebuild, and a
		/// modified row means a rebuild when its Current and Original FieldDataType or DefaultValue
		/// differ.
		/// </summary>
		protected bool DoesFieldTypeChangeNeedTableRecreation(MetaDataCache.FieldTypeRow modifiedFieldType) {
			if (modifiedFieldType.RowState == DataRowState.Deleted)
				return true;

			if (modifiedFieldType.RowState != DataRowState.Modified)
				return false;

			bool result = !((int)modifiedFieldType["FieldDataType", DataRowVersion.Current] == (int)modifiedFieldType["FieldDataType", DataRowVersion.Original]);
			result |= (string)modifiedFieldType["DefaultValue", DataRowVersion.Current] != (string)modifiedFieldType["DefaultValue", DataRowVersion.Original];

			return result;
		}

		/// <summary>
		/// Returns true when the parent and sub-schema field rows differ in data type or default
		/// value.
		/// </summary>
		protected bool DoesFieldTypeChangeNeedTableRecreation(MetaDataCache.FieldTypeRow baseFieldType, MetaDataCache.FieldTypeRow subSchemaFieldType) {
			bool result = baseFieldType.FieldDataType != subSchemaFieldType.FieldDataType;
			result |= baseFieldType.DefaultValue != subSchemaFieldType.DefaultValue;
			return result;
		}

		/// <summary>
		/// A data set type counts as a sub-schema when the broker reports a nonzero parent ID for
		/// it.
		/// </summary>
		protected bool IsSubSchema() {
			return DataConnection.DomainDataSetTypeDataBroker.GetParentID(DomainDataSetTypeID) != 0;
		}

		protected SchemaVersion GetParentSchemaMetaData() {
			if (parentSchemaVersion != null)
				return parentSchemaVersion;

			int baseDomainDataSetTypeID = DataConnection.DomainDataSetTypeDataBroker.GetParentID(DomainDataSetTypeID);
			// With no parent, null is returned and nothing is cached, so every later call repeats
			// the broker lookup.
			if (baseDomainDataSetTypeID == 0)
				return null;

			parentSchemaVersion = DataConnection.DomainDataSetTypeDataBroker.GetDataSetTypeSchema(baseDomainDataSetTypeID);
			return parentSchemaVersion;
		}

		/// <summary>
		/// Appends "`name` &lt;ddl type&gt; DEFAULT &lt;ddl default&gt;, ". The default is parsed
		/// from the row's stored string into a value of the field's type, then formatted by
		/// SqliteLibrary. Callers trim the trailing ", ".
		/// </summary>
		protected void AddDdlForField(StringBuilder sb, string name, MetaDataCache.FieldTypeRow fieldRow) {
			FieldDataType fieldDataType = (FieldDataType)fieldRow.FieldDataType;
			object defaultValue = TypeLibrary.DeserializeFromString(fieldDataType, fieldRow.DefaultValue);
			sb.Append(string.Format(CultureInfo.InvariantCulture, "`{0}` {1} DEFAULT {2}, ", name, SqliteLibrary.GetDdlDataType(fieldDataType), SqliteLibrary.GetDdlDefaultValue(fieldDataType, defaultValue)));
		}

		/// <summary>
		/// Enum.Parse turns the row's ReferencedElementType string into the enum and throws on an
		/// unknown name. Enum values without a case below append nothing.
		/// </summary>
		protected void AddDdlForReferencedField(StringBuilder sb, string fieldName, MetaDataCache.FieldTypeRow fieldRow, bool addForeignKeyClause) {

			string referencedTable;
			string referenceColumn;

			switch ((ReferencedElementType)Enum.Parse(typeof(ReferencedElementType), fieldRow.ReferencedElementType)) {
				case ReferencedElementType.DomainElement:
					referencedTable = "HMIDomainElement";
					referenceColumn = "DomainElementID";
					break;
				case ReferencedElementType.SupportElement:
					referencedTable = "HMISupportElement";
					referenceColumn = "SupportElementID";
					break;
				case ReferencedElementType.Scenario:
					referencedTable = "HMIScenario";
					referenceColumn = "ScenarioID";
					break;
				case ReferencedElementType.Alternative:
					referencedTable = "HMIAlternative";
					referenceColumn = "AlternativeID";
					break;
				case ReferencedElementType.SelectionSet:
					referencedTable = "HMISelectionSet";
					referenceColumn = "SelectionSetID";
					break;
				default:
					return;
			}

			// With the flag set, this gives a table-level constraint such as "CONSTRAINT
			// `HMIScenario_Base_FK` FOREIGN KEY (`Base`) REFERENCES `HMIScenario` (`ScenarioID`)
			// ON DELETE SET NULL, ". Without the flag, the FOREIGN KEY part is empty and the
			// clause works as an inline column constraint.
			sb.Append(string.Format(CultureInfo.InvariantCulture, "CONSTRAINT `{0}_{1}_FK` {2} REFERENCES `{0}` (`{3}`) ON DELETE SET NULL, ", referencedTable, fieldName, addForeignKeyClause ? "FOREIGN KEY (`" + fieldName + "`)" : string.Empty, referenceColumn));
		}


		/// <summary>
		/// Returns pairs of a table name and its CREATE TABLE builder. The collection table comes
		/// first, then tables for enumerated members and nested collections, in the order they are
		/// found, so running the list in order creates each parent before its children.
		/// </summary>
		protected IEnumerable<KeyValuePair<string, StringBuilder>> GetBasicDdlForNewCollectionField(MetaDataCache.FieldTypeRow collectionFieldRow, string baseName, string tableName, string parentTableName, IEnumerable<string> parentFieldNames, string parentKeyName = null) {

			StringBuilder firstSb = new StringBuilder();
			// Every collection table gets an autoincrement ItemID key, followed by one INTEGER
			// column for each parent ID name.
			firstSb.Append(string.Format(CultureInfo.InvariantCulture, "CREATE TABLE `{0}` (ItemID INTEGER PRIMARY KEY AUTOINCREMENT, ", tableName));

			Dictionary<int, KeyValuePair<StringBuilder[], string>> memberParentMap = new Dictionary<int, KeyValuePair<StringBuilder[], string>>();

			List<KeyValuePair<string, StringBuilder>> returnList = new List<KeyValuePair<string, StringBuilder>>();
			returnList.Add(new KeyValuePair<string, StringBuilder>(tableName, firstSb));

			string idFieldName = null;
			StringBuilder keyConstraintSB = new StringBuilder();
			foreach (string fieldName in parentFieldNames) {
				// The first parent ID name becomes the key column of any enumerated-member table
				// and the foreign key used by nested collections.
				if (idFieldName == null) {
					idFieldName = fieldName;
				}

				keyConstraintSB.Append(fieldName);
				keyConstraintSB.Append(',');

				// ItemID is already declared as the primary key, so listing it as a parent ID name
				// does not add it again.
				if (fieldName != "ItemID")
					firstSb.Append(string.Format(CultureInfo.InvariantCulture, "{0} INTEGER, ", fieldName));
			}

			if (keyConstraintSB.Length > 0) {
				keyConstraintSB.Remove(keyConstraintSB.Length - 1, 1);
			}

			MetaDataCache.FieldTypeRow[] childFields = (MetaDataCache.FieldTypeRow[])collectionFieldRow.Table.Select(
				string.Format(CultureInfo.InvariantCulture, "CollectionFieldTypeID = {0}", collectionFieldRow.FieldTypeID));

			StringBuilder constraintSb = new StringBuilder();
			// Each child field goes either into the collection table or into its enumerated
			// member's table. The member table is created on first use and keyed by idFieldName.
			foreach (MetaDataCache.FieldTypeRow fieldType in childFields) {
				string name = fieldType.GetCollectionFieldTypeRows()[0].Name;
				FieldDataType dataType = (FieldDataType)fieldType.FieldDataType;
				string processedTableName;
				StringBuilder processedSb;
				StringBuilder processedSbForeignKey;

				if (fieldType.EnumeratedTypeMemberParentID == 0) {
					processedSb = firstSb;
					processedSbForeignKey = constraintSb;
					processedTableName = parentTableName;
				}
				else {
					KeyValuePair<StringBuilder[], string> memberSqlKeyAndTableName;
					if (!memberParentMap.TryGetValue(fieldType.EnumeratedTypeMemberParentID, out memberSqlKeyAndTableName)) {
						// Builder 0 holds the member table's columns, and builder 1 collects its
						// referenced-field constraints. Both are closed off in the loop after this
						// one.
						memberSqlKeyAndTableName = new KeyValuePair<StringBuilder[], string>(new StringBuilder[] { new StringBuilder(), new StringBuilder() }, GetSubCollectionEnumeratedMemberTableName(tableName, (MetaDataCache)collectionFieldRow.Table.DataSet, fieldType.EnumeratedTypeMemberParentID));
						memberSqlKeyAndTableName.Key[0].Append(string.Format(CultureInfo.InvariantCulture, "CREATE TABLE `{0}` (`{1}` INTEGER PRIMARY KEY, ", memberSqlKeyAndTableName.Value, idFieldName));

						returnList.Add(new KeyValuePair<string, StringBuilder>(memberSqlKeyAndTableName.Value, memberSqlKeyAndTableName.Key[0]));
						memberParentMap.Add(fieldType.EnumeratedTypeMemberParentID, memberSqlKeyAndTableName);
					}
					processedSb = memberSqlKeyAndTableName.Key[0];
					processedSbForeignKey = memberSqlKeyAndTableName.Key[1];
					processedTableName = memberSqlKeyAndTableName.Value;
				}

				if (dataType != FieldDataType.Collection) {
					AddDdlForField(processedSb, name, fieldType);

					if (dataType == FieldDataType.Referenced) {
						AddDdlForReferencedField(processedSbForeignKey, name, fieldType, true);
					}
				}
				else {
					// A nested row belongs to a row of this collection: its id column holds that row's ItemID.
					returnList.AddRange(GetBasicDdlForNewCollectionField(fieldType, baseName, GetNestedCollectionTableName(baseName, name), tableName, new string[] { idFieldName }, "ItemID"));
				}
			}

			foreach (var enumSet in memberParentMap) {
				StringBuilder enumMemberSqlSb = enumSet.Value.Key[0];
				StringBuilder enumMemberForeignKeySb = enumSet.Value.Key[1];
				// Each member table row shares its key with one collection row: idFieldName
				// references the collection's ItemID, and deleting the collection row deletes the
				// member row.
				enumMemberForeignKeySb.Append(string.Format(CultureInfo.InvariantCulture, "CONSTRAINT `{0}_{1}_FK1` FOREIGN KEY ({2}) REFERENCES {0} (ItemID) ON DELETE CASCADE);", tableName, enumSet.Value.Value, idFieldName));
				enumMemberSqlSb.Append(enumMemberForeignKeySb.ToString());
			}

			// This closes the collection table's statement. The key uses all parent ID columns,
			// e.g. "A,B" (or the parent's key column given), and cascades deletes and updates from the parent.
			constraintSb.Append(string.Format(CultureInfo.InvariantCulture, "CONSTRAINT `{1}_FK1` FOREIGN KEY ({2}) REFERENCES {0} ({3}) ON DELETE CASCADE ON UPDATE CASCADE);", parentTableName, tableName, keyConstraintSB, parentKeyName ?? keyConstraintSB.ToString()));
			firstSb.Append(constraintSb.ToString());

			return returnList;
		}

		protected void ExecuteDdlScripts(params StringBuilder[] scripts) {
			ExecuteDdlScripts((IEnumerable<StringBuilder>)scripts);
		}

		/// <summary>
		/// Statements run in the given order, because tables with foreign keys must follow the
		/// tables they reference. Empty builders are skipped.
		/// </summary>
		protected void ExecuteDdlScripts(IEnumerable<StringBuilder> scripts) {
			foreach (StringBuilder sb in scripts) {
				if (string.IsNullOrEmpty(sb.ToString()))
				   continue;

			   using (SQLiteCommand cmd = new SQLiteCommand(sb.ToString(), this.Connection)) {
					cmd.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// Copies only the columns present in both tables. New columns take their defaults, and
		/// columns that exist only in the old table are dropped. For example, old (ID, A, B) and
		/// new (ID, A, C) gives "INSERT INTO new (ID,A) SELECT ID,A FROM old;".
		/// </summary>
		protected void CopyRenamedTableData(string oldTableName, string newTableName) {

			Dictionary<string, bool> oldFieldNameMap = new Dictionary<string, bool>();

			foreach (string oldFieldName in SqliteLibrary.GetTableFieldNames(this.Connection, oldTableName, false)) {
				oldFieldNameMap.Add(oldFieldName, true);
			}

			var existingAndOldFieldNameCollection = SqliteLibrary.GetTableFieldNamesFiltered(this.Connection, newTableName, true, delegate(string fieldName, string typeName) {
				if (!oldFieldNameMap.ContainsKey(fieldName))
					return false;

				return true;
			});


			StringBuilder insertSb = new StringBuilder();
			insertSb.Append(string.Format(CultureInfo.InvariantCulture, "INSERT INTO {0} (", newTableName));

			int fieldCounter = 0;
			StringBuilder selectSb = new StringBuilder();
			selectSb.Append(") SELECT ");
			foreach (string fieldName in existingAndOldFieldNameCollection) {
				fieldCounter++;
				insertSb.Append(fieldName);
				insertSb.Append(',');
				selectSb.Append(fieldName);
				selectSb.Append(',');
			}

			// With no shared columns, no statement is run and the new table stays empty.
			if (fieldCounter == 0)
				return;

			insertSb.Remove(insertSb.Length - 1, 1);
			selectSb.Remove(selectSb.Length - 1, 1);

			insertSb.Append(selectSb);
			insertSb.Append(string.Format(CultureInfo.InvariantCulture, " FROM {0};", oldTableName));

			using (SQLiteCommand cmd = new SQLiteCommand(insertSb.ToString(), this.Connection)) {
				cmd.ExecuteNonQuery();
			}

		}


		protected ISqliteDataConnection DataConnection {
			get { return connection; }
		}

		protected SQLiteConnection Connection {
			get { return DataConnection.Connection; }
		}

		protected int DomainDataSetTypeID {
			get { return domainDataSetTypeID; }
		}



		/// <summary>
		/// For example, ("Pipe", "Points") gives "Pipe_Points".
		/// </summary>
		public static string GetNestedCollectionTableName(string baseName, string collectionFieldName) {
			return string.Format(CultureInfo.InvariantCulture, "{0}_{1}", baseName, collectionFieldName);
		}

		/// <summary>
		/// Resolves the enumerated member's ID to its member name and to the name of the collection
		/// field that owns the member, then builds "base_field_member".
		/// </summary>
		public static string GetSubCollectionEnumeratedMemberTableName(string baseName, MetaDataCache metaDataCache, int enumMemberId) {
			MetaDataCache.EnumeratedTypeMemberRow enumMemberRow = metaDataCache.EnumeratedTypeMember.FindByEnumeratedTypeMemberID(enumMemberId);
			MetaDataCache.CollectionFieldTypeRow childFieldTypeRow = enumMemberRow.FieldTypeRow.GetCollectionFieldTypeRows()[0];

			return GetSubCollectionEnumeratedMemberTableName(baseName, childFieldTypeRow.Name, enumMemberRow.Name);
		}

		public static string GetSubCollectionEnumeratedMemberTableName(string baseName, string enumFieldName, string enumMemberName) {
			return string.Format(CultureInfo.InvariantCulture, "{0}_{1}_{2}", baseName, enumFieldName, enumMemberName);
		}

		public static string GetModelingElementCollectionTableName(ModelingElementType modelingElementType, string collectionFieldName) {
			// The GIS ID collection keeps its own name. Selection sets and profiles share the
			// HMISelectionSet prefix, and other types use "HMI" plus the enum name, followed by
			// "_" and the field name.
			if (collectionFieldName == "HMIModelingElementGISIDs")
				return collectionFieldName;

			if (modelingElementType == ModelingElementType.SelectionSet || modelingElementType == ModelingElementType.Profile)
				return string.Format(CultureInfo.InvariantCulture, "HMISelectionSet_{0}", collectionFieldName);
			else
				return string.Format(CultureInfo.InvariantCulture, "HMI{0}_{1}", modelingElementType.ToString(), collectionFieldName);
		}

		/// <summary>
		/// The sub-schema is merged into the object returned by Clone rather than into baseSchema
		/// itself, and the merge receives the sub-schema's data set type ID.
		/// </summary>
		protected static SchemaVersion GetClonedMergedSchema(SchemaVersion baseSchema, SchemaVersion subSchema, int subDomainDataSetTypeID) {

			SchemaVersion mergedSchema = (SchemaVersion)baseSchema.Clone();
			mergedSchema.Merge(subSchema, subDomainDataSetTypeID);

			return mergedSchema;
		}


	}
}
