namespace Syrofen.DrawingStorage
{
    public sealed partial class GenericMemoryCollection<TType>
    {
        /// <summary>
        /// Copies the items, in order, out of the native memory into a new managed array.
        /// </summary>
        public TType[] ToArray()
        {
            TType[] items = new TType[this.m_count];
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = MemoryManager.Current.GetAt<TType>(this.m_handle, i);
            }
            return items;
        }
    }
}
