using System;
using System.Collections.Generic;
using Syrofen.ThreadPool.Storage;

namespace Syrofen.ThreadPool.Application
{
    public class ThreadPoolWorker<STORAGEITEM, ITEMTYPE, U>
        where STORAGEITEM : Syrofen.ThreadPool.Domain.IThreadPoolStorageItem<ITEMTYPE>
    {
        public ThreadPoolWorker( Syrofen.ThreadPool.Domain.IThreadPoolStorage<STORAGEITEM, ITEMTYPE> threadPoolStorage, U jobDelegate)
        { m_threadPoolStorage = threadPoolStorage; m_jobDelegate = jobDelegate; m_isAbort = false;}

        public void DoWork()
        {
            // IsAbort is only read here between jobs; a worker blocked in Dequeue will not see it
            // until an item arrives.
            while (IsAbort == false) 
            {
                try
                {
                    STORAGEITEM item = default(STORAGEITEM);
                   
                    item = ThreadPoolStorage.Dequeue();

                    // Invokes the delegate through its Method and Target properties because U is
                    // unconstrained; a null return or a non-bool return throws and lands in the
                    // catch below.
                    bool shouldRetryJobItem = (bool)(typeof(U).GetProperty("Method").GetValue(JobDelegate, null) as System.Reflection.MethodInfo).Invoke(typeof(U).GetProperty("Target").GetValue(JobDelegate, null), new object[] { item });

                    //if the job was NOT deemed completed, then we should go ahead and re-queue 
                    //it to ensure its compleation at a later time
                    if (shouldRetryJobItem == false)
                    {
                        // One-item list so the non-invalidating Enqueue can be reused for the
                        // retry.
                        IList<STORAGEITEM> itemToRequeue = new List<STORAGEITEM>();
                        itemToRequeue.Add(item);

                        // the entire point of this system is to handle jobs that may fail the first time due to external constrains, such as waiting for a network resource that result
                        // in a retry. If this is the case then we should re-queue the item that failed to the back of the queue without invalidating the pending items.
                        ThreadPoolStorage.Enqueue(itemToRequeue, false);
                    }
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.TraceError(e.ToString());
                    
                }
            }
        }

        public bool IsAbort
        {
            get { return m_isAbort; }
            set { m_isAbort = value; }
        }

        private U JobDelegate
        {
            get { return m_jobDelegate; }
        }

        private Syrofen.ThreadPool.Domain.IThreadPoolStorage<STORAGEITEM, ITEMTYPE> ThreadPoolStorage
        {
            get { return m_threadPoolStorage; }
        }
        private U m_jobDelegate;
        private Syrofen.ThreadPool.Domain.IThreadPoolStorage<STORAGEITEM, ITEMTYPE> m_threadPoolStorage;
        private bool m_isAbort;
    }
}
