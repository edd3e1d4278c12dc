namespace Syrofen.StormSewer.EditorModel.InflowControlCenter
{
    /// <summary>
    /// Column positions of the control center tables, as the inflow control center form's column
    /// menu tells them apart: the inflow table's five columns (ID, label, inflow type, fixed load,
    /// hydrograph list) run 0 to 4; the sanitary table inserts the base inflow and pattern before
    /// its last column.
    /// </summary>
    public enum ICCTableEditorContext
    {
        ColumnName = 0,
        ColumnDescription = 1,
        ColumnLoad = 2,
        ColumnLoggedOffset = 3,
        ColumnTimeSeries = 4,
        ColumnBaseLoad = 5,
        ColumnColor = 6
    }
}
