/*
 * Static helpers that enumerated type member brokers call with their MetaDataCache or with
 * themselves. They look up and add member rows, list field types that hang under a member, and
 * keep product and numerical engine type filters as comma-separated text. A null column, an empty
 * string or an empty list all mean that no filter is set. Setters check every name through the
 * broker's connection or the engine type broker before writing, so a bad name leaves the row
 * unchanged.
 */
using System;
using System.Data;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects
{
    public static class EnumeratedTypeMemberDataBrokerPriv
    {
        #region IEnumeratedTypeMemberDataBroker

        /// <summary>
        /// Sorts the shared DefaultView by Name and returns the caller's nullValue, rather than
        /// throwing, when no member has that name.
        /// </summary>
        public static int GetId(MetaDataCache metaDataCache, string name, int nullValue)
        {
            DataView enumeratedTypeMemberView = metaDataCache.EnumeratedTypeMember.DefaultView;
            enumeratedTypeMemberView.Sort = "Name";

            int index = enumeratedTypeMemberView.Find(name);

            if (index < 0)
            {
                return nullValue;
            }

            MetaDataCache.EnumeratedTypeMemberRow row =
                (MetaDataCache.EnumeratedTypeMemberRow) enumeratedTypeMemberView[index].Row;
            return row.EnumeratedTypeMemberID;
        }


        public static HmIDCollection SupportedFieldTypeIDs(DataView fieldTypeDataView, int attributeEnumeratedTypeMemberId)
        {
            // The view is re-sorted only when its sort differs, since changing Sort rebuilds the
            // view's index.
            if (fieldTypeDataView.Sort != @"EnumeratedTypeMemberParentID")
            {
                fieldTypeDataView.Sort = @"EnumeratedTypeMemberParentID";
            }
            // Field type rows whose EnumeratedTypeMemberParentID equals the member ID are
            // returned; none gives an empty collection.
            DataRowView[] rows =
                fieldTypeDataView.FindRows(attributeEnumeratedTypeMemberId);

            HmIDCollection retVal = new HmIDCollection();
            for (int i = 0; i < rows.Length; i++)
            {
                retVal.Add(((MetaDataCache.FieldTypeRow) rows[i].Row).FieldTypeID);
            }
            return retVal;
        }


        /// <summary>
        /// Add a new Enumerated Type Member to the object
        /// </summary>
        public static int Add(MetaDataCache metaDataCache, string name, int memberValue, int attributeTypeId)
        {
            // All columns are set on the detached row before it is added, and the ID is read only
            // after it is in the table.
            MetaDataCache.EnumeratedTypeMemberRow newRow = metaDataCache.EnumeratedTypeMember.NewEnumeratedTypeMemberRow();

            newRow.FieldTypeID = attributeTypeId;
            newRow.Name = name;
            newRow.MemberValue = memberValue;
            newRow.IsStandardType = DataLibrary.IsStandardElementType();
            metaDataCache.EnumeratedTypeMember.AddEnumeratedTypeMemberRow(newRow);

            return newRow.EnumeratedTypeMemberID;
        }

        /// <summary>
        /// Adds a series of enumerated type members to the data.
        /// </summary>
        public static HmIDCollection AddRange(IEnumeratedTypeMemberDataBroker broker, string[] names, int[] values, int attributeSubTypeId)
        {
            // Names and values are paired by index, so values needs at least as many entries as
            // names; each item goes through the broker's Add and the IDs come back in names order.
            HmIDCollection retVal = new HmIDCollection();
            for (int i = 0; i < names.Length; i++)
            {
                retVal.Add(broker.Add(names[i], values[i], attributeSubTypeId));
            }
            return retVal;
        }


        public static string[] GetFilteringByProduct(MetaDataCache metaDataCache, int id)
        {
            MetaDataCache.EnumeratedTypeMemberRow row =
                MetaDataCacheLibrary.EnumeratedTypeMemberRowFor(metaDataCache, id);
            // A null column and an empty string both give null; anything else is split as CSV.
            if (row.IsProductFilteringNull())
            {
                return null;
            }
            string commaSeparatedTypes = row.ProductFiltering;
            if (String.IsNullOrEmpty(commaSeparatedTypes))
            {
                return null;
            }
            return StringLibrary.TokenizeCsv(commaSeparatedTypes);
        }

        public static void SetFilteringByProduct(IEnumeratedTypeMemberDataBroker broker, int id, string[] products)
        {
            MetaDataCache.EnumeratedTypeMemberRow row =
                MetaDataCacheLibrary.EnumeratedTypeMemberRowFor(broker.MetaDataCache, id);
            // A null or empty list clears the filter to a null column.
            if (products == null || products.Length == 0)
            {
                row.SetProductFilteringNull();
                return;
            }
            foreach (string item in products)
            {
                // Every product must exist for the active data set type; the first unknown one
                // throws before anything is written.
                if (!broker.Connection.DomainDataSetTypeDataBroker.ProductExists(broker.Connection.ActiveDataSetTypeID, item))
                {
                    throw new ArgumentException();
                }
            }
            row.ProductFiltering = StringLibrary.ToCsv(products);
        }

        public static string[] GetFilteringByNumericalEngineType(MetaDataCache metaDataCache, int id)
        {
            MetaDataCache.EnumeratedTypeMemberRow row =
                MetaDataCacheLibrary.EnumeratedTypeMemberRowFor(metaDataCache, id);
            // Same as the product filter: null or empty text gives null.
            if (row.IsNumericalEngineTypeFilteringNull())
            {
                return null;
            }
            string commaSeparatedTypes = row.NumericalEngineTypeFiltering;
            if (String.IsNullOrEmpty(commaSeparatedTypes))
            {
                return null;
            }
            return StringLibrary.TokenizeCsv(commaSeparatedTypes);
        }

        public static void SetFilteringByNumericalEngineType(IEnumeratedTypeMemberDataBroker broker, int id, string[] numericalEngineTypes, INumericalEngineTypeDataBroker engineTypeBroker)
        {
            MetaDataCache.EnumeratedTypeMemberRow row =
                MetaDataCacheLibrary.EnumeratedTypeMemberRowFor(broker.MetaDataCache, id);
            if (numericalEngineTypes == null || numericalEngineTypes.Length == 0)
            {
                row.SetNumericalEngineTypeFilteringNull();
                return;
            }
            foreach (string item in numericalEngineTypes)
            {
                // Each engine type name is checked through the supplied broker; one unknown name
                // throws and the stored value is left as it was.
                if (!engineTypeBroker.Exists(item))
                {
                    throw new ArgumentException();
                }
            }
            row.NumericalEngineTypeFiltering = StringLibrary.ToCsv(numericalEngineTypes);
        }

        #endregion
    }
}
