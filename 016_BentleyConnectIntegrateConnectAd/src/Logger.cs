/*
 * Writes timestamped lines to IntegrateConnectAdvisor.log in a Bentley\Logs folder under the
 * user's local application data. info and OperationError format a message and pass it to append,
 * which creates the folder and file when they are missing and appends one line per call. Each
 * method swallows its own exceptions, so a logging failure never reaches the caller.
 */
using System;
using System.IO;

namespace Bentley.Connect.IntegrateConnectAdvisor
{
    public class Logger
    {
        /// <summary>
        /// Recomputed on every append call; it holds the last folder used.
        /// </summary>
        private static string logDirectory = string.Empty;
        public static void info(string message)
        {
            try
            {
                append(message, "INFO");
            }
            catch (Exception)
            {
                //ignoring exception :No operation required
            }
        }

        public static void OperationError(string operation, Exception e)
        {
            try
            {
                // For example, OperationError("copyFiles", ex) writes "An exception occurred while
                // trying to copyFiles. Exception Message:" followed by a line break and
                // ex.ToString(), which includes the stack trace.
                string exceptionMessage = string.Format("An exception occurred while trying to {0}. Exception Message:{1}{2}",
                    operation, Environment.NewLine, e.ToString());
                append(exceptionMessage, "ERROR");
            }
            catch (Exception)
            {
                //ignoring exception :No operation required
            }
        }

        public static void append(string message, string level)
        {
            try
            {
                string localFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                logDirectory = localFolder + @"\Bentley\Logs";

                // Taken before the folder and file setup, and written as day/month/two-digit year
                // with 24-hour time.
                DateTime startTime = DateTime.Now;
                if (!Directory.Exists(logDirectory))
                {
                    Directory.CreateDirectory(logDirectory);
                }
                string logFilePath = logDirectory + @"\IntegrateConnectAdvisor.log";
                if (!File.Exists(logFilePath))
                {
                    try
                    {
                        FileStream stream = File.Create(logFilePath);
                        stream.Close();
                    }
                    catch
                    {
                        // This exception is absorbed by the outer catch, so a failed file creation
                        // ends the call without writing anything.
                        throw new Exception("Unable to generate log file.");
                    }

                }

                try
                {
                    // The file is reopened for each line and released by the using block, so no
                    // handle is held between calls.
                    using (StreamWriter sw = File.AppendText(logFilePath))
                    {
                        sw.WriteLine(startTime.ToString("dd/MM/yy HH:mm:ss") + " : " + message);
                        sw.Flush();
                        sw.Close();
                    }
                }
                catch (Exception)
                {
                    //ignoring exception :No operation required
                }

            }
            catch (Exception)
            {
                //ignoring exception :No operation required
            }
        }
    }
}
