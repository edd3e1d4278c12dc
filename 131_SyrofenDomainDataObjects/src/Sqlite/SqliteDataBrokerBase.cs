/*
 * Serves as the base for SQLite data brokers. It keeps the connection given at construction and
 * exposes it through IDataBroker. It offers helpers that build parameters and commands bound to
 * that connection, or that fetch commands from the connection's cache. The cache helpers cast the
 * connection to SqliteDataConnectionBase, so they fail with an InvalidCastException for any other
 * implementation. Close, Dispose and the finalizer all route to Dispose(bool), which subclasses
 * override to free their own resources.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Syrofen.Support.Support;

using Syrofen.SQLite;

namespace Syrofen.Domain.DataObjects.Sqlite
{
    /// <summary>
    /// Data broker class for sqlite
    /// </summary>
    public abstract class SqliteDataBrokerBase : IDataBroker, IDisposable
    {
        #region Connection interface

        /// <summary>
        /// Assigned once in the constructor; the base Dispose(bool) is empty and does not release
        /// it.
        /// </summary>
        private readonly ISqliteDataConnection dataConnection;

        IDataConnection IDataBroker.Connection
        {
            get { return dataConnection; }
        }

        /// <summary>
        /// Unlike Dispose, this does not suppress finalization, so the finalizer later calls
        /// Dispose(false) as well.
        /// </summary>
        public void Close()
        {
            Dispose(true);
        }


        #endregion


        public SqliteDataBrokerBase(ISqliteDataConnection dataConnection)
        {
            this.dataConnection = dataConnection;
        }

        ~SqliteDataBrokerBase()
        {
            Dispose(false);
        }


        #region SQLite Support

        protected DbParameter AddParameter(SQLiteCommand cmd, string name, DbType type)
        {
            DbParameter p = NewParameter(name, type);
            cmd.Parameters.Add(p);
            return p;
        }

        protected DbParameter AddParameter(SQLiteCommand cmd, string name, DbType type, object initialValue)
        {
            DbParameter p = new SQLiteParameter(name, type, initialValue);
            cmd.Parameters.Add(p);
            return p;
        }

        /// <summary>
        /// The result follows TableExists' use: false means the command was newly created, so the
        /// caller adds its parameters once.
        /// </summary>
        protected bool CachedCommand(string key, CommandTextDelegate sqlDelegate, CommandTextContext context, out SQLiteCommand retVal)
        {
            return ((SqliteDataConnectionBase)(object)DataConnection).CachedCommand(key, sqlDelegate, context, out retVal);
        }

        protected bool CachedCommand(string key, string sql, out SQLiteCommand retVal)
        {
            return ((SqliteDataConnectionBase)(object)DataConnection).CachedCommand(key, sql, out retVal);
        }

        protected bool DisposeCachedCommand(string key)
        {
            return ((SqliteDataConnectionBase)(object)DataConnection).DisposeCachedCommand(key);
        }

        protected DbParameter NewParameter(string name, DbType type)
        {
            return new SQLiteParameter(name, type);
        }

        protected DbParameter NewParameter(string name, DbType type, object initialValue)
        {
            return new SQLiteParameter(name, type, initialValue);
        }

        protected SQLiteCommand NewCommand(string sql)
        {
            return new SQLiteCommand(sql, this.SqliteConnection);
        }

        protected bool TableExists(string name)
        {
            SQLiteCommand command;
            // Only on the first, uncached call is the parameter added; later calls reuse the same
            // command object.
            if (DataConnection.CachedCommand("TableExists", "SELECT 1 FROM sqlite_master WHERE type='table' AND name=@TableName", out command) == false)
                AddParameter(command, "@TableName", DbType.String);

            // The command is shared through the cache, so its value must be set on every call
            // before executing.
            command.Parameters["@TableName"].Value = name;
            int? i = null;
            return command.ExecuteInt32(ref i);
        }

        #endregion

        protected ISqliteDataConnection DataConnection
        {
            get { return dataConnection; }
        }

        protected SQLiteConnection SqliteConnection
        {
            get { return DataConnection.Connection; }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            // Stops the finalizer from running Dispose(false) after a full dispose.
            System.GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Helper for subclass Dispose overrides: a null dictionary is ignored, and each value
        /// implementing IDisposable is disposed (keys are not), then the dictionary is emptied.
        /// </summary>
        protected void DisposeDictionary(System.Collections.IDictionary dictionary)
        {
            if (dictionary == null) return;
            System.Collections.IDictionaryEnumerator iter = dictionary.GetEnumerator();
            while (iter.MoveNext())
            {
                if (iter.Value is IDisposable)
                    ((IDisposable)iter.Value).Dispose();
            }
            dictionary.Clear();
        }

        #endregion

        public const int Null = 0;

    }
}
