using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.SCADA.Domain
{
    /// <summary>
    /// The SCADA log: each event is a line of the log file (scadaLogFile in the user's local
    /// application data folder) with its time, its kind and its message.
    /// </summary>
    public sealed class EventLogger
    {
        private static readonly EventLogger s_instance = new EventLogger();
        private readonly object m_syncRoot = new object();

        private EventLogger()
        {
        }

        public static EventLogger Instance
        {
            get { return s_instance; }
        }

        public string LogFilePath
        {
            get { return Path.Combine(ApplicationLibrary.GetLocalApplicationDataPath(string.Empty, true), TextManager.Current["scadaLogFile"]); }
        }

        public void LogEvent(string message, bool isError)
        {
            LogEvent(message, isError ? EventDetailsType.Error : EventDetailsType.Information);
        }

        /// <summary>
        /// With includeException, the exception is written after the message, with its stack.
        /// </summary>
        public void LogEvent(string message, bool isError, bool includeException, Exception exception)
        {
            LogEvent(includeException && exception != null ? message + Environment.NewLine + exception : message, isError);
        }

        public void LogEvent(string message, EventDetailsType eventType)
        {
            string line = string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss}\t{1}\t{2}{3}",
                DateTime.Now, TextManager.Current["SCADAEventLog_" + eventType], message, Environment.NewLine);
            try
            {
                lock (m_syncRoot)
                {
                    File.AppendAllText(LogFilePath, line);
                }
            }
            catch (IOException)
            {
                // A log that cannot be written stops no reading.
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        public void OpenLogInNotePad()
        {
            Process.Start("notepad.exe", "\"" + LogFilePath + "\"");
        }
    }
}
