using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Syrofen.DrawingStorage
{
    /// <summary>
    /// Manages elementary memory allocations made in 
    /// <see cref="Syrofen.DrawingStorage.GenericMemoryCollection{TType}"/>
    /// </summary>
    public sealed partial class MemoryManager
        : IMemoryManager, IDisposable
	{
        /// <summary>
        /// One instance for the whole process, created with the type; every collection shares it.
        /// </summary>
        static MemoryManager m_heapManager = new MemoryManager();
        private unsafe CMemoryManager* m_memoryManager;

        /// <summary>
        /// If Module1.vz throws, the block from Module1.@new is deleted in the finally and the
        /// exception propagates. If Module1.@new returns null, the native pointer stays null.
        /// </summary>
        private unsafe MemoryManager()
        {
            // A single MemoryManager instance manager the C++ MemoryManager.
            CMemoryManager* pMemoryManager = (CMemoryManager*)Module1.@new(16ul);
            CMemoryManager* pConstructed;
            bool constructed = false;
            try
            {
                pConstructed = (null != pMemoryManager)
                    ? Module1.vz(pMemoryManager)
                    : null;
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    Module1.delete(pMemoryManager);
                }
            }
            m_memoryManager = pConstructed;
        }

        /// <summary>
        /// A single MemoryManager instance manager the C++ MemoryManager.
        /// If the C++ MemoryManager could not be instantated, null is returned.
        /// </summary>
        public static unsafe IMemoryManager Current
        {
            get
            {
                // Callers must allow for null here. This happens when construction produced no
                // native manager, or after Dispose.
                if (null == m_heapManager.m_memoryManager)
                {
                    return null;
                }

                return m_heapManager;
            }
        }

        /// <summary>
        /// Returns the actual in-memory address of the memory allocated
        /// for the handle.
        /// </summary>
        /// <param name="handle">
        /// Unique identification number for a memory allocation
        /// </param>
        /// <returns>
        /// The actual in-memory address for the handle's memory allocation
        /// </returns>
        public unsafe IntPtr GetPointer(int handle)
        {
            // Every native call locks this shared instance, so callers on different threads never
            // reach the native manager at the same time. Monitor.Enter comes before try, so Exit
            // runs only if the lock was taken.
            Monitor.Enter(this);
            try
            {
                IntPtr o = (IntPtr)Module1.wf(this.m_memoryManager, handle);
                return o;
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Frees the memory associated with handle, handle and its memory
        /// can no longer be used.
        /// </summary>
        /// <param name="handle"></param>
        public unsafe void Free(int handle)
        {
            Monitor.Enter(this);
            try
            {
                Module1.we(this.m_memoryManager, handle);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Frees all memory associated with all outstanding handles.  The
        /// handles and their memory can no longer be used.
        /// </summary>
		public unsafe void FreeAll()
        {
            Monitor.Enter(this);
            try
            {
                Module1.wi(this.m_memoryManager);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Returns the actual size of memory allocated for the handle.  The
        /// allocated size may be greater than
        /// the requested size due to how memory manager allocates its memory.
        /// </summary>
        /// <param name="handle"></param>
        /// <returns>Returns the actual size of memory allocated for the handle</returns>
		public unsafe int GetSizeAllocated(int handle)
		{
            // The result is stored before the finally, so the lock is released before returning.
            int result;
            Monitor.Enter(this);
			try
			{
				result = Module1.wj(this.m_memoryManager, handle);
			}
			finally
			{
				Monitor.Exit(this);
			}
            return result;
		}

        /// <summary>
        /// Returns the total number of bytes currently allocated.
        /// <see cref="Syrofen.DrawingStorage.MemoryManager.GetSizeAllocated"/>
        /// </summary>
        /// <returns>
        /// Returns the total number of bytes currently allocated.
        /// </returns>
		public unsafe int AllocatedByteCount()
		{
            int result;
            Monitor.Enter(this);
			try
			{
				result = Module1.wh(this.m_memoryManager);
			}
            finally
            {
                Monitor.Exit(this);
            }

            return result;
		}

        /// <summary>
        /// Disposing the shared instance makes Current null for every collection from then on.
        /// </summary>
        unsafe void ReleaseResources()
        {
            CMemoryManager* pMemoryManager = this.m_memoryManager;

            if (null != pMemoryManager)
            {
                Module1.vy(pMemoryManager, 1);
            }

            // Nulling the pointer makes a second release skip the native call.
            this.m_memoryManager = null;
        }

        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ReleaseResources();
                GC.SuppressFinalize(this);
            }
            else
            {
                // Both branches release the native manager; only the disposing branch suppresses
                // finalization.
                this.ReleaseResources();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
		}
	}
}
