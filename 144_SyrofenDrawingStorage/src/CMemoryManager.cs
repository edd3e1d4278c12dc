using System;
using System.Runtime.InteropServices;

namespace Syrofen.DrawingStorage
{
    /// <summary>
    /// The native memory manager behind <see cref="Syrofen.DrawingStorage.MemoryManager"/>: a table
    /// of allocation handles, each owning one block of unmanaged memory. It lives in unmanaged
    /// memory itself (16 bytes from Module1.@new), so it holds no managed references. A handle is
    /// its slot in the table plus one; 0 is never a handle. Blocks are handed out in whole units of
    /// BLOCK_GRANULARITY bytes, at least one unit, so a block may be larger than was asked for.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal unsafe struct CMemoryManager
    {
        [StructLayout(LayoutKind.Sequential)]
        struct Block
        {
            public byte* Memory;
            public int Size;
        }

        Block* m_blocks;
        int m_blockCount;
        int m_allocatedByteCount;

        const int BLOCK_GRANULARITY = 64;
        const int INITIAL_BLOCK_COUNT = 64;

        public void Construct()
        {
            m_blocks = null;
            m_blockCount = 0;
            m_allocatedByteCount = 0;
        }

        public void Destruct()
        {
            FreeAll();

            if (null != m_blocks)
            {
                Marshal.FreeHGlobal((IntPtr)m_blocks);
                m_blocks = null;
            }
            m_blockCount = 0;
        }

        public int Allocate(int byteCount)
        {
            int slot = 0;
            while (slot < m_blockCount && null != m_blocks[slot].Memory)
            {
                ++slot;
            }

            if (slot == m_blockCount)
            {
                int newCount = (0 == m_blockCount) ? INITIAL_BLOCK_COUNT : m_blockCount * 2;
                int tableBytes = newCount * sizeof(Block);
                m_blocks = (null == m_blocks)
                    ? (Block*)Marshal.AllocHGlobal(tableBytes)
                    : (Block*)Marshal.ReAllocHGlobal((IntPtr)m_blocks, (IntPtr)tableBytes);
                for (int i = m_blockCount; i < newCount; ++i)
                {
                    m_blocks[i].Memory = null;
                    m_blocks[i].Size = 0;
                }
                m_blockCount = newCount;
            }

            int size = RoundedSize(byteCount);
            m_blocks[slot].Memory = (byte*)Marshal.AllocHGlobal(size);
            m_blocks[slot].Size = size;
            m_allocatedByteCount += size;

            return slot + 1;
        }

        /// <summary>
        /// Keeps the bytes that still fit; an unknown handle is left alone.
        /// </summary>
        public void Reallocate(int handle, int byteCount)
        {
            Block* block = Find(handle);
            if (null == block)
            {
                return;
            }

            int size = RoundedSize(byteCount);
            if (size != block->Size)
            {
                block->Memory = (byte*)Marshal.ReAllocHGlobal((IntPtr)block->Memory, (IntPtr)size);
                m_allocatedByteCount += size - block->Size;
                block->Size = size;
            }
        }

        public void Free(int handle)
        {
            Block* block = Find(handle);
            if (null != block)
            {
                Marshal.FreeHGlobal((IntPtr)block->Memory);
                m_allocatedByteCount -= block->Size;
                block->Memory = null;
                block->Size = 0;
            }
        }

        public void FreeAll()
        {
            for (int i = 0; i < m_blockCount; ++i)
            {
                if (null != m_blocks[i].Memory)
                {
                    Free(i + 1);
                }
            }
        }

        /// <summary>
        /// Null for an unknown or freed handle.
        /// </summary>
        public byte* GetPointer(int handle)
        {
            Block* block = Find(handle);
            return (null == block) ? null : block->Memory;
        }

        /// <summary>
        /// 0 for an unknown or freed handle.
        /// </summary>
        public int GetSizeAllocated(int handle)
        {
            Block* block = Find(handle);
            return (null == block) ? 0 : block->Size;
        }

        public int AllocatedByteCount()
        {
            return m_allocatedByteCount;
        }

        Block* Find(int handle)
        {
            if (handle < 1 || handle > m_blockCount || null == m_blocks[handle - 1].Memory)
            {
                return null;
            }
            return &m_blocks[handle - 1];
        }

        static int RoundedSize(int byteCount)
        {
            int units = (Math.Max(byteCount, 1) + BLOCK_GRANULARITY - 1) / BLOCK_GRANULARITY;
            return units * BLOCK_GRANULARITY;
        }
    }
}
