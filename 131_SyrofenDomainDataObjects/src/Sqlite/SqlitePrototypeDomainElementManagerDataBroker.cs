/*
 * Manages prototype domain elements stored in the HMIDomainElement table through SQLite commands.
 * Add creates the element through the base broker and then stamps it with a fresh Guid, so
 * GetPrototypeGuid, Exists and ElementID can find it by that Guid within its type. The active
 * prototype for each domain type is kept only in an in-memory dictionary on this instance, while
 * prototype flags and Guids are read from and written to the database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

using Syrofen.Support.Support;

using Syrofen.SQLite;
using Syrofen.Support.Library;

using Syrofen.Support.OOP.Data;


namespace Syrofen.Domain.DataObjects.Sqlite
{

    internal sealed class SqlitePrototypeDomainElementManagerDataBroker
            : SqliteDomainElementManagerDataBrokerBase, IPrototypeManagerDataBroker
    {
        /// <summary>
        /// Maps a domain type ID to its active prototype element ID; it lives only as long as this
        /// broker and is never written to the database.
        /// </summary>
        private Dictionary<int, int> activePrototypeID = new Dictionary<int, int>();

        public SqlitePrototypeDomainElementManagerDataBroker( ISqliteDataConnection dataConnection, int domainElementTypeID )
            : base( dataConnection, domainElementTypeID ) { }


        public override int Add( string label, int domainDataSetID, int classID ) {
            int elementID = base.Add( label, domainDataSetID, classID );
            // Runs after base.Add so the row already exists; SetPrototypeGuid throws unless
            // exactly one row is updated.
            SetPrototypeGuid( elementID, System.Guid.NewGuid() );
            return elementID;
        }


        #region Interface IPrototypeManagerDataBroker

        public int GetActivePrototypeID( int domainTypeID ) {
            int activeID;
            // A type with no entry yields 0 rather than throwing, so 0 serves as "no active
            // prototype".
            if( !this.activePrototypeID.TryGetValue( domainTypeID, out activeID ) )
                return 0;
            return activeID;
        }

        public void SetActivePrototypeID( int domainTypeID, int activePrototypeID ) {
            this.activePrototypeID[domainTypeID] = activePrototypeID;
        }

        public bool IsPrototype( int elementID ) {
            SQLiteCommand cmd;
            string commandText = "SELECT IsPrototype FROM HMIDomainElement WHERE DomainElementID = @DomainElementID;";
            // The command is reused under this key; the parameter is added only when CachedCommand
            // returns false, and its value is set on every call.
            if( !CachedCommand( "SqlitePrototypeDomainElementManagerDataBroker.IsPrototype", commandText, out cmd ) )
                cmd.Parameters.Add( (SQLiteParameter)NewParameter( "@DomainElementID", DbType.Int32 ) );

            cmd.Parameters["@DomainElementID"].Value = elementID;
            bool? result = null;
            // When ExecuteBoolean reports no result, an ApplicationException is raised, so an
            // unknown elementID fails instead of returning false.
            if( !cmd.ExecuteBoolean( ref result ) )
                throw new ApplicationException();

            return result.Value;
        }

        public bool Exists( int typeID, Guid prototypeGuid ) {
            // The type ID is formatted into the SQL text while the Guid is passed as a parameter;
            // ExecuteInt32 returning true means a matching row was found.
            using( SQLiteCommand command = NewCommand(
                    string.Format( "SELECT 1 FROM HMIDomainElement WHERE DomainElementTypeID = {0} AND PrototypeGuid = @PrototypeGuid;", typeID ) ) ) {
                command.Parameters.Add( new SQLiteParameter( "@PrototypeGuid", DbType.Guid, prototypeGuid ) );

                int? resultElementID = null;
                if( command.ExecuteInt32( ref resultElementID ) )
                    return true;
            }
            return false;
        }

        public int ElementID( int typeID, Guid prototypeGuid ) {
            using( SQLiteCommand command = NewCommand(
                    string.Format( "SELECT DomainElementID FROM HMIDomainElement WHERE DomainElementTypeID = {0} AND PrototypeGuid = @PrototypeGuid;", typeID ) ) ) {
                command.Parameters.Add( new SQLiteParameter( "@PrototypeGuid", DbType.Guid, prototypeGuid ) );

                int? resultElementID = null;
                if( command.ExecuteInt32( ref resultElementID ) )
                    return resultElementID.Value;
            }
            // Returns 0 when no element of typeID carries the given Guid.
            return 0;
        }

        public Guid GetPrototypeGuid( int elementID ) {
            object result;
            using( SQLiteCommand command = NewCommand(
                    string.Format( "SELECT PrototypeGuid FROM HMIDomainElement WHERE DomainElementID = {0};", elementID ) ) ) {
                result = command.ExecuteScalar();
            }

            // The database column may be Null.
            if( System.DBNull.Value == result ) {
                // Elements without a stored Guid get a new one here.
                Guid protoGuid = Guid.NewGuid();
                // Writes the new Guid back so later calls for this element return the same value
                // instead of a new one each time.
                SetPrototypeGuid( elementID, protoGuid );
                result = protoGuid;
            }

            return (Guid)result;
        }

        public void SetPrototypeGuid( int elementID, Guid prototypeGuid ) {
            using( SQLiteCommand command = NewCommand(
                    string.Format( "UPDATE HMIDomainElement SET PrototypeGuid = @PrototypeGuid WHERE DomainElementID = {0};", elementID ) ) ) {
                command.Parameters.Add( new SQLiteParameter( "@PrototypeGuid", DbType.Guid, prototypeGuid ) );

                // Exactly one row must change; an elementID with no row updates zero rows and
                // raises ArgumentException.
                if( 1 != command.ExecuteNonQuery() )
                    throw new System.ArgumentException();
            }
        }

        #endregion

        #region IModelingElementManagerDataBroker Members

        protected override bool PrototypeValue {
            get { return true; }
        }

        protected override ModelingElementType ModelingElementTypeImpl {
            get { return Syrofen.Domain.ModelingElementType.PrototypeDomainElement; }
        }

        protected override IModelingElementManagerDataBroker ParentManagerDataBroker {
            // Parent lookups go to the prototype broker of the parent domain element type, so the
            // chain stays among prototype managers.
            get { return DataConnection.PrototypeDomainElementManagerDataBroker( DomainElementTypeParentID ); }
        }

        #endregion

    }
}
