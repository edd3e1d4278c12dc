/*
 * Writes log lines to standard output, serializing writes from multiple threads through a
 * per-instance lock. The time stamp argument is ignored. The preference decides the line: Blank
 * prints an empty line, MessageOnly prints the raw text, and any other value wraps the text in a
 * localized format with the level's prefix. An exception becomes a prefixed header line, an
 * unprefixed message line and, on request, an unprefixed call-stack line.
 */
using System;
using Syrofen.Support.Support;

namespace Syrofen.Support.OOP.Logging
{
    public class ConsoleLogger : ILoggerImplementation
    {
        /// <summary>
        /// Per instance, so two ConsoleLogger objects do not serialize against each other.
        /// </summary>
        private object m_thisLock = new object();

        public void WriteMessage(DateTime timeStamp, OutputLevel outputLevel, string message)
        {
            WriteMessage(timeStamp, outputLevel, message, WriteMessagePreference.ImplementationDecides);
        }

        public void WriteMessage(DateTime timeStamp, OutputLevel outputLevel, string message, WriteMessagePreference writeMessagePreference)
        {
            lock (m_thisLock)
            {
                string logMessage = String.Empty;
                // With Blank, logMessage stays empty and WriteLine still prints an empty line.
                if (writeMessagePreference != WriteMessagePreference.Blank)
                {
                    if (writeMessagePreference == WriteMessagePreference.MessageOnly)
                    {
                        logMessage = message;
                    }
                    else
                    {
                        logMessage = TextManager.Current["hso_ConsoleLogger_OutputLevelPrefixFormat", LoggerLibrary.GetMessagePrefix(outputLevel), message];
                    }
                }

                Console.WriteLine(logMessage);
            }
        }

        public void WriteException(DateTime timeStamp, Exception e, bool includeCallStack)
        {
            // The header uses the default preference and so gets the level prefix; the lines after
            // it are MessageOnly.
            WriteMessage(timeStamp, OutputLevel.Errors, TextManager.Current["hso_Exception"]);
            WriteMessage(timeStamp, OutputLevel.Errors, TextManager.Current["hso_ExceptionMessage", e.Message], WriteMessagePreference.MessageOnly);

            if (includeCallStack)
            {
                WriteMessage(DateTime.MinValue, OutputLevel.Errors, TextManager.Current["hso_ExceptionCallStack", e.StackTrace], WriteMessagePreference.MessageOnly);
            }
        }

        public void Close()
        {
        }
    }
}
