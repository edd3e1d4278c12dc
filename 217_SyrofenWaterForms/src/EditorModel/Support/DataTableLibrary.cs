/*
 * Creates an empty, culture-invariant collection table with an auto-numbered ItemID key, an
 * internal IDFCurve column and an ElementID column. The extended properties mark it as a
 * collection table for the field IDFCurve.
 */
using System.Data;
using System.Globalization;

namespace Syrofen.Water.Forms.EditorModel.Support
{
    public class DataTableLibrary
    {
        #region Public Library Methods
        public static DataTable NewStandardDataTable()
        {
            DataTable curveTable = new DataTable("IDFCurve");
            curveTable.Locale = CultureInfo.InvariantCulture;
            curveTable.ExtendedProperties["HmiIsCollectionTable"] = true;
            curveTable.ExtendedProperties["HmiCollectionFieldName"] = "IDFCurve";
            curveTable.ExtendedProperties["HmiFieldTypeID"] = 0;

            DataColumn rowIDColumn = curveTable.Columns.Add("RowID", typeof(int));
            rowIDColumn.AutoIncrement = true;
            // Keys start at 1 and rise by 1, so the first three rows get 1, 2 and 3.
            rowIDColumn.AutoIncrementSeed = rowIDColumn.AutoIncrementStep = 1;
            rowIDColumn.ExtendedProperties.Add("HmiInternal", true);
            curveTable.PrimaryKey = new DataColumn[] { rowIDColumn };

            DataColumn column;
            // The key column is renamed after becoming the primary key, so the same column object
            // serves as the key under the name ItemID.
            rowIDColumn.ColumnName = "ItemID";
            column = curveTable.Columns.Add("IDFCurve", typeof(int));
            column.ExtendedProperties.Add("HmiInternal", true);

            DataColumn curveColumn = curveTable.Columns.Add("ElementID", typeof(int));
            // A unique constraint rejects a second row with an ElementID already in the table.
            curveColumn.Unique = true;  // makes it unique at the field level.

            return curveTable;
        }
        #endregion
    }
}
