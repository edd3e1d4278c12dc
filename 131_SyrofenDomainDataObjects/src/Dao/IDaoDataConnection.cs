/*
 * DAO-backed connection contract exposing its database and creating query definitions from SQL
 * text.
 */
using Syrofen.Domain.DaoInterop;

namespace Syrofen.Domain.DataObjects.Dao
{
    public interface IDaoDataConnection : IDataConnection, IFileDataConnection, ITransactionalDataConnection
    {
        DaoDatabase Database { get; }
        DaoQueryDef NewQuery(string sql);
    }
}
