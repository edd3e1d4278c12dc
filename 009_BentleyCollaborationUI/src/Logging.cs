using System;

namespace Bentley.Collaboration.UI
{
    /// <summary>
    /// The panel's log (its callers name it Bentley.Collaboration.UI.Logging). It writes through
    /// the collaboration log of 007.
    /// </summary>
    public static class Logging
    {
        public static bool IsInitialized { get; private set; }

        public static void Initialize()
        {
            IsInitialized = true;
        }

        public static void Info(string message)
        {
            Bentley.Collaboration.Logging.Logging.Info(message);
        }

        public static void Debug(string message)
        {
            Bentley.Collaboration.Logging.Logging.Debug(message);
        }

        public static void Error(string message)
        {
            Bentley.Collaboration.Logging.Logging.Error(message);
        }

        public static void OperationError(string operation, Exception ex)
        {
            Bentley.Collaboration.Logging.Logging.OperationError(operation, ex);
        }
    }

    /// <summary>
    /// Logs the start of a timed operation under its name.
    /// </summary>
    public class PerformanceLogger
    {
        public PerformanceLogger(string operationName)
        {
            OperationName = operationName;
            StartTime = DateTime.UtcNow;
            Logging.Debug("Start: " + operationName);
        }

        public string OperationName { get; private set; }

        public DateTime StartTime { get; private set; }
    }
}
