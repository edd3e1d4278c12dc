namespace Syrofen.SQLiteConverter.Core
{
  /// <summary>
  /// Turns a value read from the Jet source into the value bound to the SQLite parameter.
  /// </summary>
  public interface IValueConverter
  {
    object Convert(object value);
  }
}
