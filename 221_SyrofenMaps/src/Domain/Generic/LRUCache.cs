/*
 * A fixed-capacity cache that evicts its least recently used entry, with no locking of its own. A
 * dictionary maps each key to its node in a linked list, whose first node is the least recently
 * used entry and whose last node is the most recently used. Add evicts the first node when the
 * cache is full, and Get moves the node it reads to the end. Evictions and explicit removals raise
 * ItemRemoved, and each add raises ItemAdded.
 */
using System.Collections;
using System.Collections.Generic;

namespace Syrofen.Maps.Domain.Generic
{
    public class LRUCache<KEY, VALUE> : IEnumerable<KeyValuePair<KEY, VALUE>>
    {
        #region Fields
        
        /// <summary>
        /// Holding the node for each key lets the cache unlink an entry without searching the list.
        /// </summary>
        private IDictionary<KEY, LinkedListNode<KeyValuePair<KEY, VALUE>>> m_KeyToLinkedListNodeMap;
        /// <summary>
        /// Ordered from least recently used (First) to most recently used (Last).
        /// </summary>
        private LinkedList<KeyValuePair<KEY, VALUE>> m_linkedListKeyValuePairs;
        private int m_capacity;

        #endregion

        #region Events

        public event ItemAddedDelegate ItemAdded;
        public event ItemRemovedDelegate ItemRemoved;

        #endregion

        public LRUCache(int capacity)
        {
            m_capacity = capacity;
            m_KeyToLinkedListNodeMap = new Dictionary<KEY, LinkedListNode<KeyValuePair<KEY, VALUE>>>(capacity);
            m_linkedListKeyValuePairs = new LinkedList<KeyValuePair<KEY, VALUE>>();
        }

        public void Add(KEY key, VALUE value)
        {
            LinkedListNode<KeyValuePair<KEY, VALUE>> newHead;

            // Size counts list nodes. Example: with capacity 2 and keys A then B, adding C evicts
            // A and raises ItemRemoved for A before ItemAdded for C.
            if (Size == Capacity)
            {
                LinkedListNode<KeyValuePair<KEY, VALUE>> leastRecentlyUsedNode = m_linkedListKeyValuePairs.First;

                Remove(leastRecentlyUsedNode);
            }

            newHead = new LinkedListNode<KeyValuePair<KEY, VALUE>>(new KeyValuePair<KEY, VALUE>(key, value));
            
            // Dictionary.Add throws ArgumentException when the key is already present.
            m_KeyToLinkedListNodeMap.Add(key, newHead);
            m_linkedListKeyValuePairs.AddLast(newHead);

            OnItemAdded(key, value);
         }

        public VALUE Get(KEY key)
        {
            // An absent key throws KeyNotFoundException.
            LinkedListNode<KeyValuePair<KEY, VALUE>> valueNode = m_KeyToLinkedListNodeMap[key];

            // The same node is unlinked and appended again, which marks it as most recently used.
            m_linkedListKeyValuePairs.Remove(valueNode);
            m_linkedListKeyValuePairs.AddLast(valueNode);

            return valueNode.Value.Value;
        }

        public bool Exists(KEY key)
        {
            return m_KeyToLinkedListNodeMap.ContainsKey(key);
        }

        public void Remove(KEY key)
        {
            // Throws KeyNotFoundException if the key is absent.
            LinkedListNode<KeyValuePair<KEY, VALUE>> cacheNode = m_KeyToLinkedListNodeMap[key];
            Remove(cacheNode);
        }
        
        /// <summary>
        /// Clear raises no ItemRemoved events for the entries it drops.
        /// </summary>
        public void Clear()
        {
            m_KeyToLinkedListNodeMap.Clear();
            m_linkedListKeyValuePairs.Clear();
        }

        #region Properties

        /// <summary>
        /// Reading through the indexer also updates recency, because it calls Get.
        /// </summary>
        public VALUE this[KEY key]
        {
            get { return Get(key); }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Drops the key from both structures and then reports the removed key and value to
        /// ItemRemoved subscribers.
        /// </summary>
        private void Remove(LinkedListNode<KeyValuePair<KEY, VALUE>> node)
        {
            KeyToLinkedListNodeMap.Remove(node.Value.Key);
            LinkedListKeyValuePairs.Remove(node);

            OnItemRemoved(node.Value.Key, node.Value.Value); 
        }

        #endregion

        #region Events

        private void OnItemAdded(KEY key, VALUE value)
        {
            if (ItemAdded != null)
            {
                ItemAdded(key, value);
            }
        }

        private void OnItemRemoved(KEY key, VALUE value)
        {
            if (ItemRemoved != null)
            {
                ItemRemoved(key, value);
            }
        }

        #endregion

        #region Private Properties

        private IDictionary<KEY, LinkedListNode<KeyValuePair<KEY, VALUE>>> KeyToLinkedListNodeMap
        {
            get { return m_KeyToLinkedListNodeMap; }
        }

        private LinkedList<KeyValuePair<KEY, VALUE>> LinkedListKeyValuePairs
        {
            get { return m_linkedListKeyValuePairs; }
        }

        private int Capacity
        {
            get { return m_capacity; }
        }

        private int Size
        {
            get { return m_linkedListKeyValuePairs.Count; }
        }

        #endregion

        #region IEnumerable<KeyValuePair<KEY,VALUE>> Members

        /// <summary>
        /// Enumerates from least to most recently used; calling Get, Add or Remove during
        /// enumeration changes the list, and the list's enumerator then throws
        /// InvalidOperationException.
        /// </summary>
        public IEnumerator<KeyValuePair<KEY, VALUE>> GetEnumerator()
        {
            return m_linkedListKeyValuePairs.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region Delegates

        public delegate void ItemAddedDelegate(KEY key, VALUE value);
        public delegate void ItemRemovedDelegate(KEY key, VALUE value);

        #endregion
    }

}
