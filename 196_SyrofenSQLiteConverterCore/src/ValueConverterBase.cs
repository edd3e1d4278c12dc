using System.Data;

namespace Syrofen.SQLiteConverter.Core
{
  /// <summary>
  /// A value converter for one parameter type (the type the SQLite parameter is bound as).
  /// </summary>
  public abstract class ValueConverterBase : IValueConverter
  {
    private DbType dbType;

    protected ValueConverterBase(DbType dbType)
    {
      this.dbType = dbType;
    }

    public abstract object Convert(object value);
  }
}
