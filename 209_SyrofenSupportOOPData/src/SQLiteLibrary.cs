/*
 * Static helpers over the Syrofen.SQLite connection and command types. They create an empty
 * database file, execute scalar, reader and batched non-query statements, list table names and
 * their CREATE statements, read and write the user_version header, and turn dates into Unix
 * seconds. Helpers that take a connection never open or close it, and the Execute helpers and
 * GetTableNames throw if it is not open. The Execute helpers log each statement at OutputLevel.All
 * before running it when a logger is given.
 */
namespace Syrofen.Support.OOP.Data
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using Resources;
    using Syrofen.SQLite;
    using Syrofen.Support.Support;
    using Syrofen.Support.OOP.FileSystem;
    using Syrofen.Support.OOP.Logging;

    #endregion

    public class SQLiteLibrary
    {
        #region Private Declarations

        /// <summary>
        /// DateTime.Subtract ignores Kind, so the input's clock reading is used as given, with no
        /// time zone conversion.
        /// </summary>
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);

        /// <summary>
        /// user_version is an integer in the SQLite file header that SQLite leaves to the
        /// application; here it holds the schema version.
        /// </summary>
        private static readonly string GET_USER_VERSION = "PRAGMA user_version";
        private static readonly string SET_USER_VERSION = "PRAGMA user_version = {0}";

        #endregion

        #region Public Static Methods

        public static bool CreateSqliteDatabase(Syrofen.Support.OOP.FileSystem.FilePath databasePath)
        {
            // Invalid paths and existing files are refused, so an existing database is not
            // overwritten here.
            if (databasePath.ValidatePath() != FilePathValidationResult.Valid) { return false; }
            if (databasePath.GetExists()) { return false; }

            try
            {
                string fullPath = databasePath.GetFullPath();

                SQLiteEngine engine = new SQLiteEngine(fullPath);
                engine.CreateDatabase();

                using (SQLiteConnection connection = new SQLiteConnection(fullPath))
                {
                    connection.Open();
                    DbTransaction transaction = connection.BeginTransaction();

                    List<string> sqlStatements = new List<string>();
                    // page_size and encoding take effect only before the database's first table is
                    // written, so they are set ahead of the dummy table. Creating and dropping
                    // that table leaves an empty file with these settings in its header.
                    sqlStatements.Add("PRAGMA page_size = 8192;");
                    sqlStatements.Add("PRAGMA legacy_file_format = off;");
                    sqlStatements.Add("PRAGMA encoding = \"UTF-8\";"); // Set the encoding to unicode characters for storing strings
                    sqlStatements.Add("PRAGMA foreign_keys = ON;");
                    sqlStatements.Add("CREATE TABLE DummyTable(ID INTEGER PRIMARY KEY);");
                    sqlStatements.Add("DROP TABLE DummyTable;");

                    foreach (string sql in sqlStatements)
                    {
                        using (SQLiteCommand command = new SQLiteCommand(sql, connection))
                        {
                            command.ExecuteNonQuery();
                        }
                    }

                    transaction.Commit();
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        public static IEnumerable<string> GetTableNames(SQLiteConnection connection)
        {
            // Because this is an iterator, the open check and the query run only when enumeration
            // begins, not at the call. The reader and command are disposed when enumeration ends
            // or is abandoned.
            if (connection.State != ConnectionState.Open) { throw new Exception("Connection not open in SQLiteLibrary::GetTableNames()."); }

            string query = " SELECT name FROM sqlite_master WHERE type = 'table'";

            using (SQLiteCommand command = new SQLiteCommand(query, connection))
            {
                using (DbDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        yield return reader.GetString(0);
                    }
                }
            }
        }
		
		/// <summary>
        /// Executes a database query and returns the first column of the result as an opaque object.
        /// </summary>
        /// <param name="sqlStatement">SQL Statement.</param>
        /// <param name="connection">SQLite Connection.</param>
        /// <returns>The object.</returns>
        public static object ExecuteDatabaseScalarQuery(string sqlStatement, SQLiteConnection connection, ActionLogger logger)
        {
            if (connection.State != ConnectionState.Open)
            {
                throw new Exception("Connection not open in SQLiteLibrary::ExecuteDatabaseScalarQuery().");
            }

            object resultValue = null;

            if (logger != null)
            {
                logger.WriteMessage(OutputLevel.All, TextManager.Current["hsod_All_ExecutingScalarQuery", sqlStatement]);
            }

            using (SQLiteCommand command = new SQLiteCommand(sqlStatement, connection))
            {
                resultValue = command.ExecuteScalar();
            }

            return resultValue;
        }

        public static int ExecuteDatabaseNonQuery(IList<string> sqlStatements, SQLiteConnection connection, ActionLogger logger)
        {
            if (connection.State != ConnectionState.Open)
            {
                throw new Exception("Connection not open in SQLiteLibrary::ExecuteDatabaseNonQuery().");
            }

            // Sums each statement's affected rows: three single-row inserts give 3, and an empty
            // list commits an empty transaction and returns 0.
            int rowsAffected = 0;

            //We are wrapping a series of non queries in a transaction because it SIGNIFICANTLY (500x) faster
            //than processing them one by one.
            DbTransaction transaction = connection.BeginTransaction();

            foreach (string sqlStatement in sqlStatements)
            {
                if (logger != null)
                {
                    logger.WriteMessage(OutputLevel.All, TextManager.Current["hsod_All_ExecutingNonQuery", sqlStatement]);
                }

                using (SQLiteCommand command = new SQLiteCommand(sqlStatement, connection))
                {
                    rowsAffected += command.ExecuteNonQuery();
                }
            }

            // The commit is reached only after every statement has run without throwing.
            transaction.Commit();

            return rowsAffected;
        }

        /// <summary>
        /// The caller receives the reader and is responsible for disposing it.
        /// </summary>
        public static DbDataReader ExecuteDatabaseReader(SQLiteConnection connection, string sqlStatement, ActionLogger logger)
        {
            if (connection.State != ConnectionState.Open)
            {
                throw new Exception("Connection not open in SQLiteLibrary::ExecuteDatabaseReader().");
            }

            DbDataReader reader = null;

            if (logger != null)
            {
                logger.WriteMessage(OutputLevel.All, TextManager.Current["hsod_All_ExecutingDatabaseReader", sqlStatement]);
            }

            using (SQLiteCommand command = new SQLiteCommand(sqlStatement, connection))
            {
                reader = command.ExecuteReader();
            }

            return reader;
        }

        public static string DateTimeToUnixEpoch(DateTime dateTime)
        {
            // Example: 1970-01-02 00:00:00 gives "86400", and half a second later gives "86400.5".
            // The invariant culture keeps the decimal point regardless of locale.
            return dateTime.Subtract(UnixEpoch).TotalSeconds.ToString(CultureInfo.InvariantCulture);
        }

        public static void SetSchemaVersion(SQLiteConnection connection, int version)
        {
            SQLiteCommand command = new SQLiteCommand(string.Format(SET_USER_VERSION, version), connection);
            command.ExecuteNonQuery();
        }

        public static int? GetSchemaVersion(SQLiteConnection connection)
        {
            // Starts at -1 and is passed by reference to ExecuteInt32, and whatever that call
            // leaves in it is returned. DatabaseInitializer treats a null result as an unreadable
            // version.
            int? version = -1;
            SQLiteCommand command = new SQLiteCommand(GET_USER_VERSION, connection);
            command.ExecuteInt32(ref version);
            return version;
        }

        public static string GetTableDDL(SQLiteConnection connection, string tableName)
        {
            // Single quotes are doubled to embed the name in a SQL string literal, so Order's
            // becomes 'Order''s'. A null name is treated as empty.
            string escapedTableName = (tableName ?? string.Empty).Replace("'", "''");
            using (SQLiteCommand command = new SQLiteCommand("SELECT sql FROM sqlite_master WHERE type = 'table' AND name = '" + escapedTableName + '\''
                                                             , connection))
            {
                // The sql column of sqlite_master holds the CREATE TABLE statement text of the
                // named table.
                return (string)command.ExecuteScalar();
            }
        }
        #endregion
    }
}
