using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Syrofen.DrawingStorage
{
    /// <summary>
    /// Collection of generic type backed by unmanaged memory.
    /// WARNING: Do NOT USE for types that manage unmanaged resources.  File
    /// handles and other unmanaged resources will not be released when they go
    /// out of scope since this type is unmanaged.
    /// </summary>
    public sealed partial class GenericMemoryCollection<TType>
        : IDisposable
        where TType : struct
    {
        /// <summary>
        /// Starts with room for DEFAULT_CAPACITY (256) items, the same capacity Clear returns to.
        /// </summary>
        public GenericMemoryCollection()
        {
            this.Initialize(GenericMemoryCollection<TType>.DEFAULT_CAPACITY, null);
        }

        public GenericMemoryCollection(int initialCapacity)
        {
            this.Initialize(initialCapacity, null);
        }

        public GenericMemoryCollection(
            int initialCapacity,
            Syrofen.Support.Support.GenericGetOneObjectEventHandler<TType> readMethod)
        {
            Initialize(initialCapacity, readMethod);
        }

        /// <summary>
        /// Returns an unmutable reference to the item at [index]
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public TType this[int index]
        {
            // TType is a struct, so this returns a copy; changing the copy does not change the
            // stored item, and stores go through the setter.
            get
            {
                return MemoryManager.Current.GetAt<TType>(
                    this.m_handle,
                    index);
            }

            set
            {
                this.OnSet(index, value);
            }
        }

        /// <summary>
        /// Gets the number of items contained in the collection.
        /// </summary>
        /// <value></value>
        /// <returns>The number of items contained in the collection.</returns>
        public int Count
        {
            get
            {
                return this.m_count;
            }
        }

        /// <summary>
        /// Adds an item to the end of the collection.
        /// </summary>
        /// <param name="item">The item to be added.</param>
        /// <returns>The index where the new item was added.</returns>
        public int Add(TType item)
        {
            // Appending means inserting at Count, so the returned index is the new item's
            // position, which is Count minus one afterwards.
            int index = this.m_count;
            OnInsert(index, item);

            return index;
        }

        /// <summary>
        /// Inserts an item into the collection at a given index.
        /// </summary>
        /// <param name="index">The index at which the item should be
        /// inserted.</param>
        /// <param name="item">Item to be inserted.</param>
        public void Insert(int index, TType item)
        {
            OnInsert(index, item);
        }

        /// <summary>
        /// Inserts the given values into the collection starting at index
        /// </summary>
        /// <param name="index">The index at which the items should be
        /// inserted</param>
        /// <param name="values">Items to be inserted</param>
        public void InsertRange(
            int index,
            TType[] values)
        {
            OnInsertRange(index, values);
        }

        /// <summary>
        /// Removes the item at the given index.
        /// </summary>
        /// <param name="index">The index of the item to be removed.</param>
        public void RemoveAt(int index)
        {
            OnRemove(index);
        }

        /// <summary>
        /// Removes a collection of indices from the collection
        /// </summary>
        /// <param name="indices">
        /// The collection of indices
        /// </param>
        /// <param name="areIndicesSorted"></param>
        /// <remarks>
        /// If you know that the incoming collection contains indices in ascending order
        /// sort order, pass in true for areIndicesSorted.
        /// </remarks>
		public void RemoveAtIndices(
            int[] indices,
            bool areIndicesSorted)
        {
            OnRemoveIndices(indices, areIndicesSorted);
        }

        /// <summary>
        /// Removes "count" items beginning at start index.
        /// </summary>
        /// <param name="index">The start index.</param>
        /// <param name="count">The number of items to be removed.</param>
        public void RemoveRange(int index, int count)
        {
            OnRemoveRange(index, count);
        }

        /// <summary>
        /// Adds all the items in the given array to the collection.
        /// </summary>
        /// <param name="values">The items to be added.</param>
        /// <returns>The index where the last item was added.</returns>
        public int AddRange(TType[] values)
        {
            // An empty array leaves the memory untouched. The value returned is Count after the
            // append.
            int count = values.Length;

            if (count > 0)
            {
                OnInsertRange(this.m_count, values);
            }

            return this.m_count;
        }

        /// <summary>
        /// Adds the given item the the collection "count" times.
        /// </summary>
        /// <param name="item">The item to be inserted.</param>
        /// <param name="count">The number of times the item should be
        /// added.</param>
        /// <returns>The index where the last item was added.</returns>
        public int AddRange(TType item, int count)
        {
            // The items are gathered into one array so the batch insert grows the memory at most
            // once. A count of zero adds nothing; a negative count throws when the array is
            // created.
            TType[] items = new TType[count];

            for (int i = 0; i < count; i++)
            {
                items[i] = item;
            }

            return this.AddRange(items);
        }

        /// <summary>
        /// Releases the resources allocated by the collection.
        /// </summary>
        public void TrimToSize()
        {
            OnTrimToSize();
        }

        /// <summary>
        /// Clears, and frees the associated memory of, the collection.
        /// </summary>
        public void Clear()
        {
            //free the memory
            MemoryManager.Current.Free(this.m_handle);

            //allocate minimal size
            this.m_handle = MemoryManager.Current.Allocate<TType>(
                GenericMemoryCollection<TType>.DEFAULT_CAPACITY);

            // Clear gives the collection a new handle, so an address taken from GetPointer before
            // Clear points into memory that has been freed.
            this.m_count = 0;
        }

        /// <summary>
        /// Only the first Count items at this address belong to the collection; the rest is spare
        /// capacity.
        /// </summary>
        public IntPtr GetPointer()
        {
            return MemoryManager.Current.GetPointer(this.m_handle);
        }

        public int GetTotalAllocatedByteCount()
        {
            return MemoryManager.Current.GetSizeAllocated(m_handle);
        }

        public int GetUsedByteCount()
        {
            // Counts only live items, never spare capacity. For example, a 12-byte struct with 10
            // items gives 120 bytes.
            return m_sizeOfType * this.m_count;
        }

        protected void OnInsert(int index, TType item)
        {
            // Capacity is in items, worked out from the bytes actually allocated, which may be
            // more than was requested.
            int size = MemoryManager.Current.GetSizeAllocated(this.m_handle) /
                       this.m_sizeOfType;

            //reallocate twice the size when more emlemens are added, when
            //capacity is pasted, to avoud too frequents memory allocations
            if (this.m_count + 1 > size)
            {
                // The memory grows only when one more item would not fit, and then it doubles, for
                // example from 256 to 512 items. It must grow before the shift below, which writes
                // one slot past the current Count.
                MemoryManager.Current.Reallocate<TType>(this.m_handle, Math.Max(size * 2, this.m_count + 1));
            }

            int top = this.m_count;

            //move everything ellow index from the top to bottom, to make place
            //for our element insertion
            MemoryManager.Current.Copy<TType>(this.m_handle, index + 1, index, top - index);

            // The slot at index is free only after the shift above. When index equals Count, the
            // shift moves nothing.
            MemoryManager.Current.WriteAt<TType>(item, index, this.m_handle);
            ++this.m_count;
        }

        protected void OnInsertRange(int index, TType[] items)
        {
            int size = MemoryManager.Current.GetSizeAllocated(this.m_handle) /
                       this.m_sizeOfType;
            int itemCount = items.Length;

            // Growth must come before the shift and the write. For example, with 256 items in 256
            // slots, inserting 10 at index 256 asks for 10 + 256 + 256 + 100 = 622 items.
            if (this.m_count + itemCount > size)
            {
                MemoryManager.Current.Reallocate<TType>(this.m_handle, itemCount + size + index + 100);
            }

            int top = this.m_count;

            // The tail moves up by the batch length, starting at index, so the batch can be
            // written into the gap.
            MemoryManager.Current.Copy<TType>(this.m_handle, items.Length + index, index, top - index);
            MemoryManager.Current.WriteArrayAt<TType>(items, items.Length, index, this.m_handle);

            this.m_count += items.Length;
        }

        protected void OnRemove(int index)
        {
            // A negative index, or one at or past Count, is ignored without an error.
            if (index >= 0)
            {
                int itemCount = this.m_count;

                if (index < itemCount)
                {
                    // Removing the last item needs no copy; dropping Count is enough.
                    if (index < itemCount - 1)
                    {
                        int destination = itemCount;

                        // This moves the tail down over the removed slot. For example, with Count
                        // 5, removing index 1 copies 3 items from 2 to 1.
                        MemoryManager.Current.Copy<TType>(this.m_handle, index, index + 1, destination - index - 1);
                    }

                    --this.m_count;
                }
            }
        }

        protected void OnRemoveIndices(int[] indices, [MarshalAs(UnmanagedType.U1)] bool areIndicesSorted)
        {
            if (null != indices)
            {
                int indicesLength = indices.Length;
                if (indicesLength > 0)
                {
                    if (m_count > 0)
                    {
                        if (1 == indicesLength)
                        {
                            OnRemove(indices[0]);
                        }
                        else
                        {
                            // The sort works on a clone, so the caller's array is never reordered.
                            if (false == areIndicesSorted)
                            {
                                // sort the indices so we know what order to remove in
                                indices = (int[])indices.Clone();
                                Array.Sort(indices);
                            }

                            // This walks the sorted indices and records each run of kept items
                            // between removed ones. Distance is the number of removed items just
                            // before that run.
                            int firstIndex = indices[0];
                            int distance = 1;
                            List<MovingIndexRange> movingIndexRanges = new List<MovingIndexRange>();
                            for (int i = 1; i < indices.Length; ++i)
                            {
                                int nextIndex = indices[i];
                                int diff = nextIndex - firstIndex;
                                // A duplicate index gives a diff of 0, so it adds nothing to
                                // distance.
                                if (diff <= 1)
                                {
                                    distance += diff;
                                    firstIndex = nextIndex;
                                }
                                else
                                {
                                    MovingIndexRange nextRange = new MovingIndexRange(firstIndex + 1);
                                    nextRange.StopIndex = nextIndex - 1;
                                    nextRange.Distance = distance;
                                    movingIndexRanges.Add(nextRange);

                                    distance = 1;
                                    firstIndex = nextIndex;
                                }
                            }
                            // This adds the kept items after the last removed index, if there are
                            // any.
                            if (firstIndex < m_count - 1)
                            {
                                MovingIndexRange lastRange = new MovingIndexRange(firstIndex + 1);
                                lastRange.StopIndex = m_count - 1;
                                lastRange.Distance = distance;
                                movingIndexRanges.Add(lastRange);
                            }

                            // No gaps, and the last index is the final item: the removed indices
                            // form one run at the end, so the Count can simply be cut.
                            if ((firstIndex == m_count - 1) && (movingIndexRanges.Count == 0))
                            {
                                if (indices.Length < m_count)
                                {
                                    // deleting at end of array
                                    m_count = indices[0];
                                }
                                else
                                {
                                    // deleting everything
                                    Clear();
                                }
                            }
                            else
                            {
                                // Each run moves down by all items removed before it. For example,
                                // removing 1, 2 and 5 with Count 8 moves the run at 3 to 1 and the
                                // run at 6 to 3, and Count becomes 7 + 1 - 3 = 5.
                                int distCount = 0;
                                for (int i = 0; i < movingIndexRanges.Count; ++i)
                                {
                                    MovingIndexRange mir = movingIndexRanges[i];
                                    if (mir.Count > 0 && (mir.Distance + distCount) > 0 && (mir.StartIndex - distCount - mir.Distance) >= 0 && mir.StopIndex < m_count)
                                    {
                                        MemoryManager.Current.Copy<TType>(m_handle,
                                                                     mir.StartIndex - distCount - mir.Distance,
                                                                     mir.StartIndex,
                                                                     mir.Count);
                                        distCount += mir.Distance;
                                    }
                                }
                                if (movingIndexRanges.Count > 0)
                                {
                                    m_count = movingIndexRanges[movingIndexRanges.Count - 1].StopIndex + 1 - distCount;
                                }
                            }
                        }
                    }
                }
            }
        }

        protected void OnRemoveRange(int index, int count)
        {
            if (index >= 0)
            {
                // For example, with Count 10, removing 3 items from index 2 copies 5 items from 5
                // to 2 and leaves Count at 7. A negative index, or a range past Count, is ignored.
                int bottom = index + count;
                int top = this.m_count;

                if (bottom <= top)
                {
                    // When the range reaches the end, no copy is needed.
                    if (bottom < top)
                    {
                        MemoryManager.Current.Copy<TType>(this.m_handle, index, bottom, top - index - count);
                    }

                    this.m_count -= count;
                }
            }
        }

        /// <summary>
        /// This overwrites in place and never changes Count.
        /// </summary>
        protected void OnSet(int index, TType newItem)
        {
            MemoryManager.Current.WriteAt<TType>(
                newItem,
                index,
                this.m_handle);
        }

        /// <summary>
        /// Reallocates the allocated size to exactly fit the existing
        /// number of items, so that unused space is deleted
        /// </summary>
        protected void OnTrimToSize()
        {
            // With Count 0, this asks for zero items.
            int count = this.m_count;
            MemoryManager.Current.Reallocate<TType>(this.m_handle, count);
        }

        void ReleaseResources()
        {
            // Current is null when the native manager is missing or has been released, so the free
            // is skipped then.
            if (MemoryManager.Current != null)
            {
                MemoryManager.Current.Free(this.m_handle);
            }
            // The handle and Count are zeroed whether or not the free ran.
            this.m_handle = 0;
            this.m_count = 0;
        }

        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.ReleaseResources();
                GC.SuppressFinalize(this);
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        int m_handle;
        int m_sizeOfType;
        int m_count;

        private const int DEFAULT_CAPACITY = 256;
        private const int LOAD_BUFFER_SIZE = 1024;
    }
}
