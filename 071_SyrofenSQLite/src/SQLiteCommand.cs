/*
 * Runs SQL text on an SQLiteConnection through one native prepared statement, which the command
 * keeps between calls. Each execute method first calls Prepare, then AssignParameterValues, then
 * steps the statement natively. Prepare reuses the held SQLiteStatement while it is still valid
 * and otherwise asks the connection for a new one. ExecuteDbDataReader hands the statement over to
 * the reader, so the command prepares afresh on its next run. The statement is finalized when
 * CommandText changes, when the command is disposed, or when a transaction it is registered with
 * commits or rolls back. A connection Close invalidates it too, which is why Prepare checks
 * IsValid as well as null.
 */
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Syrofen.SQLite {
    public partial class SQLiteCommand
      : DbCommand
    {
        bool designTimeVisible;
        UpdateRowSource updatedRowSource;
        string commandText;
        CommandType commandType;
        DbConnection dbConnection;
        DbTransaction dbTransaction;
        DbParameterCollection dbParameters;
        int commandTimeOut;
        /// <summary>
        /// The prepared statement this command owns. It is null before the first Prepare and after
        /// being handed to a reader or finalized. The connection also tracks it and can invalidate
        /// it underneath the command.
        /// </summary>
        SQLiteStatement statement;
        /// <summary>
        /// If InitFields throws, the flag is still false, so the finally block disposes the base
        /// component before the exception propagates.
        /// </summary>
        public SQLiteCommand(string commandText, SQLiteConnection connection)
        {
            this.commandText = commandText;
            dbConnection = connection;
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

        /// <summary>
        /// Same guard as the two-argument constructor. DbConnection stays null here and must be
        /// assigned before any execute call, since each one reaches the connection through
        /// Connection.
        /// </summary>
        public SQLiteCommand(string commandText)
        {
            this.commandText = commandText;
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

        public SQLiteCommand()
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

        /// <summary>
        /// Does nothing; a step that is already running is not interrupted.
        /// </summary>
        public override void Cancel()
        {
        }

        /// <summary>
        /// Steps the statement once and returns sqlite3_changes for the connection, which is the
        /// row count of the latest INSERT, UPDATE or DELETE on it. Only SQLITE_DONE passes the
        /// check, so a statement that yields a row also throws, with the connection's current error
        /// message.
        /// </summary>
        unsafe public override int ExecuteNonQuery()
        {
            Prepare();
            AssignParameterValues();
            int sqliteErr = NativeMethods.sqlite3_step(statement.getStmt());
            switch (sqliteErr)
            {
                case (int)SQLiteErrors.SQLITE_DONE:
                case (int)SQLiteErrors.SQLITE_ROW:
                    break;
                // Error results reset the statement before the check throws. DONE and ROW leave it
                // as stepped.
                default:
                    NativeMethods.sqlite3_reset(statement.getStmt());
                    break;
            }
            SQLiteLibrary.Check(sqliteErr, (int)SQLiteErrors.SQLITE_DONE, Connection.getDbPtr());
            return NativeMethods.sqlite3_changes(Connection.getDbPtr());
        }

        /// <summary>
        /// Returns null, not DBNull, when the statement produces no row. Otherwise it returns
        /// column 0 of the first row as boxed by MarshalValue, which gives DBNull for a NULL value.
        /// Later rows are never stepped.
        /// </summary>
        unsafe public override object ExecuteScalar()
        {
            Prepare();
            AssignParameterValues();

            sqlite3_stmt* pStmt = statement.getStmt();
            int sqliteErr = NativeMethods.sqlite3_step(pStmt);
            if (sqliteErr == (int)SQLiteErrors.SQLITE_DONE)
            {
                return null;
            }
            switch (sqliteErr)
            {
                case (int)SQLiteErrors.SQLITE_ROW:
                    break;
                default:
                    NativeMethods.sqlite3_reset(statement.getStmt());
                    break;
            }
            SQLiteLibrary.Check(sqliteErr, (int)SQLiteErrors.SQLITE_ROW, Connection.getDbPtr());

            return SQLiteLibrary.MarshalValue(pStmt, 0);
        }

        /// <summary>
        /// A held statement is reused for as long as the connection has not invalidated it. When a
        /// new one is prepared, every parameter's ValueBound flag is cleared, since a freshly
        /// prepared statement has no values bound.
        /// </summary>
        public override void Prepare()
        {
            SQLiteStatement current = statement;
            if (current == null || !current.IsValid)
            {
                for (int i = 0; i < Parameters.Count; i++)
                {
                    ((SQLiteParameter)Parameters[i]).ValueBound = false;
                }
                statement = Connection.getPreparedStatement(CommandText);
            }
        }

        /// <summary>
        /// Returns true with column 0 of the first row in pVal, or with null when that value is SQL
        /// NULL (column type 5). Any other step result, DONE or an error alike, returns false
        /// without throwing and leaves pVal unchanged.
        /// </summary>
        unsafe public bool ExecuteInt32(ref int? pVal)
        {
            Prepare();
            AssignParameterValues();
            if ((int)SQLiteErrors.SQLITE_ROW == NativeMethods.sqlite3_step(statement.getStmt()))
            {
                if (NativeMethods.sqlite3_column_type(statement.getStmt(), 0) == 5)
                {
                    pVal = new int?();
                }
                else
                {
                    int? retVal = NativeMethods.sqlite3_column_int(statement.getStmt(), 0);
                    pVal = retVal;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same protocol as ExecuteInt32, reading column 0 as a double.
        /// </summary>
        unsafe public bool ExecuteDouble(ref double? pVal)
        {
            Prepare();
            AssignParameterValues();
            if ((int)SQLiteErrors.SQLITE_ROW == NativeMethods.sqlite3_step(statement.getStmt()))
            {
                if (NativeMethods.sqlite3_column_type(statement.getStmt(), 0) == 5)
                {
                    pVal = new double?();
                }
                else
                {
                    double? retVal = NativeMethods.sqlite3_column_double(statement.getStmt(), 0);
                    pVal = retVal;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same protocol as ExecuteInt32. Only the integer 1 gives true, so a stored 2 or -1 gives
        /// false.
        /// </summary>
        unsafe public bool ExecuteBoolean(ref bool? pVal)
        {
            Prepare();
            AssignParameterValues();
            if ((int)SQLiteErrors.SQLITE_ROW == NativeMethods.sqlite3_step(statement.getStmt()))
            {
                if (NativeMethods.sqlite3_column_type(statement.getStmt(), 0) == 5)
                {
                    pVal = new bool?();
                }
                else
                {
                    byte retVal = (byte)(NativeMethods.sqlite3_column_int(statement.getStmt(), 0) == 1 ? 1 : 0);
                    pVal = retVal != 0;
                }
                return true;
            }
            return false;
        }

        public override string CommandText
        {
            get
            {
                return commandText;
            }
            set
            {
                commandText = value;
                // Changing the query, so discard prior prepared statement from pCommand
                FinalizeStatement();
                // The next Parameters access creates an empty collection, so parameters must be
                // added after the text is set.
                dbParameters = null;
            }
        }

        public override int CommandTimeout
        {
            get
            {
                return commandTimeOut;
            }
            set
            {
                commandTimeOut = value;
            }
        }

        public override CommandType CommandType
        {
            get
            {
                return commandType;
            }
            set
            {
                commandType = value;
            }
        }

        public override bool DesignTimeVisible
        {
            get
            {
                return designTimeVisible;
            }
            set
            {
                designTimeVisible = value;
            }
        }

        public override UpdateRowSource UpdatedRowSource
        {
            get
            {
                return updatedRowSource;
            }
            set
            {
                updatedRowSource = value;
            }
        }

        /// <summary>
        /// Casts DbConnection, so a connection of another DbConnection type throws
        /// InvalidCastException here. A null connection stays null.
        /// </summary>
        public SQLiteConnection Connection
        {
            get
            {
                return (SQLiteConnection)DbConnection;
            }
        }

        /// <summary>
        /// The behavior argument is not consulted. Because the command lets go of the statement,
        /// its next execute prepares a fresh one, so several readers from one command each hold
        /// their own statement.
        /// </summary>
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            Prepare();
            AssignParameterValues();
            SQLiteDataReader retVal = new SQLiteDataReader(statement, Connection);
            // We've passed the statement, set our copy to null, but don't invalidate the handle
            //  That will be handled when the datareader closes
            statement = null;
            return retVal;
        }

        protected override DbParameter CreateDbParameter()
        {
            return new SQLiteParameter();
        }

        /// <summary>
        /// Created lazily here and discarded by the CommandText setter.
        /// </summary>
        protected override DbParameterCollection DbParameterCollection
        {
            get
            {
                if (dbParameters == null)
                {
                    dbParameters = new SQLiteParameterCollection();
                }
                return dbParameters;
            }
        }

        protected override DbConnection DbConnection
        {
            get
            {
                return dbConnection;
            }
            set
            {
                dbConnection = value;
            }
        }

        protected override DbTransaction DbTransaction
        {
            get
            {
                return dbTransaction;
            }
            // The command leaves its old transaction before joining the new one, so it is
            // registered with at most one. Only that transaction's Commit or Rollback finalizes
            // its statement.
            set
            {
                DbTransaction transaction = dbTransaction;
                if (transaction != null)
                {
                    ((SQLiteTransaction)transaction).UnregisterCommand(this);
                }
                dbTransaction = value;
                if (value != null)
                {
                    ((SQLiteTransaction)value).RegisterCommand(this);
                }
            }
        }
        /// <summary>
        /// Does nothing unless the connection is open. After a Close, FinalizeActiveStatements has
        /// already invalidated the statement, and the stale reference left here makes Prepare
        /// prepare again because IsValid is false.
        /// </summary>
        unsafe internal void FinalizeStatement()
        {
            if (Connection != null)
            {
                if (Connection.State == ConnectionState.Open)
                {
                    SQLiteStatement current = statement;
                    if (current != null)
                    {
                        Connection.FinalizeStatement(current);
                    }
                    statement = null;
                }
            }
        }

        void InitFields()
        {
            designTimeVisible = false;
            updatedRowSource = UpdateRowSource.None;
            commandType = CommandType.Text;
            commandTimeOut = 100;
            statement = null;
        }

        /// <summary>
        /// Only an explicit Dispose finalizes the statement: from the finalizer thread the native
        /// statement may be in use or being closed on the connection's own thread, and the
        /// connection finalizes the statements it still holds when it closes.
        /// </summary>
        private void DisposeImpl([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
                FinalizeStatement();
        }

        /// <summary>
        /// Both paths run DisposeImpl first and the base dispose in finally, so the base cleanup
        /// happens even if finalizing the statement throws.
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
    }
}
