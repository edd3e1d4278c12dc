using System;
using System.Runtime.CompilerServices;

namespace Syrofen.DrawingStorage
{
    public sealed partial class GenericMemoryCollection<TType>
    {
        /// <summary>
        /// Allocates room for initialCapacity items. With a readMethod, the collection is filled
        /// with initialCapacity items read one by one from it, written to the native memory
        /// LOAD_BUFFER_SIZE items at a time.
        /// </summary>
        void Initialize(
            int initialCapacity,
            Syrofen.Support.Support.GenericGetOneObjectEventHandler<TType> readMethod)
        {
            this.m_sizeOfType = Unsafe.SizeOf<TType>();
            this.m_count = 0;
            this.m_handle = MemoryManager.Current.Allocate<TType>(initialCapacity);

            if (null != readMethod)
            {
                TType[] buffer = new TType[Math.Min(initialCapacity, LOAD_BUFFER_SIZE)];

                while (this.m_count < initialCapacity)
                {
                    int loadCount = Math.Min(initialCapacity - this.m_count, buffer.Length);
                    for (int i = 0; i < loadCount; ++i)
                    {
                        buffer[i] = readMethod();
                    }

                    MemoryManager.Current.WriteArrayAt<TType>(buffer, loadCount, this.m_count, this.m_handle);
                    this.m_count += loadCount;
                }
            }
        }
    }
}
