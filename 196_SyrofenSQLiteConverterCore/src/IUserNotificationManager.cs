using Syrofen.Support.User;

namespace Syrofen.SQLiteConverter.Core
{
  /// <summary>
  /// Collects the notifications raised while a file is converted.
  /// </summary>
  public interface IUserNotificationManager
  {
    IFileConversionUserNotification AddUserNotification(NotificationLevel level, ReportingLevel reportingLevel, string messageKey, params object[] parameters);
  }
}
