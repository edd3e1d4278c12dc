using System;
using System.Diagnostics;
using System.Resources;
using Bentley.Logging;
using Bentley.ECSystem.Logging;
using Bentley.ECObjects;

        
namespace Bentley.IModelToolkit.DgnUtilities
{
    /// <summary>
    /// Static-only helper holding one shared performance session, so only one task is tracked at a
    /// time per process.
    /// </summary>
    internal class DgnUtilitiesLogger
    {
        #region private static member variables
        private static Bentley.Logging.ILogger s_log = Bentley.ECSystem.Logging.LoggerManager.CreateLogger("IModelDgnUtilities");
        private static Bentley.Logging.ILogger s_performanceLog = Bentley.ECSystem.Logging.LoggerManager.CreateLogger("IModelDgnUtilities.Performance");
        private static string s_taskName = string.Empty; // active task name for performance tracking
        private static Int64 s_peakVirtualMemInitial = 0;// Peak initial virtual memory for process
        private static Stopwatch s_queryTimer = null;// Timer to keep track of query time
        private static ResourceManager s_resourceManager;
        #endregion  // private static member variables

        public static ILogger Log
        {
            get
            {
                return s_log;
            }
        }

        /// <summary>
        /// Start logging performance data for a new task (i.e. virtual memory and query runtime)
        /// </summary>
        /// <param name="taskName">task name</param>
        public static void StartPerformanceLog(string taskName)
        {
            // All performance work is skipped unless TRACE is enabled on the performance logger,
            // so the timer and memory fields stay untouched otherwise.
            if (s_performanceLog.isSeverityEnabled(SEVERITY.TRACE)) // Assuming that performance logging is enabled in the the log file for diagnostics
            {
                // Flushes any task still open so its numbers are logged before the shared fields
                // are overwritten.
                EndPerformanceLog(); // log performance data for a previously still active task, if any

                s_taskName = taskName;
                s_peakVirtualMemInitial = 0L;

                // initialize the query timer
                if (null == s_queryTimer)
                {
                    s_queryTimer = new Stopwatch();
                }
                // Start the query timer from zero for this task.
                s_queryTimer.Restart();

                // get the current process
                // The baseline is the process peak, not current usage, so the later difference is
                // zero unless the task pushes the peak higher.
                Process currentProcess = Process.GetCurrentProcess();
                if (!currentProcess.HasExited)
                {
                    currentProcess.Refresh();

                    // record the peak
                    s_peakVirtualMemInitial = currentProcess.PeakVirtualMemorySize64;
                }
            }
        }

        /// <summary>
        /// End performance logging for the current task
        /// </summary>
        public static void EndPerformanceLog()
        {
            // An empty task name means no session is open, so a second call logs nothing.
            if (s_performanceLog.isSeverityEnabled(SEVERITY.TRACE) && !string.Empty.Equals(s_taskName)) // Assuming that performance logging is enabled in the the log file for diagnostics
            {
                string performanceData;

                // get the current process
                Process currentProcess = Process.GetCurrentProcess();

                performanceData = string.Empty;

                if (!currentProcess.HasExited)
                {
                    currentProcess.Refresh();

                    Int64 peakVirtualMemFinal = currentProcess.PeakVirtualMemorySize64;  // Peak final virtual memory for process
                    // Example: peaks of 1,000,000 before and 1,500,000 after log a difference of
                    // 500,000 bytes.
                    performanceData = string.Format("Peak virtual memory before task was '{0:0,0}' bytes and after task is '{1:0,0}' bytes. Difference is '{2:0,0}' bytes",
                                                     s_peakVirtualMemInitial,
                                                     peakVirtualMemFinal,
                                                     (peakVirtualMemFinal - s_peakVirtualMemInitial));
                }
                // check if the timer is running
                if (null != s_queryTimer && s_queryTimer.IsRunning)
                {
                    s_queryTimer.Stop();
                    TimeSpan ts = TimeSpan.FromMilliseconds(s_queryTimer.ElapsedMilliseconds);
                    performanceData = string.Format("Task '{0}' executed in '{1}' time span. {2}", s_taskName, ts, performanceData);
                }

                if (performanceData.Length > 0)
                    s_performanceLog.trace(performanceData);
                // Clearing the name closes the session so the next Start does not log it twice.
                s_taskName = string.Empty;
                s_peakVirtualMemInitial = 0;
            }
        }

        /// <summary>
        /// Gets a localized string from the LocalizableStrings resources
        /// </summary>
        public static string GetLocalizedString(string key)
        {
            string localizedString = null;

            if (null == key)
            {
                return null;
            }
            else
            {
                 // first time accessing a string, load the resource manager
                if (null == s_resourceManager)
                {
                    System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetAssembly(typeof(DgnUtilitiesLogger));
                    s_resourceManager = new System.Resources.ResourceManager("LocalizableStrings", executingAssembly);
				}
			}
			if (null != s_resourceManager)
			{
                localizedString = s_resourceManager.GetString(key);
            }

            if (null != localizedString)
            {
                return localizedString;
            }
            else
            {
                return String.Format("XX-<{0}>-XX",key);
            }           
        }//GetLocalizedString               
    }
}
