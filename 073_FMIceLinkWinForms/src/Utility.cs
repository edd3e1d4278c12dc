using System.Windows.Forms;

namespace FM.IceLink.WinForms
{
    /// <summary>
    /// Represents a utility class for Windows Forms.
    /// </summary>
    public class Utility
    {
        /// <summary>
        /// Invokes an action on the main thread.
        /// </summary>
        /// <param name="control">A control on the main form.</param>
        /// <param name="action">The action to perform.</param>
        public static void DispatchToMainThread(Control control, Action0 action)
        {
            DispatchToMainThread(control, action, false);
        }

        /// <summary>
        /// Invokes an action on the main thread.
        /// </summary>
        /// <param name="control">A control on the main form.</param>
        /// <param name="action">The action to perform.</param>
        /// <param name="forceSync">Forces the invocation to be synchronous.</param>
        public static void DispatchToMainThread(Control control, Action0 action, bool forceSync)
        {
            // Disposed or null controls are skipped silently, so actions queued during shutdown
            // are simply lost instead of throwing.
            if (control != null && !control.IsDisposed)
            {
                // Invoke needs a window handle; if neither the control nor its form has one yet,
                // the action is dropped rather than run on the wrong thread.
                if (control.IsHandleCreated || (control.FindForm() != null && control.FindForm().IsHandleCreated))
                {
                    if (control.InvokeRequired)
                    {
                        // By default the call is asynchronous so a background thread never blocks
                        // waiting on the UI thread.
                        if (forceSync)
                        {
                            control.Invoke(action);
                        }
                        else
                        {
                            control.BeginInvoke(action);
                        }
                    }
                    else
                    {
                        // Already on the UI thread, so the action runs inline and synchronously
                        // even when forceSync is false.
                        action();
                    }
                }
            }
        }
    }
}
