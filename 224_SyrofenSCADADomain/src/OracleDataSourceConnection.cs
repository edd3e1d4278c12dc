using System;
using System.Data;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;

namespace Syrofen.SCADA.Domain
{
   /// <summary>
   /// OracleDataSourceConnection class encapsulates a specific OLE DB connection to a collection of tables stored in an Oracle database.
   /// </summary>
   [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is a completely auto generated file.")]
   public class OracleDataSourceConnection : OleDbDataSourceConnectionBase
   {
      #region Constructor(s)

      /// <summary>
      /// Initializes a new instance of the OracleDataSourceConnection class.
      /// </summary>
      public OracleDataSourceConnection()
         :
         base(string.Empty)
      {
      }

      #endregion Constructor(s)

      #region Methods

      #region Protected Methods

      /// <summary>
      /// Returns an empty string, since the connection string is user defined.
      /// </summary>
      /// <returns>An empty string.</returns>
      protected override string BuildConnectionString()
      {
         // No path is given to the constructor; the connection string is expected to be assigned
         // as entered by the user.
         return string.Empty;
      }

      /// <summary>
      /// Returns ColumnDataType of the column corresponding to SchemaDataRow
      /// </summary>
      /// <param name="schemaDataRow">DataRow containing information about the column</param>
      /// <returns>ColumnDataType of the column corresponding to SchemaDataRow</returns>
      protected override ColumnDataType GetColumnDataTypeFromSchemaDataRow(DataRow schemaDataRow)
      {
         // Only columns the base cannot classify get the Oracle-specific second look, so all base
         // mappings are kept.
         ColumnDataType columnDataType = base.GetColumnDataTypeFromSchemaDataRow(schemaDataRow);
         if (columnDataType == ColumnDataType.Unusable)
         {
            //Oracle is returning VT_UNKNOWN for dates instead of VT_DBTIMESTAMP
            int dataType = Convert.ToInt32(schemaDataRow["DATA_TYPE"]);
            return dataType == 13 ? ColumnDataType.DateTime : ColumnDataType.Unusable;
         }
         return columnDataType;
      }

      /// <summary>
      /// Returns a string which represents the DateTime in the specified datasource format
      /// </summary>
      /// <param name="dateTimeStamp">DateTime instance</param>
      /// <returns>String which represents the DateTime in the specified datasource format</returns>
      protected override string FormatDateTimeForSQL(DateTime dateTimeStamp)
      {
         // 120 is only an initial capacity; the builder grows if the text is longer.
         StringBuilder formatterBuilder = new StringBuilder(120);
         formatterBuilder.Append("to_date(");
         // The timestamp is formatted with the invariant culture so month and day order never
         // follow the machine's locale. It is then wrapped as a literal, and the format mask is
         // wrapped the same way, as the second to_date argument.
         formatterBuilder.Append(WrapDateTime(dateTimeStamp.ToString(DateTimeFormatterString, CultureInfo.InvariantCulture)));
         formatterBuilder.Append(",");
         formatterBuilder.Append(WrapDateTime("mm/dd/yyyy:hh24:mi::ss"));
         formatterBuilder.Append(")");

         return formatterBuilder.ToString();
      }

      #endregion Protected Methods

      #endregion Methods

      #region Properties

      protected override string DefaultDateTimeSQLPrefix
      {
         // Oracle date literals use single quotes.
         get { return "'"; }
      }

      protected override string DefaultDateTimeSQLSuffix
      {
         get { return "'"; }
      }

      protected override string DefaultFieldNameSQLPrefix
      {
         // Field names are left unquoted, so a column name needing quotes in Oracle is sent as is.
         get { return String.Empty; }
      }

      protected override string DefaultFieldNameSQLSuffix
      {
         get { return String.Empty; }
      }

      protected override string DateTimeFormatterString
      {
         get { return "MM/dd/yyyy HH:mm:ss"; }
      }

      #endregion Properties
   }
}
