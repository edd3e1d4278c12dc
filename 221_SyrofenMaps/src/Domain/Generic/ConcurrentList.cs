/*
 * Wraps a list so that Add, Remove, Clear and Count each run under one lock. No enumeration or
 * indexing is offered, so callers can only change the list and ask its size.
 */
using System.Collections.Generic;

namespace Syrofen.Maps.Domain.Generic
{
    public class ConcurrentList<T>
    {
        #region Fields

        private IList<T> m_internalList;
        private object m_lock;

        #endregion

        #region Constructors

        public ConcurrentList(int capacity)
        {
            m_lock = new object();
            m_internalList = new List<T>(capacity);
        }

        #endregion

        #region Public Methods

        public void Add(T item)
        {
            lock (Lock)
            {
                // Duplicates are allowed; each Add appends one more entry.
                InternalList.Add(item) ;
            }

            
        }

        public void Remove(T item)
        {
            lock (Lock)
            {
                // Only the first equal entry is removed, and an absent item leaves the list
                // unchanged; whether anything was removed is not reported.
                InternalList.Remove(item);
            }
        }

        public void Clear()
        {
            lock (Lock)
            {
                InternalList.Clear();
            }
        }

        #endregion

        #region Public Properties

        public int Count
        {
            get
            {
                lock (Lock)
                {
                    return InternalList.Count;
                }
            }
        }

        #endregion

        #region Private Properties

        private IList<T> InternalList
        {
            get { return m_internalList; }
        }

        private object Lock
        {
            get { return m_lock; }
        }

        #endregion

    }
}
