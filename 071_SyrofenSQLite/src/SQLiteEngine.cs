namespace Syrofen.SQLite {
    /// <summary>
    /// File-level work on a database: creating the file and compacting it.
    /// </summary>
    public class SQLiteEngine
    {
        private string fileName;

        public SQLiteEngine(string fileName)
        {
            this.fileName = fileName;
        }

        /// <summary>
        /// Creates the file (empty; the first table written fixes its settings); an existing
        /// database is left as it is.
        /// </summary>
        unsafe public void CreateDatabase()
        {
            sqlite3* db = null;
            int sqliteErr = NativeMethods.sqlite3_open_v2(SQLiteLibrary.ToUtf8(fileName), &db, NativeMethods.SQLITE_OPEN_READWRITE | NativeMethods.SQLITE_OPEN_CREATE, System.IntPtr.Zero);
            try
            {
                SQLiteLibrary.Check(sqliteErr, db);
            }
            finally
            {
                NativeMethods.sqlite3_close_v2(db);
            }
        }

        /// <summary>
        /// Rebuilds the named database file without its free pages (VACUUM).
        /// </summary>
        public void Compact(string fileName)
        {
            using (SQLiteConnection connection = new SQLiteConnection(fileName))
            {
                connection.Open();
                using (SQLiteCommand command = new SQLiteCommand("VACUUM", connection))
                {
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}
