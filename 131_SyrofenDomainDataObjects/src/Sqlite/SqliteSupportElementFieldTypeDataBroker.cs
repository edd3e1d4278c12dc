/*
 * Manages field types owned by support element types, reading and writing typed rows in the
 * connection's in-memory MetaDataCache. A top-level field is recorded as a SupportElementFieldType
 * row that holds its name and owning type, while a field nested in a collection field is recorded
 * as a CollectionFieldType row. Every Add overload goes through
 * InternalAddEnumeratedMemberAttribute, which creates the base row with BasicAdd and then adds the
 * owning rows. A Collection field also gets a read-only integer "Count" companion field. Name
 * lookups try the top-level rows first and then fall back to collection field types, and
 * GetTableName maps a field to its Sqlite table through the schema updater naming helpers.
 */
using System;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects.Sqlite.SchemaUpdate;

namespace Syrofen.Domain.DataObjects.Sqlite
{
    internal class SqliteSupportElementFieldTypeDataBroker : SqliteFieldTypeDataBrokerBase, ISupportElementFieldTypeDataBroker
    {
        public override string GetName(int id)
        {
            return SupportElementFieldTypeDataBrokerPriv.GetName(this.MetaDataCache, id);
        }

        /// <summary>
        /// The shared helper is called with a type id of 0, so filtering by typeId is left entirely
        /// to this handler. The handler accepts a candidate collection row only if it leads up to a
        /// top-level field owned by a single support element type.
        /// </summary>
        public override int GetCollectionFieldTypeID(string name, int typeId)
        {
            FieldTypeDataBrokerPriv.HandleCollectionFieldTypeRowCandidateDelegate handler =
                delegate(MetaDataCache.CollectionFieldTypeRow candidateRow)
                {
                    // types may have a collection field type that points to a collection (of a certain type, e.g. pipes)
                    // or a collection pointing to a collection field type that points to a collection (of a certain type),
                    // so we have to follow it down the chain to determine the right parent type
                    MetaDataCache.FieldTypeRow row = candidateRow.FieldTypeRow;
                    // The walk starts by moving to the candidate's parent before any test. It
                    // keeps climbing through collection parents, switching from an enumerated
                    // member to that member's own field type row, until it reaches a row with no
                    // collection parent.
                    do
                    {
                        row = MetaDataCacheLibrary.FieldTypeRowFor(this.MetaDataCache, row.CollectionFieldTypeID);
                        if (row == null)
                        {
                            // A parent id that resolves to no row ends the walk by accepting the
                            // candidate, without checking typeId.
                            return true;
                        }
                        if (row.EnumeratedTypeMemberParentID != 0)
                        {
                            MetaDataCache.EnumeratedTypeMemberRow emRow
                             = MetaDataCacheLibrary.EnumeratedTypeMemberRowFor(this.MetaDataCache, row.EnumeratedTypeMemberParentID);
                            row = emRow.FieldTypeRow;
                        }
                    }
                    while (row.CollectionFieldTypeID != 0);
                    MetaDataCache.SupportElementFieldTypeRow[] supportElementTypeRows = row.GetSupportElementFieldTypeRows();
                    // A typeId of 0 matches any owner, but a field owned by zero or several
                    // support element types is always rejected.
                    return supportElementTypeRows.Length == 1 && (typeId == 0 || supportElementTypeRows[0].SupportElementTypeID == typeId);
                };
            return FieldTypeDataBrokerPriv.GetCollectionFieldTypeID(CollectionFieldTypeDataView, name, 0, handler);
        }

        /// <summary>
        /// Finds the owning support element type first, because the table name is built from that
        /// type's name.
        /// </summary>
        public string GetTableName(int id)
        {
            return GetTableNameImpl(id, GetSupportElementTypeID(id));
        }

        /// <summary>
        /// Updates the base label first and then the support-element-specific copy.
        /// </summary>
        public override void SetLabel(int id, string label)
        {
            base.SetLabel(id, label);
            SupportElementFieldTypeDataBrokerPriv.SetLabel(this, id,
             label, 0);
        }

        /// <summary>
        /// The id may refer to a top-level field or to a collection member. If neither kind of row
        /// exists for it, an ArgumentException is thrown.
        /// </summary>
        public override void SetName(int id, string name)
        {
            MetaDataCache.SupportElementFieldTypeRow row = SupportElementFieldTypeRowFor(id);
            if (row != null)
            {
                row.Name = name;
            }
            else
            {
                MetaDataCache.CollectionFieldTypeRow collectionRow
                 = this.MetaDataCache.CollectionFieldType.FindByCollectionFieldTypeID(id);
                if (collectionRow == null)
                {
                    throw new System.ArgumentException();
                }
                collectionRow.Name = name;
            }
        }

        /// <summary>
        /// If no top-level field matches the name within the type, the result is whatever the
        /// collection field type search returns.
        /// </summary>
        public int GetId(string name, int supportElementTypeId)
        {
            MetaDataCache.SupportElementFieldTypeRow fieldRow
                = SupportElementFieldTypeRowFor(name, supportElementTypeId);
            
            if (fieldRow == null)
            {
                return GetCollectionFieldTypeID(name, supportElementTypeId);
            }
            
            return fieldRow.FieldTypeID;
        }

        public int GetSupportElementTypeID(int fieldTypeID)
        {
            return SupportElementFieldTypeDataBrokerPriv.
             GetSupportElementTypeID(this, fieldTypeID, 0);
        }

        public bool Exists(int attributeTypeID, int supportElementTypeID)
        {
            return SupportElementFieldTypeDataBrokerPriv.Exists(MetaDataCache,
             attributeTypeID, supportElementTypeID);
        }

        /// <summary>
        /// This overload and the two that follow fill in the defaults: no binary serialization, no
        /// shared enumerated members, the null enumerated member id and no collection parent (0).
        /// </summary>
        public int Add(string name, int supportElementTypeID,
    Syrofen.Support.Support.FieldDataType type)
        {
            return Add(name, supportElementTypeID, type, false);
        }

        public int Add(string name, int supportElementTypeID,
            Syrofen.Support.Support.FieldDataType type, bool serializeAsBinary)
        {
            return Add(name, supportElementTypeID, type, serializeAsBinary, new Syrofen.Support.Support.HmIDCollection());
        }

        public int Add(string name, int supportElementTypeID,
            Syrofen.Support.Support.FieldDataType type, bool serializeAsBinary, Syrofen.Support.Support.HmIDCollection sharedEnumMembers)
        {
            return InternalAddEnumeratedMemberAttribute(name, supportElementTypeID,
                type, DataConnection.SupportElementEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID,
             0, sharedEnumMembers, serializeAsBinary);
        }

        public int AddEnumeratedMemberFieldType(string name, int supportElementTypeID,
             Syrofen.Support.Support.FieldDataType type, int enumeratedTypeMemberID, int collectionAttributeParentID, bool serializeAsBinary)
        {
            return InternalAddEnumeratedMemberAttribute(name, supportElementTypeID,
             type, enumeratedTypeMemberID, collectionAttributeParentID, new Syrofen.Support.Support.HmIDCollection(), serializeAsBinary);
        }

        /// <summary>
        /// The new member inherits its parent collection's binary flag.
        /// </summary>
        public int AddFieldTypeForCollection(string name, int supportElementTypeID,
             Syrofen.Support.Support.FieldDataType type, int collectionAttributeParentID)
        {
            return InternalAddEnumeratedMemberAttribute(name, supportElementTypeID, type,
             DataConnection.SupportElementEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID,
             collectionAttributeParentID, new Syrofen.Support.Support.HmIDCollection(), GetIsSerializedAsBinary(collectionAttributeParentID));
        }

        public Syrofen.Support.Support.HmIDCollection FieldTypeIDs(int supportElementTypeID)
        {
            return SupportElementFieldTypeDataBrokerPriv.FieldTypeIDs(this, supportElementTypeID);
        }

        public SqliteSupportElementFieldTypeDataBroker(ISqliteDataConnection dataConnection)
            : base(dataConnection)
        {
        }

        #region Helpers

        private MetaDataCache.SupportElementFieldTypeRow SupportElementFieldTypeRowFor(int id)
        {
            return MetaDataCacheLibrary.SupportElementFieldTypeRowFor(this.MetaDataCache, id);
        }

        private MetaDataCache.SupportElementTypeRow SupportElementTypeRowFor(int id)
        {
            return MetaDataCacheLibrary.SupportElementTypeRowFor(this.MetaDataCache, id);
        }

        private MetaDataCache.SupportElementFieldTypeRow SupportElementFieldTypeRowFor(string name, int supportElementTypeId)
        {
            return MetaDataCacheLibrary.SupportElementFieldTypeRowFor(this.MetaDataCache, supportElementTypeId, name);
        }

        /// <summary>
        /// The branch order matters. Example: a non-binary Collection field gets its own collection
        /// table named after the support element and the field. A member of a collection with no
        /// enumerated member uses its parent collection's table. A plain field uses the support
        /// element table, and a field tied to an enumerated member uses that member's table. A
        /// Collection field serialized as binary skips the first branch and is placed by the
        /// remaining rules.
        /// </summary>
        private string GetTableNameImpl(int id, int refTypeId)
        {
            string tableName;

            int memberId = GetEnumeratedTypeMemberParentID(id);
            int collectionId = GetCollectionFieldTypeParentID(id);
            int nullEnumId = DataConnection.SupportElementEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID;

            string supportElementName = DataConnection.SupportElementTypeDataBroker.GetName(refTypeId);
            Syrofen.Support.Support.FieldDataType type = GetFieldDataType(id);


            if (type == Syrofen.Support.Support.FieldDataType.Collection && !GetIsSerializedAsBinary(id)) // HM collection attribute
            {
                tableName = SqliteSupportElementTypeSchemaUpdater.
                 GetCollectionTableName(supportElementName, GetName(id));
            }
            else if (collectionId != 0 && memberId == nullEnumId) // Collection
            {
                tableName = SqliteSupportElementTypeSchemaUpdater.
                 GetCollectionTableName(supportElementName, GetName(collectionId));
            }
            else if (memberId == nullEnumId)
            {
                tableName = SqliteSupportElementTypeSchemaUpdater.
                    GetSupportElementTableName(supportElementName);
            }
            else // Enumerated Member
            {
                tableName = SqliteSupportElementTypeSchemaUpdater.
                    GetEnumeratedMemberTableName(supportElementName, MetaDataCache, memberId);
            }

            return tableName;
        }

        /// <summary>
        /// Returns the id of the requested field, never the id of any Count companion created along
        /// with it.
        /// </summary>
        private int InternalAddEnumeratedMemberAttribute(string name, int supportElementTypeID,
         Syrofen.Support.Support.FieldDataType type, int enumeratedTypeMemberID, int collectionParentID,
         Syrofen.Support.Support.HmIDCollection sharedEnumMembers, bool serializeAsBinary)
        {
            // A child of a binary collection is forced to binary even when the caller passed
            // false, so a collection and its members always share one storage mode.
            if (collectionParentID != 0 && GetIsSerializedAsBinary(collectionParentID))
            {
                serializeAsBinary = true;
            }

            int id = BasicAdd(type, enumeratedTypeMemberID, collectionParentID, serializeAsBinary);

            // A non-empty list marks the new field as shared and links each listed enumerated
            // member id to it through a SharedEnumeratedMemberFieldType row.
            if (sharedEnumMembers.Count > 0)
            {
                MetaDataCache.FieldTypeRow parentAttr = FieldTypeRowFor(id);
                parentAttr.IsSharedEnumeratedMember = true;
                for (int i = 0; i < sharedEnumMembers.Count; i++)
                {
                    MetaDataCache.SharedEnumeratedMemberFieldTypeRow row
                     = this.MetaDataCache.SharedEnumeratedMemberFieldType.AddSharedEnumeratedMemberFieldTypeRow(parentAttr,
                        this.MetaDataCache.EnumeratedTypeMember.FindByEnumeratedTypeMemberID(sharedEnumMembers[i]));
                }
            }
            
            // The name is stored on the top-level row when there is no collection parent,
            // otherwise on a CollectionFieldType row that points to the new field type row.
            if (collectionParentID == 0)
            {
                MetaDataCache.SupportElementFieldTypeRow row
                    = MetaDataCache.SupportElementFieldType.NewSupportElementFieldTypeRow();
                    
                row.FieldTypeID = id;
                row.Name = name;
                row.SupportElementTypeID = supportElementTypeID;

                MetaDataCache.SupportElementFieldType.AddSupportElementFieldTypeRow(row);
            }
            else
            {
                MetaDataCache.FieldTypeRow row = FieldTypeRowFor(id);
                MetaDataCache.CollectionFieldType.AddCollectionFieldTypeRow(row, name);
             
            }
            
            // For a Collection field named "Pipes", this adds a read-only Integer field
            // "PipesCount" with a default of 0. The companion uses the same enumerated member and
            // collection parent, is never binary, and is registered alongside the collection
            // field.
            if (type == Syrofen.Support.Support.FieldDataType.Collection)
            {
                name = name + "Count";
                type = Syrofen.Support.Support.FieldDataType.Integer;
                int value = 0;
                int id2 = BasicAdd(type, enumeratedTypeMemberID, collectionParentID, false);
                MetaDataCache.FieldTypeRow row =  FieldTypeRowFor(id2);
                row.DefaultValue = TypeLibrary.SerializeToString(type, value);
                row.IsReadOnly = true;
                if (collectionParentID == 0)
                {
                    MetaDataCache.SupportElementFieldTypeRow row2 
                     = this.MetaDataCache.SupportElementFieldType.NewSupportElementFieldTypeRow();
                    row2.Name = name;
                    row2.FieldTypeID = id2;
                    row2.SupportElementTypeID = supportElementTypeID;
                    this.MetaDataCache.SupportElementFieldType.AddSupportElementFieldTypeRow(row2);
                }
                else
                {
                    this.MetaDataCache.CollectionFieldType.AddCollectionFieldTypeRow(row, name);
                }
            }

            return id;
        }
        #endregion
    }
}
