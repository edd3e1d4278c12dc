/*
 * Supplies the numerical-engine table names and Jet copy query for the DomainTypeConverterBase
 * overrides. Jet names are built inline from the engine type's name, SQLite names come from
 * SqliteNumericalEngineTypeSchemaUpdater, and the copy query reads each table keyed by
 * CalculationOptionsID.
 */
using System.Globalization;
using System.Text;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects.Dao;
using Syrofen.Domain.DataObjects.Sqlite.SchemaUpdate;

namespace Syrofen.SQLiteConverter.Core
{
    /// <summary>
    /// Converts OpenFlows Hammer engines from a Microsoft Jet 4.0 OLE format
    /// to a platform-agnostic SQLite format.  Expects a missing entity (in this case,
    /// engines) and a fresh SQLite version of it to be provided by the caller.
    /// </summary>
    public class DomainCalcOptionsTypeConverter : DomainTypeConverterBase<INumericalEngineType>
    {
        public DomainCalcOptionsTypeConverter(FileConverterBase fileConverter) : base(fileConverter)
        {
            // Nothing to do.
        }

        protected override string GetJetDataTableName(INumericalEngineType jetEngineType, IFieldType fieldType)
        {
            return jetEngineType.Name;
        }

        protected override string GetSQLiteDataTableName(INumericalEngineType sqliteEngineType, IFieldType fieldType)
        {
            return SqliteNumericalEngineTypeSchemaUpdater.GetNumericalEngineTableName(sqliteEngineType.Name);
        }

        protected override string GetJetCollectionTableName(INumericalEngineType jetEngineType, IFieldType fieldType)
        {
            // For engine E and collection field C this gives E_C.
            return string.Format(CultureInfo.InvariantCulture, "{0}_{1}", jetEngineType.Name, fieldType.ParentCollectionFieldType.Name);
        }

        protected override string GetSQLiteCollectionTableName(INumericalEngineType sqliteEngineType, IFieldType fieldType)
        {
            return SqliteNumericalEngineTypeSchemaUpdater.GetCollectionTableName(sqliteEngineType.Name, fieldType.ParentCollectionFieldType.Name);
        }

        protected override string GetJetEnumMemberTableName(INumericalEngineType parentType, IFieldType fieldType)
        {
            // The Jet enumerated-member table carries the bare member name, while the SQLite name
            // also includes the engine type and parent field type.
            return fieldType.ParentEnumeratedTypeMember.Name;
        }

        protected override string GetSQLiteEnumMemberTableName(INumericalEngineType sqliteEngineType, IFieldType fieldType)
        {
            return SqliteNumericalEngineTypeSchemaUpdater.GetEnumeratedMemberTableName(sqliteEngineType.Name, fieldType.ParentEnumeratedTypeMember.ParentFieldType.Name, fieldType.ParentEnumeratedTypeMember.Name);
        }

        protected override string GetCopyTableSQL(TableCopyMetaData table)
        {
            // For collection table E_C with field A this builds SELECT
            // [E_C].ItemID,[CalculationOptionsID],[E_C].[A] FROM [E_C] INNER JOIN
            // HMIModelingElement ON [E_C].CalculationOptionsID = HMIModelingElement.ElementID
            // WHERE IsDeleted = False ORDER BY ItemID.
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT [");
            if (table.IsCollectionTable)
            {
                sb.Append(table.FromTableName);
                sb.Append("].ItemID,[");
            }

            sb.Append("CalculationOptionsID],");
            foreach (string fieldName in table.GetFieldNamesToCopy())
            {
                sb.Append('[');
                sb.Append(table.FromTableName);
                sb.Append("].[");
                sb.Append(fieldName);
                sb.Append("],");
            }

            sb.Remove(sb.Length - 1, 1);
            
            // Unlike the alternative query, there is no record-table join and no IsLocal filter,
            // so every non-deleted calculation-options element is read.
            sb.Append(string.Format(CultureInfo.InvariantCulture, " FROM [{0}] INNER JOIN HMIModelingElement ON [{0}].CalculationOptionsID = HMIModelingElement.ElementID WHERE IsDeleted = False ORDER BY ", table.FromTableName));
            sb.Append(table.IsCollectionTable ? "ItemID" : "CalculationOptionsID");

            return sb.ToString();
        }
    }
}
