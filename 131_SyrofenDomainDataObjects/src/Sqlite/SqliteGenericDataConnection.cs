using System;
using Syrofen.Domain.DataObjects.Sqlite.SchemaUpdate;

namespace Syrofen.Domain.DataObjects.Sqlite
{
  /// <summary>
  /// Connection for the generic database, with version info kept in HMISchemaVersionInfo.
  /// </summary>
  public class SqliteGenericDataConnection : SqliteDataConnectionBase
  {
    public SqliteGenericDataConnection() { }

    protected override string SchemaInfoTableName
    {
      get { return "HMISchemaVersionInfo"; }
    }
    
    protected override Version GetExpectedCoreSchemaVersion()
    {
      // Databases whose core schema differs from this version are handled by the base class.
      return new Version(1, 0, 44, 0);
    }
  }
}
