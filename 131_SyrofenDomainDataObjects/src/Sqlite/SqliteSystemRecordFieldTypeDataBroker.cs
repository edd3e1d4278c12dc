/*
 * Registers and looks up field types that belong to system records, keeping their metadata in
 * MetaDataCache. Every Add path goes through AddImpl, which creates the base field type with
 * BasicAdd. AddImpl then files the field either as a system record field type tied to an
 * alternative type or, when a collection parent is given, as a collection item.
 * GetAlternativeTypeID and GetTableName read these rows back, walking up to the parent collection
 * for items that have no system record row of their own.
 */
using System;
using System.Data.Odbc;
using Syrofen.Support.OOP;
using Syrofen.Support.OOP.Data;


using Syrofen.Support.Library;




using Syrofen.Support.Support;
namespace Syrofen.Domain.DataObjects.Sqlite
{
    internal sealed class SqliteSystemRecordFieldTypeDataBroker : SqliteFieldTypeDataBrokerBase, ISystemRecordFieldTypeDataBroker
    {
        public SqliteSystemRecordFieldTypeDataBroker(ISqliteDataConnection dataConnection)
            : base(dataConnection)
        {
        }
    
        public int Add(string name, int alternativeTypeId, FieldDataType type)
        {
            return Add(name, alternativeTypeId, type, false);
        }

        public int Add(string name, int alternativeTypeId, FieldDataType type, bool serializeAsBinary)
        {
            // Uses the null enumerated member ID and collection parent 0, so the field is filed as
            // a plain top-level system record field type.
            return AddImpl(name, alternativeTypeId, type, DataConnection.SystemRecordEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID, 0, serializeAsBinary);
        }

        public int AddEnumeratedMemberFieldType(string name, int alternativeTypeId, FieldDataType type, int enumeratedTypeMemberID, int collectionAttributeParentID, bool serializeAsBinary)
        {
            return AddImpl(name, alternativeTypeId, type, enumeratedTypeMemberID, collectionAttributeParentID, serializeAsBinary);
        }

        public int AddFieldTypeForCollection(string name, int alternativeTypeID, FieldDataType type, int collectionAttributeParentID)
        {
            // An item field type takes the binary flag of its parent collection rather than
            // choosing its own.
            bool serializeAsBinary = GetIsSerializedAsBinary(collectionAttributeParentID);
            return AddImpl(name, alternativeTypeID, type, DataConnection.SystemRecordEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID, collectionAttributeParentID, serializeAsBinary);
        }

        public int GetId(string name, int alternativeTypeID)
        {
            // Reads MetaDataCache by alternative type and name, the same lookup that
            // Exists(string, int) compares with null.
            return MetaDataCache.SystemRecordFieldType.FindByAlternativeTypeIDName(alternativeTypeID, name).FieldTypeID;
        }

        public HmIDCollection GetSystemRecordFieldTypeIDs(int alternativeTypeID)
        {
            return SystemRecordFieldTypeDataBrokerPriv.GetSystemRecordFieldTypeIDs(MetaDataCache, alternativeTypeID);
        }

        /// <summary>
        /// Accepts every name, including empty ones; no check is applied here.
        /// </summary>
        public override bool IsValidName(string name)
        {
            return true;
        }

        public override string GetName(int id)
        {
            return SystemRecordFieldTypeDataBrokerPriv.GetName(MetaDataCache, id);
        }

        public int GetAlternativeTypeID(int fieldTypeId)
        {
            var fieldTypeRow = MetaDataCache.FieldType.FindByFieldTypeID(fieldTypeId);
            // A field type stored only as a collection item has no system record row, so its
            // alternative type is taken from its parent collection.
            var systemRows = fieldTypeRow.GetSystemRecordFieldTypeRows();
            // The recursion continues through nested collections until it reaches a field type
            // that has a system record row; for a top-level field, the first such row supplies the
            // answer.
            if (systemRows.Length == 0)
                return GetAlternativeTypeID(GetCollectionFieldTypeParentID(fieldTypeId));
            return systemRows[0].AlternativeTypeID;
        }

        public bool Exists(int fieldTypeID, int alternativeTypeID)
        {
            return SystemRecordFieldTypeDataBrokerPriv.Exists(MetaDataCache, fieldTypeID, alternativeTypeID);
        }

        public bool Exists(string fieldTypeName, int alternativeTypeID)
        {
            return MetaDataCache.SystemRecordFieldType.FindByAlternativeTypeIDName(alternativeTypeID, fieldTypeName) != null;
        }

        /// <summary>
        /// Picks the table holding the field's values, testing cases in this order: a collection
        /// not serialized as binary, an item inside a collection, a plain system record field, and
        /// finally a field belonging to an enumerated type member.
        /// </summary>
        public string GetTableName(int fieldTypeId)
        {
            var enumMemberID = GetEnumeratedTypeMemberParentID(fieldTypeId);
            var parentCollectionFieldTypeID = GetCollectionFieldTypeParentID(fieldTypeId);
            var type = GetFieldDataType(fieldTypeId);
            string alternativeTypeName = DataConnection.AlternativeTypeDataBroker.GetName(GetAlternativeTypeID(fieldTypeId));
            // A binary-serialized collection fails this test and falls through, so with parent 0
            // and the null enum member it lands in the system alternative data table like a scalar
            // field.
            if(type == FieldDataType.Collection && !GetIsSerializedAsBinary(fieldTypeId))
            {
                return Domain.DataObjects.Sqlite.SchemaUpdate.SqliteAlternativeTypeSchemaUpdater.GetCollectionTableName(alternativeTypeName, GetName(fieldTypeId));
            }
            else if (parentCollectionFieldTypeID != 0 && enumMemberID == DataConnection.SystemRecordEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID)
            {
                return Domain.DataObjects.Sqlite.SchemaUpdate.SqliteAlternativeTypeSchemaUpdater.GetCollectionTableName(alternativeTypeName, GetName(parentCollectionFieldTypeID));
            }
            else if (enumMemberID == DataConnection.SystemRecordEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID)
            {
                return Domain.DataObjects.Sqlite.SchemaUpdate.SqliteAlternativeTypeSchemaUpdater.GetSystemAlternativeDataTableName(alternativeTypeName);
            }

            return Domain.DataObjects.Sqlite.SchemaUpdate.SqliteAlternativeTypeSchemaUpdater.GetEnumeratedMemberTableName(alternativeTypeName, MetaDataCache, enumMemberID);
        }

        public override void SetLabel(int id, string label)
        {
            base.SetLabel(id, label);
            // The base label is set first, and then the same label is passed on to the system
            // record helper.
            SystemRecordFieldTypeDataBrokerPriv.SetLabel(this, id, label, 0);
        }

        /// <summary>
        /// Returns the ID of the field type named by name; a collection also gets a second, Integer
        /// field type, but that ID is not returned.
        /// </summary>
        private int AddImpl(string name, int alternativeTypeId, FieldDataType type, int enumeratedTypeMemberID, int collectionParentID, bool serializeAsBinary)
        {
                        
            var id = BasicAdd(type, enumeratedTypeMemberID, collectionParentID, serializeAsBinary);
            #region SysRecordFieldType Insert
            // Parent 0 means a top-level field, which gets a system record row with its
            // alternative type. Otherwise only a collection row carrying the name is added, and
            // the alternative type is later found through the parent.
            if (collectionParentID == 0)
            {
                var newRow = MetaDataCache.SystemRecordFieldType.NewSystemRecordFieldTypeRow();
                newRow.FieldTypeID = id;
                newRow.Name = name;
                newRow.AlternativeTypeID = alternativeTypeId;
                MetaDataCache.SystemRecordFieldType.AddSystemRecordFieldTypeRow(newRow);
            }
            else
            {
                var parentFieldTypeRow = FieldTypeRowFor(id);
                MetaDataCache.CollectionFieldType.AddCollectionFieldTypeRow(parentFieldTypeRow, name);
            }
            #endregion
            #region Collection-sepecifc code
            object defaultValue;
            // Example: adding collection "Items" at top level also creates "ItemsCount", an
            // Integer with default 0, filed under the same alternative type.
            if (type == FieldDataType.Collection )
            {
                //
                // Add field to store count.
                //
                name = name + "Count";
                type = FieldDataType.Integer;
                defaultValue = 0;
                // The count field uses the same enum member and collection parent as the
                // collection but is never serialized as binary.
                var countID = BasicAdd(type, enumeratedTypeMemberID, collectionParentID, false);
                var countParentFieldTypeRow = FieldTypeRowFor(countID);
                countParentFieldTypeRow.DefaultValue = TypeLibrary.SerializeToString(type, defaultValue);
                // The count field is filed the same way as the collection itself, under the name
                // with the "Count" suffix.
                if (collectionParentID == 0)
                {
                    var newRow = MetaDataCache.SystemRecordFieldType.NewSystemRecordFieldTypeRow();
                    newRow.Name = name;
                    newRow.FieldTypeID = countID;
                    newRow.AlternativeTypeID = alternativeTypeId;
                    MetaDataCache.SystemRecordFieldType.AddSystemRecordFieldTypeRow(newRow);
                }
                else
                {
                    MetaDataCache.CollectionFieldType.AddCollectionFieldTypeRow(countParentFieldTypeRow, name);
                }
            }
            else
            {
                defaultValue = GetDefaultValue(id);
            }
            #endregion
            return id;
        }

    }
}
