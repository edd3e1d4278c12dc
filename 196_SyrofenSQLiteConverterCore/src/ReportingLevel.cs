namespace Syrofen.SQLiteConverter.Core
{
  /// <summary>
  /// Who a conversion notification is meant for.
  /// </summary>
  public enum ReportingLevel
  {
    EndUser,
    Developer,

  }
}
