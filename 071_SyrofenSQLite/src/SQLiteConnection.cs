/*
 * Wraps one native SQLite database handle and tracks every statement prepared on it, so that
 * closing can finalize them all before the handle itself. Commands obtain statements through
 * getPreparedStatement and return them through FinalizeStatement, which invalidates each one and
 * prunes the tracking list in batches. A static map from native handle to connection lets the
 * single static busy callback find the managed handler for the connection the library is waiting
 * on. Open adds the map entry and Close removes it. Transaction statements and other parameterless
 * SQL go through Execute.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Syrofen.SQLite {

    public class SQLiteConnection
      : DbConnection
    {
        /// <summary>
        /// Invalid entries are pruned from activeStatements once the finalizations since the last
        /// pruning exceed this share of the list length.
        /// </summary>
        private static double FinalizeStatementRatioThreshold = 0.15;

        /// <summary>
        /// Shared by all connections and locked on itself. It is keyed by the native handle that
        /// SetBusyHandler passes to sqlite3_busy_handler as the callback argument.
        /// </summary>
        internal static Dictionary<IntPtr, SQLiteConnection> NativeToManagedConnectionMap = new Dictionary<IntPtr, SQLiteConnection>();

        private string connectionString;
        private ConnectionState state;
        unsafe private sqlite3* pDb;
        /// <summary>
        /// Counts finalizations since activeStatements was last pruned.
        /// </summary>
        private int finalizedStatementCount;
        /// <summary>
        /// Holds every statement prepared since the last pruning, whether still valid or already
        /// invalidated. Invalid entries stay here until the next pruning.
        /// </summary>
        private IList<SQLiteStatement> activeStatements;
        private BusyHandlerDelegate busyHandler;
        private object busyHandlerContext;
        private ProgressHandlerDelegate progressHandler;
        private object progressHandlerContext;

        /// <summary>
        /// If InitFields throws, the flag stays false and the base component is disposed before the
        /// exception propagates.
        /// </summary>
        public SQLiteConnection(string connectionString)
        {
            this.connectionString = connectionString;
            bool flag = false;
            try
            {
                InitFields();
                flag = true;
            }
            finally
            {
                if (!flag)
                {
                    base.Dispose(true);
                }
            }
        }

        public SQLiteConnection()
        {
            bool flag = false;
            try
            {
                InitFields();
                flag = true;
            }
            finally
            {
                if (!flag)
                {
                    base.Dispose(true);
                }
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Syrofen.SQLite.SQLiteLibrary.Check(System.Int32,Syrofen.SQLite.sqlite3*)")]
        unsafe public override void Close()
        {
            if (pDb == null)
            {
                throw new NullReferenceException();
            }
            FinalizeActiveStatements();
            lock (NativeToManagedConnectionMap)
            {
                NativeToManagedConnectionMap.Remove((IntPtr)getDbPtr());
            }
            sqlite3* db = this.pDb;
            SQLiteLibrary.Check(NativeMethods.sqlite3_close_v2(db), db);
            this.pDb = null;
            state = ConnectionState.Closed;
        }

        /// <summary>
        /// Opens the file named by the connection string for reading and writing. A missing file
        /// is not created (SQLiteEngine.CreateDatabase does that), and a file that is not a
        /// database only fails on the first statement prepared on it.
        /// </summary>
        unsafe public override void Open()
        {
            sqlite3* db = null;
            // Only SQLITE_OPEN_READWRITE is passed, without the create flag.
            int sqliteErr = NativeMethods.sqlite3_open_v2(SQLiteLibrary.ToUtf8(connectionString), &db, NativeMethods.SQLITE_OPEN_READWRITE, IntPtr.Zero);
            if (sqliteErr != (int)SQLiteErrors.SQLITE_OK)
            {
                // The library hands back a handle even on failure; it carries the message and must
                // still be closed.
                try
                {
                    // Check always throws here because the code is not OK. The finally closes the
                    // handle, and nothing below runs on failure.
                    SQLiteLibrary.Check(sqliteErr, db);
                }
                finally
                {
                    NativeMethods.sqlite3_close_v2(db);
                }
            }
            // Reached only on success. The map entry added here is what OnNativeBusy looks up.
            pDb = db;
            lock (NativeToManagedConnectionMap)
            {
                NativeToManagedConnectionMap[(IntPtr)db] = this;
            }
            state = ConnectionState.Open;
        }

        /// <summary>
        /// The isolation level is not used; SQLite transactions are serializable.
        /// </summary>
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            // BEGIN on a connection that is already inside a transaction fails in SQLite, and that
            // failure surfaces as an SQLiteException from Execute.
            Execute("BEGIN TRANSACTION");
            return new SQLiteTransaction(this);
        }

        /// <summary>
        /// The handler is called on the thread that runs the statement that found the database
        /// locked; null removes it.
        /// </summary>
        unsafe public void SetBusyHandler(BusyHandlerDelegate handler, object context)
        {
            busyHandler = handler;
            busyHandlerContext = context;
            // The native handle is passed as the callback argument and is the key OnNativeBusy
            // uses in the map. This requires an open connection.
            SQLiteLibrary.Check(NativeMethods.sqlite3_busy_handler(pDb, handler == null ? null : NativeBusyCallback, (IntPtr)pDb), pDb);
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotImplementedException();
        }

        unsafe public long GetLastInsertRowId()
        {
            return NativeMethods.sqlite3_last_insert_rowid(pDb);
        }

        /// <summary>
        /// sqlite3_memory_used reports the whole library's allocations, not just those of this
        /// connection.
        /// </summary>
        public long GetMemoryUsed()
        {
            return NativeMethods.sqlite3_memory_used();
        }

        protected override DbCommand CreateDbCommand()
        {
            // The command starts with null text, so CommandText must be set before it runs.
            return new SQLiteCommand(null, this);
        }

        public override string ConnectionString
        {
            get
            {
                return connectionString;
            }
            set
            {
                connectionString = value;
            }
        }

        /// <summary>
        /// Database and DataSource both report the connection string, which Open uses as the file
        /// name.
        /// </summary>
        public override string Database
        {
            get
            {
                return ConnectionString;
            }
        }

        public override string DataSource
        {
            get
            {
                return ConnectionString;
            }
        }

        unsafe public override string ServerVersion
        {
            get
            {
                return new string(NativeMethods.sqlite3_libversion());
            }
        }

        public override ConnectionState State
        {
            get
            {
                return state;
            }
        }

        unsafe internal sqlite3* getDbPtr()
        {
            return pDb;
        }

        unsafe internal void FinalizeStatement(SQLiteStatement statement)
        {
            // Statements that are already invalid are ignored, so finalizing one twice does not
            // count twice. For example, with 20 tracked entries pruning runs once the counter
            // exceeds 3, which is on the fourth finalization. The loop walks backwards so that
            // RemoveAt does not skip entries.
            if (statement.IsValid)
            {
                statement.Invalidate();

                // Wait until 15% of the finalized statements have been forgotten before going through the whole list and pruning it
                finalizedStatementCount++;
                if (finalizedStatementCount > FinalizeStatementRatioThreshold * activeStatements.Count)
                {
                    for (int i = activeStatements.Count - 1; i >= 0; i--)
                    {
                        if (!activeStatements[i].IsValid)
                        {
                            activeStatements.RemoveAt(i);
                        }
                    }
                    finalizedStatementCount = 0;
                }

            }
        }

        /// <summary>
        /// Used by Close. Each statement that is still valid is finalized and the list is emptied.
        /// Commands and readers keep their SQLiteStatement references, which now report IsValid
        /// false.
        /// </summary>
        unsafe internal void FinalizeActiveStatements()
        {
            for (int i = 0; i < activeStatements.Count; i++)
            {
                if (activeStatements[i].IsValid)
                {
                    activeStatements[i].Invalidate();
                }
            }
            finalizedStatementCount = 0;
            activeStatements.Clear();
        }

        /// <summary>
        /// With no managed handler this returns false, which makes the busy callback return 0 so
        /// SQLite stops waiting.
        /// </summary>
        internal bool InvokeBusyHandler(int busyCounter)
        {
            if (busyHandler == null)
            {
                return false;
            }
            return busyHandler(busyHandlerContext, busyCounter);
        }

        internal bool InvokeProgressHandler()
        {
            return progressHandler(progressHandlerContext);
        }

        /// <summary>
        /// Prepares the first statement of the text and tracks it, so Close can finalize it.
        /// </summary>
        unsafe internal SQLiteStatement getPreparedStatement(string sql)
        {
            // The length passed is in bytes, two per UTF-16 char, so "SELECT 1" gives 16. The tail
            // pointer is null, so any text after the first statement is ignored. If preparation
            // fails, Check throws before anything is tracked.
            sqlite3_stmt* pStmt = null;
            int sqliteErr;
            fixed (char* pSql = sql)
            {
                sqliteErr = NativeMethods.sqlite3_prepare16_v2(pDb, pSql, sql.Length * sizeof(char), &pStmt, null);
            }
            SQLiteLibrary.Check(sqliteErr, pDb);
            SQLiteStatement statement = new SQLiteStatement(pStmt);
            activeStatements.Add(statement);
            return statement;
        }

        /// <summary>
        /// Runs SQL that returns no rows and takes no parameters, such as the transaction
        /// statements.
        /// </summary>
        unsafe internal void Execute(string sql)
        {
            // sqlite3_exec runs every statement in the text and allocates any error message. Check
            // reads that message before the finally frees it, and freeing null when there is no
            // message is harmless.
            sbyte* pErrMsg = null;
            int sqliteErr = NativeMethods.sqlite3_exec(pDb, SQLiteLibrary.ToUtf8(sql), IntPtr.Zero, IntPtr.Zero, &pErrMsg);
            try
            {
                SQLiteLibrary.Check(sqliteErr, pErrMsg);
            }
            finally
            {
                NativeMethods.sqlite3_free(pErrMsg);
            }
        }

        /// <summary>
        /// Held in a static field so the delegate lives as long as the library may call it.
        /// </summary>
        private static sqlite3_busy_callback NativeBusyCallback = new sqlite3_busy_callback(OnNativeBusy);

        /// <summary>
        /// The native argument is the handle the handler was set on; a closed connection is no
        /// longer in the map and so gives up.
        /// </summary>
        private static int OnNativeBusy(IntPtr pArg, int busyCounter)
        {
            SQLiteConnection connection;
            bool found;
            lock (NativeToManagedConnectionMap)
            {
                found = NativeToManagedConnectionMap.TryGetValue(pArg, out connection);
            }
            // Returning 1 asks SQLite to retry the locked operation, while 0 ends the wait and the
            // statement fails with SQLITE_BUSY. The lock covers only the lookup, and the handler
            // runs outside it.
            if (found && connection.InvokeBusyHandler(busyCounter))
            {
                return 1;
            }
            return 0;
        }

        unsafe private void InitFields()
        {
            pDb = null;
            activeStatements = new List<SQLiteStatement>(0);
            finalizedStatementCount = 0;
        }

        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    DisposeImpl(true);
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    DisposeImpl(false);
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        /// <summary>
        /// Closes whenever a handle is held, on the disposing and finalizer paths alike. A
        /// connection that is already closed is skipped, so it never reaches Close's exception.
        /// </summary>
        unsafe private void DisposeImpl([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (pDb != null)
            {
                Close();
            }
        }
    }
}
