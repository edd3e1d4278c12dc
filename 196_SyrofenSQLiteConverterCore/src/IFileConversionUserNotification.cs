using Syrofen.Support.User;

namespace Syrofen.SQLiteConverter.Core
{
  /// <summary>
  /// A user notification of a conversion, with the audience it is meant for.
  /// </summary>
  public interface IFileConversionUserNotification : IUserNotification
  {
    ReportingLevel ReportingLevel { get; }
  }
}
