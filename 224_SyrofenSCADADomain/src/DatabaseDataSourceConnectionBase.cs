/*
 * Signal reads follow one path. A statement taken from the data source first gets its quoting and
 * its table and field names (FillPlaceholders), then the requested signals, then the time range.
 * ExecuteSelectStatement then opens the connection when needed and fills a DataSet through the
 * subclass's adapter. SetDatabaseDataSource must be called before the statement and signal
 * methods, since they read DatabaseDataSource. Failures are reported through HandleError or
 * HandleWarning and turn into empty or default results instead of exceptions. The signals found in
 * the source stay cached until ResetAvailableSignalsCache.
 */
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Syrofen.SCADA.Domain
{
   /// <summary>
   /// The root of the database connections. It keeps the connection string (built from the data source
   /// path, or given by the user where the subclass builds none), opens the ADO.NET connection that the
   /// subclass makes, lists tables and columns through the subclass's schema queries, and reads signals
   /// by filling the SQLConstants statements, or the data source's own statements, with the data
   /// source's table, fields, requested signals and time range.
   /// </summary>
   public abstract class DatabaseDataSourceConnectionBase : DataSourceConnectionBase, IDatabaseDataSourceConnection
   {
      #region Fields

      /// <summary>
      /// Kept when RebuildConnectionString builds nothing, so a string the user set survives a
      /// change of DataSourcePath.
      /// </summary>
      protected string m_connectionString;
      /// <summary>
      /// Null while closed. OpenImpl sets it, and DisposeDbConnection clears it before disposing.
      /// </summary>
      private IDbConnection m_dbConnection;
      /// <summary>
      /// Null until ReadSignalsPresentInSource first runs. ResetAvailableSignalsCache sets it back
      /// to null so that the next call queries the source again.
      /// </summary>
      private List<ScadaSignal> m_availableSignalsCache;
      /// <summary>
      /// Null means unset: the matching property then falls back to the subclass's default, so
      /// setting null restores the default. The same holds for the three fields below.
      /// </summary>
      private string m_dateTimeSQLPrefix;
      private string m_dateTimeSQLSuffix;
      private string m_fieldNameSQLPrefix;
      private string m_fieldNameSQLSuffix;

      #endregion Fields

      #region Constructor(s)

      /// <summary>
      /// Initializes a new instance with the path that file-based subclasses build their connection
      /// string from.
      /// </summary>
      public DatabaseDataSourceConnectionBase(string dataSourcePath)
      {
         DataSourcePath = dataSourcePath;
         m_connectionString = string.Empty;
         // A virtual call in a constructor: the subclass's BuildConnectionString runs before the
         // subclass's constructor body has run.
         RebuildConnectionString();
      }

      #endregion Constructor(s)

      #region Abstract Members

      /// <summary>
      /// Makes the provider's connection; OpenImpl opens it and keeps it in m_dbConnection until it
      /// is closed.
      /// </summary>
      protected abstract IDbConnection NewDbConnection();

      /// <summary>
      /// ExecuteSelectStatement disposes the returned adapter when it implements IDisposable.
      /// </summary>
      protected abstract IDbDataAdapter NewDbDataAdapter(string selectCommandText);

      /// <summary>
      /// The rows must have a TABLE_NAME column, which GetAvailableTableNames reads.
      /// </summary>
      protected abstract DataTable GetTables();

      /// <summary>
      /// The rows must have a COLUMN_NAME column; each row is also passed to
      /// GetColumnDataTypeFromSchemaDataRow.
      /// </summary>
      protected abstract DataTable GetColumns(string tableName);

      protected abstract ColumnDataType GetColumnDataTypeFromSchemaDataRow(DataRow schemaDataRow);

      /// <summary>
      /// The connection string for DataSourcePath; empty where the user gives the whole string.
      /// </summary>
      protected abstract string BuildConnectionString();

      /// <summary>
      /// Used while DateTimeSQLPrefix has no value set; the three defaults below do the same for
      /// their own properties.
      /// </summary>
      protected abstract string DefaultDateTimeSQLPrefix { get; }

      protected abstract string DefaultDateTimeSQLSuffix { get; }

      protected abstract string DefaultFieldNameSQLPrefix { get; }

      protected abstract string DefaultFieldNameSQLSuffix { get; }

      #endregion Abstract Members

      #region Properties

      public string DataSourcePath { get; set; }

      /// <summary>
      /// The setter replaces the string outright. A later RebuildConnectionString overwrites it
      /// only when the subclass builds a non-empty string.
      /// </summary>
      public virtual string ConnectionString
      {
         get { return m_connectionString; }
         set { m_connectionString = value; }
      }

      /// <summary>
      /// The quoting of date literals and field names: the subclass's default until one is set.
      /// </summary>
      public string DateTimeSQLPrefix
      {
         get { return m_dateTimeSQLPrefix ?? DefaultDateTimeSQLPrefix; }
         set { m_dateTimeSQLPrefix = value; }
      }

      public string DateTimeSQLSuffix
      {
         get { return m_dateTimeSQLSuffix ?? DefaultDateTimeSQLSuffix; }
         set { m_dateTimeSQLSuffix = value; }
      }

      public string FieldNameSQLPrefix
      {
         get { return m_fieldNameSQLPrefix ?? DefaultFieldNameSQLPrefix; }
         set { m_fieldNameSQLPrefix = value; }
      }

      public string FieldNameSQLSuffix
      {
         get { return m_fieldNameSQLSuffix ?? DefaultFieldNameSQLSuffix; }
         set { m_fieldNameSQLSuffix = value; }
      }

      public override bool IsOpen
      {
         // A connection that exists but is not in the Open state counts as closed, so the readers
         // call Open again.
         get { return m_dbConnection != null && m_dbConnection.State == ConnectionState.Open; }
      }

      /// <summary>
      /// The format of the date literals that the statements' time range is written with.
      /// </summary>
      protected virtual string DateTimeFormatterString
      {
         // A 24-hour clock to the second, written with invariant-culture digits. The property is
         // virtual, so a subclass can give another format.
         get { return "yyyy-MM-dd HH:mm:ss"; }
      }

      protected IDbConnection DbConnection
      {
         get { return m_dbConnection; }
      }

      /// <summary>
      /// The data source whose table, fields and statements this connection reads with.
      /// </summary>
      protected DatabaseDataSource DatabaseDataSource { get; private set; }

      /// <summary>
      /// Chooses between the two table layouts: one column per signal, or one value per row with
      /// name and value columns. Every statement and read below branches on it. It dereferences
      /// DatabaseDataSource, so it needs SetDatabaseDataSource first.
      /// </summary>
      private bool IsMultipleValuesPerRow
      {
         get { return DatabaseDataSource.SourceFormat == DatabaseDataSourceFormat.MultipleValuesPerRow; }
      }

      #endregion Properties

      #region Public Methods

      public void RebuildConnectionString()
      {
         // A connection whose string the user gives builds none and keeps the user's.
         string connectionString = BuildConnectionString();
         if (!string.IsNullOrEmpty(connectionString))
         {
            m_connectionString = connectionString;
         }
      }

      public virtual IEnumerable<string> GetAvailableTableNames()
      {
         List<string> tableNames = new List<string>();
         try
         {
            // Checking IsOpen first avoids opening twice. If opening fails, the list comes back
            // empty.
            if (IsOpen || Open())
            {
               foreach (DataRow row in GetTables().Rows)
               {
                  tableNames.Add(Convert.ToString(row["TABLE_NAME"], CultureInfo.InvariantCulture));
               }
            }
         }
         catch (Exception exception)
         {
            // Failures are reported, not thrown: callers get the names read before the error.
            HandleError(exception, null);
         }

         return tableNames;
      }

      public IEnumerable<ColumnInfo> GetAvailableColumnsForTableName(string tableName)
      {
         List<ColumnInfo> columns = new List<ColumnInfo>();
         try
         {
            if (IsOpen || Open())
            {
               foreach (DataRow row in GetColumns(tableName).Rows)
               {
                  // Each schema row gives the column name and the subclass's mapping of its type.
                  columns.Add(new ColumnInfo(Convert.ToString(row["COLUMN_NAME"], CultureInfo.InvariantCulture), GetColumnDataTypeFromSchemaDataRow(row)));
               }
            }
         }
         catch (Exception exception)
         {
            // The table that failed is reported first, then the exception itself, as two separate
            // messages.
            HandleError(TextManager.Current["DatabaseDataSourceConnectionBase_GetColumnsFromSource", tableName], null);
            HandleError(exception, null);
         }

         return columns;
      }

      /// <summary>
      /// The default statements, with the field quoting in place; the @ placeholders are filled when a
      /// statement is run, so the statements follow later changes of table and fields.
      /// </summary>
      public string GetAvailableSignalsSelectStatement()
      {
         return QuoteFieldNames(IsMultipleValuesPerRow ? SQLConstants.BASE_AVAILABLE_SIGNALS_STATEMENT_MVPR : SQLConstants.BASE_AVAILABLE_SIGNALS_STATEMENT);
      }

      public string GetHistoricalSelectStatement()
      {
         if (IsMultipleValuesPerRow)
         {
            return QuoteFieldNames(SQLConstants.BASE_SELECT_STATEMENT_MVPR);
         }

         // Without a questionable field its column is not selected.
         string statement = SQLConstants.BASE_SELECT_STATEMENT_HISTORICAL;
         // The questionable column is cut from the raw template, as the text COMMA + PREFIX +
         // QUESTIONABLE + SUFFIX, before QuoteFieldNames runs. Once the markers are replaced this
         // text would no longer match, and the column list would keep the field.
         if (!DatabaseDataSource.IsQuestionableAvailable)
         {
            statement = statement.Replace(SQLConstants.COMMA + SQLConstants.PREFIX + SQLConstants.QUESTIONABLE + SQLConstants.SUFFIX, string.Empty);
         }

         return QuoteFieldNames(statement);
      }

      public string GetHistoricalDateTimeRangeSelectStatement()
      {
         return QuoteFieldNames(SQLConstants.BASE_HISTORICALDATETIMERANGE_SELECT_STATEMENT);
      }

      public string GetRealtimeSelectStatement()
      {
         // The one-value-per-row layout has a single realtime statement. The multi-column layout
         // picks by what the table has: a time stamp field first, then an ID column, then neither.
         if (!IsMultipleValuesPerRow)
         {
            return QuoteFieldNames(SQLConstants.BASE_SELECT_STATEMENT_REALTIME);
         }

         if (!StringLibrary.IsBlank(DatabaseDataSource.SignalDateTimeField))
         {
            return QuoteFieldNames(SQLConstants.BASE_SELECT_STATEMENT_REALTIME_MVPR);
         }

         // Without a time stamp the latest row is the one with the highest ID; without an ID, the whole
         // table is read.
         if (DatabaseDataSource.GetAvailableColumns().Any(column => column.ColumnName.Equals(SQLConstants.ID, StringComparison.OrdinalIgnoreCase)))
         {
            return QuoteFieldNames(SQLConstants.BASE_SELECT_STATEMENT_REALTIME_NOTIMESTAMP_MVPR);
         }

         // The warning is raised each time this statement is built, not when it is run.
         HandleWarning(TextManager.Current["DatabaseDataSource_RealtimeMVPRNoTimeStampNoIDIssue"], null);
         return QuoteFieldNames(SQLConstants.BASE_SELECT_STATEMENT_REALTIME_NOTIMESTAMP_NOID_MVPR);
      }

      #endregion Public Methods

      #region Internal Methods

      internal void SetDatabaseDataSource(DatabaseDataSource databaseDataSource)
      {
         // Must be called before the statement, column and signal methods, which read
         // DatabaseDataSource without a null check.
         DatabaseDataSource = databaseDataSource;
      }

      internal void ResetAvailableSignalsCache()
      {
         // Call after the table, fields or statement change; otherwise ReadSignalsPresentInSource
         // keeps returning the first list.
         m_availableSignalsCache = null;
      }

      internal IEnumerable<ColumnInfo> GetAvailableColumnsFromSelectStatement(string selectStatement)
      {
         List<ColumnInfo> columns = new List<ColumnInfo>();
         try
         {
            // The statement is run for its columns only: the requested signals are taken out of it and
            // its time range is now.
            string statement = ScadaSupportLibrary.RemoveRedundantRequestedSignalsVariable(FillPlaceholders(selectStatement));
            // schemaOnly makes ExecuteSelectStatement use FillSchema, so only the result's columns
            // are asked for, not its rows.
            DataTable table = ExecuteSelectStatement(FillDateTimes(statement, DateTime.Now, DateTime.Now), true);
            if (table != null)
            {
               foreach (DataColumn column in table.Columns)
               {
                  // Types are mapped from the .NET type of each result column, not from the
                  // database schema.
                  columns.Add(new ColumnInfo(column.ColumnName, ScadaSupportLibrary.GetColumnDataType(column.DataType)));
               }
            }
         }
         catch (Exception exception)
         {
            HandleError(TextManager.Current["DatabaseDataSourceConnectionBase_GetColumnsFromSelectStatement", selectStatement], null);
            HandleError(exception, null);
         }

         return columns;
      }

      internal IEnumerable<ScadaSignal> ReadSignalsPresentInSource()
      {
         // The same list instance is returned until a reset. In the one-value-per-row case a
         // failed query gives an empty list, which is cached too, so it is not retried.
         if (m_availableSignalsCache == null)
         {
            // Copying into a List runs the lazy multi-column iterator once, here.
            m_availableSignalsCache = new List<ScadaSignal>(IsMultipleValuesPerRow ? ReadSignalsPresentInSourceForMultipleValuesPerRow() : ReadSignalsPresentInSourceForOneValuePerRow());
         }

         return m_availableSignalsCache;
      }

      internal void UpdateHistoricalDateTimeRange(out DateTime minimumDateTime, out DateTime maximumDateTime)
      {
         // These defaults span the whole DateTime range, so a failed or empty query leaves callers
         // with an unbounded range.
         minimumDateTime = DateTime.MinValue;
         maximumDateTime = DateTime.MaxValue;
         try
         {
            DataTable table = ExecuteSelectStatement(FillPlaceholders(DatabaseDataSource.HistoricalDateTimeRangeSelectStatement), false);
            // The statement must return at least one row whose first two columns hold the minimum
            // and the maximum. No row, fewer than two columns or a null in either column gives a
            // warning and keeps the defaults.
            if (table == null || table.Rows.Count == 0 || table.Columns.Count < 2 || table.Rows[0][0] is DBNull || table.Rows[0][1] is DBNull)
            {
               HandleWarning(TextManager.Current["UpdateHistoricalDateTimeRange_NoRowsReturned", DatabaseDataSource.TableName], null);
               return;
            }

            minimumDateTime = ToDateTime(table.Rows[0][0]);
            maximumDateTime = ToDateTime(table.Rows[0][1]);
         }
         catch (Exception exception)
         {
            HandleError(exception, null);
         }
      }

      internal IEnumerable<ISignalValue> ReadSignalValues(string signalName, DateTime fromDateTime, DateTime toDateTime)
      {
         // The private overload creates a key for every requested name before reading, so this
         // indexer finds the name even when nothing was read.
         return ReadSignalValues(new string[] { signalName }, fromDateTime, toDateTime)[signalName];
      }

      internal IEnumerable<ISignalValue> ReadSignalValues(string signalName)
      {
         return ReadSignalValues(new string[] { signalName })[signalName];
      }

      internal IDictionary<string, IList<ISignalValue>> ReadSignalValues(IList<string> signalNames, DateTime fromDateTime, DateTime toDateTime)
      {
         return ReadSignalValues(signalNames, DatabaseDataSource.HistoricalSelectStatement, fromDateTime, toDateTime);
      }

      /// <summary>
      /// The latest values, through the realtime statement.
      /// </summary>
      internal IDictionary<string, IList<ISignalValue>> ReadSignalValues(IList<string> signalNames)
      {
         // Both ends of the range are now, for realtime statements that still contain the date
         // placeholders.
         return ReadSignalValues(signalNames, DatabaseDataSource.RealtimeSelectStatement, DateTime.Now, DateTime.Now);
      }

      #endregion Internal Methods

      #region Protected Methods

      /// <summary>
      /// A file-based connection builds its connection string from DataSourcePath.
      /// </summary>
      protected virtual bool GetIsFileBasedConnection()
      {
         // Calls BuildConnectionString again; a subclass whose built string is empty counts as not
         // file based.
         return !string.IsNullOrEmpty(BuildConnectionString());
      }

      protected override TestConnectionResult TestConnectionPreValidation(IMessageHandler messageHandler)
      {
         // The checks run in order: an empty string, then, for file-based connections, a blank
         // path, then a path that is neither a file nor a folder. The first failure is reported
         // and returned.
         if (StringLibrary.IsBlank(ConnectionString))
         {
            HandleInformation(TextManager.Current["TestConnection_ConnectionStringIsEmpty"], messageHandler);
            return TestConnectionResult.ConnectionStringIsEmpty;
         }

         if (GetIsFileBasedConnection())
         {
            if (StringLibrary.IsBlank(DataSourcePath))
            {
               HandleInformation(TextManager.Current["TestConnection_ConnectionSourceFileMissing"], messageHandler);
               return TestConnectionResult.ConnectionSourceFileMissing;
            }

            // A folder passes as well as a file.
            if (!File.Exists(DataSourcePath) && !Directory.Exists(DataSourcePath))
            {
               HandleInformation(TextManager.Current["TestConnection_ConnectionSourceFileInvalid", DataSourcePath], messageHandler);
               return TestConnectionResult.ConnectionSourceFileInvalid;
            }
         }

         return TestConnectionResult.ConnectionOK;
      }

      protected override bool OpenImpl(IMessageHandler messageHandler, out bool wasOpened)
      {
         // When the base refuses, or the subclass's BeforeOpenImpl refuses, the result is the
         // connection's current state, so a connection that is already open still reports true.
         if (!base.OpenImpl(messageHandler, out wasOpened) || !BeforeOpenImpl())
         {
            return IsOpen;
         }

         try
         {
            // The field is set before Open, so the DisposeDbConnection in the catch also releases
            // a connection whose Open failed.
            m_dbConnection = NewDbConnection();
            m_dbConnection.Open();
            // wasOpened tells the caller that this call, not an earlier one, opened the
            // connection.
            wasOpened = true;
            AfterOpenImpl();
            return true;
         }
         catch (Exception exception)
         {
            // A provider or driver that is not installed, or a database that refuses the connection.
            HandleError(exception, messageHandler);
            DisposeDbConnection();
            return false;
         }
      }

      protected override void CloseImpl()
      {
         try
         {
            DisposeDbConnection();
         }
         catch (Exception exception)
         {
            HandleError(exception, null);
         }
         finally
         {
            // The base class closes even when disposing the connection throws.
            base.CloseImpl();
         }
      }

      protected override void Dispose(bool disposing)
      {
         // Close runs CloseImpl and so disposes the connection; when disposing is false, nothing
         // is done.
         if (disposing)
         {
            Close();
         }
      }

      protected virtual IEnumerable<ScadaSignal> ReadSignalsPresentInSourceForMultipleValuesPerRow()
      {
         // Each column but the time stamp holds a signal.
         foreach (ColumnInfo column in DatabaseDataSource.GetAvailableColumns())
         {
            // Compared ignoring case. A null SignalDateTimeField matches no column, so then every
            // column is a signal.
            if (!column.ColumnName.Equals(DatabaseDataSource.SignalDateTimeField, StringComparison.OrdinalIgnoreCase))
            {
               // A lazy iterator: the columns are read when the caller enumerates, which
               // ReadSignalsPresentInSource does at once.
               yield return ScadaFactory.NewScadaSignal(DatabaseDataSource.TableName, column.ColumnName);
            }
         }
      }

      /// <summary>
      /// A date as the statements' date literals write it.
      /// </summary>
      protected virtual string FormatDateTimeForSQL(DateTime dateTimeStamp)
      {
         // Formatting uses the invariant culture, so the literal does not change with the user's
         // locale.
         return WrapDateTime(dateTimeStamp.ToString(DateTimeFormatterString, CultureInfo.InvariantCulture));
      }

      protected string WrapDateTime(string dateTimeText)
      {
         // With # as both prefix and suffix, the text T becomes #T#; a null part adds nothing.
         return DateTimeSQLPrefix + dateTimeText + DateTimeSQLSuffix;
      }

      #endregion Protected Methods

      #region Private Methods

      private IEnumerable<ScadaSignal> ReadSignalsPresentInSourceForOneValuePerRow()
      {
         List<ScadaSignal> signals = new List<ScadaSignal>();
         DataTable table = null;
         try
         {
            // Fills the table and field names, then the time range with now at both ends;
            // requested signals are not filled here.
            table = ExecuteSelectStatement(FillDateTimes(FillPlaceholders(DatabaseDataSource.AvailableSignalsSelectStatement), DateTime.Now, DateTime.Now), false);
         }
         catch (Exception exception)
         {
            HandleError(exception, null);
         }

         // A failed query, or one without columns, gives an empty list.
         if (table != null && table.Columns.Count > 0)
         {
            // The signal names are the first column's distinct values.
            HashSet<string> names = new HashSet<string>();
            foreach (DataRow row in table.Rows)
            {
               string name = Convert.ToString(row[0], CultureInfo.InvariantCulture);
               // HashSet.Add returns false for a repeat, so each name is kept once, in the order
               // first seen. The default comparer is case sensitive, so names that differ only in
               // case stay separate.
               if (!StringLibrary.IsBlank(name) && names.Add(name))
               {
                  signals.Add(ScadaFactory.NewScadaSignal(DatabaseDataSource.TableName, name));
               }
            }
         }

         return signals;
      }

      /// <summary>
      /// Creates the keys, runs the statement, then reads each row into the lists of the signals it
      /// carries; an error leaves every list empty.
      /// </summary>
      private IDictionary<string, IList<ISignalValue>> ReadSignalValues(IList<string> signalNames, string selectStatement, DateTime fromDateTime, DateTime toDateTime)
      {
         // Keys ignore case, so a row's name matches the requested name in any casing. Every
         // requested name gets an empty list up front, and a name requested twice keeps one entry.
         IDictionary<string, IList<ISignalValue>> signalValues = new Dictionary<string, IList<ISignalValue>>(StringComparer.OrdinalIgnoreCase);
         foreach (string signalName in signalNames)
         {
            signalValues[signalName] = new List<ISignalValue>();
         }

         DataTable table;
         try
         {
            // Signal names are written in after the table and field placeholders are filled, so a
            // name that looks like one of those placeholders is not replaced.
            string statement = FillRequestedSignals(FillPlaceholders(selectStatement), signalNames);
            table = ExecuteSelectStatement(FillDateTimes(statement, fromDateTime, toDateTime), false);
         }
         catch (Exception exception)
         {
            // Reports the connection's label and the requested names, and returns the lists still
            // empty.
            HandleError(TextManager.Current["ReadSignalValues_Problem", LogLabel, string.Join(SQLConstants.COMMA, signalNames), exception.Message], null);
            return signalValues;
         }

         if (table == null)
         {
            return signalValues;
         }

         // ColumnNamed gives null for a blank field name, and the DataColumnCollection indexer
         // gives null for an unknown name. A missing column therefore switches its part off
         // instead of throwing.
         DataColumn dateTimeColumn = ColumnNamed(table, DatabaseDataSource.SignalDateTimeField);
         DataColumn nameColumn = ColumnNamed(table, DatabaseDataSource.SignalNameField);
         DataColumn valueColumn = ColumnNamed(table, DatabaseDataSource.SignalValueField);
         DataColumn questionableColumn = DatabaseDataSource.IsQuestionableAvailable ? ColumnNamed(table, DatabaseDataSource.SignalQuestionableField) : null;
         foreach (DataRow row in table.Rows)
         {
            // A row without a time stamp gives no value; a table without a time stamp column is read now.
            DateTime timeStamp = DateTime.Now;
            if (dateTimeColumn != null)
            {
               if (row[dateTimeColumn] is DBNull)
               {
                  continue;
               }

               // Values that are not DateTime go through Convert with the invariant culture. Text
               // it cannot read throws out of this method, since the loop is outside the try.
               timeStamp = ToDateTime(row[dateTimeColumn]);
            }

            if (IsMultipleValuesPerRow)
            {
               // One column per signal.
               foreach (string signalName in signalNames)
               {
                  // A requested signal that is not a column of the result is skipped, and its list
                  // stays empty.
                  DataColumn signalColumn = ColumnNamed(table, signalName);
                  if (signalColumn != null)
                  {
                     AddSignalValue(signalValues[signalName], signalColumn, row[signalColumn], timeStamp, SignalValueQuality.good);
                  }
               }
            }
            else
            {
               // One signal per row, named in the name column.
               IList<ISignalValue> values;
               // Rows for names that were not requested are skipped. When the name or value field
               // is blank or missing from the result, no row is read.
               if (nameColumn != null && valueColumn != null && signalValues.TryGetValue(Convert.ToString(row[nameColumn], CultureInfo.InvariantCulture), out values))
               {
                  // Quality is good when the data source has no questionable field, or when the
                  // result lacks that column.
                  SignalValueQuality quality = questionableColumn == null ? SignalValueQuality.good : ScadaSupportLibrary.SignalValueQualityFrom(row[questionableColumn]);
                  AddSignalValue(values, valueColumn, row[valueColumn], timeStamp, quality);
               }
            }
         }

         return signalValues;
      }

      /// <summary>
      /// Numbers are read as doubles, as is text that reads as a number; true and false and other text
      /// are kept as they are; a column of another type gives no values.
      /// </summary>
      private void AddSignalValue(IList<ISignalValue> values, DataColumn column, object value, DateTime timeStamp, SignalValueQuality quality)
      {
         // A database null is stored with its time stamp but without a quality, whatever the
         // column type.
         if (value is DBNull)
         {
            values.Add(ScadaFactory.NewSignalValue(value, timeStamp));
            return;
         }

         double number;
         // A Numeric column holding 12 stores 12.0. A text column holding 3.5 stores the number
         // 3.5 if the current culture parses it; otherwise it keeps the text.
         switch (ScadaSupportLibrary.GetColumnDataType(column.DataType))
         {
            case ColumnDataType.Numeric:
               value = Convert.ToDouble(value, CultureInfo.InvariantCulture);
               break;

            case ColumnDataType.String:
               if (double.TryParse((string)value, out number))
               {
                  value = number;
               }
               break;

            case ColumnDataType.Boolean:
               break;

            default:
               // Any other column type adds nothing and warns once for each such value.
               HandleWarning(TextManager.Current["DatabaseDataSourceConnectionBase_ReadSignalValues_UnhandledColumnDataType", column.ColumnName, LogLabel], null);
               return;
         }

         values.Add(ScadaFactory.NewSignalValue(value, timeStamp, quality));
      }

      /// <summary>
      /// Runs a select statement, opening the connection when it is not open, and gives its first
      /// table (its columns only, when asked).
      /// </summary>
      private DataTable ExecuteSelectStatement(string selectStatement, bool schemaOnly)
      {
         // Returns null rather than throwing when the connection cannot be opened; callers treat
         // null as no result.
         if (!IsOpen && !Open())
         {
            return null;
         }

         IDbDataAdapter adapter = NewDbDataAdapter(selectStatement);
         // IDbDataAdapter itself is not IDisposable. A using over a null from the as cast is
         // allowed and disposes nothing.
         using (adapter as IDisposable)
         {
            DataSet dataSet = new DataSet();
            // The invariant locale keeps the DataSet's string comparisons and sorting independent
            // of the user's culture.
            dataSet.Locale = CultureInfo.InvariantCulture;
            if (schemaOnly)
            {
               adapter.FillSchema(dataSet, SchemaType.Source);
            }
            else
            {
               adapter.Fill(dataSet);
            }

            // Only the first result table is kept.
            return dataSet.Tables.Count > 0 ? dataSet.Tables[0] : null;
         }
      }

      private string QuoteFieldNames(string statement)
      {
         // Every PREFIX and SUFFIX marker, in any casing, becomes the field quoting; a null
         // quoting removes the marker.
         statement = ReplaceIgnoringCase(statement, SQLConstants.PREFIX, FieldNameSQLPrefix);
         return ReplaceIgnoringCase(statement, SQLConstants.SUFFIX, FieldNameSQLSuffix);
      }

      /// <summary>
      /// Fills the table and field placeholders with the data source's.
      /// </summary>
      private string FillPlaceholders(string statement)
      {
         // Quoting comes first, so a table or field name that contains the marker text is written
         // as it is.
         statement = QuoteFieldNames(statement);
         statement = ReplaceIgnoringCase(statement, SQLConstants.TABLENAME, DatabaseDataSource.TableName);
         statement = ReplaceIgnoringCase(statement, SQLConstants.NAME, DatabaseDataSource.SignalNameField);
         statement = ReplaceIgnoringCase(statement, SQLConstants.VALUE, DatabaseDataSource.SignalValueField);
         statement = ReplaceIgnoringCase(statement, SQLConstants.DATETIMESTAMP, DatabaseDataSource.SignalDateTimeField);
         // A null field name removes its placeholder through ReplaceIgnoringCase's null handling.
         return ReplaceIgnoringCase(statement, SQLConstants.QUESTIONABLE, DatabaseDataSource.SignalQuestionableField);
      }

      /// <summary>
      /// Writes the requested signals where the statement asks for them: as columns when a row holds
      /// several signals, else as a list of names (or as name comparisons joined by or).
      /// </summary>
      private string FillRequestedSignals(string statement, IList<string> signalNames)
      {
         string prefix;
         string variable;
         // Gives the variable found in the statement and the prefix that is put before each field
         // name written in.
         ScadaSupportLibrary.ParseRequestedSignals(statement, out prefix, out variable);
         // A statement without the variable is returned unchanged.
         if (statement.IndexOf(variable, StringComparison.OrdinalIgnoreCase) == -1)
         {
            return statement;
         }

         string signals;
         if (IsMultipleValuesPerRow)
         {
            // With prefix t. and quoting [ and ], names A and B become t.[A] and t.[B], joined by
            // SQLConstants.COMMA.
            signals = string.Join(SQLConstants.COMMA, signalNames.Select(name => prefix + FieldNameSQLPrefix + name + FieldNameSQLSuffix));
         }
         else
         {
            if (variable.EndsWith(SQLConstants.REQUESTED_SIGNALS_RAW_WITH_OR, StringComparison.OrdinalIgnoreCase))
            {
               string nameField = prefix + FieldNameSQLPrefix + DatabaseDataSource.SignalNameField + FieldNameSQLSuffix;
               // Each name becomes the quoted name field, EQUALS and the quoted name; these pairs
               // are joined by OR with a space on each side.
               signals = string.Join(SQLConstants.SPACE + SQLConstants.OR + SQLConstants.SPACE, signalNames.Select(name => nameField + SQLConstants.EQUALS + QuoteText(name)));
            }
            else
            {
               // QuoteText doubles each quote inside a name, so Pump's Flow keeps its quote as a
               // doubled one.
               signals = string.Join(SQLConstants.COMMA, signalNames.Select(QuoteText));
            }

            // The variable's bracketing is adjusted only in the one-value-per-row layout.
            statement = ScadaSupportLibrary.EnsureRequestedSignalsVariableIsCorrectlyBracketed(statement, variable);
         }

         // Every occurrence of the variable, in any casing, is replaced.
         return ReplaceIgnoringCase(statement, variable, signals);
      }

      /// <summary>
      /// Writes the time range, in the date format that the statement names, if it names one
      /// (@startdatetime("yyyy-MM-dd")), else as FormatDateTimeForSQL writes it.
      /// </summary>
      private string FillDateTimes(string statement, DateTime fromDateTime, DateTime toDateTime)
      {
         string dateTimeFormatterString;
         // May rewrite the statement through ref. A format named in the statement is written
         // without DateTimeSQLPrefix and DateTimeSQLSuffix, so the statement must supply its own
         // quotes around the date.
         bool userSpecified = ScadaSupportLibrary.ExtractUserSpecifiedDateTimeFormatterString(ref statement, out dateTimeFormatterString);
         statement = ReplaceIgnoringCase(statement, SQLConstants.STARTDATETIMESTAMP, userSpecified ? fromDateTime.ToString(dateTimeFormatterString, CultureInfo.InvariantCulture) : FormatDateTimeForSQL(fromDateTime));
         return ReplaceIgnoringCase(statement, SQLConstants.ENDDATETIMESTAMP, userSpecified ? toDateTime.ToString(dateTimeFormatterString, CultureInfo.InvariantCulture) : FormatDateTimeForSQL(toDateTime));
      }

      private static string ReplaceIgnoringCase(string text, string placeholder, string value)
      {
         // The placeholder is escaped so that its characters match literally. The value comes from
         // a match evaluator, so a $ in it is not read as a group reference; null becomes empty.
         return Regex.Replace(text, Regex.Escape(placeholder), match => value ?? string.Empty, RegexOptions.IgnoreCase);
      }

      private static string QuoteText(string text)
      {
         // Each SINGLEQUOTE inside the text is doubled, and the whole text is wrapped in
         // SINGLEQUOTE.
         return SQLConstants.SINGLEQUOTE + text.Replace(SQLConstants.SINGLEQUOTE, SQLConstants.SINGLEQUOTE + SQLConstants.SINGLEQUOTE) + SQLConstants.SINGLEQUOTE;
      }

      private static DataColumn ColumnNamed(DataTable table, string columnName)
      {
         return StringLibrary.IsBlank(columnName) ? null : table.Columns[columnName];
      }

      private static DateTime ToDateTime(object value)
      {
         // A DateTime is unboxed as it is; anything else goes through Convert with the invariant
         // culture, so text in a locale-specific format may fail.
         return value is DateTime ? (DateTime)value : Convert.ToDateTime(value, CultureInfo.InvariantCulture);
      }

      private void DisposeDbConnection()
      {
         if (m_dbConnection != null)
         {
            IDbConnection dbConnection = m_dbConnection;
            // The field is cleared before Dispose, so IsOpen reports false even if Dispose throws,
            // and a second call does nothing.
            m_dbConnection = null;
            dbConnection.Dispose();
         }
      }

      #endregion Private Methods
   }
}
