/*
 * Forwards progress reports from this process to a progress indicator object in another process,
 * reached through a .NET Remoting proxy over TCP on localhost. Step increments are counted locally
 * and sent in batches of ten, or flushed when a task advances. The remote step and task calls
 * return a boolean whose negation becomes the aborted flag. Cancellation, timing and task-list
 * properties throw NotSupportedException. Dispose releases the proxy reference.
 */
namespace Syrofen.Domain.DataExchange.IModel.Support
{
    using Syrofen.Support.User;
    using System;
    using System.Collections;

    public class CrossProcessProgressIndicatorWrapper : IProgressIndicator, IDisposable
    {
        private const int CallBufferSize = 10;
        /// <summary>
        /// Steps counted locally that have not yet been sent to the remote indicator.
        /// </summary>
        private int m_callCount;
        /// <summary>
        /// Set when the remote IncrementStep or IncrementTask returns false.
        /// </summary>
        private bool m_isAborted;
        private CrossProcessProgressIndicator m_proxy;

        public CrossProcessProgressIndicatorWrapper(string portNumber, string portName)
        {
            this.m_proxy = (CrossProcessProgressIndicator) Activator.GetObject(typeof(CrossProcessProgressIndicator), "tcp://localhost:" + portNumber + "/CrossProcessProgressIndicator");
        }

        ~CrossProcessProgressIndicatorWrapper()
        {
            this.Dispose(false);
        }

        public void AddExtraIDgnGenerated(string fileName)
        {
            this.m_proxy.AddExtraIDgnGenerated(fileName);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public Syrofen.Support.User.ProgressIndicatorTask AddTask(string alabel)
        {
            this.m_proxy.AddTask(alabel);
            // The label is forwarded, but callers receive no task object.
            return null;
        }

        public bool CanCancel
        {
            set
            {
                throw new NotSupportedException();
            }
        }

        public string CancelText
        {
            set
            {
                throw new NotSupportedException();
            }
        }

        public TimeSpan ElapsedTime
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        public Syrofen.Support.User.ProgressIndicatorTask Task
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        public ArrayList Tasks
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public void BeginTask(int anumsteps)
        {
            this.m_proxy.BeginTask(anumsteps);
        }

        public void Done()
        {
            this.m_proxy.Done();
        }

        public void EndTask()
        {
            this.m_proxy.EndTask();
        }

        public void Refresh()
        {
            this.m_proxy.Refresh();
        }

        public void IncrementStep()
        {
            int num;
            num = m_callCount;
            m_callCount = num + 1;
            // num holds the count before this call, so on the tenth call num is 9 and m_callCount
            // is 10; that batch of 10 is sent and the counter restarts, while calls one to nine
            // only count.
            if (num >= 9)
            {
                this.m_isAborted = !this.m_proxy.IncrementStep(this.m_callCount);
                this.m_callCount = 0;
            }
        }

        public void IncrementTask()
        {
            // Flushes any pending steps first so the remote total is complete before the task
            // advances; if that flush reports an abort, the task increment is skipped.
            if (this.m_callCount > 0)
            {
                this.m_isAborted = !this.m_proxy.IncrementStep(this.m_callCount);
                this.m_callCount = 0;
            }
            if (!this.IsAborted)
            {
                this.m_isAborted = !this.m_proxy.IncrementTask();
            }
        }

        public bool IsAborted
        {
            get
            {
                return this.m_isAborted;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        protected void Dispose(bool disposing)
        {
            // Clears the reference the same way whether called from Dispose or from the finalizer.
            this.m_proxy = null;
        }
    }
}
