/*
 * A growable list of ISupportElementType held in an array plus a count, offering typed members and
 * the ICollection, IList and ICloneable views. Every change bumps a version number that
 * enumerators compare, so changing the list during enumeration makes the next MoveNext throw. When
 * full, the array doubles, starting from 16 slots. The static Synchronized and ReadOnly factories
 * return wrapper subclasses built through the protected Tag constructor, which hold no array of
 * their own and override the data members to forward to the wrapped list, either inside a lock on
 * its SyncRoot or by throwing NotSupportedException for changes.
 */
using System;
using System.Collections;
using System.Diagnostics;

namespace Syrofen.Domain
{
	[Serializable()]
	[DebuggerStepThroughAttribute()]
	public class SupportElementTypeCollection : System.Collections.ICollection, System.Collections.IList, System.ICloneable
	{
		/// <summary>
		/// Typed enumerator contract returned by GetEnumerator, so Current yields an
		/// ISupportElementType without a cast.
		/// </summary>
		public interface ISupportElementTypeCollectionEnumerator
		{
			ISupportElementType Current 
			{
				get;
			}
			bool MoveNext();
			void Reset();
		}

		/// <summary>
		/// Used only to pick the protected wrapper constructor apart from the public ones.
		/// </summary>
		protected enum Tag
		{ 
			Default
		};
	
		//
		// Factory constructors. Always use these to create a collection wrapper.
		//
		
		public static SupportElementTypeCollection Synchronized(SupportElementTypeCollection list)
		{
			if(list == null)
			{
				throw new ArgumentNullException(Syrofen.Support.Support.TextManager.Current["hd.error.ArgumentNullExceptionList"]);
			}

			// The wrapper locks list.SyncRoot, which is the list itself, so code that locks the
			// list directly shares the same lock.
			return new SyncSupportElementTypeCollection(list);
		}
		
		public static SupportElementTypeCollection ReadOnly(SupportElementTypeCollection list)
		{
			if(list == null)
			{
				throw new ArgumentNullException(Syrofen.Support.Support.TextManager.Current["hd.error.ArgumentNullExceptionList"]);
			}
			
			// The wrapper keeps a reference to list, so changes made through the original list
			// show through it.
			return new ReadOnlySupportElementTypeCollection(list);
		}

		//
		// Constructors
		//

		public SupportElementTypeCollection()
		{
			m_array = new ISupportElementType[DEFAULT_CAPACITY];
		}

		/// <summary>
		/// A capacity of 0 gives an empty array, which the first Add grows to 16 slots; a negative
		/// capacity throws when the array is created.
		/// </summary>
		public SupportElementTypeCollection(int capacity)
		{
			m_array = new ISupportElementType[capacity];
		}
	
		public SupportElementTypeCollection(SupportElementTypeCollection c)
		{
			m_array = new ISupportElementType[c.Count];

			// AddRange grows even when the items would exactly fit, so copying 5 items into this
			// 5-slot array doubles it to 10 slots first; an empty source leaves 16 slots.
			this.AddRange (c);
		}
		
		public SupportElementTypeCollection(ISupportElementType[] a)
		{
			m_array = new ISupportElementType[a.Length];

			this.AddRange (a);
		}
   
		//
		// This constructor is used by the factory methods to 
		// generate a collection wrapper object.
		//

		protected SupportElementTypeCollection(SupportElementTypeCollection.Tag t)
		{ 
			// Leaves m_array null: wrappers store nothing themselves and override the members that
			// would touch it.
			m_array = null;
		}

		//
		// ICollection
		//

		//
		// Properties
		//

		public virtual int Count
		{
			get 
			{ 
				return m_count; 
			}
		}
		
		public virtual void CopyTo(ISupportElementType[] array)
		{ 
			this.CopyTo(array, 0);
		}

		public virtual void CopyTo(ISupportElementType[] array, int start)
		{ 
			// Checks that the room from start to the array's end holds all m_count items: with
			// Count 3 and a 5-slot array, start 2 fits but start 3 throws. A negative start passes
			// this check and is refused by Array.Copy.
			if (m_count > array.GetUpperBound(0) + 1 - start)
				throw new System.ArgumentException(Syrofen.Support.Support.TextManager.Current["hd.error.ArgumentExceptionDestinationArrayWasNotLongEnough"]);
			
			System.Array.Copy(m_array, 0, array, start, m_count);
		}

		public virtual bool IsSynchronized
		{ 
			get 
			{ 
				// Plain arrays report false; the Synchronized wrapper overrides this to true.
				return m_array.IsSynchronized;
			}
		}
		
		public virtual object SyncRoot
		{
			get 
			{ 
				// The collection itself, so the root stays the same when Clear and Capacity
				// changes replace the array.
				return this;
			}
		}



		//
		// IList implementation.
		//

		//
		// Properties
		//

		public virtual ISupportElementType this[int index]
		{ 
			get 
			{ 
				// Indexes are checked against Count, not capacity, so the empty slots beyond the
				// items are out of range.
				ValidateIndex(index);

				return m_array[index];
			}
			set
			{
				ValidateIndex(index);
				// Replacing an item counts as a change, so enumerators that are running fail on
				// their next MoveNext.
				++m_version;
				m_array[index] = value;
			}
		}


		//
		// Methods
		//
		public virtual int Add(ISupportElementType item)
		{
			// Grows only when every slot is used, then stores at the end.
			if (m_count == m_array.Length)
				EnsureCapacity(m_count + 1);

			m_array[m_count] = item;
			m_version++;

			// The post-increment returns the index the item took, as IList.Add requires.
			return m_count++;
		}
		
		public virtual void Clear()
		{ 
			++m_version;
			// Replaces the array instead of emptying it, so capacity drops back to 16 slots.
			m_array = new ISupportElementType[DEFAULT_CAPACITY];
			m_count = 0;
		}
		
		/// <summary>
		/// The clone gets its own array of exactly Count slots holding the same item references,
		/// and takes over this collection's version number.
		/// </summary>
		public virtual object Clone()
		{ 
			SupportElementTypeCollection newColl = new SupportElementTypeCollection (Count);

			CopyTo(newColl.m_array, 0);

			newColl.m_count = Count;
			newColl.m_version = m_version;

			return newColl;
		}

		public virtual bool Contains(ISupportElementType item)
		{ 
			for (int i=0; i != m_count; ++i)
				if (m_array[i].Equals(item))
					return true;

			return false;
		}

		public virtual int IndexOf(ISupportElementType item)
		{ 
			// Linear search using each stored item's Equals; the first match wins, so a duplicated
			// item reports its lowest index.
			for (int i=0; i != m_count; ++i)
				if (m_array[i].Equals(item))
					return i;

			return -1;
		}

		public virtual void Insert(int index, ISupportElementType item)
		{
			// Inserting at Count appends; e.g. with 3 items, index 3 is allowed and index 4
			// throws.
			ValidateIndex (index, true); // allow setting at "one past" the end.

			if (m_count == m_array.Length)
				EnsureCapacity(m_count + 1);

			if (index < m_count) {
				// Shifts items index to Count-1 up one slot; Array.Copy handles the overlap within
				// one array.
				Array.Copy(m_array, index, m_array, index + 1, m_count - index);
			}

			m_array[index] = item;
			m_count++;
			m_version++;
		}
		
		public virtual void Remove(ISupportElementType item)
		{ 
			int i = this.IndexOf (item);

			// Only the first match is removed, and an item that is not found throws rather than
			// being ignored.
			if (i < 0)
				throw new ArgumentException(Syrofen.Support.Support.TextManager.Current["hd.error.ArgumentExceptionCannotRemoveSpecifiedItemSinceNotFoundInCollection"]);
			
			++m_version;

			this.RemoveAt (i);
		}

		public virtual void RemoveAt(int index)
		{
			ValidateIndex (index);

			// E.g. removing index 1 of 4 items copies items 2 and 3 down to slots 1 and 2, and
			// then slot 3 is nulled.
			m_count--;

			if (index < m_count) {
				Array.Copy(m_array, index + 1, m_array, index, m_count - index);
			}

			ISupportElementType[] temparray = new ISupportElementType[1];

			// Copies a null from a one-element array into the freed last slot, so the array keeps
			// no reference to the item that moved down.
			Array.Copy(temparray, 0, m_array, m_count, 1);

			++m_version;
		}

		public virtual bool IsFixedSize
		{ 
			get 
			{ 
				return false;
			}
		}

		public virtual bool IsReadOnly
		{ 
			get 
			{ 
				return false;
			}
		}


		/// <summary>
		/// The enumerator records the current version and fails once the collection changes.
		/// </summary>
		public virtual ISupportElementTypeCollectionEnumerator GetEnumerator()
		{ 
			return new Enumerator (this);
		}

		//
		// Additional convenience methods
		//

		public virtual int Capacity
		{ 
			get {
				return m_array.Length; 
			} 
			set {
				// Values below Count are raised to Count, so items are never cut off.
				if(value < m_count) value = m_count;

				if (value != m_array.Length) 
				{
					// A zero value is possible only on an empty list, and it gives 16 slots rather
					// than an empty array.
					if (value > 0) {
						ISupportElementType[] newarray = new ISupportElementType[value];
						Array.Copy(m_array, newarray, m_count);
						m_array = newarray;
					}
					else m_array = new ISupportElementType[DEFAULT_CAPACITY];
				}
			}
		}

		public virtual int AddRange(SupportElementTypeCollection x)
		{ 
			// Uses >=, so it grows even when the items would exactly fit: 10 items in 16 slots
			// plus 6 more gives 16 >= 16 and doubles to 32.
			if (m_count + x.Count >= m_array.Length) 
				this.EnsureCapacity(m_count + x.Count);

			// Copies through x's CopyTo, so x may also be a wrapper, whose array is null.
			x.CopyTo(m_array, m_count);
			m_count += x.Count;
			++m_version;

			// Returns the new Count, not the index of the first added item.
			return m_count;
		}
		
		public virtual int AddRange(ISupportElementType[] x)
		{
			if (m_count + x.Length >= m_array.Length)
				EnsureCapacity(m_count + x.Length);

			Array.Copy(x, 0, m_array, m_count, x.Length);
			m_count += x.Length;
			++m_version;

			return m_count;
		}
		
		public virtual void TrimToSize() 
		{ 
			// On an empty list this leaves 16 slots, because of the Capacity rule for zero.
			this.Capacity = m_count;
		}
		
		//
		// Private helpers
		//

		private void ValidateIndex(int i)
		{
			ValidateIndex (i, false);
		}

		private void ValidateIndex(int i, bool allowEqualEnd)
		{

			// Valid indexes are 0 to Count-1, or 0 to Count when one past the end is allowed; with
			// Count 0 only Insert at 0 passes.
			int max = (allowEqualEnd) ? (m_count) : (m_count-1);
			if (i < 0 || i>max)
				throw new System.ArgumentOutOfRangeException(Syrofen.Support.Support.TextManager.Current["hd.error.ArgumentOutOfRangeExceptionIndexWasOutOfRangeMustBeNonNegativeAndLessThanSizeOfCollection"], i, Syrofen.Support.Support.TextManager.Current["hd.error.ArgumentOutOfRangeExceptionSpecifiedArgumentWasOutOfRangeOfValidValues"]);
		}

		private void EnsureCapacity(int min)
		{
			// Doubles the array, or uses 16 slots when it is empty, but never grows to less than
			// min: 16 slots needing 40 grow to 40, not 32.
			int newCapacity = ((m_array.Length == 0) ? DEFAULT_CAPACITY : m_array.Length * 2);

			if (newCapacity < min)
				newCapacity = min;
				
			this.Capacity = newCapacity;
		}
    /// <summary>
    /// Reads through the collection's indexer, so Current before the first MoveNext or after the
    /// last item throws ArgumentOutOfRangeException.
    /// </summary>
    private class Enumerator : System.Collections.IEnumerator, ISupportElementTypeCollectionEnumerator
		{

			private SupportElementTypeCollection m_collection;
			private int m_index; 
			private int m_version;

			internal Enumerator(SupportElementTypeCollection tc)
			{
				m_collection = tc;
				m_index = -1;
				m_version = tc.m_version;
			}

			public ISupportElementType Current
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
					return this.Current; 
				}
			}

			public bool MoveNext()
			{
				// The version is checked before advancing; Reset does not take a new version, so
				// after a change even a reset enumerator throws.
				if (m_version != m_collection.m_version)
					throw new InvalidOperationException(Syrofen.Support.Support.TextManager.Current["hd.error.InvalidOperationExceptionCollectionWasModifiedEnumerationOperationMayNotExecute"]);

				++m_index; 

				// Compares against the live Count on each call.
				return (m_index < m_collection.Count); 
			}

			public void Reset()
			{ 
				m_index = -1;
			}
		}
    /// <summary>
    /// Each overridden member forwards to the wrapped list inside a lock on the root taken from it
    /// at construction.
    /// </summary>
    private class SyncSupportElementTypeCollection : SupportElementTypeCollection
		{
			private SupportElementTypeCollection m_collection;
			private object m_root;

			internal SyncSupportElementTypeCollection(SupportElementTypeCollection list):
				base (SupportElementTypeCollection.Tag.Default)
			{ 
				m_root = list.SyncRoot;
				m_collection = list;
			}
			
			//
			// ICollection
			//

			public override void CopyTo(ISupportElementType[] array)
			{ 
				lock(m_root) m_collection.CopyTo(array);
			}

			public override void CopyTo(ISupportElementType[] array, int start)
			{ 
				lock(m_root) m_collection.CopyTo(array, start);
			}

			public override int Count
			{ 
				get 
				{ 
					lock (m_root) 
						return m_collection.Count; 
				} 
			}

			public override bool IsSynchronized
			{ 
				get 
				{ 
					return true;
				}
			}
			
			public override object SyncRoot
			{
				get 
				{ 
					return m_root;
				}
			}

			//
			// IList
			//

			public override ISupportElementType this[int i]
			{ 
				get 
				{ 
					lock(m_root) 
						return m_collection[i]; 
				} 
				set
				{
					lock(m_root) 
						m_collection[i] = value;
				}
			}

			public override int Add(ISupportElementType x)
			{ 
				lock(m_root) 
					return m_collection.Add (x); 
			}

			public override void Clear()
			{ 
				lock(m_root) 
					m_collection.Clear(); 
			}

			public override bool Contains(ISupportElementType x)
			{ 
				lock(m_root) 
					return m_collection.Contains (x); 
			}

			public override int IndexOf(ISupportElementType x)
			{ 
				lock(m_root) 
					return m_collection.IndexOf (x); 
			}

			public override void Insert(int pos, ISupportElementType x)
			{ 
				lock(m_root) 
					m_collection.Insert (pos, x); 
			}

			public override void Remove(ISupportElementType x)
			{ 
				lock(m_root) 
					m_collection.Remove (x); 
			}

			public override void RemoveAt(int pos)
			{ 
				lock (m_root) 
					m_collection.RemoveAt (pos); 
			}

			public override bool IsFixedSize
			{ 
				get 
				{ 
					return m_collection.IsFixedSize;
				}
			}
			
			public override bool IsReadOnly
			{ 
				get 
				{ 
					return m_collection.IsReadOnly;
				}
			}
			
			//
			// IEnumerable
			//

			public override ISupportElementTypeCollectionEnumerator GetEnumerator()
			{ 
				// Only creating the enumerator is locked; the enumeration itself runs outside the
				// lock, so a caller who needs a stable pass locks SyncRoot for the whole loop.
				lock (m_root) 
					return m_collection.GetEnumerator(); 
			}

			//
			// Additional utility methods
			//

			public override int Capacity 
			{ 
				get 
				{ 
					lock (m_root) 
						return m_collection.Capacity;
				}
				
				set 
				{ 
					lock (m_root)
						m_collection.Capacity = value; 
				}
			}

			public override int AddRange (SupportElementTypeCollection x)
			{ 
				lock (m_root) 
					return m_collection.AddRange (x);
			}
			
			public override int AddRange(ISupportElementType[] x)
			{ 
				lock (m_root) 
					return m_collection.AddRange (x);
			}
		}
    /// <summary>
    /// Reads forward to the wrapped list, and every change throws NotSupportedException.
    /// </summary>
    private class ReadOnlySupportElementTypeCollection : SupportElementTypeCollection
		{
			private SupportElementTypeCollection m_collection;

			internal ReadOnlySupportElementTypeCollection(SupportElementTypeCollection list):
				base (SupportElementTypeCollection.Tag.Default)
			{ 
				m_collection = list;
			}
			
			//
			// ICollection
			//

			public override void CopyTo(ISupportElementType[] array)
			{ 
				m_collection.CopyTo (array);
			}

			public override void CopyTo(ISupportElementType[] array, int start)
			{ 
				m_collection.CopyTo (array, start);
			}

			public override int Count
			{ 
				get 
				{ 
					return m_collection.Count;
				} 
			}

			public override bool IsSynchronized
			{ 
				get 
				{ 
					return m_collection.IsSynchronized;
				}
			}
			
			public override object SyncRoot
			{
				get 
				{ 
					return m_collection.SyncRoot;
				}
			}

			//
			// IList
			//

			public override ISupportElementType this[int i]
			{ 
				get 
				{ 
					return m_collection[i]; 
				} 
				set
				{
					throw new NotSupportedException(Syrofen.Support.Support.TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]);
				}
			}

			public override int Add(ISupportElementType x)
			{ 
				throw new NotSupportedException(Syrofen.Support.Support.TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]);
			}

			public override void Clear()
			{ 
				throw new NotSupportedException(Syrofen.Support.Support.TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]);
			}

			public override bool Contains(ISupportElementType x)
			{ 
				return m_collection.Contains (x); 
			}

			public override int IndexOf(ISupportElementType x)
			{ 
				return m_collection.IndexOf (x); 
			}

			public override void Insert(int pos, ISupportElementType x)
			{ 
				throw new NotSupportedException(Syrofen.Support.Support.TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]);
			}

			public override void Remove(ISupportElementType x)
			{ 
				throw new NotSupportedException(Syrofen.Support.Support.TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]);
			}

			public override void RemoveAt(int pos)
			{ 
				throw new NotSupportedException(Syrofen.Support.Support.TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]); 
			}

			public override bool IsFixedSize
			{ 
				get 
				{ 
					// Reports a fixed size, though the wrapped list can still grow through its own
					// members.
					return true;
				}
			}
			
			public override bool IsReadOnly
			{ 
				get 
				{ 
					return true; 
				}
			}
			
			//
			// IEnumerable
			//

			public override ISupportElementTypeCollectionEnumerator GetEnumerator()
			{ 
				// Returns the wrapped list's own enumerator, which follows that list's version.
				return m_collection.GetEnumerator(); 
			}

			//
			// Additional utility methods
			//

			public override int Capacity 
			{ 
				get 
				{ 
					return m_collection.Capacity;
				}
				
				set 
				{ 
					throw new NotSupportedException(Syrofen.Support.Support.TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]);
				}
			}

			public override int AddRange (SupportElementTypeCollection x)
			{ 
				throw new NotSupportedException(Syrofen.Support.Support.TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]);
			}
			
			public override int AddRange(ISupportElementType[] x)
			{ 
				throw new NotSupportedException(Syrofen.Support.Support.TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]);
			}
		}
		/// <summary>
		/// Holds the items in slots 0 to m_count-1; null in wrapper instances.
		/// </summary>
		private ISupportElementType[] m_array;
		private int m_count;

		/// <summary>
		/// Not serialized, so a deserialized collection starts again at version 0; it is used only
		/// for the equality check in enumerators.
		/// </summary>
		[NonSerialized()] private int m_version;
        private const int DEFAULT_CAPACITY = 16;

		/// <summary>
		/// Non-generic enumeration goes through the typed enumerator, which also implements
		/// IEnumerator.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator()
		{ 
			return (IEnumerator)this.GetEnumerator();
		}

		//
		// System.Collections.ICollection
		//
		
		void System.Collections.ICollection.CopyTo(Array array, int start) {
			// The array must be an ISupportElementType[] or an array that converts to one; any
			// other array fails this cast.
			this.CopyTo ((ISupportElementType[])array, start);
		}
		
		//
		// System.Collections.IList. implementation 
		//
		object System.Collections.IList.this[int i] 
		{ 
			// The object-typed IList members cast and forward to the typed ones, so a value of
			// another type throws InvalidCastException, while a null passes the cast.
			get { return this[i]; }
			set { this[i] = (ISupportElementType)value; }
		}

		int System.Collections.IList.Add(object x)
		{
			return this.Add ((ISupportElementType)x);
		}

		bool System.Collections.IList.Contains(object x)
		{
			return this.Contains ((ISupportElementType)x);
		}

		int System.Collections.IList.IndexOf(object x)
		{
			return this.IndexOf ((ISupportElementType)x);
		}

		void System.Collections.IList.Insert(int pos, object x)
		{
			this.Insert (pos, (ISupportElementType)x);
		}

		void System.Collections.IList.Remove(object x)
		{
			this.Remove ((ISupportElementType)x);
		}

		void System.Collections.IList.RemoveAt(int pos)
		{
			this.RemoveAt (pos);
		}
	}
}
