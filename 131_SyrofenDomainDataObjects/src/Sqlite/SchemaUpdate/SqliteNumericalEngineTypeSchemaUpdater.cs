/*
 * Creates and alters the SQLite tables that store calculation options for each numerical engine
 * type in a schema version's metadata cache. ApplyChanges sends added rows to ProcessNew and
 * unchanged or modified rows to ProcessModified. A new type gets a main table named after the
 * type, one side table per enumerated type member parent, and tables for non-binary collection
 * fields; default calculation options rows are then seeded. For an existing type, the nested
 * alter-table helper is tried first. If it reports that tables must be rebuilt, those tables are
 * renamed to temporary names, recreated through the same DDL builder, and then passed with their
 * temporary names to CopyDataAndDropRenamedTables.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Globalization;
using Syrofen.Support.Support;
using System.Linq;

namespace Syrofen.Domain.DataObjects.Sqlite.SchemaUpdate
{
	#region Class SqliteNumericalEngineTypeSchemaUpdater

	/// <summary>
	/// The base class holds the connection and domain dataset type ID, which every method here
	/// reads.
	/// </summary>
	public class SqliteNumericalEngineTypeSchemaUpdater : SqliteSchemaUpdaterBase
	{
		#region Construction And Initialization

		public SqliteNumericalEngineTypeSchemaUpdater(ISqliteDataConnection connection, int domainDataSetTypeID)
			: base(connection, domainDataSetTypeID) { }

		#endregion

		#region Public Methods

		/// <summary>
		/// Deleted and Detached rows match no case and are ignored. Unchanged rows are handled like
		/// Modified ones, so every existing type is checked against its tables.
		/// </summary>
		public void ApplyChanges(SchemaVersion schemaVersion)
		{
			foreach (MetaDataCache.NumericalEngineTypeRow row in schemaVersion.MetaDataCache.NumericalEngineType)
			{
				switch (row.RowState)
				{
					case DataRowState.Added:
						ProcessNew(row, schemaVersion);
						break;
					case DataRowState.Unchanged:
					case DataRowState.Modified:
						ProcessModified(row, schemaVersion);
						break;
				}
			}
		}

		#endregion

		#region Protected Methods

		protected void ProcessNew(MetaDataCache.NumericalEngineTypeRow newRow, SchemaVersion schemaVersion)
		{
			// In a sub-schema, a type whose name already exists in the parent schema's metadata is
			// sent to ProcessModified instead of getting new tables.
			if (IsSubSchema() && (GetParentSchemaMetaData().MetaDataCache.NumericalEngineType.Select(
				                      string.Format(CultureInfo.InvariantCulture, "Name = '{0}'", newRow.Name)).Length > 0))
			{
				ProcessModified(newRow, schemaVersion);
				return;
			}

			// A null tablesToRecreate makes CreateCalculationOptionsTable run DDL for every table
			// it builds.
			CreateCalculationOptionsTable(newRow, null);
			AddDefaultRows(newRow.NumericalEngineTypeID);
		}

		protected void ProcessModified(MetaDataCache.NumericalEngineTypeRow dataRow, SchemaVersion schemaVersion)
		{
			// These are the calculation-options fields of this engine type in the schema version's
			// own cache; the alter helper compares them with the existing tables.
			MetaDataCache.ModelingElementFieldTypeRow[] modelingElementFieldTypes = (MetaDataCache.ModelingElementFieldTypeRow[])
			                                                                        schemaVersion.MetaDataCache.ModelingElementFieldType.Select(string.Format(
				                                                                        CultureInfo.InvariantCulture, "ModelingElementType = '{0}' AND ElementTypeID = {1}",
				                                                                        ModelingElementType.CalculationOptions, dataRow.NumericalEngineTypeID));
			IList<string> tablesToRecreate;
			// When in-place alteration is not possible, TryAlterTable returns false and lists the
			// table names that must be rebuilt.
			if (!AlterCalculationOptionsTable(dataRow, modelingElementFieldTypes, out tablesToRecreate))
			{
				// The old tables are renamed before any CREATE TABLE runs, so the new tables can
				// take the same names; the temporary names are kept for the copy step.
				IList<string> tempTableNames = RenameTablesToTemp(tablesToRecreate);
				MetaDataCache.NumericalEngineTypeRow calculationOptionsRow = dataRow;

				if (IsSubSchema()) // if we are updating scenarios, we want to use the mergedSchema for the creating of the tables. We need this to get all fields from the parent element types
				{
					SchemaVersion mergedSchema = GetClonedMergedSchema(GetParentSchemaMetaData(), schemaVersion, DomainDataSetTypeID);
					// Indexing with [0] requires the merged schema to contain a type with this
					// name.
					calculationOptionsRow = (MetaDataCache.NumericalEngineTypeRow) mergedSchema.MetaDataCache.NumericalEngineType.Select(
						string.Format(CultureInfo.InvariantCulture, "Name = '{0}'", dataRow.Name))[0];
				}

				// Only tables named in tablesToRecreate have their DDL executed; the other
				// statements are built but discarded.
				CreateCalculationOptionsTable(calculationOptionsRow, tablesToRecreate);
				CopyDataAndDropRenamedTables(tablesToRecreate, tempTableNames);
			}
		}

		/// <summary>
		/// Builds each CREATE TABLE statement in its own StringBuilder, leaving it open until the
		/// constraint text closes it, and executes the collected scripts together at the end.
		/// </summary>
		protected void CreateCalculationOptionsTable(MetaDataCache.NumericalEngineTypeRow newRow, IList<string> tablesToRecreate)
		{
			StringBuilder sb = new StringBuilder();
			List<StringBuilder> ddlScripts = new List<StringBuilder>();
			// Keyed by EnumeratedTypeMemberParentID. Each value holds a builder pair, where [0] is
			// the side table's column DDL and [1] is its constraint text, plus the side table's
			// name.
			Dictionary<int, KeyValuePair<StringBuilder[], string>> enumDDL = new Dictionary<int, KeyValuePair<StringBuilder[], string>>();
			string calculationOptionsTableName = GetNumericalEngineTableName(newRow.Name);
			// The statement is left open after the ID column. Field columns and the closing
			// constraint are appended later through the same builder reference, even after it is
			// added to ddlScripts.
			sb.Append(String.Format(CultureInfo.InvariantCulture, "CREATE TABLE `{0}` (`CalculationOptionsID` INTEGER PRIMARY KEY NOT NULL, ", calculationOptionsTableName));
			// If the main table is not being rebuilt, sb still collects columns for reference but
			// is never executed.
			if (tablesToRecreate == null || tablesToRecreate.Contains(calculationOptionsTableName))
			{
				ddlScripts.Add(sb);
			}

			// Fields are read from the dataset that owns newRow. When ProcessModified passes a row
			// from the merged schema, this includes fields inherited from the parent schema.
			MetaDataCache.ModelingElementFieldTypeRow[] fieldTypeRows = ((MetaDataCache)newRow.Table.DataSet).ModelingElementFieldType.Select(String.Format(CultureInfo.InvariantCulture, "ModelingElementType = '{0}' AND ElementTypeID = {1}", ModelingElementType.CalculationOptions, newRow.NumericalEngineTypeID)) as MetaDataCache.ModelingElementFieldTypeRow[];
			StringBuilder calcOptionsConstraint = new StringBuilder();
			// With no fields, the main table gets only its ID column and its foreign key.
			if (fieldTypeRows != null && fieldTypeRows.Length > 0)
			{
				foreach (MetaDataCache.ModelingElementFieldTypeRow fieldTypeRow in fieldTypeRows)
				{
					MetaDataCache.FieldTypeRow baseFieldTypeRow = fieldTypeRow.FieldTypeRow;
					FieldDataType fieldDataType = (FieldDataType) baseFieldTypeRow.FieldDataType;
					string innerTableName;
					StringBuilder innerSb;
					StringBuilder innerConstraint;

					// A parent ID of 0 puts the field's column in the main table; any other value
					// routes it to that member's side table.
					if (baseFieldTypeRow.EnumeratedTypeMemberParentID == 0)
					{
						innerSb = sb;
						innerConstraint = calcOptionsConstraint;
						innerTableName = calculationOptionsTableName;
					}
					else
					{
						KeyValuePair<StringBuilder[], string> enumDDLEntry;
						// The first field of an enumerated member creates the side table entry,
						// and later fields with the same parent ID reuse it.
						if (!enumDDL.TryGetValue(baseFieldTypeRow.EnumeratedTypeMemberParentID, out enumDDLEntry))
						{
							string enumTableName = GetEnumeratedMemberTableName(newRow.Name, (MetaDataCache)baseFieldTypeRow.Table.DataSet, baseFieldTypeRow.EnumeratedTypeMemberParentID);
							// During a rebuild, a side table that is not listed is skipped
							// together with this field. Because no entry is stored, later fields
							// with the same parent ID recompute the name and are skipped too.
							if (tablesToRecreate != null && !tablesToRecreate.Contains(enumTableName))
							{
								continue;
							}

							enumDDLEntry = new KeyValuePair<StringBuilder[], string>(new StringBuilder[]
								{
									new StringBuilder(),
									new StringBuilder()
								}, enumTableName);

							enumDDLEntry.Key[0].Append(String.Format(CultureInfo.InvariantCulture, "CREATE TABLE `{0}` (`CalculationOptionsID` INTEGER PRIMARY KEY NOT NULL, ", enumDDLEntry.Value));
							ddlScripts.Add(enumDDLEntry.Key[0]);
							enumDDL.Add(baseFieldTypeRow.EnumeratedTypeMemberParentID, enumDDLEntry);
						}

						innerSb = enumDDLEntry.Key[0];
						innerConstraint = enumDDLEntry.Key[1];
						innerTableName = enumDDLEntry.Value;
					}

					// A collection field serialized as binary is stored as a single column, like a
					// scalar field; any other collection field gets its own tables.
					if (fieldDataType != FieldDataType.Collection || baseFieldTypeRow.IsSerializedAsBinary)
					{
						AddDdlForField(innerSb, fieldTypeRow.Name, baseFieldTypeRow);
						// A referenced field also adds a foreign key clause to the constraint
						// builder of the table that holds its column.
						if (fieldDataType == FieldDataType.Referenced)
						{
							AddDdlForReferencedField(innerConstraint, fieldTypeRow.Name, baseFieldTypeRow, true);
						}
					}
					else
					{
						// Example: type "Engine" and field "Pumps" give the table "Engine_Pumps".
						// The parent is innerTableName, so a collection under an enumerated member
						// hangs off that member's side table.
						foreach (KeyValuePair<string, StringBuilder> kvp in GetBasicDdlForNewCollectionField(baseFieldTypeRow, newRow.Name, GetCollectionTableName(newRow.Name, fieldTypeRow.Name), innerTableName, new[] { "CalculationOptionsID" }))
						{
							if (tablesToRecreate == null || tablesToRecreate.Contains(kvp.Key))
							{
								ddlScripts.Add(kvp.Value);
							}
						}
					}
				}
			}

			// Closes each side table with a cascading foreign key to the main table. Example: main
			// table "Engine" and side table "Engine_Mode_Fast" give the constraint name
			// "Engine_Engine_Mode_Fast_FK1".
			foreach (KeyValuePair<int, KeyValuePair<StringBuilder[], string>> kvp in enumDDL)
			{
				StringBuilder innerSb = kvp.Value.Key[0];
				StringBuilder innerConstraint = kvp.Value.Key[1];
				innerConstraint.Append(String.Format(CultureInfo.InvariantCulture, "CONSTRAINT `{0}_{1}_FK1` FOREIGN KEY (CalculationOptionsID) REFERENCES {0} (CalculationOptionsID) ON DELETE CASCADE);", calculationOptionsTableName, kvp.Value.Value));
				innerSb.Append(innerConstraint.ToString());
			}

			// The main table's CalculationOptionsID references HMICalculationOptions, so deleting
			// an options row cascades here.
			calcOptionsConstraint.Append(string.Format(CultureInfo.InvariantCulture, "CONSTRAINT `HMICalculationOptions_{0}_FK1` FOREIGN KEY (CalculationOptionsID) ", newRow.Name));
			calcOptionsConstraint.Append("REFERENCES HMICalculationOptions (CalculationOptionsID) ON DELETE CASCADE );");
			sb.Append(calcOptionsConstraint.ToString());

			// Scripts run in the order they were added, so the main table, when included, is
			// created before the side and collection tables that reference it.
			ExecuteDdlScripts(ddlScripts);
		}

		protected bool AlterCalculationOptionsTable(
			MetaDataCache.NumericalEngineTypeRow dataRow, IEnumerable<MetaDataCache.ModelingElementFieldTypeRow> fieldList,
			out IList<string> tablesToRecreate)
		{
			SqliteNumericalEngineAlterTable numericalEngineAlterTable = new SqliteNumericalEngineAlterTable(this);
			return numericalEngineAlterTable.TryAlterTable(dataRow, fieldList, out tablesToRecreate);
		}

		/// <summary>
		/// Makes sure every scenario of every dataset of the type has a calculation options ID for
		/// this engine type.
		/// </summary>
		protected void AddDefaultRows(int numericalEngineTypeID)
		{
			int domainDataSetTypeId = DomainDataSetTypeID;
			int parentDomainDataSetTypeId = DataConnection.DomainDataSetTypeDataBroker.GetParentID(domainDataSetTypeId);

			// if the numericalEngineTypeId can be applied to child dataset types (scenarios) we need to insert default rows for each member of said type
			if (parentDomainDataSetTypeId > 0)
			{
				// For a dataset type with a parent (ID > 0), the datasets are looked up under the
				// parent type instead.
				domainDataSetTypeId = parentDomainDataSetTypeId;
			}
			IModelingElementManagerDataBroker modelingElementManager = DataConnection.ModelingElementManagerDataBroker(ModelingElementType.CalculationOptions, numericalEngineTypeID);
			HmIDCollection domainDataSetIDs = DataConnection.DomainDataSetDataBroker.DomainDataSetIDs(domainDataSetTypeId);
			for (int i = 0; i < domainDataSetIDs.Count; i++)
			{
				int dataSetId = domainDataSetIDs[i];
				HmIDCollection scenarioIDs = DataConnection.ScenarioManagerDataBroker.ElementIDs(dataSetId);
				int defaultCalculationOptionsId;
				HmIDCollection calculationOptionsIds = modelingElementManager.ElementIDs(dataSetId);
				// A dataset with no calculation options element gets one named from the
				// "defaultCalculationOptionsLabel" text resource; otherwise its first existing
				// element becomes the default.
				if (calculationOptionsIds.Count == 0)
				{
					defaultCalculationOptionsId = modelingElementManager.Add(TextManager.Current["defaultCalculationOptionsLabel", new string[]{}], dataSetId, numericalEngineTypeID);
				}
				else
				{
					defaultCalculationOptionsId = calculationOptionsIds[0];
				}
				for (int sc = 0; sc < scenarioIDs.Count; sc++)
				{
					int scenarioID = scenarioIDs[sc];
					bool isBaseScenario;
					// A scenario whose parent ID is 0 is a base scenario.
					if (DataConnection.ScenarioManagerDataBroker.GetParentID(scenarioID) == 0)
					{
						isBaseScenario = true;
					}
					else
					{
						isBaseScenario = false;
					}

					// Scenarios that are already initialized are left unchanged, so running this
					// again inserts no duplicates.
					if (!DataConnection.ScenarioManagerDataBroker.IsCalculationOptionsIDInitialized(scenarioID, numericalEngineTypeID))
					{
						DataConnection.ScenarioManagerDataBroker.InsertCalculationOptionsID(scenarioID, numericalEngineTypeID, defaultCalculationOptionsId, isBaseScenario);
					}
				}
			}
		}

		/// <summary>
		/// Calculate the fixed name of the calculationOptions serialization table.  This field is only formatted
		/// 	as a string because it is dynamic.
		/// 
		/// </summary>
		/// <returns>the name of the calculation options table</returns>
		public static string GetNumericalEngineTableName(string numericalEngineTypeName)
		{
			// The main table name is the type name unchanged.
			return numericalEngineTypeName;
		}

		/// <summary>
		/// Calculate the table name of the calculationOptions's collection field.  This field is only formatted
		/// 	as a string because it is dynamic.
		/// 
		/// </summary>
		/// <returns>the name of the collection field table</returns>
		public static string GetCollectionTableName(string numericalEngineTypeName, string collectionFieldName)
		{
			return String.Format(CultureInfo.InvariantCulture, "{0}_{1}", numericalEngineTypeName, collectionFieldName);
		}

		/// <summary>
		/// Builds the side table name from the enumerated member's field name. That name comes
		/// directly from the member's modeling element field, or, for a member inside a collection,
		/// from "parentField_collectionField". Example: "Engine", "Mode", "Fast" gives
		/// "Engine_Mode_Fast". Each [0] index requires at least one matching row.
		/// </summary>
		public static string GetEnumeratedMemberTableName(string numericalEngineTypeName, MetaDataCache metaDataCache, int enumMemberId)
		{
			MetaDataCache.EnumeratedTypeMemberRow enumerationMemberRow = metaDataCache.EnumeratedTypeMember.FindByEnumeratedTypeMemberID(enumMemberId);
			string enumFieldName;
			MetaDataCache.ModelingElementFieldTypeRow[] mefts = enumerationMemberRow.FieldTypeRow.GetModelingElementFieldTypeRows();
			if (mefts.Length > 0)
			{
				enumFieldName = mefts[0].Name;
			}
			else
			{
				// this must be a collection table so we want to find the matching enumeratedTypeMembers, whose parent should have a modelingElementFieldType
				MetaDataCache.FieldTypeRow baseEnumerationFieldTypeRow = enumerationMemberRow.FieldTypeRow;
				// CollectionFieldTypeID points to the field type that owns this collection member.
				MetaDataCache.FieldTypeRow parentEnumerationFieldTypeRow = metaDataCache.FieldType.FindByFieldTypeID(baseEnumerationFieldTypeRow.CollectionFieldTypeID);
				enumFieldName = String.Format(CultureInfo.InvariantCulture, "{0}_{1}", parentEnumerationFieldTypeRow.GetModelingElementFieldTypeRows()[0].Name, baseEnumerationFieldTypeRow.GetCollectionFieldTypeRows()[0].Name);
			}

			string enumMemberName = enumerationMemberRow.Name;

			return GetEnumeratedMemberTableName(numericalEngineTypeName, enumFieldName, enumMemberName);
		}

		public static string GetEnumeratedMemberTableName(string numericalEngineTypeName, string enumFieldName, string enumMemberName)
		{
			return String.Format(CultureInfo.InvariantCulture, "{0}_{1}_{2}", numericalEngineTypeName, enumFieldName, enumMemberName);
		}

		#endregion

		#region Inner Class SqliteNumericalEngineAlterTable

		/// <summary>
		/// Adapts the generic alter-table base class to numerical engine rows by supplying table
		/// names, row lookups, DDL prefixes and the "CalculationOptionsID" key column.
		/// </summary>
		public class SqliteNumericalEngineAlterTable :
			SqliteSchemaUpdaterBase.SqliteAlterExistingTableBase<MetaDataCache.NumericalEngineTypeRow, MetaDataCache.ModelingElementFieldTypeRow>
		{
			#region Construction And Initialization

			public SqliteNumericalEngineAlterTable(SqliteNumericalEngineTypeSchemaUpdater schemaUpdater) : base(schemaUpdater) { }

			#endregion

			protected override string GetTypeTableName(MetaDataCache.NumericalEngineTypeRow row)
			{
				return GetNumericalEngineTableName(row.Name);
			}

			protected override int GetTypeID(MetaDataCache.NumericalEngineTypeRow row)
			{
				return row.NumericalEngineTypeID;
			}

			protected override string GetTypeName(MetaDataCache.NumericalEngineTypeRow row)
			{
				return row.Name;
			}

			protected override string GetFieldTypeName(MetaDataCache.ModelingElementFieldTypeRow row)
			{
				return row.Name;
			}

			protected override MetaDataCache.NumericalEngineTypeRow FindTypeRow(MetaDataCache metaDataCache, string name)
			{
				MetaDataCache.NumericalEngineTypeRow[] numericalEngineTypeRows = metaDataCache.NumericalEngineType.Select(String.Format(CultureInfo.InvariantCulture, "Name = '{0}'", name)) as MetaDataCache.NumericalEngineTypeRow[];
				// Returns null unless exactly one row matches, so duplicate names also give null.
				return numericalEngineTypeRows.Length == 1 ? numericalEngineTypeRows[0] : null;
			}

			protected override MetaDataCache.ModelingElementFieldTypeRow FindFieldTypeRow(MetaDataCache metaDataCache, int typeId, string name)
			{
				// Looks up the field by the composite key of element type name, engine type ID and
				// field name.
				return metaDataCache.ModelingElementFieldType.FindByModelingElementTypeElementTypeIDName(ModelingElementType.CalculationOptions.ToString(), typeId, name);
			}

			protected override MetaDataCache.FieldTypeRow GetFieldTypeRow(MetaDataCache.ModelingElementFieldTypeRow row)
			{
				return row.FieldTypeRow;
			}

			protected override string GetEnumeratedMemberTableName(MetaDataCache.NumericalEngineTypeRow typeRow, MetaDataCache metaDataCache, int enumMemberId)
			{
				return SqliteNumericalEngineTypeSchemaUpdater.GetEnumeratedMemberTableName(typeRow.Name, metaDataCache, enumMemberId);
			}

			protected override string GetCollectionTableName(MetaDataCache.NumericalEngineTypeRow typeRow, MetaDataCache.ModelingElementFieldTypeRow fieldTypeRow)
			{
				return SqliteNumericalEngineTypeSchemaUpdater.GetCollectionTableName(typeRow.Name, fieldTypeRow.Name);
			}

			protected override string GetEnumeratedMemberTableDDL(string tableName)
			{
				// The prefix ends after the key column, leaving the statement open for more
				// columns and a closing constraint.
				return String.Format(CultureInfo.InvariantCulture, "CREATE TABLE `{0}` (CalculationOptionsID INTEGER PRIMARY KEY, ", tableName);
			}

			protected override string GetCollectionTableDDL(string collectionParentTableName, string collectionTableName)
			{
				// The first argument names the created table, and the second names the table whose
				// ItemID the key references.
				return
					String.Format(
						CultureInfo.InvariantCulture, "CREATE TABLE `{0}` (CalculationOptionsID INTEGER PRIMARY KEY, CONSTRAINT `{1}_{0}_FK1` FOREIGN KEY (CalculationOptionsID) REFERENCES {1} (ItemID) ON DELETE CASCADE);", collectionParentTableName, collectionTableName);
			}

			protected override string FieldTypeRelationName
			{
				get { return "FieldTypeModelingElementFieldType"; }
			}

			protected override string[] ColumnIDNames
			{
				// Each call returns a new array.
				get { return new[] { "CalculationOptionsID" }; }
			}
		}

		#endregion
	}

	#endregion
}
