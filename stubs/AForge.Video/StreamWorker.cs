// Stand-in helper for AForge.Video's streams: a background worker thread with the stop signal
// that the streams' Start/SignalToStop/WaitForStop share.
using System.Drawing;
using System.Threading;

namespace AForge.Video
{
    public abstract class StreamWorker
    {
        private Thread m_thread;
        private ManualResetEvent m_stopEvent;

        public event NewFrameEventHandler NewFrame;

        public bool IsRunning
        {
            get { return m_thread != null && m_thread.IsAlive; }
        }

        public void Start()
        {
            if (IsRunning)
            {
                return;
            }
            m_stopEvent = new ManualResetEvent(false);
            // This stub does not catch an exception thrown by WorkerThread, so it ends the
            // process. AForge's streams catch it and raise their VideoSourceError event.
            m_thread = new Thread(() => WorkerThread(m_stopEvent));
            m_thread.IsBackground = true;
            m_thread.Start();
        }

        public void SignalToStop()
        {
            if (m_stopEvent != null)
            {
                m_stopEvent.Set();
            }
        }

        public void WaitForStop()
        {
            if (m_thread != null)
            {
                m_thread.Join();
                m_thread = null;
            }
        }

        protected abstract void WorkerThread(ManualResetEvent stopEvent);

        protected void RaiseNewFrame(Bitmap frame)
        {
            var handler = NewFrame;
            if (handler != null)
            {
                handler(this, new NewFrameEventArgs(frame));
            }
        }
    }
}
