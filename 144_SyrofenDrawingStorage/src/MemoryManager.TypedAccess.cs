/*
 * Typed access to native memory blocks named by integer handles, done by the native manager behind
 * m_memoryManager. Item counts and indices of a struct type become byte sizes and offsets through
 * Unsafe.SizeOf. Each method holds the monitor of this instance around its native call, so these
 * calls on one instance run one at a time.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Syrofen.DrawingStorage
{
    /// <summary>
    /// The typed half of the manager: item counts and indices of TType become byte sizes and
    /// offsets in the native blocks, and items are read and written in their own memory layout.
    /// </summary>
    public sealed partial class MemoryManager
    {
        /// <summary>
        /// The byte size is count times the item size; for example, 10 items of a 12-byte struct
        /// ask for 120 bytes. The returned handle is what the other methods take.
        /// </summary>
        public unsafe int Allocate<TType>(int count) where TType : struct
        {
            Monitor.Enter(this);
            try
            {
                return this.m_memoryManager->Allocate(count * Unsafe.SizeOf<TType>());
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Resizes the block of handle to count items of TType. The caller keeps the same handle,
        /// and each access fetches the block's pointer again from it.
        /// </summary>
        public unsafe void Reallocate<TType>(int handle, int count) where TType : struct
        {
            Monitor.Enter(this);
            try
            {
                this.m_memoryManager->Reallocate(handle, count * Unsafe.SizeOf<TType>());
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        public unsafe TType GetAt<TType>(int handle, int index) where TType : struct
        {
            Monitor.Enter(this);
            try
            {
                byte* memory = this.m_memoryManager->GetPointer(handle);
                // The index is widened to long before it is multiplied, so the offset is worked
                // out in 64 bits; index 3 of an 8-byte struct is read at base + 24.
                return Unsafe.Read<TType>(memory + (long)index * Unsafe.SizeOf<TType>());
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        public unsafe void WriteAt<TType>(TType item, int index, int handle) where TType : struct
        {
            Monitor.Enter(this);
            try
            {
                byte* memory = this.m_memoryManager->GetPointer(handle);
                Unsafe.Write(memory + (long)index * Unsafe.SizeOf<TType>(), item);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        public unsafe void WriteArrayAt<TType>(TType[] items, int count, int index, int handle) where TType : struct
        {
            Monitor.Enter(this);
            try
            {
                int size = Unsafe.SizeOf<TType>();
                // The start pointer is at slot index, and items[i] goes to slot index + i. A count
                // above items.Length throws IndexOutOfRangeException after the earlier items are
                // written.
                byte* memory = this.m_memoryManager->GetPointer(handle) + (long)index * size;
                for (int i = 0; i < count; ++i)
                {
                    Unsafe.Write(memory + (long)i * size, items[i]);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        public unsafe void Copy<TType>(int handle, int destinationIndex, int sourceIndex, int count) where TType : struct
        {
            // A zero or negative count returns before the lock is taken.
            if (count <= 0)
            {
                return;
            }

            Monitor.Enter(this);
            try
            {
                int size = Unsafe.SizeOf<TType>();
                byte* memory = this.m_memoryManager->GetPointer(handle);
                // Copying 2 items of 4 bytes from index 1 to index 0 moves bytes 4..11 onto bytes
                // 0..7. byteCount is passed both as the destination size and as the length.
                long byteCount = (long)count * size;
                // Buffer.MemoryCopy moves overlapping ranges as memmove does.
                Buffer.MemoryCopy(memory + (long)sourceIndex * size,
                                  memory + (long)destinationIndex * size,
                                  byteCount,
                                  byteCount);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }
}
