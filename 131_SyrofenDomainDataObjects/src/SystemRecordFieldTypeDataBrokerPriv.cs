/*
 * Static helpers for system record field types in a MetaDataCache; these hang off alternative
 * types. A name comes from the field type's system record child row, with a fallback to the
 * collection field type table. Listing IDs and checking membership both walk an alternative type's
 * child rows. CollectionSuperParentID climbs collection and enumerated-member parents until it
 * meets the caller's nullValue. SetLabel uses that walk to decide how to find the "Count"
 * companion of a Collection field before relabeling the companion through the broker.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects
{
    public static class SystemRecordFieldTypeDataBrokerPriv
    {
        #region Public Static Methods

        public static string GetName(MetaDataCache metaDataCache, int id)
        {
            MetaDataCache.FieldTypeRow fieldTypeRow = MetaDataCacheLibrary.FieldTypeRowFor(
                metaDataCache, id);

            MetaDataCache.SystemRecordFieldTypeRow[] systemRecordFieldTypeRows =
                fieldTypeRow.GetSystemRecordFieldTypeRows();

            // Exactly one system record row supplies the name. Zero rows or several fall through
            // to the collection field type row, which is used without a null check.
            if (systemRecordFieldTypeRows.Length == 1)
            {
                return systemRecordFieldTypeRows[0].Name;
            }

            MetaDataCache.CollectionFieldTypeRow collectionFieldTypeRow =
                MetaDataCacheLibrary.CollectionFieldTypeRowFor(metaDataCache, id);

            return collectionFieldTypeRow.Name;
        }

        public static HmIDCollection GetSystemRecordFieldTypeIDs(MetaDataCache metaDataCache, 
            int alternativeTypeID)
        {
            MetaDataCache.AlternativeTypeRow alternativeTypeRow = MetaDataCacheLibrary.AlternativeTypeRowFor(
                metaDataCache, alternativeTypeID);

            MetaDataCache.SystemRecordFieldTypeRow[] systemRecordFieldTypeRows =
                alternativeTypeRow.GetSystemRecordFieldTypeRows();

            // IDs come back in the order the alternative type's child rows are returned.
            HmIDCollection fieldTypeIDs = new HmIDCollection(systemRecordFieldTypeRows.Length);
            for (int i = 0; i < systemRecordFieldTypeRows.Length; ++i)
            {
                fieldTypeIDs.Add(systemRecordFieldTypeRows[i].FieldTypeID);
            }

            return fieldTypeIDs;
        }

        public static bool Exists(MetaDataCache metaDataCache, int fieldTypeID, int alternativeTypeID)
        {
            MetaDataCache.AlternativeTypeRow alternativeTypeRow = MetaDataCacheLibrary.AlternativeTypeRowFor(metaDataCache,
                alternativeTypeID);

            MetaDataCache.SystemRecordFieldTypeRow[] systemRecordFieldTypeRows =
                alternativeTypeRow.GetSystemRecordFieldTypeRows();

            // A linear scan over this alternative type's rows only.
            for (int i = 0; i < systemRecordFieldTypeRows.Length; ++i)
            {
                if (systemRecordFieldTypeRows[i].FieldTypeID == fieldTypeID)
                    return true;
            }

            return false;
        }

        public static int CollectionSuperParentID(ISystemRecordFieldTypeDataBroker systemRecordFieldTypeBroker,
            int enumeratedTypeMemberID, int collectionAttributeParentID, int nullValue)
        {
            int iEnumTypeMemID = enumeratedTypeMemberID;
            int iCollectionAttPrnt = collectionAttributeParentID;
            int iSuperPrnt = iCollectionAttPrnt;

            IEnumeratedTypeMemberDataBroker supportElementEnumTypeMemberBroker =
                systemRecordFieldTypeBroker.Connection.SupportElementEnumeratedTypeMemberDataBroker;

            // The loop stops at nullValue and returns the last ID seen before it, or the start
            // value if that already was nullValue. Example with no enum member: start 9,
            // parent(9)=4, parent(4)=nullValue, so it returns 4.
            while (iCollectionAttPrnt != nullValue)
            {
                iSuperPrnt = iCollectionAttPrnt;
                if (iEnumTypeMemID == nullValue)
                {
                    iCollectionAttPrnt = systemRecordFieldTypeBroker.GetCollectionFieldTypeParentID(iCollectionAttPrnt);
                }
                else
                {
                    // With an enumerated type member, the step goes through the member's field
                    // type: that field's collection parent becomes the next ID, and its enum
                    // parent becomes the next member.
                    int enumCollectionID = supportElementEnumTypeMemberBroker.GetFieldTypeID(iEnumTypeMemID);
                    iCollectionAttPrnt = systemRecordFieldTypeBroker.GetCollectionFieldTypeParentID(enumCollectionID);

                    iEnumTypeMemID = systemRecordFieldTypeBroker.GetEnumeratedTypeMemberParentID(enumCollectionID);
                }
            }

            return iSuperPrnt;
        }

        public static void SetLabel(ISystemRecordFieldTypeDataBroker broker, int id, string label, int nullValue)
        {
            FieldDataType fieldDataType = broker.GetFieldDataType(id);

            // Only Collection fields have a count companion, and the label of id itself is not
            // written here.
            if (fieldDataType == FieldDataType.Collection)
            {
                string name = broker.GetName(id);
                string countAttributeName = name + "Count";

                int collFieldId;
                // The walk returns id only when id has no collection ancestor. In that case the
                // count field is found by name within id's alternative type; otherwise it is found
                // through GetCollectionFieldTypeID with nullValue.
                if (CollectionSuperParentID(broker, broker.GetEnumeratedTypeMemberParentID(id), id, nullValue) == id)
                {
                    collFieldId = broker.GetId(countAttributeName, broker.GetAlternativeTypeID(id));
                }
                else
                {
                    collFieldId = broker.GetCollectionFieldTypeID(countAttributeName, nullValue);
                }

                broker.SetLabel(collFieldId, label);
            }
        }


        #endregion
    }
}
