/*
 * A thread-pool job item that carries, along with the item, the clock ticks at which it was
 * requested.
 */
using Syrofen.ThreadPool.Application;

namespace Syrofen.Maps.Domain
{
    public class VirtualMapsThreadPoolStorageItem<ITEMTYPE> : ThreadPoolStorageItem<ITEMTYPE>, IVirtualMapsThreadPoolStorageItem<ITEMTYPE>
    {

        public VirtualMapsThreadPoolStorageItem(ITEMTYPE item, long requestTimeTicks)
            : base(item)
        {
            m_requestTimeTicks = requestTimeTicks;
        }

        #region Properties

        public long RequestTimeTicks
        {
            get { return m_requestTimeTicks; }
        }

        private long m_requestTimeTicks;

        #endregion
    }
}
