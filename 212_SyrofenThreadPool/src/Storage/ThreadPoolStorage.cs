using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Syrofen.ThreadPool.Domain;

namespace Syrofen.ThreadPool.Storage
{
    /// <summary>
    /// Single queue shared by all workers; every read and write of the list happens under
    /// m_listLock, and Dequeue blocks until a valid item is available.
    /// </summary>
    class ThreadPoolStorage<STORAGEITEM, ITEMTYPE> : IThreadPoolStorage<STORAGEITEM, ITEMTYPE>
        where STORAGEITEM : IThreadPoolStorageItem<ITEMTYPE>
    {
        public ThreadPoolStorage() 
        { 
            m_LinkedListStorageItems = new LinkedList<STORAGEITEM>(); 
            m_listLock = new Object();
        }

        public void Enqueue( IList<STORAGEITEM> JobItems )
        {
            Enqueue(JobItems, true);
        }

        public void Enqueue(IList<STORAGEITEM> JobItems, bool shouldInvalideExistingItems )
        {
            lock (m_listLock)
            {
                IList<STORAGEITEM> itemsToEnqueue = null;

                if (shouldInvalideExistingItems)
                {
                    // Keyed by Item; when two queued entries share an Item, only the earliest one
                    // is kept here.
                    IDictionary<ITEMTYPE, STORAGEITEM> itemsInvalidated = new Dictionary<ITEMTYPE,STORAGEITEM>(LinkedListStorageItems.Count);

                    //invalidate all existing items except the items we want to re-enqueue
                    foreach (STORAGEITEM existingItem in LinkedListStorageItems)
                    {
                        // Every pending entry is marked invalid first; entries matched by the new
                        // batch are re-validated below, the rest stay in the list and are skipped
                        // by Dequeue.
                        existingItem.IsValid = false;
                        if (!itemsInvalidated.ContainsKey(existingItem.Item))
                        {
                            itemsInvalidated.Add(existingItem.Item, existingItem);
                        }
                    }

                    //double jobs should be a rare scenario so this allocation should be infrequent, in the event that double jobs are a common senario, this allocation will
                    //need to be relocated to the outside of the lock. This double job check allows us to lock on a reduce set of items from the dequeue
                    itemsToEnqueue = new List<STORAGEITEM>(JobItems.Count);

                    //lets try to not re-enqueue something thats already in the queue
                    foreach (STORAGEITEM newItem in JobItems)
                    {
                        if (itemsInvalidated.ContainsKey(newItem.Item))
                        {
                            // The waiting entry keeps its place in the queue, so a repeated job is
                            // not moved to the back or added twice.
                            STORAGEITEM thisItem = itemsInvalidated[newItem.Item];
                            thisItem.IsValid = true;
                        }
                        else
                        {
                            itemsToEnqueue.Add(newItem);
                        }
                    }
                }
                else
                {
                    // Retry path: the list is appended as given, with no duplicate check and no
                    // change to pending entries.
                    itemsToEnqueue = JobItems;
                }

                foreach(STORAGEITEM item in itemsToEnqueue)
                {
                    LinkedListStorageItems.AddLast(item);
                }

                // Wakes every thread blocked in Dequeue; each rechecks the count under the lock,
                // so extra wakeups only cost a loop.
                Monitor.PulseAll(m_listLock);
            }
        }

        public STORAGEITEM Dequeue()
        {
            lock (m_listLock)
            {
                STORAGEITEM itemToReturn = default(STORAGEITEM);
                bool isValidItemFound = false;
                while (isValidItemFound == false)
                {
                    // A loop rather than an if, because another woken worker may have emptied the
                    // list before this one reacquires the lock.
                    while (LinkedListStorageItems.Count <= 0)
                    {
                        Monitor.Wait(m_listLock);
                    }

                    LinkedListNode<STORAGEITEM> nodeDeque = LinkedListStorageItems.First;
                    // Invalid entries are removed here too, so they are discarded rather than
                    // returned; the outer loop then waits for the next one.
                    LinkedListStorageItems.RemoveFirst(); //remove here before we lose the pointer to the first node

                    if (nodeDeque.Value.IsValid)
                    {
                        itemToReturn = nodeDeque.Value;
                        isValidItemFound = true;
                    }
                }

                return itemToReturn;
            }
        }

        private LinkedList<STORAGEITEM> LinkedListStorageItems
        {
            get { return m_LinkedListStorageItems; }
        }

        private LinkedList<STORAGEITEM> m_LinkedListStorageItems;
        private Object m_listLock;
    }
}
