/*
 * Declares SQLite connection contracts. A delegate builds command text and its parameters for a
 * context, and a broker returns an alternative's parent IDs. A connection exposes cached commands
 * by key and controls flushing, either explicitly or automatically.
 */
using System;
using System.Data.Common;
using Syrofen.Support.Support;
using Syrofen.SQLite;

namespace Syrofen.Domain.DataObjects.Sqlite
{
    public delegate String CommandTextDelegate(CommandTextContext context, out DbParameter[] parameters);
    public interface ISqliteAlternativeManagerDataBroker
    {
        HmIDCollection GetAlternativeParentIDs(Int32 alternativeID);
    }
    public interface ISqliteDataConnection : IDataConnection, IFileDataConnection, IDataConnectionEx
    {
        SQLiteConnection Connection { get; }
        Boolean CachedCommand(String key, String sql, out SQLiteCommand retVal);
        void Flush(Boolean newTransaction);
        void EnableAutoFlush();
        void DisableAutoFlush();
        void ExecuteAutoFlush();
    }
}
