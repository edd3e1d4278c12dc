/*
 * Stores IResultRecordType references in a resizable array whose first Count slots are live,
 * offering typed list operations alongside the non-generic IList, ICollection and ICloneable
 * contracts. A version number rises on each content change. Enumerators compare it with the value
 * taken at their creation and throw InvalidOperationException on a mismatch. Synchronized and
 * ReadOnly hand back private subclasses that hold no array and forward to a wrapped instance: the
 * first locks its SyncRoot, the second refuses writes with NotSupportedException.
 * DebuggerStepThrough makes the debugger step over the class's code rather than into it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace Syrofen.Domain
{
	#region Collection

	/// <summary>
	/// A strongly-typed collection of <see cref="IResultRecordType"/> objects.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers")]
	[Serializable()]
	[DebuggerStepThrough()]
	public class ResultRecordTypeCollection : 
		System.Collections.ICollection,
		System.Collections.IList,
		ICloneable
	{
		#region Interfaces
		/// <summary>
		/// Typed counterpart of IEnumerator, so loops get IResultRecordType from Current without
		/// casting; the nested Enumerator implements both.
		/// </summary>
		public interface IResultRecordTypeCollectionEnumerator
		{
			IResultRecordType Current { get; }
			Boolean MoveNext();
			void Reset();
		}
		#endregion

		#region Static Factory Method
		/// <summary>
		/// Returns a lock-taking view over list, using list.SyncRoot as the lock, which is the
		/// collection itself when list is unwrapped; null is rejected with ArgumentNullException
		/// carrying a localized message.
		/// </summary>
		public static ResultRecordTypeCollection Synchronized(ResultRecordTypeCollection list)
		{
			if (list == null)
				throw new ArgumentNullException(Support.Support.TextManager.Current[@"hd.error.ArgumentNullExceptionList"]);
			return new SyncResultRecordTypeCollection(list);
		}
		
		/// <summary>
		/// The returned view references list rather than copying it, so edits made directly on list
		/// show through it while writes through the view throw.
		/// </summary>
		public static ResultRecordTypeCollection ReadOnly(ResultRecordTypeCollection list)
		{
			if (list == null)
				throw new ArgumentNullException(Support.Support.TextManager.Current[@"hd.error.ArgumentNullExceptionList"]);
			return new ReadOnlyResultRecordTypeCollection(list);
		}
		#endregion
		
		#region Private store
		/// <summary>
		/// Only indices below m_count are live; the rest is headroom for growth. Stays null in the
		/// wrapper subclasses, which delegate to another collection.
		/// </summary>
		private IResultRecordType[] m_array;
		private int m_count = 0;
		/// <summary>
		/// Rises with each content change for enumerator checks; being NonSerialized, it is 0 again
		/// after deserialization.
		/// </summary>
		[NonSerialized()] 
		private int m_version = 0;
		/// <summary>
		/// Used by the parameterless constructor, by Clear, and when growing from a zero-length
		/// array.
		/// </summary>
		private const Int32 DEFAULT_CAPACITY = 16;
		#endregion

		#region Constructors
		public ResultRecordTypeCollection()
		{
			m_array = new IResultRecordType[DEFAULT_CAPACITY];
		}

		/// <summary>
		/// Zero is accepted and grows to 16 on the first Add; a negative capacity fails at the
		/// array allocation.
		/// </summary>
		public ResultRecordTypeCollection(Int32 capacity)
		{
			m_array = new IResultRecordType[capacity];
		}

		/// <summary>
		/// Starts with exactly c.Count slots, yet AddRange grows them because its test is &gt;=: 5
		/// items give capacity 10, and an empty source gives 16. A null c throws on c.Count.
		/// </summary>
		public ResultRecordTypeCollection(ResultRecordTypeCollection c)
		{
			m_array = new IResultRecordType[c.Count];
			AddRange(c);
		}

		/// <summary>
		/// Same sizing as the copy constructor: a 2-element array leads to EnsureCapacity(2) and 4
		/// slots; null entries of a are kept as items.
		/// </summary>
		public ResultRecordTypeCollection(IResultRecordType[] a)
		{
			m_array = new IResultRecordType[a.Length];
			AddRange(a);
		}

		/// <summary>
		/// Exists only to pick out the protected constructor used by the wrappers.
		/// </summary>
		protected enum Tag { Default }
		
        /// <summary>
        /// The Tag argument only selects this overload; the array stays null because the wrappers
        /// hold their items in the collection they wrap.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters")]
		protected ResultRecordTypeCollection(Tag t)
		{
			m_array = null;
		}
		#endregion
		
		#region Operation Methods

		#region Count
		public virtual Int32 Count
		{
			get { return m_count; }
		}
		#endregion

		#region CopyTo
		public virtual void CopyTo(IResultRecordType[] array)
		{
			this.CopyTo(array, 0);
		}
		
		/// <summary>
		/// GetUpperBound(0) + 1 equals the array length, so the test compares Count with the slots
		/// free from start on: 3 items into a 10-slot array at start 8 leave 2 slots and throw
		/// ArgumentException. Nothing is written when it throws.
		/// </summary>
		public virtual void CopyTo(IResultRecordType[] array, Int32 start)
		{
			if (m_count > array.GetUpperBound(0) + 1 - start) { throw new ArgumentException(Support.Support.TextManager.Current[@"hd.error.ArgumentExceptionDestinationArrayWasNotLongEnough"]);  }
			System.Array.Copy(m_array, 0, array, start, m_count);
		}
		#endregion

		#region Synchronization
		/// <summary>
		/// Forwards the backing array's IsSynchronized, which is false for a plain array; the
		/// Synchronized wrapper overrides it.
		/// </summary>
		public virtual Boolean IsSynchronized
		{
			get { return m_array.IsSynchronized; }
		}

		public virtual Object SyncRoot
		{
			// The collection itself; it stays the same when the backing array is replaced by
			// growth, Clear or TrimToSize.
			get { return this; }
		}
		#endregion
		
		#region Indexer
		/// <summary>
		/// Both directions are bounded by Count rather than Capacity, so headroom slots stay hidden
		/// from callers.
		/// </summary>
		public virtual IResultRecordType this[Int32 index] 
		{
			get 
			{
				ValidateIndex(index);
				return m_array[index]; 
			}
			set 
			{
				ValidateIndex(index); // may throw
				// Incremented after the index check, so a failed write does not disturb running
				// enumerators.
				++m_version; 
				m_array[index] = value; 
			}
		}
		#endregion

		#region Add
		/// <summary>
		/// Returns the slot index used, which is the old Count. A full 16-slot array asks
		/// EnsureCapacity for 17 and gets 32.
		/// </summary>
		public virtual Int32 Add(IResultRecordType item)
		{
			if (m_count == m_array.Length) EnsureCapacity(m_count + 1);
			m_array[m_count] = item;
			m_version++;
			return m_count++;
		}
		#endregion

		#region Clear
		/// <summary>
		/// Allocates a new 16-slot array rather than clearing the old one, dropping the items and
		/// any extra capacity at once.
		/// </summary>
		public virtual void Clear()
		{ 
			++m_version;
			m_array = new IResultRecordType[DEFAULT_CAPACITY]; 
			m_count = 0;
		}
		#endregion

		#region Clone
		/// <summary>
		/// Shallow copy sized to Count that shares the item references. Built on the virtual Count
		/// and CopyTo, so cloning a Synchronized or ReadOnly view gives an ordinary modifiable
		/// collection holding the wrapped items.
		/// </summary>
		public virtual Object Clone()
		{
			ResultRecordTypeCollection newcoll = new ResultRecordTypeCollection(Count);
			CopyTo(newcoll.m_array, 0); 
			newcoll.m_count = Count;
			newcoll.m_version = m_version;
			return newcoll;
		}
		#endregion

		#region Contains
		/// <summary>
		/// Walks the live slots, calling each stored item's Equals with item, so matching follows
		/// the stored objects' equality.
		/// </summary>
		public virtual Boolean Contains(IResultRecordType item) 
		{
			for (Int32 i=0; i != m_count; ++i)
				if (m_array[i].Equals(item)) 
					return true;
			return false;
		}
		#endregion

		#region IndexOf
		/// <summary>
		/// Returns the first match's index, or -1; Remove turns that -1 into an ArgumentException.
		/// </summary>
		public virtual Int32 IndexOf(IResultRecordType item)
		{
			for (Int32 i=0; i != m_count; ++i)
				if (m_array[i].Equals(item)) 
					return i;
			return -1;
		}
		#endregion

		#region Insert
		/// <summary>
		/// Accepts index == Count as an append. Inserting X at 0 into [A,B] copies A and B to slots
		/// 1 and 2, then writes X into slot 0.
		/// </summary>
		public virtual void Insert(Int32 index, IResultRecordType item)
		{
			ValidateIndex(index, true); // throws
			// Capacity is ensured before shifting because the shift writes into slot Count.
			if (m_count == m_array.Length) EnsureCapacity(m_count + 1);
			if (index < m_count) 
	        {
				System.Array.Copy(m_array, index, m_array, index+1, m_count-index);
			}
			m_array[index] = item;
			m_count++;
			m_version++;
		}
		#endregion

		#region Remove
		/// <summary>
		/// Only the first equal item is taken out; an absent item throws rather than being ignored.
		/// </summary>
		public virtual void Remove(IResultRecordType item)
		{
			Int32 i = this.IndexOf(item);
			if (i < 0) 
				throw new System.ArgumentException(Support.Support.TextManager.Current[@"hd.error.ArgumentExceptionCannotRemoveSpecifiedItemSinceNotFoundInCollection"]);
			++m_version;
			RemoveAt(i);
		}

		/// <summary>
		/// Once m_count is decremented it names the old last slot: items above index move down one
		/// and that slot is then overwritten with the default entry. Removing index 2 of 3 items
		/// copies nothing and only clears slot 2.
		/// </summary>
		public virtual void RemoveAt(Int32 index)
		{ 
			ValidateIndex(index); // throws
			m_count--; 
			if (index < m_count) 
				System.Array.Copy(m_array, index+1, m_array, index, m_count - index); 
			// We can't set the deleted entry equal to null, because it might be a value type. 
			// Instead, we'll create an empty single-element array of the right type and copy it 
			// over the entry we want to erase. 
			IResultRecordType[] temp = new IResultRecordType[1]; 
			System.Array.Copy(temp, 0, m_array, m_count, 1); 
			++m_version; 
		}
		#endregion

		#region IList properties
		public virtual Boolean IsFixedSize
		{
			get { return false; }
		}

		public virtual Boolean IsReadOnly
		{
			get { return false; }
		}
		#endregion

		#region GetEnumerator
		/// <summary>
		/// Each call gives an independent enumerator that starts before the first item and is tied
		/// to the version at this moment.
		/// </summary>
		public virtual IResultRecordTypeCollectionEnumerator GetEnumerator()
		{
			return new Enumerator(this);
		}
		#endregion

		#region Capacity handling
		/// <summary>
		/// The setter raises requests below Count to Count and leaves an equal length alone. A
		/// request resolving to 0 on an array of nonzero length becomes a fresh DEFAULT_CAPACITY
		/// array. Changing capacity does not touch the version.
		/// </summary>
		public virtual Int32 Capacity
		{
			get { return m_array.Length; }
			set 
			{
				if (value < m_count) value = m_count; 
				if (value != m_array.Length) 
				{ 
					if (value > 0) 
					{
						IResultRecordType[] temp = new IResultRecordType[value]; 
						System.Array.Copy(m_array, temp, m_count); 
						m_array = temp; 
					} 
					else 
					{
						m_array = new IResultRecordType[DEFAULT_CAPACITY];;
					}; 
				}; 
			}
		}
		#endregion

		#region AddRange
		/// <summary>
		/// Reads the source through its CopyTo and Count, so only its live items are taken and a
		/// wrapper can be passed. The &gt;= test grows even on an exact fit: 12 items plus 4 in 16
		/// slots calls EnsureCapacity(16) for 32. Returns the new Count.
		/// </summary>
		public virtual Int32 AddRange(ResultRecordTypeCollection x)
		{
			if (m_count + x.Count >= m_array.Length) EnsureCapacity(m_count + x.Count);
			x.CopyTo(m_array, m_count);
			m_count += x.Count;
			m_version++;
			return m_count;
		}

		/// <summary>
		/// Adds every element of x, nulls included; the return value is the resulting Count, not an
		/// index.
		/// </summary>
		public virtual Int32 AddRange(IResultRecordType[] x)
		{
			if (m_count + x.Length >= m_array.Length) EnsureCapacity(m_count + x.Length);
			System.Array.Copy(x, 0, m_array, m_count, x.Length);
			m_count += x.Length;
			m_version++;
			return m_count;
		}
		#endregion

		#region TrimToSize
		/// <summary>
		/// Sets Capacity to Count; an empty collection ends with 16 slots because the Capacity
		/// setter replaces a zero request with DEFAULT_CAPACITY.
		/// </summary>
		public virtual void TrimToSize()
		{ 
			this.Capacity = m_count; 
		}
		#endregion
		#endregion 
		
		#region Private helper methods
		private void ValidateIndex(Int32 i)
		{
			this.ValidateIndex(i, false);
		}

        /// <summary>
        /// With allowEqualEnd the top valid index is Count, which Insert needs for appending;
        /// otherwise it is Count - 1, so an empty collection rejects every index.
        /// </summary>
        private void ValidateIndex(Int32 i, Boolean allowEqualEnd)
        {
            Int32 max = (allowEqualEnd) ? (m_count) : (m_count - 1);
            if (i < 0 || i > max)
                throw new ArgumentOutOfRangeException(Support.Support.TextManager.Current[@"hd.error.ArgumentOutOfRangeExceptionIndexWasOutOfRangeMustBeNonNegativeAndLessThanSizeOfCollection"], i, Support.Support.TextManager.Current[@"hd.error.ArgumentOutOfRangeExceptionSpecifiedArgumentWasOutOfRangeOfValidValues"]);
        }

		/// <summary>
		/// The new size is twice the current length, or 16 from a zero-length array, lifted to min
		/// when that is larger: a 16-slot array asked for 40 gets 40.
		/// </summary>
		private void EnsureCapacity(Int32 min)
		{
			Int32 newCapacity = ((m_array.Length == 0) ? DEFAULT_CAPACITY : m_array.Length * 2); 
			if (newCapacity < min) newCapacity = min; 
			this.Capacity = newCapacity;
		}
		#endregion
		
		#region ICollection specific implementation
		/// <summary>
		/// Casts to IResultRecordType[] first, so an array that cannot be viewed as that type
		/// throws InvalidCastException before any length check.
		/// </summary>
		void System.Collections.ICollection.CopyTo(Array array, Int32 start)
		{ 
			CopyTo((IResultRecordType[])array, start);
		}
		#endregion
		
		#region IList specific implementation
		/// <summary>
		/// Object-typed access for IList users; a value that is not IResultRecordType fails the
		/// cast, and null is stored as is.
		/// </summary>
		Object System.Collections.IList.this[Int32 i]
		{
			get { return this[i]; } 
			set { this[i] = (IResultRecordType)value; }
		}

		/// <summary>
		/// The explicit IList members cast and call the public virtual overloads, so wrapper
		/// overrides still apply through the non-generic interface.
		/// </summary>
		Int32 System.Collections.IList.Add(Object x)
		{
			return this.Add((IResultRecordType)x);
		}

		Boolean System.Collections.IList.Contains(Object x)
		{
			return this.Contains((IResultRecordType)x);
		}

		Int32 System.Collections.IList.IndexOf(Object x)
		{
			return this.IndexOf((IResultRecordType)x);
		}

		void System.Collections.IList.Insert(Int32 pos, Object x)
		{
			this.Insert(pos, (IResultRecordType)x);
		}

		void System.Collections.IList.Remove(Object x)
		{
			this.Remove((IResultRecordType)x);
		}

		void System.Collections.IList.RemoveAt(Int32 pos)
		{
			this.RemoveAt(pos);
		}
		#endregion
		
		#region IEnumerable specific implementation
		/// <summary>
		/// The nested Enumerator implements IEnumerator, so this cast holds for the enumerators
		/// handed out here and by the wrappers.
		/// </summary>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{ 
            return (System.Collections.IEnumerator)this.GetEnumerator();
		}
		#endregion
				
		#region Nested enumerator class
		/// <summary>
		/// Reads the live collection through its indexer rather than a copy of its items.
		/// </summary>
		private class Enumerator : System.Collections.IEnumerator, IResultRecordTypeCollectionEnumerator
		{
			#region Private state
			private ResultRecordTypeCollection m_collection;
			private Int32 m_index;
			private Int32 m_version;
			#endregion

			#region Constructor
			internal Enumerator(ResultRecordTypeCollection tc)
			{
				m_collection = tc;
				m_index = -1;
				m_version = tc.m_version;
			}
			#endregion

			#region IEnumerator
			/// <summary>
			/// Uses the checked indexer, so at index -1 before MoveNext, or past the end, it throws
			/// ArgumentOutOfRangeException; there is no version check here.
			/// </summary>
			public IResultRecordType Current
			{
				get { return m_collection[m_index]; }
			}

			Object System.Collections.IEnumerator.Current
			{ 
				get { return this.Current; }
			}

			/// <summary>
			/// The version test runs before advancing, so after an edit even the final call throws
			/// instead of returning false.
			/// </summary>
			public Boolean MoveNext()
			{
				if (m_version != m_collection.m_version) throw new System.InvalidOperationException(Support.Support.TextManager.Current[@"hd.error.InvalidOperationExceptionCollectionWasModifiedEnumerationOperationMayNotExecute"]);
				++m_index;
				return (m_index < m_collection.Count);
			} 

			/// <summary>
			/// Moves back before the first item without refreshing the saved version, so an earlier
			/// edit still makes MoveNext throw.
			/// </summary>
			public void Reset()
			{ 
				m_index = -1;
			}
			#endregion
		}
		#endregion

		#region Nested Synchronized Collection Wrapper class
		/// <summary>
		/// Owns no items; each forwarding override locks the root captured from the wrapped
		/// collection, serializing with any other code that locks that object.
		/// </summary>
		private class SyncResultRecordTypeCollection : ResultRecordTypeCollection
		{
			#region Private state
			private ResultRecordTypeCollection m_collection;
			private Object m_root;
			#endregion 
			
			internal SyncResultRecordTypeCollection(ResultRecordTypeCollection list): base(Tag.Default)
			{
				// The root is read once here; wrapping an existing Synchronized view picks up its
				// root, so both layers lock the same object.
				m_root = list.SyncRoot;
				m_collection = list;
			}

			#region Type-safe ICollection
			public override void CopyTo(IResultRecordType[] array)
			{
				lock(this.m_root)
					m_collection.CopyTo(array);
			}

			public override void CopyTo(IResultRecordType[] array, Int32 start)
			{ 
				lock(this.m_root)
					m_collection.CopyTo(array, start);
			}

			public override Int32 Count 
			{
				get { lock(this.m_root) return m_collection.Count; }
			}

			public override Boolean IsSynchronized 
			{
				get { return true; }
			}

			public override Object SyncRoot 
			{
				get { return this.m_root; }
			}
			#endregion
			
			#region Type-safe IList
			public override IResultRecordType this[Int32 i] 
			{
				get { lock(this.m_root) return m_collection[i]; } 
				set { lock(this.m_root) m_collection[i] = value; }
			}
			
			public override Int32 Add(IResultRecordType x)
			{
				lock(this.m_root)
					return m_collection.Add(x);
			}

			public override void Clear()
			{
				lock(this.m_root)
					m_collection.Clear();
			}

			public override Boolean Contains(IResultRecordType x)
			{
				lock(this.m_root)
					return m_collection.Contains(x);
			}

			public override Int32 IndexOf(IResultRecordType x)
			{
				lock(this.m_root) 
					return m_collection.IndexOf(x);
			}

			public override void Insert(Int32 pos, IResultRecordType x)
			{
				lock(this.m_root)
					m_collection.Insert(pos, x);
			}

			public override void Remove(IResultRecordType x)
			{
				lock(this.m_root) 
					m_collection.Remove(x);
			}

			public override void RemoveAt(Int32 pos)
			{
				lock(this.m_root)
					m_collection.RemoveAt(pos);
			}

			/// <summary>
			/// These flags are read from the wrapped collection without the lock.
			/// </summary>
			public override Boolean IsFixedSize
			{
				get { return m_collection.IsFixedSize; }
			}

			public override Boolean IsReadOnly 
			{
				get { return m_collection.IsReadOnly; }
			}
			#endregion
			
			#region Type-safe IEnumerable
			/// <summary>
			/// Only obtaining the enumerator is locked; iteration afterwards runs outside the lock,
			/// so holding SyncRoot across a loop is up to the caller.
			/// </summary>
			public override IResultRecordTypeCollectionEnumerator GetEnumerator()
			{
				lock(this.m_root)
					return m_collection.GetEnumerator();
			}
			#endregion

			#region Public Helpers
			// (just to mimic some nice features of ArrayList)
			public override Int32 Capacity 
			{
				get { lock(this.m_root) return m_collection.Capacity; }
				set { lock(this.m_root) m_collection.Capacity = value; }
			}
			
			public override Int32 AddRange(ResultRecordTypeCollection x)
			{
				lock(this.m_root) 
					return m_collection.AddRange(x);
			}

			public override Int32 AddRange(IResultRecordType[] x)
			{
				lock (this.m_root) 
					return m_collection.AddRange(x);
			}
			#endregion
		}
		#endregion

		#region Nested Read Only Wrapper class
        /// <summary>
        /// Reads pass through to the wrapped collection; writing overrides throw
        /// NotSupportedException, and IsFixedSize and IsReadOnly report true whatever the wrapped
        /// collection allows.
        /// </summary>
        private class ReadOnlyResultRecordTypeCollection : ResultRecordTypeCollection
		{
			#region Private state
			private ResultRecordTypeCollection m_collection;
			#endregion 

			internal ReadOnlyResultRecordTypeCollection(ResultRecordTypeCollection list): base(Tag.Default)
			{
				m_collection = list;
			}

			#region Type-safe ICollection
			public override void CopyTo(IResultRecordType[] array)
			{
				m_collection.CopyTo(array);
			}
			
			public override void CopyTo(IResultRecordType[] array, Int32 start)
			{
				m_collection.CopyTo(array,start);
			}

			public override Int32 Count
			{
				get { return m_collection.Count; }
			}

			public override Boolean IsSynchronized
			{
				get { return m_collection.IsSynchronized; }
			}

			/// <summary>
			/// Returns the wrapped collection's root, so locks taken through this view and through
			/// the original contend on one object.
			/// </summary>
			public override Object SyncRoot 
			{ 
				get { return m_collection.SyncRoot; }
			}
			#endregion
			
			#region Type-safe IList
			public override IResultRecordType this[Int32 i] 
			{
				get { return m_collection[i]; }
				set { throw new NotSupportedException(Support.Support.TextManager.Current[@"hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]); }
			}
			
			public override Int32 Add(IResultRecordType x)
			{
				throw new NotSupportedException(Support.Support.TextManager.Current[@"hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]);
			}

			public override void Clear()
			{
				throw new NotSupportedException(Support.Support.TextManager.Current[@"hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]);
			}

			public override Boolean Contains(IResultRecordType x)
			{
				return m_collection.Contains(x);
			}

			public override Int32 IndexOf(IResultRecordType x)
			{
				return m_collection.IndexOf(x);
			}

			public override void Insert(Int32 pos, IResultRecordType x)
			{
				throw new NotSupportedException(Support.Support.TextManager.Current[@"hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]);
			}

			public override void Remove(IResultRecordType x)
			{
				throw new NotSupportedException(Support.Support.TextManager.Current[@"hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]);
			}

			public override void RemoveAt(Int32 pos)
			{
				throw new NotSupportedException(Support.Support.TextManager.Current[@"hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]);
			}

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
			/// Hands out the wrapped collection's own enumerator, so edits made through the
			/// original still invalidate it.
			/// </summary>
			public override IResultRecordTypeCollectionEnumerator GetEnumerator()
			{
				return m_collection.GetEnumerator();
			}
			#endregion
			
			#region Public Helpers
			// (just to mimic some nice features of ArrayList)
			public override Int32 Capacity 
			{
				get { return m_collection.Capacity; }
                set { throw new NotSupportedException(Support.Support.TextManager.Current[@"hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]); }
			}
			
			public override Int32 AddRange(ResultRecordTypeCollection x)
			{
                throw new NotSupportedException(Support.Support.TextManager.Current[@"hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]);
			}

			public override Int32 AddRange(IResultRecordType[] x)
			{
				throw new NotSupportedException(Support.Support.TextManager.Current[@"hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]);
			}
			#endregion
		}
		#endregion
	}
	#endregion
}
