/*
 * Builds the DataTables behind the customer demand and customer unit demand collections. Each
 * table starts with an auto-increment primary key column and a parent reference column, both
 * marked internal, then adds typed value columns through AddColumn, each with a zero default.
 * Extended properties flag the table as a collection table and name its collection field.
 */
using System;
using System.Data;
using System.Globalization;

namespace Syrofen.Water.Forms.Support.Collections.Library
{
    /// <summary>
    /// Common DataTable configurations for ElementCollections
    /// </summary>
    static class WaterDataTableLibrary
    {
        /// <returns>DataTable with properly-named column headers for Customer Demands</returns>
        public static DataTable NewCustomerDemandDataTable()
        {
            DataTable dataTable = new DataTable("CustomerDemandCollection");
            dataTable.Locale = CultureInfo.InvariantCulture;
            // Code that walks related tables checks this flag; a flagged table is registered under
            // the HmiCollectionFieldName value, and its columns are not cached one by one.
            dataTable.ExtendedProperties["HmiIsCollectionTable"] = true;
            dataTable.ExtendedProperties["HmiCollectionFieldName"] = "CustomerDemandCollection";
            dataTable.ExtendedProperties["HmiFieldTypeID"] = 0;

            DataColumn currentColumn;

            // Autoincrement index for replaceability
            currentColumn = dataTable.Columns.Add("RowID", typeof(int));
            currentColumn.AutoIncrement = true;
            // Seed and step are both 1, so the first new row gets key 1, the next 2, and so on. As
            // the primary key, this value is what DataRowCollection.Find looks rows up by.
            currentColumn.AutoIncrementSeed = currentColumn.AutoIncrementStep = 1;
            // The HmiInternal property keeps this column out of the columns a list manager caches
            // as fields.
            currentColumn.ExtendedProperties.Add("HmiInternal", true);
            dataTable.PrimaryKey = new DataColumn[] { currentColumn };

            // Parent Column Reference
            currentColumn.ColumnName = "ItemID";
            // The key column has just been renamed to ItemID. This parent reference becomes column
            // index 1, the index that the list manager's Add and Insert write the filter item ID
            // into.
            currentColumn = dataTable.Columns.Add("CustomerDemandCollection", typeof(int));
            currentColumn.ExtendedProperties.Add("HmiInternal", true);
            
            // With a default of 0, a fresh row reads 0 here instead of DBNull.
            AddColumn(dataTable, "CustomerDemandCollection_CustomerMeterID", typeof(int), 0);
            AddColumn(dataTable, "CustomerDemandCollection_BaseFlow", typeof(double), 0.0d);
            AddColumn(dataTable, "CustomerDemandCollection_DemandPattern", typeof(int), 0);

            return dataTable;
        }

        /// <returns>DataTable with properly-named column headers for Customer Unit Demands</returns>
        public static DataTable NewCustomerUnitDemandDataTable()
        {
            DataTable dataTable = new DataTable("CustomerUnitDemandCollection");
            dataTable.Locale = CultureInfo.InvariantCulture;
            dataTable.ExtendedProperties["HmiIsCollectionTable"] = true;
            dataTable.ExtendedProperties["HmiCollectionFieldName"] = "CustomerUnitDemandCollection";
            dataTable.ExtendedProperties["HmiFieldTypeID"] = 0;

            DataColumn currentColumn;

            // Autoincrement index for replaceability
            currentColumn = dataTable.Columns.Add("RowID", typeof(int));
            currentColumn.AutoIncrement = true;
            currentColumn.AutoIncrementSeed = currentColumn.AutoIncrementStep = 1;
            currentColumn.ExtendedProperties.Add("HmiInternal", true);
            dataTable.PrimaryKey = new DataColumn[] { currentColumn };

            // Parent Column Reference
            currentColumn.ColumnName = "ItemID";
            currentColumn = dataTable.Columns.Add("CustomerUnitDemandCollection", typeof(int));
            currentColumn.ExtendedProperties.Add("HmiInternal", true);

            // These are the same key, parent and meter columns as the demand table, followed by
            // four unit demand value columns.
            AddColumn(dataTable, "CustomerUnitDemandCollection_CustomerMeterID", typeof(int), 0);
            AddColumn(dataTable, "CustomerUnitDemandCollection_UnitDemandLoadID", typeof(int), 0);
            AddColumn(dataTable, "CustomerUnitDemandCollection_NumberOfLoadingUnits", typeof(double), 0.0d);
            AddColumn(dataTable, "CustomerUnitDemandCollection_UnitDemandBaseFlow", typeof(double), 0.0d);
            AddColumn(dataTable, "CustomerUnitDemandCollection_UnitDemandPatternID", typeof(int), 0);

            return dataTable;
        }

        static DataColumn AddColumn(DataTable dataTable, string fieldName, Type type, object defaultValue)
        {
            DataColumn dataColumn = dataTable.Columns.Add(fieldName, type);
            // The default fills this column in every row created by NewRow or AddNew.
            dataColumn.DefaultValue = defaultValue;
            return dataColumn;
        }     
    }
}
