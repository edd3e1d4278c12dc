namespace Syrofen.SQLite {
    /// <summary>
    /// Native result codes that the provider tests for.
    /// </summary>
    internal enum SQLiteErrors
    {
        SQLITE_OK = 0,
        SQLITE_CONSTRAINT = 19,
        SQLITE_ROW = 100,
        SQLITE_DONE = 101,
    }
}
