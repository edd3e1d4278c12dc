/*
 * Keeps a growable list of int IDs in an array whose first m_count slots hold the items, growing
 * the array by doubling when it is full. It exposes the list both through typed members and
 * through the non-generic IList and ICollection members, which cast between object and int and
 * forward to the typed ones. Each typed change bumps a version number; the enumerator captures
 * that number at creation and checks it on each MoveNext, so changing the list while enumerating
 * throws. Synchronized and ReadOnly wrap an existing collection in private subclasses built with
 * the Tag constructor, which leaves their own array null. The members those subclasses override go
 * to the wrapped list, either under a lock on its SyncRoot or by throwing NotSupportedException
 * for changes.
 */
using System;
using System.Collections;
using System.Diagnostics;

namespace Syrofen.Support.Support
{
	/// <summary>
    /// Strongly typed collection of integer IDs.
	/// </summary>
	[DebuggerStepThrough(), DebuggerTypeProxy(typeof(HmIDCollectionProxy)), Serializable(), DebuggerDisplay("Count = {Count}")]
    public class HmIDCollection : ICollection, IList, ICloneable, IDisposable
	{
        /// <summary>
        /// Shown by the debugger in place of the collection through the DebuggerTypeProxy
        /// attribute, so only the live items appear rather than the whole backing array with its
        /// unused slots.
        /// </summary>
        internal class HmIDCollectionProxy
        {
            readonly HmIDCollection m_source;
            public HmIDCollectionProxy(HmIDCollection source)
            {
                m_source = source;
            }

            /// <summary>
            /// RootHidden lists the array's elements directly under the collection instead of under
            /// a Data node.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.RootHidden)]
            public int[] Data
            {
                get
                {
                    // Reads through the indexer, so a wrapper passed as source yields the items of
                    // the list it wraps; for 3 items this gives a 3-element array whatever the
                    // capacity.
                    int[] copy = new int[m_source.Count];
                    for (int i = 0; i < m_source.Count; i++)
                    {
                        copy[i] = m_source[i];
                    }
                    return copy;
                }
            }
        }
        
		/// <summary>
		/// Array size for the parameterless constructor, after Clear and after setting Capacity to
		/// zero or less, and the first size EnsureCapacity grows to from an empty array.
		/// </summary>
		private const int DEFAULT_CAPACITY = 16;
		/// <summary>
		/// Slots from m_count to the end are spare room, not items.
		/// </summary>
		private int[] m_array;
		private int     m_count   = 0;
		/// <summary>
		/// Not serialized, so a deserialized collection starts its version again at zero;
		/// enumerators only compare versions on one instance.
		/// </summary>
		[NonSerialized()] private int     m_version = 0;

        protected virtual int[] InternalArray
        {
            get { return m_array; }
        }        

		/// <summary>
		/// The wrapper locks the original's SyncRoot, which for a plain collection is the
		/// collection itself, so code that locks that object directly is serialized with calls made
		/// through the wrapper.
		/// </summary>
		public static HmIDCollection Synchronized( HmIDCollection list )
		{
			if ( list == null )
				throw new ArgumentNullException( "list" );

			return new SyncHmIDCollection( list );
		}       

		/// <summary>
		/// The wrapper holds the original rather than a copy, so later changes made through the
		/// original show through it.
		/// </summary>
		public static HmIDCollection ReadOnly( HmIDCollection list )
		{
			if ( list == null )
				throw new ArgumentNullException( "list" );

			return new ReadOnlyHmIDCollection( list );
		}

		public HmIDCollection()
        {
            m_array = new int[DEFAULT_CAPACITY];
		}

        /// <summary>
        /// A capacity of 0 is accepted; the first Add then grows the array to DEFAULT_CAPACITY,
        /// since EnsureCapacity uses 16 when the array is empty. A negative capacity makes the
        /// array allocation throw.
        /// </summary>
        public HmIDCollection( int capacity )
        {
            m_array = new int[capacity];
        }

        /// <summary>
        /// Because AddRange grows whenever the total reaches the array length, this exactly sized
        /// array is doubled at once: copying 5 IDs ends with capacity 10, and copying an empty
        /// collection ends with 16.
        /// </summary>
        public HmIDCollection( HmIDCollection c )
        {
            m_array = new int[c.Count];
            AddRange( c );
        }

        /// <summary>
        /// Same growth as the constructor above: a 3-element array ends with capacity 6.
        /// </summary>
        public HmIDCollection( int[] a )
        {
            m_array = new int[a.Length];
            AddRange( a );
        }

        /// <summary>
        /// A plain collection holds nothing to release; callers dispose the ids a selection gives
        /// (a delayed collection, which releases its own) through this type.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Tag only selects the constructor below, which the wrapper classes call so they allocate
        /// no array of their own.
        /// </summary>
        protected enum Tag
        {
            Default
        }

        /// <summary>
        /// Leaves m_array null; the wrappers rely on overriding the members that would read it and
        /// sending them to the wrapped list.
        /// </summary>
        protected HmIDCollection( Tag t )
        {
            m_array = null;
        }

        public virtual int Count
        {
            get { return m_count; }
        }

        public virtual void CopyTo( int[] array )
        {
            this.CopyTo( array, 0 );
        }

        public virtual void CopyTo( int[] array, int start )
        {
            this.CopyTo( array, start, 0, m_count );
        }

        /// <summary>
        /// The first check throws when the target has fewer than length slots from startInTarget,
        /// the second when the source range runs past m_count. For 4 items, length 3 from
        /// startInSource 2 fails the second check, because 3 + 2 &gt; 4.
        /// </summary>
        public virtual void CopyTo( int[] array, int startInTarget, int startInSource, int length )
        {
            if ( length > array.GetUpperBound( 0 ) + 1 - startInTarget )
            {
                throw new ArgumentException( TextManager.Current[ "supportExceptionDestinationArray_NotLongEnough" ] );
            }
            if ( length + startInSource > m_count )
            {
                throw new ArgumentException( TextManager.Current[ "supportExceptionDestinationArray_NotLongEnough" ] );
            }
            Array.Copy( m_array, startInSource, array, startInTarget, length );
        }

		/// <summary>
		/// Reports the plain array's flag, which for an int[] is false; the Synchronized wrapper
		/// overrides this to report true.
		/// </summary>
		public virtual bool IsSynchronized
		{
			get { return m_array.IsSynchronized; }
		}

        public virtual object SyncRoot
		{
			// The collection itself, so the object stays the same when growth, Clear or Capacity
			// reallocates the backing array.
			get { return this; }
		}

        /// <summary>
        /// Valid indexes run from 0 to Count - 1; a slot past Count but inside the capacity is
        /// still rejected.
        /// </summary>
        public virtual int this[ int index ]
		{
            get
            {
                ValidateIndex( index );
                return m_array[index];
            }
			set
			{
                ValidateIndex( index ); // throws
                // A set counts as a change, so any enumerator open on this collection throws on
                // its next MoveNext.
                m_version++;
                m_array[index] = value;
			}
		}

        /// <summary>
        /// Returns the index the item was stored at, which is the count before the add.
        /// </summary>
        public virtual int Add( int item )
        {
            // Growth doubles the array: the 17th item on a default collection raises capacity from
            // 16 to 32.
            if ( m_count == m_array.Length )
            {
                EnsureCapacity( m_count + 1 );
            }
            this.InternalArray[m_count] = item;

            m_version++;
            return m_count++;
        }

		/// <summary>
		/// Replaces the array instead of zeroing it, so a large capacity falls back to 16 slots.
		/// </summary>
		public virtual void Clear()
		{
            m_version++;

            m_array = new int[DEFAULT_CAPACITY];
            
            m_count = 0;
		}

		/// <summary>
		/// The copy's array is sized to Count exactly, holds its own items and takes over this
		/// collection's version number.
		/// </summary>
		public virtual object Clone()
		{
			int count = Count;
			HmIDCollection newList = new HmIDCollection( count );
			CopyTo( newList.InternalArray, 0 );
			newList.m_count = count;
			newList.m_version = m_version;

			return newList;
		}

		/// <summary>
		/// Scans only the first m_count slots, so the zeros in spare slots never match a search for
		/// 0.
		/// </summary>
		public virtual bool Contains( int item )
		{
            for (int i = 0; i != m_count; ++i)
			{
                if ( this.InternalArray[i].Equals( item ) )
				{
					return true;
				}
			}
			return false;
        }

        public virtual int IndexOf( int item )
        {
            for ( int i = 0; i != m_count; ++i )
            {
                if ( this.InternalArray[i].Equals( item ) )
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Index may equal Count, which appends. Items from index onward shift one slot right;
        /// Array.Copy handles the overlap within one array. Inserting 9 at 1 into [4,5,6] gives
        /// [4,9,5,6].
        /// </summary>
        public virtual void Insert( int index, int item )
        {
            ValidateIndex( index, true );
            if ( m_count == m_array.Length )
            {
                EnsureCapacity( m_count + 1 );
            }
            if ( index < m_count )
            {
                Array.Copy( m_array, index, m_array, index + 1, m_count - index );
            }
            m_array[index] = item;
            m_count++;
            m_version++;
        }

        /// <summary>
        /// Only the first match is removed, as IndexOf stops at the lowest index; a missing item
        /// throws ArgumentException rather than being ignored.
        /// </summary>
        public virtual void Remove( int item )
        {
            int i = IndexOf( item );
            if ( i < 0 )
            {
                throw new ArgumentException( TextManager.Current[ "supportExceptionCannotRemoveSpecifiedItem_NotFoundInCollection" ] );
            }
            m_version++;
			RemoveAt( i );
		}

		/// <summary>
		/// Items after index shift one slot left and the vacated last slot is set back to zero.
		/// Removing index 0 from [4,5,6] gives [5,6] with a zero in the third slot.
		/// </summary>
		public virtual void RemoveAt( int index )
		{
            ValidateIndex( index ); // throws
			m_count--;
            if ( index < m_count )
            {
                Array.Copy( m_array, index + 1, m_array, index, m_count - index );
            }
            int[] temp = new int[1] {0};
            Array.Copy( temp, 0, m_array, m_count, 1 );
            m_version++;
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
        /// Returns the typed enumerator, so a foreach over this collection receives ints without
        /// boxing.
        /// </summary>
        public virtual IHmIDCollectionEnumerator GetEnumerator()
        {
            return new Enumerator( this );
        }

        #region System.Collections.IEnumerator implementation, duplicates functionality in GetEnumerator
        /// <summary>
        /// MoveNext throws once the collection's version differs from the one captured here. Reset
        /// rewinds the index but keeps the captured version, so it does not clear that error after
        /// a change.
        /// </summary>
        private class Enumerator : System.Collections.IEnumerator, IHmIDCollectionEnumerator
        {
            private HmIDCollection m_collection;
            private int m_index;
            private int m_version;

            internal Enumerator( HmIDCollection tc )
            {
                m_collection = tc;
                m_index = -1;
                m_version = tc.m_version;
            }

            public int Current
            {
                // Goes through the indexer, so reading Current before the first MoveNext or past
                // the end throws ArgumentOutOfRangeException.
                get { return m_collection[m_index]; }
            }

            public bool MoveNext()
            {
                if ( m_version != m_collection.m_version )
                {
                    throw new System.InvalidOperationException( TextManager.Current[ "supportExceptionCollectionWasModified_EnumerationOperationMayNotExecute" ] );
                }
                ++m_index;
                return ( m_index < m_collection.Count ) ? true : false;
            }

            public void Reset()
            {
                m_index = -1;
            }

            object System.Collections.IEnumerator.Current
            {
                get { return this.Current; }
            }
        }
        #endregion

        public interface IHmIDCollectionEnumerator
        {
            int Current { get; }
            bool MoveNext();
            void Reset();
        }

        /// <summary>
        /// Setting a value below Count raises it to Count, so no items are lost; setting zero or
        /// less on an empty collection with a nonzero array gives a 16-slot array; setting the
        /// current length changes nothing.
        /// </summary>
        public virtual int Capacity
        {
            get
            {
                return m_array.Length;
            }
            set
            {
                if ( value < m_count )
                {
                    value = m_count;
                }
                if ( value != m_array.Length )
                {
                    if ( value > 0 )
                    {
                        int[] newArray = new int[value];
                        Array.Copy( m_array, newArray, m_count );
                        m_array = newArray;
                    }
                    else
                    {
                        m_array = new int[DEFAULT_CAPACITY];
                    }
                }
            }
        }

        /// <summary>
        /// Returns the new total count.
        /// </summary>
        public virtual int AddRange( HmIDCollection x )
        {
            if ( m_count + x.Count >= InternalArray.Length )
            {
                EnsureCapacity( m_count + x.Count );
            }
            // Only the first Count entries of the source are copied, through its CopyTo, so a
            // wrapper passed as x copies the items it wraps.
            x.CopyTo( this.InternalArray, m_count );
            m_count += x.Count;
            m_version++;

            return m_count;
        }

        public virtual int AddRange( int[] x )
        {
            if ( m_count + x.Length >= m_array.Length )
            {
                EnsureCapacity( m_count + x.Length );
            }
            Array.Copy( x, 0, m_array, m_count, x.Length );
            m_count += x.Length;
            m_version++;

            return m_count;
        }

        /// <summary>
        /// With no items and an array longer than zero, this ends at 16 slots, because the Capacity
        /// setter turns zero into DEFAULT_CAPACITY.
        /// </summary>
        public virtual void TrimToSize()
        {
            this.Capacity = m_count;
        }

        /// <summary>
        /// Sorts only the first Count slots, leaving the spare slots at the end untouched.
        /// </summary>
        public virtual void Sort()
        {
            m_version++;
            Array.Sort( this.InternalArray, 0, Count );
        }

        public virtual void ReverseInPlace()
        {
            m_version++;
            Array.Reverse( this.InternalArray, 0, Count );
        }

        public virtual int[] ToArray()
        {
            int[] array = new int[Count];
            CopyTo( array, 0 );
            return array;
        }

        #region HmIDCollection specific functions
        private void ValidateIndex( int i )
        {
            ValidateIndex( i, false );
        }

        /// <summary>
        /// With allowEqualEnd, Count itself is accepted so Insert can append; for 3 items the limit
        /// is 2 for reads and removals and 3 for Insert.
        /// </summary>
        private void ValidateIndex( int i, bool allowEqualEnd )
        {
            int max = ( allowEqualEnd ) ? ( m_count ) : ( m_count - 1 );
            if ( i < 0 || i > max )
            {
                throw new ArgumentOutOfRangeException( TextManager.Current[ "supportExceptionIndexOutOfRange" ], i, TextManager.Current[ "supportExceptionSpecifiedArgument_OutOfValidValuesRange" ] );
            }
        }

        /// <summary>
        /// Doubles the current length, or uses 16 for an empty array, and takes min when doubling
        /// falls short: with capacity 4 and min 20 the new capacity is 20.
        /// </summary>
        private void EnsureCapacity( int min )
        {
            int newCapacity = ( ( m_array.Length == 0 ) ? DEFAULT_CAPACITY : m_array.Length * 2 );
            if ( newCapacity < min )
            {
                newCapacity = min;
            }
            this.Capacity = newCapacity;
        }
        #endregion

        #region ICollection/IList Implementations- These defer to the HmIDCollection implementations
        /// <summary>
        /// The Array argument is cast to int[], so an array of another element type throws
        /// InvalidCastException.
        /// </summary>
        void ICollection.CopyTo( Array array, int start )
        {
            this.CopyTo( (int[])array, start );
        }

        /// <summary>
        /// Object values are cast to int, so a null or a boxed value of another type throws rather
        /// than being converted.
        /// </summary>
        object IList.this[ int i ]
        {
            get { return this[i]; }
            set { this[i] = (int)value; }
        }

        int IList.Add( object x ) 
        {
            return this.Add((int)x);
        }

        bool IList.Contains( object x ) 
        {
            return this.Contains((int)x);
        }

        int IList.IndexOf( object x ) 
        {
            return this.IndexOf((int)x);
        }

        void IList.Insert( int pos, object x ) 
        {
            this.Insert( pos, (int)x );
        }

        void IList.Remove( object x ) 
        {
            this.Remove((int)x);
        }

        void IList.RemoveAt( int pos ) 
        {
            this.RemoveAt(pos);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return (IEnumerator)(this.GetEnumerator());
        }
        #endregion

        #region SyncHmIDCollection functionality
        /// <summary>
        /// Each call takes the lock only for its own duration; the enumerator it hands out belongs
        /// to the wrapped list and is not locked while iterating.
        /// </summary>
        private class SyncHmIDCollection : HmIDCollection
        {
            private HmIDCollection m_collection;
            private object m_root;

            internal SyncHmIDCollection( HmIDCollection list )
                : base( HmIDCollection.Tag.Default )
            {
                // Takes the root from the wrapped list, so wrapping a wrapper reuses the same lock
                // object.
                m_root = list.SyncRoot;
                m_collection = list;
            }

            public override void CopyTo( int[] array )
            {
                lock ( m_root )
                {
                    m_collection.CopyTo( array );
                }
            }

            public override void CopyTo( int[] array, int start )
            {
                lock ( m_root )
                {
                    m_collection.CopyTo( array, start );
                }
            }

            public override int Count
            {
                get
                { lock ( m_root ) { return m_collection.Count; } }
            }

            public override bool IsSynchronized
            {
                get { return true; }
            }

            public override object SyncRoot
            {
                get { return m_root; }
            }

            public override int this[ int i ]
            {
                get { lock ( m_root ) { return m_collection[i]; } }
                set { lock ( m_root ) { m_collection[i] = value; } }
            }

            public override int Add( int x )
            {
                lock ( m_root ) { return m_collection.Add( x ); }
            }

            public override void Clear()
            {
                lock ( m_root ) { m_collection.Clear(); }
            }

            public override bool Contains( int x )
            {
                lock ( m_root ) { return m_collection.Contains( x ); }
            }

            public override int IndexOf( int x )
            {
                lock ( m_root ) { return m_collection.IndexOf( x ); }
            }

            public override void Insert( int pos, int x )
            {
                lock ( m_root ) { m_collection.Insert( pos, x ); }
            }

            public override void Remove( int x )
            {
                lock ( m_root ) { m_collection.Remove( x ); }
            }

            public override void RemoveAt( int pos )
            {
                lock ( m_root ) { m_collection.RemoveAt( pos ); }
            }

            public override bool IsFixedSize
            {
                get { return m_collection.IsFixedSize; }
            }

            public override bool IsReadOnly
            {
                get { return m_collection.IsReadOnly; }
            }

            public override IHmIDCollectionEnumerator GetEnumerator()
            {
                lock ( m_root ) { return m_collection.GetEnumerator(); }
            }

            public override int Capacity
            {
                get { lock ( m_root ) { return m_collection.Capacity; } }
                set { lock ( m_root ) { m_collection.Capacity = value; } }
            }

            public override int AddRange( HmIDCollection x )
            {
                lock ( m_root ) { return m_collection.AddRange( x ); }
            }

            public override int AddRange( int[] x )
            {
                lock ( m_root ) { return m_collection.AddRange( x ); }
            }

            public override void Sort()
            {
                lock ( m_root ) { m_collection.Sort(); }
            }

            public override void ReverseInPlace()
            {
                lock ( m_root ) { m_collection.ReverseInPlace(); }
            }
        }
        #endregion

        #region ReadOnlyHmIDCollection implementation
        /// <summary>
        /// Read members go to the wrapped list; each member here that would change items or
        /// capacity throws NotSupportedException.
        /// </summary>
        private class ReadOnlyHmIDCollection : HmIDCollection
        {
            private HmIDCollection m_collection;

            internal ReadOnlyHmIDCollection( HmIDCollection list )
                : base( HmIDCollection.Tag.Default )
            {
                m_collection = list;
            }

            public override void CopyTo( int[] array )
            {
                m_collection.CopyTo( array );
            }

            public override void CopyTo( int[] array, int start )
            {
                m_collection.CopyTo( array, start );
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

            public override int this[ int i ]
            {
                get { return m_collection[i]; }
                set { throw new NotSupportedException( TextManager.Current[ "supportExceptionReadOnlyCollection_CanNotBeModified" ] ); }
            }

            public override int Add( int x )
            {
                throw new NotSupportedException( TextManager.Current[ "supportExceptionReadOnlyCollection_CanNotBeModified" ] );
            }

            public override void Clear()
            {
                throw new NotSupportedException( TextManager.Current[ "supportExceptionReadOnlyCollection_CanNotBeModified" ] );
            }

            public override bool Contains( int x )
            {
                return m_collection.Contains( x );
            }

            public override int IndexOf( int x )
            {
                return m_collection.IndexOf( x );
            }

            public override void Insert( int pos, int x )
            {
                throw new NotSupportedException( TextManager.Current[ "supportExceptionReadOnlyCollection_CanNotBeModified" ] );
            }

            public override void Remove( int x )
            {
                throw new NotSupportedException( TextManager.Current[ "supportExceptionReadOnlyCollection_CanNotBeModified" ] );
            }

            public override void RemoveAt( int pos)
            {
                throw new NotSupportedException( TextManager.Current[ "supportExceptionReadOnlyCollection_CanNotBeModified" ] );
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
            /// Returns the wrapped list's own enumerator, so a change made through the original
            /// during iteration still makes MoveNext throw.
            /// </summary>
            public override IHmIDCollectionEnumerator GetEnumerator()
            {
                return m_collection.GetEnumerator();
            }

            public override int Capacity
            {
                get { return m_collection.Capacity; }
                set { throw new NotSupportedException( TextManager.Current[ "supportExceptionReadOnlyCollection_CanNotBeModified" ] ); }
            }

            public override int AddRange( HmIDCollection x )
            {
                throw new NotSupportedException( TextManager.Current[ "supportExceptionReadOnlyCollection_CanNotBeModified" ] );
            }

            public override int AddRange( int[] x )
            {
                throw new NotSupportedException( TextManager.Current[ "supportExceptionReadOnlyCollection_CanNotBeModified" ] );
            }

            public override void Sort()
            {
                throw new NotSupportedException( TextManager.Current[ "supportExceptionReadOnlyCollection_CanNotBeModified" ] );
            }

            public override void ReverseInPlace()
            {
                throw new NotSupportedException( TextManager.Current[ "supportExceptionReadOnlyCollection_CanNotBeModified" ] );
            }
        }
        #endregion
	}
}
