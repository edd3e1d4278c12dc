/*
 * Support element type broker for SQLite. Its only addition is SqliteDataConnection, which casts
 * the base connection to ISqliteDataConnection and throws if the connection is another kind.
 */
using System.Data.Odbc;
using System.Diagnostics.CodeAnalysis;
using Syrofen.Support.Support;
using Syrofen.Support.OOP;

namespace Syrofen.Domain.DataObjects.Sqlite
{
  internal class SqliteSupportElementTypeDataBroker : SupportElementTypeDataBrokerBase, ITypeDataBrokerUpdatable
  {
    public SqliteSupportElementTypeDataBroker(IDataConnection dataConnection)
      : base(dataConnection)
    { }

    protected ISqliteDataConnection SqliteDataConnection
    {
      get { return (ISqliteDataConnection)DataConnection; }
    }
  }
}
