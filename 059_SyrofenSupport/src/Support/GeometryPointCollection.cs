/*
 * Keeps an ordered, growable list of GeometryPoint values in an array plus a separate item count,
 * and exposes both typed members and the non-generic IList, ICollection and ICloneable contracts.
 * Add, Insert and AddRange grow the array through EnsureCapacity, which sets the Capacity property
 * to reallocate. Each content change increments a version counter, and an enumerator compares that
 * counter on every MoveNext to detect changes made during iteration. Synchronized and ReadOnly
 * return nested subclasses built through the protected Tag constructor; they hold no array of
 * their own and forward calls to the wrapped list, either under a lock on its SyncRoot or by
 * throwing NotSupportedException for writes.
 */
namespace Syrofen.Support.Support
{
	#region Using Directives
	using System;
    using System.Diagnostics;
	#endregion
	
	/// <summary>
    /// This class is a modified copy of the generated ArrayList class.
    /// It provides stricter typing for GeometryPoints.
    /// 
    /// 1. m_array is initially new GeometryPoint[ DEFAULT_CAPACITY ].
    /// 2. When the array has to grow, its capacity is doubled (or set to the required size if that is larger).
    /// 3. RemoveAt clears the vacated slot so the removed reference can be garbage collected.
    /// </summary>
    [Serializable]
    [DebuggerDisplay( "Count = {Count}" )]
    [DebuggerTypeProxy( typeof( GeometryPointCollectionProxy ) )]
    public class GeometryPointCollection : System.Collections.ICollection, System.Collections.IEnumerable, System.Collections.IList, ICloneable
    {
        /// <summary>
        /// Tag only selects the protected constructor used by the decorators, so that call cannot
        /// be confused with the public int-capacity overload.
        /// </summary>
        protected enum Tag { Default };

        #region Static methods

        /// <summary>
        /// The wrapper locks the list's SyncRoot around each forwarded call. The lock is released
        /// once GetEnumerator returns, so later MoveNext calls run unlocked.
        /// </summary>
        public static GeometryPointCollection Synchronized( GeometryPointCollection list )
        {
            if( list == null )
            {
                throw new ArgumentNullException( "list" );
            }
            return new SyncGeometryPointCollection( list );
        }

        /// <summary>
        /// The view forwards reads to the given list and keeps no copy of it, so changes made later
        /// through the original list are visible through the view.
        /// </summary>
        public static GeometryPointCollection ReadOnly( GeometryPointCollection list )
        {
            if( list == null )
            {
                throw new ArgumentNullException( "list" );
            }
            return new ReadOnlyGeometryPointCollection( list );
        }
        #endregion

        /// <summary>
        /// Used by the default constructor, by Clear, by a Capacity set to zero or less, and as the
        /// first growth step when the array is empty.
        /// </summary>
        private const int DEFAULT_CAPACITY = 16;

        /// <summary> Underlying Array that holds values. </summary>
        private GeometryPoint[] m_array;
        /// <summary> How many items are currently stored in the Array? </summary>
        private int m_count;

        /// <summary>
        /// Excluded from serialization, so a deserialized list starts counting versions again at
        /// zero.
        /// </summary>
        [NonSerialized]
        private int m_version;

        #region Constructors and Ctor-like methods

        public GeometryPointCollection()
		{
            //m_array is initialized to point to 16 elements
            m_array = new GeometryPoint[DEFAULT_CAPACITY];
        }

        /// <summary>
        /// A capacity of zero is allowed: the first Add then grows the array straight to
        /// DEFAULT_CAPACITY slots. A negative capacity makes the array allocation throw.
        /// </summary>
        public GeometryPointCollection( int capacity )
        {
            //m_array is initialized to point to the specified capacity
            m_array = new GeometryPoint[capacity];
        }

		/// <summary>
		/// Sizes the array to exactly the source's count and then copies the items in through
		/// AddRange. c.Count is read first, so c has to be non-null.
		/// </summary>
		public GeometryPointCollection( GeometryPointCollection c )
		{
            m_array = new GeometryPoint[c.Count];
            AddRange(c);
		}

        /// <summary>
        /// Sizes the array to the source array's length and copies every element in through
        /// AddRange, so the result holds all of a's elements in order.
        /// </summary>
        public GeometryPointCollection(GeometryPoint[] a)
        {
            m_array = new GeometryPoint[a.Length];
            AddRange(a);
        }

        /// <summary>
        /// Used by the decorator classes; leaves the underlying array unallocated.
        /// </summary>
        /// <param name="t"></param>
        protected GeometryPointCollection( Tag t )
        {
            m_array = null;
        }
        #endregion

        #region Searching and Copying
        #region ICollection methods

        public virtual int Count
		{
			get
			{
				return m_count;
			}
		}

		public virtual void CopyTo( GeometryPoint[] array )
		{
			CopyTo( array, 0 );
		}
		
		/// <summary>
		/// Example: with a destination of length 10, a start of 4 and 7 items, the check compares 7
		/// &gt; 6 and throws. With 6 items the copy fills slots 4 to 9.
		/// </summary>
		public virtual void CopyTo( GeometryPoint[] array, int start )
		{
			//ICollection.CopyTo doesn't say what happens when there are not enough
			//elements in the destination array to store the source's items.  I could
			//see a possible bug sometime down the line where the elements get truncated
			//so that exception will be thrown in its place.
			if( m_count > array.GetUpperBound(0) + 1 - start )
			{
				throw new ArgumentException( TextManager.Current[ "supportExceptionDestinationArray_NotLongEnough" ] );
			}
			Array.Copy( m_array, 0, array, start, m_count );
		}
		#endregion
		#endregion

		#region Manipulation Methods

		#region ICollection Methods

        /// <summary>
        /// Arrays report false here, so a plain list says it is not synchronized; the Sync wrapper
        /// overrides this to report true.
        /// </summary>
        public virtual bool IsSynchronized
        {
            get
            {
                return m_array.IsSynchronized;
            }
        }

        public virtual object SyncRoot
        {
            get
            {
                // The root is the list itself, so it stays the same when the array is replaced.
                return this;
            }
        }
        #endregion

        #region IList
        #region GeometryPointCollection members
        /// <summary>
        /// Both accessors check the index against Count, not Capacity, so the spare slots past the
        /// last item cannot be reached even though the array holds them.
        /// </summary>
        public virtual GeometryPoint this[int index]
		{
			#region Getter
			get
			{
                ValidateIndex(index);
                return m_array[index];
            }
			#endregion			
			
			#region Setter
			set
			{
				ValidateIndex( index );
                // The version changes even when the same value is stored again, so any enumerator
                // still running fails on its next MoveNext.
                m_version++;			
				m_array[index] = value;
			}
			#endregion
		}
		/// <summary>
		/// Returns the slot the item was stored in. With 3 items the item goes to slot 3, 3 is
		/// returned, and Count becomes 4.
		/// </summary>
		public virtual int Add(GeometryPoint item)
		{
			if( m_count == m_array.Length )
			{
				EnsureCapacity( m_count + 1 );
			}
			m_array[m_count] = item;
			m_version++;
			return m_count++;
		}
		/// <summary>
		/// Replaces the array rather than clearing it, so capacity grown earlier is dropped and the
		/// list starts again with DEFAULT_CAPACITY slots.
		/// </summary>
		public virtual void Clear()
		{
			m_version++;
			m_array = new GeometryPoint[DEFAULT_CAPACITY];
			m_count = 0;
		}
		/// <summary>
		/// The new list's capacity equals Count, so cloning an empty list gives a zero-length array
		/// that the first Add grows to DEFAULT_CAPACITY. Array.Copy copies the stored elements as
		/// they are, which for reference types means the same objects are shared.
		/// </summary>
		public virtual object Clone()
		{
            //the new collection allocates room for m_count elements (only the references are allocated)
            GeometryPointCollection newArr = new GeometryPointCollection( m_count );
            //newArr is cloned from 'this' so we have to copy the Array's element
            Array.Copy(m_array, 0, newArr.m_array, 0, m_count);
            newArr.m_count = m_count;
            newArr.m_version = m_version;
            return newArr;
        }
		/// <summary>
		/// Scans only the first Count slots in order and compares with each stored element's
		/// Equals, so the result depends on how GeometryPoint defines equality.
		/// </summary>
		public virtual bool Contains(GeometryPoint item)
		{
			for( int i = 0; i != m_count; ++i )
			{
				if(m_array[i].Equals(item))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Returns the first match, which is the lowest index when the list holds duplicates, and
		/// -1 when nothing is equal.
		/// </summary>
		public virtual int IndexOf(GeometryPoint item)
		{
			for( int i = 0; i != m_count; ++i )
			{
				if( m_array[i].Equals(item) )
				{
					return i;
				}
			}
			return -1;
		}
		/// <summary>
		/// Example: for [A,B,C], Insert(1,X) shifts B and C one slot right to give [A,X,B,C];
		/// Insert(3,X) appends without shifting; Insert(4,X) throws ArgumentOutOfRangeException.
		/// </summary>
		public virtual void Insert( int index, GeometryPoint item )
		{
			ValidateIndex( index, true ); // Make Adding at the end explicitly okay
			// Growth has to come before the shift, because the copy writes one slot past the
			// current last item.
			if( m_count == m_array.Length )
			{
				EnsureCapacity( m_count + 1 );
			}
			if( index < m_count )
			{ //if index == m_count then we don't need to copy
				Array.Copy( m_array, index, m_array, index + 1, m_count - index );
			}
			m_array[index] = item;
			m_count++;
            m_version++;
        }
		/// <summary>
		/// Removes only the first equal item and throws ArgumentException when no item matches,
		/// rather than returning quietly.
		/// </summary>
		public virtual void Remove( GeometryPoint item )
		{
			int index = IndexOf( item );
			if( index < 0 )
			{
				throw new ArgumentException( TextManager.Current[ "supportExceptionCannotRemoveSpecifiedItem_NotFoundInCollection" ] );
			}
			m_version++;
			RemoveAt( index );
		}
		/// <summary>
		/// Example: for [A,B,C,D], RemoveAt(1) drops Count to 3, slides C and D down to give
		/// [A,C,D], and then overwrites slot 3 with a default element.
		/// </summary>
		public virtual void RemoveAt( int index )
		{
			ValidateIndex( index );
			// Count is decremented first so that m_count - index counts only the items that follow
			// the removed one.
			m_count--;
			if( index < m_count )
			{
				Array.Copy( m_array, index + 1, m_array, index, m_count - index );
			}
            //Copy a default element into the vacated last slot so the old reference
            //becomes available for garbage collection
            GeometryPoint[] tmpPoints = new GeometryPoint[1];
            Array.Copy(tmpPoints, 0, m_array, m_count, 1); 
            m_version++;
        }
		public virtual bool IsFixedSize
		{
			#region Getter
			get
			{
				return false;
			}
			#endregion
		}
		
		#region Public Overrides
		public virtual bool IsReadOnly
		{

			#region Getter
			get
			{
				return false;
			}
			#endregion
		}
		#endregion
        #endregion
        #endregion
        #endregion

        #region IEnumerable Methods

        /// <summary>
        /// GetEnumerator returns this typed contract, so a foreach over the list yields
        /// GeometryPoint values without a cast.
        /// </summary>
        public interface IGeometryPointCollectionEnumerator
        {
            GeometryPoint Current { get; }
            bool MoveNext();
            void Reset();
        }

        public virtual IGeometryPointCollectionEnumerator GetEnumerator()
        {
            return new Enumerator(this);
        }

        #region Implementation (GeometryPointCollectionEnumerator)

        /// <summary>
        /// Walks the live list by index rather than a snapshot, relying on the version saved at
        /// creation to notice changes.
        /// </summary>
        class Enumerator : System.Collections.IEnumerator, IGeometryPointCollectionEnumerator
        {
            private GeometryPointCollection m_collection;
            private int m_index;
            private int m_version;

            internal Enumerator(GeometryPointCollection tc)
            {
                m_collection = tc;
                m_index = -1;
                m_version = tc.m_version;
            }

            /// <summary>
            /// Reads through the collection's indexer, so calling Current before the first MoveNext
            /// (index -1) or after the end throws ArgumentOutOfRangeException.
            /// </summary>
            public GeometryPoint Current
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

            /// <summary>
            /// The version is checked before advancing, so a change made between two calls is
            /// reported even when this call would otherwise have returned false.
            /// </summary>
            public bool MoveNext()
            {
                if (m_version != m_collection.m_version)
                {
                    throw new InvalidOperationException(TextManager.Current["supportExceptionCollectionWasModified_EnumerationOperationMayNotExecute"]);
                }
                ++m_index;
                return (m_index < m_collection.Count) ? true : false;
            }

            /// <summary>
            /// Only rewinds the position and keeps the saved version, so if the list changed after
            /// the enumerator was made, the next MoveNext still throws.
            /// </summary>
            public void Reset()
            {
                m_index = -1;
            }
        }
        #endregion
        #endregion

        #region Capacity and Range
        #region Public Methods

        /// <summary>
        /// The setter never drops items: a value below Count is raised to Count. With 5 items in 32
        /// slots, setting 2 leaves 5 slots. Setting 0 on an empty 32-slot list allocates
        /// DEFAULT_CAPACITY slots rather than an empty array.
        /// </summary>
        public virtual int Capacity
        {
            get
            {
                return m_array.Length;
            }
            set
            {
                if( value < m_count )
                {
                    value = m_count;
                }

                // Reallocates only when the size actually changes and copies just the first Count
                // items. The version is left alone because the contents stay the same.
                if( value != m_array.Length )
                {
                    if( value > 0 )
                    {
                        GeometryPoint[] newArray = new GeometryPoint[value];
                        Array.Copy( m_array, newArray, m_count );
                        m_array = newArray;
                    }
                    else
                    {
                        m_array = new GeometryPoint[DEFAULT_CAPACITY];
                    }
                }
            }
        }
        /// <summary>
        /// Grows the array once for the whole batch, then copies through the source's own CopyTo.
        /// Returns the new Count, not the index where the batch starts.
        /// </summary>
        public virtual int AddRange(GeometryPointCollection x)
		{
            if( m_count + x.Count >= m_array.Length )
                EnsureCapacity( m_count + x.Count );

            x.CopyTo( m_array, m_count );
            m_count += x.Count;
            m_version++;
            return m_count;
        }
        /// <summary>
        /// Grows the array once for the whole batch and then copies all of x after the current last
        /// item. Returns the new Count.
        /// </summary>
        public virtual int AddRange(GeometryPoint[] x)
        {
            if (m_count + x.Length >= m_array.Length)
                EnsureCapacity(m_count + x.Length);

            Array.Copy(x, 0, m_array, m_count, x.Length);
            m_count += x.Length;
            m_version++;
            return m_count;
        }
        /// <summary>
        /// Stores the same item count times in a row. A count of zero leaves the items unchanged
        /// but still increments the version.
        /// </summary>
        public virtual int AddRange(GeometryPoint item, int count)
		{
            if( m_count + count >= m_array.Length )
                EnsureCapacity( m_count + count );

            for( int i = 0; i < count; i++ )
            {
                m_array[ m_count + i ] = item;
            }

            m_count += count;
            m_version++;
            return m_count;
        }
        /// <summary>
        /// Shrinks the array to exactly Count through the Capacity setter. Because that setter
        /// treats zero as a reset, an empty list ends up with DEFAULT_CAPACITY slots rather than
        /// none.
        /// </summary>
        public virtual void TrimToSize()
        {
            Capacity = m_count;
        }
        /// <summary>
        /// Returns a new array of exactly Count elements, so writing into it does not change the
        /// list.
        /// </summary>
        public virtual GeometryPoint[] ToArray()
        {
            GeometryPoint[] geometryPoints = new GeometryPoint[ m_count ];
            Array.Copy( m_array, 0, geometryPoints, 0, m_count );
            return geometryPoints;
        }
        #endregion

        #region Hidden Methods

        private void ValidateIndex( int i )
        {
            ValidateIndex( i, false );
        }

        /// <summary>
        /// With 3 items, reads, writes and RemoveAt accept 0 to 2, while Insert passes
        /// allowEqualEnd and accepts 0 to 3. An empty list rejects every index except 0 for Insert.
        /// </summary>
        private void ValidateIndex( int i, bool allowEqualEnd )
        {
            int max = ( allowEqualEnd ) ? ( m_count ) : ( m_count - 1 );
            if( i < 0 || i > max )
            {
                throw new ArgumentOutOfRangeException( TextManager.Current[ "supportExceptionIndexOutOfRange" ], i, TextManager.Current[ "supportExceptionSpecifiedArgument_OutOfValidValuesRange" ] );
            }
        }
		
		/// <summary>
		/// Doubles the current length, or starts at DEFAULT_CAPACITY when the array is empty, and
		/// uses min when that is larger. Examples: 16 slots needing 17 gives 32; 16 slots needing
		/// 40 gives 40.
		/// </summary>
		private void EnsureCapacity( int min )
		{
			int newCapacity = ( ( m_array.Length == 0 ) ? DEFAULT_CAPACITY : m_array.Length * 2 );
			if( newCapacity < min )
			{
				newCapacity = min;
			}
			Capacity = newCapacity;
		}
        #endregion
        #endregion

        #region Begin Generated Interface Methods
        /// <summary>
        /// The cast to GeometryPoint[] throws InvalidCastException when the destination is an array
        /// of any other element type, object[] included.
        /// </summary>
        void System.Collections.ICollection.CopyTo( Array array, int start )
		{
			CopyTo( (GeometryPoint[]) array, start );
		}

		/// <summary>
		/// The setter casts the value, so a value of another type throws InvalidCastException
		/// before the index is checked.
		/// </summary>
		object System.Collections.IList.this[int i]
		{
			#region Getter
			get
			{
				return this[i];
			}
			#endregion
			
			#region Setter
			set
			{
                this[i] = (GeometryPoint)value;
			}
			#endregion
		}

		int System.Collections.IList.Add(object x)
		{
			return Add( (GeometryPoint) x);
		}
		bool System.Collections.IList.Contains(object x)
		{
            return Contains((GeometryPoint) x);
		}
		int System.Collections.IList.IndexOf(object x)
		{
            return IndexOf((GeometryPoint) x);
		}
		void System.Collections.IList.Insert(int pos, object x)
		{
            Insert(pos, (GeometryPoint)x);
		}
		void System.Collections.IList.Remove(object x)
		{
            Remove((GeometryPoint)x);
		}
		void System.Collections.IList.RemoveAt(int pos)
		{
			RemoveAt(pos);
		}
		
		/// <summary>
		/// The object returned is an Enumerator, which implements both the typed interface and
		/// System.Collections.IEnumerator, so the cast succeeds.
		/// </summary>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return (System.Collections.IEnumerator) GetEnumerator();
		}
        #endregion

        #region Decorator classes (Sync and ReadOnly)

        /// <summary>
        /// Each member it overrides forwards to the wrapped list while holding a lock on the root
        /// captured in its constructor. Its own inherited array stays null.
        /// </summary>
        class SyncGeometryPointCollection : GeometryPointCollection
        {
            private GeometryPointCollection m_collection;
            private object m_root;

            internal SyncGeometryPointCollection(GeometryPointCollection list) : base( Tag.Default )
            {
                // The root is read once here. The wrapped list keeps the same SyncRoot when its
                // array is replaced, so every wrapper over that list locks the same object.
                m_root = list.SyncRoot;
                m_collection = list;
            }

            public override void CopyTo(GeometryPoint[] array)
            {
                lock( m_root )
                {
                    m_collection.CopyTo(array);
                }
            }

            public override void CopyTo(GeometryPoint[] array, int start)
            {
				lock( m_root )
				{
					m_collection.CopyTo( array, start );
				}
            }

            public override int Count
            {
                get { lock( m_root ) { return m_collection.Count; } }
            }

            public override bool IsSynchronized
            {
                get { return true; }
            }

            public override object SyncRoot
            {
                get { return m_root; }
            }

            public override GeometryPoint this[int i]
            {
				set
				{
					lock( m_root )
					{
                        m_collection[i] = value;
					}
				}
				get
				{
					lock( m_root )
					{
						return m_collection[i];
					}
				}
			}
            public override int Add(GeometryPoint x)
            {
                lock( m_root )
                {
                    return m_collection.Add(x);
                }
            }
            public override void Clear()
			{
				lock( m_root )
				{
					m_collection.Clear();
				}
			}
            public override bool Contains(GeometryPoint x)
            {
                lock( m_root )
                {
                    return m_collection.Contains(x);
                }
            }
            public override int IndexOf(GeometryPoint x)
            {
                lock( m_root )
                {
                    return m_collection.IndexOf(x);
                }
            }
            public override void Insert(int pos, GeometryPoint x)
			{
				lock( m_root )
				{
                    m_collection.Insert(pos, x);
				}
			}
            public override void Remove(GeometryPoint x)
            {
                lock( m_root )
                {
                    m_collection.Remove(x);
                }
            }

            public override void RemoveAt(int pos)
			{
				lock( m_root )
				{
					m_collection.RemoveAt(pos);
				}
			}

            /// <summary>
            /// Read without the lock; in the shown implementations this property returns a
            /// constant.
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
            /// The lock covers only creating the enumerator. Iteration afterwards runs unlocked and
            /// depends on the wrapped list's version check.
            /// </summary>
            public override GeometryPointCollection.IGeometryPointCollectionEnumerator GetEnumerator()
            {
                lock( m_root )
                {
                    return m_collection.GetEnumerator();
                }
            }

            public override int Capacity
			{
				get
				{
					lock( m_root )
					{
						return m_collection.Capacity;
					}
				}
				set
				{
					lock( m_root )
					{
						m_collection.Capacity = value;
					}
				}
			}
            public override int AddRange(GeometryPointCollection x)
            {
                lock( m_root )
                {
                    return m_collection.AddRange(x);
                }
            }
            public override int AddRange(GeometryPoint[] x)
            {
                lock (m_root)
                {
                    return m_collection.AddRange(x);
                }
            }
            public override int AddRange(GeometryPoint item, int count)
            {
                lock( m_root )
                {
                    return m_collection.AddRange(item, count);
                }
            }
            /// <summary>
            /// The wrapped list is copied under the lock and the copy gets a new wrapper, which
            /// locks the copy's own SyncRoot rather than the original's.
            /// </summary>
            public override object Clone()
            {
                lock( m_root )
                {
                    return new SyncGeometryPointCollection( (GeometryPointCollection) m_collection.Clone() );
                }
            }
            public override GeometryPoint[] ToArray()
            {
                lock( m_root )
                {
                    return m_collection.ToArray();
                }
            }
        }

        /// <summary>
        /// Reads pass through to the wrapped list, and the overridden write members throw
        /// NotSupportedException. Because no copy is kept, the view reflects later changes made to
        /// the wrapped list.
        /// </summary>
        class ReadOnlyGeometryPointCollection : GeometryPointCollection
        {
            private GeometryPointCollection m_collection;
            internal ReadOnlyGeometryPointCollection(GeometryPointCollection list) : base( Tag.Default )
            {
                m_collection = list;
            }
            public override void CopyTo(GeometryPoint[] array)
            {
                m_collection.CopyTo(array);
            }
            public override void CopyTo(GeometryPoint[] array, int start)
            {
                m_collection.CopyTo( array, start);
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

            public override GeometryPoint this[int i]
            {
                set { throw new NotSupportedException( TextManager.Current[ "supportExceptionReadOnlyCollection_CanNotBeModified" ] ); }
                get { return m_collection[i]; }
            }

            public override int Add(GeometryPoint x)
            {
                throw new NotSupportedException( TextManager.Current[ "supportExceptionReadOnlyCollection_CanNotBeModified" ] );
            }
            public override void Clear()
            {
                throw new NotSupportedException( TextManager.Current[ "supportExceptionReadOnlyCollection_CanNotBeModified" ] );
            }
            public override bool Contains(GeometryPoint x)
            {
                return m_collection.Contains(x);
            }
            public override int IndexOf(GeometryPoint x)
            {
                return m_collection.IndexOf(x);
            }
            public override void Insert(int pos, GeometryPoint x)
            {
                throw new NotSupportedException( TextManager.Current[ "supportExceptionReadOnlyCollection_CanNotBeModified" ] );
            }
            public override void Remove(GeometryPoint x)
            {
                throw new NotSupportedException( TextManager.Current[ "supportExceptionReadOnlyCollection_CanNotBeModified" ] );
            }

            public override void RemoveAt(int pos)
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
            /// Returns the wrapped list's enumerator directly; the typed enumerator interface has
            /// no setter, so it cannot modify the items.
            /// </summary>
            public override GeometryPointCollection.IGeometryPointCollectionEnumerator GetEnumerator()
            {
                return m_collection.GetEnumerator();
            }

            /// <summary>
            /// Clones the wrapped list, so the new read-only view is detached from later changes to
            /// the original.
            /// </summary>
            public override object Clone()
            {
                return new ReadOnlyGeometryPointCollection( (GeometryPointCollection) m_collection.Clone() );
            }
            public override GeometryPoint[] ToArray()
            {
                return m_collection.ToArray();
            }

            public override int Capacity
            {
                get { return m_collection.Capacity; }
                set { throw new NotSupportedException( TextManager.Current[ "supportExceptionReadOnlyCollection_CanNotBeModified" ] ); }
            }
            public override int AddRange(GeometryPointCollection x)
            {
                throw new NotSupportedException( TextManager.Current[ "supportExceptionReadOnlyCollection_CanNotBeModified" ] );
            }
            public override int AddRange(GeometryPoint[] x)
            {
                throw new NotSupportedException( TextManager.Current[ "supportExceptionReadOnlyCollection_CanNotBeModified" ] );
            }
            public override int AddRange(GeometryPoint item, int count)
            {
                throw new NotSupportedException( TextManager.Current[ "supportExceptionReadOnlyCollection_CanNotBeModified" ] );
            }
        }
        #endregion		

        /// <summary>
        /// The debugger uses this through DebuggerTypeProxy to show only the first Count items, not
        /// the unused slots of the backing array.
        /// </summary>
        internal class GeometryPointCollectionProxy
		{
			private readonly GeometryPointCollection m_source;
			public GeometryPointCollectionProxy( GeometryPointCollection source )
			{
				m_source = source;
			}

			[DebuggerBrowsable( DebuggerBrowsableState.RootHidden )]
			public GeometryPoint[] Data
			{
				get
				{
					// Going through Count and the indexer lets a wrapper show its wrapped list's
					// items even though the wrapper's own array is null.
					GeometryPoint[] arr = new GeometryPoint[m_source.Count];
					for( int i = 0; i < m_source.Count; ++ i )
					{
						arr[i] = m_source[i];
					}
					return arr;
				}
			}
		}
    }
}
