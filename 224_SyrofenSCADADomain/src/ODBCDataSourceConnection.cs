/*
 * Connects to a data source through ODBC and maps ODBC schema rows into the domain's column types.
 * BuildConnectionString composes nothing, so the connection string is used as given. Tables and
 * columns come from OdbcConnection.GetSchema on the connection created by NewDbConnection. Before
 * a connection is tested, the string is parsed, the base checks run, and any DSN it names must
 * appear among the user or machine ODBC data sources in the registry. Deciding whether the source
 * is a file may rewrite DataSourcePath as a side effect.
 */
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace Syrofen.SCADA.Domain
{
   /// <summary>
   /// The ODBCDataSourceConnection class manages an open connection to a database data source that uses an 
   /// ODBC (Open DataBase Connectivity) connection via a user defined connectionString.
   /// </summary>
   [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is a completely auto generated file.")]
   public class ODBCDataSourceConnection : DatabaseDataSourceConnectionBase
   {
      #region Constructor(s)

      /// <summary>
      /// Initializes a new instance of the ODBCDataSourceConnection class.
      /// </summary>
      /// <param name="dataSourcePath">String that represents the path or name of the data source.</param>
      public ODBCDataSourceConnection(string dataSourcePath)
         :
         base(dataSourcePath)
      {
      }

      #endregion Constructor(s)

      #region Methods

      #region Protected Methods

      protected override IDbConnection NewDbConnection()
      {
         return new OdbcConnection(ConnectionString);
      }

      protected override IDbDataAdapter NewDbDataAdapter(string selectCommandText)
      {
         // The cast expects DbConnection to hold the OdbcConnection made by NewDbConnection; any
         // other connection type throws InvalidCastException here.
         return new OdbcDataAdapter(selectCommandText, (OdbcConnection)DbConnection);
      }

      /// <summary>
      /// Returns information about the database schema using the Odbc connection
      /// </summary>
      /// <returns>DataTable containing information about database schema</returns>
      protected override DataTable GetTables()
      {
         // Unlike the Access override, no table-type restriction is passed, so every entry the
         // driver lists in its Tables collection is returned.
         return OdbcConnection.GetSchema(OdbcMetaDataCollectionNames.Tables);
      }

      /// <summary>
      /// Returns information about the schema of a specific database table using the Odbc connection
      /// </summary>
      /// <param name="tableName">String containing table name</param>
      /// <returns>DataTable containing information about columns in a table</returns>
      [SuppressMessage("Syrofen.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "DbConnection is decorated with [return:AllowNull()] so that CodeAnalysis knows it can return null")]
      protected override DataTable GetColumns(string tableName)
      {
         // Restrictions are positional: the third slot filters on the table name, and the null
         // slots leave catalog, owner and column unfiltered.
         string[] restrictionValue = new string[] { null, null, tableName, null };
         return OdbcConnection.GetSchema(OdbcMetaDataCollectionNames.Columns, restrictionValue);
      }

      /// <summary>
      /// Returns ColumnDataType of the column corresponding to SchemaDataRow
      /// </summary>
      /// <param name="schemaDataRow">DataRow containing information about the column</param>
      /// <returns>ColumnDataType of the column corresponding to SchemaDataRow</returns>
      protected override ColumnDataType GetColumnDataTypeFromSchemaDataRow(DataRow schemaDataRow)
      {
         // TYPE_NAME is the driver's own type name and is compared ignoring case, so "Double" and
         // "DOUBLE" both give Numeric. A name in none of the lists, such as "BINARY", or a DBNull
         // that converts to an empty string, gives Unusable.
         string dataType = Convert.ToString(schemaDataRow["TYPE_NAME"]);
         
         if (dataType.Equals("BIGINT", StringComparison.InvariantCultureIgnoreCase) ||
             dataType.Equals("COUNTER", StringComparison.InvariantCultureIgnoreCase) ||
             dataType.Equals("CURRENCY", StringComparison.InvariantCultureIgnoreCase) ||
             dataType.Equals("DEC", StringComparison.InvariantCultureIgnoreCase) ||
             dataType.Equals("DECIMAL", StringComparison.InvariantCultureIgnoreCase) ||
             dataType.Equals("DOUBLE", StringComparison.InvariantCultureIgnoreCase) ||
             dataType.Equals("DOUBLE PRECISION", StringComparison.InvariantCultureIgnoreCase) ||
             dataType.Equals("FLOAT", StringComparison.InvariantCultureIgnoreCase) ||
             dataType.Equals("INT", StringComparison.InvariantCultureIgnoreCase) ||
             dataType.Equals("INT64", StringComparison.InvariantCultureIgnoreCase) ||
             dataType.Equals("INTEGER", StringComparison.InvariantCultureIgnoreCase) ||
             dataType.Equals("LARGEINT", StringComparison.InvariantCultureIgnoreCase) ||
             dataType.Equals("MONEY", StringComparison.InvariantCultureIgnoreCase) ||
             dataType.Equals("NUMBER", StringComparison.InvariantCultureIgnoreCase) ||
             dataType.Equals("NUMERIC", StringComparison.InvariantCultureIgnoreCase) ||
             dataType.Equals("REAL", StringComparison.InvariantCultureIgnoreCase) ||
             dataType.Equals("SMALLINT", StringComparison.InvariantCultureIgnoreCase) ||
             dataType.Equals("SMALLMONEY", StringComparison.InvariantCultureIgnoreCase) ||
             dataType.Equals("TINYINT", StringComparison.InvariantCultureIgnoreCase))
         {
            return ColumnDataType.Numeric;
         }

         if (dataType.Equals("BIT", StringComparison.InvariantCultureIgnoreCase) ||
             dataType.Equals("BOOL", StringComparison.InvariantCultureIgnoreCase) ||
             dataType.Equals("BOOLEAN", StringComparison.InvariantCultureIgnoreCase) ||
             dataType.Equals("LOGICAL", StringComparison.InvariantCultureIgnoreCase))
         {
            return ColumnDataType.Boolean;
         }

         if (dataType.Equals("CHAR", StringComparison.InvariantCultureIgnoreCase) ||
             dataType.Equals("LONGCHAR", StringComparison.InvariantCultureIgnoreCase) ||
             dataType.Equals("NCHAR", StringComparison.InvariantCultureIgnoreCase) ||
             dataType.Equals("NTEXT", StringComparison.InvariantCultureIgnoreCase) ||
             dataType.Equals("NVARCHAR", StringComparison.InvariantCultureIgnoreCase) ||
             dataType.Equals("NVARCHAR2", StringComparison.InvariantCultureIgnoreCase) ||
             dataType.Equals("MEMO", StringComparison.InvariantCultureIgnoreCase) ||
             dataType.Equals("TEXT", StringComparison.InvariantCultureIgnoreCase) ||
             dataType.Equals("VARCHAR", StringComparison.InvariantCultureIgnoreCase) ||
             dataType.Equals("VARCHAR2", StringComparison.InvariantCultureIgnoreCase))
         {
            return ColumnDataType.String;
         }

         if (dataType.Equals("DATE", StringComparison.InvariantCultureIgnoreCase) ||
             dataType.Equals("DATETIME", StringComparison.InvariantCultureIgnoreCase) ||
             dataType.Equals("TIMESTAMP", StringComparison.InvariantCultureIgnoreCase))
         {
            return ColumnDataType.DateTime;
         }

         return ColumnDataType.Unusable;
      }

      protected override string BuildConnectionString()
      {
         // Nothing is composed from DataSourcePath here, unlike the Access and Excel classes,
         // which build a provider and data source string.
         return string.Empty;
      }

      protected override bool GetIsFileBasedConnection()
      {
         try
         {
            // A malformed string makes the builder throw ArgumentException, which is reported
            // through HandleError and leads to false.
            OdbcConnectionStringBuilder connectionStringBuilder = new OdbcConnectionStringBuilder(ConnectionString);
            string localDataSourcePath = DataSourcePath;
            // The helper may rewrite the path passed by reference, and that result is written
            // back, so calling this method can change DataSourcePath.
            DataSourceFileType dataSourceFileType = ScadaSupportLibrary.GetODBCConnectionDataSourceFileType(connectionStringBuilder, ref localDataSourcePath);
            DataSourcePath = localDataSourcePath;

            // Only database files and DSN files count as file based; a folder does not.
            return dataSourceFileType == DataSourceFileType.File || dataSourceFileType == DataSourceFileType.DSNFile;
         }
         catch(ArgumentException exception)
         {
            HandleError(exception, null);
         }

         return false;
      }

      protected override TestConnectionResult TestConnectionPreValidation(IMessageHandler messageHandler)
      {
         OdbcConnectionStringBuilder builder;
         try
         {
            // Parsing first lets a malformed string be reported as ConnectionStringIsInvalid
            // before the base checks run; the parsed builder is then reused for the DSN check.
            builder = new OdbcConnectionStringBuilder(ConnectionString);
         }
         catch (ArgumentException)
         {
            string connectionStringIsInvalidMessage = TextManager.Current["TestConnection_ConnectionStringIsInvalid"];
            HandleError(connectionStringIsInvalidMessage, messageHandler);
            return TestConnectionResult.ConnectionStringIsInvalid;
         }

         TestConnectionResult testResult = base.TestConnectionPreValidation(messageHandler);

         if (testResult != TestConnectionResult.ConnectionOK)
         {
            return testResult;
         }

         // A DSN missing from the registry is reported as information rather than as an error, and
         // the test stops with ConnectionDsnDoesNotExist.
         if (UsesDataSourceName(builder))
         {
            if (!GetAvailableDsn().Contains(builder.Dsn))
            {
               string connectionDsnDoesNotExist = TextManager.Current["TestConnection_ConnectionDsnDoesNotExist"];
               HandleInformation(connectionDsnDoesNotExist, messageHandler);
               return TestConnectionResult.ConnectionDsnDoesNotExist;
            }
         }

         return TestConnectionResult.ConnectionOK;
      }

      #endregion Protected Methods

      #region Private Methods

      private bool UsesDataSourceName(OdbcConnectionStringBuilder builder)
      {
         string localDataSourcePath = DataSourcePath;
         // Counts as DSN-based only when the helper finds the string not file based, a DSN is
         // present, and that DSN equals DataSourcePath exactly, case included. For example,
         // Dsn=Plant with DataSourcePath "plant" gives false. Any path the helper rewrites is
         // discarded here.
         if (ScadaSupportLibrary.GetODBCConnectionDataSourceFileType(builder, ref localDataSourcePath) == DataSourceFileType.NotFileBased)
         {
            if (!string.IsNullOrEmpty(builder.Dsn))
            {
               return builder.Dsn == DataSourcePath;
            }
         }

         return false;
      }

      private HashSet<string> GetAvailableDsn()
      {
         HashSet<string> dsnList = new HashSet<string>();
         try
         {
            // Both keys are opened read-only and merged into one set, so a name defined for the
            // user and the machine appears once; a missing key is skipped.
            using (RegistryKey dsnKeyCurrentUser = Registry.CurrentUser.OpenSubKey(@"Software\ODBC\ODBC.INI\ODBC Data Sources", false))
            {
               if (dsnKeyCurrentUser != null)
               {
                  dsnList.UnionWith(dsnKeyCurrentUser.GetValueNames());
               }
            }
            using (RegistryKey dsnKeyLocalMachine = Registry.LocalMachine.OpenSubKey(@"Software\ODBC\ODBC.INI\ODBC Data Sources", false))
            {
               if (dsnKeyLocalMachine != null)
               {
                  dsnList.UnionWith(dsnKeyLocalMachine.GetValueNames());
               }
            }

            // A key's default value shows up as an empty value name, so it is dropped from the
            // list of DSNs.
            dsnList.Remove(string.Empty);
         }
         catch (Exception exception)
         {
            // On any registry failure, the error is reported and the names gathered so far are
            // returned, possibly none, which then makes the DSN lookup fail.
            HandleError(exception, null);
         }

         return dsnList;
      }

      #endregion Private Methods

      #endregion Methods

      #region Properties

      internal override string LogLabel
      {
         get
         {
            // Prefers the data source's own label, then the file name of DataSourcePath for
            // file-based connections, then the class name. The file-based check may update
            // DataSourcePath before its name is taken.
            if (DatabaseDataSource != null)
            {
               return DatabaseDataSource.LogLabel;
            }

            if (GetIsFileBasedConnection())
            {
               return Path.GetFileName(DataSourcePath);
            }

            return GetType().Name;
         }
      }

      protected override string DefaultDateTimeSQLPrefix
      {
         // Date literals are wrapped in # and field names in square brackets when SQL is built, as
         // in [Flow Rate].
         get { return "#"; }
      }

      protected override string DefaultDateTimeSQLSuffix
      {
         get { return "#"; }
      }

      protected override string DefaultFieldNameSQLPrefix
      {
         get { return "["; }
      }

      protected override string DefaultFieldNameSQLSuffix
      {
         get { return "]"; }
      }

      private OdbcConnection OdbcConnection
      {
         // Yields null when DbConnection is null or is not an OdbcConnection.
         get { return DbConnection as OdbcConnection; }
      }

      #endregion Properties
   }
}
