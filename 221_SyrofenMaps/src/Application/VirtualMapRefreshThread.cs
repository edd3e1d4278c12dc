/*
 * Runs a loop, meant for a dedicated thread, that blocks on an auto-reset event and raises
 * RefreshVirtualMapHandler once each time the event wakes it, then pauses 150 ms. Signals that
 * arrive during the pause collapse into one signalled state, so a burst of signals yields one more
 * refresh, not one per signal. To stop the loop, set ShouldAbort and then set the event.
 */
using System;
using System.Threading;
using Syrofen.Maps.Domain;

namespace Syrofen.Maps.Application
{
    public class VirtualMapRefreshThread
    {
        #region Fields

        private AutoResetEvent m_autoResetEvent;
        private bool m_shouldAbort;

        private readonly int REFRESH_WAIT_IN_MILLISECONDS = 150;

        #endregion

        #region Events

        public event RefreshVirtualMapDelegate RefreshVirtualMapHandler; 

        #endregion

        public VirtualMapRefreshThread()
        {
            m_autoResetEvent = new AutoResetEvent(false);
        }

        public void DoRefresh()
        {
            try
            {
                // ShouldAbort is read only after a refresh and its pause, so a shutdown wake-up
                // still raises one last refresh before the loop ends.
                while (ShouldAbort == false)
                {
                    AutoResetEvent.WaitOne();
                    OnRefreshVirtualMap();
                    Thread.Sleep(REFRESH_WAIT_IN_MILLISECONDS);
                }
            }
            catch (Exception)
            {
            }
        }

        #region Properties
        public AutoResetEvent AutoResetEvent
        {
            get { return m_autoResetEvent; }

        }

        public bool ShouldAbort
        {
            get { return m_shouldAbort; }
            set { m_shouldAbort = value; }
        }
        #endregion

        #region Events

        private void OnRefreshVirtualMap()
        {
            if (RefreshVirtualMapHandler != null)
            {
                RefreshVirtualMapHandler();
            }
        }
        #endregion

    }
}
