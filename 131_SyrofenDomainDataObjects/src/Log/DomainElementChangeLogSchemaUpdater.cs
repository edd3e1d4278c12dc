using System;
using System.Collections.Generic;
using Syrofen.Domain.DataObjects.Sqlite;
using Syrofen.SQLite;
using Syrofen.Support.OOP.Data;

namespace Syrofen.Domain.DataObjects.Log
{
  /// <summary>
  /// Handles issues regarding updating the schema of the DomainElementChangeLog (aka. time. study database) defined in the
  /// DomainElementChangeLogSchemaDefinition.
  /// </summary>
  public class DomainElementChangeLogSchemaUpdater
  {
    #region Constructor
    /// <summary>
    /// Creates a new DomainElementChangeLogSchemaUpdater.
    /// </summary>
    public DomainElementChangeLogSchemaUpdater(SQLiteConnection logConnection)
    {
      LogConnection = logConnection;
    }
    #endregion

    /// <summary>
    /// Gets the list of SQL statements needed to bring the change log file up to date with the schema version.
    /// The list will be empty if there are no needed updates.
    /// </summary>
    /// <param name="schemaDefinition"></param>
    /// <returns></returns>
    public IList<string> GetSchemaUpdateSQLStatements(DomainElementChangeLogSchemaDefinition schemaDefinition)
    {
      // Without a connection there is nothing to inspect, so an empty list means no migration is
      // run.
      if (LogConnection == null) return new List<string>();

      if (SchemaNeedsUpdating(schemaDefinition))
      {
        IDictionary<string, string> columns = GetTableColumnsAndTypes("HMIChangeTracking");
        List<string> oldColumnNames = new List<string>(columns.Keys);
        // Both lists start identical and in the same order; after removals and renames, position i
        // in each list refers to the same column, which the INSERT ... SELECT relies on.
        List<string> newOrRenamedColumnNames = new List<string>(columns.Keys); //Assume no new columns

        // Remove all columns that are not in the new schema
        foreach (KeyValuePair<string, string> columnNameType in columns)
        {
          string columnName = columnNameType.Key;
          string type = columnNameType.Value;

          // A column that still matches by name and type is copied unchanged; removing items from
          // the lists is safe here because the loop walks the dictionary, not the lists.
          if (!schemaDefinition.EditsTableContains(columnName, type)) //Is not in new schema;
          {
            if (!schemaDefinition.IsRenamed(columnName)) //If not renamed, remove from both lists
            {
              oldColumnNames.Remove(columnName);
              newOrRenamedColumnNames.Remove(columnName);
            }
            else //If is renamed, keep the old name in the old column names and change to the new column name in new columns list
            {
              // The old name stays in the SELECT list while the new name takes its slot in the
              // INSERT list, so "Action" data lands in "ChangeType".
              newOrRenamedColumnNames[newOrRenamedColumnNames.IndexOf(columnName)] = schemaDefinition.NewColumnNameFor(columnName);
            }
          }
        }

        // From sqlite documentation (http://www.sqlite.org/faq.html):
        /* To add or remove a column, or to change the type of a column in an SQLite database, 
         * create a new table then drop the old one. Copy the data from the old table into the 
         * new one and insert it manually if necessary. */

        string tempTableName = "temp";
        string oldTempColumns = string.Join(", ", oldColumnNames.ToArray());
        string newTempColumns = string.Join(", ", newOrRenamedColumnNames.ToArray()); //Column names, possibly changed

        IList<string> sqlStatements = new List<string>();
        // The order matters: rename first, so that the fresh table can be created under the
        // original name, then copy the rows, then drop the old copy.
        sqlStatements.Add(
          string.Format("ALTER TABLE {0} RENAME TO {1};", "HMIChangeTracking", tempTableName));
        sqlStatements.Add(
          schemaDefinition.GetEditsTable().GetCreateSQL());
        sqlStatements.Add(
          string.Format("INSERT INTO {0} ({1}) SELECT {2} FROM {3};", "HMIChangeTracking", newTempColumns, oldTempColumns, tempTableName));
        sqlStatements.Add(
          string.Format("DROP TABLE {0};", tempTableName));
        return sqlStatements;
      }

      return new List<string>(); // return an empty list (so no updating necessary)
    }

    /// <summary>
    /// Gets the columns and their types in a key/value object.
    /// </summary>
    private IDictionary<string, string> GetTableColumnsAndTypes(string tableName)
    {
      string ddl = SqliteLibrary.GetTableDDL(LogConnection, tableName);
      if (string.IsNullOrEmpty(ddl)) return new Dictionary<string, string>();

      //Trim off the beginning and end of string to get the column names and types
      ddl = ddl.Replace("\r\n", "").Replace("[", "").Replace("]", "");
      // The column list lies between the first '(' and the last ')' of the CREATE statement.
      int start = ddl.IndexOf('(') + 1;
      int length = ddl.LastIndexOf(')') - start;

      //Parse string
      string[] columnNamesAndTypes = ddl.Substring(start, length).Split(new string[] { ", " }, StringSplitOptions.None);
      Dictionary<string, string> columns = new Dictionary<string, string>(columnNamesAndTypes.Length);
      foreach (string item in columnNamesAndTypes)
      {
        string[] columnAndType = item.Trim().Split(' ');
        if (columnAndType.Length >= 2)
          columns.Add(columnAndType[0], columnAndType[1]);
      }

      return columns;
    }

    /// <summary>
    /// Checks the schema version in the change log database versus the passed in schemaDefinition.
    /// </summary>
    private bool SchemaNeedsUpdating(DomainElementChangeLogSchemaDefinition schemaDefinition)
    {
      if (LogConnection == null) return false;

      // Previous change logs stored the schema version in the database; with the advent of the multiuser store not offering secondary
      // tables, the schema version has to be stored in the table with the valid data.
      IList<string> errorMessages = new List<string>();

      //v10.04.04 and older did not have a SchemaVersion table
      //So try to get what we can and only update if necessary
      if (SqliteLibrary.TableExists(LogConnection, "SchemaVersion"))
      {
        string sql = string.Format("SELECT {0} FROM {1} ORDER BY {0} DESC LIMIT 1", "Version", "SchemaVersion");
        object result = SQLiteLibrary.ExecuteDatabaseScalarQuery(sql, LogConnection, null);
        // A version found in the legacy table is moved into the file's own version store, and the
        // legacy table is dropped before the versions are compared.
        if (result is int)
        {
          SQLiteLibrary.SetSchemaVersion(LogConnection, (int)result); //Write Schema Version into table also
          SqliteLibrary.DropTable(LogConnection, "SchemaVersion"); //Drop because only applied to 10.04.04
          return (int)result < schemaDefinition.SchemaVersion;
        }
        else
        {
          // A non-integer value means no update; only an empty legacy table forces a migration.
          return result == null; //If DB didn't have the version in the old SchemaVersion table, just update it
        }
      }
      else
      {
        int? resultTable = SQLiteLibrary.GetSchemaVersion(LogConnection);
        // A missing stored version is treated as outdated, so the migration runs.
        return resultTable == null || resultTable.Value < schemaDefinition.SchemaVersion;
      }
    }

    #region Class Properties
    private SQLiteConnection LogConnection { get; set; }
    #endregion
  }
}
