namespace Syrofen.Support.Support
{
    using System;
    using System.Collections;
    using System.Diagnostics;

    /// <summary>
    /// Similar to HmIDToDoubleHashtable, but Chunky rather than just 
    /// a monolithic block of data.
    /// </summary>
    [DebuggerTypeProxy(typeof(ChunkyHmIDToDoubleHashtableProxy))]
    [DebuggerDisplay("Count = {Count}")]
    public class ChunkyHmIDToDoubleHashtable : HmIDToDoubleHashtable
    {
        /// <summary>
        /// If more items than this are attempted to be inserted into a single dictionary,
        /// then the state of MS Large Object Heap will become fragmented.
        /// </summary>
        public static readonly int LargeObjectHeapItemsThreshold = 1000;

        private const int MINKEYINITIALVALUE = 0;
        private static bool m_disableChangelist152733 = false;

        private IHmIDToDoubleDictionary[] dictionaries;
        private int minKey;  // assume start # is min
        private bool minKeySet;
        private int capacity;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChunkyHmIDToDoubleHashtable"/> class.
        /// </summary>
        /// <param name="capacity">The capacity.</param>
        public ChunkyHmIDToDoubleHashtable(int capacity)
            : base(MINKEYINITIALVALUE)
        {
            // Capacity is raised to at least LargeObjectHeapItemsThreshold so PreSize never
            // divides down to zero chunks and GetDictionaryIndex never divides by a capacity below
            // 1000.
            this.capacity = Math.Max(LargeObjectHeapItemsThreshold, capacity);
            PreSize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChunkyHmIDToDoubleHashtable"/> class.
        /// </summary>
        private ChunkyHmIDToDoubleHashtable(IHmIDToDoubleDictionary[] dictionaries, int capacity)
            : base(MINKEYINITIALVALUE)
        {
            // No PreSize here; the caller supplies the chunk array, which must match capacity as
            // the source had it.
            this.capacity = capacity;
            this.dictionaries = dictionaries;
        }

        /// <summary>
        /// Gets the number of internal dics with high items.
        /// </summary>
        /// <param name="totalDics">The total dics.</param>
        /// <param name="initializedDics">The initialized dics.</param>
        /// <returns></returns>
        public int GetNumberOfInternalDicsWithHighItems(out int totalDics, out int initializedDics)
        {
            // Counts chunks holding more than LargeObjectHeapItemsThreshold items, which shows how
            // unevenly keys were spread. Unmade chunks count only toward totalDics.
            int highItems = 0;
            totalDics = dictionaries.Length;
            initializedDics = 0;

            for (int i = 0; i < dictionaries.Length; i++)
            {
                if (dictionaries[i] != null)
                {
                    initializedDics++;

                    if (dictionaries[i].Count > LargeObjectHeapItemsThreshold)
                    {
                        highItems++;
                    }
                }
            }

            return highItems;
        }


        /// <summary>
        /// Adds the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public override void Add(object key, object value)
        {
            Add((int)key, (double)value); 
        }

        /// <summary>
        /// Adds the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public override void Add(int key, double value)
        {
            // The first key added sets minKey, which anchors the mapping for every later key, a
            // first key of 0 included.
            if (!minKeySet)
            {
                minKey = key;
                minKeySet = true;
            }

            int index = GetDictionaryIndex(key);
            IHmIDToDoubleDictionary current = dictionaries[index];
            if (current == null)
            {
                // Each chunk is sized at the threshold so that a chunk with an even share of keys
                // fits below it.
                current = dictionaries[index] = new HmIDToDoubleHashtable(LargeObjectHeapItemsThreshold);
            }
            current.Add(key, value);
        }

        /// <summary>
        /// Determines whether [contains key] [the specified key].
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>
        /// 	<c>true</c> if [contains key] [the specified key]; otherwise, <c>false</c>.
        /// </returns>
        public override bool ContainsKey(object key)
        {
            return ContainsKey((int)key);
        }

        /// <summary>
        /// Determines whether the specified key contains key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>True/false on item existance.</returns>
        public override bool ContainsKey(int key)
        {
            int index = GetDictionaryIndex(key);
            IHmIDToDoubleDictionary current = dictionaries[index];
            if (current == null)
            {
                return false;
            }

            return current.Contains(key);
        }

        /// <summary>
        /// Determines whether [contains value] [the specified value].
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// 	<c>true</c> if [contains value] [the specified value]; otherwise, <c>false</c>.
        /// </returns>
        public override bool ContainsValue(double value)
        {
            // Must loop thru all, since value properties are not indexed
            for (int i = 0; i < dictionaries.Length; i++)
            {
                // The cast assumes every chunk is an HmIDToDoubleHashtable, which holds for chunks
                // made by Add and the setter.
                if (dictionaries[i] != null && ((HmIDToDoubleHashtable)dictionaries[i]).ContainsValue(value))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Removes the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        public override void Remove(int key)
        {
            int index = GetDictionaryIndex(key);
            IHmIDToDoubleDictionary current = dictionaries[index];
            if (current != null)
            {
                current.Remove(key);
            }
        }

        /// <summary>
        /// Removes the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        public override void Remove(object key)
        {
            Remove((int)key);
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            IHmIDToDoubleDictionary[] dics = new IHmIDToDoubleDictionary[dictionaries.Length];

            for (int i = 0; i < dictionaries.Length; i++)
            {
                if (dictionaries[i] != null)
                {
                    // Each present chunk is cloned through ICloneable, so the copy does not share
                    // chunks with this instance. Null slots stay null.
                    dics[i] = (IHmIDToDoubleDictionary)((ICloneable)dictionaries[i]).Clone();
                }
            }

            ChunkyHmIDToDoubleHashtable newResultObject = new ChunkyHmIDToDoubleHashtable(dics, capacity);
            // minKey has to be copied with the chunks, since the private constructor leaves it at
            // its default and the index mapping would then differ from the source.
            newResultObject.minKey = this.minKey;
            newResultObject.minKeySet = this.minKeySet;
            return newResultObject;
        }

        /// <summary>
        /// Gets the enumerator.
        /// </summary>
        /// <returns></returns>
        public override IHmIDToDoubleDictionaryEnumerator GetEnumerator()
        {
            return new ChunkyHmIDToDoubleEnumerator(this);
        }

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>The count.</value>
        public override int Count
        {
            get
            {
                int count = 0;

                for (int i = 0; i < dictionaries.Length; i++)
                {
                    IHmIDToDoubleDictionary d = dictionaries[i];
                    if (d != null)
                    {
                        count += d.Count;
                    }
                }

                return count;
            }
        }


        /// <summary>
        /// Gets the <see cref="System.Object">System.Object</see> with the specified key.
        /// </summary>
        /// <value></value>
        public override object this[object key]
        {
            get
            {
                return this[(int)key];
            }
            set
            {
                this[(int)key] = (double)value;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="double"/> with the specified key.
        /// </summary>
        public override double this[int key]
        {
            get
            {
                int index = GetDictionaryIndex(key);
                IHmIDToDoubleDictionary current = dictionaries[index];
                if (current == null)
                {
                    // A missing chunk reads as NaN here. A present chunk answers for itself
                    // through its own indexer.
                    return double.NaN;
                }

                return current[key];
            }
            set
            {
                // Same first-key rule as Add.
                if (!minKeySet)
                {
                    minKey = key;
                    minKeySet = true;
                }                

                int index = GetDictionaryIndex(key);
                IHmIDToDoubleDictionary current = dictionaries[index];
                if (current == null)
                {
                    current = dictionaries[index] = new HmIDToDoubleHashtable(LargeObjectHeapItemsThreshold);
                }
                current[key] = value;
            }
        }

        /// <summary>
        /// Gets the dictionary index.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>Int32.</returns>
        /// <remarks>
        /// Mapping formula:
        /// 
        /// Domain of key values is.
        /// 
        /// Lo = minKey;
        /// Hi = minKey + capacity
        /// 
        /// Where minKey is the key of the first item inserted and 
        /// capacity is (in most cases), about 3,000,000 for a model with 3,000
        /// pipes (i.e. they are all equal in KeyValue)
        /// Range is:
        /// 
        /// Lo = 0 and Hi = dictionaries.Length - 1;
        ///
        /// Finally,
        /// 
        /// Index = (key - LoKey) * (HiLoRange a capacity)
        /// </remarks>
        private int GetDictionaryIndex(int key)
        {
            // Keys below minKey all pile into chunk 0 and keys past minKey + capacity into the
            // last chunk, so the mapping stays in range but those chunks can grow past
            // LargeObjectHeapItemsThreshold.
            if (key < minKey)
            {
                return 0;
            }

            // Key equal to minKey + capacity still takes the formula path and yields Length - 1,
            // so the result never passes the last index.
            if (key > minKey + capacity)
            {
                return dictionaries.Length - 1;
            }

            if (m_disableChangelist152733)
            {
                // Older mapping, on only when DisableChangelist152733 is set. It goes through a
                // whole percentage first, so only 101 distinct indexes are ever produced and the
                // chunks between them stay unused. With 1000 chunks and capacity 1000000, keys
                // 5000 to 14999 above minKey all give percent 0 and chunk 0. The int product 100 *
                // (key - minKey) can overflow once the offset passes about 21 million.
                int percentKeyResultX = (100 * (key - minKey)) / capacity;
                // Use 100 since that is Key's maximum
                return (percentKeyResultX * (dictionaries.Length - 1)) / 100;
            }
            else
            {
                // Default mapping: (Length - 1) * (key - minKey) / capacity, done in long so the
                // product cannot overflow int. Example: 1000 chunks, capacity 1000000, minKey
                // 5000, key 505000 gives 999 * 500000 / 1000000 = 499.
                long calculation = (((long)dictionaries.Length) - 1) * (key - minKey);
                return (int)(calculation / capacity);
            }
        }

        /// <summary>
        /// Pres the size.
        /// </summary>
        private void PreSize()
        {
            // One chunk per threshold's worth of capacity, rounded down. Example: capacity 3000000
            // gives 3000 chunks, capacity 1500 gives 1. Chunks are made only when a key first
            // lands in them.
            int dictionaryCount = this.capacity / LargeObjectHeapItemsThreshold;
            dictionaries = new IHmIDToDoubleDictionary[Math.Max(dictionaryCount, 1)];
        }

        /// <summary>
        /// Sets a value indicating whether [disable changelist152733].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [disable changelist152733]; otherwise, <c>false</c>.
        /// </value>
        public static bool DisableChangelist152733
        {
            set
            {
                m_disableChangelist152733 = value;
            }
        }

        /// <summary>
        /// A simple Enumerator that wraps other Enumerators.
        /// </summary>
        /// <remarks></remarks>
        private class ChunkyHmIDToDoubleEnumerator : IHmIDToDoubleDictionaryEnumerator
        {
            private int currentDictionaryIndex;
            private IHmIDToDoubleDictionaryEnumerator currentEnumerator;
            private readonly ChunkyHmIDToDoubleHashtable hashtable;

            /// <summary>
            /// Initializes a new instance of the <see cref="ChunkyHmIDToDoubleEnumerator"/> class.
            /// </summary>
            internal ChunkyHmIDToDoubleEnumerator(ChunkyHmIDToDoubleHashtable hashtable)
            {
                 this.hashtable = hashtable;
            }

            /// <summary>
            /// Gets the double value.
            /// </summary>
            /// <value>The double value.</value>
            public double DoubleValue
            {
                get
                {
                    return currentEnumerator.DoubleValue;
                }
            }

            /// <summary>
            /// Gets the int32 key.
            /// </summary>
            /// <value>The int32 key.</value>
            public int Int32Key
            {
                get
                {
                    return currentEnumerator.Int32Key;
                }
            }

            /// <summary>
            /// Gets the key.
            /// </summary>
            public object Key
            {
                get { return Int32Key; }
            }

            /// <summary>
            /// Gets the value.
            /// </summary>
            /// <value>The value.</value>
            public object Value
            {
                get { return DoubleValue; }
            }

            /// <summary>
            /// Gets the entry.
            /// </summary>
            /// <value></value>
            public DictionaryEntry Entry
            {
                get { return currentEnumerator.Entry; }
            }

            /// <summary>
            /// Resets this instance.
            /// </summary>
            public void Reset()
            {
                // Going back to index 0 with no enumerator makes the next MoveNext start again
                // from the first chunk.
                currentDictionaryIndex = 0;
                currentEnumerator = null;
            }

            /// <summary>
            /// Gets the Current.
            /// </summary>
            /// <value>The current.</value>
            public object Current
            {
                get
                {
                    return currentEnumerator.Current;
                }
            }

            /// <summary>
            /// Moves the next.
            /// </summary>
            /// <returns></returns>
            public bool MoveNext()
            {
                // First call, or first call after Reset, finds the first chunk that exists. False
                // if none exists, even when the array is not empty.
                if (currentEnumerator == null && !RefreshEnumerator())
                {
                    return false;
                }

                if (currentEnumerator.MoveNext())
                {
                    return true;
                }

                // Our internal dictionary exhausted, try another inside the
                //  container
                while (++currentDictionaryIndex < hashtable.dictionaries.Length)
                {
                    if (RefreshEnumerator())
                    {
                        if (currentEnumerator.MoveNext())
                        {
                            return true;
                        }
                    }
                }

                // All done.  No other items to enumerate.
                return false;
            }

            private bool RefreshEnumerator()
            {
                do
                {
                    // Starts at currentDictionaryIndex and skips null slots. On failure the index
                    // ends at Length, so later MoveNext calls return false.
                    IHmIDToDoubleDictionary currentDictionary = hashtable.dictionaries[currentDictionaryIndex];
                    if (currentDictionary != null)
                    {
                        currentEnumerator = currentDictionary.GetEnumerator();
                        return true;
                    }
                } while (++currentDictionaryIndex < hashtable.dictionaries.Length);

                return false;
            }
        }

        /// <summary>
        /// Represents a debug view of a Syrofen.Support.Support.ChunkyHmIDToDoubleHashtable
        /// Not created or modified via automation.
        /// </summary>
        internal class ChunkyHmIDToDoubleHashtableProxy
        {
            private readonly ChunkyHmIDToDoubleHashtable m_source;

            public ChunkyHmIDToDoubleHashtableProxy(ChunkyHmIDToDoubleHashtable source)
            {
                m_source = source;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
            public GenericPair<int, double>[] Data
            {
                get
                {
                    // The array is sized from Count before enumerating, so it only holds if the
                    // table does not change while the view is built.
                    GenericPair<int, double>[] getValue = new GenericPair<int, double>[m_source.Count];
                    int counter = 0;
                    foreach (DictionaryEntry d in m_source)
                    {
                        getValue[counter] = new GenericPair<int, double>((int)d.Key, (double)d.Value);
                        counter++;
                    }
                    return getValue;
                }
            }
        }

    }
}
