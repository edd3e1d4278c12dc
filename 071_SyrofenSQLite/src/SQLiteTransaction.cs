/*
 * Represents a transaction begun by SQLiteConnection.BeginDbTransaction, which has already
 * executed BEGIN before constructing it. Commands join it by having it assigned through their
 * Transaction property. Commit or Rollback finalizes their statements, clears the registrations
 * and sends the matching SQL through the connection.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;

namespace Syrofen.SQLite
{
    public class SQLiteTransaction
        : DbTransaction
    {
        SQLiteConnection connection;
        IsolationLevel isolationLevel;
        IList<SQLiteCommand> commands;
        /// <summary>
        /// Set only after COMMIT or ROLLBACK succeeds. If Execute throws it stays false, and
        /// Dispose then attempts a rollback.
        /// </summary>
        bool completed;

        internal SQLiteTransaction(SQLiteConnection connection)
        {
            this.connection = connection;
            // Always Unspecified; the level passed to BeginDbTransaction is not stored.
            isolationLevel = IsolationLevel.Unspecified;
            commands = new List<SQLiteCommand>();
        }

        public override IsolationLevel IsolationLevel
        {
            get
            {
                return isolationLevel;
            }
        }

        public SQLiteConnection Connection
        {
            get
            {
                return connection;
            }
        }

        protected override DbConnection DbConnection
        {
            get
            {
                return connection;
            }
        }

        /// <summary>
        /// The registered commands' statements are finalized first, so none is left running.
        /// </summary>
        public override void Commit()
        {
            FinalizeStatements();
            connection.Execute("COMMIT TRANSACTION");
            completed = true;
        }

        public override void Rollback()
        {
            FinalizeStatements();
            connection.Execute("ROLLBACK TRANSACTION");
            completed = true;
        }

        /// <summary>
        /// A transaction disposed before Commit or Rollback is rolled back, so nothing of it is
        /// kept and the connection can begin another.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !completed && connection.State == ConnectionState.Open)
            {
                Rollback();
            }
            base.Dispose(disposing);
        }

        internal void RegisterCommand(SQLiteCommand command)
        {
            commands.Add(command);
        }

        internal void UnregisterCommand(SQLiteCommand command)
        {
            commands.Remove(command);
        }

        private void FinalizeStatements()
        {
            for (int i = 0; i < commands.Count; ++i)
            {
                commands[i].FinalizeStatement();
            }
            // Clearing the registrations means a later call does not finalize these commands
            // again. A command that is unregistered later finds nothing to remove.
            commands.Clear();
        }
    }
}
