namespace Syrofen.SQLite {
    /// <summary>
    /// Native storage classes, as sqlite3_column_type returns them.
    /// </summary>
    internal enum SQLiteDataType
    {
        SQLITE_INTEGER = 1,
        SQLITE_FLOAT = 2,
        SQLITE_TEXT = 3,
        SQLITE_BLOB = 4,
        SQLITE_NULL = 5,
    }
}
