/*
 * Static helpers that resolve names, owning support element types and count-field labels for
 * support element field types held in a MetaDataCache. These field types can sit inside collection
 * hierarchies. CollectionSuperParentID climbs collection and enumerated-member parents until it
 * meets the caller's nullValue, and both SetLabel and GetSupportElementTypeID use it to find the
 * top of that chain. FieldTypeIDs gathers a type's field IDs from the DefaultView sorted by type,
 * passes them to FieldTypeDataBrokerPriv.RemoveComplexFieldTypes, and returns what remains in
 * ascending order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects
{
    public static class SupportElementFieldTypeDataBrokerPriv
    {
        public static string GetName(MetaDataCache metaDataCache, int id)
        {
            MetaDataCache.SupportElementFieldTypeRow row =
                MetaDataCacheLibrary.SupportElementFieldTypeRowFor(metaDataCache, id);

            // The name lookup falls back through three tables: support element field types, then
            // collection field types, then modeling element field types. An ID found in none of
            // them raises an ApplicationException with localized text.
            if (row == null)
            {
                MetaDataCache.CollectionFieldTypeRow collectionFieldTypeRow =
                    MetaDataCacheLibrary.CollectionFieldTypeRowFor(metaDataCache, id);

                if (collectionFieldTypeRow != null)
                {
                    return collectionFieldTypeRow.Name;
                }
                else
                {
                    MetaDataCache.ModelingElementFieldTypeRow modelingElementFieldTypeRow =
                        MetaDataCacheLibrary.ModelingElementFieldTypeRowFor(metaDataCache, id);

                    if (modelingElementFieldTypeRow == null)
                    {
                        throw new ApplicationException(
                           TextManager.Current["hdd.error.FieldTypeIdDoesNotExist"]);
                    }

                    return modelingElementFieldTypeRow.Name;
                }
            }

            return row.Name;
        }

        public static void SetLabel(ISupportElementFieldTypeDataBroker broker, int id, string label, int nullValue)
        {
            FieldDataType fieldDataType = broker.GetFieldDataType(id);

            // Only the paired count field's label is written here; the label of id itself is not
            // touched. Example: a collection named "Pumps" pairs with "PumpsCount".
            if (fieldDataType == FieldDataType.Collection)
            {
                string name = broker.GetName(id);
                string countAttributeName = name + "Count";

                int collFieldId;
                // The walk starts at id, so it returns id only when id has no collection ancestor.
                // In that case the count field is found by name within id's support element type;
                // otherwise it is found through GetCollectionFieldTypeID with nullValue.
                if (CollectionSuperParentID(broker, broker.GetEnumeratedTypeMemberParentID(id), id, nullValue) == id)
                {
                    collFieldId = broker.GetId(countAttributeName, broker.GetSupportElementTypeID(id));
                }
                else
                {
                    collFieldId = broker.GetCollectionFieldTypeID(countAttributeName, nullValue);
                }

                broker.SetLabel(collFieldId, label);
            }
        }

        public static int GetSupportElementTypeID(ISupportElementFieldTypeDataBroker broker, int fieldTypeID, int nullValue)
        {
            int enumeratedTypeMemberID = broker.GetEnumeratedTypeMemberParentID(fieldTypeID);
            int collectionFieldTypeID = broker.GetCollectionFieldTypeParentID(fieldTypeID);
            // This walk starts from the field's collection parent, so it yields nullValue when the
            // field is not inside a collection. Example: field 12 has parent 5, and parent(5) is
            // nullValue, so the result is 5 and the type is read from row 5.
            collectionFieldTypeID = CollectionSuperParentID(broker, enumeratedTypeMemberID, collectionFieldTypeID, nullValue);

            if (collectionFieldTypeID == nullValue)
            {
                return MetaDataCacheLibrary.SupportElementFieldTypeRowFor(broker.MetaDataCache,
                    fieldTypeID).SupportElementTypeID;
            }
            else
            {
                return MetaDataCacheLibrary.SupportElementFieldTypeRowFor(broker.MetaDataCache,
                    collectionFieldTypeID).SupportElementTypeID;
            }
        }

        public static bool Exists(MetaDataCache metaDataCache, int attributeTypeID, int supportElementTypeID)
        {
            DataView dataView = metaDataCache.SupportElementFieldType.DefaultView;
            // FindRows needs the view sorted on the search key. The Sort setting stays on the
            // shared DefaultView afterwards.
            dataView.Sort = "SupportElementTypeID";

            DataRowView[] dataRowViews = dataView.FindRows(supportElementTypeID);
            foreach (DataRowView dataRowView in dataRowViews)
            {
                MetaDataCache.SupportElementFieldTypeRow row =
                    (MetaDataCache.SupportElementFieldTypeRow)dataRowView.Row;

                if (row.FieldTypeID == attributeTypeID)
                {
                    return true;
                }
            }

            return false;
        }

        public static HmIDCollection FieldTypeIDs(IFieldTypeDataBroker broker, int supportElementTypeID)
        {
            DataView dataView = broker.MetaDataCache.SupportElementFieldType.DefaultView;
            dataView.Sort = "SupportElementTypeID";

            DataRowView[] dataRowViews = dataView.FindRows(supportElementTypeID);

            HmIDCollection allFieldTypeIDs = new HmIDCollection(dataRowViews.Length);
            // The dictionary acts as a set, so a field type ID listed twice is kept once.
            IDictionary<int, bool> uniqueFieldTypeIDs = new Dictionary<int, bool>();

            for (int iFieldTypeIDIndex = 0; iFieldTypeIDIndex < dataRowViews.Length; ++iFieldTypeIDIndex)
            {
                MetaDataCache.SupportElementFieldTypeRow row =
                    (MetaDataCache.SupportElementFieldTypeRow)dataRowViews[iFieldTypeIDIndex].Row;

                int fieldTypeID = row.FieldTypeID;
                uniqueFieldTypeIDs[fieldTypeID] = true;
                allFieldTypeIDs.Add(fieldTypeID);
            }

            // Only uniqueFieldTypeIDs feeds the result below, so whatever this call leaves in that
            // set is what the method returns.
            FieldTypeDataBrokerPriv.RemoveComplexFieldTypes(
                broker,
                allFieldTypeIDs,
                uniqueFieldTypeIDs,
                false);


            HmIDCollection orderedFieldTypeIDs = new HmIDCollection(uniqueFieldTypeIDs.Count);
            List<int> fieldTypeIDList = new List<int>(uniqueFieldTypeIDs.Count);
            foreach (KeyValuePair<int, bool> pair in uniqueFieldTypeIDs)
            {
                fieldTypeIDList.Add(pair.Key);
            }
            // Sorting gives ascending IDs whatever order the view returned them in.
            fieldTypeIDList.Sort();
            for (int iFieldTypeIDIndex = 0; iFieldTypeIDIndex < fieldTypeIDList.Count; ++iFieldTypeIDIndex)
            {
                orderedFieldTypeIDs.Add(fieldTypeIDList[iFieldTypeIDIndex]);
            }

            return orderedFieldTypeIDs;
        }

        /// <summary>
        /// Returns the last ID seen before nullValue is reached, or collectionAttributeParentID
        /// itself when it already equals nullValue. With an enumerated type member, each step maps
        /// the member to its field type, takes that field's collection parent, and moves the member
        /// to that field's enum parent. Without a member, the walk follows collection parents
        /// directly. Example: start 7, parent(7)=3, parent(3)=nullValue, so it returns 3.
        /// </summary>
        public static int CollectionSuperParentID(ISupportElementFieldTypeDataBroker supportElementFieldTypeBroker, 
            int enumeratedTypeMemberID, int collectionAttributeParentID, int nullValue)
        {
            int iEnumTypeMemID = enumeratedTypeMemberID;
            int iCollectionAttPrnt = collectionAttributeParentID;
            int iSuperPrnt = iCollectionAttPrnt;

            IEnumeratedTypeMemberDataBroker supportElementEnumTypeMemberBroker =
                supportElementFieldTypeBroker.Connection.SupportElementEnumeratedTypeMemberDataBroker;

            while (iCollectionAttPrnt != nullValue)
            {
                iSuperPrnt = iCollectionAttPrnt;
                if (iEnumTypeMemID == nullValue)
                {
                    iCollectionAttPrnt = supportElementFieldTypeBroker.GetCollectionFieldTypeParentID(iCollectionAttPrnt);
                }
                else
                {
                    int enumCollectionID = supportElementEnumTypeMemberBroker.GetFieldTypeID(iEnumTypeMemID);
                    iCollectionAttPrnt = supportElementFieldTypeBroker.GetCollectionFieldTypeParentID(enumCollectionID);

                    iEnumTypeMemID = supportElementFieldTypeBroker.GetEnumeratedTypeMemberParentID(enumCollectionID);
                }
            }

            return iSuperPrnt;
        }
    }
}
