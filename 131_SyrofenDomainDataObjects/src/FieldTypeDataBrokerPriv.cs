/*
 * Reads and writes the per-field settings kept in a MetaDataCache FieldType row for a field type
 * broker: adding the row, listing enumerated members and the fields that share them, listing the
 * fields inside a collection, and several settings kept as comma-separated text. Each accessor
 * finds its row through MetaDataCacheLibrary.FieldTypeRowFor. Text settings go through
 * StringLibrary.ToCsv on write and TokenizeCsv on read, so each getter reads the layout its setter
 * wrote. A null or empty input clears the column to DBNull, and the getters treat DBNull and an
 * empty string alike as no value. The DataView arguments must be sorted on the column their lookup
 * searches.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects
{
    /// <summary>
    /// Helpers shared by the field type brokers of both back ends; they work on the cached
    /// FieldType metadata and its enumerated, shared-member and collection rows.
    /// </summary>
    public static class FieldTypeDataBrokerPriv
    {
        /// <summary>
        /// Decides whether a collection field type found by name is the one wanted.
        /// </summary>
        public delegate bool HandleCollectionFieldTypeRowCandidateDelegate(MetaDataCache.CollectionFieldTypeRow candidateRow);

        /// <summary>
        /// Adds the FieldType row of a new field; the name and owner rows are added by the caller.
        /// </summary>
        public static int BasicAdd(IFieldTypeDataBroker broker, FieldDataType type, int enumeratedTypeMemberID,
            int collectionAttributeParentID, bool serializeAsBinary, int nullValue)
        {
            // NewFieldTypeRow fills every column with the table's defaults and gives FieldTypeID
            // its auto-increment value, but the row is not in the table until AddFieldTypeRow
            // below.
            MetaDataCache.FieldTypeRow row = broker.MetaDataCache.FieldType.NewFieldTypeRow();
            row.FieldDataType = (int)type;
            // The caller's no-value marker becomes 0, the value RemoveComplexFieldTypes and the
            // FieldType defaults read as no parent: with nullValue -1, an argument of -1 stores 0
            // and an argument of 12 stores 12. The collection ID on the next line is mapped the
            // same way.
            row.EnumeratedTypeMemberParentID = enumeratedTypeMemberID == nullValue ? 0 : enumeratedTypeMemberID;
            row.CollectionFieldTypeID = collectionAttributeParentID == nullValue ? 0 : collectionAttributeParentID;
            row.IsSerializedAsBinary = serializeAsBinary;
            row.IsStandardType = DataLibrary.IsStandardElementType();
            // Adding the row checks the table's constraints while the data set enforces them; the
            // name and owner rows that point at this ID can only be added after this, once the ID
            // exists in the table.
            broker.MetaDataCache.FieldType.AddFieldTypeRow(row);
            // The caller needs this ID to add the name and owner rows that refer to the new field.
            return row.FieldTypeID;
        }

        /// <summary>
        /// The view is sorted by Name; the first candidate the handler accepts (any, with no
        /// handler) gives the ID, and none gives nullValue.
        /// </summary>
        public static int GetCollectionFieldTypeID(DataView collectionFieldTypeDataView, string name, int nullValue,
            HandleCollectionFieldTypeRowCandidateDelegate handler)
        {
            // FindRows searches on the view's sort key, so the view must be sorted on Name alone;
            // several collection types may share a name, and they are offered to the handler in
            // view order.
            foreach (DataRowView rowView in collectionFieldTypeDataView.FindRows(name))
            {
                // The view must be built over the CollectionFieldType table, or this cast fails.
                MetaDataCache.CollectionFieldTypeRow row = (MetaDataCache.CollectionFieldTypeRow)rowView.Row;
                if (handler == null || handler(row))
                {
                    return row.CollectionFieldTypeID;
                }
            }
            return nullValue;
        }

        /// <summary>
        /// The fields inside a collection; the view is FieldType sorted by CollectionFieldTypeID.
        /// </summary>
        public static HmIDCollection FieldTypeIDsForCollectionFieldType(DataView collectionAttributesDataView, int collectionAttributeParentID)
        {
            // FindRows matches the view's sort key, so the view must sort FieldType rows on
            // CollectionFieldTypeID; an ID with no member fields gives an empty array and so an
            // empty collection.
            DataRowView[] rowViews = collectionAttributesDataView.FindRows(collectionAttributeParentID);
            HmIDCollection ids = new HmIDCollection(rowViews.Length);
            foreach (DataRowView rowView in rowViews)
            {
                ids.Add(((MetaDataCache.FieldTypeRow)rowView.Row).FieldTypeID);
            }
            return ids;
        }

        /// <summary>
        /// The members of an enumerated field in value order; a shared-member field gives the
        /// members it shares.
        /// </summary>
        public static HmIDCollection GetEnumeratedTypeMemberIDs(IFieldTypeDataBroker broker, int id)
        {
            // A field that shares members is answered by the broker's shared lookup and never
            // reaches the sort below.
            if (broker.IsSharedEnumeratedMemberField(id))
            {
                return broker.GetSharedEnumeratedMemberIDs(id);
            }

            // id must name an existing field type, since the row is used without a check.
            MetaDataCache.FieldTypeRow row = MetaDataCacheLibrary.FieldTypeRowFor(broker.MetaDataCache, id);
            List<MetaDataCache.EnumeratedTypeMemberRow> members = new List<MetaDataCache.EnumeratedTypeMemberRow>(row.GetEnumeratedTypeMemberRows());
            // Child rows come back in no set order, so they are sorted by MemberValue ascending:
            // members valued 3, 1 and 2 come out as the ones valued 1, 2, 3. List.Sort is not
            // stable, so members with equal values may come out in either order.
            members.Sort(delegate(MetaDataCache.EnumeratedTypeMemberRow a, MetaDataCache.EnumeratedTypeMemberRow b) { return a.MemberValue.CompareTo(b.MemberValue); });

            HmIDCollection ids = new HmIDCollection(members.Count);
            foreach (MetaDataCache.EnumeratedTypeMemberRow member in members)
            {
                ids.Add(member.EnumeratedTypeMemberID);
            }
            return ids;
        }

        /// <summary>
        /// The rows by which other fields share the members of this enumerated field.
        /// </summary>
        public static IList<MetaDataCache.SharedEnumeratedMemberFieldTypeRow> GetSharedEnumeratedMemberFieldTypeRows(MetaDataCache metaDataCache, int fieldTypeID)
        {
            // An ID with no FieldType row gives an empty list rather than an error.
            List<MetaDataCache.SharedEnumeratedMemberFieldTypeRow> rows = new List<MetaDataCache.SharedEnumeratedMemberFieldTypeRow>();
            MetaDataCache.FieldTypeRow fieldTypeRow = MetaDataCacheLibrary.FieldTypeRowFor(metaDataCache, fieldTypeID);
            if (fieldTypeRow != null)
            {
                // Each member contributes the links of every field sharing it, so a field that
                // shares three members appears three times here;
                // GetSharedEnumeratedMemberFieldTypeIDs drops those repeats.
                foreach (MetaDataCache.EnumeratedTypeMemberRow member in fieldTypeRow.GetEnumeratedTypeMemberRows())
                {
                    rows.AddRange(member.GetSharedEnumeratedMemberFieldTypeRows());
                }
            }
            return rows;
        }

        /// <summary>
        /// The fields that share the members of this enumerated field, each once.
        /// </summary>
        public static HmIDCollection GetSharedEnumeratedMemberFieldTypeIDs(MetaDataCache metaDataCache, int id)
        {
            HmIDCollection ids = new HmIDCollection();
            foreach (MetaDataCache.SharedEnumeratedMemberFieldTypeRow row in GetSharedEnumeratedMemberFieldTypeRows(metaDataCache, id))
            {
                // The linear Contains keeps the first appearance of each field: links for fields
                // 7, 7 and 9 give 7 then 9.
                if (!ids.Contains(row.FieldTypeID))
                {
                    ids.Add(row.FieldTypeID);
                }
            }
            return ids;
        }

        /// <summary>
        /// Takes the fields that live inside a collection (and, on request, those under an
        /// enumerated member) out of activeIds.
        /// </summary>
        public static void RemoveComplexFieldTypes(IFieldTypeDataBroker broker, HmIDCollection ids, IDictionary<int, bool> activeIds, bool removeEnumeratedMemberFields)
        {
            // Only the IDs in ids are examined; other keys in activeIds stay untouched.
            foreach (int id in ids)
            {
                MetaDataCache.FieldTypeRow row = MetaDataCacheLibrary.FieldTypeRowFor(broker.MetaDataCache, id);
                // An ID with no row in the cache is skipped, so it stays in activeIds.
                if (row == null)
                {
                    continue;
                }
                // 0 means no parent in both columns, as BasicAdd stores it, so any other value
                // places the field inside a collection or under an enumerated member; collection
                // members are always removed, enumerated-member fields only when
                // removeEnumeratedMemberFields is true.
                if (row.CollectionFieldTypeID != 0 || (removeEnumeratedMemberFields && row.EnumeratedTypeMemberParentID != 0))
                {
                    // Removing a key that activeIds does not hold does nothing.
                    activeIds.Remove(id);
                }
            }
        }

        /// <summary>
        /// Splits the stored comma-separated product list back into one entry per product.
        /// </summary>
        public static string[] GetFilteringByProduct(MetaDataCache metaDataCache, int id)
        {
            MetaDataCache.FieldTypeRow row = MetaDataCacheLibrary.FieldTypeRowFor(metaDataCache, id);
            // Both a null field and an empty string come back as null, meaning no filter.
            if (row.IsProductFilteringNull() || String.IsNullOrEmpty(row.ProductFiltering))
            {
                return null;
            }
            return StringLibrary.TokenizeCsv(row.ProductFiltering);
        }

        /// <summary>
        /// A null or empty array clears the filter; an unknown product throws before the row is
        /// changed.
        /// </summary>
        public static void SetFilteringByProduct(MetaDataCache metaDataCache, int id, string[] products, IFieldTypeDataBroker broker,
            IDomainDataSetTypeDataBroker domainDataSetTypeDataBroker, int activeDataSetTypeID)
        {
            MetaDataCache.FieldTypeRow row = MetaDataCacheLibrary.FieldTypeRowFor(metaDataCache, id);
            // Both a null and an empty array clear the column to DBNull, which
            // GetFilteringByProduct then reads back as null.
            if (products == null || products.Length == 0)
            {
                row.SetProductFilteringNull();
                return;
            }
            // Every product is checked before anything is written, so one unknown name throws
            // ArgumentException and leaves the old filter in place.
            foreach (string product in products)
            {
                if (!domainDataSetTypeDataBroker.ProductExists(activeDataSetTypeID, product))
                {
                    throw new ArgumentException();
                }
            }
            // The whole array is stored as one comma-separated string that GetFilteringByProduct
            // splits back.
            row.ProductFiltering = StringLibrary.ToCsv(products);
        }

        /// <summary>
        /// The same read as GetFilteringByProduct, on the numerical engine type column: DBNull or
        /// an empty string gives null, anything else is split on commas.
        /// </summary>
        public static string[] GetFilteringByNumericalEngineType(MetaDataCache metaDataCache, int id)
        {
            MetaDataCache.FieldTypeRow row = MetaDataCacheLibrary.FieldTypeRowFor(metaDataCache, id);
            if (row.IsNumericalEngineTypeFilteringNull() || String.IsNullOrEmpty(row.NumericalEngineTypeFiltering))
            {
                return null;
            }
            return StringLibrary.TokenizeCsv(row.NumericalEngineTypeFiltering);
        }

        /// <summary>
        /// Mirrors SetFilteringByProduct: null or empty input clears the column, and every name
        /// must pass the broker's Exists check before the column is written, so a rejected name
        /// throws ArgumentException and leaves the old filter in place.
        /// </summary>
        public static void SetFilteringByNumericalEngineType(MetaDataCache metaDataCache, int id, string[] numericalEngineTypes, IFieldTypeDataBroker broker,
            INumericalEngineTypeDataBroker numericalEngineTypeDataBroker)
        {
            MetaDataCache.FieldTypeRow row = MetaDataCacheLibrary.FieldTypeRowFor(metaDataCache, id);
            if (numericalEngineTypes == null || numericalEngineTypes.Length == 0)
            {
                row.SetNumericalEngineTypeFilteringNull();
                return;
            }
            foreach (string numericalEngineType in numericalEngineTypes)
            {
                if (!numericalEngineTypeDataBroker.Exists(numericalEngineType))
                {
                    throw new ArgumentException();
                }
            }
            row.NumericalEngineTypeFiltering = StringLibrary.ToCsv(numericalEngineTypes);
        }

        /// <summary>
        /// Stored as "factory,method,key1,value1,..."; no action gives empty names and null
        /// parameters.
        /// </summary>
        public static void GetAssociatedAction(MetaDataCache metaDataCache, int id, out string factoryClassName, out string methodName,
            out IDictionary<string, string> parameters)
        {
            MetaDataCache.FieldTypeRow row = MetaDataCacheLibrary.FieldTypeRowFor(metaDataCache, id);
            // parameters stays null unless an action is stored; on the no-action path below the
            // two names become empty strings.
            parameters = null;
            if (!row.IsActionFactoryClassMethodNull() && !String.IsNullOrEmpty(row.ActionFactoryClassMethod))
            {
                string[] tokens = StringLibrary.TokenizeCsv(row.ActionFactoryClassMethod);
                // Fewer than two tokens cannot hold both the factory and the method name, so the
                // method throws IndexOutOfRangeException.
                if (tokens.Length < 2)
                {
                    throw new IndexOutOfRangeException();
                }
                factoryClassName = tokens[0];
                methodName = tokens[1];
                // The tokens after the two names pair up as key then value; with five tokens the
                // capacity is (5 - 2) / 2 = 1.
                parameters = new Dictionary<string, string>((tokens.Length - 2) / 2);
                // The loop runs only while a key still has a value after it, so an odd last token
                // is dropped: "F,M,a,1,b" gives F, M and the single pair a = 1. A repeated key
                // makes Dictionary.Add throw ArgumentException.
                for (int i = 2; i + 1 < tokens.Length; i += 2)
                {
                    parameters.Add(tokens[i], tokens[i + 1]);
                }
                return;
            }
            methodName = factoryClassName = string.Empty;
        }

        public static void SetAssociatedAction(MetaDataCache metaDataCache, int id, string factoryClassName, string methodName,
            IDictionary<string, string> parameters)
        {
            MetaDataCache.FieldTypeRow row = MetaDataCacheLibrary.FieldTypeRowFor(metaDataCache, id);
            // The column is cleared only when both names are empty; with just one of them empty
            // the action is still stored, with that token empty.
            if (String.IsNullOrEmpty(factoryClassName) && String.IsNullOrEmpty(methodName))
            {
                row.SetActionFactoryClassMethodNull();
                return;
            }

            List<string> elements = new List<string>();
            elements.Add(factoryClassName);
            elements.Add(methodName);
            // Pairs follow the dictionary's enumeration order, key before value, the layout
            // GetAssociatedAction reads back from the third token on.
            if (parameters != null)
            {
                foreach (KeyValuePair<string, string> pair in parameters)
                {
                    elements.Add(pair.Key);
                    elements.Add(pair.Value);
                }
            }
            row.ActionFactoryClassMethod = StringLibrary.ToCsv(elements);
        }

        /// <summary>
        /// Stored as "key1,value1,key2,value2,..." of element type IDs; none gives an empty list.
        /// </summary>
        public static IList<KeyValuePair<int, int>> GetAssociatedElementTypes(MetaDataCache metaDataCache, int id)
        {
            MetaDataCache.FieldTypeRow row = MetaDataCacheLibrary.FieldTypeRowFor(metaDataCache, id);
            List<KeyValuePair<int, int>> pairs = new List<KeyValuePair<int, int>>();
            if (!row.IsAssociatedElementTypesNull() && !String.IsNullOrEmpty(row.AssociatedElementTypes))
            {
                string[] tokens = StringLibrary.TokenizeCsv(row.AssociatedElementTypes);
                // Tokens pair up as key and value, and an odd last token is ignored: "3,10,4,11"
                // gives (3, 10) and (4, 11).
                for (int i = 0; i + 1 < tokens.Length; i += 2)
                {
                    // Parsing uses the invariant culture, as the setter does when writing; a token
                    // that is not an integer makes int.Parse throw FormatException.
                    pairs.Add(new KeyValuePair<int, int>(
                        int.Parse(tokens[i], System.Globalization.CultureInfo.InvariantCulture),
                        int.Parse(tokens[i + 1], System.Globalization.CultureInfo.InvariantCulture)));
                }
            }
            return pairs;
        }

        public static void SetAssociatedElementTypes(MetaDataCache metaDataCache, int id, IList<KeyValuePair<int, int>> val)
        {
            MetaDataCache.FieldTypeRow row = MetaDataCacheLibrary.FieldTypeRowFor(metaDataCache, id);
            // A null or empty list clears the column, which GetAssociatedElementTypes turns back
            // into an empty list.
            if (val == null || val.Count == 0)
            {
                row.SetAssociatedElementTypesNull();
                return;
            }

            // Two strings per pair, in list order and in the invariant culture, so
            // GetAssociatedElementTypes parses them back the same way whatever the current
            // culture.
            List<string> elements = new List<string>(val.Count * 2);
            foreach (KeyValuePair<int, int> pair in val)
            {
                elements.Add(pair.Key.ToString(System.Globalization.CultureInfo.InvariantCulture));
                elements.Add(pair.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            row.AssociatedElementTypes = StringLibrary.ToCsv(elements);
        }
    }
}
