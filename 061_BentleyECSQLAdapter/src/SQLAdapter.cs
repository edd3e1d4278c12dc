/*
 * Wraps an ADO.NET connection string in a small connection pool that runs SQL with '?'
 * placeholders and hands back readers. Each open connection is kept in one table, marked either
 * free or owned by the reader currently reading from it. Commands reuse a free connection or open
 * a new one, and disposing a reader returns its connection, which is closed if more than the
 * configured minimum are open. CreateCommand rewrites placeholders and builds positional or named
 * parameters according to the provider class, and DatabaseOptions derives quoting and parameter
 * syntax from the same connection type. Failed statements are logged with their values expanded
 * inline, and some OLE DB insert or update failures also report string columns whose values exceed
 * the column size.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Text;
using System.Collections;
using System.Globalization;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using Bentley.Logging;
using Bentley.Exceptions;
using Bentley.Collections;
using Bentley.EC.DBStructure;
using Bentley.EC.SchemaMapping;
using Bentley.EC.SchemaMapping.SQLBuilder;

namespace Bentley.EC.SQLAdapter
    {
    /// <summary>
    /// ADO.NET SQL helper API. Simplifies manipulation with SQL databases form .NET 
    /// </summary>
    public class SQLAdapter : IDisposable
        {
        /// <summary>
        /// Set by Dispose; CheckIfDisposed then makes the public members that call it throw
        /// ObjectDisposedException.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Type of database
        /// </summary>
        internal enum DBType
            {
            /// <summary> Microsoft Access </summary>
            ACCESS,
            /// <summary> Microsoft SQL Server </summary>
            SQLSERVER,
            /// <summary> Microsoft SQL Server Compact Edition</summary>
            SQLSERVER_CE,
            /// <summary> Oracle </summary>
            ORACLE,
            /// <summary> Generic ODBC connection </summary>
            ODBC,
            };

        /// <summary>
        /// Maps each open DbConnection to the DataReader that currently owns it, or to null when
        /// the connection is free for the next command. Connections enter only through
        /// CreateAndRegisterConnection and leave only through FreeConnection when the pool is above
        /// its minimum.
        /// </summary>
        private readonly Hashtable _connections = new Hashtable();
        private readonly string _connectionString;        
        /// <summary>
        /// Cached result of DatabaseOptions, built on first read and reused afterwards.
        /// </summary>
        private DBOptions _options;    
        /// <summary>
        /// Rewrites '?' placeholders into named ones for providers that need a prefix; shared by
        /// every CreateCommand call.
        /// </summary>
        private readonly CommandParametersReplacer _parReplacer=new CommandParametersReplacer();
        /// <summary>
        /// Pool size at or below which a freed connection is kept open rather than closed; defaults
        /// to 2 and accepts any value of 1 or more.
        /// </summary>
        private int _openedConnectionsCount = 2;

        /// <summary>
        /// Creates instance of <see cref="SQLAdapter"/> using given connection string.
        /// </summary>
        /// <param name="connectionString">Connection string.</param>
        public SQLAdapter(string connectionString)
            {
            // Opening one connection up front makes a bad connection string or an unreachable
            // server fail in the constructor rather than on first use.
            try
                {
                _connectionString = connectionString;                
                GetConnection();
                }
            catch (Exception)
                {
                // Closes anything already registered before rethrowing, so a failed construction
                // leaves no connection open.
                Dispose();
                throw;
                }
            }

        /// <summary>
        /// Simultaneosly opened sql connections count. Default is 2.<br/>
        /// </summary>
        public int MinimalOpenedConnectionsCount
            {
            set
                {
                CheckIfDisposed();
                // Zero or a negative value would make FreeConnection close every connection handed
                // back to it, because the count check there would always pass.
                if (value < 1)
                    {
                    throw new Exception(LocalizedStrings.AtLeastOneConnectionShouldBeSet);
                    }

                _openedConnectionsCount = value;
                }
            get
                {
                CheckIfDisposed();
                return _openedConnectionsCount;
                }
            }

        //Returns one of free connections
        private DbConnection GetFreeConnection()
            {
            // The loop does not stop at the first match, so the last free connection in the
            // Hashtable's enumeration order wins; null means every connection is owned by a
            // reader.
            DbConnection result = null;

            foreach (DbConnection con in _connections.Keys)
                {
                if (_connections[con] == null)
                    {
                    result = con;
                    }
                }

            return result;
            }

        private DbConnection CreateAndRegisterConnection()
            {
            // The provider is chosen from the connection string, and RemoveHint's output is what
            // the provider actually receives as its connection string.
            string providerName = DbProviderManager.Instance.DetermineProviderName(_connectionString);
            DbConnection newConnection = DbProviderManager.Instance.CreateConnection(providerName);
            newConnection.ConnectionString = DbProviderManager.Instance.RemoveHint(_connectionString);
            newConnection.Open();
            // Registered as free, so the caller can use it at once and a later GetConnection can
            // pick it again until a reader claims it.
            _connections.Add(newConnection, null);

            return newConnection;
            }

        //Gets sql connection either free or new if free was not found. 
        private DbConnection GetConnection()
            {
            // A new connection is opened only when every registered one is owned by a reader. The
            // result is not marked busy here; only RegisterDataReader does that.
            DbConnection result = GetFreeConnection() ?? CreateAndRegisterConnection();
           
            return result;
            }

        /// <summary>
        /// Gets connection string used by this instance of <see cref="SQLAdapter"/>
        /// </summary>
        /// <returns></returns>
        public string GetConnectionString()
            {
            CheckIfDisposed();
            return _connectionString;
            }

        //Registers new DataReader and assosiates it with specified connection
        private DataReader RegisterDataReader(DbDataReader dataReader, DbConnection connection)
            {
            // The DataReader is given this adapter so that disposing it can call FreeConnection;
            // storing it as the connection's value marks that connection busy until then.
            DataReader newReader = new DataReader(this, dataReader);
            _connections[connection] = newReader;
            return newReader;
            }

        //Prepares DbCommand. Replaces parameters like operator ? with appropriate names.
        private DbCommand CreateCommand(string sqlStatement, params object[] parameters)
            {
            DbConnection sqlc = GetConnection();
            string prefix = null;

            if (parameters != null && parameters.Length > 0)
                {
                // SQL Server and SQL Server CE get '@' names and Oracle ':' names; any other
                // provider, such as OLE DB or ODBC, gets no prefix, so its statement keeps the '?'
                // markers and parameters bind by position.
                switch (sqlc.GetType().Name)
                      {
                      case  "OracleConnection":
                          prefix = ":";
                          break;
                      case "SqlConnection":
                          case "SqlCeConnection":
                              prefix = "@";
                              break;
                          }
                if (prefix != null)
                {
                    // The replacer receives the base name "@p" or ":p"; the parameters added below
                    // are named p1, p2, ... in argument order to pair with it.
                    sqlStatement = _parReplacer.ReplaceParameters(sqlStatement, prefix + "p");
                    }
                }

            DbCommand cmd = sqlc.CreateCommand();
            cmd.CommandText = sqlStatement;

            if (parameters != null && parameters.Length > 0)
                {                
                // Numbering starts at 1 and advances only when names are assigned. Example: on a
                // SqlConnection with arguments ("x", null) the command gets p1 = "x" and p2 =
                // DBNull.Value; unprefixed providers get the same values unnamed, in the same
                // order.
                int num = 1;
                foreach (object par in parameters)
                    {
                    DbParameter dbpar = cmd.CreateParameter();
                    if (prefix != null)
                        {
                        dbpar.ParameterName = "p" + num;
                        num++;
                        }

                    if (par == null)
                        {
                        // A null argument is sent as DBNull.Value so the provider receives SQL
                        // NULL.
                        dbpar.Value = DBNull.Value;
                        }
                    else
                        {
                        // Only for SQL Server CE is a string parameter's Size set to the string's
                        // length; other providers keep the parameter's default Size.
                        if (sqlc.GetType().Name == "SqlCeConnection" && par is string)
                            {
                            dbpar.Size = (par as string).Length;                            
                            }                        
                        dbpar.Value = par;
                        }

                    cmd.Parameters.Add(dbpar);
                }
        }

            // The command is bound to the connection picked above, and callers read cmd.Connection
            // to learn which connection to mark busy.
            return cmd;
    }

        //DataReader wrapper will call this function right after Dispose, Free connection back to pool
        internal void FreeConnection(DataReader reader)
            {
            // If the adapter was disposed before the reader, releasing the reader throws
            // ObjectDisposedException here.
            CheckIfDisposed();
            DbConnection conn = null;
            // The owning connection is found by reference equality with the reader stored against
            // it.
            foreach (DbConnection c in _connections.Keys)
                {
                if (ReferenceEquals(reader, _connections[c]))
                    {
                    conn = c;
                    break;
                    }
                }

            // A reader not stored against any connection means the table and the reader disagree,
            // which is reported as an internal error.
            if (conn == null)
                {
                throw new Exception(LocalizedStrings.InternalErrorReaderAssignedToUnregisteredConnection);
                }
            // Example: with the minimum at 2 and three connections registered, the freed
            // connection is closed and removed, leaving two; with two registered it stays open and
            // is only marked free.
            if (_connections.Count > MinimalOpenedConnectionsCount)
                {
                conn.Close();
                _connections.Remove(conn);
                return;
                }
            _connections[conn] = null;
            }

        /// <summary>
        /// Releases all unmanaged resources
        /// </summary>
        public void Dispose()
            {
            Dispose(true);
            GC.SuppressFinalize(this);
            }

        private void Dispose(bool disposing)
            {
            if (_disposed)
                {
                return;
                }

            if (disposing)
                {                
                // Get rid of managed resources                
                if (_connections == null)
                    {
                    return;
                    }
                // Each Close has its own try, so one failing connection is logged and does not
                // stop the rest from closing. Closed connections stay in the table, but every
                // public member refuses further use.
                foreach (DbConnection conn in _connections.Keys)
                    {
                    try
                        {
                        conn.Close();
                        }
                    catch (Exception ex)
                        {
                        Logger.Instance.error(ex.Message);
                        }                    
                    }
                }

            // Set even when called with disposing false, so a second Dispose returns at once.
            _disposed = true;
            }

        private void CheckIfDisposed()
            {
            if (_disposed)
                {
                throw new ObjectDisposedException(LocalizedStrings.SQLAdapterHasBeenDisposed);
                }            
            }

        internal static DBType GetDatabaseType(DbConnection con)
            {
            // Matching is done on the connection's runtime class name, so any provider whose class
            // carries one of these names maps the same way.
            switch (con.GetType().Name)
                {
                case "SqlConnection":
                    return DBType.SQLSERVER;

                case "SqlCeConnection":
                    return DBType.SQLSERVER_CE;

                case "OracleConnection":
                    return DBType.ORACLE;

                case "OdbcConnection":
                    return DBType.ODBC;

                // For OLE DB the Provider string is upper-cased and scanned for known identifiers;
                // for example, a provider containing "SQLNCLI" maps to SQLSERVER. Any exception
                // while reading it is swallowed and the method falls through to ODBC.
                case "OleDbConnection":
                    try
                    {
                        string prov = ((OleDbConnection)con).Provider.ToUpper(CultureInfo.InvariantCulture);
                        if (prov.IndexOf("ACE.OLEDB", StringComparison.Ordinal) >= 0)
                            {
                            return DBType.ACCESS;
                            }
                        if (prov.IndexOf("JET.OLEDB", StringComparison.Ordinal) >= 0)
                            {
                            return DBType.ACCESS;
                            }
                        if (prov.IndexOf("SQLOLEDB", StringComparison.Ordinal) >= 0)
                            {
                            return DBType.SQLSERVER;
                            }
                        if (prov.IndexOf("SQLNCLI", StringComparison.Ordinal) >= 0)
                            {
                            return DBType.SQLSERVER;
                            }
                        if (prov.IndexOf("ORAOLEDB", StringComparison.Ordinal) >= 0)
                            {
                            return DBType.ORACLE;
                            }
                        if (prov.IndexOf("MSDAORA", StringComparison.Ordinal) >= 0)
                            {
                            return DBType.ORACLE;
                            }
                        if (prov.IndexOf("MSDASQL", StringComparison.Ordinal) >= 0)
                            {
                            return DBType.ODBC;
                            }
                    }
                    catch
                    {
                    }
                    break;
                }
            
            // Unrecognized connection classes and OLE DB providers default to ODBC, which
            // DatabaseOptions leaves at the DBOptions defaults.
            return DBType.ODBC;
            }

        /// <summary>
        /// Gets <see cref="DBOptions"/> to customize SQLBuilder to produce SQL statements working against current connection.
        /// </summary>
        public DBOptions DatabaseOptions
            {
            get
                {
                CheckIfDisposed();
                // Computed once per adapter from whichever connection GetConnection returns; all
                // connections share one connection string, so they map to the same type.
                if (_options == null)
                    {
                    DbConnection con = GetConnection();
                    DBType dbType = GetDatabaseType(con);
                    _options = new DBOptions();
                    // Access and both SQL Server kinds quote identifiers with square brackets;
                    // Access also wraps joins in parentheses, and the SQL Server kinds use '@'
                    // parameters, matching the prefix CreateCommand assigns.
                    if (dbType == DBType.ACCESS || dbType == DBType.SQLSERVER || dbType == DBType.SQLSERVER_CE)
                        {
                        if (dbType == DBType.ACCESS)
                            {
                            _options.EncloseJoinsWithParentheses = true;
                            }
                            _options.LeftAsQuote = "[";
                            _options.RightAsQuote = "]";
                        if (dbType == DBType.SQLSERVER || dbType == DBType.SQLSERVER_CE)
                            {
                            _options.ParameterPrefix = "@";
                            }
                        }                            
                        else if (dbType == DBType.ORACLE)
                            {
                            // Oracle omits the AS keyword and uses ':' parameters, again matching
                            // CreateCommand.
                            _options.UseAsKeyword = false;
                            _options.ParameterPrefix = ":";
                            }
                    }
                return _options;
                }
        }

        /// <summary>
        /// Method replaces data base dependent symbol '?' in the SQL statement with literal values passed.
        /// </summary>
        /// <param name="sqlStatement">SQL statement that is passed to underlying .Net SQL provider.</param>
        /// <param name="parameters">Parameters that are passed to underlying .Net SQL provider.</param>
        /// <returns>SQL statement where '?' was replaced by actual values.</returns>
        public static string GetFullyQualifiedSQLStatement(string sqlStatement, object[] parameters)
            {
            // An empty result tells callers there is nothing to expand, and LogStatement then logs
            // the raw statement.
            if (parameters == null || parameters.Length == 0)
                {
                return string.Empty;
                }
            StringBuilder sb = new StringBuilder();
            sb.Append(LocalizedStrings.ExecutingSqlStatement);
            int localIndex = 0, argsCount = parameters.Length;
            // Every '?' is replaced in order, including any inside quoted literals. Example:
            // "SELECT * FROM T WHERE A=? AND B=?" with ("x", 5) becomes the localized prefix
            // followed by "SELECT * FROM T WHERE A='x' AND B=5".
            for (int position = 0; position < sqlStatement.Length; position++)
                {
                char nextChar = sqlStatement[position];
                if (nextChar != '?')
                    {
                    sb.Append(nextChar);
                    continue;
                    }
                if (localIndex < argsCount)
                    {
                    object obj = parameters[localIndex++];
                    // Strings and chars are wrapped in single quotes, null becomes NULL, and other
                    // values use ToString, which follows the current culture.
                    if (obj is string || obj is char)
                        {
                        sb.Append(string.Format(CultureInfo.InvariantCulture, @"'{0}'", obj));
                        }
                    else if (obj == null)
                        {
                        sb.Append("NULL");
                        }
                    else
                        {
                        sb.Append(obj.ToString());
                        }
                    }
                else
                    {
                    // Problem with fully-qualifying this sql statement
                    return string.Empty;
                    }
                }
            // Leftover values also yield an empty string, so a result is produced only when the
            // number of markers and values match exactly.
            if (localIndex != argsCount)
                {
                // Problem with fully-qualifying this sql statement
                return string.Empty;
                }
            return sb.ToString();
            }

        private static void LogStatement(string sqlStatement, object[] parameters)
            {
            string fullyQualifiedStatement = GetFullyQualifiedSQLStatement(sqlStatement, parameters);
            // Logged at debug level, falling back to the raw statement when there are no
            // parameters or the expansion fails.
            Logger.Instance.debug(string.IsNullOrEmpty(fullyQualifiedStatement) ? sqlStatement : fullyQualifiedStatement);
            }

        /// <summary>        
        /// This method executes the specified SQL SELECT statement and returns forward only reader (wrapper on <see cref="DbDataReader"/>) (<see cref="DataReader"/>) positioned before first record in resulset.<br/>
        /// Method replaces character '?' specified in SQL statement with actal values given in 
        /// <paramref name="parameters"/> using order of '?' symbols in <paramref name="sqlStatement"/>.<br/>
        /// <p>Possible issues:<br/>
        /// You may get quates around overloaded SQL statement only if you were using ? form. If you need various reefer to actual 
        /// <c>System.Data.OleDb.OleDbCommand</c> for your specific provider.
        /// </p>
        /// </summary>
        /// <param name="sqlStatement">SELECT SQL statement. May contain '?' symbol instead of some values.</param>
        /// <param name="parameters">Actual values to be inserted into SQL statement. Is may replae some of '?' 
        /// symbols and uses order of '?' in sqlStatement to specify position.</param>
        /// <returns></returns>
        public DataReader ExecuteStatement(string sqlStatement, params object[] parameters)
            {
            CheckIfDisposed();
            LogStatement(sqlStatement, parameters);

            // Disposing the command does not close its connection; the reader returned below keeps
            // reading from it.
            using (DbCommand cmd = CreateCommand(sqlStatement, parameters))
                {                
                DbDataReader dataReader;
                try
                    {
                    dataReader = cmd.ExecuteReader();
                    }
                catch (Exception ex)
                    {
                    // The expanded text is empty here when values and markers do not match;
                    // ExecuteCommand substitutes the raw statement in that case.
                    var sqlWithParams = GetFullyQualifiedSQLStatement(sqlStatement, parameters);
                    Logger.Instance.error(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.Statement0HasFailed1, sqlWithParams, ex.Message));
                    // ThrowingPolicy.Apply produces the exception that is actually thrown in place
                    // of the original.
                    throw ThrowingPolicy.Apply(ex);
                    }

                // The connection stays marked busy until the caller disposes the returned reader,
                // which releases it through FreeConnection.
                return RegisterDataReader(dataReader, cmd.Connection);
                }
            }

        /// <summary>
        /// This method excecutes the specified SQL INSERT, UPDATE, or DELETE statement and returns the number of rows affected.<br/>
        /// Method replaces character '?' specified in SQL statement with actual values given in 
        /// <paramref name="parameters"/> using order of '?' symbols in <paramref name="sqlStatement"/>.<br/>
        /// </summary>
        /// <param name="sqlStatement">INSERT, UPDATE, or DELETE SQL statement. May contain '?' symbol instead of some values.</param>
        /// <param name="parameters">Actual values to be inserted into SQL statement. Is may replae some of '?' 
        /// symbols and uses order of '?' in sqlStatement to specify position.</param>
        /// <returns>Number of rows affected.</returns>
        public int ExecuteCommand(string sqlStatement, params object[] parameters)
            {
            CheckIfDisposed();
            LogStatement(sqlStatement, parameters);
            using (DbCommand cmd = CreateCommand(sqlStatement, parameters))
                {
                try
                    {
                    // The connection used here is never marked busy, so it remains available to
                    // the next command or reader.
                    return cmd.ExecuteNonQuery();                    
                    }                
                catch (Exception ex)
                {
                    // Only an OleDbException with this exact error code triggers the column-size
                    // check; if no oversized string field is found, control falls through to the
                    // generic logging below.
                    if (ex.GetType() == typeof(OleDbException) &&
                        ((OleDbException) ex).ErrorCode == unchecked((int) (0x80040E57)))
                        {
                        string msg = LocalizedStrings.FieldsWhichMayBeTooSmallToHoldData;
                        string sFields = GetFieldsForWhichDataIsTooLarge(sqlStatement, parameters);
                        if (sFields.Length > 0)
                            {
                            // The original exception is kept as InnerException, and the message
                            // appends the offending fields as comma-separated Table.Column pairs.
                            Exception newException = new Exception(ex.Message + "\n" + msg + sFields, ex);
                            Logger.Instance.error(newException.Message);
                            throw ThrowingPolicy.Apply(newException);
                            }
                        }
                    var sqlWithParams = GetFullyQualifiedSQLStatement(sqlStatement, parameters);
                    Logger.Instance.error(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.Statement0HasFailed1, string.IsNullOrEmpty(sqlWithParams) ? sqlStatement : sqlWithParams, ex.Message));
                    throw ThrowingPolicy.Apply(ex);
                    }
                }
            }

        private bool GetTableNameAndFieldCollectionFromInsertSQLStatement(string sqlStatement, object[] parameters, out string outTableName, out string[] outFieldNames)
            {
            // Table and Columns accept names with or without square brackets; the Values group
            // accepts one or more parenthesized lists of words, quotes, '?' and commas.
            string regExp =
                "(INSERT\\s+INTO\\s+)(?<Table>\\[?\\w+\\]?)(\\s+\\()(?<Columns>[\\[?\\w+\\]?,?\\s*]+)(\\)\\s+VALUES\\s+)(?<Values>(\\(['?\\w+'?,?\\s*]+\\)\\,?;?\\s*)+)";
            Regex re = new Regex(regExp);
            bool isMatch = re.IsMatch(sqlStatement);
            if (!isMatch)
                {
                // With no match, the outputs are an empty table name and a single empty field
                // name; the caller ignores the return value, so its later schema query on an empty
                // table fails and is caught there.
                outTableName = "";
                outFieldNames = new string[] {""};
                return false;
                }
            // Split keeps captured groups in its result array, and the table and column texts are
            // read from that array at the positions given by their group numbers.
            string[] rgsSplit = re.Split(sqlStatement);
            var tableName = rgsSplit[re.GroupNumberFromName("Table")];
            var fields = rgsSplit[re.GroupNumberFromName("Columns")];
            tableName = RemoveSquareBracketsAndSpaces(tableName);
            outTableName = tableName;
            // Example: a column list "[A], B" splits into "[A]" and " B", which become A and B.
            var asFields = fields.Split(',');
            for (int i=0;i<asFields.Length;i++)
                {
                asFields[i] = RemoveSquareBracketsAndSpaces(asFields[i]);
                }
            outFieldNames = asFields;
            return true;
            }

        private bool GetTableNameAndFieldCollectionFromUpdateSQLStatement(string sqlStatement, object[] parameters, out string outTableName, out string[] outFieldNames)
            {
            string regExp =
                "(UPDATE\\s+)(?<Table>\\[?\\w+\\]?)\\s+(SET)\\s+(?<Columns>[\\[?\\w+\\]?\\s*=\\s*\\w+,?\\s*]+)\\s+(WHERE.+)";
            Regex re = new Regex(regExp);
            // The match result is discarded; when the statement does not fit the pattern, the
            // indexing below throws, and GetFieldsForWhichDataIsTooLarge catches that.
            re.IsMatch(sqlStatement);
            string[] rgsSplit = re.Split(sqlStatement);
            var tableName = rgsSplit[re.GroupNumberFromName("Table")];
            var fields = rgsSplit[re.GroupNumberFromName("Columns")];
            var asFields = fields.Split(',');
            tableName = RemoveSquareBracketsAndSpaces(tableName);
            for (int i = 0; i < asFields.Length; i++)
                {
                // Each assignment such as "[A] = ?" keeps only the part before '=', giving A; this
                // method returns true whenever it does not throw.
                asFields[i] = RemoveSquareBracketsAndSpaces(asFields[i].Split('=')[0]);
                }
            outTableName = tableName;
            outFieldNames = asFields;
            return true;
            }

        private string GetFieldsForWhichDataIsTooLarge(string sqlStatement, object[] parameters)
            {
            try
              {
              string fieldsExceedingLimits = "";
              string tableName;
              string[] asFields;
              // The statement's leading keyword decides which parser runs; anything other than
              // INSERT or UPDATE reports no fields.
              if (sqlStatement.Trim().ToUpper().StartsWith("INSERT"))
                  {
                  GetTableNameAndFieldCollectionFromInsertSQLStatement(sqlStatement, parameters, out tableName, out asFields);
                  }
              else if (sqlStatement.Trim().ToUpper().StartsWith("UPDATE"))
                  {
                  GetTableNameAndFieldCollectionFromUpdateSQLStatement(sqlStatement, parameters, out tableName, out asFields);
                  }
              else
                  {
                  return "";
                  }
              GetConnection();
              // CommandBehavior.SchemaOnly fetches column metadata without rows, and passing null
              // parameters skips placeholder handling.
              using (DbCommand command = CreateCommand("SELECT * FROM " + tableName, null))
                  {
                  DataTable schemaTable;
                  using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SchemaOnly))
                      {
                      schemaTable = reader.GetSchemaTable();
                      }
                  Dictionary<string, DataRow> allColumnsDictionary = new Dictionary<string, DataRow>();
                  foreach (DataRow row in schemaTable.Rows)
                      {
                      // Column names are upper-cased so the lookup below ignores case; two columns
                      // differing only in case would make Add throw, and the method would return
                      // an empty string.
                      allColumnsDictionary.Add(row["ColumnName"].ToString().ToUpper(), row);
                      }
                  // Fields and parameters are paired by position, so the i-th listed column is
                  // checked against the i-th value. Example: a string column A with ColumnSize 10
                  // and a 12-character value yields "T.A".
                  for (int i = 0; i < asFields.Length; i++)
                      {
                      DataRow row = allColumnsDictionary[asFields[i].ToUpper()];
                      if (parameters.GetValue(i) != null &&
                          (Type)row["DataType"] == typeof(string) &&
                          parameters.GetValue(i).ToString().Length > Convert.ToInt32(row["ColumnSize"]))
                          {
                          fieldsExceedingLimits = fieldsExceedingLimits + tableName + "." + asFields[i] + ",";
                          }
                      }
                  // Removes the trailing comma left by the loop, so "T.A,T.B," becomes "T.A,T.B".
                  if (fieldsExceedingLimits.EndsWith(","))
                      {
                      fieldsExceedingLimits = fieldsExceedingLimits.Substring(0, fieldsExceedingLimits.Length - 1);
                      }
                  return fieldsExceedingLimits;
                  }
              }
            catch (Exception)
              {
              // Any failure while parsing or reading the schema yields an empty string, and
              // ExecuteCommand then falls back to its generic error.
              return "";
              }
            }

        private string RemoveSquareBracketsAndSpaces(string stringToProcess)
            {
            string retVal = stringToProcess.Trim();
            // Brackets are stripped only when both are present: " [Name] " becomes Name, while
            // "[Name" comes back trimmed but otherwise unchanged.
            if (!retVal.Trim().StartsWith("[") || !retVal.Trim().EndsWith("]"))
                {
                return retVal;
                }
            // Drops the leading '['; the next line drops the trailing ']'.
            retVal = retVal.Substring(1, retVal.Length - 1);
            retVal = retVal.Substring(0, retVal.Length - 1);
            return retVal;
            }
        }
    }
