using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Text;
using Syrofen.Domain.DataObjects.Sqlite;
using Syrofen.Support.Support;
using Syrofen.SQLite;

namespace Syrofen.Domain.DataObjects.Log
{
  /// <summary>
  /// Writes DomainElementChanges (edits) to the dataset's ChangeLog database (time. study).
  /// </summary>
  public class DomainElementChangeLogWriter
  {
    #region Class Fields
    private DbTransaction LogTransaction;

    private string Username;

    /// <summary>
    /// Timestamps in this format sort as text in the same order as they do by time, e.g.
    /// "2020-01-02 03:04:05".
    /// </summary>
    private const string DATETIME_FORMAT = "yyyy-MM-dd HH:mm:ss"; // SQLite Datetime format is a universal format (ISO 8601) YYYY-MM-DD HH:MM:SS.SSS
    private const string SQL_DATETIME_FORMAT = "yyyy-MM-ddTHH:mm:ss"; // SQLite Datetime format is a universal format (ISO 8601) YYYY-MM-DD HH:MM:SS.SSS
    private const string FALSE = "0";
    private const string TRUE = "1";
    #endregion

    private ChangeLogConcreteTypeIDRetriever m_concreteTypeIDRetriever = new ChangeLogConcreteTypeIDRetriever();

    #region Constructors
    public DomainElementChangeLogWriter(IDomainDatabaseContext domainDataSetContext)
    {
      DomainDatabaseContext = domainDataSetContext;
      Enabled = false;
      Username = Environment.UserName;
    }

    #endregion

    #region Disposable Methods
    /// <summary>
    /// Disposes of the CHangeLogDatabase.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
    }

    #endregion

    #region Write Methods

    /// <summary>
    /// Tells the writer what kind of DomainElement the next element ID will be. Should happen before any other Write Method calls.
    /// </summary>
    public void WriteDomainElementTypeLogContext(int elementID, int elementTypeID)
    {
      var concreteElementTypeID = ConcreteTypeIDRetriever.GetConcreteDomainElementTypeID(CurrentDomainDataSet(), elementID, elementTypeID);

      ChangeLogContext.SetDomainElementTypeContext(elementID, concreteElementTypeID);
    }

    private IDomainDataSet CurrentDomainDataSet()
    {
      return DomainDatabaseContext.CurrentDomainDataSet();
    }

    public void WriteTrackingTurnedOff()
    {
      ChangeLogContext.SetDomainElementTypeContext(0, 0);
      // Type context is cleared to element 0 first, so that the row's ElementTypeID comes from
      // this context and not from a stale element.
      SQLWriteDomainElementEdit(0, null, -1, -1, null, "TrackingTurnedOff");
    }

    public void WriteCollectionValueDelete(int domainElementID, int alternativeID, int alternativeTypeID, IDomainElementFieldType domainElementCollectionFieldType)
    {
      SQLWriteDomainElementEdit(domainElementID, domainElementCollectionFieldType.Name, alternativeID, alternativeTypeID, null);
    }

    public void WriteCollectionValueAdd(int domainElementID, int alternativeID, int alternativeTypeID, IDomainElementFieldType domainElementCollectionFieldType)
    {
    }

    /// <summary>
    /// Writes a DomainElement addition (new) edit to the log database.
    /// </summary>
    /// <param name="elementID"></param>
    /// <param name="domainElementTypeID"></param>
    public void WriteDomainElementAdd(int elementID, int domainElementTypeID)
    {
      ChangeLogContext.SetDomainElementTypeContext(elementID, domainElementTypeID);
      SQLWriteDomainElementEdit(elementID, null, -1, -1, null, "Added");
    }

    /// <summary>
    /// Writes a DomainElement removal (delete) edit to the log database.
    /// </summary>
    /// <param name="elementID"></param>
    /// <param name="domainElementTypeID"></param>
    public void WriteDomainElementDelete(int elementID, int domainElementTypeID)
    {
      ChangeLogContext.SetDomainElementTypeContext(elementID, domainElementTypeID);
      SQLWriteDomainElementEdit(elementID, null, -1, -1, null, "Deleted");
    }

    /// <summary>
    /// Writes a DomainElement restore edit to the log database.
    /// </summary>
    /// <param name="elementID"></param>
    /// <param name="domainElementTypeID"></param>
    public void WriteDomainElementRestore(int elementID, int domainElementTypeID)
    {
      ChangeLogContext.SetDomainElementTypeContext(elementID, domainElementTypeID);
      SQLWriteDomainElementEdit(elementID, null, -1, -1, null, "Restored");
    }

    /// <summary>
    /// Writes a Alternative add edit to the log database.
    /// </summary>
    public void WriteAlternativeAdd(int alternativeID, int parentAlternativeID, int alternativeTypeID, bool isChildAlternative)
    {
      ChangeLogContext.SetDomainElementTypeContext(0, 0);
      // A parent ID is logged only for child alternatives; a root alternative is recorded with 0.
      if (!isChildAlternative) parentAlternativeID = 0;

      SQLWriteDomainElementEdit(0, "AlternativeParentID", alternativeID, alternativeTypeID, null, "AlternativeAdded", parentAlternativeID);
    }

    /// <summary>
    /// Writes a Alternative duplicated edit to the log database.
    /// </summary>
    public void WriteAlternativeDuplicated(int alternativeID, int alternativeTypeID, int parentID)
    {
      ChangeLogContext.SetDomainElementTypeContext(0, 0);
      SQLWriteDomainElementEdit(0, "AlternativeParentID", alternativeID, alternativeTypeID, null, "AlternativeDuplicated", parentID);
    }

    /// <summary>
    /// Writes a Alternative deletion (delete) edit to the log database.
    /// </summary>
    public void WriteAlternativeDelete(int alternativeID, int alternativeTypeID)
    {
      ChangeLogContext.SetDomainElementTypeContext(0, 0);
      SQLWriteDomainElementEdit(0, null, alternativeID, alternativeTypeID, null, "AlternativeDeleted");
    }

    /// <summary>
    /// Writes a Alternative restore edit to the log database.
    /// </summary>
    public void WriteAlternativeRestore(int alternativeID, int alternativeTypeID)
    {
      ChangeLogContext.SetDomainElementTypeContext(0, 0);
      SQLWriteDomainElementEdit(0, null, alternativeID, alternativeTypeID, null, "AlternativeRestored");
    }

    /// <summary>
    /// Writes a Alternative merge edit to the log database.
    /// </summary>
    public void WriteAlternativeMerge(int alternativeID, int alternativeTypeID, int parentID)
    {
      ChangeLogContext.SetDomainElementTypeContext(0, 0);
      SQLWriteDomainElementEdit(0, null, alternativeID, alternativeTypeID, null, "AlternativeMerged", parentID);
    }

    /// <summary>
    /// Writes a Alternative parent change edit to the log database.
    /// </summary>
    public void WriteAlternativeParentIDChanged(int alternativeID, int alternativeTypeID, int parentID)
    {
      ChangeLogContext.SetDomainElementTypeContext(0, 0);
      SQLWriteDomainElementEdit(0, "AlternativeParentID", alternativeID, alternativeTypeID, null, "AlternativeParentChanged", parentID);
    }

    /// <summary>
    /// Writes a Alternative modification edit to the log database.
    /// </summary>
    public void WriteAlternativeModified(int alternativeID, int alternativeTypeID, string fieldTypeLabel, object newValue)
    {
      ChangeLogContext.SetDomainElementTypeContext(0, 0);
      const int domainElementID = 0;
      // Alternative edits reuse the alternative columns: the alternative ID goes into
      // AlternativeID and its type into AlternativeTypeID, while ElementID stays 0.
      int fieldTypeID = alternativeID;
      int fieldTypeGroupID = alternativeTypeID;
      SQLWriteDomainElementEdit(domainElementID, fieldTypeLabel, fieldTypeID, fieldTypeGroupID, null, "AlternativeModified", newValue);
    }

    public void WriteDomainElementRestore(HmIDCollection elementIDs, int domainElementTypeID)
    {
      foreach (int elementID in elementIDs)
      {
        WriteDomainElementRestore(elementID, domainElementTypeID);
      }
    }

    /// <summary>
    /// Writes a DomainElement edit to the log database.
    /// </summary>
    public void WriteDomainElementEdit(int domainElementID, int alternativeID, int alternativeTypeID, string fieldTypeLabel, object newValue)
    {
      SQLWriteDomainElementEdit(domainElementID, fieldTypeLabel, alternativeID, alternativeTypeID, null, null, newValue);
    }

    /// <summary>
    /// Writes a DomainElement edit to the log database. The alternative ID is set to -1
    /// </summary>
    /// <param name="domainElementID">The element that was edited</param>
    /// <param name="domainElementTypeID">The new type of element - can be null if not going to change!</param>
    /// <param name="fieldTypeLabel">The display name of the field type</param>
    /// <param name="newValue">The new value of the field type</param>
    public void WriteDomainElementEditNoAlternative(int domainElementID, int? domainElementTypeID, string fieldTypeLabel, object newValue)
    {
      if (domainElementTypeID.HasValue) ChangeLogContext.SetDomainElementTypeContext(domainElementID, domainElementTypeID.Value);
      // With no type ID given, the previous context is kept; ElementTypeID is logged as -1 unless
      // that context was set for this same element.
      SQLWriteDomainElementEdit(domainElementID, fieldTypeLabel, -1, -1, null, null, newValue);
    }

    public void WriteDomainElementEditCollection(int domainElementID, int alternativeID, int alternativeTypeID, IDomainElementFieldType domainElementCollectionFieldType, string fieldTypeLabel)
    {
      SQLWriteDomainElementEdit(domainElementID, fieldTypeLabel, alternativeID, alternativeTypeID, domainElementCollectionFieldType, null);
    }

    /// <summary>
    /// Wrtites a DomainElement Global Edit (Copy / Paste) to the log database.
    /// </summary>
    public void WriteDomainElementGlobalEdit(int alternativeID, int alternativeTypeID, string fieldType, Dictionary<int, object> elementIDNewValueDictionary)
    {
      WriteGlobalEdit(alternativeID, alternativeTypeID, fieldType, elementIDNewValueDictionary);
    }

    /// <summary>
    /// Wrtites a DomainElement Collection Field Global Edit (Copy / Paste) to the log database.
    /// </summary>
    public void WriteCollectionFieldGlobalEdit(int alternativeID, int alternativeTypeID, IDomainElementFieldType domainElementCollectionFieldType, string fieldType, IList<int> elementIDs, object value)
    {
      Dictionary<int, object> elementIDNewValueDictionary = new Dictionary<int, object>(elementIDs.Count);
      // Duplicate IDs in the list collapse into one entry, so each element is logged once.
      foreach (int elementID in elementIDs)
        elementIDNewValueDictionary[elementID] = value;
      WriteGlobalEdit(alternativeID, alternativeTypeID, fieldType, elementIDNewValueDictionary, domainElementCollectionFieldType);
    }

    /// <summary>
    /// Commits the open SQL transaction (used by the time study database)
    /// </summary>
    public void CommitSQLTransaction()
    {
      DomainDatabaseContext.Flush();
    }

    #endregion

    #region Class Properties
    /// <summary>
    /// The CurrentContext describes the series of edits for use in time study
    /// </summary>
    public Guid? CurrentContext { get; set; }

    /// <summary>
    /// Whether any log action are written to the log database
    /// </summary>
    public bool Enabled { get; set; }

    public string User
    {
      get
      {
        return Username;
      }
      set
      {
        if (String.IsNullOrEmpty(value))
        {
          Username = Environment.UserName;
          return;
        }

        Username = value;
      }
    }
    #endregion



    #region Privates

    private void DisposeLogTransaction()
    {
      DomainDatabaseContext.Flush();
    }

    /// <summary>
    /// Disposes of the CHangeLogDatabase. Can be called directly or by the Dipose method.
    /// </summary>
    private void Dispose(bool disposing)
    {
      DisposeLogTransaction();
      CurrentContext = null;
    }


    /// <summary>
    /// Handles the grunt of writing a global edit (copy / paste)
    /// </summary>
    private void WriteGlobalEdit(int alternativeID, int alternativeTypeID, string fieldType, Dictionary<int, object> elementIDNewValueDictionary, IDomainElementFieldType domainElementCollectionFieldType = null)
    {
      foreach (KeyValuePair<int, object> kvp in elementIDNewValueDictionary)
      {
        int elementID = kvp.Key;
        // The type of the previous element is reused for every element, so all elements in a
        // global edit must share one type, and a context must already be set or Value will throw.
        ChangeLogContext.UpdateDomainElementTypeContext(elementID);
        object newValue = kvp.Value;
        SQLWriteDomainElementEdit(elementID, fieldType, alternativeID, alternativeTypeID, null, null, newValue);
      }
    }


    /// <summary>
    /// Creates a SQL Transaction of the Log Database.
    /// </summary>
    private void InitializeLogDatabase(string databasePath)
    {
      LogTransaction = LogConnection.BeginTransaction();
    }

    /// <summary>
    /// Writes to the log database the given edit info.
    /// </summary>
    private void SQLWriteDomainElementEdit(int domainElementID, string fieldTypeLabel = null, int alternativeID = -1, int alternativeTypeID = -1, IDomainElementFieldType domainElementCollectionFieldType = null, string action = null, object newValue = null)
    {
      if (action == null) action = "Modified";

      if (ReadyToWrite()) //Only write if element is supposed to be written and a log DB is open
      {
        WriteToLogDatabase("HMIChangeTracking", CreateColumnValueDictionary(domainElementID, fieldTypeLabel, alternativeID, alternativeTypeID, action, newValue));
      }
    }

    private void WriteToLogDatabase(string tableName, Dictionary<string, string> sqlRowValues)
    {
      // An empty row would produce invalid SQL, so nothing is written.
      if (sqlRowValues == null || sqlRowValues.Count == 0) return;

      StringBuilder sqlInsertCommand = new StringBuilder(256);
      sqlInsertCommand.AppendFormat("INSERT INTO {0} (", tableName);
      string[] columnNames = new string[sqlRowValues.Count];
      // Keys and Values of the same unchanged Dictionary enumerate in matching order, so column i
      // pairs with parameter @p i.
      sqlRowValues.Keys.CopyTo(columnNames, 0);
      sqlInsertCommand.Append(String.Join(", ", columnNames));
      sqlInsertCommand.Append(") VALUES (");

      string[] columnValues = new string[sqlRowValues.Count];
      sqlRowValues.Values.CopyTo(columnValues, 0);

      string[] parameterNames = new string[columnValues.Length];
      for (int i = 0; i < columnValues.Length; ++i)
      {
        parameterNames[i] = "@p" + i.ToString(CultureInfo.InvariantCulture);
      }

      sqlInsertCommand.Append(String.Join(", ", parameterNames));
      sqlInsertCommand.Append(");");

      using (SQLiteCommand command = new SQLiteCommand(sqlInsertCommand.ToString(), LogConnection))
      {
        for (int i = 0; i < columnValues.Length; ++i)
        {
          DbParameter parameter = command.CreateParameter();
          parameter.ParameterName = parameterNames[i];
          parameter.Value = ParameterValueFromSQLString(columnValues[i]);
          command.Parameters.Add(parameter);
        }
        command.ExecuteNonQuery();
      }
    }

    /// <summary>
    /// Converts a value produced by CreateSQLString into the value bound to the insert command.
    /// </summary>
    private static object ParameterValueFromSQLString(string sqlString)
    {
      if (sqlString == null || sqlString == "NULL") return DBNull.Value;
      // Single quotes added by CreateSQLString are stripped, so a value is bound as text and not
      // as SQL; for example "'abc'" binds abc.
      if (sqlString.Length > 1 && sqlString[0] == '\'' && sqlString[sqlString.Length - 1] == '\'')
        return sqlString.Substring(1, sqlString.Length - 2);
      long number;
      // Unquoted whole numbers bind as long so that INTEGER columns get numbers; booleans arrive
      // here as "0" or "1".
      if (long.TryParse(sqlString, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
        return number;
      return sqlString;
    }

    /// <summary>
    /// Tells whether the database is ready to write to, i.e. changelogging is enabled and a log db is connected
    /// </summary>
    private bool ReadyToWrite()
    {
      return Enabled && LogConnection != null;
    }

    /// <summary>
    /// Creates a Dictionary (key/value) of the column names and values used in the TimeDatabase corresponding to the parameters for this function
    /// </summary>
    private Dictionary<string, string> CreateColumnValueDictionary(int domainElementID, string fieldTypeLabel, int alternativeID, int alternativeTypeID, string action, object newValue)
    {
      Dictionary<string, string> columnNameEditedValueDictionary = new Dictionary<string, string>();

      // The element type is reported only if the context was set for this same element; otherwise
      // -1 is written.
      var elementTypeID = ChangeLogContext.GetDomainElementTypeID(domainElementID);
      int concreteDomainTypeID = elementTypeID.HasValue ? elementTypeID.Value : -1;

      // The timestamp is an integer epoch value and binds as a number, not as the text DATETIME
      // format above.
      columnNameEditedValueDictionary["TimeStamp"] = CreateSQLString(SqliteLibrary.DateTimeToUnixEpoch(DateTime.UtcNow));
      columnNameEditedValueDictionary["User"] = CreateSQLString(User);
      columnNameEditedValueDictionary["ChangeType"] = CreateSQLString(action);
      columnNameEditedValueDictionary["ElementID"] = CreateSQLString(domainElementID);
      columnNameEditedValueDictionary["ElementTypeID"] = CreateSQLString(concreteDomainTypeID);
      columnNameEditedValueDictionary["AlternativeID"] = CreateSQLString(alternativeID);
      columnNameEditedValueDictionary["AlternativeTypeID"] = CreateSQLString(alternativeTypeID);
      columnNameEditedValueDictionary["Field"] = CreateSQLString(fieldTypeLabel);
      // No type check is done: any value, including an int or a bool, is stored through ToString
      // as text, and byte arrays are stored as NULL.
      columnNameEditedValueDictionary["NewValue"] = CreateSQLString(newValue, false);
      columnNameEditedValueDictionary["ScenarioID"] = CreateSQLString(ActiveScenarioID());
      if (CurrentContext.HasValue)
        columnNameEditedValueDictionary["Context"] = CreateSQLString(CurrentContext);

      return columnNameEditedValueDictionary;
    }

    private int ActiveScenarioID()
    {
      return CurrentDomainDataSet().ScenarioManager.ActiveScenarioID; //Normally 0 unless time study is active
    }

    /// <summary>
    /// Translates the passed in value to a string in proper SQL format for the log database.
    /// </summary>
    private string CreateSQLString(object value)
    {
      return CreateSQLString(value, true);
    }

    /// <summary>
    /// Translates the passed in value to a string in proper SQL format for the log database.
    /// </summary>
    private string CreateSQLString(object value, bool checkObjectType)
    {
      string sqlString = "NULL";

      if (!checkObjectType)
      {
        if (value == null || value is byte[])
          return sqlString;

        return CreateSQLString(value.ToString());
      }

      if (value is string)
      {
        // An empty string becomes NULL, not ''.
        if (!value.Equals(string.Empty))
        {
          sqlString = String.Format("'{0}'", value);
        }
      }
      else if (value is int)
      {
        // Zero and negative ints become NULL, so IDs of 0 or -1 (used above for "none") are stored
        // as NULL.
        if ((int)value > 0) // all our data are >= 0
        {
          sqlString = value.ToString();
        }
      }
      else if (value is IDomainElementFieldType)
      {
        sqlString = CreateSQLString(((IDomainElementFieldType)value).Name);
      }
      else if (value is FilterContextCollection)
      {
        sqlString = CreateSQLString(((FilterContextCollection)value).AdditionalFilterSQL);
      }
      else if (value is DateTime)
      {
        DateTime dateTimeValue = (DateTime)value;
        // Dates are converted to UTC before formatting; an Unspecified kind is treated as local
        // time.
        dateTimeValue = dateTimeValue.ToUniversalTime();
        sqlString = CreateSQLString(dateTimeValue.ToString(DATETIME_FORMAT));
      }
      else if (value is bool)
      {
        sqlString = (bool)value ? TRUE : FALSE;
      }
      else if (value != null)
      {
        sqlString = CreateSQLString(value.ToString());
      }

      return sqlString;
    }

    /// <summary>
    /// Returns the rows affectd by the operation
    /// </summary>
    private int ExecuteNonQuerySQL(string sql)
    {
      int rowsAffected = 0;

      using (SQLiteCommand command = new SQLiteCommand(sql, LogConnection))
      {
        rowsAffected = command.ExecuteNonQuery();
      }
      return rowsAffected;
    }

    /// <summary>
    /// Returns the id of the first column, -1 if nothing was selected.
    /// </summary>
    private int ExecuteScalarSQL(string sql)
    {
      using (SQLiteCommand command = new SQLiteCommand(sql, LogConnection))
      {
        object result = command.ExecuteScalar();
        if (result is DBNull) return -1;

        return Convert.ToInt32(result);
      }
    }
    #endregion

    #region Class Properties
    private IDomainDatabaseContext DomainDatabaseContext { get; set; }

    private SQLiteConnection LogConnection
    {
      get { return DomainDatabaseContext.CurrentDbConnection() as SQLiteConnection; }
    }
    #endregion

    private struct ChangeLogContext
    {
      public static int? GetDomainElementTypeID(int? elementID)
      {
        // elementID must not be null, since Value is read without a check.
        if (IsDomainElementTypeIDConsistent(elementID.Value))
        {
          return DomainElementTypeID;
        }

        return null;
      }

      /// <summary>
      /// These are static, so the context is shared by every writer instance in the process, not
      /// held per writer.
      /// </summary>
      private static int? DomainElementTypeID { get; set; }
      private static int ElementID { get; set; }

      public static bool IsDomainElementTypeIDConsistent(int elementID)
      {
        return elementID == ElementID;
      }

      public static void SetDomainElementTypeContext(int elementID, int elementTypeID)
      {
        ElementID = elementID;
        DomainElementTypeID = elementTypeID;
      }

      public static void UpdateDomainElementTypeContext(int elementID)
      {
        // used by global edit; where the edit will occur on multiple input objects (pipes, flanges, etc)
        SetDomainElementTypeContext(elementID, DomainElementTypeID.Value);
      }
    }

    private ChangeLogConcreteTypeIDRetriever ConcreteTypeIDRetriever
    {
      get { return m_concreteTypeIDRetriever; }
    }
  }
}
