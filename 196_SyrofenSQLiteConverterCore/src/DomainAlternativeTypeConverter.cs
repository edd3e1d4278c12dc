/*
 * Supplies the alternative-specific table names and Jet copy query that the
 * DomainTypeConverterBase overrides ask for. Jet names come from
 * DaoSystemRecordFieldTypeDataBrokerBase and SQLite names come from
 * SqliteAlternativeTypeSchemaUpdater, both keyed on the alternative type's name.
 * ShouldProcessFieldTypes stores the Jet record table name in an instance field, and
 * GetCopyTableSQL joins through that table, so for a given type the former has to run before the
 * latter.
 */
using System.Globalization;
using System.Text;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects.Dao;
using Syrofen.Domain.DataObjects.Sqlite.SchemaUpdate;

namespace Syrofen.SQLiteConverter.Core
{
    /// <summary>
    /// Converts OpenFlows Hammer alternatives from a Microsoft Jet 4.0 OLE format
    /// to a platform-agnostic SQLite format.  Expects a missing entity (in this case,
    /// alternatives) and a fresh SQLite version of it to be provided by the caller.
    /// </summary>
    public class DomainAlternativeTypeConverter : DomainTypeConverterBase<IAlternativeType>
    {
        /// <summary>
        /// The Jet record table whose RecordID links data rows to an AlternativeID. It is null
        /// until ShouldProcessFieldTypes reaches its assignment.
        /// </summary>
        private string jetRecordTableName;

        public DomainAlternativeTypeConverter(FileConverterBase fileConverter) : base(fileConverter)
        {
            // Nothing to do
        }

        protected override string GetJetCollectionTableName(IAlternativeType jetAlternativeType, IFieldType fieldType)
        {
            return DaoSystemRecordFieldTypeDataBrokerBase.GetCollectionFieldTableName(jetAlternativeType.Name, fieldType.ParentCollectionFieldType.Name);
        }

        protected override string GetSQLiteCollectionTableName(IAlternativeType sqliteAlternativeType, IFieldType fieldType)
        {
            return SqliteAlternativeTypeSchemaUpdater.GetCollectionTableName(sqliteAlternativeType.Name, fieldType.ParentCollectionFieldType.Name);
        }

        protected override string GetJetDataTableName(IAlternativeType jetAlternativeType, IFieldType fieldType)
        {
            return DaoSystemRecordFieldTypeDataBrokerBase.GetSystemAlternativeDataTableName(jetAlternativeType.Name);
        }

        protected override string GetSQLiteDataTableName(IAlternativeType sqliteAlternativeType, IFieldType fieldType)
        {
            return SqliteAlternativeTypeSchemaUpdater.GetSystemAlternativeDataTableName(sqliteAlternativeType.Name);
        }

        protected override string GetJetEnumMemberTableName(IAlternativeType parentType, IFieldType fieldType)
        {
            // On the Jet side an enumerated member's table is named after the member alone, while
            // the SQLite name below also includes the alternative type and the member's parent
            // field type.
            return fieldType.ParentEnumeratedTypeMember.Name;
        }

        protected override string GetSQLiteEnumMemberTableName(IAlternativeType parentType, IFieldType fieldType)
        {
            return SqliteAlternativeTypeSchemaUpdater.GetEnumeratedMemberTableName(parentType.Name, fieldType.ParentEnumeratedTypeMember.ParentFieldType.Name, fieldType.ParentEnumeratedTypeMember.Name);
        }

        /// <summary>
        /// Returns false for sub-schemas and empty field collections before jetRecordTableName is
        /// assigned. Otherwise it records the record table name and defers to the base rule.
        /// </summary>
        protected override bool ShouldProcessFieldTypes(FieldTypeCollection fieldTypes, IAlternativeType jetType, IAlternativeType sqliteType, bool isSubSchema)
        {
            // The local HMIModelingElement table is written to instead.
            if ( isSubSchema || fieldTypes.Count == 0 )
            {
                return false;
            }
            
            // When written to, the record table translates an alternative's ID
            // to a record; thus turning several alternative tables into a single record table.
            this.jetRecordTableName = DaoSystemRecordFieldTypeDataBrokerBase.GetSystemAlternativeRecordTableName(jetType.Name);
            return base.ShouldProcessFieldTypes(fieldTypes, jetType, sqliteType, isSubSchema);
        }

        protected override string GetCopyTableSQL(TableCopyMetaData table)
        {
            // For a non-collection table T with field A and record table R, this builds SELECT
            // [AlternativeID],[T].[A] FROM ([T] INNER JOIN [R] ON [T].RecordID = [R].RecordID)
            // INNER JOIN HMIModelingElement ON [R].AlternativeID = HMIModelingElement.ElementID
            // WHERE IsLocal = True AND IsDeleted = False ORDER BY AlternativeID.
            StringBuilder sb = new StringBuilder();
            // This opening bracket closes after the table name when ItemID is qualified, or around
            // AlternativeID otherwise. Collection rows therefore start with
            // [T].ItemID,[AlternativeID].
            sb.Append("SELECT [");
            if (table.IsCollectionTable)
            {
                sb.Append(table.FromTableName);
                sb.Append("].ItemID,[");
            }
            
            sb.Append("AlternativeID],");
            foreach (string fieldName in table.GetFieldNamesToCopy())
            {
                sb.Append('[');
                sb.Append(table.FromTableName);
                sb.Append("].[");
                sb.Append(fieldName);
                sb.Append("],");
            }
            
            // Drops the final comma. With no fields to copy, this is the comma after
            // AlternativeID], which leaves a valid one-column list.
            sb.Remove(sb.Length - 1, 1);

            // Only rows whose alternative element is marked local and not deleted are read.
            sb.Append(string.Format(CultureInfo.InvariantCulture, " FROM ([{0}] INNER JOIN [{1}] ON [{0}].RecordID = [{1}].RecordID) INNER JOIN HMIModelingElement ON [{1}].AlternativeID = HMIModelingElement.ElementID WHERE IsLocal = True AND IsDeleted = False ORDER BY ", table.FromTableName, this.jetRecordTableName));

            sb.Append(table.IsCollectionTable ? "ItemID" : "AlternativeID");
            
            return sb.ToString();
        }
    }
}
