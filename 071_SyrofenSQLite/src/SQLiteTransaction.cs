using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;

namespace Syrofen.SQLite
{
    /// <summary>
    /// Tracks the commands attached to it so their statements can be finalized together.
    /// </summary>
    public class SQLiteTransaction
        : DbTransaction
    {
        SQLiteConnection connection;
        IsolationLevel isolationLevel;
        IList<SQLiteCommand> commands;

        internal SQLiteTransaction(SQLiteConnection connection)
        {
            this.connection = connection;
            // Always Unspecified; no other isolation level is set here.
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

        internal void RegisterCommand(SQLiteCommand command)
        {
            commands.Add(command);
        }

        internal void UnregisterCommand(SQLiteCommand command)
        {
            commands.Remove(command);
        }

        /// <summary>
        /// Finalizes each registered command's statement and then forgets all commands, so a second
        /// call does nothing.
        /// </summary>
        private void FinalizeStatements()
        {
            for (int i = 0; i < commands.Count; ++i)
            {
                commands[i].FinalizeStatement();
            }
            commands.Clear();
        }
    }
}
