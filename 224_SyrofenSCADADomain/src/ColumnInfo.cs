/*
 * Pairs a column name with its data type; both are set once in the constructor and are read-only
 * from outside.
 */
namespace Syrofen.SCADA.Domain
{
    public class ColumnInfo
    {
        public ColumnInfo(string columnName, ColumnDataType columnDataType)
        {
            ColumnName = columnName;
            ColumnDataType = columnDataType;
        }

        public string ColumnName { get; private set; }

        public ColumnDataType ColumnDataType { get; private set; }
    }
}
