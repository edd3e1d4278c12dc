namespace Syrofen.SQLiteConverter.Core
{
  /// <summary>
  /// Who a conversion notification is meant for.
  /// </summary>
  public enum ReportingLevel
  {
    EndUser,
    Developer,

    // The level of the notifications that reach the user.
    Default = EndUser
  }
}
