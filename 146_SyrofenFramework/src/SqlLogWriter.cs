/*
 * Writes log entries into a SQLite database, one INSERT per call, and tags each row with the
 * session id given at construction. Construction opens or creates the database file and brings its
 * schema up to date through SqlLogSchema. If that fails, the file is deleted and rebuilt. If the
 * file's schema is newer than this code knows, logging moves to a versioned file beside it.
 * Assembly loads and exceptions first write a LOG row, then read that row's id and store details
 * in ASSEMBLIES or EXCEPTIONS under it. Write failures are swallowed and only set InError.
 */
using System;
using System.IO;
using System.Reflection;
using Syrofen.Domain.DataObjects.Sqlite;
using Syrofen.SQLite;
using Syrofen.Support.Library;

namespace Syrofen.Framework
{
    public class SqlLogWriter
    {
        /// <summary>
        /// object that encapsulates the connection to a SQL database
        /// </summary>
        private SQLiteConnection m_connection;

        /// <summary>
        /// id for the current session
        /// </summary>
        private readonly Guid m_session;

        /// <summary>
        /// location of the SQLite database
        /// </summary>
        private string m_path;

        /// <summary>
        /// initializes a member of the LogWriter class
        /// </summary>
        /// <param name="path">location of the SQLite database</param>
        public SqlLogWriter(string path, Guid session)
        {
            m_session = session;
            m_path = path;
            // An empty path, or a failure while rebuilding the log, escapes the constructor as an
            // exception.
            InitializeWriter(path);
        }

        public string Path
        {
            get { return m_path; }
        }

        public bool InError
        {
            get;
            private set;
        }

        private void InitializeWriter(string path)
        {
            InitializeConnection(path);

            try
            {
                UpdateSchema();
            }
            catch
            {
                // Any failure from UpdateSchema, such as an unreadable file or a stored version
                // below zero, is handled by discarding the existing log, so its earlier entries
                // are lost.
                ReplaceExistingLog(path);
            }
        }

        private void ReplaceExistingLog(string path)
        {
            // The connection is closed and dropped before File.Delete so this writer no longer
            // holds the file open.
            m_connection.Close();
            m_connection = null;
            File.Delete(path);
            InitializeConnection(path);
            UpdateSchema();
        }

        private void InitializeConnection(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException();
            }

            var myEngine = new SQLiteEngine(path);
            // The engine creates the file only when it is absent; an existing file is opened as it
            // is.
            if (!File.Exists(path))
            {
                myEngine.CreateDatabase();
            }

            m_connection = new SQLiteConnection(path);

            m_connection.Open();
        }

        private void UpdateSchema()
        {
            // A database written by a newer schema is left untouched: the writer switches to a
            // separate file named after LatestVersion, and m_path is set to that file.
            if (SqlLogSchema.IsNewerThanLatest(m_connection))
            {
                m_path = CreateVersionedLog(SqlLogSchema.LatestVersion);
            }

            // After a switch, m_connection points at the versioned file, which CreateVersionedLog
            // has already updated, so this check passes.
            if (!SqlLogSchema.IsUpToDate(m_connection))
            {
                SqlLogSchema.UpdateToLatestVersion(m_connection);
            }
        }

        /// <summary>
        /// The ".sqlite" text in the path is replaced; a path without it gets the versioned
        /// suffix appended instead.
        /// </summary>
        private string CreateVersionedLog(int latestVersion)
        {
            var newPath = Path;
            // Example with LatestVersion 8: app.sqlite becomes app.8.sqlite, and app.log, which
            // has no .sqlite, becomes app.log.8.sqlite. Replace changes every occurrence of
            // .sqlite in the path.
            newPath = newPath.Replace(".sqlite", String.Format(".{0}.sqlite", latestVersion));
            if (newPath == Path)
            {
                newPath = Path + String.Format(".{0}.sqlite", latestVersion);
            }

            if (m_connection != null)
            {
                m_connection.Close();
            }

            InitializeConnection(newPath);
            UpdateSchema();
            return newPath;
        }

        /// <summary>
        /// Given a string, writes the string with some session info.
        /// Does not flush. Does not need to clear buffer afterwards.
        /// </summary>
        /// <param name="message">string content to be written to the sql log</param>
        public void WriteLine(string message)
        {
            Write(message, EntryType.TRACE, OutputLevel.Info);
        }

        public void Write(string astring, EntryType entryType = EntryType.TRACE, OutputLevel outputLevel = OutputLevel.Info)
        {
            // Writing after Close, or before a connection exists, is skipped without an error.
            if (m_connection == null || m_connection.State != System.Data.ConnectionState.Open)
            {
                return;
            }

            try
            {
                // DATE holds the Unix epoch value that SqliteLibrary gives for the current UTC
                // time, unquoted. TYPE and SEVERITY hold enum member names such as TRACE and Info.
                string command =
                    String.Format(
                        "INSERT INTO LOG(DATE, SESSION, MESSAGE, TYPE, SEVERITY) VALUES({0}, '{1}', '{2}', '{3}', '{4}')",
                        SqliteLibrary.DateTimeToUnixEpoch(DateTime.UtcNow),
                        m_session.ToString(),
                        Normalize(astring),
                        Enum.GetName(entryType.GetType(), entryType),
                        Enum.GetName(outputLevel.GetType(), outputLevel));

                SQLiteCommand processCommand = new SQLiteCommand(command.ToString(), m_connection);
                processCommand.ExecuteNonQuery();
            }
            catch
            {
                // Nothing in this class resets InError, so once set it stays true for the writer's
                // lifetime.
                InError = true;
            }
        }

        public void WriteAssemblyLoad(Assembly loadedAssembly)
        {
            // Null and dynamic assemblies are skipped without writing anything.
            if (loadedAssembly == null || ReflectionLibrary.IsDynamicAssembly(loadedAssembly))
                return;

            if (m_connection == null || m_connection.State != System.Data.ConnectionState.Open)
            {
                return;
            }

            try
            {
                string astring = loadedAssembly.GetName().Name;
                Write(astring, EntryType.ASSEMBLY);
                // last_insert_rowid returns the rowid of the most recent insert on this
                // connection. It must therefore run straight after Write to pick up the LOG row
                // just added, and that id becomes the ENTRYID linking the ASSEMBLIES row to it.
                int lastId = GetLastInsertedId();
                InsertAssembly(lastId, loadedAssembly);
            }
            catch
            {
                InError = true;
            }
        }

        private void InsertAssembly(int lastId, Assembly loadedAssembly)
        {
            AssemblyName name = loadedAssembly.GetName();
            string command = String.Format(
                "INSERT INTO ASSEMBLIES(NAME, FULLNAME, PATH, VERSION, ENTRYID) VALUES('{0}', '{1}', '{2}', '{3}', {4})",
                Normalize(name.Name),
                Normalize(name.FullName),
                Normalize(name.CodeBase),
                Normalize(name.Version.ToString()),
                lastId);

            SQLiteCommand processCommand = new SQLiteCommand(command, m_connection);
            processCommand.ExecuteNonQuery();
        }

        public void WriteException(Exception ex)
        {
            if (m_connection == null || m_connection.State != System.Data.ConnectionState.Open)
            {
                return;
            }

            try
            {
                // A null ex throws here, inside the try, and only sets InError.
                string s = ex.Message;
                Write(s, EntryType.EXCEPTION, OutputLevel.Errors);
                int lastId = GetLastInsertedId();
                InsertException(lastId, ex);
            }
            catch
            {
                InError = true;
            }
        }

        private void InsertException(int lastId, Exception ex)
        {
            string fixedStackTrace = Normalize(ex.ToString());
            string command = String.Format("INSERT INTO EXCEPTIONS(STACKTRACE, ENTRYID) VALUES('{0}', {1})",
                fixedStackTrace, lastId);

            SQLiteCommand processCommand = new SQLiteCommand(command, m_connection);
            processCommand.ExecuteNonQuery();
        }

        private int GetLastInsertedId()
        {
            string command = "SELECT last_insert_rowid()";

            SQLiteCommand processCommand = new SQLiteCommand(command, m_connection);

            int? id = new int?();
            processCommand.ExecuteInt32(ref id);
            // -1 is returned when no id is read.
            return id ?? -1;
        }

        private string Normalize(string aString)
        {
            if (aString == null)
            {
                return string.Empty;
            }
            // Doubles single quotes so the text fits inside a quoted SQL literal: it's becomes
            // it''s. Null becomes an empty string.
            return aString.Replace("'", "''");
        }

        /// <summary>
        /// Nothing is buffered, because each Write runs its own command, so there is nothing to
        /// flush.
        /// </summary>
        public void Flush()
        {
        }

        public void Close()
        {
            if (m_connection != null)
            {
                m_connection.Close();
            }
        }

        public enum EntryType
        {
            TRACE,
            ASSEMBLY,
            EXCEPTION
        }

        /// <summary>
        /// Write defaults to Info and WriteException uses Errors; this class uses no other level.
        /// </summary>
        public enum OutputLevel
        {
            None,
            Errors,
            Warnings,
            Info,
            Debug,
            All
        }
    }
}
