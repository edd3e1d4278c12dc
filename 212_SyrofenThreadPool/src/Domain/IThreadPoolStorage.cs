/*
 * Contracts for a thread pool's job store: each item pairs a settable validity flag with its
 * payload, items are enqueued in lists and dequeued one at a time.
 */
using System.Collections.Generic;

namespace Syrofen.ThreadPool.Domain
{
    public interface IThreadPoolStorageItem<ITEMTYPE>
    {
        bool IsValid { get; set; }
        ITEMTYPE Item { get; }
    }

    public interface IThreadPoolStorage<STORAGEITEM, ITEMTYPE>
        where STORAGEITEM : IThreadPoolStorageItem<ITEMTYPE>
    {
        void Enqueue(IList<STORAGEITEM> JobItems);
        void Enqueue(IList<STORAGEITEM> JobItems, bool shouldInvalideExistingItems);
        STORAGEITEM Dequeue();
    }
}
