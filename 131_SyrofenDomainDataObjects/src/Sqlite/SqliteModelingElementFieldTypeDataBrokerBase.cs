/*
 * Answers questions about field types that belong to modeling elements and adds new ones, working
 * on the in-memory MetaDataCache tables rather than issuing SQL. A field type is either a
 * modeling-element field type, which has a row keyed by element kind and element type id, or a
 * collection field type, which is resolved by following CollectionFieldTypeID up to a
 * modeling-element row. Every Add overload and both specialised add methods pass through
 * AddEnumeratedMemberFieldTypeImpl, which creates the base field type and then the row for its
 * kind. GetName keeps a per-instance name cache that is filled only in default connection mode and
 * dropped on Dispose.
 */
#region Using Directives

using System;
using System.Data;
using System.Collections.Generic;
using System.Globalization;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using SupportObjects=Syrofen.Support.Support;

#endregion

namespace Syrofen.Domain.DataObjects.Sqlite
{
    public abstract class SqliteModelingElementFieldTypeDataBrokerBase :
        SqliteFieldTypeDataBrokerBase, IModelingElementFieldTypeDataBroker
    {

        #region IModelingElementFieldTypeDataBroker Members

        /// <summary>
        /// A direct modeling-element row answers at once, parsed case-insensitively; otherwise the
        /// id is treated as a collection field type and the call recurses on its
        /// CollectionFieldTypeID until a modeling-element row is reached.
        /// </summary>
        public ModelingElementType ModelingElementType(int attributeTypeID)
        {
            MetaDataCache.ModelingElementFieldTypeRow modelingElementDataTypeRow = ModelingElementFieldTypeRowFor(attributeTypeID);
            if (modelingElementDataTypeRow != null)
            {
                return (ModelingElementType)Enum.Parse(typeof(ModelingElementType), modelingElementDataTypeRow.ModelingElementType, true);
            }

            // It's not a modeling element type, it must be a collection type.
            return ModelingElementType(FieldTypeRowFor(attributeTypeID).CollectionFieldTypeID);
        }

        public bool Exists(int attributeTypeID, ModelingElementType type, int elementTypeID)
        {
            MetaDataCache.ModelingElementFieldTypeRow modelingElementFieldTypeRow = ModelingElementFieldTypeRowFor(attributeTypeID);
            // Collection field types have no modeling-element row, so they always report false
            // here even when their owning element matches.
            if (modelingElementFieldTypeRow == null)
            {
                return false;
            }

            // This Enum.Parse overload is case-sensitive, unlike the one in
            // ModelingElementType(int).
            return (ModelingElementType)
                Enum.Parse(typeof(ModelingElementType), modelingElementFieldTypeRow.ModelingElementType) == type
                    && modelingElementFieldTypeRow.ElementTypeID == elementTypeID;
        }

        public bool Exists(String name, ModelingElementType type, int elementTypeID)
        {
            // Single quotes in the name are doubled for the DataTable filter syntax, so a name
            // such as Pipe's is matched as 'Pipe''s'.
            DataRow[] foundRows = MetaDataCache.ModelingElementFieldType.Select(string.Format(
                System.Globalization.CultureInfo.InvariantCulture,
                "Name = '{0}' AND ModelingElementType = '{1}' AND ElementTypeID = '{2}'",
                name == null ? null : name.Replace("'", "''"), type.ToString(), elementTypeID.ToString()));
            // Any matching row counts, so duplicate rows still give true.
            return (foundRows.Length == 0) ? false : true;
        }

        public int Add(String name, FieldDataType type, ModelingElementType modelingElementType,
                       int elementTypeID)
        {
            // Defaults to not serializing as binary.
            return Add(name, type, modelingElementType, elementTypeID, false);
        }

        public int Add(String name, FieldDataType type, ModelingElementType modelingElementType,
            int elementTypeID, bool serializeAsBinary)
        {
            // An empty shared-member collection means no shared enumerated member rows are
            // written.
            return Add(name, type, modelingElementType, elementTypeID, serializeAsBinary, new HmIDCollection());
        }

        public int Add(String name, FieldDataType type, ModelingElementType modelingElementType,
            int elementTypeID, bool serializeAsBinary, HmIDCollection sharedEnumMembers)
        {
            // The null enumerated member id and a collection parent of 0 make this a plain field
            // on the element, so the implementation creates a ModelingElementFieldType row.
            return AddEnumeratedMemberFieldTypeImpl(name, type, modelingElementType, elementTypeID,
            DataConnection.SupportElementEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID, 0,
                serializeAsBinary, sharedEnumMembers);
        }

        public int AddEnumeratedMemberFieldType(String name, FieldDataType type, 
            ModelingElementType modelingElementType, int elementTypeID,
            int enumeratedTypeMemberID, int collectionAttributeParentID, bool serializeAsBinary)
        {
            return AddEnumeratedMemberFieldTypeImpl(name, type, modelingElementType, elementTypeID,
                            enumeratedTypeMemberID, collectionAttributeParentID, serializeAsBinary, new HmIDCollection());
        }

        /// <summary>
        /// Add a new collection field type.
        /// </summary>
        public int AddFieldTypeForCollection(String name, ModelingElementType elementType, int modelingElementTypeID, FieldDataType type,
                                          int collectionAttributeParentID)
        {
            // The enumerated member id is 0, and the binary serialization flag is copied from the
            // parent collection so the member stores the same way.
            return AddEnumeratedMemberFieldTypeImpl(name, type, elementType, modelingElementTypeID, 0, collectionAttributeParentID, 
                GetIsSerializedAsBinary(collectionAttributeParentID), new HmIDCollection());
        }

        public HmIDCollection FieldTypeIDs(ModelingElementType type, int elementTypeID)
        {
            // An empty or null filter means every field type is returned without product
            // filtering.
            string activeProduct = DataConnection.DomainDataSetTypeDataBroker.GetActiveProductFilter(DataConnection.ActiveDataSetTypeID);
            MetaDataCache.ModelingElementFieldTypeRow[] modelingElementFieldTypeRows = (MetaDataCache.ModelingElementFieldTypeRow[])MetaDataCache.ModelingElementFieldType.Select(
                string.Format(CultureInfo.InvariantCulture, "ModelingElementType = '{0}' AND ElementTypeID = {1}", type, elementTypeID));
            
            HmIDCollection fieldTypeIds = new HmIDCollection(modelingElementFieldTypeRows.Length);
            for (int i = 0; i < modelingElementFieldTypeRows.Length; i++)
            {
                // A field is kept when no product is active or when FieldLibrary reports it as
                // included for the active product.
                if(String.IsNullOrEmpty(activeProduct)
                   || FieldLibrary.GetIsFieldIncludedByProduct(GetFilteringByProduct(modelingElementFieldTypeRows[i].FieldTypeID), activeProduct))
                {
                    fieldTypeIds.Add(modelingElementFieldTypeRows[i].FieldTypeID);
                }
            }

            // && binds tighter than ||, so this is true for every Scenario, but for a SelectionSet
            // only when elementTypeID is not 0; the shared field row lives at SelectionSet with
            // element type 0, which the query above already returns for that case. The added id is
            // not passed through the product filter.
            if (type == Syrofen.Domain.ModelingElementType.Scenario || type == Syrofen.Domain.ModelingElementType.SelectionSet && elementTypeID != 0)
            {
                // Selection sets and scenarios have a selectionSetElementIDs field that all
                // such elements have
                fieldTypeIds.Add(MetaDataCache.ModelingElementFieldType.FindByModelingElementTypeElementTypeIDName(Syrofen.Domain.ModelingElementType.SelectionSet.ToString(), 0, "SelectionSetElementIDs").FieldTypeID);
            }

            // Sorting gives callers ascending ids whatever the row order in the cache or the
            // position of the appended shared field.
            fieldTypeIds.Sort();

            return fieldTypeIds;

        }

        /// <summary>
        /// Get the element type id for the modeling element type attribute.
        /// </summary>
        public int GetElementTypeID(int attributeTypeID)
        {
            // Same resolution as ModelingElementType(int): direct row first, else recurse through
            // the collection's CollectionFieldTypeID.
            MetaDataCache.ModelingElementFieldTypeRow modelingElementDataTypeRow = ModelingElementFieldTypeRowFor(attributeTypeID);
            if (modelingElementDataTypeRow != null)
            {
                return modelingElementDataTypeRow.ElementTypeID;
            }

            // It's not a modeling element type, it must be a collection type.
            return GetElementTypeID(FieldTypeRowFor(attributeTypeID).CollectionFieldTypeID);
        }
        #endregion

        #region IFieldTypeDataBroker Members

        /// <summary>
        /// Created lazily on first GetName and set back to null in Dispose.
        /// </summary>
        Dictionary<int, string> nameCache;
        public override string GetName(int id)
        {
            if (nameCache == null)
            {
                nameCache = new Dictionary<int, string>();
            }

            string retValue;
            // A cache hit returns without touching the metadata tables.
            if (!nameCache.TryGetValue(id, out retValue))
            {
                MetaDataCache.ModelingElementFieldTypeRow modelingElementDataTypeRow = ModelingElementFieldTypeRowFor(id);
                if (modelingElementDataTypeRow != null)
                {
                    retValue = modelingElementDataTypeRow.Name;
                }
                else
                {
                    // Ids that are not modeling-element field types are looked up as collection
                    // field types.
                    MetaDataCache.CollectionFieldTypeRow collectionFieldTypeRow = MetaDataCache.CollectionFieldType.FindByCollectionFieldTypeID(id);
                    if (collectionFieldTypeRow != null)
                    {
                        retValue = collectionFieldTypeRow.Name;
                    }
                    else
                    {
                        // An id found in neither table throws, and nothing is cached for it.
                        throw new ApplicationException(TextManager.Current["hdd.error.FieldTypeIdDoesNotExist"]);
                    }
                }

                // Names are cached only with no connection or in default connection mode; in any
                // other mode every call reads the tables again.
                if (DataConnection == null || DataConnection.ConnectionMode == ConnectionMode.Default)
                {
                    nameCache.Add(id, retValue);
                }
            }

            return retValue;
        }

        public int GetId(String name, int elementTypeId, ModelingElementType modelingElementType)
        {
            MetaDataCache.ModelingElementFieldTypeRow modelingElementDataTypeRow
                = ModelingElementFieldTypeRowFor(name, elementTypeId, modelingElementType);

            if (modelingElementDataTypeRow != null)
            {
                return modelingElementDataTypeRow.FieldTypeID;
            }

            // Scenarios share the selection-set field, so the lookup is retried as a SelectionSet
            // with the same element type id.
            if (modelingElementType == Syrofen.Domain.ModelingElementType.Scenario && name == "SelectionSetElementIDs")
            {
                return GetId(name, elementTypeId, Syrofen.Domain.ModelingElementType.SelectionSet);
            }

            // Names not found as modeling-element fields are resolved as collection field types
            // for the element type.
            return GetCollectionFieldTypeID(name, elementTypeId);
        }

        override public void SetName(int id, String name)
        {
            throw new NotImplementedException();
        }

        public String GetTableName(int id)
        {
            // The element type id from GetElementTypeID is used as the numerical engine type when
            // the field has no enumerated member parent.
            return GetTableNameImpl(id, GetElementTypeID(id));
        }

        #endregion

        #region Constructor
        public SqliteModelingElementFieldTypeDataBrokerBase(ISqliteDataConnection dataConnection)
            : base(dataConnection)
        {
        }
        #endregion

        #region Private Methods
        protected virtual int AddEnumeratedMemberFieldTypeImpl(String name, FieldDataType type, ModelingElementType modelingElementType,
            int elementTypeID, int enumeratedTypeMemberID, int collectionParentID, bool serializeAsBinary, HmIDCollection sharedEnumMembers)
        {
            // BasicAdd creates the base field type row and supplies the new id that every row
            // below refers to.
            int newDataTypeID = BasicAdd(type, enumeratedTypeMemberID, collectionParentID, serializeAsBinary);
            // Shared members mark the field type and add one link row per listed enumerated type
            // member id.
            if (sharedEnumMembers.Count > 0)
            {
                MetaDataCache.FieldTypeRow newFieldTypeRow = FieldTypeRowFor(newDataTypeID);
                newFieldTypeRow.IsSharedEnumeratedMember = true;
                for (int i = 0; i < sharedEnumMembers.Count; i++)
                {
                    MetaDataCache.SharedEnumeratedMemberFieldType.AddSharedEnumeratedMemberFieldTypeRow(
                        newFieldTypeRow, MetaDataCache.EnumeratedTypeMember.FindByEnumeratedTypeMemberID(sharedEnumMembers[i]));
                }
            }
            // A collection parent of 0 marks a direct element field; otherwise the field is a
            // collection member and only gets a CollectionFieldType row carrying its name.
            if (collectionParentID == 0)
            {
                MetaDataCache.ModelingElementFieldTypeRow modelingElementDataTypeRow
                    = MetaDataCache.ModelingElementFieldType.NewModelingElementFieldTypeRow();
                modelingElementDataTypeRow.Name = name;
                modelingElementDataTypeRow.FieldTypeID = newDataTypeID;
                modelingElementDataTypeRow.ModelingElementType = modelingElementType.ToString();
                modelingElementDataTypeRow.ElementTypeID = elementTypeID;

                MetaDataCache.ModelingElementFieldType.AddModelingElementFieldTypeRow(modelingElementDataTypeRow);
            }
            else
            {
                MetaDataCache.FieldTypeRow modelingElementDataTypeRow = FieldTypeRowFor(newDataTypeID);
                MetaDataCache.CollectionFieldType.AddCollectionFieldTypeRow(modelingElementDataTypeRow, name);
            }

            // Each collection gets a companion integer field named with a Count suffix, so adding
            // Pipes also adds PipesCount, built by a recursive call with the same element, parent
            // and shared members. It is made read-only with default 0, and the collection's own id
            // is still what gets returned.
            if (type == FieldDataType.Collection)
            {
                int countDataTypeID = AddEnumeratedMemberFieldTypeImpl(name + "Count", FieldDataType.Integer, modelingElementType,
                    elementTypeID, enumeratedTypeMemberID, collectionParentID, serializeAsBinary, sharedEnumMembers);
                SetIsReadOnly(countDataTypeID, true);
                SetDefaultValue(countDataTypeID, 0);
            }

            return newDataTypeID;
        }

        protected override void Dispose(bool disposing)
        {
            // Dropping the name cache before base disposal means a later GetName would start with
            // an empty cache.
            nameCache = null;
            base.Dispose(disposing);
        }

        private String GetTableNameImpl(int id, int refTypeId)
        {
            String tableName;
            int enumeratedTypeMemberParentID = GetEnumeratedTypeMemberParentID(id);
            int collectionFieldTypeParentID = GetCollectionFieldTypeParentID(id);
            int nullEnumeratedTypeMemberID = DataConnection.SupportElementEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID;
            // A collection member with no enumerated member parent has no table name rule here and
            // throws NotImplementedException.
            if (collectionFieldTypeParentID != 0 && enumeratedTypeMemberParentID == nullEnumeratedTypeMemberID)
            {
                throw new NotImplementedException();
            }
            else if (enumeratedTypeMemberParentID == nullEnumeratedTypeMemberID)
            {
                // Fields with no enumerated member parent take the table name of their numerical
                // engine type.
                tableName = DataConnection.NumericalEngineTypeDataBroker.GetName(refTypeId);
            }
            else
            {
                // Enumerated member fields use the member's name from the broker for this field's
                // modeling element type.
                tableName = DataConnection.ModelingElementEnumeratedTypeMemberDataBroker(ModelingElementType(id)).GetName(enumeratedTypeMemberParentID);
            }
            return tableName;
        }

        private MetaDataCache.ModelingElementFieldTypeRow ModelingElementFieldTypeRowFor(int id)
        {
            // Callers treat a null result as meaning the id is not a modeling-element field type.
            return MetaDataCacheLibrary.ModelingElementFieldTypeRowFor(MetaDataCache, id);
        }

        private MetaDataCache.ModelingElementFieldTypeRow ModelingElementFieldTypeRowFor(String name, int elementTypeId,
                                                  ModelingElementType modelingElementType)
        {
            // Returns null when no row matches, which GetId uses to fall back to other lookups.
            return MetaDataCacheLibrary.ModelingElementFieldTypeRowFor(MetaDataCache, name, elementTypeId, modelingElementType);
        }
        #endregion
    }
}
