namespace FM.IceLink.Wpf
{
	/// <summary>
	/// A collection of utilities.
	/// </summary>
	public class Utility
	{
		/// <summary>
        /// Dispatch an action to the main thread. Wrapper for invoking and beginning 
        /// to invoke to the main thread dispatcher (when needed).
		/// </summary>
        public static void DispatchToMainThread(System.Windows.Threading.Dispatcher dispatcher, Action0 action)
		{
            DispatchToMainThread(dispatcher, action, false);
		}

        /// <summary>
        /// Dispatch an action to the main thread. Wrapper for invoking and beginning 
        /// to invoke to the main thread dispatcher (when needed).
        /// </summary>
        public static void DispatchToMainThread(System.Windows.Threading.Dispatcher dispatcher, Action0 action, bool forceSync)
        {
            // With a null dispatcher, the action is silently never run.
            if (dispatcher != null)
            {
                // Runs inline on the dispatcher's own thread. Calling Invoke there would still
                // work, but the direct call skips the queue.
                if (!dispatcher.CheckAccess())
                {
                    // forceSync blocks the caller until the action has run; otherwise it is queued
                    // and this method returns at once.
                    if (forceSync)
                    {
                        dispatcher.Invoke(action);
                    }
                    else
                    {
                        dispatcher.BeginInvoke(action);
                    }
                }
                else
                {
                    action();
                }
            }
        }
	}
}
