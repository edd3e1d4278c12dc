/*
 * Stores IReportSection items in a growable array with list behaviour, and also provides
 * synchronized and read-only wrappers that are built on the same class. Items sit in m_array slots
 * 0 to m_count-1. Growth goes through EnsureCapacity, which doubles the array through the Capacity
 * setter. Each mutation increments m_version, and the nested Enumerator compares that counter on
 * every MoveNext so it refuses to continue after a change. Synchronized and ReadOnly build the
 * wrappers through the Tag constructor, so they hold no array of their own and forward the members
 * they override to the wrapped list, either under that list's SyncRoot lock or by throwing
 * NotSupportedException on writes.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// The synchronized and read-only variants are nested subclasses exposed as this same public
    /// type, so callers tell them apart only through IsSynchronized, IsReadOnly and IsFixedSize.
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerStepThrough()]
    public class ReportSectionCollection : ICollection, IList, ICloneable, IDisposable
    {
        /// <summary>
        /// Serves only to select the protected constructor that the wrapper classes call, which
        /// leaves m_array null.
        /// </summary>
        protected enum Tag
        {
            Default
        }

        /// <summary>
        /// Each member of the returned wrapper locks the list's SyncRoot (the list itself for a
        /// plain list) before forwarding, so callers sharing the wrapper take turns; the list is
        /// not copied, and calls made directly on it take no lock.
        /// </summary>
        public static Syrofen.Framework.Support.ReportSectionCollection Synchronized(Syrofen.Framework.Support.ReportSectionCollection list)
        {
            if (list == null) throw new ArgumentNullException("list");
            return new SyncReportSectionCollection(list);
        }

        /// <summary>
        /// Returns a live view rather than a copy: reads pass through to the given list, so later
        /// changes to it show up, and write members throw NotSupportedException.
        /// </summary>
        public static Syrofen.Framework.Support.ReportSectionCollection ReadOnly(Syrofen.Framework.Support.ReportSectionCollection list)
        {
            if (list == null) throw new ArgumentNullException("list");
            return new ReadOnlyFieldCollection(list);
        }

        /// <summary>
        /// Typed enumerator contract returned by GetEnumerator, so callers read Current as
        /// IReportSection without a cast.
        /// </summary>
        public interface IReportSectionCollectionEnumerator
        {
            Support.IReportSection Current { get; }

            bool MoveNext();
            void Reset();
        }

        private const int DEFAULT_CAPACITY = 16;

        /// <summary>
        /// Only slots below m_count hold items; slots beyond it stay null because RemoveAt clears
        /// the vacated slot, and Clear and the Capacity setter allocate fresh arrays.
        /// </summary>
        private Support.IReportSection[] m_array;
        private int m_count = 0;
        /// <summary>
        /// Incremented by mutations so Enumerator can detect changes; it is not serialized, so a
        /// deserialized list restarts at 0.
        /// </summary>
        [NonSerialized]
        private int m_version = 0;

        public ReportSectionCollection()
        {
            m_array = new Support.IReportSection[DEFAULT_CAPACITY];
        }

        /// <summary>
        /// A capacity of 0 is allowed, because EnsureCapacity goes from an empty array to 16 slots
        /// on the first add.
        /// </summary>
        public ReportSectionCollection(int capacity)
        {
            m_array = new Support.IReportSection[capacity];
        }

        /// <summary>
        /// Sizes the array to the source count, and AddRange then grows it, because AddRange grows
        /// once the new count reaches the length: a source of 5 items gives capacity 10, and an
        /// empty source gives 16 through EnsureCapacity(0).
        /// </summary>
        public ReportSectionCollection(Syrofen.Framework.Support.ReportSectionCollection c)
        {
            m_array = new Support.IReportSection[c.Count];
            AddRange(c);
        }

        /// <summary>
        /// Uses the same sizing as the copy constructor: a 5-element array ends with capacity 10,
        /// and an empty array ends with 16.
        /// </summary>
        public ReportSectionCollection(Support.IReportSection[] a)
        {
            m_array = new Support.IReportSection[a.Length];
            AddRange(a);
        }

        /// <summary>
        /// Leaves m_array null and m_count 0 for the wrapper classes, which forward reads and
        /// writes to the list they wrap.
        /// </summary>
        protected ReportSectionCollection(ReportSectionCollection.Tag t)
        {
            m_array = null;
        }

        public virtual int Count
        {
            get { return m_count; }
        }

        public virtual void CopyTo(Support.IReportSection[] array)
        {
            this.CopyTo(array, 0);
        }

        /// <summary>
        /// The check amounts to Count &gt; array.Length - start: with 7 items, a 10-slot array and
        /// start 4, only 6 slots remain, so it throws.
        /// </summary>
        public virtual void CopyTo(Support.IReportSection[] array, int start)
        {
            if (m_count > array.GetUpperBound(0) + 1 - start)
                throw new System.ArgumentException(TextManager.Current["supportExceptionDestinationArray_NotLongEnough"]);

            Array.Copy(m_array, 0, array, start, m_count);
        }

        /// <summary>
        /// A plain list reports the backing array's value, which is false for an ordinary array;
        /// only the synchronized wrapper returns true.
        /// </summary>
        public virtual bool IsSynchronized
        {
            get { return m_array.IsSynchronized; }
        }

        /// <summary>
        /// The list itself is the lock object that the synchronized wrapper takes, so code that
        /// locks SyncRoot directly coordinates with that wrapper.
        /// </summary>
        public virtual object SyncRoot
        {
            get { return this; }
        }

        /// <summary>
        /// Both accessors reject indexes outside 0 to Count-1 even when spare slots exist; setting
        /// replaces the item in place and counts as a change for enumerators.
        /// </summary>
        public virtual Support.IReportSection this[int index]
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
        /// Grows only when full and then writes at the end. It returns the new item's index because
        /// m_count is post-incremented: adding to a list of 3 returns 3 and leaves Count at 4.
        /// </summary>
        public virtual int Add(Support.IReportSection item)
        {
            if (m_count == m_array.Length)
                EnsureCapacity(m_count + 1);

            m_array[m_count] = item;
            m_version++;

            return m_count++;
        }

        /// <summary>
        /// Replaces the array instead of nulling slots, so capacity returns to 16 whatever growth
        /// came before, and the old references are dropped.
        /// </summary>
        public virtual void Clear()
        {
            ++m_version;
            m_array = new Support.IReportSection[DEFAULT_CAPACITY];
            m_count = 0;
        }

        /// <summary>
        /// Makes a shallow copy sized to Count: the items are shared and only the array is new. The
        /// version carries over. Because it reads through the virtual Count and CopyTo, cloning a
        /// wrapper yields a plain list holding the wrapped items.
        /// </summary>
        public virtual object Clone()
        {
            Syrofen.Framework.Support.ReportSectionCollection a =
                new Syrofen.Framework.Support.ReportSectionCollection(Count);
            CopyTo(a.m_array, 0);
            a.m_count = Count;
            a.m_version = m_version;
            return a;
        }

        /// <summary>
        /// Scans linearly and calls Equals on each stored item, so matching follows the items' own
        /// Equals.
        /// </summary>
        public virtual bool Contains(Support.IReportSection item)
        {
            for (int i = 0; i != m_count; ++i)
                if (m_array[i].Equals(item))
                    return true;
            return false;
        }

        /// <summary>
        /// Returns the first matching position, or -1 when nothing matches.
        /// </summary>
        public virtual int IndexOf(Support.IReportSection item)
        {
            for (int i = 0; i != m_count; ++i)
                if (m_array[i].Equals(item))
                    return i;
            return -1;
        }

        /// <summary>
        /// Accepts index == Count to append; otherwise it shifts the tail right by one. With 3
        /// items, inserting at 1 moves items 1 and 2 to slots 2 and 3, writes slot 1, and Count
        /// becomes 4.
        /// </summary>
        public virtual void Insert(int index, Support.IReportSection item)
        {
            ValidateIndex(index, true);
            if (m_count == m_array.Length) EnsureCapacity(m_count + 1);
            if (index < m_count)
            {
                Array.Copy(m_array, index, m_array, index + 1, m_count - index);
            }

            m_array[index] = item;
            m_count++;
            m_version++;
        }

        /// <summary>
        /// Removes only the first match found by IndexOf; an absent item throws ArgumentException
        /// instead of being ignored.
        /// </summary>
        public virtual void Remove(Support.IReportSection item)
        {
            int i = IndexOf(item);

            if (i < 0)
                throw new ArgumentException(TextManager.Current["supportExceptionCannotRemoveSpecifiedItem_NotFoundInCollection"]);

            ++m_version;
            RemoveAt(i);
        }

        /// <summary>
        /// Count is decremented first so that m_count - index is the number of items after the
        /// removed one. With 4 items, removing index 1 sets Count to 3 and copies 2 items from
        /// slots 2 and 3 down to slots 1 and 2.
        /// </summary>
        public virtual void RemoveAt(int index)
        {
            ValidateIndex(index);
            m_count--;

            if (index < m_count)
            {
                Array.Copy(m_array, index + 1, m_array, index, m_count - index);
            }

            // Copies a null from a one-element array into the old last slot so the array keeps no
            // stale reference to the item that slot held.
            Support.IReportSection[] temp = new Support.IReportSection[1];
            Array.Copy(temp, 0, m_array, m_count, 1);
            ++m_version;
        }

        public virtual bool IsFixedSize
        {
            get { return false; }
        }

        public virtual bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// The enumerator is bound to the current version, so any later Add, Insert, Remove,
        /// RemoveAt, indexer set, Clear or AddRange makes its next MoveNext throw; a Capacity
        /// change does not.
        /// </summary>
        public virtual Syrofen.Framework.Support.ReportSectionCollection.IReportSectionCollectionEnumerator GetEnumerator()
        {
            return new Enumerator(this);
        }

        /// <summary>
        /// The setter clamps to Count, so no items are lost. A result of 0, which can happen only
        /// when Count is 0, allocates 16 slots unless the array is already empty. So 5 items trim
        /// to exactly 5, while an empty 16-slot list gets a new 16-slot array.
        /// </summary>
        public virtual int Capacity
        {
            get { return m_array.Length; }

            set
            {
                if (value < m_count)
                    value = m_count;

                if (value != m_array.Length)
                {
                    if (value > 0)
                    {
                        Support.IReportSection[] temp = new Support.IReportSection[value];
                        Array.Copy(m_array, temp, m_count);
                        m_array = temp;
                    }

                    else
                    {
                        m_array = new Support.IReportSection[DEFAULT_CAPACITY];
                    }
                }
            }
        }

        /// <summary>
        /// Grows when the combined count reaches the array length, not only when it exceeds it: 6
        /// items in 16 slots plus 10 more makes 16 &gt;= 16 and grows to 32. It returns the new
        /// Count, not the first index.
        /// </summary>
        public virtual int AddRange(Syrofen.Framework.Support.ReportSectionCollection x)
        {
            if (m_count + x.Count >= m_array.Length)
                EnsureCapacity(m_count + x.Count);

            // Copies through the other list's CopyTo, so passing a wrapper (whose array is null)
            // copies the items it wraps.
            x.CopyTo(m_array, m_count);
            m_count += x.Count;
            m_version++;

            return m_count;
        }

        /// <summary>
        /// Follows the same growth rule and return value as the collection overload.
        /// </summary>
        public virtual int AddRange(Support.IReportSection[] x)
        {
            if (m_count + x.Length >= m_array.Length)
                EnsureCapacity(m_count + x.Length);

            Array.Copy(x, 0, m_array, m_count, x.Length);
            m_count += x.Length;
            m_version++;

            return m_count;
        }

        /// <summary>
        /// Reuses the Capacity setter, so the empty case follows that setter's rule.
        /// </summary>
        public virtual void TrimToSize()
        {
            this.Capacity = m_count;
        }

        /// <summary>
        /// Disposes items in index order through the virtual Count and indexer, so on a wrapper it
        /// disposes the wrapped list's items. The items stay in the list afterwards, and an
        /// exception from one item stops the loop.
        /// </summary>
        public void Dispose()
        {
            for (int i = 0; i < Count; i++)
            {
                this[i].Dispose();
            }
        }

        #region Support methods
        private void ValidateIndex(int i)
        {
            ValidateIndex(i, false);
        }

        /// <summary>
        /// allowEqualEnd raises the upper bound to Count for Insert. With 3 items, reads, writes
        /// and RemoveAt accept 0 to 2 while Insert accepts 0 to 3; on an empty list only Insert at
        /// 0 passes.
        /// </summary>
        private void ValidateIndex(int i, bool allowEqualEnd)
        {
            int max = (allowEqualEnd) ? (m_count) : (m_count - 1);
            if (i < 0 || i > max)
                throw new ArgumentOutOfRangeException(TextManager.Current["supportExceptionIndexOutOfRange"], i, TextManager.Current["supportExceptionSpecifiedArgument_OutOfValidValuesRange"]);
        }

        /// <summary>
        /// Doubles the current length, or starts at 16 from an empty array, and uses min when
        /// doubling is not enough: 16 slots needing 20 give 32, and 16 slots needing 40 give 40.
        /// </summary>
        private void EnsureCapacity(int min)
        {
            int temp = (m_array.Length == 0) ? DEFAULT_CAPACITY : m_array.Length * 2;
            if (temp < min)
                temp = min;

            this.Capacity = temp;
        }
        #endregion

        #region Explicit interface implementations for ICollection and IList
        /// <summary>
        /// The cast needs a real IReportSection[]; an object[] fails with InvalidCastException
        /// before the bounds check runs.
        /// </summary>
        void ICollection.CopyTo(Array array, int start)
        {
            this.CopyTo((Support.IReportSection[])array, start);
        }

        /// <summary>
        /// The untyped IList members cast their argument to IReportSection, so a value of another
        /// type raises InvalidCastException before the list changes, while null passes the cast.
        /// </summary>
        object IList.this[int i]
        {
            get { return this[i]; }
            set { this[i] = (Support.IReportSection)value; }
        }

        int IList.Add(object x)
        {
            return this.Add((Support.IReportSection)x);
        }

        bool IList.Contains(object x)
        {
            return this.Contains((Support.IReportSection)x);
        }

        int IList.IndexOf(object x)
        {
            return this.IndexOf((Support.IReportSection)x);
        }

        void IList.Insert(int pos, object x)
        {
            this.Insert(pos, (Support.IReportSection)x);
        }

        void IList.Remove(object x)
        {
            this.Remove((Support.IReportSection)x);
        }

        void IList.RemoveAt(int pos)
        {
            this.RemoveAt(pos);
        }

        /// <summary>
        /// The cast succeeds because Enumerator implements both interfaces, and the wrappers return
        /// the wrapped list's Enumerator.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return (IEnumerator)GetEnumerator();
        }
        #endregion

        #region Inner Classes
        /// <summary>
        /// Remembers the list's version when it is created and starts at -1, before the first item.
        /// </summary>
        private class Enumerator : IEnumerator, Syrofen.Framework.Support.ReportSectionCollection.IReportSectionCollectionEnumerator
        {
            Syrofen.Framework.Support.ReportSectionCollection m_collection;
            int m_index;
            int m_version;

            internal Enumerator(Syrofen.Framework.Support.ReportSectionCollection tc)
            {
                m_collection = tc;
                m_index = -1;
                m_version = tc.m_version;
            }

            public Support.IReportSection Current
            {
                // Reads through the list indexer, so reading Current before the first MoveNext or
                // after the end throws ArgumentOutOfRangeException.
                get { return m_collection[m_index]; }
            }

            /// <summary>
            /// Checks the version before advancing, so a change made after the last read is still
            /// reported. With 2 items the calls return true, true, then false.
            /// </summary>
            public bool MoveNext()
            {
                if (m_version != m_collection.m_version)
                    throw new InvalidOperationException(TextManager.Current["supportExceptionCollectionWasModified_EnumerationOperationMayNotExecute"]);

                ++m_index;
                return (m_index < m_collection.Count) ? true : false;
            }

            /// <summary>
            /// Rewinds only the position; the captured version is kept, so after a change Reset
            /// does not make the enumerator usable again.
            /// </summary>
            public void Reset()
            {
                m_index = -1;
            }
            object IEnumerator.Current
            {
                get { return Current; }
            }

        }

        /// <summary>
        /// Each forwarded call runs inside a lock on the SyncRoot captured at construction;
        /// IsFixedSize and IsReadOnly forward without taking it.
        /// </summary>
        private class SyncReportSectionCollection : Syrofen.Framework.Support.ReportSectionCollection
        {
            private Syrofen.Framework.Support.ReportSectionCollection m_collection;
            private object m_root;

            internal SyncReportSectionCollection(Syrofen.Framework.Support.ReportSectionCollection list)
                : base(Syrofen.Framework.Support.ReportSectionCollection.Tag.Default)
            {
                // Taking the wrapped list's SyncRoot rather than the list itself means that
                // wrapping a wrapper shares the same lock object.
                m_root = list.SyncRoot;
                m_collection = list;
            }

            public override void CopyTo(Support.IReportSection[] array)
            {
                lock (this.m_root)
                {
                    m_collection.CopyTo(array);
                }
            }

            public override void CopyTo(Support.IReportSection[] array, int start)
            {
                lock (this.m_root)
                {
                    m_collection.CopyTo(array, start);
                }
            }

            public override int Count
            {
                get { lock (this.m_root) { return m_collection.Count; } }
            }

            public override bool IsSynchronized
            {
                get { return true; }
            }

            public override object SyncRoot
            {
                get { return this.m_root; }
            }

            public override Support.IReportSection this[int i]
            {
                get { lock (this.m_root) { return m_collection[i]; } }

                set { lock (this.m_root) { m_collection[i] = value; } }
            }

            public override int Add(Support.IReportSection x) { lock (this.m_root) { return m_collection.Add(x); } }

            public override void Clear() { lock (this.m_root) { m_collection.Clear(); } }

            public override bool Contains(Support.IReportSection x) { lock (this.m_root) { return m_collection.Contains(x); } }

            public override int IndexOf(Support.IReportSection x) { lock (this.m_root) { return m_collection.IndexOf(x); } }

            public override void Insert(int pos, Support.IReportSection x) { lock (this.m_root) { m_collection.Insert(pos, x); } }

            public override void Remove(Support.IReportSection x) { lock (this.m_root) { m_collection.Remove(x); } }

            public override void RemoveAt(int pos) { lock (this.m_root) { m_collection.RemoveAt(pos); } }

            public override bool IsFixedSize { get { return m_collection.IsFixedSize; } }

            public override bool IsReadOnly { get { return m_collection.IsReadOnly; } }

            /// <summary>
            /// The lock covers only creating the enumerator; iteration afterwards runs on the
            /// wrapped list outside it.
            /// </summary>
            public override Syrofen.Framework.Support.ReportSectionCollection.IReportSectionCollectionEnumerator GetEnumerator()
            {
                lock (this.m_root)
                {
                    return m_collection.GetEnumerator();
                }
            }

            public override int Capacity
            {
                get
                {
                    lock (this.m_root)
                    {
                        return m_collection.Capacity;
                    }
                }

                set
                {
                    lock (this.m_root)
                    {
                        m_collection.Capacity = value;
                    }
                }
            }

            public override int AddRange(Syrofen.Framework.Support.ReportSectionCollection x)
            {
                lock (this.m_root)
                {
                    return m_collection.AddRange(x);
                }
            }

            public override int AddRange(Support.IReportSection[] x)
            {
                lock (this.m_root)
                {
                    return m_collection.AddRange(x);
                }
            }
        }

        /// <summary>
        /// Holds a reference to the list: reads forward to it, every mutating member including the
        /// Capacity setter throws NotSupportedException, and IsFixedSize and IsReadOnly report
        /// true.
        /// </summary>
        private class ReadOnlyFieldCollection : Syrofen.Framework.Support.ReportSectionCollection
        {
            private Syrofen.Framework.Support.ReportSectionCollection m_collection;

            internal ReadOnlyFieldCollection(Syrofen.Framework.Support.ReportSectionCollection list)
                : base(Syrofen.Framework.Support.ReportSectionCollection.Tag.Default)
            {
                m_collection = list;
            }

            public override void CopyTo(Support.IReportSection[] array) { m_collection.CopyTo(array); }

            public override void CopyTo(Support.IReportSection[] array, int start) { m_collection.CopyTo(array, start); }

            public override int Count { get { return m_collection.Count; } }

            public override bool IsSynchronized { get { return m_collection.IsSynchronized; } }

            public override object SyncRoot { get { return this.m_collection.SyncRoot; } }

            public override Support.IReportSection this[int i]
            {
                get { return m_collection[i]; }
                set { throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]); }
            }

            public override int Add(Support.IReportSection x) { throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]); }

            public override void Clear() { throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]); }

            public override bool Contains(Support.IReportSection x) { return m_collection.Contains(x); }

            public override int IndexOf(Support.IReportSection x) { return m_collection.IndexOf(x); }

            public override void Insert(int pos, Support.IReportSection x) { throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]); }

            public override void Remove(Support.IReportSection x) { throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]); }

            public override void RemoveAt(int pos) { throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]); }

            public override bool IsFixedSize { get { return true; } }

            public override bool IsReadOnly { get { return true; } }

            public override Syrofen.Framework.Support.ReportSectionCollection.IReportSectionCollectionEnumerator GetEnumerator()
            {
                return m_collection.GetEnumerator();
            }

            public override int Capacity { get { return m_collection.Capacity; } set { throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]); } }

            public override int AddRange(Syrofen.Framework.Support.ReportSectionCollection x)
            {
                throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);
            }

            public override int AddRange(Support.IReportSection[] x)
            {
                throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);
            }
        }
        #endregion
    }
}
