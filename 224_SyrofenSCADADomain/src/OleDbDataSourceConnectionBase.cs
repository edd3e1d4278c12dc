using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using System;
using System.Data;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace Syrofen.SCADA.Domain
{
   /// <summary>
   /// The OleDbDataSourceConnectionBase class manages an open connection to a database data source that uses an 
   /// OleDb (Object Linking and Embedding Database) connection.
   /// </summary>
   [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is a completely auto generated file.")]
   public abstract class OleDbDataSourceConnectionBase : DatabaseDataSourceConnectionBase
   {
      #region Constructor(s)

      /// <summary>
      /// Initializes a new instance of the OleDbDataSourceConnectionBase class.
      /// </summary>
      /// <param name="dataSourcePath">String that represents the full path to the data source file.
      /// The path will be used to construct the Data Source portion of the connectionString</param>
      public OleDbDataSourceConnectionBase(string dataSourcePath)
         :
         base(dataSourcePath)
      {
      }

      #endregion Constructor(s)

      #region Methods

      #region Protected Methods

      protected override IDbConnection NewDbConnection()
      {
         return new OleDbConnection(ConnectionString);
      }

      protected override IDbDataAdapter NewDbDataAdapter(string selectCommandText)
      {
         // The cast requires DbConnection to be the OleDbConnection made by NewDbConnection. Any
         // other type throws InvalidCastException.
         return new OleDbDataAdapter(selectCommandText, (OleDbConnection)DbConnection);
      }

      /// <summary>
      /// Returns information about the database schema using the OleDB connection
      /// </summary>
      /// <returns>DataTable containing information about database schema</returns>
      protected override DataTable GetTables()
      {
         // Null restrictions return every table type, including views and system tables. The
         // Access subclass narrows this to user tables.
         return OleDbConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
      }

      /// <summary>
      /// Returns information about the schema of a specific database table using the OleDB connection
      /// </summary>
      /// <param name="tableName">String containing table name</param>
      /// <returns>DataTable containing information about columns in a table</returns>
      [SuppressMessage("Syrofen.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "OleDbConnection.GetOleDbSchemaTable(Guid, object[]) is decorated with [return:AllowNull()] so that CodeAnalysis knows it can return null")]
      protected override DataTable GetColumns(string tableName)
      {
         // OLE DB column restrictions are ordered catalog, schema, table, column. Only the table
         // is fixed.
         object[] restrictionValue = new object[] { null, null, tableName, null };
         return OleDbConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, restrictionValue);
      }

      /// <summary>
      /// Returns ColumnDataType of the column corresponding to SchemaDataRow
      /// </summary>
      /// <param name="schemaDataRow">DataRow containing information about the column</param>
      /// <returns>ColumnDataType of the column corresponding to SchemaDataRow</returns>
      protected override ColumnDataType GetColumnDataTypeFromSchemaDataRow(DataRow schemaDataRow)
      {
         // DATA_TYPE holds the provider's numeric type indicator. Any code not listed below falls
         // to default and maps to Unusable.
         int dataType = Convert.ToInt32(schemaDataRow["DATA_TYPE"]);
         switch(dataType)
         {
            case 11://VT_BOOL
               return ColumnDataType.Boolean;
               
            case 7://VT_DATE
            case 64://VT_FILETIME
            case 133://VT_DBDATE
            case 135://VT_DBTIMESTAMP
               return ColumnDataType.DateTime;

            case 2://VT_I2
            case 3://VT_I4
            case 4://VT_R4
            case 5://VT_R8
            case 6://VT_CY
            case 14://VT_DECIMAL
            case 16://VT_I1
            case 17://VT_UI1
            case 18://VT_UI2
            case 19://VT_UI4
            case 20://VT_I8
            case 21://VT_UI8
            case 131://VT_DBNUMERIC
            case 139://VT_VARNUMERIC
            {
               return ColumnDataType.Numeric;
            }

            case 8://VT_BSTR
            case 129://VT_CHAR
            case 130://VT_WCHAR
            case 200://VT_VARCHAR
            case 201://VT_LONGVARCHAR
            case 202://VT_VARWCHAR
            case 203://VT_LONGVARWCHAR
            {
               return ColumnDataType.String;
            }
            // These codes are named only to document them; they take the same Unusable path as
            // default. The Oracle subclass re-maps 13 afterwards.
            case 0://VT_EMPTY
            case 9://VT_DISPATCH
            case 10://VT_ERROR
            case 12://VT_VARIANT
            case 13://VT_UNKNOWN
            case 72://GUID
            case 128://VT_BINARY
            case 134://VT_DBTIME
            case 138://VT_DBTIMESTAMPOFFSET
            case 204://VARBINARY
            case 205://LONGVARBINARY
            default:
            {
               return ColumnDataType.Unusable;
            }
         }
      }

      #endregion Protected Methods

      #endregion Methods

      #region Properties

      public override string ConnectionString
      {
         get
         {
            // Only a 64-bit process passes the stored string through the library fix-up. A 32-bit
            // process gets the stored string unchanged.
            if (ProcessLibrary.IsRunningAs64Bit)
            {
               return OleDbLibrary.FixupOleDbJetConnectionStringsIfX64(m_connectionString);
            }
            else
            {
               return m_connectionString;
            }
         }
      }

      internal override string LogLabel
      {
         get
         {
            // The label comes from the data source when one is set, then from the file name for
            // file-based connections, else from the class name.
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

      protected OleDbConnection OleDbConnection
      {
         // Null when DbConnection is not an OleDbConnection, so callers dereferencing it need the
         // connection created first.
         get { return DbConnection as OleDbConnection; }
      }

      #endregion Properties
   }
}
