using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Syrofen.Calculations.HHSolver.Domain.Library
{
    /// <summary>
    /// Helpers for building DataTables with extended properties for HMI datasets.
    /// </summary>
    internal static class DataTableLibrary
    {
        /// <summary>
        /// Create a new DataTable with a RowID column, an ItemID column, and 
        /// a param named fieldName
        /// </summary>
        /// <param name="dataTableName">the name of the  new DataTable</param>
        /// <param name="fieldName">the name of the value column in the new DataTable</param>
        public static DataTable NewDataTable(string dataTableName, string fieldName)
        {
            DataTable dataTable = new DataTable(dataTableName);
            //As we don't know where, nor how our DataTable will be serialized
            //it is recommended that all table locales match the table's columns
            //locale in order to avoid potential serialization issues.

            /*
		    * E.g. of Serialization issues:
		    * - Serialization: when we are shipping our data table across a wire
		    *			       the culture of our DataTable must match the 
            *                  cultures of the columns or we will get 
            *                  DataColumn.ConvertXmlToUknown issues.
		    */
            dataTable.Locale = CultureInfo.InvariantCulture;

            //CreateExtendedProperties: We are initially targeting HMI datasets
            dataTable.ExtendedProperties["HmiIsCollectionTable"] = true;
            // The collection field name is always "IDFCurve", whatever fieldName is passed.
            dataTable.ExtendedProperties["HmiCollectionFieldName"] = "IDFCurve";
            dataTable.ExtendedProperties["HmiFieldTypeID"] = 0;
            
            //Add Columns:
            //RowID column
            DataColumn rowIdColummn = dataTable.Columns.Add("RowID", typeof(int));
            rowIdColummn.AutoIncrement = true;
            // Row ids count 1, 2, 3 and so on.
            rowIdColummn.AutoIncrementSeed = rowIdColummn.AutoIncrementStep = 1;
            // Marks the column as internal for HMI consumers.
            rowIdColummn.ExtendedProperties.Add("HmiInternal", true);

            //RowID: ensure unique rows when data serializes
            dataTable.PrimaryKey = new[] { rowIdColummn };

            //ItemID column
            DataColumn eventTableItemIdCol = null;
            // The auto-increment key column is renamed, so the table has no column named "RowID"
            // after this.
            rowIdColummn.ColumnName = "ItemID";
            // Adds a second integer column named after the table itself, so dataTableName must
            // differ from "ItemID" and from fieldName.
            eventTableItemIdCol = dataTable.Columns.Add(dataTableName, typeof(int));
            eventTableItemIdCol.ExtendedProperties.Add("HmiInternal", true);

            //Value Column
            DataColumn eventTableField = dataTable.Columns.Add(fieldName, typeof(double));
            // New rows get 0.0 in the value column when no value is given.
            eventTableField.DefaultValue = 0.0;

            return dataTable;

        }
    }

}
