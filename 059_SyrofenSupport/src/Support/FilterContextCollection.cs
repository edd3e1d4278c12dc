/*
 * Stores IFilterContext items in a growable array, together with filter settings (extra SQL text,
 * a map for it, ids to filter and two flags), and exposes them through typed methods and the
 * non-generic IList and ICollection interfaces. Every change bumps m_version, and the Enumerator
 * compares that value on each MoveNext, so a list changed during enumeration throws. Synchronized
 * and ReadOnly return wrapper subclasses that hold the original list and forward to it, either
 * locking its SyncRoot or refusing changes. Growth goes through EnsureCapacity, which doubles the
 * length and then sets Capacity, where the array is reallocated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;

namespace Syrofen.Support.Support
{
    #region FilterContextCollection - typed collection class for IFilterContext
    /// <summary>
    /// A Typesafe collection of elements of type <c>IFilterContext</c>.
    /// </summary>
    [DebuggerStepThrough]
    [DebuggerDisplay("Count = {Count}")]
    [DebuggerTypeProxy(typeof(FilterContextCollection.FilterContextCollectionProxy))]
    [Serializable()]
    public class FilterContextCollection : ICollection, IList, ICloneable
    {
        #region Internal Type - Enumerator

        /// <summary>
        /// Typed enumerator over the list's own array; it keeps no copy of the items and reads them
        /// by index each time Current is asked for.
        /// </summary>
        private class Enumerator : IEnumerator, IFilterContextCollectionEnumerator
        {
            private FilterContextCollection m_collection;
            /// <summary>
            /// Starts at -1 so that the first MoveNext lands on index 0.
            /// </summary>
            private Int32 m_index;
            /// <summary>
            /// Version of the list when this enumerator was made; any Add, Insert, Remove, indexer
            /// set, AddRange or Clear afterwards makes MoveNext throw.
            /// </summary>
            private Int32 m_version;

            #region Constructors

            internal Enumerator(FilterContextCollection tc)
            {
                m_collection = tc;
                m_index = -1;
                m_version = tc.m_version;
            }

            #endregion

            #region IFilterContextCollectionEnumerator Members

            /// <summary>
            /// Reads through the list's indexer, so Current before the first MoveNext (index -1) or
            /// after MoveNext returned false (index == Count) throws ArgumentOutOfRangeException
            /// from ValidateIndex.
            /// </summary>
            public IFilterContext Current
            {
                get { return (m_collection[m_index]); }
            }

            public bool MoveNext()
            {
                // The version check runs before the index moves, so a change is caught on the next
                // call even when the enumerator is already past the end.
                if (m_version != m_collection.m_version)
                    throw new InvalidOperationException(TextManager.Current["supportExceptionCollectionWasModified_EnumerationOperationMayNotExecute"]);
                
                // The index still advances past the end: with Count 2, the third call moves it to
                // 2 and returns false.
                m_index++;
                if (m_index >= m_collection.Count)
                    return false;
                else
                    return true;
            }

            /// <summary>
            /// Only the index is rewound; m_version is not refreshed, so after the list has
            /// changed, Reset does not let enumeration run again.
            /// </summary>
            public void Reset()
            {
                m_index = -1;
            }

            #endregion

            #region IEnumerator Members

            /// <summary>
            /// Non-generic view of the typed Current, used when the list is enumerated as a plain
            /// IEnumerable.
            /// </summary>
            object IEnumerator.Current
            {
                get { return Current; }
            }

            #endregion
        }
        #endregion

        #region Internal Type - SyncFilterContextCollection
        
        /// <summary>
        /// Wrapper returned by Synchronized; the forwarding members lock the wrapped list's
        /// SyncRoot around each call, so they are serialized with any other code that locks that
        /// same object.
        /// </summary>
        private class SyncFilterContextCollection : FilterContextCollection
        {
            private FilterContextCollection m_collection;
            private object m_root;

            #region Constructors
            
            /// <summary>
            /// Chained to the Tag constructor so that the wrapper allocates no array of its own;
            /// the members that use the array are overridden to forward instead.
            /// </summary>
            internal SyncFilterContextCollection(FilterContextCollection list)
                : base(Tag.Default)
            {
                // The lock object is taken from the list once, here; for a plain collection it is
                // the list itself.
                m_root = list.SyncRoot;
                m_collection = list;
            }

            #endregion

            #region Type-safe ICollection
            
            public override void CopyTo(IFilterContext[] array )
            {
                lock (m_root)
                    m_collection.CopyTo(array);
            }

            public override void CopyTo(IFilterContext[] array, int start)
            {
                lock (m_root)
                    m_collection.CopyTo(array,start);
            }
            public override int Count
            {
                get
                {
                    lock (m_root)
                        return m_collection.Count;
                }
            }
            
            /// <summary>
            /// Reports true whatever the wrapped list says, since calls through this wrapper take
            /// the lock.
            /// </summary>
            public override bool IsSynchronized
            {
                get { return true; }
            }
            
            public override object SyncRoot
            {
                get { return m_root; }
            }

            #endregion

            #region Type-safe IList
            
            public override IFilterContext this[int i]
            {
                get
                {
                    lock(m_root)
                        return m_collection[i];
                }
                set
                {
                    lock (m_root)
                        m_collection[i] = value;
                }
            }

            public override int Add(IFilterContext x)
            {
                lock (m_root)
                    return m_collection.Add(x);
            }

            public override void Clear()
            {
                lock (m_root)
                    m_collection.Clear();
            }

            public override bool Contains(IFilterContext x)
            {
                lock (m_root)
                    return m_collection.Contains(x);
            }

            public override int IndexOf(IFilterContext x)
            {
                lock (m_root)
                    return m_collection.IndexOf(x);
            }

            public override void Insert(int pos, IFilterContext x)
            {
                lock (m_root)
                    m_collection.Insert(pos, x);
            }

            public override void Remove(IFilterContext x)
            {
                lock (m_root)
                    m_collection.Remove(x);
            }

            public override void RemoveAt(int pos)
            {
                lock (m_root)
                    m_collection.RemoveAt(pos);
            }

            /// <summary>
            /// IsFixedSize and IsReadOnly are forwarded without taking the lock.
            /// </summary>
            public override bool IsFixedSize
            {
                get { return m_collection.IsFixedSize; }
            }

            public override bool IsReadOnly
            {
                get { return m_collection.IsReadOnly; }
            }

            #endregion

            #region Type-safe IEnumerable
            
            /// <summary>
            /// The enumerator returned belongs to the wrapped list and checks that list's version.
            /// </summary>
            public override IFilterContextCollectionEnumerator GetEnumerator()
            {
                lock (m_root)
                    return m_collection.GetEnumerator();
            }

            #endregion

            #region Public helpers (just to mimic some nice features of ArrayList)
            
            public override int Capacity
            {
                get
                {
                    lock( m_root)
                        return m_collection.Capacity;
                }
                set
                {
                    lock( m_root )
                        m_collection.Capacity = value;
                }
            }

            public override int AddRange(FilterContextCollection x)
            {
                lock (m_root)
                    return m_collection.AddRange(x);
            }

            public override int AddRange(IFilterContext[] x)
            {
                lock (m_root)
                    return m_collection.AddRange(x);
            }

            /// <summary>
            /// The result is a new synchronized wrapper around a clone of the wrapped list, so its
            /// lock object is that new list and is not shared with this one.
            /// </summary>
            public override object Clone()
            {
                lock (m_root)
                    return new SyncFilterContextCollection((FilterContextCollection)m_collection.Clone());
            }
            #endregion
        }
        #endregion

        #region Internal Type - ReadOnlyFilterContextCollection
        
        /// <summary>
        /// Wrapper returned by ReadOnly; reads forward to the wrapped list, so changes made through
        /// the original reference show through, while every mutator here throws
        /// NotSupportedException.
        /// </summary>
        private class ReadOnlyFilterContextCollection : FilterContextCollection
        {
            private FilterContextCollection m_collection;

            #region Constructors
            
            /// <summary>
            /// As with the synchronized wrapper, the Tag constructor leaves this object's own array
            /// null.
            /// </summary>
            internal ReadOnlyFilterContextCollection(FilterContextCollection list)
                : base(Tag.Default)
            {
                m_collection = list;
            }

            #endregion

            #region Type-safe ICollection
            
            public override void CopyTo(IFilterContext[] array )
            {
                m_collection.CopyTo(array);
            }

            public override void CopyTo(IFilterContext[] array, int start)
            {
                m_collection.CopyTo(array,start);
            }
            public override int Count
            {
                get { return m_collection.Count; }
            }
            
            /// <summary>
            /// The synchronization state and lock object are those of the wrapped list, so locking
            /// SyncRoot here locks the same object as the original does.
            /// </summary>
            public override bool IsSynchronized
            {
                get { return m_collection.IsSynchronized; }
            }
            
            public override object SyncRoot
            {
                get { return m_collection.SyncRoot; }
            }

            #endregion

            #region Type-safe IList
            
            public override IFilterContext this[int i]
            {
                get { return m_collection[i]; }
                set { throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]); }
            }

            public override int Add(IFilterContext x)
            {
                throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]); 
            }

            public override void Clear()
            {
                throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);
            }

            public override bool Contains(IFilterContext x)
            {
                return m_collection.Contains(x);
            }

            public override int IndexOf(IFilterContext x)
            {
                return m_collection.IndexOf(x);
            }

            public override void Insert(int pos, IFilterContext x)
            {
                throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);
            }

            public override void Remove(IFilterContext x)
            {
                throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);
            }

            public override void RemoveAt(int pos)
            {
                throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);
            }

            /// <summary>
            /// Reported as fixed size even though the wrapped list can still grow through the
            /// original reference.
            /// </summary>
            public override Boolean IsFixedSize
            {
                get { return true; }
            }

            public override Boolean IsReadOnly
            {
                get { return true; }
            }

            #endregion

            #region Type-safe IEnumerable
            
            /// <summary>
            /// Hands out the wrapped list's enumerator, which only reads.
            /// </summary>
            public override IFilterContextCollectionEnumerator GetEnumerator()
            {
                return m_collection.GetEnumerator();
            }

            #endregion

            #region Public Helpers (just to mimic some nice features of ArrayList)

            public override int Capacity
            {
                get { return m_collection.Capacity; }
                set { throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]); }
            }

            public override int AddRange(FilterContextCollection x)
            {
                throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);
            }

            public override int AddRange(IFilterContext[] x)
            {
                throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);
            }

            /// <summary>
            /// Cloning yields another read-only wrapper, this time around an independent copy of
            /// the wrapped list.
            /// </summary>
            public override object Clone()
            {
                return new ReadOnlyFilterContextCollection((FilterContextCollection)m_collection.Clone());
            }
            #endregion
         }
        #endregion

        #region Interface - IFilterContextCollectionEnumerator
        
        /// <summary>
        /// Typed enumerator contract; because it has MoveNext and Current, foreach over the
        /// collection binds to it by pattern and yields IFilterContext without casts.
        /// </summary>
        public interface IFilterContextCollectionEnumerator
        {
            Boolean MoveNext();
            IFilterContext Current { get; }
            void Reset();
        }
        #endregion

        #region Construction and Destruction
        
        /// <summary>
        /// Initial size for the parameterless constructor and Clear, and the size used when
        /// EnsureCapacity or the Capacity setter would otherwise produce an empty array.
        /// </summary>
        private const int DEFAULT_CAPACITY = 16;

        private string additionalFilterSQL;
        private IDictionary additionalFilterStringToFieldsMap;
        private HmIDCollection idsToFilter;
        /// <summary>
        /// Defaults to true; the other flag starts false.
        /// </summary>
        private bool useSmartLabels = true;
        private bool selectNOTElementIDs;
        /// <summary>
        /// Backing store; only slots 0..m_count-1 hold items, the rest are spare capacity.
        /// </summary>
        private IFilterContext[] m_array;
        /// <summary>
        /// Number of items in use; never more than m_array.Length.
        /// </summary>
        private int m_count;
        /// <summary>
        /// Change counter read by Enumerator; being NonSerialized, it starts again from 0 in a
        /// deserialized list.
        /// </summary>
        [NonSerialized]
        private int m_version;

        #region Properties

        public string AdditionalFilterSQL
        {
            get { return additionalFilterSQL; }
            set { additionalFilterSQL = value; }
        }

        /// <summary>
        /// The getter never returns null: a missing or nulled map is replaced by a new empty
        /// Hashtable on first read.
        /// </summary>
        public IDictionary AdditionalFilterStringToFieldsMap
        {
            get
            {
                if (additionalFilterStringToFieldsMap == null)
                {
                    additionalFilterStringToFieldsMap = new Hashtable();
                }

                return additionalFilterStringToFieldsMap;
            }
            set { additionalFilterStringToFieldsMap = value; }
        }

        public HmIDCollection IdsToFilter
        {
            get { return idsToFilter; }
            set { idsToFilter = value; }
        }

        public bool UseSmartLabels
        {
            get { return useSmartLabels; }
            set { useSmartLabels = value; }
        }

        /// <summary>
        /// True when there are no ids, no filter contexts and no additional SQL.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // Whitespace-only SQL such as " " counts as content here, and the map and both
                // flags are not consulted.
                return (IdsToFilter == null || IdsToFilter.Count == 0)
                    && Count == 0
                    && (AdditionalFilterSQL == null || AdditionalFilterSQL == String.Empty);
            }
        }

        public bool SelectNOTElementIDs
        {
            get { return selectNOTElementIDs; }
            set { selectNOTElementIDs = value; }
        }

        #endregion

        /// <summary>
        /// Each call makes a new wrapper; the list itself is unchanged and can still be used
        /// directly without the lock.
        /// </summary>
        public static FilterContextCollection Synchronized(FilterContextCollection list)
        {
            if (list == null)
                throw new ArgumentNullException("list");

            return new SyncFilterContextCollection(list);
        }
        /// <summary>
        /// Returns a view over the list, not a copy.
        /// </summary>
        public static FilterContextCollection ReadOnly(FilterContextCollection list)
        {
            if (list == null)
                throw new ArgumentNullException("list");

            return new ReadOnlyFilterContextCollection(list);
        }
        
        public FilterContextCollection()
        {
            m_array = new IFilterContext[DEFAULT_CAPACITY];
        }

        /// <summary>
        /// A capacity of 0 is accepted and the first Add grows the array to DEFAULT_CAPACITY; a
        /// negative value makes the array creation throw OverflowException.
        /// </summary>
        public FilterContextCollection(int capacity)
        {
            m_array = new IFilterContext[capacity];
        }

        /// <summary>
        /// Only the items are copied, not the filter settings. Because AddRange grows when the sum
        /// reaches the length, the exact-size array is regrown at once: 5 items give an array of 5,
        /// then EnsureCapacity(5) doubles it to 10; 0 items give 16.
        /// </summary>
        public FilterContextCollection(FilterContextCollection c)
        {
            m_array = new IFilterContext[c.Count];
            AddRange(c);
        }

        /// <summary>
        /// Same sizing as the collection overload: a.Length 5 ends with capacity 10.
        /// </summary>
        public FilterContextCollection(IFilterContext[] a)
        {
            m_array = new IFilterContext[a.Length];
            AddRange(a);
        }

        protected enum Tag { Default }
        /// <summary>
        /// Leaves m_array null; used only by the wrapper classes, which forward instead of storing.
        /// </summary>
        protected FilterContextCollection(Tag t)
        {
            m_array = null;
        }

        #endregion

        #region Type-safe ICollection

        public virtual int Count
        {
            get { return m_count; }
        }

        public virtual void CopyTo(IFilterContext[] array)
        {
            this.CopyTo(array, 0);
        }
        /// <summary>
        /// Example: array length 10, start 7, 4 items: 4 &gt; 10 - 7, so it throws
        /// ArgumentException before Array.Copy runs; with 3 items they go to slots 7..9.
        /// </summary>
        public virtual void CopyTo(IFilterContext[] array, int start)
        {
            if (m_count > array.GetUpperBound(0) + 1 - start)
                throw (new ArgumentException(TextManager.Current["supportExceptionDestinationArray_NotLongEnough"]));
            
            Array.Copy(m_array, 0, array, start, m_count);
        }

        /// <summary>
        /// IsSynchronized comes from the current backing array. SyncRoot is the list itself, so it
        /// stays the same object when growth, Clear or Capacity replace that array.
        /// </summary>
        public virtual Boolean IsSynchronized
        {
            get { return m_array.IsSynchronized; }
        }

        public virtual object SyncRoot
        {
            get { return this; }
        }
        
        #endregion

        #region Type-safe IList

        public virtual IFilterContext this[int index]
        {
            get
            {
                // Only indexes 0..Count-1 pass, even when the array has more slots.
                ValidateIndex(index);
                return m_array[index];
            }
            set
            {
                ValidateIndex(index);
                // Replacing an item counts as a change and stops any running enumerator.
                ++m_version;
                m_array[index] = value;
            }
        }

        /// <summary>
        /// Returns the new item's index: with 3 items it stores at slot 3, returns 3 through the
        /// post-increment and leaves Count at 4.
        /// </summary>
        public virtual int Add(IFilterContext item)
        {
            // Grows only when the array is exactly full, e.g. 16 of 16 becomes 32.
            if (m_count == m_array.Length)
                EnsureCapacity(m_count + 1);

            m_array[m_count] = item;
            m_version++;
            
            return m_count++;
        }

        /// <summary>
        /// Builds a FilterContext from the three arguments and goes through the virtual Add, so a
        /// wrapper's Add override applies.
        /// </summary>
        public int Add(IField field, ComparisonOperator comparisonOperator, object value)
        {
            return this.Add(new FilterContext(field, comparisonOperator, value));
        }
     
        public virtual void Clear()
        {
            ++m_version;
            // Capacity is reset to DEFAULT_CAPACITY rather than kept; AdditionalFilterSQL,
            // IdsToFilter and the flags are left as they are.
            m_array = new IFilterContext[DEFAULT_CAPACITY];
            
            m_count = 0;
        }

        /// <summary>
        /// New list holding the same item references, which are not cloned themselves, plus copies
        /// of the filter settings.
        /// </summary>
        public virtual object Clone()
        {
            // With zero items this makes a zero-length array; the first Add on the clone then
            // grows it to 16.
            FilterContextCollection newColl = new FilterContextCollection(m_count);
            Array.Copy(m_array, 0, newColl.m_array, 0, m_count);
            newColl.m_count = m_count;
            newColl.m_version = m_version;
            newColl.AdditionalFilterSQL = this.AdditionalFilterSQL;
            newColl.UseSmartLabels = this.UseSmartLabels;
            newColl.SelectNOTElementIDs = this.SelectNOTElementIDs;
            // Reading the property here creates an empty Hashtable on this list if none existed. A
            // map that is not ICloneable is not carried over, and the clone then gets an empty one
            // on first read.
            if (this.AdditionalFilterStringToFieldsMap != null &&
                this.AdditionalFilterStringToFieldsMap is ICloneable)
            {
                newColl.AdditionalFilterStringToFieldsMap = (IDictionary)((ICloneable)this.AdditionalFilterStringToFieldsMap).Clone();
            }

            if (this.IdsToFilter != null)
            {
                // A null IdsToFilter stays null in the copy; otherwise it is copied through its
                // own Clone.
                newColl.IdsToFilter = (HmIDCollection)this.IdsToFilter.Clone();
            }

            return newColl;
        }

        /// <summary>
        /// Linear scan over the used slots with the stored item's Equals, stopping at the first
        /// match.
        /// </summary>
        public virtual Boolean Contains(IFilterContext item)
        {
            for (int i = 0; i != m_count; ++i)
                if (m_array[i].Equals(item))
                    return true;

            return false;
        }

        /// <summary>
        /// Same scan as Contains, returning the first matching index or -1.
        /// </summary>
        public virtual int IndexOf(IFilterContext item)
        {
            for (int i = 0; i != m_count; ++i)
                if (m_array[i].Equals(item))
                    return i;

            return -1;
        }

        public virtual void Insert(int index, IFilterContext item)
        {
            ValidateIndex(index, true); // Allow setting the end

            if (m_count == m_array.Length)
                EnsureCapacity(m_count+1);
            // Shifts the tail up one slot: with 3 items and index 1, items 1..2 move to 2..3
            // before the new item goes into slot 1. Skipped when index equals Count.
            if (index < m_count)
                Array.Copy(m_array, index, m_array, index + 1, m_count - index);

            m_array[index] = item;
            m_count++;
            m_version++;
        }

        public virtual void Remove(IFilterContext item)
        {
            // Only the first equal item is removed; an item that is not present throws
            // ArgumentException instead of being ignored.
            int i = IndexOf(item);
            if (i < 0)
                throw new ArgumentException(TextManager.Current["supportExceptionCannotRemoveSpecifiedItem_NotFoundInCollection"]);
            // The version is bumped here and again in RemoveAt; enumerators only check that it
            // changed.
            m_version++;
            RemoveAt(i);
        }

        public virtual void RemoveAt(int index)
        {
            ValidateIndex(index);

            // Count is lowered first so it names the last used slot: with 4 items and index 1,
            // Count becomes 3, items 2..3 move to 1..2, and slot 3 is then cleared.
            m_count--;
            if (index < m_count)
                Array.Copy(m_array, index + 1, m_array, index, m_count - index );

            // Clear the freed last slot by copying an empty single-element array over it.
            IFilterContext[] temp = new IFilterContext[1];
            Array.Copy(temp, 0, m_array, m_count, 1);
            m_version++;
        }

        public virtual Boolean IsFixedSize
        {
            get { return false; }
        }

        public virtual Boolean IsReadOnly
        {
            get { return false; }
        }

        #endregion

        #region Type-safe IEnumerable

        /// <summary>
        /// Each call makes a fresh enumerator tied to this list's current version.
        /// </summary>
        public virtual IFilterContextCollectionEnumerator GetEnumerator()
        {
            return new Enumerator(this);
        }

        #endregion

        #region Public helpers (just to mimic some nice features of ArrayList)

        public virtual int Capacity
        {
            get { return m_array.Length; }
            // Values below Count are raised to Count, a value equal to the current length changes
            // nothing, and a result of 0 allocates DEFAULT_CAPACITY slots instead of an empty
            // array.
            set
            {
                // Example: with Count 5, setting 2 or -1 gives 5.
                if (value < m_count)
                    value = m_count;

                if (value != m_array.Length)
                {
                    if (value > 0)
                    {
                        IFilterContext[] newArr = new IFilterContext[value];
                        Array.Copy(m_array, newArr, m_count);
                        m_array = newArr;
                    }
                    else
                    {
                        // No items need copying here: reaching this branch means the value is 0,
                        // which after the clamp means Count is 0.
                        m_array = new IFilterContext[DEFAULT_CAPACITY];
                    }
                }
            }
        }

        /// <summary>
        /// Copies through x's CopyTo, so x may also be a Synchronized or ReadOnly wrapper.
        /// Because of &gt;=, the array grows even when the items would fit exactly: 3
        /// items in 16 slots plus 13 more gives capacity 32.
        /// </summary>
        public virtual int AddRange(FilterContextCollection x)
        {
            if (m_count + x.Count >= m_array.Length )
                EnsureCapacity(m_count + x.Count);
            // Copies before Count is raised, so x's items land right after the existing ones; the
            // return value is the new Count.
            x.CopyTo(m_array, m_count);
            m_count += x.Count;

            m_version++;
            return m_count;
        }

        /// <summary>
        /// Same growth rule as the collection overload; it returns the new Count, not the index of
        /// the first added item.
        /// </summary>
        public virtual int AddRange(IFilterContext[] x)
        {
            if (m_count + x.Length >= m_array.Length)
                EnsureCapacity(m_count + x.Length);
            Array.Copy(x, 0, m_array, m_count, x.Length);
            m_count += x.Length;
            m_version++;
            return m_count;
        }

        /// <summary>
        /// For an empty list the Capacity setter turns 0 into DEFAULT_CAPACITY slots, unless the
        /// array already has length 0.
        /// </summary>
        public virtual void TrimToSize()
        {
            this.Capacity = m_count;
        }

        #endregion

        #region Private helpers

        private void ValidateIndex(int i)
        {
            ValidateIndex(i, false);
        }

        private void ValidateIndex(int i, bool allowEqualEnd)
        {
            // The upper bound is Count-1, or Count when allowEqualEnd is set for Insert; on an
            // empty list without it the bound is -1, so every index fails.
            int max = (allowEqualEnd)?(m_count):(m_count-1);
            if (i < 0 || i > max)
            {
                throw (new ArgumentOutOfRangeException(TextManager.Current["supportExceptionIndexOutOfRange"],i, TextManager.Current["supportExceptionSpecifiedArgument_OutOfValidValuesRange"]) );
            }
        }

        private void EnsureCapacity(int min)
        {
            // Doubles the length, starting from DEFAULT_CAPACITY when it is 0, and takes min if
            // that is larger: length 16 and min 17 give 32; length 16 and min 40 give 40.
            int newCapacity = ((m_array.Length == 0)?(DEFAULT_CAPACITY):(m_array.Length * 2));
            if (newCapacity < min)
                newCapacity = min;
            this.Capacity = newCapacity;
        }

        #endregion

        #region Explicit interface implementation for ICollection
        
        void ICollection.CopyTo(Array array, int start)
        {
            // An Array that cannot be cast to IFilterContext[] throws InvalidCastException here.
            this.CopyTo((IFilterContext[])array, start);
        }

        #endregion

        #region Explicit interface implementation for IList
        
        /// <summary>
        /// The non-generic members cast to IFilterContext and call the typed ones, so a value of
        /// another type throws InvalidCastException, while null passes through.
        /// </summary>
        object IList.this[int i]
        {
            get { return this[i]; }
            set { this[i] = (IFilterContext)value; }
        }

        int IList.Add(object x)
        {
            return this.Add((IFilterContext)x);
        }

        bool IList.Contains(object x)
        {
            return this.Contains((IFilterContext)x);
        }

        int IList.IndexOf(object x)
        {
            return this.IndexOf((IFilterContext)x);
        }

        void IList.Insert(int pos, object x)
        {
            this.Insert(pos, (IFilterContext)x);
        }

        void IList.Remove(object x)
        {
            this.Remove((IFilterContext)x);
        }

        void IList.RemoveAt(int pos)
        {
            this.RemoveAt(pos);
        }
        #endregion
        
        #region Explicit interface implementation for IEnumerability
        IEnumerator IEnumerable.GetEnumerator()
        {
            // The cast holds because Enumerator implements IEnumerator too, including when a
            // wrapper returns the wrapped list's enumerator.
            return (IEnumerator)(this.GetEnumerator());
        }

        #endregion

        #region Debugging and Diagnostics

        #region FilterContextCollectionProxy
        /// <summary>
        /// Debugger view picked by the DebuggerTypeProxy attribute on the collection.
        /// </summary>
        internal class FilterContextCollectionProxy
        {
            private readonly FilterContextCollection m_source;
            public FilterContextCollectionProxy(FilterContextCollection source)
            {
                m_source = source;
            }

            /// <summary>
            /// RootHidden lists the array's elements directly under the collection node.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
            public IFilterContext[] Data
            {
                get
                {
                    // Copies only the Count used items through the indexer, so spare capacity is
                    // not shown.
                    IFilterContext[] target = new IFilterContext[m_source.Count];
                    for (int i = 0; i < m_source.Count; i++)
                    {
                        target[i] = m_source[i];
                    }

                    return target;
                }
            }
        }

        #endregion

        #endregion
    }

    #endregion

}
