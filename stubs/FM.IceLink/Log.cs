// Stand-in for the IceLink SDK's log (FM.IceLink core): messages go to the provider that is
// set (LogProvider subclasses write them where they like), else to System.Diagnostics.Trace.
using System;
using System.Diagnostics;

namespace FM.IceLink
{
    public enum LogLevel
    {
        Verbose,
        Debug,
        Info,
        Warn,
        Error,
        Fatal,
        None
    }

    public abstract class LogProvider
    {
        public LogLevel Level { get; set; }

        internal void Write(LogLevel level, string message, Exception ex)
        {
            if (level >= Level)
            {
                DoLog(DateTime.Now, level, "FM.IceLink", message, ex);
            }
        }

        protected abstract void DoLog(DateTime timestamp, LogLevel level, string tag, string message, Exception ex);

        protected string GenerateLogLine(DateTime timestamp, LogLevel level, string tag, string message, Exception ex)
        {
            var line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}: {3}", timestamp, level.ToString().ToUpperInvariant(), tag, message);
            return ex == null ? line : line + " " + ex;
        }
    }

    public static class Log
    {
        public static LogProvider Provider { get; set; }

        public static bool IsDebugEnabled
        {
            get { return Provider != null ? Provider.Level <= LogLevel.Debug : Trace.Listeners.Count > 0; }
        }

        public static void Debug(string message)
        {
            Write(LogLevel.Debug, message, null);
        }

        public static void Info(string message)
        {
            Write(LogLevel.Info, message, null);
        }

        public static void Error(string message)
        {
            Write(LogLevel.Error, message, null);
        }

        public static void Error(string message, Exception ex)
        {
            Write(LogLevel.Error, message, ex);
        }

        private static void Write(LogLevel level, string message, Exception ex)
        {
            var provider = Provider;
            if (provider != null)
            {
                provider.Write(level, message, ex);
            }
            else
            {
                Trace.WriteLine(level.ToString().ToUpperInvariant() + " IceLink: " + message + (ex == null ? string.Empty : " " + ex));
            }
        }
    }
}
