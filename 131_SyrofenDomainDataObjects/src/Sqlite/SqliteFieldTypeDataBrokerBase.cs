/*
 * Reads and writes the metadata of each field type, stored as one row per id in the shared
 * MetaDataCache field type table, and every accessor finds that row through FieldTypeRowFor. Most
 * getters and setters touch a single column, and several return a default value when a column is
 * null or of an unexpected type. Results for data type, storage unit and default value are kept in
 * per-id dictionaries that are created on first use; the matching setters either update or clear
 * them. Sorted DataViews over the field type, collection field type and enumerated member tables
 * serve key lookups, and each view is rebuilt when the cache holds a different table instance.
 * Dispose drops all views and caches.
 */
namespace Syrofen.Domain.DataObjects.Sqlite
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using Syrofen.Domain;
    using Syrofen.Support.Library;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;

    #region Member documentation

    /// <summary>
    /// Used to manage FieldTypes stored in SqliteDataConnections
    /// </summary>

    #endregion

    public abstract class SqliteFieldTypeDataBrokerBase : SqliteMetaDataBrokerBase, IFieldTypeDataBroker
    {
        #region Constructors

        /// <summary>
        /// Used to manage FieldTypes stored in SqliteDataConnections
        /// </summary>        
        /// <param name="dataConnection"></param>
        public SqliteFieldTypeDataBrokerBase(ISqliteDataConnection dataConnection)
            : base(dataConnection)
        {
        }

        #endregion  

        #region Implementation of ITypeDataBroker

        /// <summary>
        /// See <see cref="ITypeDataBroker.GetName"/>
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public abstract string GetName(int id);

        public virtual string GetLabel(int id)
        {
            MetaDataCache.FieldTypeRow fieldTypeRow = FieldTypeRowFor(id);
            return fieldTypeRow.Label;
        }

        /// <summary>
        /// See <see cref="ITypeDataBroker.SetLabel"/>
        /// </summary>
        /// <param name="id"></param>
        /// <param name="label"></param>
        public virtual void SetLabel(int id, string label)
        {
            MetaDataCache.FieldTypeRow fieldTypeRow = FieldTypeRowFor(id);
            fieldTypeRow.Label = label;
        }

        /// <summary>
        /// See <see cref="ITypeDataBroker.SetName"/>
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        public virtual void SetName(int id, string name)
        {
            // Field type names cannot be changed through this broker: every call throws
            // NotSupportedException, whatever the id or name.
            throw new NotSupportedException();
        }

        /// <summary>
        /// See <see cref="ITypeDataBroker.GetNotes"/>
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public virtual string GetNotes(int id)
        {
            MetaDataCache.FieldTypeRow fieldTypeRow = FieldTypeRowFor(id);
            object value = fieldTypeRow.Notes;
            // A Notes value that is not a string, such as an unset one, is returned as an empty
            // string rather than null.
            return value is string ? (string)value : string.Empty;
        }

        /// <summary>
        /// See <see cref="ITypeDataBroker.SetNotes"/>
        /// </summary>
        /// <param name="id"></param>
        /// <param name="notes"></param>
        public virtual void SetNotes(int id, string notes)
        {
            MetaDataCache.FieldTypeRow fieldTypeRow = FieldTypeRowFor(id);
            fieldTypeRow.Notes = notes;
        }

        /// <summary>
        /// See <see cref="ITypeDataBroker.IsValidName"/>
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public virtual bool IsValidName(string name)
        {
            // A name counts as valid exactly when SqliteLibrary accepts it as a SQLite column
            // name.
            return SqliteLibrary.IsValidColumnName(name);
        }

        /// <summary>
        /// See <see cref="ITypeDataBroker.Delete"/>
        /// </summary>
        /// <param name="id"></param>
        public virtual void Delete(int id)
        {
            MetaDataCache.FieldTypeRow fieldTypeRow = FieldTypeRowFor(id);
            // DataRow.Delete marks the row as deleted in the cached table rather than removing it,
            // so the deletion is recorded as a pending change. A row added since the last
            // acceptance is removed at once.
            fieldTypeRow.Delete();
        }

        /// <summary>
        /// See <see cref="ITypeDataBroker.IsStandardType"/>
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool IsStandardType(int id)
        {
            return FieldTypeRowFor(id).IsStandardType;
        }        

        #endregion

        #region Implementation of IFieldTypeDataBroker

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.GetDataType"/>
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public virtual FieldDataType GetFieldDataType(int id)
        {
            // The dictionary is created on first use and set back to null by Dispose, so a call
            // made after Dispose builds a fresh one.
            if (dataTypesCache == null)
            {
                dataTypesCache = new Dictionary<int, FieldDataType>();
            }

            FieldDataType dataType;
            // The row is read only on a cache miss. The value found is stored, so later calls for
            // the same id skip the table.
            if (!this.dataTypesCache.TryGetValue(id, out dataType))
            {
                MetaDataCache.FieldTypeRow fieldTypeRow = FieldTypeRowFor(id);
                if (fieldTypeRow != null)
                {
                    // The stored integer is cast directly to FieldDataType, which is the same form
                    // that SetFieldDataType writes.
                    dataType = (FieldDataType)fieldTypeRow.FieldDataType;
                    dataTypesCache.Add(id, dataType);
                }
                else
                {
                    // An id with no row throws with the localized ex_InvalidElementID message.
                    // Nothing is cached in that case, so a row added later is found on the next
                    // call.
                    throw new Exception(TextManager.Current["ex_InvalidElementID"]);
                }
            }

            return dataType;
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.SetDataType"/>
        /// </summary>
        /// <param name="id"></param>
        /// <param name="type"></param>
        public virtual void SetFieldDataType(int id, FieldDataType type)
        {
            // Reading through GetFieldDataType first fills the cache, and it lets the method skip
            // the write when the type is unchanged, so the row is not marked modified.
            FieldDataType dataType = GetFieldDataType(id);
            if (dataType != type)
            {
                MetaDataCache.FieldTypeRow fieldTypeRow = FieldTypeRowFor(id);
                fieldTypeRow.FieldDataType = (int)type;

                // The cache entry is overwritten rather than removed, so GetFieldDataType returns
                // the new type without reading the row again. If the cache was never created,
                // there is nothing to update.
                if (dataTypesCache != null)
                {
                    dataTypesCache[id] = type;
                }
            }
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.GetCategory"/>
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public virtual string GetCategory(int id)
        {
            MetaDataCache.FieldTypeRow fieldTypeRow = FieldTypeRowFor(id);
            return fieldTypeRow.Category;
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.SetCategory"/>
        /// </summary>
        /// <param name="id"></param>
        /// <param name="category"></param>
        public virtual void SetCategory(int id, string category)
        {
            MetaDataCache.FieldTypeRow fieldTypeRow = FieldTypeRowFor(id);
            fieldTypeRow.Category = category;
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.GetFieldDisplayType"/>
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public virtual string GetType(int id)
        {
            MetaDataCache.FieldTypeRow fieldTypeRow = FieldTypeRowFor(id);
            object value = fieldTypeRow.Type;
            // As with notes, a Type column that is not a string is returned as an empty string.
            return value is string ? (string)value : string.Empty;
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.SetFieldDisplayType"/>
        /// </summary>
        /// <param name="id"></param>
        /// <param name="type"></param>
        public virtual void SetType(int id, string type)
        {
            MetaDataCache.FieldTypeRow fieldTypeRow = FieldTypeRowFor(id);
            fieldTypeRow.Type = type;
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.GetStorageUnit"/>
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public virtual UnitConversionManager.UnitIndex GetStorageUnit(int id)
        {
            if (storageUnitCache == null)
            {
                storageUnitCache = new Dictionary<int, UnitConversionManager.UnitIndex>();
            }

            UnitConversionManager.UnitIndex unitIndex;
            // Unlike GetFieldDataType, a missing row does not throw here; the unit falls back to
            // UnitIndex.None.
            if (!storageUnitCache.TryGetValue(id, out unitIndex))
            {
                MetaDataCache.FieldTypeRow fieldTypeRow = FieldTypeRowFor(id);
                if (fieldTypeRow != null)
                {
                    unitIndex = (UnitConversionManager.UnitIndex)fieldTypeRow.StorageUnit;
                }
                else
                {
                    unitIndex = UnitConversionManager.UnitIndex.None;
                }

                // Results are kept only when there is no connection or the connection is in
                // Default mode, and in that case even a None from a missing row is kept. In any
                // other mode every call reads the row again.
                if (DataConnection == null || DataConnection.ConnectionMode == ConnectionMode.Default)
                {
                    storageUnitCache.Add(id, unitIndex);
                }
            }

            return unitIndex;
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.SetStorageUnit"/>
        /// </summary>
        /// <param name="id"></param>
        /// <param name="unit"></param>
        public virtual void SetStorageUnit(int id, UnitConversionManager.UnitIndex unit)
        {
            MetaDataCache.FieldTypeRow fieldTypeRow = FieldTypeRowFor(id);
            // After the unit is written, the whole cache is cleared rather than just this id, so
            // every id is read again on its next GetStorageUnit call.
            fieldTypeRow.StorageUnit = (int)unit;

            if (storageUnitCache != null)
            {
                storageUnitCache.Clear();
            }
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.GetTextLength"/>
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public virtual int GetTextLength(int id)
        {
            MetaDataCache.FieldTypeRow fieldTypeRow = FieldTypeRowFor(id);
            object dtTextLength = fieldTypeRow.TextLength;
            // A TextLength value that is not a boxed int, for example an unset column, yields 0.
            if (dtTextLength is int)
            {
                return (int)dtTextLength;
            }
            return 0;
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.SetTextLength"/>
        /// </summary>
        /// <param name="id"></param>
        /// <param name="textLength"></param>
        public virtual void SetTextLength(int id, int textLength)
        {
            MetaDataCache.FieldTypeRow fieldTypeRow = FieldTypeRowFor(id);
            fieldTypeRow.TextLength = textLength;
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.GetReferencedElementType"/>
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public ReferencedElementType GetReferencedElementType(int id)
        {
            MetaDataCache.FieldTypeRow fieldTypeRow = FieldTypeRowFor(id);
            string referenceTypeString = fieldTypeRow.ReferencedElementType;
            // An empty string maps to the enum value 0. Any other string is parsed by member name
            // ignoring case, and a string that names no member makes Enum.Parse throw
            // ArgumentException.
            if (referenceTypeString != "")
            {
                return (ReferencedElementType)Enum.Parse(typeof(ReferencedElementType), referenceTypeString, true);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.GetReferencedElementType"/>
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int GetReferencedDomainDataSetTypeId(int id)
        {
            MetaDataCache.FieldTypeRow fieldTypeRow = FieldTypeRowFor(id);

            // A stored 0 means that no specific data set type is set, so the connection's active
            // data set type id is returned instead. For example, a row holding 0 with active type
            // 5 yields 5, while a row holding 7 yields 7.
            if (fieldTypeRow.ReferencedDataSetTypeId == 0)
            {
                return this.DataConnection.ActiveDataSetTypeID;
            }
            else
            {
                return fieldTypeRow.ReferencedDataSetTypeId;
            }
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.SetReferencedElementType"/>
        /// </summary>
        /// <param name="id"></param>
        /// <param name="referencedTypeId"></param>
        /// <param name="referencedElementType"></param>
        /// <param name="domainDataSetTypeId"></param>
        public void SetReferencedElementType(int id, int referencedTypeId, ReferencedElementType referencedElementType, int domainDataSetTypeId)
        {
            MetaDataCache.FieldTypeRow fieldTypeRow = FieldTypeRowFor(id);
            fieldTypeRow.ReferencedTypeId = referencedTypeId;
            // The element type is stored as its enum name, which GetReferencedElementType parses
            // back into the enum.
            fieldTypeRow.ReferencedElementType = referencedElementType.ToString();
            fieldTypeRow.ReferencedDataSetTypeId = domainDataSetTypeId;
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.GetReferencedTypeId"/>
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int GetReferencedTypeId(int id)
        {
            MetaDataCache.FieldTypeRow fieldTypeRow = FieldTypeRowFor(id);
            return fieldTypeRow.ReferencedTypeId;
        }

        /// <summary>
        /// Holds the deserialized default value for each id. GetDefaultValue fills it,
        /// SetDefaultValue overwrites entries, and Dispose sets it to null.
        /// </summary>
        private Dictionary<int, object> defaultValuesCache = null;

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.GetDefaultValue"/>
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public object GetDefaultValue(int id)
        {
            if (defaultValuesCache == null)
            {
                defaultValuesCache = new Dictionary<int, object>();
            }

            object defaultValue;
            if (!defaultValuesCache.TryGetValue(id, out defaultValue))
            {
                MetaDataCache.FieldTypeRow row = FieldTypeRowFor(id);
                // The stored string is converted to a typed value using the field's data type, so
                // that type must be readable for the id. Whatever the conversion returns, null
                // included, is cached.
                defaultValue = TypeLibrary.DeserializeFromString(GetFieldDataType(id), row.DefaultValue);

                defaultValuesCache.Add(id, defaultValue);
            }

            return defaultValue;
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.SetDefaultValue"/>
        /// </summary>
        /// <param name="id"></param>
        /// <param name="value"></param>
        public virtual void SetDefaultValue(int id, object value)
        {
            MetaDataCache.FieldTypeRow row = FieldTypeRowFor(id);
            // The value is serialized with the current data type. The cache then holds the object
            // that was passed in, so the next GetDefaultValue returns that same object without
            // deserializing.
            row.DefaultValue = TypeLibrary.SerializeToString(GetFieldDataType(id), value);

            if (defaultValuesCache != null)
            {
                defaultValuesCache[id] = value;
            }
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.GetIsReadOnly"/>
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool GetIsReadOnly(int id)
        {
            return FieldTypeRowFor(id).IsReadOnly;
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.SetIsReadOnly"/>
        /// </summary>
        /// <param name="id"></param>
        /// <param name="value"></param>
        public void SetIsReadOnly(int id, bool value)
        {
            FieldTypeRowFor(id).IsReadOnly = value;
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.GetEnumeratedTypeMemberParentID"/>
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int GetEnumeratedTypeMemberParentID(int id)
        {
            return FieldTypeRowFor(id).EnumeratedTypeMemberParentID;
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.FieldTypeIDsForCollectionFieldType"/>
        /// </summary>
        /// <param name="collectionAttributeParentID"></param>
        /// <returns></returns>
        public HmIDCollection FieldTypeIDsForCollectionFieldType(int collectionAttributeParentID)
        {
            // Passes the view sorted by CollectionFieldTypeID, which orders the field types by
            // their collection parent for the helper's lookup.
            return FieldTypeDataBrokerPriv.FieldTypeIDsForCollectionFieldType(CollectionAttributesDataView, collectionAttributeParentID);
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.GetCollectionFieldTypeParentID"/>
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int GetCollectionFieldTypeParentID(int id)
        {
            return FieldTypeRowFor(id).CollectionFieldTypeID;
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.EnumeratedTypeMemberExists"/>
        /// </summary>
        /// <param name="id"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool EnumeratedTypeMemberExists(int id, int value)
        {
            // DataView.Find takes the key values in the order of the view's sort, field type id
            // first and member value second, and returns -1 when no row matches.
            return EnumeratedTypeMemberDataView.Find(new object[] { id, value }) > -1;
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.GetEnumeratedTypeMemberIDs"/>
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public HmIDCollection GetEnumeratedTypeMemberIDs(int id)
        {
            return FieldTypeDataBrokerPriv.GetEnumeratedTypeMemberIDs(this, id);
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.SetEnumeratedTypeMembers"/>
        /// </summary>
        /// <param name="id"></param>
        /// <param name="names"></param>
        /// <param name="values"></param>
        public void SetEnumeratedTypeMembers(int id, string[] names, int[] values)
        {
            // Only Enumerated or Referenced field types may have members. Any other type throws
            // before any row is changed.
            if (GetFieldDataType(id) != FieldDataType.Enumerated
                    && GetFieldDataType(id) != FieldDataType.Referenced)
            {
                throw new ApplicationException(TextManager.Current["ex_EnumeratedFieldTypeExpected"]);
            }

            // Names and values pair up by index, so arrays of different lengths are rejected
            // before any row is touched.
            if (names.Length != values.Length)
            {
                throw new ApplicationException(TextManager.Current["ex_EnumNamesLengthDifferFromEnumValues"]);
            }

            // The requested names become a lookup table. A name repeated in names keeps the value
            // of its last occurrence there.
            Dictionary<string, int> queriedEnumeratedTypeMembers = new Dictionary<string, int>(names.Length);
            for (int index = 0; index < names.Length; index++)
            {
                queriedEnumeratedTypeMembers[names[index]] = values[index];
            }

            // The current member rows come from the FieldTypeEnumeratedTypeMember relation of this
            // field type's row.
            MetaDataCache.EnumeratedTypeMemberRow[] fieldTypeEnumeratedMembers
                = (MetaDataCache.EnumeratedTypeMemberRow[])FieldTypeRowFor(id).GetChildRows("FieldTypeEnumeratedTypeMember");

            Dictionary<string, MetaDataCache.EnumeratedTypeMemberRow> existingEnumeratedTypeMembers
                = new Dictionary<string, MetaDataCache.EnumeratedTypeMemberRow>(fieldTypeEnumeratedMembers.Length);

            // Members whose names are not requested are deleted, and the rest are indexed by name
            // for the update pass. Example: existing Low=1 and High=2, with names [High, Mid] and
            // values [3, 2], deletes Low; the next loop then sets High to 3 and adds Mid with
            // value 2.
            foreach (MetaDataCache.EnumeratedTypeMemberRow memberRow in fieldTypeEnumeratedMembers)
            {
                if (!queriedEnumeratedTypeMembers.ContainsKey(memberRow.Name))
                {
                    memberRow.Delete();
                }
                else
                {
                    existingEnumeratedTypeMembers[memberRow.Name] = memberRow;
                }
            }

            for (int index = 0; index < names.Length; index++)
            {
                // A requested name with no existing row gets a new member row, attached to this
                // field type by FieldTypeID.
                if (!existingEnumeratedTypeMembers.ContainsKey(names[index]))
                {
                    MetaDataCache.EnumeratedTypeMemberRow memberRow
                        = MetaDataCache.EnumeratedTypeMember.NewEnumeratedTypeMemberRow();
                    memberRow.FieldTypeID = id;
                    memberRow.Name = names[index];
                    memberRow.MemberValue = values[index];
                    // New members take their standard-type flag from
                    // DataLibrary.IsStandardElementType, not from any argument.
                    memberRow.IsStandardType = Syrofen.Domain.DataObjects.DataLibrary.IsStandardElementType();

                    MetaDataCache.EnumeratedTypeMember.AddEnumeratedTypeMemberRow(memberRow);
                }
                else
                {
                    MetaDataCache.EnumeratedTypeMemberRow memberRow = existingEnumeratedTypeMembers[names[index]];
                    // The value is written only when it differs, so unchanged members leave their
                    // rows unmodified.
                    if (memberRow.MemberValue != values[index])
                    {
                        memberRow.MemberValue = values[index];
                    }
                }
            }
        }

        /// <summary>
        /// See <see cref="WaterObjectAttributeTypeDataBroker.GetCollectionFieldTypeID"/>
        /// </summary>
        /// <param name="name"></param>
        /// <param name="typeId"></param>
        /// <returns></returns>
        public virtual int GetCollectionFieldTypeID(string name, int typeId)
        {
            // The helper looks the name up in the view sorted by Name, with 0 and null passed for
            // its remaining arguments.
            return FieldTypeDataBrokerPriv.GetCollectionFieldTypeID(CollectionFieldTypeDataView, name, 0, null);
        }

        /// <summary>
        /// See <see cref="WaterObjectAttributeTypeDataBroker.GetNumericalRange"/>
        /// </summary>
        /// <param name="id"></param>
        /// <param name="minValue"></param>
        /// <param name="maxValue"></param>
        public void GetNumericalRange(int id, out double minValue, out double maxValue)
        {
            MetaDataCache.FieldTypeRow fieldTypeRow = FieldTypeRowFor(id);
            minValue = fieldTypeRow.NumericalRangeMinValue;
            maxValue = fieldTypeRow.NumericalRangeMaxValue;
        }

        /// <summary>
        /// See <see cref="WaterObjectAttributeTypeDataBroker.SetNumericalRange"/>
        /// </summary>
        /// <param name="id"></param>
        /// <param name="minValue"></param>
        /// <param name="maxValue"></param>
        public void SetNumericalRange(int id, double minValue, double maxValue)
        {
            MetaDataCache.FieldTypeRow fieldTypeRow = FieldTypeRowFor(id);
            fieldTypeRow.NumericalRangeMinValue = minValue;
            fieldTypeRow.NumericalRangeMaxValue = maxValue;
        }

        /// <summary>
        /// See <see cref="WaterObjectAttributeTypeDataBroker.GetReferenceCardinality"/>
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public ReferenceCardinality GetReferenceCardinality(int id)
        {
            MetaDataCache.FieldTypeRow fieldTypeRow = FieldTypeRowFor(id);
            // Casts the stored integer, which SetReferenceCardinality writes as the enum's numeric
            // value.
            return (ReferenceCardinality)fieldTypeRow.ReferenceCardinality;
        }

        /// <summary>
        /// See <see cref="WaterObjectAttributeTypeDataBroker.SetReferenceCardinality"/>
        /// </summary>
        /// <param name="id"></param>
        /// <param name="cardinality"></param>
        public void SetReferenceCardinality(int id, ReferenceCardinality cardinality)
        {
            MetaDataCache.FieldTypeRow fieldTypeRow = FieldTypeRowFor(id);
            fieldTypeRow.ReferenceCardinality = (int)cardinality;
        }

        /// <summary>
        /// See <see cref="WaterObjectAttributeTypeDataBroker.CleanUpEnumeratedMembersDbSchema"/>
        /// </summary>
        public virtual void CleanUpEnumeratedMembersDbSchema(int fieldTypeID, string[] memberNames)
        {
            //do nothing here...
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.IsSharedEnumeratedMemberField"/>
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool IsSharedEnumeratedMemberField(int id)
        {
            return FieldTypeRowFor(id).IsSharedEnumeratedMember;
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.GetSharedEnumeratedMemberFieldTypeIDs"/>
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public HmIDCollection GetSharedEnumeratedMemberFieldTypeIDs(int id)
        {
            return FieldTypeDataBrokerPriv.GetSharedEnumeratedMemberFieldTypeIDs(MetaDataCache, id);
        }
                
        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.GetSharedEnumeratedMemberIDs"/>
        /// </summary>        
        /// <param name="id"></param>
        /// <returns></returns>
        public HmIDCollection GetSharedEnumeratedMemberIDs(int id)
        {
            // The shared member links come from this field type row's
            // SharedEnumeratedMemberFieldType child rows.
            MetaDataCache.SharedEnumeratedMemberFieldTypeRow[] sharedEnumeratedMemberFieldTypeRows
                = FieldTypeRowFor(id).GetSharedEnumeratedMemberFieldTypeRows();

            // The collection is presized to the number of shared member rows, so a field type with
            // none gets an empty collection.
            HmIDCollection selectedEnumeratedIDs = new HmIDCollection(sharedEnumeratedMemberFieldTypeRows.Length);
            for (int memberIndex = 0; memberIndex < sharedEnumeratedMemberFieldTypeRows.Length; memberIndex++)
            {
                selectedEnumeratedIDs.Add(sharedEnumeratedMemberFieldTypeRows[memberIndex].EnumeratedTypeMemberID);
            }

            return selectedEnumeratedIDs;
        }
        
        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.GetIsSerializedAsBinary"/>
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool GetIsSerializedAsBinary(int id)
        {
            return FieldTypeRowFor(id).IsSerializedAsBinary;
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.SetIsSerializedAsBinary"/>
        /// </summary>
        /// <param name="id"></param>
        /// <param name="value"></param>
        public void SetIsSerializedAsBinary(int id, bool value)
        {
            MetaDataCache.FieldTypeRow fieldTypeRow = FieldTypeRowFor(id);

            // Setting the current value again does nothing, whatever the data type. Only an actual
            // change requires a LongBinary field type; for any other type NotSupportedException is
            // thrown and the row stays as it was.
            if (fieldTypeRow.IsSerializedAsBinary == value)
            {
                //do nothing
            }
            else
            {
                if (GetFieldDataType(id) != FieldDataType.LongBinary)
                {
                    throw new NotSupportedException();
                }

                fieldTypeRow.IsSerializedAsBinary = value;
            }
        }

        /// <summary>
        /// see <see cref="IFieldTypeDataBroker.GetOrderIndex"/>
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int GetOrderIndex(int id)
        {
            return FieldTypeRowFor(id).OrderIndex;
        }

        /// <summary>
        /// see <see cref="IFieldTypeDataBroker.SetOrderIndex"/>
        /// </summary>
        /// <param name="id"></param>
        /// <param name="value"></param>
        public void SetOrderIndex(int id, int value)
        {
            FieldTypeRowFor(id).OrderIndex = value;
        }

        /// <summary>
        /// see <see cref="IFieldTypeDataBroker.GetNumericFormatterId"/>
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int GetNumericFormatterId(int id)
        {
            MetaDataCache.FieldTypeRow fieldTypeRow = FieldTypeRowFor(id);
            // A null NumericFormatterID column reads as 0. The null check comes first because a
            // typed DataSet column accessor throws when the column is null.
            return fieldTypeRow.IsNumericFormatterIDNull() ? 0 : fieldTypeRow.NumericFormatterID;
        }

        /// <summary>
        /// see <see cref="IFieldTypeDataBroker.SetNumericFormatterId"/>
        /// </summary>
        /// <param name="id"></param>
        /// <param name="value"></param>
        public void SetNumericFormatterId(int id, int value)
        {
            FieldTypeRowFor(id).NumericFormatterID = value;
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.GetFilteringByProduct"/>
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string[] GetFilteringByProduct(int id)
        {
            return FieldTypeDataBrokerPriv.GetFilteringByProduct(MetaDataCache, id);
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.SetFilteringByProduct"/>
        /// </summary>
        /// <param name="id"></param>
        /// <param name="products"></param>
        public void SetFilteringByProduct(int id, string[] products)
        {
            FieldTypeDataBrokerPriv.SetFilteringByProduct(MetaDataCache, id, products, this, DataConnection.DomainDataSetTypeDataBroker, DataConnection.ActiveDataSetTypeID);
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.GetFilteringByNumericalEngineType"/>
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string[] GetFilteringByNumericalEngineType(int id)
        {
            return FieldTypeDataBrokerPriv.GetFilteringByNumericalEngineType(MetaDataCache, id);
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.SetFilteringByNumericalEngineType"/>
        /// </summary>
        /// <param name="id"></param>
        /// <param name="numericalEngineTypes"></param>
        public void SetFilteringByNumericalEngineType(int id, string[] numericalEngineTypes)
        {
            FieldTypeDataBrokerPriv.SetFilteringByNumericalEngineType(MetaDataCache, id, numericalEngineTypes, this, DataConnection.NumericalEngineTypeDataBroker);
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.GetHideInPrototypes"/>
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool GetHideInPrototypes(int id)
        {
            return FieldTypeRowFor(id).HideInPrototypes;
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.SetHideInPrototypes"/>
        /// </summary>
        /// <param name="id"></param>
        /// <param name="val"></param>
        public void SetHideInPrototypes(int id, bool val)
        {
            FieldTypeRowFor(id).HideInPrototypes = val;
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.GetUniqueId"/>
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public Guid GetUniqueId(int id)
        {
            MetaDataCache.FieldTypeRow fieldTypeRow = FieldTypeRowFor(id);
            // A null Uuid column reads as Guid.Empty, which matches SetUniqueId storing Guid.Empty
            // as null.
            return fieldTypeRow.IsUuidNull() ? Guid.Empty : fieldTypeRow.Uuid;
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.SetUniqueId"/>
        /// </summary>
        /// <param name="id"></param>
        /// <param name="guid"></param>
        public void SetUniqueId(int id, Guid guid)
        {
            MetaDataCache.FieldTypeRow fieldTypeRow = FieldTypeRowFor(id);
            // Guid.Empty is kept as a null column rather than written as a value, so GetUniqueId
            // can tell that no id is set.
            if (guid == Guid.Empty)
                fieldTypeRow.SetUuidNull();
            else
                fieldTypeRow.Uuid = guid;
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.GetAssociatedAction"/>
        /// </summary>
        /// <param name="id"></param>
        /// <param name="factoryClassName"></param>
        /// <param name="methodName"></param>
        /// <param name="parameters"></param>
        public void GetAssociatedAction(int id, out string factoryClassName, out string methodName, out IDictionary<string,string> parameters)
        {
            FieldTypeDataBrokerPriv.GetAssociatedAction(MetaDataCache, id, out factoryClassName, out methodName, out parameters);
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.SetAssociatedAction"/>
        /// </summary>
        /// <param name="id"></param>
        /// <param name="factoryClassName"></param>
        /// <param name="methodName"></param>
        /// <param name="parameters"></param>
        public void SetAssociatedAction(int id, string factoryClassName, string methodName, IDictionary<string, string> parameters)
        {
            FieldTypeDataBrokerPriv.SetAssociatedAction(MetaDataCache, id, factoryClassName, methodName, parameters);
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.GetBlankIfReadOnly"/>
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool GetBlankIfReadOnly(int id)
        {
            MetaDataCache.FieldTypeRow fieldTypeRow = FieldTypeRowFor(id);
            return fieldTypeRow.BlankIfReadOnly;
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.SetBlankIfReadOnly"/>
        /// </summary>
        /// <param name="id"></param>
        /// <param name="val"></param>
        public void SetBlankIfReadOnly(int id, bool val)
        {
            MetaDataCache.FieldTypeRow fieldTypeRow = FieldTypeRowFor(id);
            fieldTypeRow.BlankIfReadOnly = val;
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.GetRefreshDependendsOnChange"/>
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool GetRefreshDependendsOnChange(int id)
        {
            MetaDataCache.FieldTypeRow fieldTypeRow = FieldTypeRowFor(id);
            return fieldTypeRow.RefreshDependentsOnChange;
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.SetRefreshDependendsOnChange"/>
        /// </summary>
        /// <param name="id"></param>
        /// <param name="val"></param>
        public void SetRefreshDependendsOnChange(int id, bool val)
        {
            MetaDataCache.FieldTypeRow fieldTypeRow = FieldTypeRowFor(id);
            fieldTypeRow.RefreshDependentsOnChange = val;
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.GetAssociatedElementTypes"/>
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public IList<KeyValuePair<int, int>> GetAssociatedElementTypes(int id)
        {
            return FieldTypeDataBrokerPriv.GetAssociatedElementTypes(MetaDataCache, id);
        }

        /// <summary>
        /// See <see cref="IFieldTypeDataBroker.SetAssociatedElementTypes"/>
        /// </summary>
        /// <param name="id"></param>
        /// <param name="val"></param>
        public void SetAssociatedElementTypes(int id, IList<KeyValuePair<int, int>> val)
        {
            FieldTypeDataBrokerPriv.SetAssociatedElementTypes(MetaDataCache, id, val);
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Returns the cached Attribute Type (MetaData) table data 
        /// </summary>
        private DataView CollectionAttributesDataView
        {
            get
            {
                // The view is rebuilt whenever MetaDataCache holds a different FieldType table
                // instance, so it never keeps pointing at a replaced table. The sort on
                // CollectionFieldTypeID orders rows by collection parent.
                if (collectionAttributesDataView == null || collectionAttributesDataView.Table != MetaDataCache.FieldType)
                {
                    collectionAttributesDataView = new DataView(MetaDataCache.FieldType);
                    collectionAttributesDataView.Sort = "CollectionFieldTypeID";
                }

                return collectionAttributesDataView;
            }
        }

        /// <summary>
        /// Backs CollectionAttributesDataView. It is null until first use and again after Dispose.
        /// </summary>
        DataView collectionAttributesDataView = null;

        /// <summary>
        /// Returns the cached Collection Field Type (MetaData) table data
        /// </summary>
        protected DataView CollectionFieldTypeDataView
        {
            get
            {
                if (collectionFieldTypeDataView == null || collectionFieldTypeDataView.Table != MetaDataCache.CollectionFieldType)
                {
                    collectionFieldTypeDataView = new DataView(MetaDataCache.CollectionFieldType);
                    // Sorted by Name so that collection field types can be looked up by name
                    // through the view. It is protected so subclasses can use the same view.
                    collectionFieldTypeDataView.Sort = "Name";
                }

                return collectionFieldTypeDataView;
            }
        }

        DataView collectionFieldTypeDataView = null;
        DataView enumeratedTypeMemberDataView = null;

        /// <summary>
        /// Returns the FieldTypeRow for the given id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        protected MetaDataCache.FieldTypeRow FieldTypeRowFor(int id)
        {
            // Every field type row used in this class is located through this lookup into
            // MetaDataCache.
            return MetaDataCacheLibrary.FieldTypeRowFor(MetaDataCache, id);
        }

        /// <summary>
        /// Returns the cached Enumerated Type Member (MetaData) table data 
        /// </summary>
        private DataView EnumeratedTypeMemberDataView
        {
            get
            {
                if (enumeratedTypeMemberDataView == null
                        || enumeratedTypeMemberDataView.Table != MetaDataCache.EnumeratedTypeMember)
                {
                    enumeratedTypeMemberDataView = new DataView(MetaDataCache.EnumeratedTypeMember);
                    // The two-column sort must match the key order that EnumeratedTypeMemberExists
                    // passes to Find.
                    enumeratedTypeMemberDataView.Sort = "FieldTypeId, MemberValue";
                }

                return enumeratedTypeMemberDataView;
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            //----------------------------
            //  help GC run
            collectionFieldTypeDataView = null;
            // Nulling the views and caches lets them be collected. Their getters and first-use
            // checks recreate them if the broker is used again.
            enumeratedTypeMemberDataView = null;
            collectionAttributesDataView = null;
            storageUnitCache = null;
            defaultValuesCache = null;
            dataTypesCache = null;
        }

        protected int BasicAdd(
                FieldDataType type,
                int enumeratedTypeMemberID,
                int collectionAttributeParentID,
                bool serializeAsBinary)
        {
            // Forwards to the shared helper with this broker and the given arguments, passing a
            // fixed 0 as the last argument.
            return FieldTypeDataBrokerPriv.BasicAdd(this, type, enumeratedTypeMemberID, collectionAttributeParentID, serializeAsBinary, 0);
        }

        #endregion

        #region Private Fields
        /// <summary>
        /// Data type per id. GetFieldDataType creates and fills it, and SetFieldDataType keeps its
        /// entries current.
        /// </summary>
        private Dictionary<int, FieldDataType> dataTypesCache = null;
        /// <summary>
        /// Storage unit per id. It is filled only in Default connection mode (or with no
        /// connection) and cleared entirely by SetStorageUnit.
        /// </summary>
        private Dictionary<int, UnitConversionManager.UnitIndex> storageUnitCache = null;

        #endregion
    }
}
