/*
 * A growable array of IElementListManagerElement that also implements IList and ICloneable. Items
 * sit in m_array from index 0 to m_count - 1; when every slot is full the array doubles, starting
 * from 16 slots when it is empty. Every change bumps m_version, and an enumerator that sees a
 * different version throws on its next MoveNext. Synchronized and ReadOnly return wrapper
 * subclasses that hold no array of their own. Each overridden member forwards to the wrapped list,
 * either under a lock on its SyncRoot or, for writes on the read-only view, by throwing
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Manager
{
    [Serializable]
    public class ElementListManagerElementCollection
        : System.Collections.IList, ICloneable
    {
        #region Public Methods

        /// <summary>
        /// Starts with DEFAULT_CAPACITY, that is 16, empty slots.
        /// </summary>
        public ElementListManagerElementCollection()
            : base()
        {
            m_array = new IElementListManagerElement[DEFAULT_CAPACITY];
        }

        /// <summary>
        /// A capacity of 0 gives an empty array; the first Add then grows it to 16 through
        /// EnsureCapacity.
        /// </summary>
        public ElementListManagerElementCollection(int capacity)
        {
            m_array = new IElementListManagerElement[capacity];
        }

        /// <summary>
        /// Copies c's element references, not the elements themselves, into an array sized exactly
        /// to c.Count.
        /// </summary>
        public ElementListManagerElementCollection(ElementListManagerElementCollection c)
        {
            m_array = new IElementListManagerElement[c.Count];
            AddRange(c);
        }

        public ElementListManagerElementCollection(IElementListManagerElement[] a)
        {
            m_array = new IElementListManagerElement[a.Length];
            AddRange(a);
        }

        /// <summary>
        /// Used only by the wrapper subclasses. m_array stays null because they forward to another
        /// list instead of storing items.
        /// </summary>
        protected ElementListManagerElementCollection(Tag t)
        {
            m_array = null;
        }

        /// <summary>
        /// The wrapper locks on list.SyncRoot, which for a plain collection is the list itself, so
        /// code that locks that object directly also excludes the wrapper's calls.
        /// </summary>
        public static ElementListManagerElementCollection Synchronized(ElementListManagerElementCollection list)
        {
            if (list == null)
                throw new ArgumentNullException();
            return new SyncElementListManagerElementCollection(list);
        }

        /// <summary>
        /// Returns a view, not a copy: later changes made through the original reference show
        /// through the wrapper.
        /// </summary>
        public static ElementListManagerElementCollection ReadOnly(ElementListManagerElementCollection list)
        {
            if (list == null)
                throw new ArgumentNullException();
            return new ReadOnlyElementListManagerElementCollection(list);
        }

        #endregion

        #region Properties

        public virtual int Count					{ get { return m_count; } }

        /// <summary>
        /// Arrays report false here, so only the synchronized wrapper answers true.
        /// </summary>
        public virtual bool IsSynchronized			{ get { return m_array.IsSynchronized; } }

        public virtual object SyncRoot				{ get { return this; } }

        /// <summary>
        /// Valid indexes run from 0 to Count-1; spare array slots beyond Count exist but cannot be
        /// reached here. Setting an item counts as a change and invalidates open enumerators.
        /// </summary>
        public virtual IElementListManagerElement this[int index]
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

        public virtual bool IsFixedSize { get { return false; } }

        public virtual bool IsReadOnly { get { return false; } }

        public virtual int Capacity
        {
            get
            {
                return m_array.Length;
            }
            // A request below Count is raised to Count, so trimming never drops items. A result of
            // 0, which only happens when the list is empty, allocates 16 slots instead of an empty
            // array; e.g. TrimToSize on an empty list leaves capacity 16.
            set
            {
                if(value < m_count)
                    value = m_count;
                if(value != m_array.Length)
                {
                    if(value > 0)
                    {
                        IElementListManagerElement[] newarray = new IElementListManagerElement[value];
                        Array.Copy(m_array, newarray, m_count);
                        m_array = newarray;
                    }
                    else
                    {
                        m_array = new IElementListManagerElement[DEFAULT_CAPACITY];
                    }
                }
            }
        }

        #endregion

        #region Methods

        public virtual void CopyTo(IElementListManagerElement[] array)
        {
            this.CopyTo(array, 0);
        }

        /// <summary>
        /// Compares Count with the room from start to the end of array. A 10-slot array with start
        /// 4 has 6 free slots, so copying 7 items throws ArgumentException. Only references are
        /// copied.
        /// </summary>
        public virtual void CopyTo(IElementListManagerElement[] array, int start)
        {
            if(m_count > array.GetUpperBound(0)+1-start)
                throw new ArgumentException("Destination array was not long enough.");

            Array.Copy(m_array, 0, array, start, m_count);
        }

        /// <summary>
        /// Grows only when every slot is used, and returns the index the item took, which is the
        /// old Count.
        /// </summary>
        public virtual int Add(IElementListManagerElement item)
        {
            if(m_count == m_array.Length)
                EnsureCapacity(m_count+1);

            m_array[m_count] = item;
            m_version++;

            return m_count++;
        }

        /// <summary>
        /// Replaces the array with a fresh 16-slot one instead of emptying the old one, so capacity
        /// resets as well.
        /// </summary>
        public virtual void Clear()
        {
            ++m_version;
            m_array = new IElementListManagerElement[DEFAULT_CAPACITY];
            m_count = 0;
        }

        /// <summary>
        /// Shallow copy: the new list shares the same element objects. It also takes m_version, so
        /// the copy starts at the source's version.
        /// </summary>
        public virtual object Clone()
        {
            ElementListManagerElementCollection newColl = new ElementListManagerElementCollection(Count);
            CopyTo(newColl.m_array, 0);
            newColl.m_count = Count;
            newColl.m_version = m_version;

            return newColl;
        }

        /// <summary>
        /// Calls Equals on each stored entry, so a null entry within Count makes the search throw
        /// NullReferenceException.
        /// </summary>
        public virtual bool Contains(IElementListManagerElement item)
        {
            for(int i=0; i != m_count; ++i)
                if(m_array[i].Equals(item))
                    return true;
            return false;
        }

        /// <summary>
        /// Scans from index 0 and returns the first match, or -1 when there is none; a null entry
        /// in range throws here as it does in Contains.
        /// </summary>
        public virtual int IndexOf(IElementListManagerElement item)
        {
            for(int i=0; i != m_count; ++i)
                if(m_array[i].Equals(item))
                    return i;
            return -1;
        }

        /// <summary>
        /// The index may equal Count, which appends; anything past that throws. Items from the
        /// index onward move up one slot, so inserting X at 1 into [A,B,C] gives [A,X,B,C].
        /// </summary>
        public virtual void Insert(int index, IElementListManagerElement item)
        {	
            ValidateIndex(index, true);  // allow to insert after the end
            if(m_count == m_array.Length)
                EnsureCapacity(m_count + 1);
            if(index < m_count)
            {
                Array.Copy(m_array, index, m_array, index + 1, m_count - index);
            }
            m_array[index] = item;
            m_count++;
            m_version++;
        }

        /// <summary>
        /// Throws ArgumentException with a localized message when the item is absent; when several
        /// entries are equal, only the first one is removed.
        /// </summary>
        public virtual void Remove(IElementListManagerElement item)
        {
            int i = this.IndexOf(item);
            if(-1 == i)
                throw new ArgumentException(TextManager.Current["hfm.error.ArgumentExceptionCannotRemoveSpecifiedItemSinceNotFoundInCollection"]);
            ++m_version;
            this.RemoveAt(i);
        }

        /// <summary>
        /// With Count 5 and index 1, Count becomes 4, the three entries at 2..4 move to 1..3, and
        /// the old last slot, index 4, is then cleared.
        /// </summary>
        public virtual void RemoveAt(int index)
        {
            ValidateIndex(index);  

            m_count--;

            if(index < m_count)
            {
                Array.Copy(m_array, index + 1, m_array, index, m_count - index);
            }

            // Copying from a new one-element array writes null into the freed slot, so the array
            // no longer keeps a reference to the item that moved out of it.
            IElementListManagerElement[] temp = new IElementListManagerElement[1];
            Array.Copy(temp, 0, m_array, m_count, 1);
            m_version++;
        }

        /// <summary>
        /// The enumerator records m_version now. Any Add, Insert, Remove, RemoveAt, Clear, AddRange
        /// or indexer set before its next MoveNext makes that call throw.
        /// </summary>
        public virtual IElementListManagerElementCollectionEnumerator GetEnumerator()
        {
            return new Enumerator(this);
        }

        /// <summary>
        /// Grows first so the whole range fits, then copies the range after the current last item
        /// and returns the new Count.
        /// </summary>
        public virtual int AddRange(ElementListManagerElementCollection x)
        {
            if(m_count + x.Count >= m_array.Length)
                this.EnsureCapacity(m_count + x.Count);
            x.CopyTo(m_array, m_count);
            m_count += x.Count;
            m_version++;
            return m_count;
        }

        /// <summary>
        /// Works like the list overload but copies straight from the array; null entries in x are
        /// stored as they are.
        /// </summary>
        public virtual int AddRange(IElementListManagerElement[] x)
        {
            if(m_count + x.Length >= m_array.Length)
                this.EnsureCapacity(m_count + x.Length);
            Array.Copy(x, 0, m_array, m_count, x.Length);
            m_count += x.Length;
            m_version++;
            return m_count;
        }

        /// <summary>
        /// See the Capacity setter: an empty list ends up with 16 slots, not 0.
        /// </summary>
        public virtual void TrimToSize()
        {
            this.Capacity = m_count;
        }

        #endregion

        #region Private / Protected methods

        private void ValidateIndex(int i)
        {
            ValidateIndex(i, false);
        }

        /// <summary>
        /// allowEqualEnd raises the upper bound from Count - 1 to Count so that Insert can append;
        /// with Count 3, index 3 passes only when the flag is set.
        /// </summary>
        private void ValidateIndex(int i, bool allowEqualEnd)
        {
            int max = (allowEqualEnd) ? (m_count) : (m_count-1);
            if( i < 0 || i > max)
                throw new ArgumentOutOfRangeException("Index was out of range.  Must be non-negative and less than the size of the collection.", i, "Specified argument was out of the range of valid values.");
        }

        /// <summary>
        /// Doubles the current length, or uses 16 when the array is empty, and takes min instead
        /// when that is larger. With 16 slots and min 17 the new capacity is 32, while an AddRange
        /// that needs 40 gets exactly 40.
        /// </summary>
        private void EnsureCapacity(int min)
        {
            int newCapacity = ((m_array.Length == 0) ? DEFAULT_CAPACITY : m_array.Length * 2);
            if(newCapacity < min)
                newCapacity = min;
            this.Capacity = newCapacity;
        }

        #endregion

        #region Members

        private IElementListManagerElement[] m_array;
        private int m_count = 0; 
        /// <summary>
        /// Excluded from serialization, so a deserialized collection starts at version 0.
        /// </summary>
        [NonSerialized] private int m_version = 0;

        /// <summary>
        /// Size used for a new empty list, after Clear, and as the first step of growth from an
        /// empty array.
        /// </summary>
        private const int DEFAULT_CAPACITY = 16;
        

        protected enum Tag { Default }
        #endregion

        #region Older interfaces



        /// <summary>
        /// Starts before the first item, at index -1. MoveNext checks the version before it steps,
        /// so a change to the list is reported on the following call, not at the moment the change
        /// happens.
        /// </summary>
        private class Enumerator : System.Collections.IEnumerator, IElementListManagerElementCollectionEnumerator
        {
            internal Enumerator(ElementListManagerElementCollection tc)
            {
                m_collection = tc;
                m_index = -1;
                m_version = tc.m_version;
            }

            /// <summary>
            /// Reads through the indexer, so reading Current before the first MoveNext, or after
            /// MoveNext has returned false, throws ArgumentOutOfRangeException.
            /// </summary>
            public IElementListManagerElement Current
            {
                get
                {
                    return m_collection[m_index];
                }
            }

            object System.Collections.IEnumerator.Current
            {
                get
                {
                    return Current;
                }
            }

            public bool MoveNext()
            {
                if(m_version != m_collection.m_version)
                    throw new InvalidOperationException(TextManager.Current["hfm.error.InvalidOperationExceptionCollectionWasModifiedEnumerationOperationMayNotExecute"]);
                ++m_index;
                return ( ( m_index < m_collection.Count) ? (true) : (false));
            }

            /// <summary>
            /// Only rewinds the position. The version recorded at creation stays, so a list changed
            /// since then still makes MoveNext throw.
            /// </summary>
            public void Reset()
            {
                m_index = -1;
            }

            private ElementListManagerElementCollection m_collection;
            private int m_index;
            private int m_version;
        }

        /// <summary>
        /// Forwards each overridden member to the wrapped list while holding the lock on that
        /// list's SyncRoot.
        /// </summary>
        private class SyncElementListManagerElementCollection : ElementListManagerElementCollection
        {

            internal SyncElementListManagerElementCollection(ElementListManagerElementCollection list)
                : base(ElementListManagerElementCollection.Tag.Default)
            {
                this.m_root = list.SyncRoot;
                this.m_collection = list;
            }

            public override void CopyTo(IElementListManagerElement[] array)
            {
                lock(this.m_root)
                    this.m_collection.CopyTo(array);
            }

            public override void CopyTo(IElementListManagerElement[] array, int start)
            {
                lock(this.m_root)
                    this.m_collection.CopyTo(array, start);
            }

            public override int Count
            {
                get
                {
                    lock(this.m_root)
                        return m_collection.Count;
                }
            }

            public override bool IsSynchronized
            {
                get { return true; }
            }

            public override object SyncRoot
            {
                get { return this.m_root; }
            }

            public override IElementListManagerElement this[int i]
            {
                get
                {
                    lock(this.m_root)
                        return m_collection[i];
                }
                set
                {
                    lock(this.m_root)
                        m_collection[i] = value;
                }
            }

            public override int Add(IElementListManagerElement x)
            {
                lock(this.m_root)
                    return m_collection.Add(x);
            }

            public override void Clear()
            {
                lock(this.m_root)
                    m_collection.Clear();
            }

            public override bool Contains(IElementListManagerElement x)
            {
                lock(this.m_root)
                    return m_collection.Contains(x);
            }

            public override int IndexOf(IElementListManagerElement x)
            {
                lock(this.m_root)
                    return m_collection.IndexOf(x);
            }

            public override void Insert(int pos, IElementListManagerElement x)
            {
                lock(this.m_root)
                    m_collection.Insert(pos, x);
            }

            public override void Remove(IElementListManagerElement x)
            {
                lock(this.m_root)
                    m_collection.Remove(x);
            }

            public override void RemoveAt(int pos)
            {
                lock(this.m_root)
                    m_collection.RemoveAt(pos);
            }

            public override bool IsFixedSize
            {
                get { return m_collection.IsFixedSize; }
            }

            public override bool IsReadOnly
            {
                get { return m_collection.IsReadOnly; }
            }

            /// <summary>
            /// The lock covers only the creation of the enumerator; the walk that follows runs
            /// without it, so callers that need a stable view lock SyncRoot themselves.
            /// </summary>
            public override IElementListManagerElementCollectionEnumerator GetEnumerator()
            {
                lock(this.m_root)
                    return m_collection.GetEnumerator();
            }

            public override int Capacity
            {
                get
                {
                    lock(this.m_root)
                        return m_collection.Capacity;
                }
                set
                {
                    lock(this.m_root)
                        m_collection.Capacity = value;
                }
            }

            public override int AddRange(ElementListManagerElementCollection x)
            {
                lock(this.m_root)
                    return m_collection.AddRange(x);
            }

            public override int AddRange(IElementListManagerElement[] x)
            {
                lock(this.m_root)
                    return m_collection.AddRange(x);
            }

            private ElementListManagerElementCollection m_collection;
            private object m_root;
        }

        /// <summary>
        /// Reads go to the wrapped list, every member that would change it throws
        /// NotSupportedException, and IsFixedSize and IsReadOnly report true.
        /// </summary>
        private class ReadOnlyElementListManagerElementCollection : ElementListManagerElementCollection
        {

            internal ReadOnlyElementListManagerElementCollection(ElementListManagerElementCollection list)
                : base(ElementListManagerElementCollection.Tag.Default)
            {
                m_collection = list;
            }

            public override void CopyTo(IElementListManagerElement[] array)
            {
                m_collection.CopyTo(array);
            }

            public override void CopyTo(IElementListManagerElement[] array, int start)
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
                get { return m_collection.SyncRoot; }
            }

            public override IElementListManagerElement this[int i]
            {
                get { return m_collection[i]; }
                set { throw new NotSupportedException("This is a Read Only Collection and can not be modified"); }
            }

            public override int Add(IElementListManagerElement x)
            {
                throw new NotSupportedException("This is a Read Only Collection and can not be modified");
            }

            public override void Clear()
            {
                throw new NotSupportedException("This is a Read Only Collection and can not be modified");
            }

            public override bool Contains(IElementListManagerElement x)
            {
                return m_collection.Contains(x);
            }

            public override int IndexOf(IElementListManagerElement x)
            {
                return m_collection.IndexOf(x);
            }

            public override void Insert(int pos, IElementListManagerElement x)
            {
                throw new NotSupportedException("This is a Read Only Collection and can not be modified");
            }

            public override void Remove(IElementListManagerElement x)
            {
                throw new NotSupportedException("This is a Read Only Collection and can not be modified");
            }

            public override void RemoveAt(int pos)
            {
                throw new NotSupportedException("This is a Read Only Collection and can not be modified");
            }

            public override bool IsFixedSize
            {
                get { return true; }
            }

            public override bool IsReadOnly
            {
                get { return true; }
            }

            /// <summary>
            /// Hands out the wrapped list's own enumerator, so changes made through the original
            /// reference still invalidate it.
            /// </summary>
            public override IElementListManagerElementCollectionEnumerator GetEnumerator()
            {
                return m_collection.GetEnumerator();
            }

            public override int Capacity
            {
                get
                {
                    return m_collection.Capacity;
                }
                set
                {
                    throw new NotSupportedException("This is a Read Only Collection and can not be modified");
                }
            }

            public override int AddRange(ElementListManagerElementCollection x)
            {
                throw new NotSupportedException("This is a Read Only Collection and can not be modified");
            }

            public override int AddRange(IElementListManagerElement[] x)
            {
                throw new NotSupportedException("This is a Read Only Collection and can not be modified");
            }

            private ElementListManagerElementCollection m_collection;
        }

        #region ICollection Members

        /// <summary>
        /// The cast throws InvalidCastException when array is not an IElementListManagerElement
        /// array.
        /// </summary>
        void System.Collections.ICollection.CopyTo(Array array, int start)
        {
            this.CopyTo((IElementListManagerElement[])array, start);
        }

        #endregion

        #region IList Members

        /// <summary>
        /// Non-generic IList access casts each value to IElementListManagerElement, so an object of
        /// another type throws InvalidCastException on set, Add, Contains, IndexOf, Insert and
        /// Remove.
        /// </summary>
        object System.Collections.IList.this[int i]
        {
            get
            {
                return this[i];
            }
            set
            {
                this[i] = (IElementListManagerElement)value;
            }
        }

        int System.Collections.IList.Add(object x)
        {
            return this.Add((IElementListManagerElement)x);
        }

        bool System.Collections.IList.Contains(object x)
        {
            return this.Contains((IElementListManagerElement)x);
        }

        int System.Collections.IList.IndexOf(object x)
        {
            return this.IndexOf((IElementListManagerElement)x);
        }

        void System.Collections.IList.Insert(int pos, object x)
        {
            this.Insert(pos, (IElementListManagerElement)x);
        }

        void System.Collections.IList.Remove(object x)
        {
            this.Remove((IElementListManagerElement)x);
        }

        void System.Collections.IList.RemoveAt(int pos)
        {
            this.RemoveAt(pos);
        }

        #endregion

        # region IEnumerable Members

        /// <summary>
        /// The cast succeeds because the private Enumerator implements both enumerator interfaces.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return (System.Collections.IEnumerator)this.GetEnumerator();
        }

        #endregion
        /// <summary>
        /// Strongly typed enumerator contract returned by GetEnumerator and implemented by
        /// Enumerator.
        /// </summary>
        public interface IElementListManagerElementCollectionEnumerator
        {
            IElementListManagerElement Current { get;}
            bool MoveNext();
            void Reset();
        }
        #endregion
    }
}
