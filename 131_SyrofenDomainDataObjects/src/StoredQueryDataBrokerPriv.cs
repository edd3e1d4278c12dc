/*
 * Static helpers over the StoredQuery table of a MetaDataCache, keyed by query name. Every lookup
 * goes through MetaDataCacheLibrary.StoredQueryRowFor. Exists treats a null result as absent, but
 * the getters and SetQueryText dereference the result directly, so they fail on unknown names.
 */
using System.Collections.Specialized;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects
{
    public static class StoredQueryDataBrokerPriv
    {
        public static StoredQueryType GetQueryType(MetaDataCache metaDataCache, string name)
        {
            return (StoredQueryType)MetaDataCacheLibrary.StoredQueryRowFor(metaDataCache, name).QueryType;
        }

        public static string GetQueryText(MetaDataCache metaDataCache, string name)
        {
            return MetaDataCacheLibrary.StoredQueryRowFor(metaDataCache, name).QueryText;
        }

        public static void SetQueryText(MetaDataCache metaDataCache, string name, string value)
        {
            MetaDataCacheLibrary.StoredQueryRowFor(metaDataCache, name).QueryText = value;
        }

        public static int Add(MetaDataCache metaDataCache, string name, StoredQueryType type, string queryText)
        {
            MetaDataCache.StoredQueryRow row = metaDataCache.StoredQuery.NewStoredQueryRow();
            row.Name = name;
            row.QueryText = queryText;
            row.QueryType = (int)type;
            // The standard-type flag comes from DataLibrary's current setting, not from the
            // caller.
            row.IsStandardType = DataLibrary.IsStandardElementType();
            metaDataCache.StoredQuery.AddStoredQueryRow(row);
            // The ID is read after the row has been added to the table.
            return row.StoredQueryID;
        }

        public static bool Exists(MetaDataCache metaDataCache, string name)
        {
            return MetaDataCacheLibrary.StoredQueryRowFor(metaDataCache, name) != null;
        }

        public static StringCollection GetQueryNames(MetaDataCache metaDataCache)
        {
            StringCollection queryNames = new StringCollection();
            // Names come out in table row order and are not sorted or deduplicated.
            for (int i = 0; i < metaDataCache.StoredQuery.Count; ++i)
            {
                queryNames.Add(metaDataCache.StoredQuery[i].Name);
            }
            return queryNames;
        }
    }
}
