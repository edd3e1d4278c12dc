using Syrofen.Support.User;

namespace Syrofen.SQLiteConverter.Core
{
    /// <summary>
    /// Allows the Wizard user to see an exception while developers may need to see additional recovery information to diagnose an issue.
    /// </summary>
    public class FileConversionUserNotification : StandardUserNotification, IFileConversionUserNotification 
    {
        private ReportingLevel reportingLevel;
        
        /// <summary>
        /// The base call fixes the title key to "hsc_info_apptitle" and zeroes the other numeric
        /// and text slots, so only the level, message key and parameters vary per notification.
        /// </summary>
        public FileConversionUserNotification(
            NotificationLevel notificationlevel,
            ReportingLevel reportingLevel,
            string messageKey,
            params object[] parameters)
            : base(0, notificationlevel, messageKey, "hsc_info_apptitle", 0, string.Empty, 0, parameters)
        {
            this.reportingLevel = reportingLevel;
        }

        /// <summary>
        /// Separate from the notification level: this says who the message is meant for, such as
        /// ReportingLevel.Developer for the constraint workaround warning.
        /// </summary>
        public ReportingLevel ReportingLevel
        {
            get { return this.reportingLevel; }
        }
    }
}
