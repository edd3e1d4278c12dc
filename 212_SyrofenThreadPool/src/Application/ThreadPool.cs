/*
 * Runs a fixed set of worker threads that all pull jobs from one shared storage queue and hand
 * each job to the same delegate. Initialize must run before StartWorkers, StopWorkers or
 * AddJobItems, since it creates the thread list and storage they use.
 */
using System.Collections.Generic;
using System.Threading;

using Syrofen.ThreadPool.Domain;
using Syrofen.ThreadPool.Storage;

namespace Syrofen.ThreadPool.Application
{
    public class ThreadPool<STORAGEITEM, ITEMTYPE> 
        where STORAGEITEM : IThreadPoolStorageItem<ITEMTYPE>
    {
        public void Initialize(int threads, JobDelegate jobDelegate)
        {
            m_listThreads = new List<Thread>(threads);

            // One storage instance is shared by every worker built below, so all threads take from
            // the same queue.
            m_threadPoolStorage = new ThreadPoolStorage<STORAGEITEM, ITEMTYPE>();

            for (int i = 0; i < threads; ++i )
            {
                ThreadPoolWorker<STORAGEITEM, ITEMTYPE, JobDelegate> workerObject = 
                    new ThreadPoolWorker<STORAGEITEM, ITEMTYPE, JobDelegate>(m_threadPoolStorage, jobDelegate);

                ThreadStart jobThread = new ThreadStart(workerObject.DoWork);

                Thread workerThread = new Thread(jobThread);
                workerThread.Name = string.Format("Worker Thread {0}", i);

                m_listThreads.Add(workerThread);
            }
        }

        public void StartWorkers()
        {
            for(int loopthreads=0;loopthreads < m_listThreads.Count;loopthreads++)
                Threads[loopthreads].Start();
        }

        public void StopWorkers()
        {
            for (int loopthreads = 0; loopthreads < m_listThreads.Count; loopthreads++)
                Threads[loopthreads].Abort();
        }

        public void AddJobItems(IList<STORAGEITEM> jobItems)
        {
            // This overload invalidates queued entries whose Item is absent from this batch, and
            // revives matching ones instead of adding duplicates.
            ThreadPoolStorage.Enqueue(jobItems);
        }

        /// <summary>
        /// A false result makes the worker requeue the item at the back without invalidating other
        /// pending items.
        /// </summary>
        public delegate bool JobDelegate(STORAGEITEM jobItem);

        private IList<Thread> Threads
        {
            get { return m_listThreads; }
        }

        private IThreadPoolStorage<STORAGEITEM, ITEMTYPE> ThreadPoolStorage
        {
            get { return m_threadPoolStorage; }
        }

        private IList<Thread> m_listThreads;
        private IThreadPoolStorage<STORAGEITEM, ITEMTYPE> m_threadPoolStorage;
    }
}
