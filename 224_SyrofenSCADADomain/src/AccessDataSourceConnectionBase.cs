using Syrofen.SCADA.Domain;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Diagnostics.CodeAnalysis;

namespace Syrofen.SCADA.Domain
{
   /// <summary>
   /// The AccessDataSourceConnectionBase class encapsulates the basic fuctionality
   /// needed by most access database connections that use OLE DB
   /// </summary>
   public abstract class AccessDataSourceConnectionBase : OleDbDataSourceConnectionBase
   {
      #region Constructors

      /// <summary>
      /// Initializes a new instance of the AccessDataSourceConnectionBase class
      /// </summary>
      /// <param name="dataSourcePath">String that represents the full path to an Access file <see cref="IDataSourceConnection.DataSourcePath" />.
      /// The path will be used to construct the Data Source portion of the connectionString</param>
      public AccessDataSourceConnectionBase(string dataSourcePath)
         :
         base(dataSourcePath)
      {
      }

      #endregion Constructors

      #region Methods

      #region Protected Methods

      /// <summary>
      /// Returns only the user tables of the Access database, since Access
      /// will also return system tables.
      /// </summary>
      /// <returns>A DataTable representing the set of database tables as returned from the OleDbConnection Schema collection</returns>
      [SuppressMessage("Syrofen.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "OleDbConnection.GetOleDbSchemaTable(Guid, object[]) is decorated with [return:AllowNull()] so that CodeAnalysis knows it can return null")]
      protected override DataTable GetTables()
      {
         // The restrictions are catalog, schema, table name and table type. Passing "TABLE" as the
         // type keeps views and system tables out of the list that the base restriction of null
         // would return.
         return OleDbConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });//don't use System
      }

      protected override IEnumerable<ScadaSignal> ReadSignalsPresentInSourceForMultipleValuesPerRow()
      {
         foreach (ColumnInfo column in DatabaseDataSource.GetAvailableColumns())
         {
            // Columns typed DateTime and the column named exactly "ID" (ordinal, case-sensitive
            // match) never become signals. Every other column, of any type, yields one signal
            // named after the table and column.
            if (column.ColumnDataType != ColumnDataType.DateTime && column.ColumnName != "ID")
            {
               yield return ScadaFactory.NewScadaSignal(DatabaseDataSource.TableName, column.ColumnName);
            }
         }
      }

      #endregion Protected Methods

      #endregion Methods
   }
}
