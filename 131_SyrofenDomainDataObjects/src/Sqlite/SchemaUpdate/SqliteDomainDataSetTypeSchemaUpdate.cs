/*
 * Adds the new fields of a domain dataset type to the SQLite table named after that type.
 * ApplyChanges gathers column and foreign-key DDL for each added field, leaving out non-binary
 * collections. It then either creates the table with all of them or, if the table exists, issues
 * one ALTER TABLE per field. Deleted and modified fields are left alone.
 */
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Sqlite.SchemaUpdate
{
   public class SqliteDomainDataSetTypeSchemaUpdate : SqliteSchemaUpdaterBase
   {
      #region Methods

      public void ApplyChanges(SchemaVersion schemaVersion)
      {
         var ddlScripts = new List<StringBuilder>();
         // alterCommands and relationships are filled in pairs, with an empty relationship builder
         // for fields without a reference, so index i in both lists refers to the same field.
         var alterCommands = new List<StringBuilder>();
         var relationships = new List<StringBuilder>();

         string tableName = GetDomainDataSetTableName(DataConnection.DomainDataSetTypeDataBroker.GetName(DomainDataSetTypeID));
         foreach (MetaDataCache.DomainDataSetFieldTypeRow dataRow in schemaVersion.MetaDataCache.DomainDataSetFieldType.Rows)
         {
            switch (dataRow.RowState)
            {
               case DataRowState.Added:

                  MetaDataCache.FieldTypeRow fieldRow = dataRow.FieldTypeRow;
                  var fieldType = (FieldDataType) fieldRow.FieldDataType;
                  // don't support collections
                  if ((fieldType != FieldDataType.Collection) || fieldRow.IsSerializedAsBinary)
                  {
                     var alterCommand = new StringBuilder();
                     alterCommands.Add(alterCommand);
                     AddDdlForField(alterCommand, dataRow.Name, fieldRow);

                     var fieldConstraint = new StringBuilder();
                     relationships.Add(fieldConstraint);
                     if (fieldType == FieldDataType.Referenced)
                     { AddDdlForReferencedField(fieldConstraint, dataRow.Name, fieldRow, true); }
                  }
                  break;

               case DataRowState.Deleted:

               case DataRowState.Modified:
                  break;
            }
         }

         // A sub-schema with no new fields neither creates nor alters the table; any other schema
         // still creates a missing table even when there are no fields.
         if(IsSubSchema() && (alterCommands.Count==0))
         { return; }

         if (!SqliteLibrary.TableExists(Connection, tableName))
         {
            ddlScripts.Add(new StringBuilder());
            ddlScripts[0].Append(string.Format(CultureInfo.InvariantCulture, 
               "CREATE TABLE `{0}` (DomainDataSetID INTEGER PRIMARY KEY NOT NULL, ", tableName));
            foreach (StringBuilder fieldScript in alterCommands)
            { ddlScripts[0].Append(fieldScript.ToString()); }

            // The closing foreign key and ")" go into the last relationship builder, adding one
            // when there are no fields, so the CREATE ends after all columns and constraints.
            if (relationships.Count == 0)
            { relationships.Add(new StringBuilder()); }

            // let's send the last one along with the relationship
            relationships[relationships.Count - 1].Append(string.Format(CultureInfo.InvariantCulture,
               "CONSTRAINT `HMIDomainDataSet_{0}_FK1` FOREIGN KEY (DomainDataSetID) REFERENCES `HMIDomainDataSet` (DomainDataSetID) ON DELETE CASCADE);", 
               tableName));

            foreach (StringBuilder fieldScript in relationships)
            { ddlScripts[0].Append(fieldScript.ToString()); }
         }
         else if (alterCommands.Count > 0)
         {
            for (int i = 0; i < alterCommands.Count; ++i)
            {
               StringBuilder alterCommand = alterCommands[i];
               StringBuilder relationship = relationships[i];
               // Drops the trailing ", " so each ALTER holds one column definition followed by its
               // optional reference clause.
               alterCommand.Remove(alterCommand.Length - ", ".Length, ", ".Length);
               ddlScripts.Add(new StringBuilder());
               ddlScripts[ddlScripts.Count - 1].Append(string.Format(CultureInfo.InvariantCulture,
                  "ALTER TABLE `{0}` ADD {1} {2};", tableName,
                  alterCommand.ToString(), relationship.ToString()));
            }
         }

         ExecuteDdlScripts(ddlScripts);
      }

      #endregion

      #region Constructor

      public SqliteDomainDataSetTypeSchemaUpdate(ISqliteDataConnection connection, int domainDataSetTypeID)
      : base(connection, domainDataSetTypeID)
      { }

      #endregion

      #region (static) Method

      /// <summary>
      /// The table name is the type name itself, unchanged.
      /// </summary>
      public static string GetDomainDataSetTableName(string domainDataSetTypeName)
      { return domainDataSetTypeName; }

      #endregion
   }
}
