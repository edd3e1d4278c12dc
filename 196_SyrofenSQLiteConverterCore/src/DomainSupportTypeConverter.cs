/*
 * Fills in DomainTypeConverterBase's per-type hooks for support element types: for each field it
 * names the source Jet table and the target SQLite table, and it builds the query that reads one
 * source table. Jet tables are named after the type itself, after the type and its collection, or
 * after the enumerated member alone. SQLite names come from the naming helpers of
 * SqliteSupportElementTypeSchemaUpdater. GetCopyTableSQL selects the key columns and then the
 * fields to copy, joined to HMIModelingElement so that the rows of deleted elements are skipped.
 */
using System.Globalization;
using System.Text;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects.Dao;
using Syrofen.Domain.DataObjects.Sqlite.SchemaUpdate;

namespace Syrofen.SQLiteConverter.Core
{
    /// <summary>
    /// Copies the field data of a support element type: its own table, keyed by SupportElementID,
    /// and the tables of its collections and enumerated members.
    /// </summary>
    public class DomainSupportTypeConverter : DomainTypeConverterBase<ISupportElementType>
    {
        public DomainSupportTypeConverter(FileConverterBase fileConverter) : base(fileConverter)
        {
        }

        protected override string GetJetDataTableName(ISupportElementType jetSupportElementType, IFieldType fieldType)
        {
            return jetSupportElementType.Name;
        }

        protected override string GetSQLiteDataTableName(ISupportElementType sqliteSupportElementType, IFieldType fieldType)
        {
            return SqliteSupportElementTypeSchemaUpdater.GetSupportElementTableName(sqliteSupportElementType.Name);
        }

        protected override string GetJetCollectionTableName(ISupportElementType jetSupportElementType, IFieldType fieldType)
        {
            // The field must belong to a collection, since both table names are built from its
            // ParentCollectionFieldType.
            return DaoSupportElementFieldTypeDataBrokerBase.GetCollectionAttributeTableName(jetSupportElementType.Name, fieldType.ParentCollectionFieldType.Name);
        }

        protected override string GetSQLiteCollectionTableName(ISupportElementType sqliteSupportElementType, IFieldType fieldType)
        {
            return SqliteSupportElementTypeSchemaUpdater.GetCollectionTableName(sqliteSupportElementType.Name, fieldType.ParentCollectionFieldType.Name);
        }

        protected override string GetJetEnumMemberTableName(ISupportElementType parentType, IFieldType fieldType)
        {
            return fieldType.ParentEnumeratedTypeMember.Name;
        }

        protected override string GetSQLiteEnumMemberTableName(ISupportElementType sqliteSupportElementType, IFieldType fieldType)
        {
            // Unlike the Jet name, which is the member name alone, the SQLite name combines the
            // type, the enumerated field and the member.
            return SqliteSupportElementTypeSchemaUpdater.GetEnumeratedMemberTableName(sqliteSupportElementType.Name, fieldType.ParentEnumeratedTypeMember.ParentFieldType.Name, fieldType.ParentEnumeratedTypeMember.Name);
        }

        protected override string GetCopyTableSQL(TableCopyMetaData table)
        {
            StringBuilder sb = new StringBuilder();
            // For a collection table T with fields A and B, the text becomes "SELECT
            // [T].ItemID,[SupportElementID],[T].[A],[T].[B]"; for any other table it starts
            // "SELECT [SupportElementID],".
            sb.Append("SELECT [");
            // As for the other types: ItemID first in collection tables, then the owner's key.
            if (table.IsCollectionTable)
            {
                sb.Append(table.FromTableName);
                sb.Append("].ItemID,[");
            }

            sb.Append("SupportElementID],");
            foreach (string fieldName in table.GetFieldNamesToCopy())
            {
                sb.Append('[');
                sb.Append(table.FromTableName);
                sb.Append("].[");
                sb.Append(fieldName);
                sb.Append("],");
            }

            // Drops the trailing comma; with no fields to copy, this is the comma after
            // SupportElementID], so the query still parses.
            sb.Remove(sb.Length - 1, 1);

            // Only the rows of support elements that are not deleted.
            sb.Append(string.Format(CultureInfo.InvariantCulture, " FROM [{0}] INNER JOIN HMIModelingElement ON [{0}].SupportElementID = HMIModelingElement.ElementID WHERE IsDeleted = False ORDER BY ", table.FromTableName));
            // The sort key matches the table's first selected column.
            sb.Append(table.IsCollectionTable ? "ItemID" : "SupportElementID");

            return sb.ToString();
        }
    }
}
