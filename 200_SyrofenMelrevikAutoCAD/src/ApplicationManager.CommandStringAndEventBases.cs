// The facade's command-line entry for the host (SendCommandString) and the bases of the COM
// component's event objects (199's SyrofenFrameworkUIEvents and
// SyrofenUndoableActionEvents derive from them; 199's Module1 names this part's
// FrameworkUIEventsBase). They hold only the members their subclasses call and override.
using System;

using Syrofen.Framework.Application;

namespace Syrofen.Melrevik.AutoCAD
{
    public partial class ApplicationManager
    {
        /// <summary>
        /// Raised with each entry sent to the host's command line; the host's component listens and
        /// posts it to the command line.
        /// </summary>
        public event Action<string> CommandStringSent;

        /// <summary>
        /// Sends one command-line entry to the host (199's CSyrofenComComponentData.SendCommandString
        /// calls it for 198's testing palette).
        /// </summary>
        public void SendCommandString(string command)
        {
            Action<string> handler = CommandStringSent;
            if (handler != null)
                handler(command);
        }
    }

    /// <summary>
    /// The product's project and UI events as the host sees them: a subclass wires the project event
    /// channel (StartProjectEventChannel/EndProjectEventChannel) and raises UI notifications by code,
    /// which the component passes on to the host.
    /// </summary>
    public abstract class FrameworkUIEventsBase : IDisposable
    {
        /// <summary>Raised with the notification code for each UI notification.</summary>
        public event Action<int> NotifyUI;

        protected void OnNotifyUI(int code)
        {
            Action<int> handler = NotifyUI;
            if (handler != null)
                handler(code);
        }

        public abstract void StartProjectEventChannel();

        public abstract void EndProjectEventChannel();

        public abstract void Dispose();

        public virtual void HandleProjectOpening(object pManager, ProjectEventArgs pArgs)
        {
        }

        /// <summary>
        /// Follows the opened project's undo history (the subclass stops following it when the
        /// project closes). A null project is ignored.
        /// </summary>
        public virtual void HandleProjectOpened(object pManager, ProjectEventArgs pArgs)
        {
            IProject project = pArgs.Project;
            if (project != null)
            {
                project.UndoManager.UndoHistoryReset += new EventHandler(this.HandleUndoHistoryReset);
            }
        }

        public virtual void HandleProjectRenamed(object pManager, ProjectEventArgs pArgs)
        {
        }

        public virtual void HandleUndoHistoryReset(object pObject, EventArgs pArgs)
        {
        }
    }

    /// <summary>The product's undoable-action events as the host sees them.</summary>
    public abstract class UndoableActionEventsBase : IDisposable
    {
        public abstract void OnActionCompleted();

        public abstract void Dispose();
    }
}
