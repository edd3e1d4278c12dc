using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Syrofen.SQLite {

    /// <summary>
    /// Owns the native database handle and every statement prepared on it; closing finalizes those
    /// statements before the handle.
    /// </summary>
    public class SQLiteConnection
      : DbConnection
    {
        /// <summary>
        /// Fraction of the tracked statement list that may be invalidated before the list is
        /// pruned.
        /// </summary>
        private static double FinalizeStatementRatioThreshold = 0.15;

        /// <summary>
        /// Maps native handles back to connections for native callbacks; Close removes the entry,
        /// so a closed connection is no longer reachable there.
        /// </summary>
        internal static Dictionary<IntPtr, SQLiteConnection> NativeToManagedConnectionMap = new Dictionary<IntPtr, SQLiteConnection>();

        private string connectionString;
        private ConnectionState state;
        unsafe private sqlite3* pDb;
        private int finalizedStatementCount;
        private IList<SQLiteStatement> activeStatements;
        private BusyHandlerDelegate busyHandler;
        private object busyHandlerContext;
        private ProgressHandlerDelegate progressHandler;
        private object progressHandlerContext;

        /// <summary>
        /// If field setup throws, the base object is disposed so a half-built connection is not
        /// left alive.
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
            // Close on a connection that has no handle throws instead of doing nothing, and
            // Dispose checks the handle first to avoid this.
            if (pDb == null)
            {
                throw new NullReferenceException();
            }
            // Statements must be finalized before the handle is closed so their native resources
            // go with it.
            FinalizeActiveStatements();
            NativeToManagedConnectionMap.Remove((IntPtr)getDbPtr());
            sqlite3* db = this.pDb;
            // If closing fails, the exception is thrown before the handle is cleared and the state
            // set to Closed.
            SQLiteLibrary.Check(NativeMethods.sqlite3_close_v2(db), db);
            this.pDb = null;
            state = ConnectionState.Closed;
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotImplementedException();
        }

        unsafe public long GetLastInsertRowId()
        {
            return NativeMethods.sqlite3_last_insert_rowid(pDb);
        }

        public long GetMemoryUsed()
        {
            return NativeMethods.sqlite3_memory_used();
        }

        protected override DbCommand CreateDbCommand()
        {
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
        /// Database and DataSource both return the full connection string.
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

        /// <summary>
        /// Invalidates one statement and prunes the list now and then rather than on every call.
        /// Example: with 20 tracked statements, pruning runs once more than 3 (0.15 * 20) have been
        /// finalized since the last prune.
        /// </summary>
        unsafe internal void FinalizeStatement(SQLiteStatement statement)
        {
            if (statement.IsValid)
            {
                statement.Invalidate();

                // Wait until 15% of the finalized statements have been forgotten before going through the whole list and pruning it
                finalizedStatementCount++;
                // The list count here still includes the invalid entries, so the threshold grows
                // with the number of statements left unpruned.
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
        /// Finalizes every statement still valid and forgets them all, as the last step before the
        /// handle closes.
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
        /// With no handler set, this reports false to the busy callback.
        /// </summary>
        internal bool InvokeBusyHandler(int busyCounter)
        {
            if (busyHandler == null)
            {
                return false;
            }
            return busyHandler(busyHandlerContext, busyCounter);
        }

        /// <summary>
        /// No null check here; this call needs a progress handler to be set.
        /// </summary>
        internal bool InvokeProgressHandler()
        {
            return progressHandler(progressHandlerContext);
        }

        unsafe private void InitFields()
        {
            pDb = null;
            activeStatements = new List<SQLiteStatement>(0);
            finalizedStatementCount = 0;
        }

        /// <summary>
        /// Both paths release the native handle before the base dispose, and the base dispose runs
        /// even if closing throws.
        /// </summary>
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

        unsafe private void DisposeImpl([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (pDb != null)
            {
                Close();
            }
        }
    }
}
