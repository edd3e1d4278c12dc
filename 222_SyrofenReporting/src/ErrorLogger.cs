using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using Syrofen.Support.Support;

namespace Syrofen.Reporting
{
    /// <summary>
    /// The problems met while a report is read and built, kept in order for the whole session and
    /// shown to the user as a text log.
    /// </summary>
    public class ErrorLogger
    {
        private ErrorLogger()
        {
        }

        public static ErrorLogger Instance
        {
            get { return s_instance; }
        }

        public IList<ErrorDetails> Errors
        {
            get { return m_errors; }
        }

        public void LogError(Exception exception)
        {
            LogError(exception, DateTime.Now);
        }

        public void LogError(Exception exception, DateTime dateTime)
        {
            m_errors.Add(new ErrorDetails(exception, dateTime));
        }

        public void ClearLog()
        {
            m_errors.Clear();
        }

        /// <summary>
        /// Writes the log to a text file in the temporary folder and opens it in Notepad. The file
        /// stays when Notepad is not installed.
        /// </summary>
        public void OpenLogInNotePad()
        {
            string fileName = Path.Combine(Path.GetTempPath(), TextManager.Current["reportingLogFile"]);
            File.WriteAllText(fileName, LogText(), Encoding.UTF8);
            try
            {
                Process.Start("notepad.exe", "\"" + fileName + "\"");
            }
            catch (Win32Exception)
            {
            }
        }

        private string LogText()
        {
            if (m_errors.Count == 0)
            {
                return TextManager.Current["hr_EventLog_NoEvents"] + Environment.NewLine;
            }

            StringBuilder text = new StringBuilder();
            foreach (ErrorDetails error in m_errors)
            {
                text.AppendLine(TextManager.Current["hr_EventLog_Error", error.TimeStamp, error.Message]);
                if (error.HasStackTrace)
                {
                    text.AppendLine(error.StackTrace);
                }
            }
            return text.ToString();
        }

        private readonly List<ErrorDetails> m_errors = new List<ErrorDetails>();
        private static readonly ErrorLogger s_instance = new ErrorLogger();
    }
}
