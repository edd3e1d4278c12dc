/*
 * Adds columns to HMIModelingElement for newly added modeling element field types that apply to
 * all element types. Each field becomes its own ALTER TABLE ... ADD statement. The GISIDs column
 * is held back and run last in a separate call, and an error from it is swallowed.
 */
using System.Collections.Generic;
using System.Data;
using System.Text;
using Syrofen.Support.Support;
using Syrofen.Support.OOP;

namespace Syrofen.Domain.DataObjects.Sqlite.SchemaUpdate
{
   public class SqliteModelingElementFieldTypeSchemaUpdater : SqliteSchemaUpdaterBase
   {
      #region Constructor

      public SqliteModelingElementFieldTypeSchemaUpdater(ISqliteDataConnection connection, int domainDataSetTypeID)
         : base(connection, domainDataSetTypeID)
      { }

      #endregion

      #region Methods

      public void ApplyChanges(SchemaVersion schemaVersion)
      {
         bool ignoreExceptions = false;
         List<StringBuilder> ddlScripts = new List<StringBuilder>(0);
         StringBuilder gisIdsDdl = null;
         string modelingElementTypeString = ModelingElementType.All.ToString();
         foreach (MetaDataCache.ModelingElementFieldTypeRow row
            in schemaVersion.MetaDataCache.ModelingElementFieldType.Rows)
         {
            if (row.RowState == DataRowState.Deleted)
            { continue; }
            // Only rows whose ModelingElementType string equals the name of
            // ModelingElementType.All are handled.
            if (row.ModelingElementType != modelingElementTypeString)
            { continue; }

            // Only Added rows get past this switch; every other state continues to the next row.
            switch (row.RowState)
            {
               case DataRowState.Added:
                  break;

               case DataRowState.Deleted:
               case DataRowState.Modified:

               default:
                  continue;
            }

            #region Ignore errors when the GISIDs column already exists

            // The GISIDs script runs on its own, so only a failure from that script is swallowed.
            if(row.Name=="GISIDs")
            {
               ignoreExceptions=true;
            }

            #endregion

            MetaDataCache.FieldTypeRow fieldTypeRow = row.FieldTypeRow;
            var fieldDdl = new StringBuilder();
            AddDdlForField(fieldDdl,row.Name,fieldTypeRow);
            // A single ADD takes one column definition, so the separator left by AddDdlForField
            // has to go.
            fieldDdl.Remove(fieldDdl.Length - 2, 2);   // remove ", "

            var ddl = new StringBuilder("ALTER TABLE HMIModelingElement ADD ");
            ddl.Append(fieldDdl);
            if (row.Name == "GISIDs")
            { gisIdsDdl = ddl; }
            else
            { ddlScripts.Add(ddl); }
         }

         // The other columns are added first, and errors from them are not caught.
         if (ddlScripts.Count > 0)
         { ExecuteDdlScripts(ddlScripts); }

         if (gisIdsDdl == null)
         { return; }

         try
         {
            ExecuteDdlScripts(new List<StringBuilder> { gisIdsDdl });
         }
         catch
         {
            if (!ignoreExceptions)
            { throw; }
         }
      }

      #endregion
   }
}
