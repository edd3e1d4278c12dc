/*
 * Fetches single rows from the typed tables of a MetaDataCache dataset. Lookups by a table's key
 * go through the generated Find methods. Lookups by a non-key column build a DataTable.Select
 * filter and keep the first row returned. Three field-type lookups share FirstByFieldTypeID for
 * that filter path. Several methods are declared as extension methods on MetaDataCache, while the
 * others take the cache as an ordinary first argument.
 */
using System.Data;
using System.Globalization;

namespace Syrofen.Domain.DataObjects
{
	/// <summary>
	/// Row lookups in the metadata cache shared by the DAO and SQLite brokers. Each returns null
	/// when no row matches.
	/// </summary>
	public static class MetaDataCacheLibrary
	{
		public static MetaDataCache.AlternativeTypeRow AlternativeTypeRowFor(MetaDataCache metaDataCache, int id)
		{
			return metaDataCache.AlternativeType.FindByAlternativeTypeID(id);
		}

		public static MetaDataCache.CollectionFieldTypeRow CollectionFieldTypeRowFor(this MetaDataCache metaDataCache, int id)
		{
			return metaDataCache.CollectionFieldType.FindByCollectionFieldTypeID(id);
		}

		/// <summary>
		/// The parameters arrive as name then id, but the generated Find method takes its composite
		/// key as alternative type id first, then name.
		/// </summary>
		public static MetaDataCache.DomainElementFieldTypeRow DomainElementFieldTypeRowFor(this MetaDataCache metaDataCache, string name, int alternativeTypeId)
		{
			return metaDataCache.DomainElementFieldType.FindByAlternativeTypeIDName(alternativeTypeId, name);
		}

		public static MetaDataCache.DomainElementTypeRow DomainElementTypeRowFor(this MetaDataCache metaDataCache, int id)
		{
			return metaDataCache.DomainElementType.FindByDomainElementTypeID(id);
		}

		/// <summary>
		/// FieldTypeID is filtered on rather than found by key, so if several rows share the id,
		/// only the first row that Select returns comes back.
		/// </summary>
		public static MetaDataCache.DomainElementFieldTypeRow DomainElementFieldTypeRowFor(this MetaDataCache metaDataCache, int id)
		{
			return (MetaDataCache.DomainElementFieldTypeRow)FirstByFieldTypeID(metaDataCache.DomainElementFieldType, id);
		}

		public static MetaDataCache.EnumeratedTypeMemberRow EnumeratedTypeMemberRowFor(this MetaDataCache metaDataCache, int id)
		{
			return metaDataCache.EnumeratedTypeMember.FindByEnumeratedTypeMemberID(id);
		}

		public static MetaDataCache.FieldTypeRow FieldTypeRowFor(this MetaDataCache metaDataCache, int id)
		{
			return metaDataCache.FieldType.FindByFieldTypeID(id);
		}

		public static MetaDataCache.ModelingElementFieldTypeRow ModelingElementFieldTypeRowFor(this MetaDataCache metaDataCache, int id)
		{
			return (MetaDataCache.ModelingElementFieldTypeRow)FirstByFieldTypeID(metaDataCache.ModelingElementFieldType, id);
		}

		/// <summary>
		/// The enum value is passed as its member name via ToString, so the key column is matched
		/// against that text together with the element type id and the name.
		/// </summary>
		public static MetaDataCache.ModelingElementFieldTypeRow ModelingElementFieldTypeRowFor(MetaDataCache metaDataCache, string name, int elementTypeId, ModelingElementType modelingElementType)
		{
			return metaDataCache.ModelingElementFieldType.FindByModelingElementTypeElementTypeIDName(modelingElementType.ToString(), elementTypeId, name);
		}

		public static MetaDataCache.ResultRecordFieldTypeRow ResultRecordFieldTypeRowFor(MetaDataCache metaDataCache, int id)
		{
			// The id is formatted with the invariant culture so the filter text parses the same
			// under any culture; for example, an id of -5 produces the filter ResultFieldTypeID =
			// -5.
			DataRow[] rows = metaDataCache.ResultRecordFieldType.Select("ResultFieldTypeID = " + id.ToString(CultureInfo.InvariantCulture));
			return rows.Length == 0 ? null : (MetaDataCache.ResultRecordFieldTypeRow)rows[0];
		}

		public static MetaDataCache.ResultRecordTypeRow ResultRecordTypeRowFor(MetaDataCache metaDataCache, int id)
		{
			return metaDataCache.ResultRecordType.FindByResultRecordTypeID(id);
		}

		public static MetaDataCache.StoredQueryRow StoredQueryRowFor(MetaDataCache metaDataCache, int id)
		{
			return metaDataCache.StoredQuery.FindByStoredQueryID(id);
		}

		public static MetaDataCache.StoredQueryRow StoredQueryRowFor(MetaDataCache metaDataCache, string name)
		{
			// Single quotes are doubled to escape them inside the filter literal, so the name it's
			// becomes Name = 'it''s'. A null name throws at Replace before Select runs.
			DataRow[] rows = metaDataCache.StoredQuery.Select(string.Format(CultureInfo.InvariantCulture, "Name = '{0}'", name.Replace("'", "''")));
			return rows.Length == 0 ? null : (MetaDataCache.StoredQueryRow)rows[0];
		}

		public static MetaDataCache.SupportElementFieldTypeRow SupportElementFieldTypeRowFor(MetaDataCache metaDataCache, int id)
		{
			return (MetaDataCache.SupportElementFieldTypeRow)FirstByFieldTypeID(metaDataCache.SupportElementFieldType, id);
		}

		public static MetaDataCache.SupportElementFieldTypeRow SupportElementFieldTypeRowFor(MetaDataCache metaDataCache, int supportElementTypeId, string name)
		{
			return metaDataCache.SupportElementFieldType.FindBySupportElementTypeIDName(supportElementTypeId, name);
		}

		public static MetaDataCache.SupportElementTypeRow SupportElementTypeRowFor(MetaDataCache metaDataCache, int id)
		{
			return metaDataCache.SupportElementType.FindBySupportElementTypeID(id);
		}

		public static MetaDataCache.SupportedDomainElementTypeRow SupportedDomainElementTypeRowFor(MetaDataCache metaDataCache, int domainElementTypeID, int domainElementFieldTypeID)
		{
			return metaDataCache.SupportedDomainElementType.FindByDomainElementTypeIDDomainElementFieldTypeID(domainElementTypeID, domainElementFieldTypeID);
		}

		/// <summary>
		/// Returns null when nothing matches and otherwise the first row, which each caller casts
		/// to its own typed row class.
		/// </summary>
		private static DataRow FirstByFieldTypeID(DataTable table, int fieldTypeID)
		{
			DataRow[] rows = table.Select("FieldTypeID = " + fieldTypeID.ToString(CultureInfo.InvariantCulture));
			return rows.Length == 0 ? null : rows[0];
		}
	}
}
