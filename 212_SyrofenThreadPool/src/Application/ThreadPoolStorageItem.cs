/*
 * Wraps a job value with a validity flag that starts true; the storage clears it so stale queued
 * entries are skipped when dequeued.
 */
using Syrofen.ThreadPool.Domain;

namespace Syrofen.ThreadPool.Application
{
    public class ThreadPoolStorageItem<ITEMTYPE> : IThreadPoolStorageItem<ITEMTYPE>
    {
        public ThreadPoolStorageItem(ITEMTYPE item) { m_item = item; m_isValid = true; }

        public bool IsValid { get { return m_isValid; } set { m_isValid = value; } }

        public ITEMTYPE Item
        {
            get { return m_item; }
        }

        private bool m_isValid;
        private ITEMTYPE m_item;
    }
}
