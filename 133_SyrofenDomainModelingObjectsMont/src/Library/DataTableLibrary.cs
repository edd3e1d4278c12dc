/*
 * Builds empty System.Data tables for collection grids. Each table uses the invariant culture and
 * is tagged as a collection table through extended properties. Each has an auto-incrementing
 * integer primary key named ItemID, followed by an integer column named after the table.
 * NewDataTable then adds one double column with default 0.0, while NewStandardDataTable adds a
 * unique integer ElementID column instead. The parameterless overloads pass IDFCurve names.
 */
using System.Data;
using System.Globalization;

namespace Syrofen.Domain.ModelingObjects.Montana.Library
{
	public class DataTableLibrary
	{
        public static DataTable NewIDFDataTable()
        {
            return NewDataTable("IDFCurve", "IDFCurve_IDFTime");
        }

        /// <summary>
        /// This is the New Table type.
        /// </summary>
        public static DataTable NewDataTable(string dataTableName, string fieldName)
        {
            DataTable dt = new DataTable(dataTableName);
            dt.Locale = CultureInfo.InvariantCulture;
            //Collection Properties
            dt.ExtendedProperties["HmiIsCollectionTable"] = true;
            // The collection field name here is the literal IDFCurve, whatever dataTableName is
            // passed.
            dt.ExtendedProperties["HmiCollectionFieldName"] = "IDFCurve";
            dt.ExtendedProperties["HmiFieldTypeID"] = 0;

            //RowGuid is the first column.
            DataColumn rowColumn = dt.Columns.Add("RowID", typeof(int));
            rowColumn.AutoIncrement = true;
            // The chained assignment sets both seed and step to 1, so keys run 1, 2, 3 as rows are
            // added.
            rowColumn.AutoIncrementSeed =
                rowColumn.AutoIncrementStep = 1;
            rowColumn.ExtendedProperties.Add("HmiInternal", true);
            dt.PrimaryKey = new DataColumn[] { rowColumn };

            DataColumn col = null;

            //ItemID field
            rowColumn.ColumnName = "ItemID";
            col = dt.Columns.Add(dataTableName, typeof(int));
            col.ExtendedProperties.Add("HmiInternal", true);

            DataColumn idfColumn = dt.Columns.Add(fieldName, typeof(double));
            // New rows get 0.0 here rather than DBNull unless a value is given.
            idfColumn.DefaultValue = 0.0;

            return dt;
        }

        /// <summary>
        /// This is the Standard Table type.
        /// </summary>
        public static DataTable NewStandardDataTable()
        {
            return NewStandardDataTable("IDFCurve");
        }

        /// <summary>
        /// This is the Standard Table type.
        /// </summary>
        public static DataTable NewStandardDataTable(string dataTableName)
        {
            DataTable dt = new DataTable(dataTableName);
            dt.Locale = CultureInfo.InvariantCulture;
            //Collection Properties
            dt.ExtendedProperties["HmiIsCollectionTable"] = true;
            // Unlike NewDataTable, the collection field name follows the table name passed in.
            dt.ExtendedProperties["HmiCollectionFieldName"] = dataTableName;
            dt.ExtendedProperties["HmiFieldTypeID"] = 0;

            //RowGuid is the first column.
            DataColumn rowColumn = dt.Columns.Add("RowID", typeof(int));
            rowColumn.AutoIncrement = true;
            rowColumn.AutoIncrementSeed =
            rowColumn.AutoIncrementStep = 1;
            rowColumn.ExtendedProperties.Add("HmiInternal", true);
            dt.PrimaryKey = new DataColumn[] { rowColumn };

            DataColumn col = null;
            //ItemID field
            rowColumn.ColumnName = "ItemID";
            col = dt.Columns.Add(dataTableName, typeof(int));
            col.ExtendedProperties.Add("HmiInternal", true);

            DataColumn element = dt.Columns.Add("ElementID", typeof(int));
            // Unique makes the table reject a second row with the same ElementID.
            element.Unique = true;


            return dt;
        }
        public DataTableLibrary()
        {
        }
    }
}
