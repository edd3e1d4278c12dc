/*
 * A thread-safe least-recently-used cache of tiles keyed by tile metadata. A dictionary maps each
 * key to a node in a doubly linked list bounded by two sentinel nodes: the least recently used
 * node sits just after the head and the most recently used just before the tail. AddTile evicts
 * from the head end when full, and GetTile moves a node to the tail end. Clear stores a timestamp,
 * and AddTile drops any tile whose request time is earlier, so downloads already in progress
 * cannot refill a cleared cache. Every public member takes the same lock.
 */
using System;
using System.Collections.Generic;
using Syrofen.Maps.Domain;
using Syrofen.Maps.Support;

namespace Syrofen.Maps.Application
{

    // This class is thread-safe
    class VirtualMapsTileCacheManager : IVirtualMapsTileCacheManager, IDisposable
    {
        #region Fields

        /// <summary>
        /// Gives direct access to a key's node, so a lookup and an unlink need no walk through the
        /// list.
        /// </summary>
        private IDictionary<IVirtualTileMetadata, ListNode> m_virtualTileMetaDataToListNodeMap;
        /// <summary>
        /// Sentinel that holds no tile; its Next is the least recently used entry, or the tail when
        /// the cache is empty.
        /// </summary>
        private ListNode m_listHeadTrack;
        /// <summary>
        /// Sentinel that holds no tile; its Previous is the most recently used entry.
        /// </summary>
        private ListNode m_listTailTrack;
        private object m_lock;
        private int m_capacity;
        private int m_size;
        /// <summary>
        /// Clock ticks taken at construction or at the last Clear; AddTile compares request times
        /// against this value.
        /// </summary>
        private long m_cacheTicksSinceLastClear;

        #endregion

        public VirtualMapsTileCacheManager(int capacity)
        {
            m_capacity = capacity;
            m_lock = new object();

            m_listHeadTrack = new ListNode(null, null);
            m_listTailTrack = new ListNode(null, null);
            m_size = 0;
            m_cacheTicksSinceLastClear = VirtualMapsCacheLibrary.GetNumberOfTicksForCache();

            // Linking the two sentinels forms the empty list, and every real node then always sits
            // between two nodes, so the unlink and append helpers need no null checks.
            m_listHeadTrack.Next = m_listTailTrack;
            m_listTailTrack.Previous = m_listHeadTrack;
        }

        public void AddTile(IVirtualTileMetadata virtualTileMetadata, long requestTimeTicks, IVirtualTile virtualTile)
        {
            lock (Lock)
            {
                // Example: Clear runs at tick 1000 and a tile requested at tick 900 arrives later,
                // so it is dropped rather than cached.
                if (CacheTicksSinceLastClear > requestTimeTicks)
                {
                    return;
                }

                // For a duplicate key the existing node keeps both its tile and its place in the
                // recency order, and the new tile is discarded.
                if (VirtualTileMetaDataToListNodeMap.ContainsKey(virtualTileMetadata))
                {
                    return;
                }

                // With capacity 2, adding A and B, reading A and then adding C evicts B, because
                // the order is then B, A.
                if (Size == Capacity)
                {
                    VirtualTileMetaDataToListNodeMap.Remove(ListHead.Next.Key);
                    RemoveFromList(ListHead.Next);

                    --Size;
                }

                ListNode newNode = new ListNode(virtualTileMetadata, virtualTile);

                VirtualTileMetaDataToListNodeMap.Add(virtualTileMetadata, newNode);
                AddToLastInList(newNode);

                ++Size;
            }
        }

        public IVirtualTile GetTile(IVirtualTileMetadata virtualTileMetadata)
        {
            lock (Lock)
            {
                
                // The dictionary indexer throws KeyNotFoundException for an absent key, so callers
                // check Exists first.
                ListNode currentNode = VirtualTileMetaDataToListNodeMap[virtualTileMetadata];

                // Moving the node to the tail end marks it as most recently used.
                RemoveFromList(currentNode);
                AddToLastInList(currentNode);

                return currentNode.Value;

            }

        }

        public bool Exists(IVirtualTileMetadata virtualTileMetadata)
        {
            bool returnValue = false;

            lock (Lock)
            {
                returnValue = VirtualTileMetaDataToListNodeMap.ContainsKey(virtualTileMetadata);
            }

            return returnValue;
        }

        public void Clear()
        {
            lock (Lock)
            {
                // The timestamp is renewed first, so any tile requested before this Clear is
                // refused by AddTile afterwards.
                UpdateCacheTicksSinceLastClear();

                VirtualTileMetaDataToListNodeMap.Clear();

                // Relinking the sentinels drops every node from the list at once.
                ListHead.Next = ListTail;
                ListHead.Previous = null;

                ListTail.Previous = ListHead;
                ListTail.Next = null;

                Size = 0;
            }
        }

        public void Dispose()
        {
            Clear();
        }

        /// <summary>
        /// Only the neighbours are relinked; the node keeps its own stale pointers until
        /// AddToLastInList overwrites them.
        /// </summary>
        private void RemoveFromList(ListNode node)
        {
            node.Previous.Next = node.Next;
            node.Next.Previous = node.Previous;
        }

        /// <summary>
        /// Inserts just before the tail sentinel, which is the most recently used position.
        /// </summary>
        private void AddToLastInList(ListNode node)
        {
            node.Next = ListTail;
            node.Previous = ListTail.Previous;

            ListTail.Previous.Next = node;
            ListTail.Previous = node;
        }

        private void UpdateCacheTicksSinceLastClear()
        {
           m_cacheTicksSinceLastClear = VirtualMapsCacheLibrary.GetNumberOfTicksForCache();
        }

        #region Private Properties

        private IDictionary<IVirtualTileMetadata, ListNode> VirtualTileMetaDataToListNodeMap
        {
            get
            {
                if (m_virtualTileMetaDataToListNodeMap == null)
                {
                    // Created on first use, with the capacity as its initial size.
                    m_virtualTileMetaDataToListNodeMap = new Dictionary<IVirtualTileMetadata, ListNode>(m_capacity);
                }

                return m_virtualTileMetaDataToListNodeMap;
            }
        }

        private object Lock
        {
            get { return m_lock; }
        }

        private int Size
        {
            get { return m_size; }
            set { m_size = value; }
        }

        private int Capacity
        {
            get { return m_capacity; }
        }

        private ListNode ListHead
        {
            get { return m_listHeadTrack; }
        }

        private ListNode ListTail
        {
            get { return m_listTailTrack; }
        }

        private long CacheTicksSinceLastClear
        {
            get { return m_cacheTicksSinceLastClear;  }
        }
        #endregion

    }

    /// <summary>
    /// A list entry that stores its key as well as its tile, so eviction from the list can also
    /// remove the dictionary entry; the sentinels carry a null key and value.
    /// </summary>
    class ListNode
    {
        #region Fields

        private IVirtualTileMetadata m_key;
        private IVirtualTile m_value;
        private ListNode m_previous;
        private ListNode m_next;

        #endregion

        public ListNode(IVirtualTileMetadata key, IVirtualTile value)
        {
            m_key = key;
            m_value = value;
            m_previous = null;
            m_next = null;
        }


        public IVirtualTileMetadata Key
        {
            get { return m_key; }
        }

        public IVirtualTile Value
        {
            get { return m_value; }
        }

        public ListNode Previous
        {
            get { return m_previous; }
            set { m_previous = value; }
        }

        public ListNode Next
        {
            get { return m_next; }
            set { m_next = value; }
        }
    }
}
