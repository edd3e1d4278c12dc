using Syrofen.Support.Support;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;

namespace Syrofen.SCADA.Domain
{
   /// <summary>
   /// The SqlDataSourceConnection class manages an open connection to a database data source that uses a Microsoft
   /// SQL Data Provider to connect to an existing Microsoft SQL Server database and associated tables
   /// </summary>
   [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is a completely auto generated file.")]
   public class SqlDataSourceConnection : DatabaseDataSourceConnectionBase
   {
      #region Constructor(s)

      /// <summary>
      /// Initializes a new instance of the SqlDataSourceConnection class.
      /// </summary>
      public SqlDataSourceConnection()
         :
         base(string.Empty)
      {
      }

      #endregion Constructor(s)

      #region Methods

      #region Protected Methods

      protected override IDbConnection NewDbConnection()
      {
         return new SqlConnection(ConnectionString);
      }

      protected override IDbDataAdapter NewDbDataAdapter(string selectCommandText)
      {
         return new SqlDataAdapter(selectCommandText, (SqlConnection)DbConnection);
      }

      /// <summary>
      /// Returns information about the database schema using the Sql connection
      /// </summary>
      /// <returns>DataTable containing information about database schema</returns>
      protected override DataTable GetTables()
      {
         // Returns all tables visible to the login. No type restriction is applied here.
         return SqlConnection.GetSchema(SqlClientMetaDataCollectionNames.Tables);
      }

      /// <summary>
      /// Returns information about the schema of a specific database table using the Sql connection
      /// </summary>
      /// <param name="tableName">String containing table name</param>
      /// <returns>DataTable containing information about columns in a table</returns>
      [SuppressMessage("Syrofen.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "DbConnection is decorated with [return:AllowNull()] so that CodeAnalysis knows it can return null")]
      protected override DataTable GetColumns(string tableName)
      {
         // SQL Server column restrictions are ordered catalog, owner, table, column. Only the
         // table is fixed.
         string[] restrictionValue = new string[] { null, null, tableName, null };
         return SqlConnection.GetSchema(SqlClientMetaDataCollectionNames.Columns, restrictionValue);
      }

      /// <summary>
      /// Returns ColumnDataType of the column corresponding to SchemaDataRow
      /// </summary>
      /// <param name="schemaDataRow">DataRow containing information about the column</param>
      /// <returns>ColumnDataType of the column corresponding to SchemaDataRow</returns>
      protected override ColumnDataType GetColumnDataTypeFromSchemaDataRow(DataRow schemaDataRow)
      {
         // DATA_TYPE is the server's type name, such as "int" or "nvarchar". The cast assumes it
         // is a string.
         string dataType = (string)schemaDataRow["DATA_TYPE"];

         // SqlDbType names are compared ignoring case, so "bit" matches Bit and "nvarchar" matches
         // NVarChar.
         if (dataType.Equals(SqlDbType.Bit.ToString(), StringComparison.InvariantCultureIgnoreCase))
         {
            return ColumnDataType.Boolean;
         }

         if (dataType.Equals(SqlDbType.DateTime.ToString(), StringComparison.InvariantCultureIgnoreCase) ||
            dataType.Equals(SqlDbType.DateTime2.ToString(), StringComparison.InvariantCultureIgnoreCase) ||
            dataType.Equals(SqlDbType.DateTimeOffset.ToString(), StringComparison.InvariantCultureIgnoreCase) ||
            dataType.Equals(SqlDbType.SmallDateTime.ToString(), StringComparison.InvariantCultureIgnoreCase))
         {
            return ColumnDataType.DateTime;
         }

         if (dataType.Equals(SqlDbType.BigInt.ToString(), StringComparison.InvariantCultureIgnoreCase) ||
            dataType.Equals(SqlDbType.Decimal.ToString(), StringComparison.InvariantCultureIgnoreCase) ||
            dataType.Equals(SqlDbType.Float.ToString(), StringComparison.InvariantCultureIgnoreCase) ||
            dataType.Equals(SqlDbType.Int.ToString(), StringComparison.InvariantCultureIgnoreCase) ||
            dataType.Equals(SqlDbType.Money.ToString(), StringComparison.InvariantCultureIgnoreCase) ||
            dataType.Equals(SqlDbType.Real.ToString(), StringComparison.InvariantCultureIgnoreCase) ||
            dataType.Equals(SqlDbType.SmallInt.ToString(), StringComparison.InvariantCultureIgnoreCase) ||
            dataType.Equals(SqlDbType.SmallMoney.ToString(), StringComparison.InvariantCultureIgnoreCase) ||
            dataType.Equals(SqlDbType.TinyInt.ToString(), StringComparison.InvariantCultureIgnoreCase))
         {
            return ColumnDataType.Numeric;
         }

         if (dataType.Equals(SqlDbType.Char.ToString(), StringComparison.InvariantCultureIgnoreCase) ||
            dataType.Equals(SqlDbType.NChar.ToString(), StringComparison.InvariantCultureIgnoreCase) ||
            dataType.Equals(SqlDbType.NText.ToString(), StringComparison.InvariantCultureIgnoreCase) ||
            dataType.Equals(SqlDbType.NVarChar.ToString(), StringComparison.InvariantCultureIgnoreCase) ||
            dataType.Equals(SqlDbType.Text.ToString(), StringComparison.InvariantCultureIgnoreCase) ||
            dataType.Equals(SqlDbType.VarChar.ToString(), StringComparison.InvariantCultureIgnoreCase))
         {
            return ColumnDataType.String;
         }

         // Any type name not listed above maps to Unusable.
         return ColumnDataType.Unusable;
      }

      protected override string BuildConnectionString()
      {
         return string.Empty;
      }

      #endregion Protected Methods

      #endregion Methods

      #region Properties

      protected override string DefaultDateTimeSQLPrefix
      {
         // Date literals use single quotes and field names use square brackets.
         get { return "'"; }
      }

      protected override string DefaultDateTimeSQLSuffix
      {
         get { return "'"; }
      }

      protected override string DefaultFieldNameSQLPrefix
      {
         get { return "["; }

      }

      protected override string DefaultFieldNameSQLSuffix
      {
         get { return "]"; }
      }

      private SqlConnection SqlConnection
      {
         get
         {
            // Null when DbConnection is not a SqlConnection. The adapter cast above throws
            // instead.
            return DbConnection as SqlConnection;
         }
      }

      #endregion Properties
   }
}
