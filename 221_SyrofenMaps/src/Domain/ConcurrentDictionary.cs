/*
 * Wraps a dictionary so that every operation runs under one lock. GetValues copies all entries
 * under that lock and returns the copy, so a caller can enumerate the result while other threads
 * go on adding or clearing.
 */
using System.Collections.Generic;

namespace Syrofen.Maps.Domain
{
    // This class should only be used for a dictionary of small size (since entire dictionary will be copied)
    public class ConcurrentDictionary<T, U>
    {
        #region Fields

        private IDictionary<T, U> m_internalDictionary;
        private object m_lock;

        #endregion

        #region Constructors

        public ConcurrentDictionary(int capacity)
        {
            m_lock = new object();
            m_internalDictionary = new Dictionary<T, U>(capacity);
        }

        #endregion

        #region Public Methods

        public void Add(T key, U value)
        {
            lock (Lock)
            {
                // The indexer assignment replaces the value of an existing key, so adding a
                // duplicate key updates it instead of throwing.
                InternalDictionary[key] = value;
            }
        }

        public IDictionary<T, U> GetValues()
        {
            IDictionary<T, U> returnObject = null;

            lock (Lock)
            {
                // Copy of the dictionary will be returned
                returnObject = new Dictionary<T, U>(InternalDictionary.Count);

                // The copy is filled while the lock is held, so it is one consistent snapshot;
                // later Add or Clear calls do not change it.
                IEnumerator<KeyValuePair<T, U>> enumerator = InternalDictionary.GetEnumerator();

                while (enumerator.MoveNext())
                {
                    returnObject[enumerator.Current.Key] = enumerator.Current.Value;
                }
            }

            return returnObject;
        }

        public void Clear()
        {
            lock (Lock)
            {
                InternalDictionary.Clear();
            }
        }

        #endregion

        #region Public Properties

        public int Count
        {
            get
            {
                // The count is read under the lock, so it never reflects an Add or Clear that is
                // still in progress.
                lock (Lock)
                {
                    return InternalDictionary.Count;
                }
            }
        }

        #endregion

        #region Private Properties

        private IDictionary<T, U> InternalDictionary
        {
            get { return m_internalDictionary; }
        }

        private object Lock
        {
            get { return m_lock; }
        }

        #endregion

    }
}
