/*
 * Manages calculation-options field definitions and keeps the database schema in step with them.
 * Each added field gets a column in one of three tables: the engine-type table, an
 * "<engine>_<collection>" table, or a table named after its enumerated member. Delete, data-type
 * changes and default-value changes are applied to the same table. Collection fields also get
 * their own table and a read-only integer "<name>Count" companion field, and SetLabel copies the
 * collection's label onto that companion.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using Syrofen.Domain.DaoInterop;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Dao
{
	internal sealed class DaoCalculationOptionsFieldTypeDataBroker : DaoModelingElementFieldTypeDataBrokerBase, ICalculationOptionsFieldTypeDataBroker
	{
		public DaoCalculationOptionsFieldTypeDataBroker(IDaoDataConnection dataConnection)
			: base(dataConnection)
		{
		}

		/// <summary>
		/// Foreign keys from enumerated fields that reference another element type are dropped
		/// before the metadata goes, so the column can be removed afterwards.
		/// </summary>
		public override void Delete(int id)
		{
			if (GetFieldDataType(id) == FieldDataType.Enumerated && GetReferencedElementType(id) != ReferencedElementType.None)
			{
				DropForeignKeys(id, GetReferencedTypeId(id), GetReferencedElementType(id));
			}

			// Name and table are read now because base.Delete removes the metadata row they come
			// from.
			string fieldName = GetName(id);
			string tableName = GetTableName(id);

			base.Delete(id);
			//base calls the metadata broker delete and removes the metaDataRow from the table, we then get a cascade delete (from the database side) for the relationship record, so we want to re-sync our tables so we can delete the column and obey referential integrity constraints

			//can potentailly generate FK errors                         

			if (TableExists(Database, tableName))
			{
				// Brokers are disconnected before the table's schema is altered.
				DataConnection.DisconnectBrokers();
				DropColumn(Database, tableName, fieldName);
			}
		}

		/// <summary>
		/// For a collection field, the label is also set on its "&lt;name&gt;Count" companion, so
		/// both show the same text.
		/// </summary>
		public override void SetLabel(int id, string label)
		{
			base.SetLabel(id, label);
			FieldDataType fieldDataType = GetFieldDataType(id);
			if (fieldDataType == FieldDataType.Collection)
			{
				string pluralFieldName = GetName(id);
				string countFieldName = pluralFieldName + "Count";
				int countFieldId;
				// CollectionSuperParentID returns id itself only when no collection parent lies
				// above this field. In that case the companion is found by name within the field's
				// own element type. Otherwise it is found through the collection view.
				if (CollectionSuperParentID(GetEnumeratedTypeMemberParentID(id), id) == id)
				{
					countFieldId = GetId(countFieldName, GetElementTypeID(id), ModelingElementType(id));
				}
				else
				{
					countFieldId = GetCollectionFieldTypeID(countFieldName, default(int));
				}
				SetLabel(countFieldId, label);
			}
		}

		/// <summary>
		/// Returns the first collection field type with this name whose owning field type has
		/// exactly one modeling-element row, for CalculationOptions or All. Returns 0 when there is
		/// no match.
		/// </summary>
		public override int GetCollectionFieldTypeID(string name, int typeId)
		{
			// Find needs the view sorted by name. Matching rows are then adjacent, so the loop
			// walks forward from the first match.
			int firstIndex = CollectionFieldTypeDataView.Find(name);
			if (firstIndex == -1)
			{
				return 0;
			}

			do
			{
				MetaDataCache.CollectionFieldTypeRow collectionRow = (MetaDataCache.CollectionFieldTypeRow)CollectionFieldTypeDataView[firstIndex].Row;
				// The first row with a different name ends the run of matches.
				if (collectionRow.Name != name)
				{
					return 0;
				}

				MetaDataCache.FieldTypeRow fieldTypeRow = this.MetaDataCache.FieldType.FindByFieldTypeID(collectionRow.FieldTypeRow.CollectionFieldTypeID);
				MetaDataCache.ModelingElementFieldTypeRow[] modelingElementFieldTypeRows = fieldTypeRow.GetModelingElementFieldTypeRows();
				if (modelingElementFieldTypeRows != null && modelingElementFieldTypeRows.Length == 1)
				{
					if (modelingElementFieldTypeRows[0].ModelingElementType == Syrofen.Domain.ModelingElementType.CalculationOptions.ToString() || modelingElementFieldTypeRows[0].ModelingElementType == Syrofen.Domain.ModelingElementType.All.ToString())
					{
						return collectionRow.CollectionFieldTypeID;
					}
				}

				++firstIndex;
			} while (firstIndex < CollectionFieldTypeDataView.Count);

			return 0;
		}

		/// <summary>
		/// Both accessors require exactly one modeling-element row for the field type and throw
		/// ArgumentException otherwise. A null ShowInComputeCenter reads as false.
		/// </summary>
		public bool GetShowInComputeCenter(int fieldTypeID)
		{
			DataRow[] rows = this.MetaDataCache.ModelingElementFieldType.Select("FieldTypeID = " + fieldTypeID);
			if (rows.Length != 1) throw new ArgumentException();

			MetaDataCache.ModelingElementFieldTypeRow modelingElementFieldTypeRow = (MetaDataCache.ModelingElementFieldTypeRow)rows[0];
			return !modelingElementFieldTypeRow.IsShowInComputeCenterNull() && modelingElementFieldTypeRow.ShowInComputeCenter;
		}
		public void SetShowInComputeCenter(int fieldTypeID, bool value)
		{
			DataRow[] rows = this.MetaDataCache.ModelingElementFieldType.Select("FieldTypeID = " + fieldTypeID);
			if (rows.Length != 1) throw new ArgumentException();

			MetaDataCache.ModelingElementFieldTypeRow modelingElementFieldTypeRow = (MetaDataCache.ModelingElementFieldTypeRow)rows[0];
			modelingElementFieldTypeRow.ShowInComputeCenter = value;
		}

		#region DaoModelingElementFieldTypeDataBrokerBase Overrides

		/// <summary>
		/// Resolves which table holds the column, then changes its default. With no enumerated or
		/// collection parent it is the engine table, for example "Solver". Under collection "Steps"
		/// it is "Solver_Steps". Under an enumerated member it is the table named after that
		/// member.
		/// </summary>
		protected override void ChangeDefaultValue(int id, object value)
		{
			string fieldName = GetName(id);
			FieldDataType fieldDataType = GetFieldDataType(id);

			int elementTypeId = GetElementTypeID(id);
			int enumTypeMemberId = GetEnumeratedTypeMemberParentID(id);

			INumericalEngineTypeDataBroker engineTypeDataBroker = DataConnection.NumericalEngineTypeDataBroker;
			string engineName = engineTypeDataBroker.GetName(elementTypeId);

			string tableName;

			if (enumTypeMemberId == 0)
			{
				int collParentId = GetCollectionFieldTypeParentID(id);
				if (collParentId == 0)
				{
					tableName = engineName;
				}
				else
				{
					string parentName = GetName(collParentId);
					tableName = GetCollectionFieldTableName(engineName, parentName);
				}
			}
			else
			{
				tableName = DataConnection.ModelingElementEnumeratedTypeMemberDataBroker(Syrofen.Domain.ModelingElementType.CalculationOptions).GetName(enumTypeMemberId);
			}

			ChangeColumnDefaultValue(Database, tableName, fieldName, fieldDataType, GetTextLength(id), value);
		}
		protected override void ChangeFieldDataType(int id, FieldDataType attributeDataType)
		{
			string fieldName = GetName(id);
			ChangeColumnDataType(Database, GetTableName(id), fieldName, attributeDataType, GetTextLength(id));
		}


		/// <summary>
		/// After the base records the metadata, the physical column is created. The table is the
		/// engine table, or "&lt;engine&gt;_&lt;collectionParent&gt;" for collection children. When
		/// an enumerated member is given, the member's own table replaces it and is created on
		/// first use.
		/// </summary>
		protected override int AddEnumeratedMemberFieldTypeImpl(string name, FieldDataType type, ModelingElementType modelingElementType, int numericalEngineTypeID, int enumeratedTypeMemberID, int collectionParentID, bool serializeAsBinary, HmIDCollection sharedEnumMembers)
		{
			int fieldTypeId = base.AddEnumeratedMemberFieldTypeImpl(name, type, modelingElementType, numericalEngineTypeID, enumeratedTypeMemberID, collectionParentID, serializeAsBinary, sharedEnumMembers);
			DataConnection.DisconnectBrokers();

			//FYI: numericalEngineTypeID must refer to a CalculationOptions element type
			string elementType = DataConnection.NumericalEngineTypeDataBroker.GetName(numericalEngineTypeID);
			string tableName = elementType;
			IEnumeratedTypeMemberDataBroker enumDb = DataConnection.ModelingElementEnumeratedTypeMemberDataBroker(Syrofen.Domain.ModelingElementType.CalculationOptions);
			if (collectionParentID != 0)
			{   //it's a collection fieldType
				tableName = GetCollectionFieldTableName(elementType, GetName(collectionParentID));
			}
			// The table for a non-null enumerated member hangs off the table chosen above by a
			// foreign key on a shared key column.
			if (enumeratedTypeMemberID != enumDb.NullEnumeratedTypeMemberID)
			{
				string parentTable = tableName;
				tableName = enumDb.GetName(enumeratedTypeMemberID);
				if (!TableExists(Database, tableName))
				{
					// Members of a collection field key their rows by "ItemID"; other members key
					// them by "CalculationOptionsID".
					string fieldKeyName = GetFieldDataType(enumDb.GetFieldTypeID(enumeratedTypeMemberID)) == FieldDataType.Collection
											  ? "ItemID"
											  : "CalculationOptionsID";
					CreateEnumeratedMemberTable(Database, tableName, parentTable, fieldKeyName);
				}
			}

			object defaultValue;
			// A collection gets its own "<engine>_<name>" table. The column added to the parent is
			// then its integer "<name>Count" with default 0, for example "StepsCount", not a
			// column named after the collection.
			if (type == FieldDataType.Collection)
			{
				CreateCollectionAttributeTable(Database, DaoCalculationOptionsFieldTypeDataBroker.GetCollectionFieldTableName(elementType, name), elementType, "CalculationOptionsID");

				name = name + "Count";
				type = FieldDataType.Integer;
				defaultValue = default(int);

				int countFieldTypeId =
					base.AddEnumeratedMemberFieldTypeImpl(name, type, modelingElementType, numericalEngineTypeID,
														  enumeratedTypeMemberID, collectionParentID, serializeAsBinary, sharedEnumMembers);
				// The count field is registered as its own read-only field type. The method still
				// returns the collection's id, not the count's.
				SetIsReadOnly(countFieldTypeId, true);
			}
			else
			{
				defaultValue = GetDefaultValue(fieldTypeId);
			}

			// Text columns are created with length 255.
			AddNewColumn(Database, tableName, name, type, 255, defaultValue);
			return fieldTypeId;
		}

		#endregion

		/// <summary>
		/// Walks up from a field through collection parents, and through the field types of
		/// enumerated members. It returns the topmost collection field reached, or the starting id
		/// when no parent exists.
		/// </summary>
		private int CollectionSuperParentID(int enumeratedTypeMemberID, int collectionAttributeParentID)
		{
			int subEnumeratedTypeMemberId = enumeratedTypeMemberID;
			int cFieldTypeParentId = collectionAttributeParentID;
			int parentCollectionAttributeId = cFieldTypeParentId;
			IEnumeratedTypeMemberDataBroker enumDataBroker = DataConnection.SupportElementEnumeratedTypeMemberDataBroker;

			while (cFieldTypeParentId != 0)
			{
				parentCollectionAttributeId = cFieldTypeParentId;
				if (subEnumeratedTypeMemberId == 0)
				{
					cFieldTypeParentId = GetCollectionFieldTypeParentID(cFieldTypeParentId);
				}
				else
				{
					// Inside an enumerated member, the climb continues from the field type that
					// owns the member, taking both its collection parent and its enumerated
					// parent.
					int enumeratedTypeMemberFieldTypeId = enumDataBroker.GetFieldTypeID(subEnumeratedTypeMemberId);
					cFieldTypeParentId = GetCollectionFieldTypeParentID(enumeratedTypeMemberFieldTypeId);
					subEnumeratedTypeMemberId = GetEnumeratedTypeMemberParentID(enumeratedTypeMemberFieldTypeId);
				}
			}
			return parentCollectionAttributeId;
		}
		/// <summary>
		/// Builds the "&lt;engine&gt;_&lt;field&gt;" table name using invariant culture, for
		/// example "Solver_Steps".
		/// </summary>
		public static string GetCollectionFieldTableName(string numericalEngineTypeName, string fieldTypeName)
		{
			return string.Format(CultureInfo.InvariantCulture, "{0}_{1}", new object[] { numericalEngineTypeName, fieldTypeName });
		}

		/// <summary>
		/// Creates the member table keyed on fieldKeyName, then links it to the parent table
		/// through a foreign key named "&lt;parent&gt;_&lt;table&gt;_FK".
		/// </summary>
		private static void CreateEnumeratedMemberTable(DaoDatabase database, string tableName, string parentTable, string fieldKeyName)
		{
			database.Execute(CreateEnumeratedMemberTableQueryText(tableName, fieldKeyName));
			database.CreateForeignKey(string.Format(CultureInfo.InvariantCulture, "{0}_{1}_FK", new object[] { parentTable, tableName }), parentTable, fieldKeyName, tableName, fieldKeyName);
		}
		/// <summary>
		/// Builds the table with a single LONG key column and a primary key constraint named
		/// "&lt;table&gt;_PK".
		/// </summary>
		private static string CreateEnumeratedMemberTableQueryText(string tableName, string fieldKeyName)
		{
			return string.Format(CultureInfo.InvariantCulture, "CREATE TABLE `{0}` (`{1}` LONG NOT NULL, constraint `{0}_PK` primary key (`{1}`));", tableName, fieldKeyName);
		}
	}
}
