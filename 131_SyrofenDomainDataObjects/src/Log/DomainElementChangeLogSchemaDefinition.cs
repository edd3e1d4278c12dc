/*
 * Describes the SQLite change log as a HMIChangeTracking table with an autoincrement ID and eleven
 * NOT NULL columns, plus a separate ExtendedEdits column set of labels. Only HMIChangeTracking is
 * registered in Tables; ExtendedEdits only widens the in-memory DataTable built by
 * NewChangeLogDataSet. The constructor body turns the registered HMIChangeTracking definition into
 * a map from column name to trimmed type. With IsRenamed and NewColumnNameFor, that map lets the
 * schema updater decide which existing columns are kept, renamed or dropped when it rebuilds an
 * older log table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Syrofen.Support.Support;
using System.Globalization;
using Syrofen.Support.OOP.Data;
using Syrofen.Support.OOP.Data.Database;
using Syrofen.SQLite;
using Syrofen.Support.OOP.FileSystem;

namespace Syrofen.Domain.DataObjects.Log
{
  /// <summary>
  /// Defines the schema of the file used to log all DomainElement edits of
  /// a <see cref="IDomainDataSet"/>. Includes the schema version in the SchemaVersion table.
  /// </summary>
  public class DomainElementChangeLogSchemaDefinition : SchemaDefinitionBase
  {
    #region Static Class Members

    /// <summary>
    /// The updater rebuilds the table when the stored version is lower than this value, so it must
    /// rise whenever the HMIChangeTracking columns change.
    /// </summary>
    private const int SCHEMA_VERSION = 4; // Version 4: Renamed "Action" Column to "ChangeType"

    #endregion

    #region Constructor

    public DomainElementChangeLogSchemaDefinition()
    {
      // Reads the HMIChangeTracking definition through GetTable, so the tables must already be
      // registered when the constructor body runs.
      InitializeCoreEditTableColumnTypes();
    }

    #endregion

    #region Class Properties

    /// <summary>
    /// Kept out of Tables, so these label columns are never created in the database file; they
    /// exist only in DataTables built with extended columns.
    /// </summary>
    private DatabaseTable ExtendedEditsTable { get; set; }
    /// <summary>
    /// Maps each column name to its SQL type with the leading space trimmed, e.g. "TimeStamp" to
    /// "DATETIME".
    /// </summary>
    private IDictionary<string, string> CoreEditTableColumnTypes { get; set; }

    #endregion

    #region HMIChangeTracking Table Methods

    /// <summary>
    /// Gets the HMIChangeTracking table
    /// </summary>
    public DatabaseTable GetEditsTable()
    {
      return GetTable("HMIChangeTracking");
    }

    #endregion

    #region SchemaVersion Table Methods

    public DatabaseTable GetSchemaVersionTable()
    {
      return GetTable("SchemaVersion");
    }

    #endregion

    #region Other Methods

    ///<summary>
    /// Tells whether the table defined by this object has a specified column
    ///</summary>
    public bool EditsTableContains(string name, string type)
    {
      // Name and type must both match, so a column kept under another type counts as absent. For
      // example, ("ElementID", "INTEGER") is true and ("ElementID", "TEXT") is false. The type
      // passed in must have no leading space.
      return CoreEditTableColumnTypes.ContainsKey(name) &&
        CoreEditTableColumnTypes[name] == type;
    }

    ///<summary>
    /// Creates a ChangeLog <see cref="DataSet"/> holding a HMIChangeTracking <see cref="DataTable"/> 
    ///</summary>
    public DataSet NewChangeLogDataSet()
    {
      DataSet changeLog = new DataSet("ChangeLog");
      changeLog.Locale = CultureInfo.InvariantCulture;

      DataTable changeLogTable = NewChangeLogDataTable();
      changeLog.Tables.Add(changeLogTable);
      return changeLog;
    }

    /// <summary>
    /// Gets the list of SQL statements required to bring the DomainElementChangeLogDatabase to the version in the passed in SchemaDefinition.
    /// </summary>
    public override IList<string> GetSchemaUpdateSQLStatements(int version, FilePath databasePath)
    {
      // Although it only returns statements, the updater may write the stored schema version and
      // drop an old SchemaVersion table over this connection while deciding whether an update is
      // needed.
      using (SQLiteConnection connection = new SQLiteConnection(databasePath.GetFullPath()))
      {
        connection.Open();
        try
        {
          DomainElementChangeLogSchemaUpdater schemaUpdater = new DomainElementChangeLogSchemaUpdater(connection);
          return schemaUpdater.GetSchemaUpdateSQLStatements(this);
        }
        finally
        {
          connection.Close();
        }
      }
    }

    /// <summary>
    /// Gets a DataTable containing only the HMIChangeTracking columns.
    /// </summary>
    public DataTable GetEditsDataTable()
    {
      DataTable changeLogTable = new DataTable("HMIChangeTracking");
      changeLogTable.Locale = CultureInfo.InvariantCulture;
      // Passes false, so only the core HMIChangeTracking columns are added and the label columns
      // are left out.
      ConfigureDataTable(changeLogTable, false);
      return changeLogTable;
    }

    public bool IsRenamed(string columnName)
    {
      // Only the old "Action" column counts as renamed, and the comparison is case-sensitive.
      if (columnName == "Action") return true;
      return false;
    }

    public string NewColumnNameFor(string columnName)
    {
      // Any other name comes back unchanged, so every surviving column can be mapped through this
      // method.
      if (columnName == "Action") return "ChangeType";
      return columnName;
    }

    #endregion

    public override int SchemaVersion
    {
      get { return SCHEMA_VERSION; }
    }

    #region Privates

    protected override void InitializeTables()
    {
      // Only the edits table joins Tables; ExtendedEdits is stored on the side so its columns
      // never reach the database.
      Tables.Add(NewEditsTable());
      ExtendedEditsTable = NewExtendedEdits();
    }

    private DatabaseTable NewEditsTable()
    {
      DatabaseTable t = new DatabaseTable("HMIChangeTracking");
      t.AddPrimaryKeyColumn("ID", KeyType.IntegerAutoIncrement);
      // Type strings carry a leading space. TypeFromSQLTypeString matches it literally, and
      // InitializeCoreEditTableColumnTypes trims it away.
      t.AddColumn("TimeStamp", " DATETIME", DatabaseFieldOptions.NotNull);
      t.AddColumn("ChangeType", " TEXT", DatabaseFieldOptions.NotNull); //"Action" was renamed to "ChangeType" in Schema Version 4
      t.AddColumn("User", " TEXT", DatabaseFieldOptions.NotNull);
      t.AddColumn("ElementTypeID", " INTEGER", DatabaseFieldOptions.NotNull);
      t.AddColumn("ElementID", " INTEGER", DatabaseFieldOptions.NotNull);
      t.AddColumn("Field", " TEXT", DatabaseFieldOptions.NotNull);
      t.AddColumn("NewValue", " TEXT", DatabaseFieldOptions.NotNull);
      t.AddColumn("Context", " TEXT", DatabaseFieldOptions.NotNull);
      t.AddColumn("ScenarioID", " INTEGER", DatabaseFieldOptions.NotNull);
      t.AddColumn("AlternativeTypeID", " INTEGER", DatabaseFieldOptions.NotNull);
      t.AddColumn("AlternativeID", " INTEGER", DatabaseFieldOptions.NotNull);

      return t;
    }
    
    private DatabaseTable NewExtendedEdits()
    {
      DatabaseTable t = new DatabaseTable("ExtendedEdits");

      t.AddColumn("ElementLabel", " TEXT", DatabaseFieldOptions.NotNull);
      t.AddColumn("ScenarioLabel", " TEXT", DatabaseFieldOptions.NotNull);
      t.AddColumn("ElementTypeLabel", " TEXT", DatabaseFieldOptions.NotNull);
      t.AddColumn("AlternativeTypeLabel", " TEXT", DatabaseFieldOptions.NotNull);
      t.AddColumn("AlternativeLabel", " TEXT", DatabaseFieldOptions.NotNull);
      t.AddColumn("FieldLabel", " TEXT", DatabaseFieldOptions.NotNull);
      t.AddColumn("SmartLabel", " TEXT", DatabaseFieldOptions.NotNull);
      t.AddColumn("ContextLabel", " TEXT", DatabaseFieldOptions.NotNull);

      return t;
    }
    
    /// <summary>
    /// Creates a DataTable with only the columns of the Change Log.
    /// </summary>
    private DataTable NewChangeLogDataTable()
    {
      DataTable changeLogTable = new DataTable("HMIChangeTracking");
      changeLogTable.Locale = CultureInfo.InvariantCulture;
      ConfigureDataTable(changeLogTable, true);
      return changeLogTable;
    }

    /// <summary>
    /// Configures the DataTable passed in with the column and data types in the DatabaseTable class.
    /// If addExtendedColumns is set, add additional columns for ease of reading
    /// </summary>
    /// <param name="dt"></param>
    /// <param name="addExtendedColumns"></param>
    private void ConfigureDataTable(DataTable dt, bool addExtendedColumns)
    {
      // DataTable columns follow definition order: core columns first, then the extended label
      // columns when requested.
      DatabaseTable table = GetTable("HMIChangeTracking");

      for (int i = 0; i < table.Columns.Count; ++i)
      {
        string columnName = table.Columns[i].FieldName;
        string typeOfColumn = table.Columns[i].DataType;
        Type type = TypeFromSQLTypeString(typeOfColumn);

        dt.Columns.Add(new DataColumn(columnName, type));
        // Captions are looked up under "changelog_" plus the lower-cased column name, e.g.
        // "ElementTypeID" becomes "changelog_elementtypeid".
        dt.Columns[dt.Columns.Count - 1].Caption =
          TextManager.Current["changelog_" + columnName.ToLowerInvariant()];
      }
      if (addExtendedColumns)
      {
        for (int i = 0; i < ExtendedEditsTable.Columns.Count; ++i)
        {
          string columnName = ExtendedEditsTable.Columns[i].FieldName;
          string typeOfColumn = ExtendedEditsTable.Columns[i].DataType;
          Type type = TypeFromSQLTypeString(typeOfColumn);

          dt.Columns.Add(new DataColumn(columnName, type));
          dt.Columns[dt.Columns.Count - 1].Caption =
            TextManager.Current["changelog_" + columnName.ToLowerInvariant()];
        }
      }
    }

    private Type TypeFromSQLTypeString(string sqlType)
    {
      Type type;
      switch (sqlType)
      {
        case " DATETIME":
          type = typeof(DateTime);
          break;
        case " INTEGER":
          // INTEGER maps to Int32, not Int64.
          type = typeof(Int32);
          break;
        case " BOOLEAN":
          type = typeof(bool);
          break;
        case " TEXT":
          type = typeof(string);
          break;
        default:
          // Unrecognised strings yield null; every column added with AddColumn in this class uses
          // DATETIME, TEXT or INTEGER.
          type = null;
          break;
      }

      return type;
    }

    private void InitializeCoreEditTableColumnTypes()
    {
      DatabaseTable tableDefinition = GetTable("HMIChangeTracking");
      CoreEditTableColumnTypes = new Dictionary<string, string>(tableDefinition.Columns.Count);
      for (int i = 0; i < tableDefinition.Columns.Count; ++i)
      {
        // Uses indexer assignment, so a repeated field name would keep the last type instead of
        // throwing.
        CoreEditTableColumnTypes[tableDefinition.Columns[i].FieldName] =
          tableDefinition.Columns[i].DataType.Trim();
      }
    }
    #endregion
  }
}
