/*
 * Brings an SQLite database file up to the schema described by a SchemaDefinitionBase, doing all
 * the work inside the constructor and recording the outcome in InitializedSuccessfully. A missing
 * file is created, given its tables and stamped with the schema version. For an existing file, the
 * stored version is compared with the definition's; if it is older, the update statements run and
 * then the new version is written. Each step opens and disposes its own connection to the path,
 * and every log call is skipped when the logger is null.
 */
namespace Syrofen.Support.OOP.Data.Database
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using Syrofen.Support.Support;
    using Library;
    using Logging;
    using SQLite;
    using Syrofen.Support.OOP.FileSystem;

    #endregion

    public class DatabaseInitializer
    {
        #region Private Fucntions

        /// <summary>
        /// Does nothing when the file is absent. Otherwise it runs all the statements in one
        /// transaction through SQLiteLibrary.
        /// </summary>
        private void ExecuteDatabaseNonQuery(IList<string> sqlStatements)
        {
            if (DatabasePath.GetExists())
            {
                using(SQLiteConnection connection = new SQLiteConnection(DatabasePath.GetFullPath()))
                {
                    connection.Open();
                    SQLiteLibrary.ExecuteDatabaseNonQuery(sqlStatements, connection, Logger);
                }
            }
        }

        /// <summary>
        /// Stores SchemaDefinition.SchemaVersion in the file's user_version header, which
        /// UpdateDatabaseIfNeeded reads back on the next construction.
        /// </summary>
        private void WriteDatabaseSchemaVersion()
        {
            if (DatabasePath.GetExists())
            {
                using (SQLiteConnection connection = new SQLiteConnection(DatabasePath.GetFullPath()))
                {
                    connection.Open();
                    SQLiteLibrary.SetSchemaVersion(connection, SchemaDefinition.SchemaVersion);
                }
            }
        }

        /// <summary>
        /// Initialize the database connection
        /// </summary>
        /// <returns></returns>
        private bool InitializeDatabase()
        {
            if (!DatabasePath.GetExists())
            {
                return CreateDatabase();
            }

            return UpdateDatabaseIfNeeded();
        }

        private bool CreateDatabase()
        {
            if (Logger != null)
            {
                Logger.WriteMessage(OutputLevel.Info, TextManager.Current["hsod_LogMessage_CreatingEmptyDatabase"]);
            }

            // CreateSqliteDatabase returns false for an invalid path, an existing file or any
            // error, and tables and version are written only after it returns true.
            if (SQLiteLibrary.CreateSqliteDatabase(DatabasePath))
            {
                if (Logger != null)
                {
                    Logger.WriteMessage(OutputLevel.Info, TextManager.Current["hsod_LogMessage_CreatingEmptyDatabaseSuccessful", DatabasePath.Path]);
                }

                // The version is stamped only after table creation returns, so an exception while
                // creating tables leaves the file without a version.
                CreateTables();

                WriteDatabaseSchemaVersion();
            }
            else if (Logger != null)
            {
                Logger.WriteMessage(OutputLevel.Errors, TextManager.Current["hsod_LogMessage_CreatingEmptyDatabaseFailed", DatabasePath.Path]);
            }

            return true;
        }

        private void CreateTables()
        {
            //Execute all the table creation sql statements
            ExecuteDatabaseNonQuery(SchemaDefinition.GetTableCreationSQLStatements());
        }

        private void UpdateSchema(int previousVersion)
        {
            //Run all the SQL statements to update the database to a new schema version
            ExecuteDatabaseNonQuery(SchemaDefinition.GetSchemaUpdateSQLStatements(previousVersion, DatabasePath));

            WriteDatabaseSchemaVersion();
        }

        private bool UpdateDatabaseIfNeeded()
        {
            int dbVersion = 0;
            using (SQLiteConnection connection = new SQLiteConnection(DatabasePath.GetFullPath()))
            {
                connection.Open();
                int? version = SQLiteLibrary.GetSchemaVersion(connection);
                // A null version means the header could not be read; the file is left untouched
                // and initialization reports failure.
                if (!version.HasValue)
                {
                    if (Logger != null)
                    {
                        Logger.WriteMessage(OutputLevel.Errors, TextManager.Current["hsod_LogMessage_CouldNotGetDatabaseVersion", DatabasePath.Path]);
                    }
                    return false;
                }

                dbVersion = version.Value;
                if (Logger != null)
                {
                    Logger.WriteMessage(OutputLevel.Debug, TextManager.Current["hsod_LogMessage_DatabaseVersion", DatabasePath.Path, ToStringLibrary.IntegerToString(dbVersion, false, true)]);
                }
            }

            // Example: a stored version of 3 with a definition version of 5 runs UpdateSchema(3)
            // and stamps 5. A stored version equal to or above the definition's takes the
            // up-to-date branch with no changes.
            if (SchemaDefinition.SchemaVersion > dbVersion)
            {
                if (Logger != null)
                {
                    Logger.WriteMessage(OutputLevel.Debug, TextManager.Current["hsod_LogMessage_UpdatingDatabaseSchema"]);
                }

                try
                {
                    UpdateSchema(dbVersion);

                    if (Logger != null)
                    {
                        Logger.WriteMessage(OutputLevel.Debug, TextManager.Current["hsod_LogMessage_DatabaseSchemaUpdateSuccessful", DatabasePath.Path]);
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions from the update are logged with the path and returned as false
                    // rather than escaping the constructor.
                    if (Logger != null)
                    {
                        Logger.WriteMessage(OutputLevel.Errors, TextManager.Current["hsod_LogMessage_DatabaseSchemaUpdateFailed", DatabasePath.Path]);
                        Logger.WriteException(ex, true);
                    }
                    return false;
                }
            }
            else if (Logger != null)
            {
                Logger.WriteMessage(OutputLevel.Debug, TextManager.Current["hsod_LogMessage_DatabaseSchemaUpToDate", DatabasePath.Path]);
            }
            return true;
        }

        #endregion

        public DatabaseInitializer(FilePath databasePath, SchemaDefinitionBase schemaDefinition, ActionLogger logger)
        {
            DatabasePath = databasePath;
            SchemaDefinition = schemaDefinition;
            Logger = logger;

            // The database work runs here, so constructing the object is what initializes the
            // file. The three properties must be assigned before this call because every step
            // reads them.
            InitializedSuccessfully = InitializeDatabase();
        }

        #region Properties

        public bool InitializedSuccessfully { get; private set; }

        private FilePath DatabasePath { get; set; }

        private SchemaDefinitionBase SchemaDefinition { get; set; }

        private ActionLogger Logger { get; set; }

        #endregion
    }
}
