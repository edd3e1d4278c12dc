/*
 * Supplies the pieces of a log line: a localized prefix for each output level, and timestamps in
 * one fixed format.
 */
using System.Globalization;
using System;
using Syrofen.Support.Support;
using Syrofen.Support.OOP.Library;

namespace Syrofen.Support.OOP.Logging
{
    public class LoggerLibrary
    {
        /// <summary>
        /// Gives year, month, day, 24-hour time and hundredths of a second, with no time zone or
        /// offset in the text.
        /// </summary>
        private const string ISO_8601_LIKE_FORMAT = "yyyy-MM-dd HH:mm:ss.ff";

        private LoggerLibrary()
        { }

        /// <summary>
        /// Each listed level maps to its own text key, looked up through the current text manager.
        /// </summary>
        public static string GetMessagePrefix(OutputLevel outputLevel)
        {
            switch (outputLevel)
            {
                case OutputLevel.All:
                    return TextManager.Current["hso_LoggerOuputLevelPrefix_All"];
                case OutputLevel.Debug:
                    return TextManager.Current["hso_LoggerOuputLevelPrefix_Debug"];
                case OutputLevel.Errors:
                    return TextManager.Current["hso_LoggerOuputLevelPrefix_Errors"];
                case OutputLevel.Info:
                    return TextManager.Current["hso_LoggerOuputLevelPrefix_Info"];
                case OutputLevel.Warnings:
                    return TextManager.Current["hso_LoggerOuputLevelPrefix_Warnings"];
                // Levels not listed get an empty prefix rather than an error.
                default:
                    return String.Empty;
            }
        }
        /// <summary>
        /// Keeps the TimeStamp formatted consistently, at least between the two calls.
        /// </summary>
        /// <returns></returns>
        public static string GetNowTimeStamp()
        {
            // Uses local time with invariant format info, so the separators in the stamp do not
            // change with the current culture.
            return DateTime.Now.ToString(LoggerLibrary.ISO_8601_LIKE_FORMAT, DateTimeFormatInfo.InvariantInfo);
        }

        /// <summary>
        /// Keeps the TimeStamp formatted consistently, at least between the two calls.
        /// </summary>
        /// <returns></returns>
        public static string GetTimeStamp(DateTime dateTime)
        {
            return dateTime.ToString(LoggerLibrary.ISO_8601_LIKE_FORMAT, DateTimeFormatInfo.InvariantInfo);
        }

        /// <summary>
        /// Supply an artificially-known TimeStamp.
        /// </summary>
        /// <returns></returns>
        internal static string GetTestTimeStamp()
        {
            // A fixed moment makes the output predictable, so tests can compare it against an
            // expected string.
            DateTime dateTime = new DateTime(1974, 5, 31, 21, 15, 00);

            return dateTime.ToString(LoggerLibrary.ISO_8601_LIKE_FORMAT, DateTimeFormatInfo.InvariantInfo);
        }
    }
}
