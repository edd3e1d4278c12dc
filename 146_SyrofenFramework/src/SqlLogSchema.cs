using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Syrofen.SQLite;

namespace Syrofen.Framework
{
    public class SqlLogSchema
    {
        private SqlLogSchema()
        {
        }

        public static int LatestVersion
        {
            get
            {
                // With the eight scripts below this is 8, and each appended script raises it by
                // one.
                return SCHEMA_UPDATES.Length;
            }
        }

        public static bool IsUpToDate(SQLiteConnection connection)
        {
            int? version = GetUserVersion(connection);
            int latest = LatestVersion;

            // A null version compares unequal, so an unreadable version counts as not up to date.
            return version == latest;
        }

        [SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities")]
        public static void UpdateToLatestVersion(SQLiteConnection connection)
        {
            ValidateConnection(connection);

            int? version = GetUserVersion(connection);
            ValidateUserVersion(version);

            // Example: a stored version of 2 runs SCHEMA_UPDATES[2] (the ASSEMBLIES table) and
            // sets version 3, and so on through index 7, ending at 8. The version is written after
            // each script, so if a script throws, the database keeps the number of the last script
            // that succeeded and a later call starts from there.
            while (version < LatestVersion)
            {
                var scriptToRun = SCHEMA_UPDATES[version.Value];
                version++;
                SQLiteCommand processCommand = new SQLiteCommand(scriptToRun, connection);
                processCommand.ExecuteNonQuery();
                SetUserVersion(connection, version.Value);
            }
        }

        internal static bool IsNewerThanLatest(SQLiteConnection connection)
        {
            int? version = GetUserVersion(connection);
            int latest = LatestVersion;

            return version > latest;
        }

        private static void SetUserVersion(SQLiteConnection connection, int version)
        {
            SQLiteCommand processCommand = new SQLiteCommand(String.Format(SET_VERSION, version), connection);
            processCommand.ExecuteNonQuery();
        }

        public static int? GetUserVersion(SQLiteConnection connection)
        {
            ValidateConnection(connection);

            // -1 is what gets returned if ExecuteInt32 leaves the value unchanged.
            int? version = -1;

            SQLiteCommand processCommand = new SQLiteCommand(GET_VERSION, connection);
            processCommand.ExecuteInt32(ref version);

            return version;
        }

        private static void ValidateConnection(SQLiteConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("Connection should not be null when checking schema");
            }

            if (connection.State != System.Data.ConnectionState.Open)
            {
                throw new InvalidOperationException("Connection should be open when checking Schema");
            }
        }

        private static void ValidateUserVersion(int? userVersion)
        {
            if (userVersion == null)
            {
                throw new ArgumentNullException("Unable to retrieve version from database");
            }

            // Negative versions are rejected here too, which keeps the loop's index into
            // SCHEMA_UPDATES inside the array.
            if (userVersion > LatestVersion || userVersion < 0)
            {
                throw new ArgumentOutOfRangeException("User has later version of log schema");
            }
        }

        /// <summary>
        /// Scripts run by index and stored versions count them, so new scripts must only be
        /// appended; reordering or removing one would make existing databases skip or repeat steps.
        /// </summary>
        static string[] SCHEMA_UPDATES = {
@"CREATE TABLE LOG(
                ID INTEGER PRIMARY KEY AUTOINCREMENT,
                DATE DATETIME, 
                MESSAGE VARCHAR(255)
            );",
@"ALTER TABLE LOG ADD COLUMN SESSION VARCHAR(255)",
@"CREATE TABLE ASSEMBLIES(
                ID INTEGER PRIMARY KEY AUTOINCREMENT,
                NAME VARCHAR(255),
                FULLNAME VARCHAR(255),
                PATH VARCHAR(255),
                VERSION VARCHAR(255)
            );",
@"CREATE TABLE EXCEPTIONS(
                ID INTEGER PRIMARY KEY AUTOINCREMENT,
                STACKTRACE VARCHAR(255)
            );",
@"ALTER TABLE LOG ADD COLUMN SEVERITY VARCHAR(255)",
@"ALTER TABLE LOG ADD COLUMN TYPE VARCHAR(255)",
@"ALTER TABLE EXCEPTIONS ADD COLUMN ENTRYID",
@"ALTER TABLE ASSEMBLIES ADD COLUMN ENTRYID"
        };

        /// <summary>
        /// Use this select statement to get the user version of the database
        /// </summary>
        static readonly string GET_VERSION = "PRAGMA user_version";

        /// <summary>
        /// Use this insert statement to insert changes to the schema version
        /// </summary>
        static readonly string SET_VERSION = "PRAGMA user_version = {0}";
    }
}
