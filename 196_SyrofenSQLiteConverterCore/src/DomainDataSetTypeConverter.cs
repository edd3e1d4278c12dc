/*
 * Supplies the data-set table names and Jet copy query for the DomainTypeConverterBase overrides.
 * Only plain data tables are mapped: the Jet table is named after the data set type, and the
 * SQLite name comes from SqliteDomainDataSetTypeSchemaUpdate.
 */
using System;
using System.Globalization;
using System.Text;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects.Dao;
using Syrofen.Domain.DataObjects.Sqlite.SchemaUpdate;

namespace Syrofen.SQLiteConverter.Core
{
    /// <summary>
    /// Converts OpenFlows Hammer elements from a Microsoft Jet 4.0 OLE format
    /// to a platform-agnostic SQLite format.  Expects a missing entity (in this case,
    /// element sets) and a fresh SQLite version of it to be provided by the caller.
    /// </summary>
    public class DomainDataSetTypeConverter : DomainTypeConverterBase<IDomainDataSetType>
    {
        public DomainDataSetTypeConverter(FileConverterBase fileConverter) : base(fileConverter)
        {
            // Nothing to do.
        }

        protected override string GetJetDataTableName(IDomainDataSetType jetDataSetType, IFieldType fieldType)
        {
            return jetDataSetType.Name;
        }

        protected override string GetSQLiteDataTableName(IDomainDataSetType sqliteDataSetType, IFieldType fieldType)
        {
            return SqliteDomainDataSetTypeSchemaUpdate.GetDomainDataSetTableName(sqliteDataSetType.Name);
        }

        protected override string GetJetCollectionTableName(IDomainDataSetType parentType, IFieldType fieldType)
        {
            // Collection and enumerated-member tables are not mapped for data sets, so asking for
            // any of these four names throws NotSupportedException.
            throw new NotSupportedException();
        }

        protected override string GetSQLiteCollectionTableName(IDomainDataSetType parentType, IFieldType fieldType)
        {
            throw new NotSupportedException();
        }

        protected override string GetJetEnumMemberTableName(IDomainDataSetType parentType, IFieldType fieldType)
        {
            throw new NotSupportedException();
        }

        protected override string GetSQLiteEnumMemberTableName(IDomainDataSetType parentType, IFieldType fieldType)
        {
            throw new NotSupportedException();
        }

        protected override string GetCopyTableSQL(TableCopyMetaData table)
        {
            // For table T with fields A and B this builds SELECT DomainDataSetID,[T].[A],[T].[B]
            // FROM [T] ORDER BY DomainDataSetID; With no fields, the comma removed is the one
            // after DomainDataSetID.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT DomainDataSetID,");

            foreach (string fieldName in table.GetFieldNamesToCopy())
            {
                sb.Append('[');
                sb.Append(table.FromTableName);
                sb.Append("].[");
                sb.Append(fieldName);
                sb.Append("],");
            }

            sb.Remove(sb.Length - 1, 1);
            
            // No join or deletion filter is applied, so every row of the table is read in
            // DomainDataSetID order.
            sb.Append(string.Format(CultureInfo.InvariantCulture, " FROM [{0}] ORDER BY DomainDataSetID;", table.FromTableName));

            return sb.ToString();
        }
    }
}
