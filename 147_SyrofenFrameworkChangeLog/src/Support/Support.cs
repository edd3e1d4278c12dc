namespace Syrofen.Framework.ChangeLog.Support
{
    using System.Data;

    /// <summary>
    /// Gets a change log's data table.
    /// </summary>
    /// <returns>A change log's data table.</returns>
    public delegate DataTable ChangeLogDataTableDelegate();

    /// <summary>
    /// Returns the count of unfiltered change log records.
    /// </summary>
    public delegate int UnfilteredChangeLogCountDelegate();
}
