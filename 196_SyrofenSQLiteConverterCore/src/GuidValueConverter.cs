using System;
using System.Data;

namespace Syrofen.SQLiteConverter.Core
{
  /// <summary>
  /// Jet keeps a GUID as its persistable text ("{...}"); SQLite takes the Guid itself.
  /// </summary>
  public class GuidValueConverter : ValueConverterBase
  {
    public GuidValueConverter()
      : base(DbType.Guid)
    {}

    public override object Convert(object value)
    {
      if (value == null || value == DBNull.Value)
      {
        return DBNull.Value;
      }

      if (value is string)
      {
        return new Guid((string)value);
      }

      if (value is byte[])
      {
        return new Guid((byte[])value);
      }

      return (Guid)value;
    }
  }
}
