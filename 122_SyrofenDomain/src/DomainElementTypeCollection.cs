/*
 * Keeps IDomainElementType items in a growable array, where m_count marks how many leading slots
 * are in use and m_version counts changes so that an enumerator can notice edits made while it
 * runs. Adding past the array's length grows it through EnsureCapacity and the Capacity setter.
 * Synchronized and ReadOnly wrap an existing list in a subclass with no array of its own. The
 * subclass forwards each overridden member to the wrapped list, either under a lock on its
 * SyncRoot or by throwing NotSupportedException for changes. The untyped IList and ICollection
 * members cast their arguments and forward to the typed members.
 */
using Syrofen.Support.Support;
using System;
using System.Collections;
using System.Diagnostics;

namespace Syrofen.Domain
{
    /// <summary>
    /// The DomainElementTypeCollection class implements the typesafe strongly typed
    /// DomainElementType collection, where all items added to the
    /// collection must be of the specified type, and all return values do not need to
    /// be cast from a base type to the derived type.
    ///
    /// The DomainElementTypeCollection class is based upon the internal implementation of
    /// the .NET framework's ArrayList collection.
    /// </summary>
    [Serializable(), DebuggerStepThrough()]
    public class DomainElementTypeCollection : ICollection, IList, ICloneable
    {
        /// <summary>
        /// Public interface to be implemented by all enumerators class, of this collection type.
        /// </summary>
        public interface IDomainElementTypeCollectionEnumerator
        {
            /// <summary>
            /// Lets callers enumerate with a typed Current and no cast; the private Enumerator
            /// implements it together with IEnumerator.
            /// </summary>
            IDomainElementType Current { get; }
            bool MoveNext();
            void Reset();
        }

        /// <summary> The default capacity of the list; used when unspecified. </summary>
        private const int DEFAULT_CAPACITY = 16;


        /// <summary> Internal representation of list. </summary>
        private IDomainElementType[] m_array;

        /// <summary> Number of items presently in the list. </summary>
        private int m_count;

        /// <summary>
        /// Tracks modifications to the list for enumerator's.
        /// </summary>
        [NonSerialized()]
        private int m_version;


        #region Public Construction

        /// <summary>
        /// The returned wrapper locks on list.SyncRoot around each forwarded call and shares the
        /// list's items, so changes made through either are seen by both. Calls made on the
        /// original list directly take no lock.
        /// </summary>
        public static DomainElementTypeCollection Synchronized(DomainElementTypeCollection list)
        {
            if (list == null)
            {
                throw new ArgumentNullException(TextManager.Current["hd.error.ArgumentNullExceptionList"]);
            }

            return new SyncDomainElementTypeCollection(list);
        }


        /// <summary>
        /// The returned view forwards reads to list and throws NotSupportedException on each
        /// change; changes still made to list itself show through the view.
        /// </summary>
        public static DomainElementTypeCollection ReadOnly(DomainElementTypeCollection list)
        {
            if (list == null)
            {
                throw new ArgumentNullException(TextManager.Current["hd.error.ArgumentNullExceptionList"]);
            }

            return new ReadOnlyDomainElementTypeCollection(list);
        }


        /// <summary>
        /// Starts with room for DEFAULT_CAPACITY (16) items and a count of zero.
        /// </summary>
        public DomainElementTypeCollection()
        {
            m_array = new IDomainElementType[DEFAULT_CAPACITY];
        }


        /// <summary>
        /// A capacity of zero is allowed, and the first Add then grows the array to
        /// DEFAULT_CAPACITY through EnsureCapacity. A negative capacity throws OverflowException
        /// when the array is created.
        /// </summary>
        public DomainElementTypeCollection(int capacity)
        {
            m_array = new IDomainElementType[capacity];
        }


        /// <summary>
        /// The array starts at exactly c.Count slots. AddRange grows whenever the combined count
        /// reaches the array's length, so the capacity ends at twice c.Count, or 16 when c is
        /// empty: copying 5 items leaves Count 5 and Capacity 10.
        /// </summary>
        public DomainElementTypeCollection(DomainElementTypeCollection c)
        {
            m_array = new IDomainElementType[c.Count];
            AddRange(c);
        }


        /// <summary>
        /// Sized the same way as the copy constructor: an array of 3 items leaves Count 3 and
        /// Capacity 6.
        /// </summary>
        public DomainElementTypeCollection(IDomainElementType[] a)
        {
            m_array = new IDomainElementType[a.Length];
            AddRange(a);
        }


        /// <summary>
        /// Exists only to give the array-free protected constructor a distinct signature.
        /// </summary>
        protected enum Tag { Default }

        /// <summary>
        /// Allow derived classes to construct this object without allocating
        /// an initial array. Used by the Synchronized and ReadOnly methods.
        /// </summary>
        protected DomainElementTypeCollection(Tag t)
        {
            // m_array stays null here. The wrappers override the members that would read it and
            // forward them to the wrapped list.
            m_array = null;
        }

        #endregion



        #region Functional / Static / Readonly Property / Type Implementations

        public virtual int Count
        {
            get { return m_count; }
        }


        public virtual void CopyTo(IDomainElementType[] array)
        {
            this.CopyTo(array, 0);
        }


        /// <summary>
        /// Copies only the m_count used slots, after comparing them with the room left after start.
        /// A 10-slot array with start 7 has room for 3, so a list of 4 items throws
        /// ArgumentException.
        /// </summary>
        public virtual void CopyTo(IDomainElementType[] array, int start)
        {
            if (m_count > array.GetUpperBound(0) + 1 - start)
            {
                throw new System.ArgumentException(TextManager.Current["hd.error.ArgumentExceptionDestinationArrayWasNotLongEnough"]);
            }

            Array.Copy(m_array, 0, array, start, m_count);
        }


        /// <summary>
        /// Reads the backing array's own flag, which for a plain array is false; the Synchronized
        /// wrapper overrides this to return true.
        /// </summary>
        public virtual bool IsSynchronized { get { return m_array.IsSynchronized; } }


        /// <summary>
        /// Returns the list itself, so all Synchronized wrappers over the same list lock on the
        /// same object.
        /// </summary>
        public virtual object SyncRoot { get { return this; } }


        /// <summary>
        /// Valid indexes run from 0 to Count - 1; slots beyond Count exist in the array but
        /// ValidateIndex rejects them. Setting an item bumps m_version, so an enumerator in
        /// progress throws on its next MoveNext.
        /// </summary>
        public virtual IDomainElementType this[int index]
        {
            get
            {
                ValidateIndex(index);
                return m_array[index];
            }
            set
            {
                ValidateIndex(index);
                ++m_version;
                m_array[index] = value;
            }
        }


        /// <summary>
        /// Returns the index the item was stored at, which is the count before the add: adding to
        /// an empty list returns 0 and leaves Count 1.
        /// </summary>
        public virtual int Add(IDomainElementType item)
        {
            if (m_count == m_array.Length)
            {
                EnsureCapacity(m_count + 1);
            }

            m_array[m_count] = item;
            m_version++;

            return m_count++;
        }


        /// <summary>
        /// Allocates a fresh DEFAULT_CAPACITY array instead of emptying the old one, so a list that
        /// had grown large drops back to 16 slots and no longer references the old items.
        /// </summary>
        public virtual void Clear()
        {
            ++m_version;

            m_array = new IDomainElementType[DEFAULT_CAPACITY];
            m_count = 0;
        }


        /// <summary>
        /// Makes a shallow copy: the new list has its own array, sized to Count, but holds the same
        /// item references and takes over the current version number. A clone of an empty list has
        /// capacity 0 until its first Add, which grows it to 16.
        /// </summary>
        public virtual object Clone()
        {
            DomainElementTypeCollection newColl = new DomainElementTypeCollection(Count);

            CopyTo(newColl.m_array, 0);
            newColl.m_count = Count;
            newColl.m_version = m_version;

            return newColl;
        }


        /// <summary>
        /// Scans only the used slots, in order, comparing with each stored item's Equals.
        /// </summary>
        public virtual bool Contains(IDomainElementType item)
        {
            for (int i = 0; (i != m_count); ++i)
            {
                if (m_array[i].Equals(item))
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Returns the first match by Equals, so with duplicates the lowest index wins; -1 means
        /// not found.
        /// </summary>
        public virtual int IndexOf(IDomainElementType item)
        {
            for (int i = 0; i != m_count; ++i)
            {
                if (m_array[i].Equals(item))
                {
                    return i;
                }

            }

            return -1;
        }


        /// <summary>
        /// Index may equal Count, which appends. Otherwise the items from index onward move up one
        /// slot before the new item is written, so inserting x at 1 into [a, b, c] gives [a, x, b,
        /// c]. Growth has to come before the shift, because the shift writes one slot past the
        /// current last item.
        /// </summary>
        public virtual void Insert(int index, IDomainElementType item)
        {
            ValidateIndex(index, true);

            if (m_count == m_array.Length)
            {
                EnsureCapacity(m_count + 1);
            }

            if (index < m_count)
            {
                Array.Copy(m_array, index, m_array, index + 1, m_count - index);
            }

            m_array[index] = item;
            m_count++;
            m_version++;
        }


        /// <summary>
        /// Removes only the first item equal to the argument and throws ArgumentException when none
        /// is found. It bumps m_version itself and again through RemoveAt.
        /// </summary>
        public virtual void Remove(IDomainElementType item)
        {
            int i = IndexOf(item);
            if (i < 0)
            {
                throw new ArgumentException(TextManager.Current["hd.error.ArgumentExceptionCannotRemoveSpecifiedItemSinceNotFoundInCollection"]);
            }

            ++m_version;
            RemoveAt(i);
        }


        /// <summary>
        /// Decrementing m_count first turns it into the index of the slot that falls out of use.
        /// The later items then shift down into the gap, and a one-element array of null is copied
        /// into that last slot, so the array stops referencing the item that was there. Removing
        /// index 0 from [a, b, c] gives [b, c] with the third slot cleared.
        /// </summary>
        public virtual void RemoveAt(int index)
        {
            ValidateIndex(index);

            m_count--;

            if (index < m_count)
            {
                Array.Copy(m_array, index + 1, m_array, index, m_count - index);
            }

            IDomainElementType[] temp = new IDomainElementType[1];
            Array.Copy(temp, 0, m_array, m_count, 1);
            m_version++;
        }


        /// <summary>
        /// Reports a growable, writable list; the ReadOnly wrapper overrides this and IsReadOnly to
        /// return true.
        /// </summary>
        public virtual bool IsFixedSize
        {
            get { return false; }
        }


        public virtual bool IsReadOnly
        {
            get { return false; }
        }


        /// <summary>
        /// Each call returns a new enumerator positioned before the first item and tied to the
        /// current m_version.
        /// </summary>
        public virtual IDomainElementTypeCollectionEnumerator GetEnumerator()
        {
            return new Enumerator(this);
        }


        /// <summary>
        /// A request below Count is raised to Count, so items are never cut off, and a real change
        /// reallocates the array and copies the used slots. A result of zero can only happen on an
        /// empty list, and it yields a DEFAULT_CAPACITY array rather than an empty one: TrimToSize
        /// on an empty list with 16 slots leaves 16.
        /// </summary>
        public virtual int Capacity
        {
            get { return m_array.Length; }
            set
            {
                if (value < m_count)
                {
                    value = m_count;
                }

                if (value != m_array.Length)
                {
                    if (value > 0)
                    {
                        IDomainElementType[] newArray = new IDomainElementType[value];
                        Array.Copy(m_array, newArray, m_count);
                        m_array = newArray;
                    }
                    else
                    {
                        m_array = new IDomainElementType[DEFAULT_CAPACITY];
                    }
                }
            }
        }


        /// <summary>
        /// Grows whenever the combined count reaches the array's length, not only when it passes
        /// it; EnsureCapacity then picks the larger of double the length and the combined count.
        /// Returns the new Count rather than an index.
        /// </summary>
        public virtual int AddRange(DomainElementTypeCollection x)
        {
            if ((m_count + x.Count) >= m_array.Length)
            {
                EnsureCapacity(m_count + x.Count);
            }

            // Copies through the source's CopyTo, so a Synchronized or ReadOnly wrapper (whose
            // m_array is null) copies the items it wraps.
            x.CopyTo(m_array, m_count);
            m_count += x.Count;
            m_version++;

            return m_count;
        }


        /// <summary>
        /// Uses the same growth rule as the other AddRange. Adding 40 items to a list holding 10 in
        /// 16 slots calls EnsureCapacity(50); doubling gives only 32, so the array grows to exactly
        /// 50.
        /// </summary>
        public virtual int AddRange(IDomainElementType[] x)
        {
            if ((m_count + x.Length) >= m_array.Length)
            {
                EnsureCapacity(m_count + x.Length);
            }

            Array.Copy(x, 0, m_array, m_count, x.Length);
            m_count += x.Length;
            m_version++;

            return m_count;
        }


        /// <summary>
        /// Goes through the Capacity setter and so follows its rule for an empty list.
        /// </summary>
        public virtual void TrimToSize()
        {
            this.Capacity = m_count;
        }

        #endregion



        #region Private Implementations

        private void ValidateIndex(int i)
        {
            ValidateIndex(i, false);
        }

        /// <summary>
        /// Valid indexes run from 0 to Count - 1, or from 0 to Count when allowEqualEnd is set for
        /// Insert. With Count 3, reads accept 0 to 2 and Insert accepts 0 to 3. On an empty list
        /// the upper bound for reads is -1, so every index is rejected.
        /// </summary>
        private void ValidateIndex(int i, bool allowEqualEnd)
        {
            int max = (allowEqualEnd) ? (m_count) : (m_count - 1);
            if (i < 0 || i > max)
            {
                throw new System.ArgumentOutOfRangeException(TextManager.Current["hd.error.ArgumentOutOfRangeExceptionIndexWasOutOfRangeMustBeNonNegativeAndLessThanSizeOfCollection"], i, TextManager.Current["hd.error.ArgumentOutOfRangeExceptionSpecifiedArgumentWasOutOfRangeOfValidValues"]);
            }
        }

        /// <summary>
        /// Doubles the current length, starting from DEFAULT_CAPACITY when the array is empty, and
        /// falls back to min when doubling is not enough: a full 16-slot list grows to 32.
        /// </summary>
        private void EnsureCapacity(int min)
        {
            int newCapacity = ((m_array.Length == 0) ? DEFAULT_CAPACITY : m_array.Length * 2);
            if (newCapacity < min)
            {
                newCapacity = min;
            }

            this.Capacity = newCapacity;
        }


        /// <summary>
        /// Casts to the typed array, so an Array that cannot be viewed as IDomainElementType[]
        /// throws InvalidCastException.
        /// </summary>
        void ICollection.CopyTo(Array array, int start)
        {
            this.CopyTo((IDomainElementType[])array, start);
        }

        /// <summary>
        /// Each untyped IList member casts its argument and forwards to the typed member. An object
        /// that is not an IDomainElementType throws InvalidCastException, while a null passes the
        /// cast.
        /// </summary>
        object IList.this[int i]
        {
            get { return this[i]; }
            set { this[i] = (IDomainElementType)value; }
        }

        int IList.Add(object x)
        {
            return this.Add((IDomainElementType)x);
        }

        bool IList.Contains(object x)
        {
            return this.Contains((IDomainElementType)x);
        }

        int IList.IndexOf(object x)
        {
            return this.IndexOf((IDomainElementType)x);
        }

        void IList.Insert(int pos, object x)
        {
            this.Insert(pos, (IDomainElementType)x);
        }

        void IList.Remove(object x)
        {
            this.Remove((IDomainElementType)x);
        }

        void IList.RemoveAt(int pos)
        {
            this.RemoveAt(pos);
        }

        /// <summary>
        /// The private Enumerator implements IEnumerator, so this cast succeeds; the wrappers
        /// return their inner list's enumerator, which is of that same type.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return (IEnumerator)this.GetEnumerator();
        }

        #endregion





        /// <summary>
        /// Walks the list by index and fails once the list has changed since the enumerator was
        /// created.
        /// </summary>
        private class Enumerator : IEnumerator, IDomainElementTypeCollectionEnumerator
        {
            private DomainElementTypeCollection m_collection;
            private int m_index;
            /// <summary>
            /// Captured at creation and never refreshed, not even by Reset, so rewinding does not
            /// make a changed list enumerable again.
            /// </summary>
            private int m_version;


            internal Enumerator(DomainElementTypeCollection tc)
            {
                m_collection = tc;
                m_index = -1;
                m_version = tc.m_version;
            }


            /// <summary>
            /// Reads through the list's indexer, so Current before the first MoveNext, or after
            /// MoveNext has returned false, throws ArgumentOutOfRangeException. It does not check
            /// the version.
            /// </summary>
            public IDomainElementType Current
            {
                get
                {
                    return m_collection[m_index];
                }
            }
            object IEnumerator.Current
            {
                get { return Current; }
            }



            /// <summary>
            /// Checks the version before advancing, so a change is caught even on the final step.
            /// With three unchanged items, the fourth call returns false.
            /// </summary>
            public bool MoveNext()
            {
                if (m_version != m_collection.m_version)
                {
                    throw new System.InvalidOperationException(TextManager.Current["hd.error.InvalidOperationExceptionCollectionWasModifiedEnumerationOperationMayNotExecute"]);
                }

                ++m_index;
                return (m_index < m_collection.Count);
            }


            public void Reset()
            {
                m_index = -1;
            }
        }


        /// <summary>
        /// Holds no items of its own; each overridden member takes a lock on the wrapped list's
        /// SyncRoot and forwards the call.
        /// </summary>
        private class SyncDomainElementTypeCollection : DomainElementTypeCollection
        {
            private DomainElementTypeCollection m_collection;
            private object m_root;


            internal SyncDomainElementTypeCollection(DomainElementTypeCollection list)
                : base(Tag.Default)
            {
                // The lock object comes from the wrapped list, which for a plain list is the list
                // itself, so wrapping a wrapper keeps the same root.
                m_root = list.SyncRoot;
                m_collection = list;
            }


            public override void CopyTo(IDomainElementType[] array)
            {
                lock (m_root)
                    m_collection.CopyTo(array);
            }


            public override void CopyTo(IDomainElementType[] array, int start)
            {
                lock (m_root)
                    m_collection.CopyTo(array, start);
            }


            public override int Count
            {
                get { lock (m_root) return m_collection.Count; }
            }


            public override bool IsSynchronized
            {
                get { return true; }
            }


            public override object SyncRoot
            {
                get { return this.m_root; }
            }

            public override IDomainElementType this[int i]
            {
                get { lock (m_root) return m_collection[i]; }
                set { lock (m_root) m_collection[i] = value; }
            }


            public override int Add(IDomainElementType x)
            {
                lock (m_root)
                    return m_collection.Add(x);
            }


            public override void Clear()
            {
                lock (m_root)
                    m_collection.Clear();
            }


            public override bool Contains(IDomainElementType x)
            {
                lock (m_root)
                    return m_collection.Contains(x);
            }


            public override int IndexOf(IDomainElementType x)
            {
                lock (m_root)
                    return m_collection.IndexOf(x);
            }


            public override void Insert(int pos, IDomainElementType x)
            {
                lock (m_root)
                    m_collection.Insert(pos, x);
            }


            public override void Remove(IDomainElementType x)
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
            /// IsFixedSize and IsReadOnly read the wrapped list without taking the lock.
            /// </summary>
            public override bool IsFixedSize
            {
                get { return m_collection.IsFixedSize; }
            }


            public override bool IsReadOnly
            {
                get { return m_collection.IsReadOnly; }
            }


            /// <summary>
            /// The lock covers only the creation of the enumerator; stepping through it afterwards
            /// runs outside the lock.
            /// </summary>
            public override IDomainElementTypeCollectionEnumerator GetEnumerator()
            {
                lock (m_root)
                    return m_collection.GetEnumerator();
            }


            public override int Capacity
            {
                get { lock (m_root) return m_collection.Capacity; }
                set { lock (m_root) m_collection.Capacity = value; }
            }


            public override int AddRange(DomainElementTypeCollection x)
            {
                lock (m_root)
                    return m_collection.AddRange(x);
            }


            public override int AddRange(IDomainElementType[] x)
            {
                lock (m_root)
                    return m_collection.AddRange(x);
            }
        }


        /// <summary>
        /// Forwards every read to the wrapped list without locking and throws NotSupportedException
        /// from every change, including the indexer setter and the Capacity setter that TrimToSize
        /// goes through.
        /// </summary>
        private class ReadOnlyDomainElementTypeCollection : DomainElementTypeCollection
        {
            private DomainElementTypeCollection m_collection;

            internal ReadOnlyDomainElementTypeCollection(DomainElementTypeCollection list)
                : base(Tag.Default)
            {
                m_collection = list;
            }


            public override void CopyTo(IDomainElementType[] array)
            {
                m_collection.CopyTo(array);
            }


            public override void CopyTo(IDomainElementType[] array, int start)
            {
                m_collection.CopyTo(array, start);
            }


            public override int Count
            {
                get { return m_collection.Count; }
            }


            public override bool IsSynchronized
            {
                get { return m_collection.IsSynchronized; }
            }


            public override object SyncRoot
            {
                get { return this.m_collection.SyncRoot; }
            }

            public override IDomainElementType this[int i]
            {
                get { return m_collection[i]; }
                set { throw new System.NotSupportedException(TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]); }
            }


            public override int Add(IDomainElementType x)
            {
                throw new NotSupportedException(TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]);
            }


            public override void Clear()
            {
                throw new NotSupportedException(TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]);
            }


            public override bool Contains(IDomainElementType x)
            {
                return m_collection.Contains(x);
            }


            public override int IndexOf(IDomainElementType x)
            {
                return m_collection.IndexOf(x);
            }


            public override void Insert(int pos, IDomainElementType x)
            {
                throw new NotSupportedException(TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]);
            }


            public override void Remove(IDomainElementType x)
            {
                throw new NotSupportedException(TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]);
            }


            public override void RemoveAt(int pos)
            {
                throw new NotSupportedException(TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]);
            }


            /// <summary>
            /// Reports a fixed size whatever the wrapped list says, since every change is refused
            /// here.
            /// </summary>
            public override bool IsFixedSize
            {
                get { return true; }
            }


            public override bool IsReadOnly
            {
                get { return true; }
            }


            /// <summary>
            /// Returns the wrapped list's own enumerator, which still notices changes made to that
            /// list directly.
            /// </summary>
            public override IDomainElementTypeCollectionEnumerator GetEnumerator()
            {
                return m_collection.GetEnumerator();
            }


            public override int Capacity
            {
                get { return m_collection.Capacity; }
                set { throw new NotSupportedException(TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]); }
            }


            public override int AddRange(DomainElementTypeCollection x)
            {
                throw new NotSupportedException(TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]);
            }


            public override int AddRange(IDomainElementType[] x)
            {
                throw new NotSupportedException(TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]);
            }
        }
    }
}
