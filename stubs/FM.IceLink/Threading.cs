// Stand-in for the IceLink SDK's threading helpers (FM.IceLink core): ManagedThread runs
// a loop on a background thread; ManagedCondition is a monitor condition used inside lock(it).
using System.Threading;

namespace FM.IceLink
{
    public class ManagedThread
    {
        private readonly Thread m_thread;

        public ManagedThread(Action1<ManagedThread> loop)
        {
            m_thread = new Thread(() => loop(this));
            m_thread.IsBackground = true;
        }

        public void Start()
        {
            m_thread.Start();
        }

        public static void Sleep(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }
    }

    public class ManagedCondition
    {
        /// <summary>Wakes one waiter; the caller holds lock(this).</summary>
        public void Pulse()
        {
            Monitor.Pulse(this);
        }

        /// <summary>Waits for a Pulse; the caller holds lock(this).</summary>
        public void Halt()
        {
            Monitor.Wait(this);
        }
    }

    public static class MathAssistant
    {
        public static int Max(int a, int b)
        {
            return a > b ? a : b;
        }
    }
}
