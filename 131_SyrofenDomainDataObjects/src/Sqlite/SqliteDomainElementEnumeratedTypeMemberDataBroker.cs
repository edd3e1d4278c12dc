/*
 * Sealed SQLite broker for enumerated-type members of domain elements. It only forwards the
 * connection to its base class.
 */
using Syrofen.Support.Support;
using Syrofen.SQLite;

namespace Syrofen.Domain.DataObjects.Sqlite
{
   internal sealed class SqliteDomainElementEnumeratedTypeMemberDataBroker : SqliteEnumeratedTypeMemberDataBrokerBase
    {
       public SqliteDomainElementEnumeratedTypeMemberDataBroker(ISqliteDataConnection dataConnection)
         :base(dataConnection)
      {
      }
   }
}
