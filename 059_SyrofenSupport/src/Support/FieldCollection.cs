using System;
using System.Collections;
using System.Diagnostics;

namespace Syrofen.Support.Support
{
	/// <summary>
	/// Typed list of IField that grows by doubling. Every change bumps m_version so open
	/// enumerators fail on their next MoveNext.
	/// </summary>
	[Serializable]
	[DebuggerStepThrough]
	[DebuggerTypeProxy(typeof(FieldCollectionProxy))]
	[DebuggerDisplay("Count = {Count}")]
	public class FieldCollection : ICollection, IList, ICloneable
	{
		private const int DEFAULT_CAPACITY = 16;

		#region Static methods

		/// <summary>
		/// Returns a wrapper that locks the list's SyncRoot around each forwarded call. The wrapper
		/// shares the list's storage and does not copy it.
		/// </summary>
		public static FieldCollection Synchronized(FieldCollection list)
		{
			if (list == null)
				throw new ArgumentNullException("list");
			return new SyncFieldCollection(list);
		}

		/// <summary>
		/// Returns a view that forwards reads to the list and throws NotSupportedException on
		/// writes. Later changes to the list show through the view.
		/// </summary>
		public static FieldCollection ReadOnly(FieldCollection list)
		{
			if (list == null)
				throw new ArgumentNullException("list");
			return new ReadOnlyFieldCollection(list);
		}
		#endregion Static Methods 

		#region Constructors

		/// <summary>
		/// Constructs a new, empty collection
		/// </summary>
		public FieldCollection()
		{
			m_array = new IField[DEFAULT_CAPACITY];			
		}

		/// <summary>
		/// Constructs a new, empty collection with an initial capacity
		/// </summary>
		/// <param name="capacity">Initial max size of the collection</param>
		public FieldCollection(int capacity)
		{
			m_array = new IField[capacity];
		}

		/// <summary>
		/// Constructs a new collection containing the items contained within
		/// the specified collection
		/// </summary>
		/// <param name="c">The collection to copy the elements from</param>
		public FieldCollection(FieldCollection c)
		{
			// Sized to the exact count, but AddRange grows whenever the result fills the array.
			// Copying 5 items gives capacity 10, and copying an empty list gives 16.
			m_array = new IField[c.Count];
			AddRange(c);
		}

		/// <summary>
		/// Constructs a new collection containing the elements in the 
		/// specified array
		/// </summary>
		/// <param name="a">Array to copy elements from</param>
		public FieldCollection(IField[] a)
		{
			m_array = new IField[a.Length];
			AddRange(a);
		}

		#endregion // Constructors

		#region Type-safe ICollection

		/// <summary>
		/// Gets the number of items actually contained in the collection
		/// </summary>
		public virtual int Count
		{
			get { return m_count; }
		}

		/// <summary>
		/// Copies the elements of the collection to a new array 
		/// starting at array index 0
		/// </summary>
		/// <param name="array">The array to copy items to</param>
		public virtual void CopyTo(IField[] array)
		{
			this.CopyTo(array, 0);
		}

		/// <summary>
		/// Copies the elements of the collection to a new array 
		/// starting at the specified array index
		/// </summary>
		/// <param name="array">The array to copy items to</param>
		public virtual void CopyTo(IField[] array, int start)
		{
			// For a zero-based array, GetUpperBound(0) + 1 is its length. A length of 10 with
			// start 4 leaves room for 6 items.
			if (m_count > array.GetUpperBound(0) + 1 - start)
				throw new ArgumentException(TextManager.Current["supportExceptionDestinationArray_NotLongEnough"]);

			Array.Copy(m_array, 0, array, start, m_count);
		}

		#endregion // Type-safe ICollection

		#region Type-safe IList

		/// <summary>
		/// Gets a value indicating whether access to the collection is synchronized
		/// </summary>
		public virtual bool IsSynchronized
		{
			get { return m_array.IsSynchronized; }
		}

		/// <summary>
		/// Gets an object that can be used to synchronize collection access
		/// </summary>
		public virtual object SyncRoot
		{
			get { return this; }
		}

		/// <summary>
		/// Gets or sets the item at the specified index
		/// </summary>
		public virtual IField this[ int index ]
		{
			get
			{
				ValidateIndex( index ); // throws
				return m_array[ index ];
			}

			set
			{
				ValidateIndex(index); // throws
				// Counts as a change, so open enumerators fail even though Count is unchanged.
				m_version++;
				m_array[ index ] = value; 
			}
		}

		/// <summary>
		/// Adds an item to the collection
		/// </summary>
		/// <param name="item">The item to add to the collection</param>
		/// <returns>the position into which the new element was inserted.</returns>
		public virtual int Add(IField item)
		{
			// Grows only when every slot is used. Returns the new item's index, read before the
			// increment.
			if ( m_count == m_array.Length ) 
				EnsureCapacity( m_count + 1 );
            
			m_array[ m_count ] = item;
			m_version++;

			return m_count++;
		}

		/// <summary>
		/// Removes all items from the collection
		/// </summary>
		public virtual void Clear()
		{
			m_version++;
			// Allocates a fresh array at the default size rather than keeping the old capacity,
			// which drops all references.
			m_array = new IField[DEFAULT_CAPACITY];
			m_count = 0;
		}

		/// <summary>
		/// Creates a shallow copy of the collection
		/// </summary>
		public virtual object Clone()
		{
			// Shallow copy: items are shared, not cloned. Capacity equals Count, so cloning an
			// empty list gives a zero-length array that grows to 16 on the first Add.
			FieldCollection newColl = new FieldCollection( Count );

			CopyTo( newColl.m_array, 0 );

			newColl.m_count = Count;
			newColl.m_version = m_version;

			return newColl;
		}

		/// <summary>
		/// Determines whether a given item is in the collection
		/// </summary>
		/// <param name="item">The item to check for</param>
		public virtual bool Contains(IField item)
		{
			// Linear scan calling the stored element's Equals. A null stored element throws
			// NullReferenceException.
			for ( int i = 0; i != m_count; ++i )
				if ( m_array[ i ].Equals( item ) )
					return true;

			return false;
		}

		/// <summary>
		/// Retrieves the index of a given item
		/// </summary>
		/// <param name="item">The item to find the index of</param>
		/// <returns>The index of the given item</returns>
		public virtual int IndexOf(IField item)
		{
			for ( int i = 0; i != m_count; ++i )
				if ( m_array[ i ].Equals( item ) )
					return i;

			return -1;
		}

		/// <summary>
		/// Inserts an item into the collection at a specified index
		/// </summary>
		/// <param name="index">The zero-based index at which the item should be inserted</param>
		/// <param name="item">The item to insert</param>
		public virtual void Insert(int index, IField item)
		{
			// An index equal to Count is allowed and appends.
			ValidateIndex(index, true); // throws

			if ( m_count == m_array.Length ) 
				EnsureCapacity( m_count + 1 );

			if ( index < m_count ) 
			{
				// Shifts the tail one slot right to open the gap at index.
				Array.Copy( m_array, index, m_array, index + 1, m_count - index );
			}

			m_array[ index ] = item;
			m_count++;
			m_version++;
		}

		/// <summary>
		/// Removes the first occurrence of a specific object from the collection
		/// </summary>
		/// <param name="item">The item to remove</param>
		/// <exception cref="ArgumentException">
		/// item is not found in the collection
		/// </exception>
		public virtual void Remove(IField item)
		{
			int i = IndexOf(item);
			// Throws when the item is absent instead of returning quietly.
			if (i < 0)
				throw new ArgumentException(TextManager.Current["supportExceptionCannotRemoveSpecifiedItem_NotFoundInCollection"]);
			m_version++;
			RemoveAt(i);
		}

		/// <summary>
		/// Removes the item at the specified index
		/// </summary>
		/// <param name="index">The index of the item to remove</param>
		public virtual void RemoveAt(int index)
		{
			ValidateIndex( index ); // throws

			// After the decrement, m_count is the old last slot, which becomes empty once the tail
			// shifts left.
			m_count--;

			if ( index < m_count )
			{
				Array.Copy( m_array, index + 1, m_array, index, m_count - index );
			}

			IField[] temp = new IField[1];
			// Writes null into the vacated last slot so the array no longer holds the removed
			// item.
			Array.Copy( temp, 0, m_array, m_count, 1 );
			m_version++;
		}

		/// <summary>
		/// Gets a value indicating if the collection has a fixed size.
		/// </summary>
		/// <returns>true if the collection has a fixed size; otherwise, false</returns>
		public virtual bool IsFixedSize
		{
			get { return false; }
		}

		/// <summary>
		/// Gets a value indicating whether the IList is read-only
		/// </summary>
		/// <returns>true if the collection is read-only; otherwise, false.</returns>
		public virtual bool IsReadOnly
		{
			get { return false; }
		}

		/// <summary>
		/// Returns an IEnumerator for the collection
		/// </summary>
		public virtual IFieldCollectionEnumerator GetEnumerator()
		{
			return new Enumerator(this);
		}

		#endregion // Type-safe IList

		#region Public helper methods and properties

		/// <summary>
		/// Gets or sets the number of elements the collection can contain.
		/// </summary>
		public virtual int Capacity
		{
			get { return m_array.Length; }

			set
			{
				// Never shrinks below Count.
				if (value < m_count)
					value = m_count;

				if (value != m_array.Length)
				{
					// A zero request gives the default capacity, not an empty array, so TrimToSize
					// on an empty list leaves 16 slots.
					if (value > 0)
					{
						IField[] temp = new IField[value];

						Array.Copy(m_array, temp, m_count);
						m_array = temp;
					}
					else
						m_array = new IField[DEFAULT_CAPACITY];
				}
			}
		}

		/// <summary>
		/// Add the elements of another collection to the end
		/// of the collection
		/// </summary>
		/// <param name="x">Collection whose elements will be added</param>
		public virtual int AddRange(FieldCollection x)
		{
			// Grows when the result would fill or exceed the array, even if it would fit exactly.
			if ( m_count + x.Count >= m_array.Length ) 
				EnsureCapacity( m_count + x.Count );

			x.CopyTo( m_array, m_count );
			m_count += x.Count;
			m_version++;

			return m_count;
		}

		/// <summary>
		/// Adds the elements of an array to the end of the collection
		/// </summary>
		/// <param name="x">Array whose elements are to be added</param>
		public virtual int AddRange(IField[] x)
		{
			if ( m_count + x.Length >= m_array.Length ) 
				EnsureCapacity( m_count + x.Length );

			Array.Copy( x, 0, m_array, m_count, x.Length );
			m_count += x.Length;
			m_version++;

			return m_count;
		}

		#endregion // Public Helper Methods

		/// <summary>
		/// Sets the capacity to the actual number of elements in the collection 
		/// </summary>
		/// <remarks>
		/// This method can be used to minimize a collection's memory overhead
		/// if no new elements will be added to the collection.
		/// </remarks>
		public virtual void TrimToSize()
		{
			this.Capacity = m_count;
		}

		#region Private helper methods

		/// <summary>
		/// Throws an ArgumentOutOfRangeException if the specified index is not a valid index.
		/// </summary>
		private void ValidateIndex(int i)
		{
			this.ValidateIndex(i, false);
		}


		/// <summary>
		/// Throws an ArgumentOutOfRangeException if the specified index is not a valid index.
		/// </summary>
		private void ValidateIndex( int i, bool allowEqualEnd )
		{
			// Reads and writes accept 0..Count-1, and inserts also accept Count. With Count 3, get
			// accepts 0-2 and Insert accepts 0-3.
			int max = allowEqualEnd ? m_count : m_count - 1;

			if ( i < 0 || i > max )
				throw new ArgumentOutOfRangeException(TextManager.Current["supportExceptionIndexOutOfRange"], i, TextManager.Current["supportExceptionSpecifiedArgument_OutOfValidValuesRange"]);
		}


		/// <summary>
		/// Ensures that the capacity of this Collection is at least the specified value.
		/// </summary>
		private void EnsureCapacity( int min )
		{
			// Doubles, or starts at the default when empty, but never below min. A length of 16
			// with min 40 gives 40.
			int newCapacity = m_array.Length == 0 ? DEFAULT_CAPACITY : m_array.Length * 2;

			if ( newCapacity < min )
				newCapacity = min;

			this.Capacity = newCapacity;
		}

		#endregion // Private Helper Methods

		#region System.Collections.IList

		void ICollection.CopyTo( Array array, int start)
		{
			// Throws InvalidCastException unless the target is an IField[].
			this.CopyTo( (IField[])array, start );
		}

		object IList.this[ int i ]
		{
			get { return this[ i ]; }
			set { this[ i ] = (IField)value; }
		}

		/// <summary>
		/// Casts; a non-IField argument throws InvalidCastException and null passes through.
		/// </summary>
		int IList.Add( object x )
		{
			return this.Add( (IField)x );
		}

		bool IList.Contains( object x )
		{
			return this.Contains( (IField)x );
		}

		int IList.IndexOf( object x )
		{
			return this.IndexOf( (IField)x );
		}

		void IList.Insert( int pos, object x )
		{
			this.Insert( pos, (IField)x );
		}

		void IList.Remove( object x )
		{
			this.Remove( (IField)x );
		}

		void IList.RemoveAt( int pos )
		{
			this.RemoveAt( pos );
		}

		#endregion

		#region System.Collections.IEnumerator

		IEnumerator IEnumerable.GetEnumerator()
		{
			return (IEnumerator) this.GetEnumerator();
		}

		#endregion

		#region Protected Constructor
		/// <summary>
		/// Creates a new <b>FieldCollection</b> that is preset to a null array.
		/// </summary>
		protected FieldCollection(Tag t)
		{
			// Wrappers use this constructor so no backing array is allocated. They forward to the
			// wrapped list instead of this storage.
			m_array = null;
		}

		protected enum Tag
		{
			Default
		}
		#endregion

		#region MemberData
		private IField[] m_array;
		private int m_count;
		/// <summary>
		/// Not serialized, so it restarts at 0 after deserialization. It is only compared with
		/// enumerators from the same instance.
		/// </summary>
		[NonSerialized]
		private int m_version;
		#endregion

		#region SubClasses

		/// <summary>
		/// Debugger view that copies the live items into an array of length Count.
		/// </summary>
		internal class FieldCollectionProxy
		{
			private readonly FieldCollection m_source;

			public FieldCollectionProxy(FieldCollection source)
			{
				m_source = source;
			}

			[DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
			public IField[] Data
			{
				get
				{
					IField[] array = new IField[m_source.Count];
					for (int i = 0; i < m_source.Count; i++)
						array[i] = m_source[i];
					return array;
				}
			}
		}

		public interface IFieldCollectionEnumerator
		{
			IField Current { get; }
			bool MoveNext();
			void Reset();
		}

		/// <summary>
		/// Captures the version at creation and fails once the list changes. Current goes through
		/// the indexer, so reading it before MoveNext or after the end throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		private class Enumerator : IEnumerator, IFieldCollectionEnumerator
		{
			private FieldCollection m_collection;
			private int m_index;
			private int m_version;

			internal Enumerator(FieldCollection tc)
			{
				m_collection = tc;
				m_index = -1;
				m_version = tc.m_version;
			}
			public IField Current
			{
				get
				{ return m_collection[m_index]; }
			}

			public bool MoveNext()
			{
				// Checked before advancing, so a change is reported even when the end has been
				// reached.
				if (m_version != m_collection.m_version)
				{
					throw new InvalidOperationException(TextManager.Current["supportExceptionCollectionWasModified_EnumerationOperationMayNotExecute"]);
				}
				++m_index;
				return(m_index < m_collection.Count) ? true : false;
			}

			public void Reset()
			{
				// Rewinds the position only. The captured version is kept, so a list that has
				// changed still fails.
				m_index = -1;
			}

			object IEnumerator.Current
			{
				get
				{
					return Current;
				}
			}

		}

		private class SyncFieldCollection : FieldCollection
		{
			private FieldCollection m_collection;
			private Object m_root;

			internal SyncFieldCollection(FieldCollection list):
				base(Tag.Default)
			{
				// The root is read once here, and every call locks this same object.
				m_root = list.SyncRoot;
				m_collection = list;
			}
			
			public override void CopyTo(IField[] array)
			{
				lock(m_root)
					m_collection.CopyTo(array); 
			}

			public override void CopyTo(IField[] array, int start) 
			{
				lock(m_root)
					m_collection.CopyTo(array, start);
			}

			public override int Count
			{  get  { lock(m_root) {return m_collection.Count;}  }  }
            
			public override bool IsSynchronized
			{  get { return true; }  }

			public override Object SyncRoot
			{  get { return m_root; }  }

			public override IField this[ int i ]
			{
				get { lock(m_root) {return m_collection[i];} }

				set { lock(m_root) { m_collection[ i ] = value; }}
			}

			public override int Add(IField x)
			{
				lock(m_root) {return m_collection.Add(x);}
			}

			public override void Clear()
			{
				lock(m_root)
					m_collection.Clear();
			}

			public override bool Contains(IField x)
			{
				lock(m_root) {return m_collection.Contains(x);}
			}

			public override int IndexOf(IField x)
			{
				lock(m_root) {return m_collection.IndexOf(x);}
			}

			public override void Insert(int pos, IField x)
			{
				lock(m_root)
					m_collection.Insert(pos,x);
			}

			public override void Remove(IField x)
			{
				lock(m_root)
					m_collection.Remove(x);
			}

			public override void RemoveAt(int pos)
			{
				lock(m_root)
					m_collection.RemoveAt(pos);
			}

			public override bool IsFixedSize
			{ get { return m_collection.IsFixedSize; } }

			public override bool IsReadOnly
			{ get { return m_collection.IsReadOnly; } }

            
			/// <summary>
			/// Only creating the enumerator is locked. Iteration runs outside the lock, so a
			/// concurrent change makes MoveNext throw.
			/// </summary>
			public override IFieldCollectionEnumerator GetEnumerator()
			{
				lock(m_root)
				{return m_collection.GetEnumerator();}
			}
			public override int Capacity
			{
				get{ lock(m_root) {return m_collection.Capacity;} }
				
				set{ lock(m_root) { m_collection.Capacity = value;} }
			}
			public override int AddRange(FieldCollection x)
			{
				lock(m_root) {return m_collection.AddRange(x);}
			}
			public override int AddRange(IField[] x)
			{
				lock(m_root) {return m_collection.AddRange(x);}
			}
		}

		/// <summary>
		/// Reads forward to the wrapped list, and every mutating member throws
		/// NotSupportedException.
		/// </summary>
		private class ReadOnlyFieldCollection : FieldCollection
		{
			private FieldCollection m_collection;

			internal ReadOnlyFieldCollection(FieldCollection list):
				base(Tag.Default)
			{   
				m_collection = list;
			}

			public override void CopyTo(IField[] array)
			{m_collection.CopyTo(array);}

			public override void CopyTo(IField[] array, int start) 
			{m_collection.CopyTo(array, start);}

			public override int Count
			{ get { return m_collection.Count; } }
            
			public override Boolean IsSynchronized
			{ get { return m_collection.IsSynchronized; } }

			public override Object SyncRoot
			{ get { return m_collection.SyncRoot; } }

			public override IField this [ int i ]
			{
				get { return m_collection[i]; }

				set { throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]); }
			}

			public override int Add(IField x)
			{throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);}

			public override void Clear()
			{throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);}

			public override bool Contains(IField x)
			{return m_collection.Contains(x);}

			public override int IndexOf(IField x)
			{return m_collection.IndexOf(x);}

			public override void Insert(int pos, IField x)
			{throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);}

			public override void Remove(IField x)
			{throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);}

			public override void RemoveAt(int pos)
			{throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);}

			public override Boolean IsFixedSize
			{get { return true; }}

			public override Boolean IsReadOnly
			{get { return true; }}

            
			public override IFieldCollectionEnumerator GetEnumerator()
			{return m_collection.GetEnumerator();}

			public override int Capacity
			{
				get{ return m_collection.Capacity; }
				set{ throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]); }
			}
			public override int AddRange(FieldCollection x)
			{throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);}
			public override int AddRange(IField[] x)
			{throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);}
		}
		#endregion // Subclasses
	}
}
