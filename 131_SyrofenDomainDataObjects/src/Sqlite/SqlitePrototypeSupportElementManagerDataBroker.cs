/*
 * Handles prototype support elements in the HMISupportElement table. The active prototype for each
 * type is held in an in-memory dictionary on this instance, and IsPrototype reads the stored flag
 * through a cached SQLite command. Every Guid-based member throws NotSupportedException, so
 * support element prototypes cannot be looked up or tagged by Guid.
 */
using System;
using System.Collections.Generic;
using System.Data;


using Syrofen.Support.Support;

using Syrofen.SQLite;

using Syrofen.Support.OOP.Data;

namespace Syrofen.Domain.DataObjects.Sqlite
{
    internal sealed class SqlitePrototypeSupportElementManagerDataBroker
            : SqliteSupportElementManagerDataBrokerBase, IPrototypeManagerDataBroker
    {
        private Dictionary<int, int> activePrototypeID = new Dictionary<int, int>();

        public SqlitePrototypeSupportElementManagerDataBroker( ISqliteDataConnection dataConnection, int supportElementTypeID )
            : base( dataConnection, supportElementTypeID ) { }


        #region Interface IPrototypeManagerDataBroker

        public int GetActivePrototypeID( int domainTypeID ) {
            int activeID;
            // Types with no entry return 0, meaning no active prototype has been set.
            if( !this.activePrototypeID.TryGetValue( domainTypeID, out activeID ) )
                return 0;
            return activeID;
        }

        public void SetActivePrototypeID( int domainTypeID, int activePrototypeID ) {
            this.activePrototypeID[domainTypeID] = activePrototypeID;
        }

        public bool IsPrototype( int elementID ) {
            SQLiteCommand cmd;
            string commandText = "SELECT IsPrototype FROM HMISupportElement WHERE SupportElementID = @SupportElementID;";
            // The command is reused under this key; the parameter is added only when CachedCommand
            // returns false, and its value is set on every call.
            if( !CachedCommand( "SqlitePrototypeSupportElementManagerDataBroker.IsPrototype", commandText, out cmd ) )
                cmd.Parameters.Add( (SQLiteParameter)NewParameter( "@SupportElementID", DbType.Int32 ) );

            cmd.Parameters["@SupportElementID"].Value = elementID;
            bool? result = null;
            // ApplicationException is raised when the query yields no value, such as for an
            // unknown elementID.
            if( !cmd.ExecuteBoolean( ref result ) )
                throw new ApplicationException();

            return result.Value;
        }

        public bool Exists( int typeID, Guid prototypeGuid ) {
            throw new NotSupportedException();
        }

        public int ElementID( int typeID, Guid prototypeGuid ) {
            throw new NotSupportedException();
        }

        public Guid GetPrototypeGuid( int elementID ) {
            throw new NotSupportedException();
        }

        public void SetPrototypeGuid( int elementID, Guid prototypeGuid ) {
            throw new NotSupportedException();
        }

        #endregion

        #region SqliteSupportElementManagerDataBrokerBase Members

        protected override bool PrototypeValue {
            get { return true; }
        }

        #endregion
    }
}
