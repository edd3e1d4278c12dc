/*
 * Stores GeometryRectangle items in a growable array with a live count, like a typed ArrayList,
 * and can hand out a locking wrapper, a read-only wrapper, an enumerator and a debugger view over
 * the same items. A version counter goes up on each change, and every enumerator compares it with
 * the value it took at creation so that it stops once the list has changed. The two wrappers are
 * subclasses that build through the protected Tag constructor, hold no array of their own and pass
 * every call to the wrapped list. Growth goes through EnsureCapacity and the Capacity setter,
 * which double the array or raise it to the size needed.
 */
using System;
using System.Diagnostics;
using System.Collections;

namespace Syrofen.Support.Support
{
    #region storage class
    [Serializable()]
    [DebuggerDisplay("Count = {Count}")]
    [DebuggerTypeProxy(typeof(GeometryRectangleCollectionProxy))]
    public class GeometryRectangleCollection : ICollection, IList, ICloneable
    {
        /// <summary>
        /// Only selects the protected constructor that leaves m_array unallocated, which the
        /// wrapper subclasses use.
        /// </summary>
        protected enum Tag { Default }

        /// <summary>
        /// Typed enumerator contract, so a foreach over GetEnumerator() gets GeometryRectangle
        /// values directly instead of objects.
        /// </summary>
        public interface IGeometryRectangleCollectionEnumerator
        {
            GeometryRectangle Current { get; }
            bool MoveNext();
            void Reset();
        }

        // A simple class to securely implement a typesafe enumerator.
        private class Enumerator : System.Collections.IEnumerator, IGeometryRectangleCollectionEnumerator
        {
            private GeometryRectangleCollection m_collection;
            private int m_index;
            /// <summary>
            /// Version of the collection when this enumerator was made; MoveNext compares it with
            /// the live one.
            /// </summary>
            private int m_version;

            internal Enumerator( GeometryRectangleCollection tc ) 
            {
                m_collection = tc;
                // Starts before the first element, so the first MoveNext moves to index 0.
                m_index = -1;
                m_version = tc.m_version;
            }

            public GeometryRectangle Current
            {
                // Reads through the indexer, which checks the range, so reading Current before the
                // first MoveNext (index -1) or after the end throws ArgumentOutOfRangeException;
                // it does not check the version.
                get { return m_collection[m_index]; }
            }

            public bool MoveNext()
            {
                // Any Add, Insert, Remove, set or Clear since creation changes m_version, so the
                // next step throws.
                if (m_version != m_collection.m_version)
                {
                    throw new System.InvalidOperationException(TextManager.Current["supportExceptionCollectionWasModified_EnumerationOperationMayNotExecute"]);
                }

                m_index++;
                // With 3 items, MoveNext returns true for indexes 0, 1 and 2, then false once
                // m_index reaches 3.
                if (m_index >= m_collection.Count)
                    return false;
                else
                    return true;
            }

            public void Reset()
            {
                // Keeps the version taken at creation, so a reset enumerator over a changed list
                // still throws on its next MoveNext.
                m_index = -1;
            }
            
            #region Implementation of System.Collections.IEnumerator
            object System.Collections.IEnumerator.Current 
            {
                get { return Current; }
            }
            #endregion
        }

        /// <summary>
        /// Every member takes a lock on the shared root object before it forwards to the wrapped
        /// list, so callers that also lock SyncRoot are serialized with it.
        /// </summary>
        private class SyncGeometryRectangleCollection : GeometryRectangleCollection
        {
            private GeometryRectangleCollection m_collection;
            private object m_root;

            /// <summary>
            /// The base array stays null. Clone, ToArray, TrimToSize and the explicit interface
            /// members reach the wrapped list only because they call the overridden virtual
            /// members.
            /// </summary>
            internal SyncGeometryRectangleCollection( GeometryRectangleCollection list ) : base( Tag.Default )
            {
                // Uses the wrapped list's SyncRoot rather than the list itself, so wrapping a
                // wrapper still locks the same innermost object.
                m_root = list.SyncRoot;
                m_collection = list;
            }

            public override void CopyTo( GeometryRectangle[] array)
            {
                lock (m_root) 
                { 
                    m_collection.CopyTo(array); 
                }
            }

            public override void CopyTo( GeometryRectangle[] array, int start)
            {
                lock (m_root) 
                { 
                    m_collection.CopyTo(array,start); 
                }
            }

            public override int Count
            {
                get { lock (m_root) { return m_collection.Count; } }
            }

            public override bool IsSynchronized
            {
                get { return true; }
            }

            public override object SyncRoot
            {
                get { return m_root; }
            }

            public override GeometryRectangle this[int i]
            {
                get { lock (m_root) { return m_collection[i]; } }
                set { lock (m_root) { m_collection[i] = value; } }
            }

            public override int Add(GeometryRectangle x)
            {
                lock (m_root) { return m_collection.Add(x); }
            }

            public override void Clear()
            {
                lock (m_root) { m_collection.Clear(); }
            }

            public override bool Contains( GeometryRectangle x)
            {
                lock (m_root) { return m_collection.Contains(x); }
            }

            public override int IndexOf( GeometryRectangle x)
            {
                lock (m_root) { return m_collection.IndexOf(x); }
            }

            public override void Insert(int pos, GeometryRectangle x)
            {
                lock (m_root) { m_collection.Insert(pos,x); }
            }

            public override void Remove( GeometryRectangle x)
            {
                lock (m_root) { m_collection.Remove(x); }
            }

            public override void RemoveAt(int pos)
            {
                lock (m_root) { m_collection.RemoveAt(pos); }
            }

            public override bool IsFixedSize 
            { 
                get { return m_collection.IsFixedSize; }
            }
            public override bool IsReadOnly 
            { 
                get { return m_collection.IsReadOnly; }
            }

            public override IGeometryRectangleCollectionEnumerator GetEnumerator()
            {
                // The lock covers only creating the enumerator; the iteration that follows runs
                // outside it.
                lock (m_root) { return m_collection.GetEnumerator(); }
            }

            public override int Capacity
            {
                get { lock (m_root) { return m_collection.Capacity; } }
                set { lock (m_root) { m_collection.Capacity = value; } }
            }

            public override int AddRange( GeometryRectangleCollection x)
            {
                lock (m_root) { return m_collection.AddRange(x); }
            }

            public override int AddRange( GeometryRectangle[] x)
            {
                lock (m_root) { return m_collection.AddRange(x); }
            }

            public override int AddRange( GeometryRectangle item, int count)
            {
                lock (m_root) { return m_collection.AddRange(item,count);}
            }

        };

        /// <summary>
        /// Reads pass through to the wrapped list and every change throws NotSupportedException, so
        /// changes made through the original list still show here.
        /// </summary>
        private class ReadOnlyGeometryRectangleCollection : GeometryRectangleCollection
        {
            private GeometryRectangleCollection m_collection;

            internal ReadOnlyGeometryRectangleCollection( GeometryRectangleCollection list ) : base( Tag.Default )
            {
                m_collection = list;
            }

            public override void CopyTo( GeometryRectangle[] array)
            {
                m_collection.CopyTo(array); 
            }

            public override void CopyTo( GeometryRectangle[] array, int start)
            {
                m_collection.CopyTo(array,start); 
            }

            public override int Count
            {
                get { return m_collection.Count; }
            }

            public override bool IsSynchronized
            {
                // Reports whatever the wrapped list reports, so a read-only view over a
                // synchronized wrapper says true.
                get { return m_collection.IsSynchronized; }
            }

            public override object SyncRoot
            {
                get { return m_collection.SyncRoot; }
            }

            public override GeometryRectangle this[int i]
            {
                get { return m_collection[i]; }
                set { throw new System.NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]); }
            }

            public override int Add(GeometryRectangle x)
            {
                throw new System.NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]); 
            }

            public override void Clear()
            {
                throw new System.NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]); 
            }

            public override bool Contains( GeometryRectangle x)
            {
                return m_collection.Contains(x);
            }

            public override int IndexOf( GeometryRectangle x)
            {
                return m_collection.IndexOf(x);
            }

            public override void Insert(int pos, GeometryRectangle x)
            {
                throw new System.NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]); 
            }

            public override void Remove( GeometryRectangle x)
            {
                throw new System.NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]); 
            }

            public override void RemoveAt(int pos)
            {
                throw new System.NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]); 
            }

            public override bool IsFixedSize 
            { 
                // Always fixed-size and read-only, whatever the wrapped list says.
                get { return true; }
            }
            public override bool IsReadOnly 
            { 
                get { return true; }
            }

            public override IGeometryRectangleCollectionEnumerator GetEnumerator()
            {
                // Hands out the wrapped list's own enumerator, so the version check follows
                // changes made to that list.
                return m_collection.GetEnumerator();
            }

            public override int Capacity
            {
                get { return m_collection.Capacity; }
                set { throw new System.NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]); }
            }

            public override int AddRange( GeometryRectangleCollection x)
            {
                throw new System.NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]); 
            }

            public override int AddRange( GeometryRectangle[] x)
            {
                throw new System.NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]); 
            }

            public override int AddRange( GeometryRectangle item, int count)
            {
                throw new System.NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]); 
            }
        };

        /// <summary>
        /// Builds a new wrapper on each call; the wrapper and the list share one set of items, not
        /// a copy.
        /// </summary>
        public static GeometryRectangleCollection Synchronized( GeometryRectangleCollection list )
        {
            if (list == null)
            {
                throw new System.ArgumentNullException("list");
            }
            return new SyncGeometryRectangleCollection( list );
        }

        /// <summary>
        /// Throws ArgumentNullException for null; otherwise builds a view over the same items.
        /// </summary>
        public static GeometryRectangleCollection ReadOnly( GeometryRectangleCollection list )
        {
            if (list == null)
            {
                throw new System.ArgumentNullException("list");
            }
            return new ReadOnlyGeometryRectangleCollection( list );
        }

        /// <summary>
        /// Size of a new or cleared collection, and the growth floor when the array is empty.
        /// </summary>
        private const int DEFAULT_CAPACITY = 16;

        /// <summary>
        /// Slots 0 to m_count-1 hold the items; the rest hold default values, and m_count never
        /// exceeds m_array.Length.
        /// </summary>
        private GeometryRectangle[] m_array;
        private int m_count;
        /// <summary>
        /// Not serialized, so a deserialized collection starts its version again at zero.
        /// </summary>
        [NonSerialized]
        private int m_version;

        public GeometryRectangleCollection()
        {
            m_array = new GeometryRectangle[DEFAULT_CAPACITY];
        }
        /// <summary>
        /// A capacity of zero is allowed: the first Add then grows the array to DEFAULT_CAPACITY. A
        /// negative capacity throws from the array allocation.
        /// </summary>
        public GeometryRectangleCollection(int capacity)
        {
            m_array = new GeometryRectangle[capacity];
        }

        public GeometryRectangleCollection(GeometryRectangleCollection c)
        {
            // Sizes the array to the source's count exactly; when that count is zero, AddRange
            // then grows it to DEFAULT_CAPACITY.
            m_array = new GeometryRectangle[c.Count];
            AddRange(c);
        }

        public GeometryRectangleCollection(GeometryRectangle[] a)
        {
            m_array = new GeometryRectangle[a.Length];
            AddRange(a);
        }

        /// <summary>
        /// Allocates no storage, so any subclass built this way must override every member that
        /// would touch m_array.
        /// </summary>
        protected GeometryRectangleCollection(Tag t)
        {
            m_array = null;
        }

        public virtual int Count
        {
            get { return m_count; }
        }

        virtual public void CopyTo( GeometryRectangle[] array)  
        {
            CopyTo( array, 0 );
        }

        virtual public void CopyTo( GeometryRectangle[] array, int start)  
        {
            // Checks the room left after start: a destination of length 10 with start 4 has room
            // for 6, so a list of 7 items throws ArgumentException before anything is copied.
            if (m_count > array.GetUpperBound(0) + 1 - start)
            {
                throw new System.ArgumentException(TextManager.Current["supportExceptionDestinationArray_NotLongEnough"]);
            }

            System.Array.Copy(m_array, 0, array, start, m_count);
        }

        #region ICollection Members

        void ICollection.CopyTo(Array array, int start)
        {
            // The cast throws InvalidCastException when the destination is not a GeometryRectangle
            // array.
            CopyTo((GeometryRectangle[])array, start);
        }

        #endregion
   
        virtual public bool IsSynchronized
        {
            // The array's own flag, which is false for arrays, so a plain collection reports
            // itself as not synchronized.
            get { return m_array.IsSynchronized; }
        }

        virtual public object SyncRoot
        {
            // The collection itself is the lock object that Synchronized wrappers lock on.
            get { return this; }
        }

        virtual public GeometryRectangle this[int index]  
        {
            get 
            { 
                ValidateIndex(index);
                return m_array[index]; 
            }
            set 
            { 
                ValidateIndex(index);
                // A set also counts as a change, so enumerators that are open fail on their next
                // step.
                m_version++; 
                m_array[index] = value; 
            }
        }

        virtual public int Add(GeometryRectangle item)  
        {
            // Grows only when full: with 16 items in 16 slots, EnsureCapacity(17) doubles the
            // array to 32.
            if (m_count == m_array.Length)
            {
                EnsureCapacity(m_count + 1);
            }

            m_array[m_count] = item;
            m_version++;
            // Returns the index the item was stored at, i.e. the count before the increment.
            return m_count++;
        }

        virtual public void Clear()  
        {
            m_version++;
            // Swaps in a fresh array instead of clearing the old one, so capacity drops back to
            // DEFAULT_CAPACITY whatever it was.
            m_array = new GeometryRectangle[DEFAULT_CAPACITY];
            m_count = 0;
        }

        /// <summary>
        /// Always builds a plain collection, even when called on a wrapper, because it reads the
        /// items through the virtual Count and CopyTo. The version is carried over as well.
        /// </summary>
        virtual public object Clone()  
        {
            int count = Count;
            GeometryRectangleCollection clone = new GeometryRectangleCollection(count);

            CopyTo(clone.m_array, 0);
            clone.m_count = count;
            clone.m_version = m_version;

            return clone;
        }
   
        virtual public bool Contains(GeometryRectangle item)  
        {
            // Linear scan of the used slots, comparing with the stored element's Equals; slots
            // past m_count are never looked at.
            for (int i=0; i!=m_count; ++i)
            {
                if (m_array[i].Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        virtual public int IndexOf(GeometryRectangle item)  
        {
            // Returns the first matching index scanning from 0, so with duplicates the lowest
            // position wins; -1 means not found.
            for (int i=0; i!=m_count; ++i)
            {
                if (m_array[i].Equals(item))
                {
                    return i;
                }
            }
            return -1;
        }

        virtual public void Insert(int index, GeometryRectangle item)  
        {
            // Allows index == Count, which appends; anything past that, or negative, throws.
            ValidateIndex(index, true);
            if (m_count == m_array.Length)
            {
                EnsureCapacity(m_count + 1);
            }

            if (index < m_count)
            {
                // Shifts the tail up one slot. With 3 items and index 1, elements 1 and 2 move to
                // slots 2 and 3, freeing slot 1.
                System.Array.Copy(m_array, index, m_array, index + 1, m_count - index);
            }

            m_array[index] = item;
            ++m_count;
            ++m_version;   
        }

        virtual public void Remove(GeometryRectangle item)  
        {
            // Removes only the first match found by IndexOf, and throws ArgumentException rather
            // than doing nothing when there is none.
            int i = IndexOf(item);
            if (i < 0)
            {
                throw new System.ArgumentException(TextManager.Current["supportExceptionCannotRemoveSpecifiedItem_NotFoundInCollection"]);
            }

            m_version++;
            RemoveAt(i);
        }
   
        virtual public void RemoveAt(int index)  
        {
            ValidateIndex(index);

            // With 4 items, removing index 1 lowers the count to 3, moves elements 2 and 3 down to
            // slots 1 and 2, then clears slot 3.
            m_count--;
            if (index < m_count)
            {
                System.Array.Copy(m_array, index + 1, m_array, index, m_count - index);
            }

            // We can't set the deleted entry equal to null, because it might be a value type.
            // Instead, we'll create an empty single-element array of the right type and copy it
            // over the entry we want to erase.
            GeometryRectangle[] temp = new GeometryRectangle[1];
            System.Array.Copy(temp, 0, m_array, m_count, 1);
            m_version++;   
        }

        #region IList Members

        virtual public bool IsFixedSize  
        {
            // A plain collection grows and changes freely; only the read-only wrapper reports
            // true.
            get { return false; }
        }

        virtual public bool IsReadOnly  
        {
            get { return false; }
        }

        object IList.this[int i]  
        {
            get { return this[i]; }
            // The casts in these IList members throw InvalidCastException for values of other
            // types.
            set { this[i] = (GeometryRectangle)value; }
        }

        int IList.Add(object x)  
        {
            return Add((GeometryRectangle)x);
        }

        bool IList.Contains(object x)  
        {
            return Contains((GeometryRectangle)x);
        }

        int IList.IndexOf(object x)  
        {
            return IndexOf((GeometryRectangle)x);
        }

        void IList.Insert(int pos, object x)  
        {
            Insert(pos, (GeometryRectangle)x);
        }

        void IList.Remove(object x)  
        {
            Remove((GeometryRectangle)x);
        }

        void IList.RemoveAt(int pos)  
        {
            RemoveAt(pos);
        }
        #endregion
        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            // Returns the private Enumerator, which also implements the non-generic IEnumerator,
            // so the cast succeeds.
            return (IEnumerator)this.GetEnumerator();
        }

        #endregion

        virtual public IGeometryRectangleCollectionEnumerator GetEnumerator()
        {
            // Each call gives a new enumerator with its own position and version snapshot.
            return new Enumerator(this);
        }

        virtual public int Capacity
        {
            get { return m_array.Length; }
            set { 
                // Never drops below the count, so no item can be cut off. Changing capacity does
                // not change the version.
                if (value < m_count)
                {
                    value = m_count;
                }

                if (value != m_array.Length) 
                {   
                    // Reached only when the count is also 0; the array then goes back to
                    // DEFAULT_CAPACITY instead of length zero, so with an empty list even a
                    // request for 0 ends at 16.
                    if (value > 0) 
                    {
                        GeometryRectangle[] temp = new GeometryRectangle[value];
                        System.Array.Copy(m_array, temp, m_count);
                        m_array = temp;
                    }
                    else 
                    {
                        m_array = new GeometryRectangle[DEFAULT_CAPACITY];
                    }
                }
            }
        }

        /// <summary>
        /// Copies through x's CopyTo, so a wrapper passed as x copies the items it wraps.
        /// Adding a list to itself copies only the original items, because x.Count is read before
        /// m_count changes.
        /// </summary>
        virtual public int AddRange( GeometryRectangleCollection x)     
        {
            // Grows when the result would fill or pass the current length; EnsureCapacity takes
            // the larger of double the length and the size needed.
            if (m_count + x.Count >= m_array.Length)
            {
                EnsureCapacity(m_count + x.Count);
            }

            x.CopyTo(m_array, m_count);
            m_count += x.Count;
            m_version++;
            return m_count;
        }

        virtual public int AddRange( GeometryRectangle[] x)    
        {
            // Same growth rule as the collection overload; the items are copied in one Array.Copy
            // after the current end.
            if (m_count + x.Length >= m_array.Length)
            {
                EnsureCapacity(m_count + x.Length);
            }
            System.Array.Copy(x, 0, m_array, m_count, x.Length);
            m_count += x.Length;
            m_version++;
            return m_count;
        }

        virtual public int AddRange( GeometryRectangle item, int count) 
        {
            if (m_count + count >= m_array.Length)
            {
                EnsureCapacity(m_count + count);
            }

            // Stores the same item count times after the current end. Unlike Add, all AddRange
            // overloads return the new count, not an index.
            for (int i = 0; i < count; i++)
            {
                m_array[m_count + i] = item;
            }

            m_count += count;
            m_version++;
            return m_count;
        }

        virtual public void TrimToSize()
        {
            // Shrinks the array to the count; on an empty list the Capacity setter makes it
            // DEFAULT_CAPACITY instead.
            this.Capacity = m_count;
        }

        virtual public GeometryRectangle[] ToArray() 
        {
            // Gives a new array of exactly Count items, separate from the internal storage.
            GeometryRectangle[] temp = new GeometryRectangle[Count];
            CopyTo(temp, 0);
            return temp;
        }

        private void ValidateIndex(int i) 
        {
            ValidateIndex(i, false);
        }

        private void ValidateIndex(int i, bool allowEqualEnd) 
        {
            // Reading or replacing allows 0 to Count-1; inserting also allows Count itself.
            int max = (allowEqualEnd) ? (m_count) : (m_count-1);
            if (i < 0 || i > max)
            {
                throw new System.ArgumentOutOfRangeException(TextManager.Current["supportExceptionIndexOutOfRange"], i, TextManager.Current["supportExceptionSpecifiedArgument_OutOfValidValuesRange"]);
            }
        }

        private void EnsureCapacity(int min) 
        {
            // Doubles the length, or starts at DEFAULT_CAPACITY when the array is empty, then
            // raises to min when that is still too small: 16 slots needing 40 give 32, so 40 is
            // used.
            int newCapacity = m_array.Length == 0 ? DEFAULT_CAPACITY : m_array.Length * 2;
            if (newCapacity < min)
            {
                newCapacity = min;
            }
            this.Capacity = newCapacity;
        }

        #region Debugger proxy
        /// <summary>
        /// Lets the debugger show the stored items rather than the backing array with its unused
        /// slots.
        /// </summary>
        internal class GeometryRectangleCollectionProxy
        {
            private readonly GeometryRectangleCollection m_source;

            public GeometryRectangleCollectionProxy(GeometryRectangleCollection source)
            {
                m_source = source;
            }

            /// <summary>
            /// RootHidden lists the array's elements straight under the collection instead of under
            /// a Data node.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
            public GeometryRectangle[] Data
            {
                get 
                {
                    // Reads through the indexer, so only the first Count items appear.
                    GeometryRectangle[] result = new GeometryRectangle[m_source.Count];
                    for (int i = 0; i < m_source.Count; i++)
                        result[i] = m_source[i];
                    return result;
                }
            }                        
        }
        #endregion
    }
    #endregion
}
