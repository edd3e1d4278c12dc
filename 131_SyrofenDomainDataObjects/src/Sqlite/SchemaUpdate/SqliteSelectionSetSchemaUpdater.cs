/*
 * Extends the SQLite schema for selection sets when new field types are attached to selection-set
 * or profile modeling elements. ApplyChanges scans the modeling-element field-type rows of a
 * schema version and keeps only those two element types. Each added row goes to ProcessNew, which
 * queues either an ALTER TABLE on HMISelectionSet or the DDL for collection tables, and then runs
 * it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Data;
using System.Data.Common;
using Syrofen.Support.Support;
using Syrofen.SQLite;

namespace Syrofen.Domain.DataObjects.Sqlite.SchemaUpdate
{
    public class SqliteSelectionSetSchemaUpdater : SqliteSchemaUpdaterBase
    {
        public SqliteSelectionSetSchemaUpdater(ISqliteDataConnection connection, int domainDataSetTypeID) :
			base(connection, domainDataSetTypeID)
        {
        }

        public void ApplyChanges(SchemaVersion schemaVersion)
        {
            foreach (MetaDataCache.ModelingElementFieldTypeRow modFieldTypeRow in schemaVersion.MetaDataCache.ModelingElementFieldType)
            {
                // Deleted rows keep only their original values, so the element type is read from
                // the Original version for them; the default version is not available on a deleted
                // row.
                string modelingElementType = (string)modFieldTypeRow["ModelingElementType",
                    modFieldTypeRow.RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Default];
                if (modelingElementType != ModelingElementType.SelectionSet.ToString() &&
                    modelingElementType != ModelingElementType.Profile.ToString())
                {
                    continue;
                }

                // removed and changed field types are not supported yet
                switch (modFieldTypeRow.RowState)
                {
                    // Unchanged rows match no case and are left alone, while a deleted or modified
                    // row stops the whole update with an exception.
                    case DataRowState.Added:
                        ProcessNew(modFieldTypeRow, schemaVersion.MetaDataCache);
                        break;
                    case DataRowState.Deleted:
                    case DataRowState.Modified:
                        throw new NotImplementedException();
                }
            }
        }

        protected void ProcessNew(MetaDataCache.ModelingElementFieldTypeRow newRow, MetaDataCache metaDataCache)
        {
            List<StringBuilder> ddlList = new List<StringBuilder>();

            // Collection fields get their own table keyed by SelectionSetID, with HMISelectionSet
            // as the parent; the helper can return several tables, and each DDL is queued.
            if (newRow.FieldTypeRow.FieldDataType == (int)FieldDataType.Collection)
            {
                foreach (KeyValuePair<string, StringBuilder> newTable in
                    GetBasicDdlForNewCollectionField(newRow.FieldTypeRow,
                        "HMISelectionSet",
                        GetModelingElementCollectionTableName(ModelingElementType.SelectionSet, newRow.Name),
                        "HMISelectionSet",
                        new[] { "SelectionSetID" }))
                {
                    ddlList.Add(newTable.Value);
                }
            }
            else
            {
                StringBuilder ddl = new StringBuilder("ALTER TABLE HMISelectionSet ADD COLUMN ");

                AddDdlForField(ddl, newRow.Name, newRow.FieldTypeRow);

                // Drops the last two characters that follow the column definition written by
                // AddDdlForField, so the single-column ALTER TABLE statement ends on that
                // definition.
                ddl.Remove(ddl.Length - 2, 2);
                ddlList.Add(ddl);
            }

            ExecuteDdlScripts(ddlList);
        }
    }
}
