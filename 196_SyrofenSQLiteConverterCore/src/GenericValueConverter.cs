using System;
using System.Data;

namespace Syrofen.SQLiteConverter.Core
{
  /// <summary>
  /// Hands the value on as it is read; the parameter's type tells the SQLite binding how to store
  /// it.
  /// </summary>
  public class GenericValueConverter : ValueConverterBase
  {
    public GenericValueConverter(DbType dbType)
      : base(dbType)
    {}

    public override object Convert(object value)
    {
      return value ?? DBNull.Value;
    }
  }
}
