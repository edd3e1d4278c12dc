/*
 * Abstract base for SQLite metadata brokers whose type IDs can be renumbered; it forwards the
 * connection to SqliteMetaDataBrokerBase and leaves SetID(oldId, newId) to subclasses.
 */
using System.Data.Odbc;
using System.Xml.Serialization;
using Syrofen.Support.OOP;
using Syrofen.Support.OOP.Data;
using Syrofen.Support.Support;



namespace Syrofen.Domain.DataObjects.Sqlite
{
    public abstract class SqliteTypeDataBrokerUpdatableBase : SqliteMetaDataBrokerBase, ITypeDataBrokerUpdatable
    {
        public SqliteTypeDataBrokerUpdatableBase(ISqliteDataConnection dataConnection)
            : base(dataConnection)
        {
        }

        public abstract void SetID(int oldId, int newId);
    }
}
