using Syrofen.ThreadPool.Domain;

namespace Syrofen.Maps.Domain
{
    /// <summary>
    /// Requests are kept in a dictionary, and RequestTimeTicks supplies the FIFO order that a
    /// dictionary does not keep.
    /// </summary>
    public interface IVirtualMapsThreadPoolStorageItem<ITEMTYPE> : IThreadPoolStorageItem<ITEMTYPE>
    {
        /// <summary>
        /// Gets the request time (to facilitate FIFO on dictionary) in ticks.
        /// </summary>
        long RequestTimeTicks { get; }
    }
}
