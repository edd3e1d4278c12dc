/*
 * Abstract base for brokers that read and write field-type metadata rows in the MetaDataCache and
 * keep an Access database schema, reached through DAO, in step with them. Most accessors find a
 * row with FieldTypeRowFor and read or write one column. Data type, storage unit and default value
 * are also memoized per id; the setters refresh those caches and Dispose clears them.
 * Schema-changing edits (data type, default value, references, binary serialization) go to
 * abstract hooks that derived classes implement, and reference edits drop and re-add foreign keys
 * around the row update. Static helpers build and run the Jet SQL that adds, alters, moves and
 * drops columns and collection attribute tables and backfills defaults.
 */
namespace Syrofen.Domain.DataObjects.Dao
{
    using Syrofen.Domain.DaoInterop;
    using Syrofen.Support.Library;
    using Syrofen.Support.OOP;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.OleDb;
    using System.Globalization;
    using System.Text;

    /// <summary>
    /// Derived classes supply GetName, ChangeDefaultValue, ChangeFieldDataType and
    /// UpdateCollectionFieldTypeIntoBinary. They can override ParentTableNames, which returns no
    /// tables here, so that foreign keys are actually created and dropped.
    /// </summary>
    public abstract class DaoFieldTypeDataBrokerBase : DaoMetaDataBrokerBase, IFieldTypeDataBroker, ITypeDataBroker, IMetaDataBroker, IDataBroker
    {
        /// <summary>
        /// Keyed by field type id and holding deserialized default values. A Hashtable returns null
        /// for a missing key, so a cached null is treated as missing and read again.
        /// </summary>
        private System.Collections.IDictionary defaultValuesCache = new Hashtable();
        /// <summary>
        /// Sorted view over MetaDataCache.FieldType, built lazily by CollectionAttributesDataView.
        /// </summary>
        private DataView collectionAttributesDataView;
        /// <summary>
        /// Sorted view over MetaDataCache.EnumeratedTypeMember, built lazily by
        /// EnumeratedTypeMemberDataView.
        /// </summary>
        private DataView enumeratedTypeMemberDataView;
        /// <summary>
        /// Keyed by field type id and holding boxed FieldDataType values. GetFieldDataType fills
        /// it, SetFieldDataType updates it, and Dispose clears it.
        /// </summary>
        private System.Collections.IDictionary dataTypesCache = new Hashtable();
        /// <summary>
        /// Holds storage units per field type id, but only while the connection is absent or in
        /// default mode. SetStorageUnit empties the whole cache.
        /// </summary>
        private Dictionary<int, UnitConversionManager.UnitIndex> storageUnitCache = new Dictionary<int, UnitConversionManager.UnitIndex>();
        /// <summary>
        /// Name-sorted view over MetaDataCache.CollectionFieldType, built lazily by
        /// CollectionFieldTypeDataView.
        /// </summary>
        private DataView collectionFieldTypeDataView;

        public DaoFieldTypeDataBrokerBase(IDaoDataConnection dataConnection) : base(dataConnection)
        {}

        public DaoFieldTypeDataBrokerBase(MetaDataCache metaDataCache) : base(metaDataCache)
        {}

        /// <summary>
        /// Base disposal runs first. The views are then released and the three caches emptied, so a
        /// later lookup reads the rows again rather than returning stale values.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (collectionFieldTypeDataView != null)
            {
                collectionFieldTypeDataView = null;
            }

            if (enumeratedTypeMemberDataView != null)
            {
                enumeratedTypeMemberDataView = null;
            }

            if (collectionAttributesDataView != null)
            {
                collectionAttributesDataView = null;
            }

            if (storageUnitCache != null)
            {
                storageUnitCache.Clear();
            }

            if (defaultValuesCache != null)
            {
                defaultValuesCache.Clear();
            }

            if (dataTypesCache != null)
            {
                dataTypesCache.Clear();
            }

        }

        /// <summary>
        /// Returns the column name for a field type id. ParentColumnName and DropForeignKeys use it
        /// as the column that carries the reference.
        /// </summary>
        public abstract string GetName(int id);

        /// <summary>
        /// Forwards to the shared helper with this broker as context and a trailing 0.
        /// </summary>
        protected int BasicAdd(FieldDataType type, int enumeratedTypeMemberID, int collectionAttributeParentID, bool serializeAsBinary)
        {
            return FieldTypeDataBrokerPriv.BasicAdd(this, type, enumeratedTypeMemberID, collectionAttributeParentID, serializeAsBinary, 0);
        }

        /// <summary>
        /// Removes the foreign keys that tie the field's column to the referenced element table. A
        /// support element type that no longer exists ends the call early, because its table name
        /// can no longer be resolved through the support element broker. Each table from
        /// ParentTableNames gets one DropForeignKey call, so with the base ParentTableNames nothing
        /// is dropped.
        /// </summary>
        protected virtual void DropForeignKeys(int attributeTypeID, int referencedTypeID, ReferencedElementType refElemType)
        {
            if (refElemType == ReferencedElementType.SupportElement && !this.DataConnection.SupportElementTypeDataBroker.Exists(referencedTypeID))
            {
                return;
            }

            string columnName = GetName(attributeTypeID);

            string childTableName = ChildTableName(attributeTypeID, referencedTypeID, refElemType);
            string[] tableNames = ParentTableNames(attributeTypeID);
            for (int i = 0; i < tableNames.Length; i++)
            {
                DropForeignKey(childTableName, tableNames[i], columnName);
            }
        }

        protected virtual void AddForeignKeys(int attributeTypeID, int referencedTypeID, ReferencedElementType refElemType)
        {
            string childTableName = ChildTableName(attributeTypeID, referencedTypeID, refElemType);
            string[] tableNames = ParentTableNames(attributeTypeID);
            for (int i = 0; i < tableNames.Length; i++)
            {
                // Each parent table gets a key whose first pair is the referenced table with its
                // ID column, for example HMIScenario and ScenarioID. The second pair is the parent
                // table with the column named by ParentColumnName.
                AddForeignKey(childTableName, ChildColumnName(GetReferencedElementType(attributeTypeID)), tableNames[i], ParentColumnName(attributeTypeID));
            }
        }

        protected virtual void AddForeignKey(string parentTableName, string parentColumnName, string childTableName, string childColumnName)
        {
            // The key name comes from ForeignKeyName, so every created key gets a fresh GUID-based
            // name.
            Database.CreateForeignKey(ForeignKeyName(parentTableName, childTableName, childColumnName), parentTableName,
                                      parentColumnName, childTableName, childColumnName);
        }

        protected virtual void DropForeignKey(string parentTableName, string childTableName, string childColumnName)
        {
            // RelationName finds the existing relation for this table and column pair; null means
            // none exists and nothing is dropped.
            string relationName = RelationName(Database, parentTableName, childTableName, childColumnName);
            if (relationName != null)
            {
                Database.DropForeignKey(relationName);
            }
        }

        /// <summary>
        /// The default is the field type's own name, which is also the name of its column in the
        /// parent tables.
        /// </summary>
        protected virtual string ParentColumnName(int id)
        {
            return GetName(id);
        }

        /// <summary>
        /// The base returns an empty array, so AddForeignKeys and DropForeignKeys do nothing until
        /// a derived class names the tables.
        /// </summary>
        protected virtual string[] ParentTableNames(int attributeTypeID)
        {
            return new string[0];
        }

        /// <summary>
        /// Maps the referenced element kind to the ID column of its table. None and any other value
        /// throw ArgumentException.
        /// </summary>
        protected virtual string ChildColumnName(ReferencedElementType refElemType)
        {
            switch (refElemType)
            {
            case ReferencedElementType.DomainElement:
                return "DomainElementID";
            case ReferencedElementType.SupportElement:
                return "SupportElementID";
            case ReferencedElementType.Scenario:
                return "ScenarioID";
            case ReferencedElementType.Alternative:
                return "AlternativeID";
            case ReferencedElementType.SelectionSet:
                return "SelectionSetID";
            default:
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// Fixed tables are returned for domain elements, scenarios and selection sets. Support
        /// elements and alternatives are per type, so their table name is the referenced type's
        /// name from the matching broker. None throws ArgumentException.
        /// </summary>
        protected virtual string ChildTableName(int attributeTypeId, int refTypeId, ReferencedElementType refElemType)
        {
            switch (refElemType)
            {
            case ReferencedElementType.DomainElement:
                return "HMIDomainElement";
            case ReferencedElementType.SupportElement:
                return DataConnection.SupportElementTypeDataBroker.GetName(refTypeId);
            case ReferencedElementType.Scenario:
                return "HMIScenario";
            case ReferencedElementType.Alternative:
                return DataConnection.AlternativeTypeDataBroker.GetName(refTypeId);
            case ReferencedElementType.SelectionSet:
                return "HMISelectionSet";
            default:
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// The name is a new GUID plus "_FK", so it never depends on the table or column arguments
        /// and never repeats between calls.
        /// </summary>
        protected virtual string ForeignKeyName(string parentTableName, string childTableName, string childColumnName)
        {
            return String.Format(CultureInfo.InvariantCulture, "{0}_FK", Guid.NewGuid().ToString());
        }

        /// <summary>
        /// Every per-id accessor below goes through this lookup. Most dereference its result
        /// directly; only GetFieldDataType and GetStorageUnit handle a null row.
        /// </summary>
        protected MetaDataCache.FieldTypeRow FieldTypeRowFor(int id)
        {
            return MetaDataCacheLibrary.FieldTypeRowFor(this.MetaDataCache, id);
        }

        public virtual string GetLabel(int id)
        {
            MetaDataCache.FieldTypeRow row = FieldTypeRowFor(id);
            return row.Label;
        }

        public virtual void SetLabel(int id, string label)
        {
            MetaDataCache.FieldTypeRow row = FieldTypeRowFor(id);
            row.Label = label;
        }

        public virtual void SetName(int id, string name)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Notes is read as object so that a non-string value, such as a database null, comes back
        /// as an empty string.
        /// </summary>
        public virtual string GetNotes(int id)
        {
            MetaDataCache.FieldTypeRow row = FieldTypeRowFor(id);
            object notes = row.Notes;
            if (notes is string)
            {
                return (string) notes;
            }
            return string.Empty;
        }

        public virtual void SetNotes(int id, string notes)
        {
            MetaDataCache.FieldTypeRow row = FieldTypeRowFor(id);
            row.Notes = notes;
        }

        public virtual bool IsValidName(string name)
        {
            return DaoDataLibrary.IsValidColumnName(name);
        }

        /// <summary>
        /// Deleting an enumerated type first deletes, recursively through this same method, every
        /// field type that the domain element broker reports as supported by any of its members.
        /// The row itself is removed last. AcceptChanges then commits the removal in the FieldType
        /// table.
        /// </summary>
        public virtual void Delete(int id)
        {
            if (GetFieldDataType(id) == FieldDataType.Enumerated)
            {
                HmIDCollection ids = GetEnumeratedTypeMemberIDs(id);
                for (int i = 0; i < ids.Count; i++)
                {
                    HmIDCollection referencedIds = this.DataConnection.DomainElementEnumeratedTypeMemberDataBroker.SupportedFieldTypeIDs(ids[i]);
                    for (int j = 0; j < referencedIds.Count; j++)
                    {
                        Delete(referencedIds[j]);
                    }
                }
            }

            MetaDataCache.FieldTypeRow row = FieldTypeRowFor(id);
            this.MetaDataCache.FieldType.RemoveFieldTypeRow(row);
            this.MetaDataCache.FieldType.AcceptChanges();
        }

        public bool IsStandardType(int id)
        {
            return FieldTypeRowFor(id).IsStandardType;
        }

        /// <summary>
        /// Moves a column between tables in a fixed order: add the column to toTable, copy values
        /// across by joining the ID columns, move any foreign keys, then drop the column from
        /// fromTable. Dropping last means the data is copied before the source disappears. With the
        /// LEFT JOIN, rows of toTable without a match in fromTable receive null.
        /// </summary>
        protected void MoveColumn(DaoDatabase db, string fromTable, string toTable, string columnName, FieldDataType type, int length, object defaultValue, string fromIDColumnName, string toIDColumnName)
        {
            db.Execute(DaoFieldTypeDataBrokerBase.AddColumnQueryText(toTable, columnName, type, length, defaultValue));

            db.Execute(String.Format(CultureInfo.InvariantCulture, "UPDATE `{0}` LEFT JOIN `{2}` ON `{0}`.`{3}` = `{2}`.`{4}` SET `{0}`.`{1}` = `{2}`.`{1}`;",
                toTable, columnName, fromTable, toIDColumnName, fromIDColumnName));

            // Only referenced columns take part in relations. Matches are gathered in one pass
            // over db.Relations and dropped in a second, so the indexed walk ends before any
            // relation is removed.
            if (type == FieldDataType.Referenced)
            {
                List<string[]> relations = new List<string[]>(0);
                for (int i = 0; i < db.Relations.Length; i++)
                {
                    DaoRelation relation = db.Relations[i];
                    // A relation matches when fromTable is its foreign side and its first field is
                    // this column. It is re-created from the same primary table and field to
                    // toTable.
                    if (relation.ForeignTableName == fromTable && relation.Fields[0].ForeignName == columnName)
                    {
                        relations.Add(new string[] { relation.Name, relation.PrimaryTableName, relation.Fields[0].Name });    
                    }
                }

                foreach (string[] items in relations)
                {
                    db.DropForeignKey(items[0]);
                    AddForeignKey(items[1], items[2], toTable, columnName);
                }
            }

            // The source column is dropped only after its relations have been moved to toTable.
            db.Execute(String.Format(CultureInfo.InvariantCulture, "ALTER TABLE `{0}` DROP COLUMN `{1}`;", fromTable, columnName));
        }

        /// <summary>
        /// Hashtable returns null for an id not yet cached, which triggers the row lookup. An
        /// unknown id, where FieldTypeRowFor gives null, throws a localized exception instead of
        /// caching anything.
        /// </summary>
        public virtual FieldDataType GetFieldDataType(int id)
        {
            if (dataTypesCache[id] == null)
            {
                MetaDataCache.FieldTypeRow row = FieldTypeRowFor(id);
                if (row != null)
                {
                    dataTypesCache[id] = row.FieldDataType;
                }
                else
                {
                    throw new Exception(TextManager.Current["ex_InvalidElementID"]);
                }
            }
            return (FieldDataType) dataTypesCache[id];
        }

        /// <summary>
        /// Nothing happens when the type is unchanged. Otherwise the row is written first, and old
        /// foreign keys are dropped while the row still holds the referenced type id. The derived
        /// hook then alters the schema. The cache is updated last, so GetFieldDataType still
        /// reports the old type while ChangeFieldDataType runs.
        /// </summary>
        public virtual void SetFieldDataType(int id, FieldDataType type)
        {
            FieldDataType currentType = GetFieldDataType(id);
            if (currentType != type)
            {
                MetaDataCache.FieldTypeRow row = FieldTypeRowFor(id);
                row.FieldDataType = (int) type;

                if (currentType == FieldDataType.Referenced)
                {
                    DropForeignKeys(id, GetReferencedTypeId(id), GetReferencedElementType(id));
                }

                ChangeFieldDataType(id, type);

                dataTypesCache[id] = type;
            }
        }

        public virtual string GetCategory(int id)
        {
            MetaDataCache.FieldTypeRow row = FieldTypeRowFor(id);
            return row.Category;
        }

        public virtual void SetCategory(int id, string category)
        {
            MetaDataCache.FieldTypeRow row = FieldTypeRowFor(id);
            row.Category = category;
        }

        /// <summary>
        /// A non-string Type value, such as a database null, is returned as an empty string.
        /// </summary>
        public virtual string GetType(int id)
        {
            MetaDataCache.FieldTypeRow row = FieldTypeRowFor(id);
            object type = row.Type;
            if (type is string)
            {
                return (string) type;
            }
            return string.Empty;
        }

        public virtual void SetType(int id, string type)
        {
            MetaDataCache.FieldTypeRow row = FieldTypeRowFor(id);
            row.Type = type;
        }

        /// <summary>
        /// A missing row gives UnitIndex.None. The result is cached only when there is no
        /// connection or the connection is in default mode; otherwise every call reads the row
        /// again.
        /// </summary>
        public virtual UnitConversionManager.UnitIndex GetStorageUnit(int id)
        {
            UnitConversionManager.UnitIndex address;
            if (!storageUnitCache.TryGetValue(id, out address))
            {
                MetaDataCache.FieldTypeRow row = FieldTypeRowFor(id);
                UnitConversionManager.UnitIndex unitIndex;
                if (row != null)
                {
                    unitIndex = (UnitConversionManager.UnitIndex)row.StorageUnit;
                }
                else
                {
                    unitIndex = UnitConversionManager.UnitIndex.None;
                }

                if (DataConnection == null || DataConnection.ConnectionMode == ConnectionMode.Default)
                {
                    storageUnitCache.Add(id, unitIndex);
                }

                address = unitIndex;
            }

            return address;
        }

        /// <summary>
        /// Clears the entire storage unit cache, not just this id, after writing the row.
        /// </summary>
        public virtual void SetStorageUnit(int id, UnitConversionManager.UnitIndex unit)
        {
            MetaDataCache.FieldTypeRow row = FieldTypeRowFor(id);
            row.StorageUnit = (int) unit;

            storageUnitCache.Clear();
        }

        /// <summary>
        /// A stored value that is not an int, for example a database null, is reported as length 0.
        /// </summary>
        public virtual int GetTextLength(int id)
        {
            MetaDataCache.FieldTypeRow row = FieldTypeRowFor(id);
            object length = row.TextLength;
          
            if (length is int)
            {
                return (int) length;
            }
            return 0; 
        }

        public virtual void SetTextLength(int id, int textLength)
        {
            MetaDataCache.FieldTypeRow row = FieldTypeRowFor(id);
            row.TextLength = textLength;
        }

        /// <summary>
        /// An empty stored string means None. Any other value is parsed case-insensitively, so
        /// "scenario" and "Scenario" both give ReferencedElementType.Scenario, and text that names
        /// no member makes Enum.Parse throw.
        /// </summary>
        public ReferencedElementType GetReferencedElementType(int id)
        {
            MetaDataCache.FieldTypeRow row = FieldTypeRowFor(id);
            if (row.ReferencedElementType != "")
            {
                return (ReferencedElementType)Enum.Parse(typeof(ReferencedElementType), row.ReferencedElementType, true);
            }
            return ReferencedElementType.None;
        }

        /// <summary>
        /// A stored 0 stands for the active data set type of the current connection, which is
        /// returned in its place.
        /// </summary>
        public int GetReferencedDomainDataSetTypeId(int id)
        {
            MetaDataCache.FieldTypeRow row = FieldTypeRowFor(id);
            if (row.ReferencedDataSetTypeId == 0)
            {
                return DataConnection.ActiveDataSetTypeID;
            }
            return row.ReferencedDataSetTypeId;
        }

        /// <summary>
        /// The old reference kind is read before anything changes, and brokers are disconnected
        /// before schema work. Old keys are dropped while the row still holds the old referenced
        /// type id. The row is then rewritten, with the kind stored as its enum name so
        /// GetReferencedElementType can parse it back. The column is converted to Referenced if
        /// needed. The new keys are added last.
        /// </summary>
        public void SetReferencedElementType(int id, int referencedTypeId, ReferencedElementType referencedElementType, int domainDataSetTypeId)
        {
            ReferencedElementType oldReferenceType = GetReferencedElementType(id);
            this.DataConnection.DisconnectBrokers();

            if (GetFieldDataType(id) == FieldDataType.Referenced && oldReferenceType != ReferencedElementType.None)
            {
                DropForeignKeys(id, GetReferencedTypeId(id), oldReferenceType);
            }

            MetaDataCache.FieldTypeRow row = FieldTypeRowFor(id);
            row.ReferencedTypeId = referencedTypeId;
            row.ReferencedElementType = referencedElementType.ToString();
            row.ReferencedDataSetTypeId = domainDataSetTypeId;
            if (GetFieldDataType(id) != FieldDataType.Referenced)
            {
                ChangeFieldDataType(id, FieldDataType.Referenced);
            }

            AddForeignKeys(id, referencedTypeId, referencedElementType);
        }

        public int GetReferencedTypeId(int id)
        {
            MetaDataCache.FieldTypeRow row = FieldTypeRowFor(id);
            return row.ReferencedTypeId;
        }

        /// <summary>
        /// A missing entry and a cached null look the same, so a default that deserializes to null
        /// is read from the row on every call.
        /// </summary>
        public object GetDefaultValue(int id)
        {
            object value = defaultValuesCache[id];
            if (value == null)
            {
                MetaDataCache.FieldTypeRow row = FieldTypeRowFor(id);
                value = TypeLibrary.DeserializeFromString(GetFieldDataType(id), row.DefaultValue);
                defaultValuesCache[id] = value;
            }

            return value;
        }

        /// <summary>
        /// A non-null default for a field not serialized as binary is first pushed into the schema
        /// through the derived hook. If that throws, brokers are disconnected and the hook is tried
        /// once more, and a second failure propagates before the row or cache is touched. A null
        /// value skips the schema and is only serialized into the row and cached.
        /// </summary>
        public virtual void SetDefaultValue(int id, object value)
        {
            if (value != null && GetIsSerializedAsBinary(id) == false)
            {
                try
                {
                    ChangeDefaultValue(id, value);
                }
                catch
                {
                    this.DataConnection.DisconnectBrokers();

                    ChangeDefaultValue(id, value);
                }
            }

            MetaDataCache.FieldTypeRow row = FieldTypeRowFor(id);
            row.DefaultValue = TypeLibrary.SerializeToString(GetFieldDataType(id), value);
            defaultValuesCache[id] = value;
        }

        protected abstract void ChangeDefaultValue(int id, object value);

        protected abstract void ChangeFieldDataType(int id, FieldDataType type);

        public bool GetIsReadOnly(int id)
        {
            return FieldTypeRowFor(id).IsReadOnly;
        }

        public void SetIsReadOnly(int id, bool value)
        {
            FieldTypeRowFor(id).IsReadOnly = value;
        }

        /// <summary>
        /// The base returns null. DeleteEnumeratedTypeMember calls through this property, so
        /// SetEnumeratedTypeMembers can only remove members in a derived class that overrides it.
        /// </summary>
        protected virtual IEnumeratedTypeMemberDataBroker EnumeratedTypeMemberDataBroker
        {
            get { return null; }
        }

        public int GetEnumeratedTypeMemberParentID(int id)
        {
            return FieldTypeRowFor(id).EnumeratedTypeMemberParentID;
        }

        public HmIDCollection FieldTypeIDsForCollectionFieldType(int collectionAttributeParentID)
        {
            return FieldTypeDataBrokerPriv.FieldTypeIDsForCollectionFieldType(CollectionAttributesDataView, collectionAttributeParentID);
        }

        public int GetCollectionFieldTypeParentID(int id)
        {
            return FieldTypeRowFor(id).CollectionFieldTypeID;
        }

        private void DeleteEnumeratedTypeMember(MetaDataCache.EnumeratedTypeMemberRow row)
        {
            EnumeratedTypeMemberDataBroker.Delete(row.EnumeratedTypeMemberID);
        }

        /// <summary>
        /// Rebuilt when missing or when the MetaDataCache's FieldType table has been replaced by
        /// another instance, so the view never points at an old table. The sort on
        /// CollectionFieldTypeID lets the helper find children of a collection field type.
        /// </summary>
        private DataView CollectionAttributesDataView
        {
            get
            {
                if (collectionAttributesDataView == null || !ReferenceEquals(collectionAttributesDataView.Table, MetaDataCache.FieldType))
                {
                    collectionAttributesDataView = new DataView(MetaDataCache.FieldType);
                    collectionAttributesDataView.Sort = "CollectionFieldTypeID";
                }
                return collectionAttributesDataView;
            }
        }

        /// <summary>
        /// Rebuilt when missing or when the EnumeratedTypeMember table instance changes. The
        /// two-key sort matches the two-element key that EnumeratedTypeMemberExists passes to Find.
        /// </summary>
        private DataView EnumeratedTypeMemberDataView
        {
            get
            {
                if (enumeratedTypeMemberDataView == null || !ReferenceEquals(enumeratedTypeMemberDataView.Table, MetaDataCache.EnumeratedTypeMember))
                {
                    enumeratedTypeMemberDataView = new DataView(MetaDataCache.EnumeratedTypeMember);
                    enumeratedTypeMemberDataView.Sort = "FieldTypeId, MemberValue";
                }
                return enumeratedTypeMemberDataView;
            }
        }

        /// <summary>
        /// DataView.Find returns -1 when no row has this field type id and member value, so any
        /// index of 0 or more means the member exists.
        /// </summary>
        public bool EnumeratedTypeMemberExists(int id, int value)
        {
            return (EnumeratedTypeMemberDataView.Find(new object[] {id, value}) > -1);
        }

        public HmIDCollection GetEnumeratedTypeMemberIDs(int id)
        {
            return FieldTypeDataBrokerPriv.GetEnumeratedTypeMemberIDs(this, id);
        }

        /// <summary>
        /// Only enumerated and boolean types are accepted, and names and values must have equal
        /// length. Existing member rows are matched by name: rows whose name is missing from names
        /// are deleted, matching rows take the new value, and new names get new rows. Example:
        /// existing A=1, B=2 with names [B, C] and values [5, 3] deletes A, sets B to 5 and adds C
        /// with 3.
        /// </summary>
        public void SetEnumeratedTypeMembers(int id, string[] names, int[] values)
        {
            if ((GetFieldDataType(id) != FieldDataType.Enumerated) && (GetFieldDataType(id) != FieldDataType.Boolean))
            {
                throw new ApplicationException(TextManager.Current["ex_EnumeratedFieldTypeExpected"]);
            }
            if (names.Length != values.Length)
            {
                throw new ApplicationException(TextManager.Current["ex_EnumNamesLengthDifferFromEnumValues"]);
            }

            Dictionary<string, int> namesValues = new Dictionary<string, int>(names.Length);
            for (int i = 0; i < names.Length; i++)
            {
                // When a name appears twice in names, the later value overwrites the earlier one
                // in this lookup.
                namesValues[names[i]] = values[i];
            }

            MetaDataCache.EnumeratedTypeMemberRow[] rows = (MetaDataCache.EnumeratedTypeMemberRow[])FieldTypeRowFor(id).GetChildRows("FieldTypeEnumeratedTypeMember");
            Dictionary<string, MetaDataCache.EnumeratedTypeMemberRow> namesRows = new Dictionary<string, MetaDataCache.EnumeratedTypeMemberRow>(rows.Length);
            foreach (MetaDataCache.EnumeratedTypeMemberRow row in rows)
            {
                if (!namesValues.ContainsKey(row.Name))
                {
                    // The member is deleted through the enumerated type member broker before its
                    // row is marked deleted in the cache.
                    DeleteEnumeratedTypeMember(row);
                    row.Delete();
                    continue;
                }
                namesRows[row.Name] = row;
            }

            for (int i = 0; i < names.Length; i++)
            {
                if (!namesRows.ContainsKey(names[i]))
                {
                    MetaDataCache.EnumeratedTypeMemberRow row = MetaDataCache.EnumeratedTypeMember.NewEnumeratedTypeMemberRow();
                    row.FieldTypeID = id;
                    row.Name = names[i];
                    row.MemberValue = values[i];
                    // New members take their standard-type flag from DataLibrary, not from this
                    // field type's row.
                    row.IsStandardType = Syrofen.Domain.DataObjects.DataLibrary.IsStandardElementType();
                    MetaDataCache.EnumeratedTypeMember.AddEnumeratedTypeMemberRow(row);
                    continue;
                }

                MetaDataCache.EnumeratedTypeMemberRow row2 = namesRows[names[i]];
                if (row2.MemberValue != values[i])
                {
                    row2.MemberValue = values[i];
                }
            }
        }

        /// <summary>
        /// Looks the name up through CollectionFieldTypeDataView, whose sort on Name lets the
        /// helper match rows by name.
        /// </summary>
        public virtual int GetCollectionFieldTypeID(string name, int typeId)
        {
            return FieldTypeDataBrokerPriv.GetCollectionFieldTypeID(CollectionFieldTypeDataView, name, 0, null);
        }

        /// <summary>
        /// Rebuilt when missing or when the CollectionFieldType table instance changes; the Name
        /// sort serves GetCollectionFieldTypeID.
        /// </summary>
        protected DataView CollectionFieldTypeDataView
        {
            get
            {
                if (collectionFieldTypeDataView == null || !ReferenceEquals(collectionFieldTypeDataView.Table, this.MetaDataCache.CollectionFieldType))
                {
                    collectionFieldTypeDataView = new DataView(this.MetaDataCache.CollectionFieldType);
                    collectionFieldTypeDataView.Sort = "Name";
                }
                return collectionFieldTypeDataView;
            }
        }

        public void GetNumericalRange(int id, out double minValue, out double maxValue)
        {
            MetaDataCache.FieldTypeRow row = FieldTypeRowFor(id);
            minValue = row.NumericalRangeMinValue;
            maxValue = row.NumericalRangeMaxValue;
        }

        public void SetNumericalRange(int id, double minValue, double maxValue)
        {
            MetaDataCache.FieldTypeRow row = FieldTypeRowFor(id);
            row.NumericalRangeMinValue = minValue;
            row.NumericalRangeMaxValue = maxValue;
        }

        public ReferenceCardinality GetReferenceCardinality(int id)
        {
            MetaDataCache.FieldTypeRow row = FieldTypeRowFor(id);
            return (ReferenceCardinality)row.ReferenceCardinality;
        }

        public void SetReferenceCardinality(int id, ReferenceCardinality cardinality)
        {
            MetaDataCache.FieldTypeRow row = FieldTypeRowFor(id);
            row.ReferenceCardinality = (int)cardinality;
        }

        public virtual void CleanUpEnumeratedMembersDbSchema(int fieldTypeID, string[] memberNames)
        {
        }

        public bool IsSharedEnumeratedMemberField(int id)
        {
            return FieldTypeRowFor(id).IsSharedEnumeratedMember;
        }

        public HmIDCollection GetSharedEnumeratedMemberFieldTypeIDs(int id)
        {
            return FieldTypeDataBrokerPriv.GetSharedEnumeratedMemberFieldTypeIDs(this.MetaDataCache, id);
        }

        /// <summary>
        /// Collects the member ids from this field type's shared enumerated member child rows, in
        /// the order the rows are returned.
        /// </summary>
        public HmIDCollection GetSharedEnumeratedMemberIDs(int id)
        {
            MetaDataCache.FieldTypeRow fieldTypeRow = FieldTypeRowFor(id);
            MetaDataCache.SharedEnumeratedMemberFieldTypeRow[] rows = fieldTypeRow.GetSharedEnumeratedMemberFieldTypeRows();
            HmIDCollection ids = new HmIDCollection(rows.Length);
            for (int i = 0; i < rows.Length; i++)
            {
                ids.Add(rows[i].EnumeratedTypeMemberID);
            }
            return ids;
        }

        public bool GetIsSerializedAsBinary(int id)
        {
            MetaDataCache.FieldTypeRow row = FieldTypeRowFor(id);
            return row.IsSerializedAsBinary;
        }

        /// <summary>
        /// Setting the current value does nothing. For collection types, turning binary on first
        /// converts the stored data through the derived hook, and turning it off throws
        /// NotSupportedException. For other types only the flag changes. The row flag is written
        /// only after any conversion succeeds.
        /// </summary>
        public void SetIsSerializedAsBinary(int id, bool value)
        {
            MetaDataCache.FieldTypeRow row = FieldTypeRowFor(id);

            if (row.IsSerializedAsBinary == value)
                return;

            if (GetFieldDataType(id) == FieldDataType.Collection)
            {
                if (value == true)
                {
                    UpdateCollectionFieldTypeIntoBinary(id);
                }
                else
                {
                    throw new NotSupportedException();
                }
            }

            row.IsSerializedAsBinary = value;
        }
        
        protected abstract void UpdateCollectionFieldTypeIntoBinary(int id);

        public int GetOrderIndex(int id)
        {
            return FieldTypeRowFor(id).OrderIndex;
        }

        public void SetOrderIndex(int id, int value)
        {
            FieldTypeRowFor(id).OrderIndex = value;
        }

        /// <summary>
        /// A null formatter id is reported as 0.
        /// </summary>
        public int GetNumericFormatterId(int id)
        {
            MetaDataCache.FieldTypeRow row = FieldTypeRowFor(id);
            if (row.IsNumericFormatterIDNull())
            {
                return 0;
            }

            return row.NumericFormatterID;
        }

        public void SetNumericFormatterId(int id, int value)
        {
            FieldTypeRowFor(id).NumericFormatterID = value;
        }

        public string[] GetFilteringByProduct(int id)
        {
            return FieldTypeDataBrokerPriv.GetFilteringByProduct(this.MetaDataCache, id);
        }

        public void SetFilteringByProduct(int id, string[] products)
        {
            FieldTypeDataBrokerPriv.SetFilteringByProduct(this.MetaDataCache, id, products, this,
                DataConnection.DomainDataSetTypeDataBroker, DataConnection.ActiveDataSetTypeID);
        }

        public string[] GetFilteringByNumericalEngineType(int id)
        {
            return FieldTypeDataBrokerPriv.GetFilteringByNumericalEngineType(this.MetaDataCache, id);
        }

        public void SetFilteringByNumericalEngineType(int id, string[] numericalEngineTypes)
        {
            FieldTypeDataBrokerPriv.SetFilteringByNumericalEngineType(this.MetaDataCache, id, numericalEngineTypes, this,
                DataConnection.NumericalEngineTypeDataBroker);
        }

        public bool GetHideInPrototypes(int id)
        {
            return FieldTypeRowFor(id).HideInPrototypes;
        }

        public void SetHideInPrototypes(int id, bool val)
        {
            FieldTypeRowFor(id).HideInPrototypes = val;
        }

        /// <summary>
        /// A null Uuid is reported as Guid.Empty, and SetUniqueId stores Guid.Empty back as null,
        /// so the two map to each other.
        /// </summary>
        public Guid GetUniqueId(int id)
        {
            MetaDataCache.FieldTypeRow row = FieldTypeRowFor(id);
            if (row.IsUuidNull())
            {
                return Guid.Empty;
            }

            return row.Uuid;
        }

        public void SetUniqueId(int id, Guid guid)
        {
            MetaDataCache.FieldTypeRow row = FieldTypeRowFor(id);
            if (guid == Guid.Empty)
            {
                row.SetUuidNull();
            }
            else
            {
                row.Uuid = guid;
            }
        }

        public void GetAssociatedAction(int id, out string factoryClassName, out string methodName, out IDictionary<string, string> parameters)
        {
            FieldTypeDataBrokerPriv.GetAssociatedAction(this.MetaDataCache, id, out factoryClassName, out methodName, out parameters);
        }

        public void SetAssociatedAction(int id, string factoryClassName, string methodName, IDictionary<string, string> parameters)
        {
            FieldTypeDataBrokerPriv.SetAssociatedAction(this.MetaDataCache, id, factoryClassName, methodName, parameters);
        }

        public bool GetBlankIfReadOnly(int id)
        {
            MetaDataCache.FieldTypeRow row = FieldTypeRowFor(id);
            return row.BlankIfReadOnly;
        }

        public void SetBlankIfReadOnly(int id, bool val)
        {
            MetaDataCache.FieldTypeRow row = FieldTypeRowFor(id);
            row.BlankIfReadOnly = val;
        }

        public bool GetRefreshDependendsOnChange(int id)
        {
            MetaDataCache.FieldTypeRow row = FieldTypeRowFor(id);
            return row.RefreshDependentsOnChange;
        }

        public void SetRefreshDependendsOnChange(int id, bool val)
        {
            MetaDataCache.FieldTypeRow row = FieldTypeRowFor(id);
            row.RefreshDependentsOnChange = val;
        }

        public IList<KeyValuePair<int, int>> GetAssociatedElementTypes(int id)
        {
            return FieldTypeDataBrokerPriv.GetAssociatedElementTypes(this.MetaDataCache, id);
        }

        public void SetAssociatedElementTypes(int id, IList<KeyValuePair<int, int>> val)
        {
            FieldTypeDataBrokerPriv.SetAssociatedElementTypes(this.MetaDataCache, id, val);
        }

        /// <summary>
        /// In a 64-bit process the column is rebuilt instead of altered in place. For example,
        /// column Flow is renamed FlowTemp, a new Flow of the target type is added, values are
        /// copied across with UPDATE, and FlowTemp is dropped. Otherwise a single ALTER COLUMN
        /// statement is run.
        /// </summary>
        public static void ChangeColumnDataType(DaoDatabase database, string tableName, string columnName, FieldDataType type, int textLength)
        {
            if (ProcessLibrary.IsRunningAs64Bit)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Debug1,
                    "Workaround for bug in ACE 2010 x64. Remove when SP1 is available.");
                database.ChangeFieldName(tableName, columnName, columnName + "Temp");
                database.Execute(DaoFieldTypeDataBrokerBase.AddColumnQueryText(tableName, columnName, type, textLength,
                    TypeLibrary.DefaultValueFor(type)));
                database.Execute(string.Format("UPDATE {0} SET {1} = {1}Temp", tableName, columnName));
                database.Execute(DropColumnQueryText(tableName, columnName + "Temp"));
            }
            else
            {
                database.Execute(ChangeFieldDataTypeText(tableName, columnName, type, textLength));
            }
        }

        /// <summary>
        /// For text types, embedded double quotes are doubled and the value is wrapped in double
        /// quotes, so He said "hi" becomes "He said ""hi""". Other types pass through unchanged.
        /// Existing nulls are then backfilled with the unquoted original value.
        /// </summary>
        public static void ChangeColumnDefaultValue(DaoDatabase database, string tableName, string columnName, FieldDataType type, int textLength, object defaultValue)
        {
            object value = defaultValue;

            if (type == FieldDataType.Text || type == FieldDataType.LongText)
            {
                string textValue = Convert.ToString(value, CultureInfo.InvariantCulture).Replace("\"", "\"\"");
                value = string.Format(CultureInfo.InvariantCulture, "\"{0}\"", textValue);
            }

            database.ChangeFieldDefaultValue(tableName, columnName, value);
            DaoFieldTypeDataBrokerBase.SetDefaultValuesForExistingNulls(database, tableName, columnName, defaultValue);
        }

        /// <summary>
        /// An add that fails with a DAOException is tolerated when the column turns out to exist
        /// already; any other failure is rethrown. With a non-null default, the default is set and
        /// nulls are backfilled.
        /// </summary>
        public static void AddNewColumn(DaoDatabase database, string tableName, string columnName, FieldDataType type, int textLength, object defaultValue)
        {
            try
            {
                database.Execute(DaoFieldTypeDataBrokerBase.AddColumnQueryText(tableName, columnName, type, textLength,
                    defaultValue));
            }
            catch (DAOException e)
            {
                if (!FieldExists(database, tableName, columnName))
                {
                    throw e;
                }
            }

            if (defaultValue != null)
            {
                DaoFieldTypeDataBrokerBase.ChangeColumnDefaultValue(database, tableName, columnName, type, textLength, defaultValue);
                // Boolean columns are also overwritten in every row with the default, not only
                // where they are null.
                if (type == FieldDataType.Boolean && defaultValue is bool)
                {
                    DaoFieldTypeDataBrokerBase.SetDefaultValuesForExistingBool(database, tableName, columnName, (bool)defaultValue);
                }
            }
        }

        public static void DropColumn(DaoDatabase database, string tableName, string columnName)
        {
            database.Execute(DropColumnQueryText(tableName, columnName));
        }

        /// <summary>
        /// The new table's primary key is an ItemID counter, and it has a required LONG column
        /// named after the parent field. A foreign key with a GUID-based name then links the parent
        /// table's field to that column.
        /// </summary>
        public static void CreateCollectionAttributeTable(DaoDatabase database, string tableName, string parentTableName, string parentFieldName)
        {
            database.Execute(CreateCollectionAttributeTableQueryText(tableName, parentFieldName));

            database.CreateForeignKey(
                String.Format(CultureInfo.InvariantCulture, "{0}_FK", Guid.NewGuid().ToString()),
                                      parentTableName, parentFieldName, tableName, parentFieldName);
        }

        /// <summary>
        /// Does nothing when the table is absent. Relations that have the table on either side are
        /// collected first and dropped afterwards, and only then is the table dropped.
        /// </summary>
        public static void DropCollectionAttributeTable(DaoDatabase database, string tableName)
        {
            if (TableExists(database, tableName))
            {
                ArrayList relations = new ArrayList();
                for (int i = 0; i < database.Relations.Length; i++)
                {
                    DaoRelation relation = database.Relations[i];
                    if (relation.ForeignTableName == tableName || relation.PrimaryTableName == tableName)
                    {
                        relations.Add(relation.Name);
                    }
                }
                for (int i = 0; i < relations.Count; i++)
                {
                    database.DropForeignKey((string)relations[i]);
                }

                database.Execute(DaoFieldTypeDataBrokerBase.DropCollectionAttributeTableQueryText(tableName));
            }
        }

        private static string DropCollectionAttributeTableQueryText(string tableName)
        {
            return string.Format(CultureInfo.InvariantCulture, "DROP TABLE `{0}`;", tableName);
        }

        private static string CreateCollectionAttributeTableQueryText(string tableName, string parentFieldName)
        {
            return
                string.Format(CultureInfo.InvariantCulture, "CREATE TABLE `{0}` (`ItemID` COUNTER NOT NULL, `{1}` LONG NOT NULL, constraint `{0}_PK` primary key (`ItemID`))",
                    tableName,
                    parentFieldName);
        }

        /// <summary>
        /// Builds an in-place ALTER COLUMN statement using the type text from ColumnTypeName.
        /// </summary>
        private static string ChangeFieldDataTypeText(string tableName, string columnName, FieldDataType type, int textLength)
        {
            return
                string.Format(CultureInfo.InvariantCulture, "ALTER TABLE `{0}` ALTER COLUMN `{1}` {2}",
                    tableName,
                    columnName,
                    DaoFieldTypeDataBrokerBase.ColumnTypeName(type, textLength));
        }

        /// <summary>
        /// A null default is written as the keyword NULL. Any other value is written with ToString
        /// exactly as given, so callers must pass text that is already quoted.
        /// </summary>
        private static string ChangeColumnDefaultValueText(string tableName, string columnName, FieldDataType type, int textLength, object defaultValue)
        {
            return
                string.Format(CultureInfo.InvariantCulture, "ALTER TABLE `{0}` ALTER COLUMN `{1}` {2} DEFAULT {3}",
                    tableName,
                    columnName,
                    DaoFieldTypeDataBrokerBase.ColumnTypeName(type, textLength),
                    defaultValue == null ? "NULL" : defaultValue.ToString());
        }

        /// <summary>
        /// defaultClause stays empty, so the statement declares no DEFAULT. AddNewColumn sets the
        /// default afterwards through ChangeColumnDefaultValue. Example: table Pipe, column Length,
        /// Real gives ALTER TABLE `Pipe` ADD COLUMN `Length` DOUBLE ;.
        /// </summary>
        private static string AddColumnQueryText(string tableName, string columnName, FieldDataType type, int textLength, object defaultValue)
        {
            string defaultClause = "";

            return
                string.Format(CultureInfo.InvariantCulture, "ALTER TABLE `{0}` ADD COLUMN `{1}` {2} {3};",
                    tableName,
                    columnName,
                    DaoFieldTypeDataBrokerBase.ColumnTypeName(type, textLength),
                    defaultClause);
        }

        /// <summary>
        /// Maps field data types to Jet column types; enumerated, integer and referenced values are
        /// all stored as LONG. Only Text uses textLength, so 50 gives TEXT(50). Any other type,
        /// such as Collection, throws ArgumentOutOfRangeException.
        /// </summary>
        private static string ColumnTypeName(FieldDataType type, int textLength)
        {
            string typeName;
            switch (type)
            {
                case FieldDataType.Real:
                    typeName = "DOUBLE";
                    break;
                case FieldDataType.Enumerated:
                    typeName = "LONG";
                    break;
                case FieldDataType.Integer:
                    typeName = "LONG";
                    break;
                case FieldDataType.Referenced:
                    typeName = "LONG";
                    break;
                case FieldDataType.DateTime:
                    typeName = "DATETIME";
                    break;
                case FieldDataType.Boolean:
                    typeName = "YESNO";
                    break;
                case FieldDataType.Text:
                    typeName = String.Format(CultureInfo.InvariantCulture, "TEXT({0})", textLength.ToString(CultureInfo.InvariantCulture));
                    break;
                case FieldDataType.LongText:
                    typeName = "LONGTEXT";
                    break;
                case FieldDataType.LongBinary:
                    typeName = "LONGBINARY";
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return typeName;
        }        

        /// <summary>
        /// Only rows where the column is null are updated, and a null default leaves the table
        /// untouched. Strings are delimited with single quotes, DateTime values with #, and other
        /// values with nothing. For example, O'Brien becomes 'O''Brien'.
        /// </summary>
        public static void SetDefaultValuesForExistingNulls(DaoDatabase database, string tableName, string name, object defaultValue)
        {
            if (defaultValue != null)
            {
                string quote = defaultValue is string ? "'" : "";
                if (defaultValue is DateTime)
                {
                    quote = "#";
                }
                if (quote != string.Empty && defaultValue is string)
                {
                    // Guard against single quote buildup from using the "" or '' pattern in queries.
                    string stringValue = (string) defaultValue;
                    defaultValue = stringValue.Replace(quote, quote + quote);
                }

                using (DaoQueryDef query = database.CreateQueryDef(String.Format(CultureInfo.InvariantCulture, "UPDATE `{0}` SET `{1}`={2}{3}{2} WHERE IsNull(`{1}`) = True;", tableName, name, quote, defaultValue)))
                {
                    query.Execute();
                }
            }
        }

        /// <summary>
        /// bool.ToString yields True or False. With no WHERE clause, every row of the column is
        /// set, whatever it held before.
        /// </summary>
        public static void SetDefaultValuesForExistingBool(DaoDatabase database, string tableName, string name, bool defaultValue)
        {
            using (DaoQueryDef query = database.CreateQueryDef(String.Format(CultureInfo.InvariantCulture, "UPDATE `{0}` SET `{1}`={2};", tableName, name, defaultValue.ToString())))
            {
                query.Execute();
            }
        }

        /// <summary>
        /// Example: table Pipe and column Length give ALTER TABLE `Pipe` DROP COLUMN `Length`;.
        /// </summary>
        public static string DropColumnQueryText(string tableName, string columnName)
        {
            StringBuilder builder = new StringBuilder("ALTER TABLE `");
            builder.Append(tableName);
            builder.Append("` DROP COLUMN `");
            builder.Append(columnName);
            builder.Append("`;");
            return builder.ToString();
        }
    }
}
