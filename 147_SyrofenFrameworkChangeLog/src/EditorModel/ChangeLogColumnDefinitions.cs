namespace Syrofen.Framework.ChangeLog.EditorModel
{
    /// <summary>
    /// Grid positions of the change-log columns that the window fills in for added, deleted and
    /// restored rows (ChangeLogDataTableEditorModel's column order): the element label and the
    /// value column, which holds the value after the change. The table has no notes column.
    /// </summary>
    public enum ChangeLogColumnDefinitions
    {
        Label = 3,
        NewValue = 7,
        Value = NewValue,
        Notes = -1
    }
}
