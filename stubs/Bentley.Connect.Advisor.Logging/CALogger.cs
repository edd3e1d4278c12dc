// Stand-in for the advisor's logging library (the maker's, outside code): the loggers that the advisor
// parts call. Each line goes to System.Diagnostics.Trace with its level.
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Bentley.Connect.Advisor.Logging
{
    public class CALogger
    {
        private static readonly CALogger s_instance = new CALogger();

        public static CALogger Instance
        {
            get { return s_instance; }
        }

        public void Debug(string message) { Write("DEBUG", message); }
        public void DebugFormat(string format, params object[] args) { Write("DEBUG", string.Format(format, args)); }
        public void Info(string message) { Write("INFO", message); }
        public void InfoFormat(string format, params object[] args) { Write("INFO", string.Format(format, args)); }
        public void Warn(string message) { Write("WARN", message); }
        public void Error(string message) { Write("ERROR", message); }
        public void Error(string message, Exception exception) { Write("ERROR", message + " " + exception); }
        public void ErrorFormat(string format, params object[] args) { Write("ERROR", string.Format(format, args)); }
        public void EnterMethod([CallerMemberName] string method = "") { Write("DEBUG", "Enter " + method); }

        internal static void Write(string level, string message)
        {
            Trace.WriteLine(level + " " + message, "CONNECT Advisor");
        }
    }

    /// <summary>Logs the entry to a scope and, when it is disposed, the exit.</summary>
    public class CAScopedLogger : IDisposable
    {
        private readonly string m_scope;
        private readonly bool m_logExit;

        public CAScopedLogger(string scope, bool logExit)
        {
            m_scope = scope;
            m_logExit = logExit;
            CALogger.Write("DEBUG", "Enter " + scope);
        }

        public void Dispose()
        {
            if (m_logExit)
                CALogger.Write("DEBUG", "Exit " + m_scope);
        }
    }

    public static class Logger
    {
        public static bool isinitialized { get; private set; }

        public static void Initialize() { isinitialized = true; }
        public static void Info(string message) { CALogger.Write("INFO", message); }
        public static void Error(string message) { CALogger.Write("ERROR", message); }

        public static void OperationError(string operation, Exception exception)
        {
            CALogger.Write("ERROR", "An exception occurred while trying to " + operation + ": " + exception);
        }
    }
}
