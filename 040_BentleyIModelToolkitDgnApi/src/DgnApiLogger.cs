using System;
using System.Reflection;
using System.Resources;
using System.Linq;
using System.Text;
using System.Diagnostics;
using Bentley.ECSystem;
using Bentley.Logging;

namespace Bentley.IModelToolkit.DgnApi
    {
    /// <summary>
    /// Class for logging activity on the api layer.
    /// </summary>
    internal class DgnApiLogger
        {
        #region Private members

        /// <summary>
        /// Both loggers are created once per process when the class is first used, so every caller
        /// shares the same two loggers.
        /// </summary>
        private static ILogger s_log = Bentley.ECSystem.Logging.LoggerManager.CreateLogger("IModelEngineDgnApi");
        private static ILogger s_performanceLog = Bentley.ECSystem.Logging.LoggerManager.CreateLogger("IModelEngineDgnApi.Performance");

        /// <summary>
        /// An empty task name means no task is being tracked; EndPerformanceLog logs nothing while
        /// it stays empty.
        /// </summary>
        private static string s_taskName = string.Empty;
        private static Int64 s_peakVirtualMemInitial = 0;
        private static Stopwatch s_queryTimer = null;
        #endregion Private members

        #region Public members

        /// <summary>
        /// Log Interface
        /// </summary>
        public static ILogger Log { get { return s_log; } }


        /// <summary>
        /// Track time and virtual memory usage for given task
        /// </summary>
        /// <param name="taskName">task description</param>
        public static void StartPerformanceLog(string taskName)
            {
            // All tracking is skipped unless trace severity is enabled on the performance logger,
            // so with tracing off a start/end pair costs nothing.
            if (s_performanceLog.isSeverityEnabled(SEVERITY.TRACE))
                {
                // Any task still open is logged and closed first, so starting a new task never
                // silently drops the numbers of the previous one.
                EndPerformanceLog();

                s_taskName = taskName;
                s_peakVirtualMemInitial = 0;

                if (null == s_queryTimer)
                    {
                    s_queryTimer = new Stopwatch();
                    }

                // On the first call the timer is stopped and gets started here. Later calls find
                // it running, because EndPerformanceLog only stops a timer that was running and
                // then restarts it here. Reset would stop it instead, so it only stays running if
                // StartPerformanceLog is called again without EndPerformanceLog.
                if (s_queryTimer.IsRunning)
                    s_queryTimer.Reset();
                else
                    s_queryTimer.Restart();

                var thisProcess = Process.GetCurrentProcess();
                if (!thisProcess.HasExited)
                    {
                    thisProcess.Refresh();
                    // The peak is a high-water mark for the whole process, not the current use.
                    // The difference logged later is zero when the task never goes above an
                    // earlier peak.
                    s_peakVirtualMemInitial = thisProcess.PeakVirtualMemorySize64;
                    }
                }
            }

        /// <summary>
        /// Resets performance time and virtual memory usage members
        /// </summary>
        public static void EndPerformanceLog()
            {
            // Both the trace check and a non-empty task name are needed, so calling this without a
            // matching start does nothing.
            if (s_performanceLog.isSeverityEnabled(SEVERITY.TRACE) &&
                (string.Empty != s_taskName))
                {
                string logString;

                var thisProcess = Process.GetCurrentProcess();
                logString = string.Empty;
                if (!thisProcess.HasExited)
                    {
                    thisProcess.Refresh();
                    var PeakVirtualMemFinal = thisProcess.PeakVirtualMemorySize64;
                    // The 0,0 format groups digits, so a value such as 1234567 prints as
                    // 1,234,567.
                    logString = string.Format("Peak virtual memory before task was '{0:0,0}' bytes and after task is '{1:0,0}' bytes. Difference is '{2:0,0}' bytes", s_peakVirtualMemInitial, PeakVirtualMemFinal, (PeakVirtualMemFinal - s_peakVirtualMemInitial));
                    }

                if (null != s_queryTimer)
                    {
                    if (s_queryTimer.IsRunning)
                        {
                        s_queryTimer.Stop();
                        // Only whole milliseconds are kept, so the logged span is rounded down to
                        // the millisecond.
                        var duration = TimeSpan.FromMilliseconds(s_queryTimer.ElapsedMilliseconds);
                        logString = string.Format("Task '{0}' executed in '{1}' time span. {2}", s_taskName, duration, logString);
                        }
                    }

                // Nothing is written when the process reports it has exited and the timer was not
                // running.
                if (logString.Length > 0)
                    {
                    s_performanceLog.trace(logString);
                    }

                // The task name is cleared so a second EndPerformanceLog call does nothing.
                s_taskName = string.Empty;
                s_peakVirtualMemInitial = 0;
                }
            }

        private static ResourceManager s_resourceManager;

        /// <summary>
        /// Gets localized error string corresponding to a given key from stringtable.
        /// </summary>
        /// <param name="key">Key to look for in the string table.</param>
        /// <returns>Error string corresponding to the input key. A null value is returned if the key is null.</returns>
        public static string GetLocalizedString(string key)
            {
            string localizedString = null;
            if (null == key)
                return null;
            if (null == s_resourceManager)
                {
                // first find the assembly which was used to instantiate this type from
                Assembly assem = Assembly.GetAssembly(typeof(DgnApiLogger));
                // The resource manager is created lazily on first lookup and then reused.
                // Concurrent first calls may each create one.
                s_resourceManager = new ResourceManager("LocalizableStrings", assem);
                }
            if (null != s_resourceManager)
                {
                localizedString = s_resourceManager.GetString(key);
                }

            if (null != localizedString)
                return localizedString;
            else
                return string.Format("XX-<{0}>-XX", key); // Fallback to a non-localized string if not found
            }
        #endregion Public members
        }
    }
