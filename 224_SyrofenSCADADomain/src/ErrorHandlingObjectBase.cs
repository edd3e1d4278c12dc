/*
 * Base for domain objects that report problems: each Handle method shows the text through the
 * given message handler if there is one, then writes it to the shared EventLogger singleton at a
 * matching level. Subclasses supply Dispose(bool), which both the public Dispose and the finalizer
 * go through.
 */
using System;
using Syrofen.Support.User;

namespace Syrofen.SCADA.Domain
{
    public abstract class ErrorHandlingObjectBase : IDisposable
    {
        /// <summary>
        /// Receives true from Dispose() and false from the finalizer, so an implementation can tell
        /// an explicit call from finalization.
        /// </summary>
        protected abstract void Dispose(bool disposing);

        public ErrorHandlingObjectBase() {}
        ~ErrorHandlingObjectBase() {Dispose(false);}

        public void Dispose()
        {
            Dispose(true);
            // After an explicit dispose the finalizer is skipped, so the collector does not run
            // Dispose(bool) a second time.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// A null handler skips the display, and the message is logged only when logEvent is true.
        /// </summary>
        protected void HandleMessage(string message, IMessageHandler messageHandler, bool logEvent)
        {
            if (messageHandler != null)
                messageHandler.ShowWarning(message);

            if (logEvent == true)
                LogEvent(message);
        }

        protected void HandleInformation(string informationMessage, IMessageHandler messageHandler)
        {
            if (messageHandler != null)
                messageHandler.ShowWarning(informationMessage);

            LogInformation(informationMessage);
        }

        protected void HandleWarning(string warningMessage, IMessageHandler messageHandler)
        {
            if (messageHandler != null)
                messageHandler.ShowWarning(warningMessage);

            LogWarning(warningMessage);
        }

        /// <summary>
        /// With no handler passed, the error is logged without being shown.
        /// </summary>
        protected void HandleError(string errorMessage, IMessageHandler messageHandler = null)
        {
            if (messageHandler != null)
                messageHandler.ShowWarning(errorMessage);

            LogError(errorMessage);
        }

        /// <summary>
        /// Only e.Message is shown, while the logger also receives the exception object itself.
        /// </summary>
        protected void HandleError(Exception e, IMessageHandler messageHandler = null)
        {
            if (messageHandler != null)
                messageHandler.ShowWarning(e.Message);

            LogError(e);
        }

        private void LogEvent(string message)
        {
            EventLogger.Instance.LogEvent(message, false);
        }

        private void LogInformation(string message)
        {
            EventLogger.Instance.LogEvent(message, EventDetailsType.Information);
        }

        private void LogWarning(string message)
        {
            EventLogger.Instance.LogEvent(message, EventDetailsType.Warning);
        }

        private void LogError(string errorMessage)
        {
            EventLogger.Instance.LogEvent(errorMessage, true);
        }

        private void LogError(Exception e)
        {
            EventLogger.Instance.LogEvent(e.Message, true, true, e);
        }
    }
}
