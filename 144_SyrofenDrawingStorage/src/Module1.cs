using System;
using System.Runtime.InteropServices;

namespace Syrofen.DrawingStorage
{
    /// <summary>
    /// The native functions that <see cref="Syrofen.DrawingStorage.MemoryManager"/> calls on its
    /// <see cref="Syrofen.DrawingStorage.CMemoryManager"/>: the C++ operators new and delete, the
    /// manager's constructor (vz) and deleting destructor (vy), and its members.
    /// </summary>
    internal static unsafe class Module1
    {
        internal static void* @new(ulong size)
        {
            return Marshal.AllocHGlobal((IntPtr)(long)size).ToPointer();
        }

        internal static void delete(void* pointer)
        {
            if (null != pointer)
            {
                Marshal.FreeHGlobal((IntPtr)pointer);
            }
        }

        internal static CMemoryManager* vz(CMemoryManager* memoryManager)
        {
            memoryManager->Construct();
            return memoryManager;
        }

        /// <summary>
        /// Destroys the manager, freeing every block, and deletes its own memory when bit 1 of
        /// flags is set.
        /// </summary>
        internal static void* vy(CMemoryManager* memoryManager, uint flags)
        {
            memoryManager->Destruct();
            if (0 != (flags & 1))
            {
                delete(memoryManager);
            }
            return memoryManager;
        }

        internal static void* wf(CMemoryManager* memoryManager, int handle)
        {
            return memoryManager->GetPointer(handle);
        }

        internal static void we(CMemoryManager* memoryManager, int handle)
        {
            memoryManager->Free(handle);
        }

        internal static void wi(CMemoryManager* memoryManager)
        {
            memoryManager->FreeAll();
        }

        internal static int wj(CMemoryManager* memoryManager, int handle)
        {
            return memoryManager->GetSizeAllocated(handle);
        }

        internal static int wh(CMemoryManager* memoryManager)
        {
            return memoryManager->AllocatedByteCount();
        }
    }
}
