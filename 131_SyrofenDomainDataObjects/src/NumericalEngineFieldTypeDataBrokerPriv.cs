using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects
{
    /// <summary>
    /// Helpers shared by the numerical engine (result) field type brokers of both back ends.
    /// </summary>
    public static class NumericalEngineFieldTypeDataBrokerPriv
    {
        /// <summary>
        /// A result field, else a field inside a result collection.
        /// </summary>
        public static string GetName(MetaDataCache metaDataCache, int id)
        {
            MetaDataCache.ResultRecordFieldTypeRow row = MetaDataCacheLibrary.ResultRecordFieldTypeRowFor(metaDataCache, id);
            if (row != null)
            {
                return row.Name;
            }

            MetaDataCache.CollectionFieldTypeRow collectionRow = MetaDataCacheLibrary.CollectionFieldTypeRowFor(metaDataCache, id);
            if (collectionRow == null)
            {
                throw new ApplicationException(TextManager.Current["hdd.error.FieldTypeIdDoesNotExist"]);
            }
            return collectionRow.Name;
        }

        /// <summary>
        /// The ID of the named field of the result record type, or 0.
        /// </summary>
        public static int GetId(MetaDataCache metaDataCache, string name, int resultRecordTypeId)
        {
            MetaDataCache.ResultRecordFieldTypeRow row = metaDataCache.ResultRecordFieldType.FindByResultRecordTypeIDName(resultRecordTypeId, name);
            return row == null ? 0 : row.ResultFieldTypeID;
        }

        /// <summary>
        /// The top-level fields of the result record type that the active product includes, in
        /// ascending order.
        /// </summary>
        public static HmIDCollection FieldTypeIDs(INumericalEngineFieldTypeDataBroker broker, int resultRecordTypeID)
        {
            string productFilter = broker.Connection.DomainDataSetTypeDataBroker.GetActiveProductFilter(broker.Connection.ActiveDataSetTypeID);
            DataRow[] rows = broker.MetaDataCache.ResultRecordFieldType.Select("ResultRecordTypeID = " + resultRecordTypeID.ToString(CultureInfo.InvariantCulture));

            HmIDCollection ids = new HmIDCollection(rows.Length);
            IDictionary<int, bool> activeIds = new Dictionary<int, bool>(rows.Length);
            foreach (MetaDataCache.ResultRecordFieldTypeRow row in rows)
            {
                int id = row.ResultFieldTypeID;
                if (String.IsNullOrEmpty(productFilter) || FieldLibrary.GetIsFieldIncludedByProduct(broker.GetFilteringByProduct(id), productFilter))
                {
                    activeIds[id] = true;
                    ids.Add(id);
                }
            }

            FieldTypeDataBrokerPriv.RemoveComplexFieldTypes(broker, ids, activeIds, false);

            List<int> sorted = new List<int>(activeIds.Keys);
            sorted.Sort();
            return new HmIDCollection(sorted.ToArray());
        }

        /// <summary>
        /// A field inside a result collection takes the flag of its collection, as
        /// GetIsTimeVariant reads it.
        /// </summary>
        public static void SetIsTimeVariant(INumericalEngineFieldTypeDataBroker broker, int fieldTypeID, bool isTimeVariant)
        {
            int parentCollectionID = broker.GetCollectionFieldTypeParentID(fieldTypeID);
            if (parentCollectionID != 0)
            {
                SetIsTimeVariant(broker, parentCollectionID, isTimeVariant);
                return;
            }

            MetaDataCache.ResultRecordFieldTypeRow row = MetaDataCacheLibrary.ResultRecordFieldTypeRowFor(broker.MetaDataCache, fieldTypeID);
            row.IsTimeVariant = isTimeVariant;
        }
    }
}
