using System;
using System.Text.RegularExpressions;

namespace Bentley.Collaboration.UI.Database
{
    /// <summary>
    /// Provides a base for database classes dealing with string escaping and
    /// DateTime / SQLString conversions.
    /// </summary>
    public class DatabaseCore
    {
        /// <summary>DateTime conversion to database string format.</summary>
        const string SQL_DATETIME_FORMAT = "yyyy-MM-dd HH:mm:ss";

        /// <summary>
        /// Prepares a string by escaping " and ' for SQL queries.
        /// </summary>
        /// <param name="text">Un-escaped string</param>
        /// <returns>Escaped string</returns>
        protected static string EscapeString(string text)
        {
            // Both quote kinds are doubled so the text can sit inside either a '...' or a "..."
            // SQL literal.
            text = Regex.Replace(text, "\"", "\"\"");
            return text.Replace("'", "''");
        }

        /// <summary>
        /// Prepares a string by replacing '' with '.
        /// </summary>
        /// <param name="text">Escaped string</param>
        /// <returns>Un-escaped string</returns>
        protected static string UnEscapeString(string text)
        {
            return text.Replace("''", "'");
        }

        /// <summary>
        /// Converts DateTime to database format,
        /// </summary>
        /// <param name="dateTime">DateTime</param>
        /// <returns>string in the SQL_DATETIME_FORMAT</returns>
        protected static string DateTimeToSQL(DateTime dateTime)
        {
            // Callers pass UTC, as SetSavedConversations does. The format drops milliseconds and
            // the DateTime Kind.
            return dateTime.ToString(SQL_DATETIME_FORMAT);
        }

        /// <summary>
        /// Converts string from database format to DateTime
        /// </summary>
        /// <param name="dateTimeString">string in the SQL_DATETIME_FORMAT</param>
        /// <returns>DateTime</returns>
        protected static DateTime SQLToDateTime(string dateTimeString)
        {
            // Parses with the current culture. Kind comes back Unspecified, which ToLocalTime
            // treats as UTC, matching how SavedTime is written.
            return DateTime.Parse(dateTimeString);
        }
    }
}
