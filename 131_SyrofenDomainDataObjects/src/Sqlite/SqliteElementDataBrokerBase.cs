/*
 * Base for SQLite brokers that read and write collection-valued fields held in DataTables, with
 * column 0 as the row key and column 1 as the owning element ID. Reading clones a cached template
 * DataSet and runs one SELECT per table, joining each table up through its parent tables. It then
 * fills the rows and renumbers the main table's keys to 0..n-1. Writing deletes the element's old
 * rows, stamps the element ID into every row, and inserts each table's rows with a parameterised
 * INSERT. Where SQLite generates the key, the in-memory key is synced to it. Derived classes
 * supply the template tables, table names and the foreign key column name.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Collections.Generic;
using System.Globalization;
using Syrofen.SQLite;

namespace Syrofen.Domain.DataObjects.Sqlite
{
	public abstract class SqliteElementDataBrokerBase : SqliteDataBrokerBase
	{
		/// <summary>
		/// Receives comma-separated backticked column names and matching @-parameter names. The
		/// bool it gets is true only for the first table of a DataSet whose key is generated.
		/// </summary>
		protected delegate string AddCollectionRowsSQLDelegate(string tableName, bool isMainCollectionTable, StringBuilder fieldNames, StringBuilder fieldValues);

		protected delegate string DeleteAllCollectionRowsSQLDelegate(int elementID, string collectionTableName);

		/// <summary>
		/// Given the template's main table and the table currently being read, returns the SELECT
		/// text for that table.
		/// </summary>
		protected delegate string GetCollectionValueSQLDelegate(DataTable mainDataTable, DataTable currentDataTable);

		/// <summary>
		/// Template cache keyed by element type ID, then field type ID. Created on first use and
		/// dropped on Dispose.
		/// </summary>
		Dictionary<int, Dictionary<int, DataTable>> collectionTemplateDic;

		protected abstract DataTable NewDataTable(int elementTypeId, int parentFieldTypeId);

		protected abstract string GetCollectionTableName(int elementTypeID, int attributeTypeID);

		protected virtual string GetEnumeratedMemberTableName(int elementTypeID, int enumeratedTypeMemberID) { throw new NotSupportedException(); }

		protected abstract string CollectionAttributeForeignKeyFieldName
		{
			get;
		}

		public SqliteElementDataBrokerBase(ISqliteDataConnection dataConnection)
			: base(dataConnection)
		{
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			collectionTemplateDic = null;
		}

		/// <summary>
		/// The DELETE is skipped only during a bulk insert when the caller reports no previous
		/// rows. Example: oldCollectionCount 0 under BulkOperationType.Insert runs nothing, but 0
		/// outside a bulk insert still runs the DELETE.
		/// </summary>
		protected virtual void DeleteAllCollectionRows(int elementID, string tableName, int oldCollectionCount, DeleteAllCollectionRowsSQLDelegate deleteAllCollectionRowsSQLDelegate)
		{
			// No rows exist in this collection.
			if (DataConnection.DomainDataSetDataBroker.CurrentBulkOperationState == BulkOperationType.Insert &&
				oldCollectionCount <= 0)
			{
				return;
			}

			using (SQLiteCommand command = NewCommand(deleteAllCollectionRowsSQLDelegate(elementID, tableName)))
				command.ExecuteNonQuery();
		}

		protected DataTable GetCollectionValueImpl(int elementID, int elementTypeID, int fieldTypeID)
		{
			// Default SELECT: joins from the root table down to the table being read and filters
			// the main table by element ID. Example: "SELECT DISTINCT [T].[Id], [T].[Val] FROM
			// (...) WHERE [Main].[FK] = 42". The GIS ID table is matched on ElementID instead of
			// the derived class's foreign key column.
			return GetCollectionValueImpl(elementID, elementTypeID, fieldTypeID, delegate(DataTable dataTable, DataTable dt)
			{
				string fromClause = GetCollectionFromClause(dt.DataSet, dt);
				string joinClause = dataTable.TableName == "HMIModelingElementGISIDs" ?
					"ElementID" : CollectionAttributeForeignKeyFieldName;

				return string.Format(CultureInfo.InvariantCulture,
					"SELECT DISTINCT {0} FROM {1} WHERE [{2}].[{3}] = {4}",
					GetCollectionFieldsSQL(dt), fromClause, dataTable.TableName, joinClause, elementID.ToString(CultureInfo.InvariantCulture));
			});
		}

		protected DataTable GetCollectionValueImpl(int elementID, int elementTypeID, int fieldTypeID, GetCollectionValueSQLDelegate sqlDelegate)
		{
			// Every call works on a fresh schema clone, so the cached template itself never
			// receives rows.
			DataTable mainDataTable = GetCollectionTemplate(elementTypeID, fieldTypeID);
			DataSet dataSet = mainDataTable.DataSet;

			for (int j = 0; j < dataSet.Tables.Count; j++)
			{
				DataTable currentDataTable = dataSet.Tables[j];

				using (SQLiteCommand command = NewCommand(sqlDelegate(mainDataTable, currentDataTable)))
				using (DbDataReader reader = command.ExecuteReader())
				{
					// The test passes for any bool value of the flag, true or false. Column 1 is
					// assumed to be the element ID column.
					if (currentDataTable.ExtendedProperties["HmiIsCollectionTable"] is bool)
						currentDataTable.Columns[1].DefaultValue = elementID;

					DataColumnCollection columns = currentDataTable.Columns;
					// BeginLoadData suspends constraints and index upkeep while rows load.
					// EndLoadData re-applies them and can throw if the loaded rows break a
					// constraint.
					currentDataTable.BeginLoadData();
					while (reader.Read())
					{
						DataRow row = currentDataTable.NewRow();

						// A NULL reference (stored for id 0) reads back as 0.
						for (int k = 0; k < columns.Count; k++)
							row[k] = reader.IsDBNull(k) && columns[k].ExtendedProperties.ContainsKey("HmiReferenced") ? 0 : reader.GetValue(k);

						currentDataTable.Rows.Add(row);
					}
					currentDataTable.EndLoadData();
				}
			}

			// Only the main table is renumbered; other tables keep the keys they were read with.
			ReEnumerateDataTable(mainDataTable);
			return mainDataTable;
		}

		protected void SetCollectionValueImpl(int elementID, int elementTypeID, int fieldTypeID, int oldCollectionCount, DataTable dataTable)
		{
			SetCollectionValueImpl(elementID, elementTypeID, fieldTypeID, oldCollectionCount, dataTable,
				delegate(int elementId, string tableName)
				{
					// This tests the table passed by the caller, not the tableName argument of the
					// delegate.
					string joinClause = dataTable.TableName == "HMIModelingElementGISIDs" ?
						"ElementID" : CollectionAttributeForeignKeyFieldName;

					return string.Format(CultureInfo.InvariantCulture,
						"DELETE FROM `{0}` WHERE `{1}` = {2}", tableName, joinClause, elementId);
				},
				delegate(string tableName, bool isMainCollectionTable, StringBuilder fieldNames, StringBuilder fieldValues)
				{
					// This default INSERT ignores the isMainCollectionTable flag.
					return string.Format(CultureInfo.InvariantCulture,
						"INSERT INTO {0} ({1}) VALUES ({2});", tableName, fieldNames, fieldValues);
				});
		}

		protected void SetCollectionValueImpl(int elementID, int elementTypeID, int fieldTypeID, int oldCollectionCount, DataTable dataTable,
			DeleteAllCollectionRowsSQLDelegate deleteAllCollectionRowsSQLDelegate, AddCollectionRowsSQLDelegate addCollectionRowsSQLDelegate)
		{
			// The order matters: old rows are deleted, every row is stamped with elementID, and
			// only then are the rows inserted.
			string tableName = GetCollectionTableName(elementTypeID, fieldTypeID);

			DeleteAllCollectionRows(elementID, tableName, oldCollectionCount, deleteAllCollectionRowsSQLDelegate);

			SetCollectionElementID(elementID, dataTable);

			AddCollectionRows(dataTable, addCollectionRowsSQLDelegate);
		}

		protected string CollectionDataTableNameProvider(MetaDataCache.FieldTypeRow fieldType, int elementTypeId)
		{
			return GetCollectionTableName(elementTypeId, fieldType.FieldTypeID);
		}

		/// <summary>
		/// Adapts to a name-provider signature; it throws NotSupportedException unless
		/// GetEnumeratedMemberTableName is overridden.
		/// </summary>
		protected string EnumeratedMemberDataTableNameProvider(MetaDataCache.EnumeratedTypeMemberRow enumeratedMember, int elementTypeId)
		{
			return GetEnumeratedMemberTableName(elementTypeId, enumeratedMember.EnumeratedTypeMemberID);
		}

		/// <summary>
		/// Example: table T with columns Id and Val gives "[T].[Id], [T].[Val]". A table with no
		/// columns gives an empty string.
		/// </summary>
		protected string GetCollectionFieldsSQL(DataTable table)
		{
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < table.Columns.Count; i++)
				stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, "[{0}].[{1}], ", table.TableName, table.Columns[i].ColumnName));

			if (stringBuilder.Length > 0)
				stringBuilder.Remove(stringBuilder.Length - 2, 2);
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Pushes finalDataTable and each of its ancestors, then pops from the root down. Each join
		/// wraps the text built so far in parentheses, and its ON terms come from the relation
		/// named "Parent_Child". Example: root A with child B gives "(A INNER JOIN B  ON A.x=B.y )
		/// ". A table with no parent gives "A ".
		/// </summary>
		protected string GetCollectionFromClause(DataSet ds, DataTable finalDataTable)
		{
			Stack stack = new Stack();
			DataTable parentTableFor = finalDataTable;
			do
			{
				stack.Push(parentTableFor);
				parentTableFor = DataLibrary.GetParentTableFor(parentTableFor, ds);
			}
			while (parentTableFor != null);

			StringBuilder stringBuilder = new StringBuilder();
			DataTable next;
			DataTable currentTable = (DataTable)stack.Pop();

			DataRelationCollection relations = ds.Relations;
			do
			{
				next = currentTable;
				currentTable = (stack.Count > 0) ? (DataTable)stack.Pop() : null;
				if (stringBuilder.Length == 0)
					stringBuilder.Append(next.TableName);
				stringBuilder.Append(" ");
				if (currentTable != null)
				{
					stringBuilder.Insert(0, "(");
					stringBuilder.Append("INNER JOIN ");
					stringBuilder.Append(currentTable.TableName);
					stringBuilder.Append(" ");
					stringBuilder.Append(" ON ");
					DataRelation dataRelation = relations[string.Format(CultureInfo.InvariantCulture, "{0}_{1}", next.TableName, currentTable.TableName)];
					for (int i = 0; i < dataRelation.ParentColumns.Length; i++)
					{
						stringBuilder.Append(next.TableName);
						stringBuilder.Append(".");
						stringBuilder.Append(dataRelation.ParentColumns[i].ColumnName);
						stringBuilder.Append("=");
						stringBuilder.Append(currentTable.TableName);
						stringBuilder.Append(".");
						stringBuilder.Append(dataRelation.ChildColumns[i].ColumnName);
						stringBuilder.Append(" AND ");
					}
					// Cuts "AND " from the last " AND ", leaving one space before the closing
					// parenthesis.
					stringBuilder.Remove(stringBuilder.Length - 4, 4);
					stringBuilder.Append(") ");
				}
			}
			while (stack.Count > 0);

			return stringBuilder.ToString();
		}

		/// <summary>
		/// If NewDataTable returns a table with no DataSet, it is wrapped in an invariant-culture
		/// DataSet so the whole set can be cloned. Clone copies schema only, and the returned table
		/// keeps its sibling tables and relations.
		/// </summary>
		protected DataTable GetCollectionTemplate(int elementTypeID, int fieldTypeID)
		{
			if (collectionTemplateDic == null)
			{
				collectionTemplateDic = new Dictionary<int, Dictionary<int, DataTable>>();
			}

			Dictionary<int, DataTable> dictionary;
			if (!collectionTemplateDic.TryGetValue(elementTypeID, out dictionary))
			{
				dictionary = new Dictionary<int, DataTable>();
				collectionTemplateDic.Add(elementTypeID, dictionary);
			}

			DataTable dataTable;
			if (!dictionary.TryGetValue(fieldTypeID, out dataTable))
			{
				dataTable = NewDataTable(elementTypeID, fieldTypeID);

				DataSet dataSet = dataTable.DataSet;
				if (dataSet == null)
				{
					dataSet = new DataSet();
					dataSet.Locale = CultureInfo.InvariantCulture;
					dataSet.Tables.Add(dataTable);
				}

				dictionary.Add(fieldTypeID, dataTable);
			}

			return dataTable.DataSet.Clone().Tables[dataTable.TableName];
		}

		/// <summary>
		/// Overwrites column 1 of every row with elementID. AcceptChanges on both sides leaves
		/// every row in the Unchanged state.
		/// </summary>
		void SetCollectionElementID(int elementID, DataTable dataTable)
		{
			dataTable.AcceptChanges();
			dataTable.BeginLoadData();
			DataRowCollection rows = dataTable.Rows;
			for (int j = 0; j < rows.Count; j++)
				rows[j][1] = elementID;

			dataTable.EndLoadData();
			dataTable.AcceptChanges();
		}

		/// <summary>
		/// First negates each row's key and subtracts one so the new 0..n-1 numbers cannot clash with
		/// old keys under a unique constraint. Example: 5,0 -&gt; -6,-1 -&gt; 0,1.
		/// </summary>
		void ReEnumerateDataTable(DataTable dataTable)
		{
			for (int i = 0; i < dataTable.Rows.Count; i++)
				dataTable.Rows[i][0] = -1 * (int)dataTable.Rows[i][0] - 1;
			for (int j = 0; j < dataTable.Rows.Count; j++)
				dataTable.Rows[j][0] = j;
		}

		/// <summary>
		/// Tables are inserted in DataSet order together with their index, so only index 0 can be
		/// passed the main-table flag.
		/// </summary>
		void AddCollectionRows(DataTable mainDataTable, AddCollectionRowsSQLDelegate addCollectionRowsSQLDelegate)
		{
			DataSet dataSet = mainDataTable.DataSet;
			if (dataSet != null)
			{
				for (int tableIndex = 0; tableIndex < dataSet.Tables.Count; tableIndex++)
					AddCollectionRowsBasic(dataSet.Tables[tableIndex], addCollectionRowsSQLDelegate, tableIndex);
			}
			else
			{
				AddCollectionRowsBasic(mainDataTable, addCollectionRowsSQLDelegate, 0);
			}
		}

		void AddCollectionRowsBasic(DataTable dt, AddCollectionRowsSQLDelegate addCollectionRowsSQLDelegate, int tableIndex)
		{
			StringBuilder fieldNames = new StringBuilder();
			StringBuilder fieldValues = new StringBuilder();

			DataColumn primaryKeyColumn = dt.Columns[0];

			string tableName;
			string primaryKeyColumnName;
			bool notNull;
			bool isMainCollectionTable;
			bool fieldDefinedForPrimaryKey;

			// When the last out flag (held in isMainCollectionTable) is set, the key column is
			// left out of the INSERT and the key is read back from the last inserted row id.
			SqliteConnection.GetTableColumnMetaData(null, dt.TableName, primaryKeyColumn.ColumnName, out tableName, out primaryKeyColumnName, out notNull, out fieldDefinedForPrimaryKey, out isMainCollectionTable);

			// Example: three columns with the flag set give two parameters, for columns 1 and 2.
			DbParameter[] parameters = new DbParameter[isMainCollectionTable ? dt.Columns.Count - 1 : dt.Columns.Count];

			int index = 0;
			if (!isMainCollectionTable)
			{
				parameters[index++] = NewParameter(primaryKeyColumn.ColumnName, SqliteLibrary.GetDbType(primaryKeyColumn.DataType));
				fieldNames.Append('`');
				fieldNames.Append(primaryKeyColumn.ColumnName);
				fieldNames.Append("`,");
				fieldValues.Append('@' + primaryKeyColumn.ColumnName);
				fieldValues.Append(',');
			}

			for (int col = 1; col < dt.Columns.Count; col++)
			{
				DataColumn dc = dt.Columns[col];
				string columnName = dc.ColumnName;
				string componentName = '@' + columnName;
				parameters[index++] = NewParameter(componentName, SqliteLibrary.GetDbType(dc.DataType));

				fieldNames.Append('`');
				fieldNames.Append(columnName);
				fieldNames.Append("`,");
				fieldValues.Append(componentName);
				fieldValues.Append(',');
			}

			if (fieldNames.Length > 0)
				fieldNames.Remove(fieldNames.Length - 1, 1);
			if (fieldValues.Length > 0)
				fieldValues.Remove(fieldValues.Length - 1, 1);

			bool addPrimaryWithKey = isMainCollectionTable && tableIndex == 0;
			using (SQLiteCommand command = NewCommand(addCollectionRowsSQLDelegate(dt.TableName, addPrimaryWithKey, fieldNames, fieldValues)))
			{
				command.Parameters.AddRange(parameters);

				foreach (DataRow dataRow in dt.Rows)
				{
					// Parameters line up with the columns starting at 1 when the key is omitted,
					// otherwise at 0. Column 0 must hold an int.
					int i = isMainCollectionTable ? 1 : 0;

					// A reference to id 0 (none) is written as NULL, as the table's foreign key and
					// default expect.
					foreach (DbParameter parameter in command.Parameters)
					{
						DataColumn column = dt.Columns[i++];
						object value = dataRow[column];
						parameter.Value = column.ExtendedProperties.ContainsKey("HmiReferenced") && value is int && (int)value == 0 ? DBNull.Value : value;
					}

					// Each INSERT must affect exactly one row; anything else throws
					// ArgumentException.
					if (1 != command.ExecuteNonQuery())
						throw new ArgumentException();

					object id = isMainCollectionTable ?
						(int)SqliteConnection.GetLastInsertRowId() : dataRow[0];

					// A generated id that differs from the in-memory key becomes the row's key.
					// Any other row already holding that id is first moved to a random unused key
					// of at least the row count. Example: rows 0 and 1, SQLite returns 1 for row
					// 0, so row 1 is moved away and row 0 becomes 1. Rows.Find needs dt to have a
					// primary key.
					if ((int)id != (int)dataRow[0])
					{
						DataRow row = dt.Rows.Find(id);
						if (row != null && row != dataRow)
						{
							Random random = new Random();
							int rndId;
							do
							{
								rndId = random.Next(dt.Rows.Count, int.MaxValue);
							}
							while (null != dt.Rows.Find(rndId));
							row[0] = rndId;
						}

						dataRow[0] = id;
					}
				}
			}
		}
	}
}
