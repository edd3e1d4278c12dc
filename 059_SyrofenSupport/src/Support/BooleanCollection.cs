using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.ConstrainedExecution;

namespace Syrofen.Support.Support
{
    /// <summary> 
    /// Implements a extended strongly typed collection of Boolean items. 
    /// </summary> 
    [Serializable()]
    [DebuggerDisplay("Count = {Count}"), DebuggerTypeProxy(typeof(BooleanCollectionProxy))]
    [DebuggerStepThrough()]
    public class BooleanCollection : ICollection, IList, ICloneable
    {
        /// <summary>
        /// Used by the default constructor, by Clear, by a Capacity of zero on an empty collection,
        /// and as the first size when a zero-length array has to grow.
        /// </summary>
        private const int DEFAULT_CAPACITY = 16;

        private bool[] m_array;
        private int m_count = 0;
        /// <summary>
        /// Not serialized, so a deserialized collection starts again at version zero; only
        /// enumerators created after that compare against it.
        /// </summary>
        [NonSerialized()]
        private int m_version = 0;
        
        #region Enumerator
        /// <summary>
        /// Implements both interfaces so that the non-generic IEnumerable.GetEnumerator can cast
        /// the typed enumerator to IEnumerator.
        /// </summary>
        private class Enumerator : System.Collections.IEnumerator, IBooleanCollectionEnumerator
        {
            #region Implementation (data) 

            private BooleanCollection m_collection;
            private int m_index;
            private int m_version;
            #endregion

            #region Construction 

            internal Enumerator (BooleanCollection tc) 
            {
                m_collection = tc;
                m_index = -1;
                // Snapshot of the version at creation; any later write to the collection makes it
                // differ.
                m_version = tc.m_version;
            }
            #endregion

            #region Operations (type-safe Enumerator) 

            public bool MoveNext() 
            {
                // The version is checked only here, not in Current, so a change is detected on the
                // next MoveNext.
                if(m_version != m_collection.m_version)
                    throw new InvalidOperationException(TextManager.Current["supportExceptionCollectionWasModified_EnumerationOperationMayNotExecute"]);
                m_index++;

                return (m_index < m_collection.Count);
            }


            public bool Current 
            {
                // Reads through the indexer, so Current before the first MoveNext (index -1) or
                // after the end throws ArgumentOutOfRangeException.
                get { return(m_collection[m_index]); }
            }
            #endregion

            #region Operations (type-unsafe IEnumerable) 


            object System.Collections.IEnumerator.Current 
            {
                get { return(Current); }
            }


            public void Reset() 
            {
                // Reset does not refresh the stored version; after the collection has changed,
                // MoveNext keeps throwing.
                m_index = -1;
            }
            #endregion
        }
        #endregion

        #region Implementation (static wrapper) 

        /// <summary>
        /// Built with the storage-less constructor, so its own array is null: every member that
        /// touches storage must be overridden here to forward to the wrapped collection.
        /// </summary>
        private class SyncBooleanCollection : BooleanCollection 
        {
            #region Implementation (data) 
            private BooleanCollection m_collection;
            private object m_root;
            #endregion

            #region Construction 
            internal SyncBooleanCollection( BooleanCollection list ): base( Tag.Default ) 
            {
                // The lock object is read once, when the wrapper is made; every forwarded call
                // below locks on that same object.
                m_root = list.SyncRoot;
                m_collection = list;
            }
            #endregion

            #region Type-safe 

            public override void  CopyTo( bool[] array )
            { 
                lock( m_root )
                    m_collection.CopyTo( array );
            }

            public override void  CopyTo(bool[] array, int start )
            { 
                lock( m_root )
                    m_collection.CopyTo( array, start );
            }

            public override int Count 
            {
                get 
                { 
                    lock( m_root )
                        return m_collection.Count;
                }
            }


            public override bool IsSynchronized
            {
                get { return true; }
            }

            public override object SyncRoot
            {
                get { return m_root; }
            }

            public override bool this[int i]
            {
                get 
                {
                    lock( m_root )
                        return m_collection[i];
                }
                set 
                {
                    lock( m_root ) 
                        m_collection[i] = value;
                }
            }

            public override int Add( bool x ) 
            {
                lock( m_root )
                    return m_collection.Add( x );
            }

            public override void Clear() 
            {
                lock( m_root )
                    m_collection.Clear();
            }

            public override bool Contains( bool x ) 
            {
                lock( m_root )
                    return m_collection.Contains( x );
            }

            public override int IndexOf( bool x ) 
            {
                lock( m_root )
                    return m_collection.IndexOf( x );
            }

            public override void Insert( int pos, bool x ) 
            {
                lock( m_root )
                    m_collection.Insert( pos, x );
            }

            public override void  Remove(bool x)
            {
                lock( m_root )
                    m_collection.Remove( x );
            }

            public override void RemoveAt( int pos )
            {
                lock( m_root )
                    m_collection.RemoveAt( pos );
            }

            /// <summary>
            /// Not locked: in the shown implementations this property and IsReadOnly return
            /// constants.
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
            /// The lock covers only creating the enumerator, not the iteration. Callers must hold
            /// SyncRoot around the whole loop, or a concurrent write makes MoveNext throw.
            /// </summary>
            public override IBooleanCollectionEnumerator GetEnumerator() 
            {
                lock( m_root )
                    return m_collection.GetEnumerator();
            }

            public override object Clone()
            {
                lock( m_root )
                    return m_collection.Clone();
            }

            public override bool[] ToArray()
            {
                lock( m_root )
                    return m_collection.ToArray();
            }

            #endregion
            #region Reference Type wrapper only 	

            public override int Capacity 
            {
                get 
                {
                    lock( m_root )
                        return m_collection.Capacity;
                }
                set 
                {
                    lock( m_root )
                        m_collection.Capacity = value;
                }
            }
            #endregion
            #region Strongly typed CollectionBase only 	

            public override int AddRange( BooleanCollection x ) 
            {
                lock( m_root )
                    return m_collection.AddRange( x );
            }

            public override int AddRange( bool[] x ) 
            {
                lock( m_root )
                    return m_collection.AddRange( x );
            }

            public override int AddRange( bool item, int count ) 
            {
                lock( m_root )
                    return m_collection.AddRange( item, count );
            }
            #endregion
        }

        #endregion

        #region Static Wrappers 

        /// <summary> 
        /// Creates a synchronized (thread-safe) wrapper for a BooleanCollection instance. 
        /// </summary> 
        /// <returns> 
        /// A synchronized BooleanCollection wrapper. 
        /// </returns> 
        public static BooleanCollection Synchronized( BooleanCollection list )
        {
            if( list == null )
                throw new ArgumentNullException("list");

            return new SyncBooleanCollection( list );
        }
        #endregion

        #region ReadOnly 

        /// <summary>
        /// A live view of the wrapped list, not a copy: changes made through the original are
        /// visible here. Every write member throws NotSupportedException.
        /// </summary>
        private class ReadOnlyBooleanCollection : BooleanCollection 
        {
            #region Implementation (data) 
            private BooleanCollection m_collection;
            #endregion

            #region Construction 

            internal ReadOnlyBooleanCollection( BooleanCollection list ): base( Tag.Default ) 
            {
                m_collection = list;
            }
            #endregion

            #region Type-safe ReadOnly 
            public override void  CopyTo(bool[] array)
            { 
                m_collection.CopyTo(array);
            }

            public override void  CopyTo(bool[] array, int start)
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

            public override bool this[int i]
            {
                get { return m_collection[i]; }
                set { throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]); }
            }

            public override int Add(bool x) 
            {
                throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);
            }

            public override void Clear() 
            {
                throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);
            }

            public override bool Contains(bool x) 
            {
                return m_collection.Contains( x );
            }

            public override int IndexOf(bool x) 
            {
                return m_collection.IndexOf( x );
            }

            public override void Insert(int pos, bool x) 
            {
                throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]); 
            }

            public override void Remove(bool x)
            {
                throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]); 
            }

            public override void RemoveAt(int pos)
            {
                throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]); 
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
            /// The enumerator interface has no setter, so the wrapped list's own enumerator is
            /// handed out; it still throws if the wrapped list changes during enumeration.
            /// </summary>
            public override IBooleanCollectionEnumerator GetEnumerator() 
            {
                return m_collection.GetEnumerator(); // Note: not readonly!
            }

            public override object Clone()
            {
                return m_collection.Clone();
            }

            public override bool[] ToArray()
            {
                return m_collection.ToArray();
            }

            #endregion
            #region ReadOnly, Reference Type Wrapper Only 

            public override int Capacity 
            {
                get { return( m_collection.Capacity ); }
                set { throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]); } //List is Fixed
            }
            #endregion
            #region ReadOnly, CollectionBase Only 

            public override int AddRange( BooleanCollection x ) 
            {
                throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]); 
            }

            public override int AddRange( bool[] x ) 
            {
                throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]); 
            }

            public override int AddRange( bool item, int count ) 
            {
                throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]); 
            }
            #endregion
        }
        /// <summary> 
        /// Creates a read-only wrapper for a BooleanCollection instance. 
        /// </summary> 
        /// <returns> 
        /// A read-only BooleanCollection wrapper. 
        /// </returns> 
        public static BooleanCollection ReadOnly( BooleanCollection list )
        {
            if( list == null )
                throw new ArgumentNullException("list");

            return new ReadOnlyBooleanCollection( list );
        }
        #endregion		


        #region Type-safe IBooleanCollectionEnumerator
        /// <summary>
        /// Current is typed bool so loops over this interface read values without boxing; only the
        /// IEnumerator view boxes.
        /// </summary>
        public interface IBooleanCollectionEnumerator 
        {
            bool Current 
            {
                get; // Note: not object type!
            } 
            bool MoveNext();
            void Reset();
        }
        #endregion


        #region Construction 

        /// <summary> 
        /// Initializes a new instance of the BooleanCollection class that is 
        /// empty and has the default initial capacity. 
        /// </summary> 
        /// <remarks> 
        /// Capacity always will have 16 elements by default. Use Capacity property 
        /// to change the capacity of a BooleanCollection. Or Use AddRange method to add array 
        /// or BooleanCollection instance to the end of the current collection. As both will 
        /// increase the Capacity of current BooleanCollection.  
        /// </remarks> 
        public BooleanCollection() 
        {
            m_array = new bool[DEFAULT_CAPACITY];
        }

        /// <summary> 
        /// Initializes a new instance of the BooleanCollection class that has the 
        /// specified initial Capacity. 
        /// </summary> 
        /// <param name="capacity"> 
        /// Initial Capacity of collection, which could be changed later. 
        /// </param> 
        public BooleanCollection( int capacity ) 
        {
            // A capacity of zero is allowed; the first Add then grows the array to
            // DEFAULT_CAPACITY. A negative capacity throws OverflowException from the array
            // allocation.
            m_array = new bool[ capacity ];
        }

        /// <summary> 
        /// Initializes a new instance of the BooleanCollection class that contains elements copied from another collection. 
        /// </summary> 
        /// <remarks> 
        /// Capacity will be equal to the count of copied elements. 
        /// </remarks> 
        /// <param name="c"> 
        /// A BooleanCollection which elements will be copied to the new collection. 
        /// </param>
        public BooleanCollection( BooleanCollection c )
        {
            m_array = new bool[c.Count];
            AddRange( c );
        }

        /// <summary> 
        /// Initializes a new instance of the BooleanCollection class that contains elements copied from an array. 
        /// </summary> 
        /// <remarks> 
        /// Capacity will be equal to the count of copied elements. 
        /// </remarks> 
        /// <param name="a"> 
        /// The array whose elements are copied to the new list. 
        /// </param> 
        public BooleanCollection( bool[] a )
        {
            m_array = new bool[a.Length];
            AddRange( a );
        }

        /// <summary> 
        /// Allow subclasses to avoid our default constructors 
        /// </summary> 
        protected BooleanCollection( Tag t )
        {
            // Leaves the collection with no storage at all. Only for wrappers that forward every
            // member to another collection.
            m_array = null;
        }

        #endregion


        #region ICollection Implementation

        /// <summary> 
        /// Gets the number of elements actually contained in the BooleanCollection. 
        /// </summary> 
        public virtual int Count
        {
            get { return m_count; }
        }

        /// <summary> 
        /// Copies the entire BooleanCollection to a one-dimensional 
        /// Boolean array. 
        /// </summary> 
        /// <param name="array"> 
        /// The one-dimensional Boolean array that is the destination of the 
        /// elements copied from BooleanCollection. The array must have zero-based 
        /// indexing. 
        /// </param> 
        /// <remarks> 
        /// The elements are copied to the Array in the same order in which the enumerator 
        /// iterates through the BooleanCollection. 
        /// 
        /// This method is an O(n) operation, where n is Count. 
        /// </remarks> 
        public virtual void CopyTo(bool[] array)
        {
            this.CopyTo(array, 0);
        }

        /// <summary> 
        /// Copies the BooleanCollection or a portion of it to a one-dimensional array. 
        /// </summary> 
        /// <param name="array"> 
        /// The one-dimensional Array that is the destination of the elements 
        /// copied from BooleanCollection. The Array must have zero-based indexing. 
        /// </param> 
        /// <param name="start"> 
        /// The zero-based index in array at which copying begins. 
        /// </param> 
        /// <remarks> 
        /// The elements are copied to the Array in the same order in which the enumerator 
        /// iterates through the BooleanCollection. 
        /// 
        /// This method is an O(n) operation, where n is Count. 
        /// </remarks> 
        public virtual void CopyTo( bool[] array, int start )
        {
            // For a zero-based array this tests Count against the room after start. Example: 5
            // items, array length 6, start 2 leaves room for 4, so it throws.
            if ( m_count > array.GetUpperBound(0) + 1 - start )
                throw new ArgumentException(TextManager.Current["supportExceptionDestinationArray_NotLongEnough"]);
            System.Array.Copy( m_array, 0, array, start, m_count );
        }

        /// <summary> 
        /// Gets a value indicating whether access to the BooleanCollection is synchronized (thread-safe). 
        /// </summary> 
        /// <returns> 
        /// true if access to the BooleanCollection is synchronized (thread-safe); otherwise, false. 
        /// </returns> 
        public virtual bool IsSynchronized 
        {
            // Arrays report false here, so a plain collection reports itself as not synchronized.
            get { return m_array.IsSynchronized; }
        }

        /// <summary> 
        /// Gets an object that can be used to synchronize access to the BooleanCollection. 
        /// </summary> 
        /// <returns > 
        /// An object that can be used to synchronize access to the BooleanCollection. 
        /// </returns> 
        public virtual object SyncRoot 
        {
            // This is the collection itself, so the object returned stays the same when the array
            // is replaced by growth, by Capacity or by Clear.
            get { return this; }
        }

        #endregion


        #region IList Implementation

        /// <summary> 
        /// Gets or sets the element at the specified index. 
        /// </summary> 
        /// <returns> 
        /// The element at the specified index. 
        /// </returns> 
        /// <param name="index"> 
        /// The zero-based index of the element to get or set. 
        /// </param> 
        /// <exception cref="System.ArgumentOutOfRangeException">index is less than zero<br />-or-<br />index is equal to or greater than <see cref="Count" />.</exception>
        /// <remarks> 
        /// C# language uses 'this' keyword to implement indexers.  
        /// 
        /// This property provides the ability to access a specific element in the collection 
        /// by using the following syntax: myCollection[index]. 
        /// 
        /// Reading from this property is an O(1) operation, writing is also O(1). 
        /// </remarks> 
        public virtual bool this[int index] 
        {
            get 
            {
                ValidateIndex(index); // throws
                return m_array[index];
            }
            set 
            {
                ValidateIndex(index); // throws
                // Every write bumps the version, even one that stores the value already there, so
                // open enumerators are invalidated.
                ++m_version;
                m_array[index] = value;
            }
        }

        /// <summary> 
        /// Adds an item to the BooleanCollection. 
        /// </summary> 
        /// <param name="item"> 
        /// The Boolean to be added to the end of the BooleanCollection. 
        /// </param> 
        /// <returns> 
        /// The position into which the new element was inserted. 
        /// </returns> 
        public virtual int Add(bool item)
        {
            if (m_count == m_array.Length) 
                EnsureCapacity(m_count + 1);

            m_array[m_count] = item;
            m_version++;
            // Returns the slot used, then counts it. Example: with 3 items the value goes to index
            // 3, 3 is returned and Count becomes 4.
            return m_count++;
        }

        /// <summary> 
        /// Removes all items from the BooleanCollection. 
        /// </summary> 
        /// <remarks> 
        /// After this operation Capacity of the BooleanCollection is set to default value, (that is 16). 
        /// </remarks> 
        public virtual void Clear()
        {
            ++m_version;
            // A new array is allocated instead of zeroing the old one, so Capacity returns to 16
            // whatever it was before.
            m_array = new bool[DEFAULT_CAPACITY];
            m_count = 0;
        }

        /// <summary> 
        /// Creates a shallow copy of the BooleanCollection. 
        /// </summary> 
        public virtual object Clone()
        {
            // The clone's capacity is exactly Count; cloning an empty collection gives a
            // zero-length array, which grows to 16 on the first Add.
            BooleanCollection newColl = new BooleanCollection( m_count );
            Array.Copy(m_array, 0, newColl.m_array, 0, m_count);
            newColl.m_count = m_count;
            newColl.m_version = m_version;
            return newColl;
        }

        /// <summary> 
        /// Determines whether a given element is in the BooleanCollection. 
        /// </summary> 
        /// <param name="item"> 
        /// The Boolean to check for. 
        /// </param> 
        /// <returns> 
        /// true if value is found in the BooleanCollection; otherwise, false. 
        /// </returns> 
        /// <remarks> 
        /// This method determines equality using the default equality comparer. 
        /// 
        /// This method performs a linear search; therefore, the average execution time 
        /// is proportional to Count. That is, this method is an O(n) operation, where 
        /// n is Count. 
        /// </remarks> 
        public virtual bool Contains(bool item)
        {
            // Stops at Count, so unused slots past the end are never searched.
            for(int i =0; i != m_count; ++i )
                if(m_array[i].Equals(item))
                    return true;

            return false;
        }

        /// <summary> 
        /// Searches for the specified object and returns the zero-based index 
        /// of the first occurrence within the entire BooleanCollection. 
        /// </summary> 
        /// <param name="item"> 
        /// The Boolean to locate in the BooleanCollection. 
        /// </param> 
        /// <returns> 
        /// The zero-based index of the first occurrence of value within the entire 
        /// BooleanCollection, if found; otherwise, -1. 
        /// </returns> 
        /// <remarks> 
        /// This method determines equality using the default equality comparer. 
        /// 
        /// This method performs a linear search; therefore, the average execution time 
        /// is proportional to Count. That is, this method is an O(n) operation, where 
        /// n is Count. 
        /// </remarks> 
        public virtual int IndexOf(bool item)
        {
            for( int i = 0; i != m_count; ++i)
                if( m_array[i].Equals( item ) )
                    return i;
            return -1;
        }

        /// <summary> 
        /// Inserts an element into the BooleanCollection at the specified index. 
        /// </summary> 
        /// <param name="index"> 
        /// The zero-based index at which value should be inserted. 
        /// </param> 
        /// <param name="item"> 
        /// The Boolean to insert. 
        /// </param> 
        /// <exception cref="System.ArgumentOutOfRangeException">index is less than zero<br />-or-<br />index is greater than <see cref="Count" />.</exception>
        public virtual void Insert(int index, bool item)
        {
            // index may equal Count, which appends at the end.
            ValidateIndex(index, true); // throws

            if (m_count == m_array.Length) 
                EnsureCapacity(m_count + 1);
            if (index < m_count) 
            {
                // Shifts the tail right by one. Example: 4 items, insert at 1 moves the 3 items at
                // 1..3 to 2..4.
                Array.Copy(m_array, index, m_array, index + 1, m_count - index);
            }
            m_array[index] = item;
            m_count++;
            m_version++;
        }

        /// <summary> 
        /// Removes the first occurrence of a specific object from the BooleanCollection. 
        /// </summary> 
        /// <param name="item"> 
        /// The Boolean to remove from the BooleanCollection. 
        /// </param> 
        /// <exception cref="System.ArgumentException">The specified value was not found in the BooleanCollection.</exception>
        /// <remarks> 
        /// This method determines equality using the default equality comparer.  
        /// 
        /// This method performs a linear search; therefore, the average execution time 
        /// is proportional to Count. That is, this method is an O(n) operation, where 
        /// n is Count. 
        /// </remarks> 
        public virtual void Remove(bool item)
        {
            // A value that is not present is an error here, not a no-op.
            int i = IndexOf( item );
            if ( i < 0 )
                throw new ArgumentException(TextManager.Current["supportExceptionCannotRemoveSpecifiedItem_NotFoundInCollection"]);
            // The version is bumped here and again in RemoveAt; only its inequality with an
            // enumerator's snapshot matters.
            ++m_version;
            RemoveAt(i);
        }

        /// <summary> 
        /// Removes the element at the specified index of the BooleanCollection. 
        /// </summary> 
        /// <param name="index"> 
        /// The zero-based index of the element to remove. 
        /// </param> 
        /// <exception cref="System.ArgumentOutOfRangeException">index is less than zero<br />-or-<br /> index is equal to or greater than <see cref="Count" />.</exception>
        /// <remarks> 
        /// This method should be used if you want to remove an element from BooleanCollection  
        /// given a specified index.  
        /// 
        /// This method is an O(n) operation, where n is Count. 
        /// </remarks> 
        public virtual void RemoveAt(int index)
        {
            ValidateIndex(index); // throws

            // Decremented first, so m_count - index below is the number of items after the removed
            // one. Example: 5 items, remove at 1: Count becomes 4 and the 3 items at 2..4 move to
            // 1..3.
            m_count--;

            if (index < m_count) 
            {
                System.Array.Copy(m_array, index + 1, m_array, index, m_count - index);
            }
            // We can't set the deleted entry equal to null, because it might be a value type. 
            // Instead, we'll create an empty single-element array of the right type and copy it 
            // over the entry we want to erase. 
            bool[] temp = new bool[1];
            Array.Copy(temp, 0, m_array, m_count, 1);
            m_version++;
        }

        /// <summary> 
        /// Gets a value indicating whether the BooleanCollection has a fixed size. 
        /// </summary> 
        /// <value> 
        /// true if the BooleanCollection has a fixed size; otherwise, false. 
        /// </value> 
        public virtual bool IsFixedSize 
        {
            get { return false; }
        }

        /// <summary> 
        /// Gets a value indicating whether the IList is read-only. 
        /// </summary> 
        /// <value> 
        /// true if the BooleanCollection is read-only; otherwise, false. 
        /// </value> 
        public virtual bool IsReadOnly 
        {
            get { return false; }
        }

        #endregion

        #region Type-Safe IEnumerable

        /// <summary> 
        /// Returns an enumerator that can iterate through the BooleanCollection. 
        /// </summary> 
        /// <returns> 
        /// An IBooleanCollectionEnumerator for the entire BooleanCollection. 
        /// </returns>  
        /// <remarks> 
        /// Enumerators only allow reading the data in the collection. Enumerators cannot 
        /// be used to modify the underlying collection.  
        ///  
        /// Initially, the enumerator is positioned before the first element in the collection. 
        /// Reset also brings the enumerator back to this position. At this position, calling  
        /// Current property is undefined. Therefore, you must call MoveNext to advance the 
        /// enumerator to the first element of the collection before reading the 
        /// value of Current. 
        /// 
        /// Current returns the same object until either MoveNext or 
        /// Reset is called. MoveNext sets Current to the next 
        /// element. 
        /// 
        /// If MoveNext passes the end of the collection, the enumerator is 
        /// positioned after the last element in the collection and MoveNext 
        /// returns false. When the enumerator is at this position, subsequent calls 
        /// to MoveNext also return false. If the last call to 
        /// MoveNext returned false, Current is undefined. 
        /// To set Current to the first element of the collection again, you can 
        /// call Reset followed by MoveNext. 
        /// 
        /// An enumerator remains valid as long as the collection remains unchanged.  
        /// If changes are made to the collection, such as adding, modifying or deleting  
        /// elements, the enumerator is irrecoverably invalidated. 
        /// The next call to the enumerator's MoveNext method throws 
        /// a InvalidOperationException. This ensures that the enumerator does  
        /// not accidentally use stale data. 
        /// </remarks> 
        public virtual IBooleanCollectionEnumerator GetEnumerator() 
        {
            return new Enumerator( this );
        }


        #endregion
        
        #region Reference Type ONLY

        /// <summary> 
        /// Gets or sets the number of elements that the BooleanCollection can contain. 
        /// </summary> 
        /// <value> 
        /// The number of elements that the BooleanCollection can contain. 
        /// </value> 
        /// <remarks> 
        /// Capacity is the number of elements that the BooleanCollection can store before resizing is required.  
        ///  
        /// Get Capacity returns the size of the internal array in BooleanCollection. 
        /// 
        /// Capacity is always greater than or equal to Count; a smaller value is raised to Count. 
        /// If Count exceeds Capacity while adding elements, the Capacity 
        /// is increased by automatically reallocating the internal array 
        /// before copying the old elements and adding the new element. 
        /// 
        /// If the Capacity value is set to zero, it is reset to the default, 16. 
        /// 
        /// If the value of Capacity is greater than existing value, the new storage 
        /// will be allocated and all the old elements will be copied to the new storage. 
        /// </remarks> 
        public virtual int Capacity 
        {
            get { return m_array.Length; }
            set 
            {
                // Capacity never drops below Count. Example: with 10 items, setting 4 gives 10.
                if ( value < m_count )
                    value = m_count;

                if ( value != m_array.Length ) 
                {
                    // Zero is reached only when the collection is empty (a negative request is
                    // first raised to Count, 0); it then becomes DEFAULT_CAPACITY, never a
                    // zero-length array.
                    if ( value > 0 ) 
                    {
                        bool[] newArray = new bool[value];
                        Array.Copy(m_array, newArray, m_count);
                        m_array = newArray;
                    }
                    else 
                    {
                        m_array = new bool[DEFAULT_CAPACITY];
                    }
                }
            }
        }
        #endregion

        #region CollectionBase Only 

        /// <summary> 
        /// Adds the elements of another BooleanCollection to the end of the BooleanCollection. 
        /// </summary> 
        /// <param name="x"> 
        /// The BooleanCollection whose elements should be added to the end of BooleanCollection. 
        /// </param> 
        /// <returns> 
        /// The new number of elements in the BooleanCollection. 
        /// </returns> 
        /// <remarks> 
        /// If you just want to copy elements of one collection to the another, you need to create a new 
        /// instance of BooleanCollection and pass the old one to the constructor. 
        /// </remarks> 
        public virtual int AddRange( BooleanCollection x )
        {
            // Uses >=, so it grows even when the items would fit exactly. Example: 10 items,
            // capacity 16, adding 6 grows the array to 32.
            if (m_count + x.Count >= m_array.Length) 
                EnsureCapacity(m_count + x.Count);

            // Copies through x's CopyTo, so wrappers forward to the collection they wrap.
            x.CopyTo( m_array, m_count );
            m_count += x.Count;
            m_version++;
            return m_count;

        }

        /// <summary> 
        /// Adds the elements of an Boolean array to the end of the BooleanCollection. 
        /// </summary> 
        /// <param name="x"> 
        /// The array whose elements should be added to the end of BooleanCollection. 
        /// </param> 
        /// <returns> 
        /// The new number of elements in the BooleanCollection. 
        /// </returns> 
        public virtual int AddRange( bool[] x )
        {
            // Same growth rule as the collection overload: an exact fit still doubles the array.
            if (m_count + x.Length >= m_array.Length) 
                EnsureCapacity(m_count + x.Length);
            System.Array.Copy( x, 0, m_array, m_count, x.Length );
            m_count += x.Length;
            m_version++;
            return m_count;
        }

        /// <summary> 
        /// Adds the number of copies of given element to the end of the BooleanCollection. 
        /// </summary> 
        /// <param name="item"> 
        /// The Boolean that should be coppied to the end of the BooleanCollection. 
        /// </param> 
        /// <param name="count"> 
        /// The number of times the element should be copied. 
        /// </param> 
        /// <returns> 
        /// The new number of elements in the BooleanCollection. 
        /// </returns> 
        public virtual int AddRange( bool item, int count )
        {
            // Same growth rule as the other AddRange overloads; the loop then writes count copies
            // after the current last item.
            if ( m_count + count >= m_array.Length ) 
                EnsureCapacity(m_count + count);

            for( int i = 0; i < count; ++i )
                m_array[m_count + i] = item;

            m_count += count;
            m_version++;
            return m_count;
        }
        #endregion

        #region AutoShrink 

        /// <summary> 
        /// Trims the BooleanCollection to the actual number of elements. If there elements removed  
        /// from the collection which, results with some extra space in the capacity, this   
        /// method removes that space. This method is an O(n) operation, where n is Count. 
        /// </summary> 
        public virtual void TrimToSize()
        {
            // On an empty collection this gives 16, not 0, because a Capacity of zero is turned
            // into DEFAULT_CAPACITY; only an array that is already zero-length stays at zero.
            Capacity = m_count;
        }
        #endregion


        #region Utility 

        /// <summary> 
        /// Copies all the elements of the BooleanCollection to the new Boolean array.  
        /// </summary> 
        /// <returns> 
        /// A new Boolean array containing copies of the elements of the BooleanCollection. 
        /// </returns> 
        public virtual bool[] ToArray()
        {
            bool[] newArray = new bool[m_count];
            Array.Copy (m_array, 0, newArray, 0, m_count);
            return newArray;
        }
        #endregion

        #region Implementation 

        private void ValidateIndex( int i )
        {
            ValidateIndex( i, false );
        }

        private void ValidateIndex( int i, bool allowEqualEnd )
        { 
            // Reads and writes allow 0..Count-1, Insert allows 0..Count. On an empty collection
            // every read or write index fails and only Insert at 0 passes.
            int max = (allowEqualEnd)?(m_count):(m_count-1); 
            if (i < 0 || i > max)
                throw new ArgumentOutOfRangeException(TextManager.Current["supportExceptionIndexOutOfRange"], i, TextManager.Current["supportExceptionSpecifiedArgument_OutOfValidValuesRange"]);
        }

        private void EnsureCapacity( int min )
        {
            // m_array.Length always returns the Capacity, not the Count of this collecion
            int newCapacity = (m_array.Length == 0)? DEFAULT_CAPACITY : m_array.Length * 2;
            // Doubles, unless the request needs more. Example: capacity 16 and min 17 gives 32;
            // capacity 16 and min 40 gives 40.
            if (newCapacity < min) 
                newCapacity = min;
            this.Capacity = newCapacity;
        }

        #endregion

        void ICollection.CopyTo(Array array, int start) 
        {
            // Only a bool[] is accepted; any other array type throws InvalidCastException here.
            this.CopyTo((bool[])array, start);
        }

        object IList.this[int i]
        {
            get { return this[i]; }
            // Unboxing null throws NullReferenceException and any non-bool value throws
            // InvalidCastException; the same holds for the other IList members below.
            set { this[i] = (bool)value; }
        }

        int IList.Add(object x)
        {
            return this.Add((bool)x);
        }

        bool IList.Contains(object x)
        {
            return this.Contains((bool)x);
        }

        int IList.IndexOf(object x)
        {
            return this.IndexOf((bool)x);
        }

        void IList.Insert(int pos, object x)
        {
            this.Insert(pos, (bool)x);
        }

        void IList.Remove(object x)
        {
            this.Remove((bool)x);
        }

        void IList.RemoveAt(int pos)
        {
            this.RemoveAt(pos);
        }

        //- Type-unsafe IEnumerable
        IEnumerator IEnumerable.GetEnumerator()
        {
            // Relies on GetEnumerator returning an object that also implements IEnumerator; an
            // override that returns anything else makes this cast throw.
            return (IEnumerator)this.GetEnumerator();
        }

        /// <summary>
        /// Goes through Count and the indexer rather than the fields, so it also shows the items of
        /// wrappers whose own array is null.
        /// </summary>
        internal class BooleanCollectionProxy
        {
            private readonly BooleanCollection m_source;

            public BooleanCollectionProxy(BooleanCollection source)
            {
                m_source = source;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
            public bool[] Data
            {
                get
                {
                    var copy = new Boolean[m_source.Count];
                    for (int i = 0; i < m_source.Count; i++)
                    {
                        copy[i] = m_source[i];
                    }
                    return copy;
                }
            }
        }

        #region Tag 
        /// <summary>
        /// Exists only to select the constructor that allocates no storage.
        /// </summary>
        protected enum Tag {Default}; 
        #endregion
    }
}
