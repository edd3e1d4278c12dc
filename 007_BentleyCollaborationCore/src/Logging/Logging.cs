using System;
using System.Diagnostics;

namespace Bentley.Collaboration.Logging
{
    /// <summary>
    /// The collaboration log (its callers name it Bentley.Collaboration.Logging.Logging). Lines go
    /// to System.Diagnostics.Trace.
    /// </summary>
    public static class Logging
    {
        public static void Info(string message)
        {
            Write("INFO", message, null);
        }

        public static void Debug(string message)
        {
            Write("DEBUG", message, null);
        }

        public static void Error(string message)
        {
            Write("ERROR", message, null);
        }

        /// <summary>An operation that failed, with the exception that ended it.</summary>
        public static void OperationError(string operation, Exception ex)
        {
            Write("ERROR", operation, ex);
        }

        private static void Write(string level, string message, Exception ex)
        {
            Trace.WriteLine(string.Format("{0} Bentley.Collaboration: {1}{2}", level, message, ex == null ? string.Empty : " " + ex.GetType().Name + ": " + ex.Message));
        }
    }
}
