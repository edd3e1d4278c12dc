/*
 * A data broker that adds no behavior of its own: its only constructor hands the connection to
 * SqliteEnumeratedTypeMemberDataBrokerBase, so all its work is inherited.
 */
using System.Data.Odbc;
using System.Xml.Serialization;
using Syrofen.Support.OOP;
using Syrofen.Support.OOP.Data;
using Syrofen.Support.Support;




using Syrofen.Support.Library;




namespace Syrofen.Domain.DataObjects.Sqlite
{
    internal sealed class SqliteSystemRecordEnumeratedTypeMemberDataBroker : SqliteEnumeratedTypeMemberDataBrokerBase
    {
        #region public
        public SqliteSystemRecordEnumeratedTypeMemberDataBroker(ISqliteDataConnection dataConnection)
            : base(dataConnection)
        {
        }
        #endregion
    }
}
