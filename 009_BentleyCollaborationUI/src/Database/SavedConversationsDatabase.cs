/*
 * Keeps a user's saved conversations in a password-protected SQLite file under the local
 * application data folder, behind one shared static connection. Initialize builds the file path
 * and calls StartupDb. StartupDb opens an existing file or creates a new one, makes sure the
 * SavedConversations table exists, and falls back to Clear when opening fails. Each method that
 * touches the connection, apart from ColumnExists, locks s_dbLock; C# locks are reentrant on one
 * thread, so the nested calls among StartupDb, Clear, DeleteDb, OpenDb and CloseDb do not
 * deadlock. Public reads and writes return -1 or an empty list while the connection is null, and
 * the database methods log their own errors instead of throwing.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using System.IO;

using Bentley.Collaboration.UI.Models;

using System.Data.Common;

using Newtonsoft.Json;
using System.Windows;
using Bentley.Collaboration.RealTime;
using Bentley.Connect.Advisor.FeatureTracking;

namespace Bentley.Collaboration.UI.Database
{
    /// <summary>
    /// Class used to deal with the database holding SavedConversations
    /// </summary>
    public class SavedConversationsDatabase: DatabaseCore
	{
        /// <summary>
        /// Guards the shared connection and the database file for every caller in the process.
        /// </summary>
        private static object s_dbLock = new object();

        //This str is used to save the created time in a format that is filter friendly.
        private const string c_dateTimeFormatString = "MM/dd/yyyy hh:mm:ss tt";

        /// <summary>
        /// SavedConversations table name
        /// </summary>
        private const string SavedConversations_TABLE = "SavedConversations";

        /// <summary>
        /// SavedConversations_COLUMNS: Column Names, IDs and SECTIONS
        /// </summary>
        private class SavedConversations_COLUMNS
        {
            /// <summary>
            /// These names must match the columns created in CreateSavedConversationsTable, since
            /// GetSavedConversations reads fields by these strings.
            /// </summary>
            public const string ConversationID = "ConversationID";
            public const string UserID = "UserID";
            public const string SubjectID = "SubjectID";
            public const string SubjectName = "SubjectName";
            public const string ProductID = "ProductID";
            public const string ProjectID = "ProjectID";

            public const string SavedTime = "SavedTime";

            //Conversation string containing questions and answers chosen.
            public const string ConversationsString = "ConversationsString";

            public const string SchemaVersion = "SchemaVersion";
        }


        private static JsonSerializerSettings s_settings;

        /// <summary>
        /// Path to database file
        /// </summary>
        private static string s_dbPath;

        /// <summary>
        /// Sqlite handle
        /// </summary>
        private static SQLiteConnection s_sqliteConnection;

        /// <summary>
        /// Initialize SavedConversationsDatabase. To be called from UI initialization
        /// </summary>
        /// <returns>Initialization success</returns>
        public static bool Initialize()
        {
            // TypeNameHandling.Auto makes Json.NET write a type name only where a value's runtime
            // type differs from its declared type.
            s_settings = new JsonSerializerSettings()
            {
                TypeNameHandling = TypeNameHandling.Auto,
            };
            // The two constants are appended by plain concatenation, not Path.Combine, so they
            // must carry their own separators. Only the file name is joined with Path.Combine.
            string helpDatabasePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            helpDatabasePath += Properties.Constants.AdvisoryServicePath;
            helpDatabasePath += Properties.Constants.AdvisoryServiceVersion;

            string HelpDbPath = Path.Combine(helpDatabasePath, Properties.Constants.SavedConversationsDbPath);
            s_dbPath = HelpDbPath;

            // True means no exception escaped StartupDb. OpenDb and CreateAndOpenDb log their own
            // failures and null the connection, so the connection can still be null after a true
            // result.
            return StartupDb();
        }

        /// <summary>
        /// Clear out the database
        /// </summary>
        private static void Clear()
        {
            lock (s_dbLock)
            {
                try
                {
                    // Clear drops every saved conversation: the connection is closed, the file
                    // deleted, and an empty database with a fresh table is created and opened.
                    CloseDb();
                    DeleteDb();
                    CreateAndOpenDb();
                }
                catch (Exception ex)
                {
                    Bentley.Collaboration.Logging.Logging.OperationError("Exception in Clear method of SavedConversationsDatabase.", ex);
                }
            }
        }

        /// <summary>
        /// Open database connection; if database not present, create
        /// </summary>
        /// <returns>Success of database connection open</returns>
        private static bool StartupDb()
        {
            lock (s_dbLock)
            {
                try
                {
                    //If DB exists
                    if (File.Exists(s_dbPath))
                    {
                        // An existing file is opened with the password in the connection string,
                        // expecting the file to carry the password CreateAndOpenDb set.
                        OpenDb();

                        // password is set in the OpenDb above ,dont need to reset it

                        //If there is a problem opening DB, delete and create a new one
                        if (s_sqliteConnection == null)
                        {
                            // A null connection here means OpenDb failed and logged. The file is
                            // discarded and rebuilt, so TableExists below checks the new
                            // connection.
                            Clear();
                        }

                        // Check for and create table if doesnt already exist
                        if (!TableExists(SavedConversations_TABLE, s_sqliteConnection))
                        {
                            // Covers a file that opens but lacks the table. If the connection is
                            // still null, TableExists returns false and this call returns without
                            // doing anything.
                            CreateSavedConversationsTable();
                        }
                    }
                    //create a new DB and table
                    else
                    {
                        CreateAndOpenDb();
                    }

                    return true;
                }
                catch (Exception ex)
                {
                    Bentley.Collaboration.Logging.Logging.OperationError("Exception in StartupDb method of SavedConversationsDatabase.", ex);
                    return false;
                }
            }
        }

        /// <summary>
        /// Delete database
        /// </summary>
        private static void DeleteDb()
        {
            lock (s_dbLock)
            {
                try
                {
                    // The connection is closed and released before deleting, so this process no
                    // longer holds the file open.
                    CloseDb();
                    if (File.Exists(s_dbPath))
                        File.Delete(s_dbPath);
                }
                catch (Exception ex)
                {
                    Bentley.Collaboration.Logging.Logging.OperationError("Exception in DeleteDb method of SavedConversationsDatabase.", ex);
                }
            }
        }

        /// <summary>
        /// Create database and open connection
        /// </summary>
        private static void CreateAndOpenDb()
        {
            lock (s_dbLock)
            {
                try
                {
                    //create directory to hold db if not existing
                    string path = Path.GetDirectoryName(s_dbPath);
                    // CreateFile needs the parent folder, which may not exist yet on a first run.
                    if (!Directory.Exists(path))
                        Directory.CreateDirectory(path);

                    //create database
                    SQLiteConnection.CreateFile(s_dbPath);

                    // A brand-new file has no password yet, so OpenDb(true) opens it without one
                    // and sets it, protecting the file for later opens by StartupDb.
                    OpenDb(true);

                    //create table
                    if (!TableExists(SavedConversations_TABLE, s_sqliteConnection))
                    {
                        CreateSavedConversationsTable();
                    }
                }
                catch (Exception ex)
                {
                    Bentley.Collaboration.Logging.Logging.OperationError("Exception in CreateAndOpenDb method of SavedConversationsDatabase.", ex);
                    // A null connection makes every public method return its failure value until
                    // Initialize runs again.
                    s_sqliteConnection = null;
                }
            }
        }

        /// <summary>
        /// Open database connection
        /// </summary>
        private static void OpenDb(bool setPassword = false)
        {
            lock (s_dbLock)
            {
                try
                {
                    //check if connection exists before opening a new one
                    if (s_sqliteConnection != null)
                        return;

                    // OpenDb does nothing while a connection is held, so callers that need a fresh
                    // one close first, as Clear does through CloseDb. The password goes into the
                    // string only for existing files.
                    string connectionString = string.Format("Data Source={0};Version=3;", s_dbPath);
                    if (!setPassword)
                    {
                        connectionString += "Password=" + Properties.Constants.SavedConversationsDbPassword + ";";
                    }

                    s_sqliteConnection = new SQLiteConnection(connectionString);
                    // For a new file the password is applied with SetPassword on the unopened
                    // connection instead of in the connection string.
                    if (setPassword)
                    {
                        s_sqliteConnection.SetPassword(Properties.Constants.SavedConversationsDbPassword);
                    }
                    s_sqliteConnection.Open();
                }
                catch (Exception ex)
                {
                    Bentley.Collaboration.Logging.Logging.OperationError("Exception in OpenDb method of SavedConversationsDatabase.", ex);
                    // Nulling the connection is how StartupDb and CreateAndOpenDb learn that
                    // opening failed, since the exception goes no further.
                    s_sqliteConnection = null;
                }
            }
        }

        /// <summary>
        /// Check if given table exists in DB
        /// </summary>
        /// <param name="tableName">Table name</param>
        /// <returns>Existence</returns>
        private static bool TableExists(string tableName, SQLiteConnection connection)
        {
            // Looks the name up in sqlite_master with a bound parameter, and any matching row
            // means true. Any error, including a null connection, is logged and counts as false,
            // so callers then try to create the table.
            lock (s_dbLock)
            {
                try
                {
                    using (SQLiteCommand tableCheck = new SQLiteCommand())
                    {
                        tableCheck.CommandType = CommandType.Text;
                        tableCheck.Connection = connection;
                        string query = "SELECT * FROM sqlite_master WHERE type = 'table' AND name = @name";
                        tableCheck.CommandText = query;
                        tableCheck.Parameters.AddWithValue("@name", tableName);
                        using (SQLiteDataReader reader = tableCheck.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                return true;
                            }

                            return false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Bentley.Collaboration.Logging.Logging.OperationError("Exception in TableExits method of SavedConversationsDatabase.", ex);
                    return false;
                }
            }
        }

        /// <summary>
        /// Close Database connection
        /// </summary>
        private static void CloseDb()
        {
            lock (s_dbLock)
            {
                try
                {
                    if (s_sqliteConnection != null)
                        s_sqliteConnection.Close();

                    // Cleared even after a successful Close, so the next OpenDb builds a new
                    // connection instead of returning early.
                    s_sqliteConnection = null;
                }
                catch (Exception ex)
                {
                    Bentley.Collaboration.Logging.Logging.OperationError("Exception in CloseDb method of SavedConversationsDatabase.", ex);
                    s_sqliteConnection = null;
                }
            }
        }

        /// <summary>
        /// Create table in DB
        /// </summary>
        /// <remarks>ACT SavedConversations table</remarks>
        private static void CreateSavedConversationsTable()
        {
            lock (s_dbLock)
            {
                try
                {
                    if (s_sqliteConnection == null)
                        return;

                    // ConversationID is the autoincrement key that SetSavedConversations reads
                    // back and DeleteSavedConversations matches. SavedTime is declared DATETIME
                    // but holds the text written by DateTimeToSQL.
                    string sql = "CREATE TABLE SavedConversations (ConversationID INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT UNIQUE, UserID TEXT, SubjectID TEXT, SubjectName TEXT, ProductID TEXT, ProjectID TEXT, SavedTime DATETIME, ConversationsString TEXT, SchemaVersion TEXT )";
                    SQLiteCommand command = new SQLiteCommand(sql, s_sqliteConnection);
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    Bentley.Collaboration.Logging.Logging.OperationError("Exception in CreateSavedConversationsTable method of SavedConversationsDatabase.", ex);
                }
            }
        }

        private static void UpdateSavedConversationsTable()
        {
        }

        public static int SetSavedConversations(SavedConversationItem savedConversationItem)
        {
            lock (s_dbLock)
            {
                // Returns the new row's ConversationID, or -1 when there is no connection or any
                // step fails.
                int retVal = -1;

                try
                {
                    if (s_sqliteConnection == null)
                        return retVal;

                    #region Get query string
                    // ConversationID is left out, so no row conflicts on the key and each call
                    // inserts a new row rather than replacing one.
                    string query = null;
                    // UserID, ProductID, ProjectID and SchemaVersion come from Globals, not from
                    // the item. Values are wrapped in double quotes after EscapeString doubles
                    // each " and '. SQLite keeps a doubled ' inside a double-quoted value, so it's
                    // is stored as it''s, and UnEscapeString restores it on read. A null field
                    // makes EscapeString throw, which lands in the catch and gives -1. SavedTime
                    // is stored in UTC.
                    query = "REPLACE INTO SavedConversations (UserID, SubjectID, SubjectName, ProductID, ProjectID, SavedTime, ConversationsString,SchemaVersion) " +
                        "VALUES(\"" +
                        EscapeString(Globals.ExpertAdvisorInformation.UserName) + "\"" +
                         " ," +
                        "\"" + EscapeString(savedConversationItem.SubjectID) + "\"" +
                         " ," +
                        "\"" + EscapeString(savedConversationItem.SubjectName) + "\"" +
                         " ," +
                        "\"" + EscapeString(Globals.ExpertAdvisorInformation.ParentApplicationId.ToString()) + "\"" +
                         " ," +
                        "\"" + EscapeString(Globals.ExpertAdvisorInformation.CurrentProject.GUID) + "\"" +
                         " ," +
                        "\"" + DateTimeToSQL(savedConversationItem.SavedTime.ToUniversalTime()) + "\"" +
                         " ," +
                        "\"" + EscapeString(savedConversationItem.ConversationsString) + "\"" +
                        " ," +
                        "\"" + EscapeString(Globals.ExpertAdvisorSettings.CurrentSavedConversationsSchemaVersion) + "\"" +
                        ")";
                    #endregion

                    SQLiteCommand command = new SQLiteCommand(query, s_sqliteConnection);
                    int rowsAffected = command.ExecuteNonQuery();

                    // last_insert_rowid is per connection, and the lock keeps this class's other
                    // inserts off it in between, so this reads the ConversationID just assigned.
                    if (rowsAffected != -1)
                    {
                        query = "SELECT last_insert_rowid()";
                        SQLiteCommand command2 = new SQLiteCommand(query, s_sqliteConnection);
                        retVal = Convert.ToInt32(command2.ExecuteScalar());
                    }
                }

                catch (Exception ex)
                {
                    Bentley.Collaboration.Logging.Logging.OperationError("Exception in SetSavedConversations method of SavedConversationsDatabase.", ex);
                }

                return retVal;
            }
        }

        /// <summary>
        /// Removes seleted Conversation
        /// </summary>
        /// <param name="savedConversationItem"></param>
        /// <returns></returns>
        public static int DeleteSavedConversations(SavedConversationItem savedConversationItem)
        {
            lock (s_dbLock)
            {
                int retVal = -1;

                try
                {
                    if (s_sqliteConnection == null)
                        return retVal;

                    // Matches by ConversationID alone, so the item needs the id read back from
                    // GetSavedConversations or SetSavedConversations. Returns the rows deleted, 0
                    // for an unknown id, or -1 without a connection or on error.
                    string query = "DELETE FROM SavedConversations" + Environment.NewLine +
                                                                            "WHERE ConversationID =" + savedConversationItem.ConversationID + ";";

                    SQLiteCommand command = new SQLiteCommand(query, s_sqliteConnection);
                    retVal = command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    Bentley.Collaboration.Logging.Logging.OperationError("Exception in DeleteSavedConversations method of SavedConversationsDatabase.", ex);
                }

                return retVal;
            }
        }

        private static bool ColumnExists(string tableName, string columnName, SQLiteConnection connection)
        {
            try
            {
                SQLiteCommand command = new SQLiteCommand("PRAGMA table_info(" + tableName + ")", connection);
                SQLiteDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    object o = reader.GetValue(1);
                    if (columnName.Equals(o))
                    {
                        reader.Close();
                        return true;
                    }
                }
                reader.Close();
                return false;
            }
            catch (Exception ex)
            {
                Bentley.Collaboration.Logging.Logging.OperationError("Exception in ColumnExists method of SavedConversationsDatabase.", ex);
            }

            return false;
        }

        /// <summary>
        /// Return the saved Conversations for given userID
        ///  or match the searchstring to Advisory or reply
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="searchString"></param>
        /// <returns></returns>
        public static ObservableCollection<SavedConversationItem> GetSavedConversations(string userid, string searchString = null)
        {
            // Created before the lock so the caller always gets a collection. It is empty when
            // there is no connection, and holds the rows already read if an error stops the loop.
            ObservableCollection<SavedConversationItem> currentList = new ObservableCollection<SavedConversationItem>();
            lock (s_dbLock)
            {
                try
                {
                    if (s_sqliteConnection != null)
                    {
                        // Rows are limited to one user and, when there is a search string, to
                        // those whose ConversationsString contains it through LIKE, which in
                        // SQLite ignores ASCII case by default. The newest ConversationID comes
                        // first.
                        string query = "SELECT * FROM [SavedConversations] " +
                                                "WHERE UserID = @userId" + (string.IsNullOrEmpty(searchString) ? "" : " AND ConversationsString LIKE '%' || @searchString || '%'") + "\r\n" +
                                                "ORDER BY ConversationID DESC ;";
                        SQLiteCommand command = new SQLiteCommand(query, s_sqliteConnection);
                        // A null userid becomes an empty string, so it matches only rows saved
                        // with an empty UserID.
                        command.Parameters.AddWithValue("@userId", userid ?? string.Empty);
                        if (!string.IsNullOrEmpty(searchString))
                            command.Parameters.AddWithValue("@searchString", searchString);
                        using (SQLiteDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                SavedConversationItem savedConversationItem = new SavedConversationItem();

                                // A NULL column comes back as DBNull.Value, not null, so these
                                // checks pass for it, and text columns then become empty strings
                                // through ToString.
                                if (reader[SavedConversations_COLUMNS.ConversationID] != null)
                                {
                                    savedConversationItem.ConversationID = Convert.ToInt32(reader[SavedConversations_COLUMNS.ConversationID]);
                                }

                                if (reader[SavedConversations_COLUMNS.SubjectID] != null)
                                {
                                    savedConversationItem.SubjectID = UnEscapeString(reader[SavedConversations_COLUMNS.SubjectID].ToString());
                                }

                                if (reader[SavedConversations_COLUMNS.SubjectName] != null)
                                {
                                    savedConversationItem.SubjectName = UnEscapeString(reader[SavedConversations_COLUMNS.SubjectName].ToString());
                                }
                                
                                if (reader[SavedConversations_COLUMNS.SavedTime] != null)
                                {
                                    string dateTimeString = reader[SavedConversations_COLUMNS.SavedTime].ToString();
                                    // The stored text has no zone, so Parse gives an unspecified
                                    // kind that ToLocalTime treats as UTC, undoing the
                                    // ToUniversalTime in SetSavedConversations. For example,
                                    // 14:00:00 stored reads back as 16:00:00 on a UTC+2 machine.
                                    // Parse uses the current culture.
                                    savedConversationItem.SavedTime = SQLToDateTime(dateTimeString).ToLocalTime();
                                }

                                if (reader[SavedConversations_COLUMNS.ConversationsString] != null)
                                {
                                    savedConversationItem.ConversationsString = UnEscapeString(reader[SavedConversations_COLUMNS.ConversationsString].ToString());
                                }
                                
                                // UserID, ProductID, ProjectID and SchemaVersion are not read back
                                // onto the item.
                                currentList.Add(savedConversationItem);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Bentley.Collaboration.Logging.Logging.OperationError("Exception in GetSavedConversations method of SavedConversationsDatabase.", ex);
                }
            }

            return currentList;
        }
        
        public static void UpdateLocalUserSettings()
        {
        }
        
        public static void UpdateCloudUserSettings()
        {
        }
    }
}
