/*
 * Turns each report call into a raise of the matching event, so the client sees only what the
 * publisher chooses to report. Setting PercentCompleted alone notifies nobody; a percentage
 * reaches the client only through ShowProgress, so set it first.
 */
using System;

namespace Bentley.Map.Mobile.DgnDbPublisher.Core
{
    /// <summary>
    /// Carries the publisher's progress, messages and failures to its client (the console's
    /// progress window) through events, and the client's cancel request back to the publisher,
    /// which polls IsCancellationRequested and ShowProgress while it converts.
    /// </summary>
    public class ProgressReporter
    {
        /// <summary>
        /// This is volatile so that a Cancel made on another thread is seen by the publisher's next
        /// poll without a lock. Nothing ever clears it, so a reporter serves a single publish.
        /// </summary>
        private volatile bool m_cancellationRequested;
        /// <summary>
        /// This starts as NaN, so a ShowProgress before any percentage is set reports NaN rather
        /// than 0.
        /// </summary>
        private double m_percentCompleted = double.NaN;

        public event Action<double> PercentCompletedChanged;
        public event Action<string> TaskNameChanged;
        public event Action<string> SubTaskNameChanged;
        public event Action<string> PublishingComplete;
        public event Action<string> Info;
        public event Action<string> Warning;
        public event Action<string> LogWarning;
        public event Action<Exception> PublishingExceptionThrown;

        public bool IsCancellationRequested
        {
            get { return m_cancellationRequested; }
        }

        public double PercentCompleted
        {
            get { return m_percentCompleted; }
            // Setting the value raises no event. DgnDbApi, for example, sets 0 and then calls
            // ShowProgress.
            set { m_percentCompleted = value; }
        }

        public void Cancel()
        {
            m_cancellationRequested = true;
        }

        /// <summary>Reports the current percentage to the client.</summary>
        public void ShowProgress()
        {
            // If no handler is subscribed, the null-conditional invoke makes this and every other
            // report a no-op. Handlers run synchronously on the reporting thread.
            PercentCompletedChanged?.Invoke(m_percentCompleted);
        }

        public void ReportTaskName(string taskName)
        {
            TaskNameChanged?.Invoke(taskName);
        }

        public void ReportSubTaskName(string subTaskName)
        {
            SubTaskNameChanged?.Invoke(subTaskName);
        }

        public void ReportInfo(string info)
        {
            Info?.Invoke(info);
        }

        public void ReportWarning(string warning)
        {
            Warning?.Invoke(warning);
        }

        public void ReportLogWarning(string warning)
        {
            LogWarning?.Invoke(warning);
        }

        public void ReportException(Exception exception)
        {
            PublishingExceptionThrown?.Invoke(exception);
        }

        public void ReportComplete(string message)
        {
            PublishingComplete?.Invoke(message);
        }
    }
}
