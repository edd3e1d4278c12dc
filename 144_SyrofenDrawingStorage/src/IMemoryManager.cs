using System;

namespace Syrofen.DrawingStorage
{
    /// <summary>
    /// The allocations that <see cref="Syrofen.DrawingStorage.GenericMemoryCollection{TType}"/>
    /// keeps through <see cref="Syrofen.DrawingStorage.MemoryManager.Current"/>. Each allocation is
    /// known by a handle; item indices count items of TType, not bytes.
    /// </summary>
    public interface IMemoryManager
    {
        /// <summary>
        /// Allocates room for count items and returns the handle of the allocation.
        /// </summary>
        int Allocate<TType>(int count) where TType : struct;

        /// <summary>
        /// Resizes the allocation to room for count items, keeping the items that still fit.
        /// </summary>
        void Reallocate<TType>(int handle, int count) where TType : struct;

        void Free(int handle);

        IntPtr GetPointer(int handle);

        int GetSizeAllocated(int handle);

        TType GetAt<TType>(int handle, int index) where TType : struct;

        void WriteAt<TType>(TType item, int index, int handle) where TType : struct;

        /// <summary>
        /// Writes the first count items of the array from index on.
        /// </summary>
        void WriteArrayAt<TType>(TType[] items, int count, int index, int handle) where TType : struct;

        /// <summary>
        /// Moves count items from sourceIndex to destinationIndex; the ranges may overlap.
        /// </summary>
        void Copy<TType>(int handle, int destinationIndex, int sourceIndex, int count) where TType : struct;
    }
}
