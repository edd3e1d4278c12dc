using Syrofen.Domain;
using Syrofen.Support.User;

namespace Syrofen.SQLiteConverter.Core
{
  /// <summary>
  /// Brings a sub-schema of a product up to date in the source model, and loads it into the
  /// SQLite target.
  /// </summary>
  public interface ISchemaUpdater
  {
    void UpdateSubSchema(IDataSource dataSource, IProgressIndicator progressIndicator);

    void LoadSubSchema(IDataSource dataSource, IProgressIndicator progressIndicator);
  }
}
