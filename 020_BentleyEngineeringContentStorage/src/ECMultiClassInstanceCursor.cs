/*
 * Merges the results of several child cursors into one cursor. Each child added through
 * StartCursor is drained on its own worker thread into shared queues, and Read or ReadReference
 * poll those queues until every child has finished. The modifier flags chosen at construction
 * decide which queue exists, so only one of Read and ReadReference can return data. A failure in
 * any worker is kept and rethrown to the reader. Child events are forwarded to this cursor's
 * subscribers.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Bentley.ECObjects.Instance;
using Bentley.EngineeringContent.SelectionCriteria;

namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    public class ECMultiClassInstanceCursor : IECInstanceCursor, IDisposable
    {
        /// <summary>
        /// Child cursors still being drained; a worker removes its cursor when done, and an empty
        /// list tells readers that no more results will arrive. Also serves as the lock for that
        /// state.
        /// </summary>
        private IList<IECInstanceCursor> m_cursors;
        /// <summary>
        /// Exactly one of this queue and m_instanceReferences is created, unless the
        /// InstanceReference flag is set, in which case neither is.
        /// </summary>
        private Queue<IECInstance> m_instances;
        private Queue<IECInstanceReference> m_instanceReferences;
        /// <summary>
        /// Exists only with LockResult; entries are added in the same order as the results so each
        /// dequeue pairs with the result just returned.
        /// </summary>
        private Queue<IECLockInfo> m_lockInfos;
        private IECLockInfo m_lastLockInfo;
        /// <summary>
        /// -1 means the total has not been computed yet.
        /// </summary>
        private int m_resultCount;
        private ECCursorModifiers m_modifiers;
        /// <summary>
        /// The first exception from any worker; later ones are ignored. Once set, workers stop
        /// reading and every public member throws.
        /// </summary>
        private Exception m_exception;
        internal ECMultiClassInstanceCursor(ECCursorModifiers modifiers)
        {
            m_exception = null;
            m_cursors = new List<IECInstanceCursor>();
            m_modifiers = modifiers;
            // With the InstanceReference flag set, no queues are created, so Read and
            // ReadReference both return null at once.
            if (0 == (modifiers & ECCursorModifiers.InstanceReference))
            {
                if (0 != (modifiers & ECCursorModifiers.SuppressInstance))
                {
                    m_instanceReferences = new Queue<IECInstanceReference>();
                    m_instances = null;
                }
                else
                {
                    m_instances = new Queue<IECInstance>();
                    m_instanceReferences = null;
                }
                if (0 != (modifiers & ECCursorModifiers.LockResult))
                {
                    m_lockInfos = new Queue<IECLockInfo>();
                }
                else
                {
                    m_lockInfos = null;
                }
            }
            m_lastLockInfo = null;
            m_resultCount = -1;
        }

        public event ECReadingObjectEventHandler ReadingObject;
        public event ECReadObjectEventHandler ReadObject;
        public event ECReadingObjectReferenceEventHandler ReadingObjectReference;
        public event ECReadObjectReferenceEventHandler ReadObjectReference;
        public event ECCursorClosingEventHandler Closing;
        public event ECCursorClosedEventHandler Closed;

        /// <summary>
        /// The cursor is added to m_cursors before its worker is queued, so a reader can never see
        /// zero active cursors before this child has delivered its results. If the thread pool
        /// refuses the work item, a dedicated thread runs it instead.
        /// </summary>
        internal void StartCursor(IECInstanceCursor cursor)
        {
            RegisterForEvents(cursor);
            lock (m_cursors)
            {
                m_cursors.Add(cursor);
            }
            if (!System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(FillBuffers), cursor))
            {
                Thread t = new Thread(new ParameterizedThreadStart(FillBuffers));
                t.Start(cursor);
            }
        }

        /// <summary>
        /// Worker body: drains one child into the active queue, records the first failure, and in
        /// every case closes the child and removes it from m_cursors.
        /// </summary>
        private void FillBuffers(object item)
        {
            IECInstanceCursor currentCursor = item as IECInstanceCursor;
            if (null == currentCursor)
                return;
            try
            {
                if (null != m_instances)
                {
                    EnqueueInstances(currentCursor);
                }
                else
                {
                    if (null != m_instanceReferences)
                    {
                        EnqueueInstanceReferences(currentCursor);
                    }
                }
            }
            catch (Exception x)
            {
                // Returning from this catch still runs the finally block, so the child is closed
                // and removed even when an earlier exception is already stored.
                lock (this)
                {
                    if (null != m_exception)
                        return;
                    m_exception = x;
                }
            }
            finally
            {
                // Removing the cursor under the same lock that readers check is what lets Read
                // detect the end of data.
                lock (m_cursors)
                {
                    try
                    {
                        currentCursor.Close();
                    }
                    catch (Exception x)
                    {
                        if (null == m_exception)
                        {
                            lock (this)
                            {
                                m_exception = x;
                            }
                        }
                    }
                    m_cursors.Remove(currentCursor);
                }
            }
        }

        private void EnqueueInstances(IECInstanceCursor currentCursor)
        {
            // Stops at the child's end of data or as soon as any worker has stored an exception.
            for (IECInstance instance = currentCursor.Read(); null != instance && null == m_exception; instance = currentCursor.Read())
            {
                lock (m_instances)
                {
                    m_instances.Enqueue(instance);
                    // The lock info is enqueued while the instance queue is still locked, so the
                    // two queues keep the same order.
                    if (null != m_lockInfos)
                    {
                        lock (m_lockInfos)
                        {
                            m_lockInfos.Enqueue(currentCursor.LockInfo);
                        }
                    }
                }
            }
        }

        private void EnqueueInstanceReferences(IECInstanceCursor currentCursor)
        {
            for (IECInstanceReference instanceRef = currentCursor.ReadReference(); null != instanceRef && null == m_exception; instanceRef = currentCursor.ReadReference())
            {
                lock (m_instanceReferences)
                {
                    m_instanceReferences.Enqueue(instanceRef);
                    if (null != m_lockInfos)
                    {
                        lock (m_lockInfos)
                        {
                            m_lockInfos.Enqueue(currentCursor.LockInfo);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Events from each child are relayed with the child cursor as sender.
        /// </summary>
        private void RegisterForEvents(IECInstanceCursor cursor)
        {
            cursor.Closed += HandleCursorClosed;
            cursor.Closing += HandleCursorClosing;
            cursor.ReadObject += HandleReadObject;
            cursor.ReadingObject += HandleReadingObject;
            cursor.ReadObjectReference += HandleReadObjectReference;
            cursor.ReadingObjectReference += HandleReadingObjectReference;
        }

        /// <summary>
        /// Each handler below reraises the child's event on the matching public event if it has
        /// subscribers.
        /// </summary>
        private void HandleReadObject(IECInstanceCursor eventGenerator, ECReadObjectEventArgs args)
        {
            if (null != ReadObject)
                ReadObject(eventGenerator, args);
        }
        private void HandleReadingObject(IECInstanceCursor eventGenerator, ECReadingObjectEventArgs args)
        {
            if (null != ReadingObject)
                ReadingObject(eventGenerator, args);
        }

        private void HandleReadObjectReference(IECInstanceCursor eventGenerator, ECReadObjectReferenceEventArgs args)
        {
            if (null != ReadObjectReference)
                ReadObjectReference(eventGenerator, args);
        }
        private void HandleReadingObjectReference(IECInstanceCursor eventGenerator, ECReadingObjectReferenceEventArgs args)
        {
            if (null != ReadingObjectReference)
                ReadingObjectReference(eventGenerator, args);
        }


        private void HandleCursorClosed(IECInstanceCursor eventGenerator, EventArgs args)
        {
            if (null != Closed)
                Closed(eventGenerator, args);
        }
        private void HandleCursorClosing(IECInstanceCursor eventGenerator, EventArgs args)
        {
            if(null!=Closing)
                Closing(eventGenerator, args);
        }

        #region IECInstanceCursor Members

        /// <summary>
        /// Releases the cursor and associated resources
        /// </summary>
        public void Close()
        {
            // Closes the children still running and clears the list. Readers then see zero active
            // cursors and return whatever is already queued, then null.
            lock (m_cursors)
            {
                foreach (IECInstanceCursor cursor in m_cursors)
                {
                    cursor.Close();
                }
                m_cursors.Clear();
            }
        }

        /// <summary>
        /// Returns an IECLockInfo for the last retrieved instance.
        /// Each call to Read replaces the IECLockInfo for this cursor
        /// </summary>
        public IECLockInfo LockInfo
        {
            get 
            {
                // Returns the lock info recorded by the most recent successful Read or
                // ReadReference, or null when LockResult was not requested.
                if (null != m_exception)
                    throw new ApplicationException(m_exception.Message, m_exception);
                if(null == m_lockInfos)
                    return null;
                lock (m_lockInfos)
                {
                    return m_lastLockInfo;
                }
            }
        }

        /// <summary>
        /// Read an instance from the result set.  Each call returns the 
        /// next instance until EOF.  When EOF is reached, null is returned
        /// </summary>
        /// <returns>An IECInstance which matches the criteria for the query</returns>
        public IECInstance Read()
        {
            // A failure that is already stored is rethrown wrapped before any read is tried.
            if (null != m_exception)
                throw new ApplicationException(m_exception.Message, m_exception);
            if (null == m_instances)
                return null;
            IECInstance rtn;
            // Polls the queue; while it is empty and children are still active, sleeps 20 ms and
            // tries again.
            for (rtn = GetNextInstance(); null == rtn; rtn = GetNextInstance())
            {
                lock (m_cursors)
                {
                    if (0 == m_cursors.Count)
                    {
                        // A last dequeue after seeing no active cursors catches results enqueued
                        // just before the final worker removed itself; null here means end of
                        // data.
                        rtn = GetNextInstance();
                        break;
                    }
                }
                Thread.Sleep(20);
            }
            if (null != m_lockInfos && null != rtn)
            {
                lock (m_lockInfos)
                {
                    // Only dequeued when a result was returned, keeping the lock info queue
                    // aligned with the result queue.
                    m_lastLockInfo = m_lockInfos.Dequeue();
                }
            }
            // A failure that appeared while waiting is thrown as is, not wrapped, and the dequeued
            // result is lost.
            if (null != m_exception)
                throw m_exception;
            return rtn;
        }

        /// <summary>
        /// Read an instance reference from the result set.  Each call returns the
        /// next instance until EOF.  When EOF is reached, null is returned
        /// </summary>
        /// <returns>An IECInstanceReference which matches the criteria for the query</returns>
        public IECInstanceReference ReadReference()
        {
            if (null != m_exception)
                throw new ApplicationException(m_exception.Message, m_exception);
            if (null == m_instanceReferences)
                return null;
            IECInstanceReference rtn;
            for (rtn = GetNextInstanceReference(); null == rtn; rtn = GetNextInstanceReference())
            {
                lock (m_cursors)
                {
                    if (0 == m_cursors.Count)
                    {
                        rtn = GetNextInstanceReference();
                        break;
                    }
                }
                Thread.Sleep(20);
            }
            if (null != m_lockInfos && null != rtn)
            {
                lock (m_lockInfos)
                {
                    m_lastLockInfo = m_lockInfos.Dequeue();
                }
            }
            if (null != m_exception)
                throw m_exception;
            return rtn;
        }

        /// <summary>
        /// Returns the number of objects to read from this cursor
        /// The ResultCount is only valid at the time that the underlying cursor was opened.
        /// </summary>
        /// <returns>Number of records to read</returns>
        public int ResultCount
        {
            get
            {
                if (null != m_exception)
                    throw new ApplicationException(m_exception.Message, m_exception);
                // Computed once, on the first access, by summing ResultCount over the children
                // active at that moment; children already finished and removed are not counted,
                // and the total is cached afterwards.
                if (m_resultCount < 0)
                {
                    lock (m_cursors)
                    {
                        m_resultCount = 0;
                        foreach (IECInstanceCursor cursor in m_cursors)
                        {
                            m_resultCount += cursor.ResultCount;
                        }
                    }
                }
                return m_resultCount;
            }
        }

        #endregion
        /// <summary>
        /// Non-blocking: returns null when the queue is empty, leaving the waiting to Read.
        /// </summary>
        private IECInstance GetNextInstance()
        {
            lock (m_instances)
            {
                if(0<m_instances.Count)
                return m_instances.Dequeue();
            }
            return null;
        }
        private IECInstanceReference GetNextInstanceReference()
        {
            lock (m_instanceReferences)
            {
                if (0 < m_instanceReferences.Count)
                    return m_instanceReferences.Dequeue();
            }
            return null;
        }

        #region IDisposable Members

        /// <summary>
        /// Disposing only closes the cursor; it does not wait for worker threads to exit.
        /// </summary>
        public void Dispose()
        {
            Close();
        }

        #endregion
    }
}
