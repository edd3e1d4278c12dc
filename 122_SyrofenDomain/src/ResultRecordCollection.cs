/*
 * Holds IResultRecord references in a growable array whose first Count slots are live, offering
 * typed list operations alongside the non-generic IList, ICollection and ICloneable contracts.
 * Each content change bumps a version counter. Enumerators capture that counter when they are
 * created and check it on each MoveNext, so editing the collection mid-enumeration raises
 * InvalidOperationException. The Synchronized and ReadOnly factories return private subclasses
 * built through the Tag constructor. These own no array and forward to the wrapped instance: one
 * locks its SyncRoot around forwarded calls, the other throws NotSupportedException from its
 * mutators. Growth doubles the array, starting from 16 when it is empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Syrofen.Domain
{
	#region Collection

	/// <summary>
	/// A strongly-typed collection of <see cref="IResultRecord"/> objects.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers")]
	[Serializable()]
	public class ResultRecordCollection : 
		System.Collections.ICollection,
		System.Collections.IList,
		ICloneable
	{
		#region Interfaces
		/// <summary>
		/// Typed enumeration contract returned by GetEnumerator, so callers read Current as
		/// IResultRecord without a cast; the nested Enumerator also implements the non-generic
		/// IEnumerator.
		/// </summary>
		public interface IResultRecordCollectionEnumerator
		{
			IResultRecord Current { get; }
			Boolean MoveNext();
			void Reset();
		}
		#endregion

		#region Static Factory Method
		/// <summary>
		/// Wraps list so forwarded operations run under a lock on list.SyncRoot, which is list
		/// itself for a plain collection; a null list raises ArgumentNullException with a message
		/// looked up through the text manager.
		/// </summary>
		public static ResultRecordCollection Synchronized(ResultRecordCollection list)
		{
			if (list == null)
				throw new ArgumentNullException(Support.Support.TextManager.Current[@"hd.error.ArgumentNullExceptionList"]);
			return new SyncResultRecordCollection(list);
		}
		
		/// <summary>
		/// Returns a view that keeps a reference to list rather than a copy, so later changes made
		/// through list stay visible while writes through the view throw NotSupportedException.
		/// </summary>
		public static ResultRecordCollection ReadOnly(ResultRecordCollection list)
		{
			if (list == null)
				throw new ArgumentNullException(Support.Support.TextManager.Current[@"hd.error.ArgumentNullExceptionList"]);
			return new ReadOnlyResultRecordCollection(list);
		}
		#endregion
		
		#region Private store
		/// <summary>
		/// Backing store; only slots 0 to m_count - 1 hold items and the rest is spare capacity. It
		/// is null in the wrapper subclasses, which forward to another instance instead.
		/// </summary>
		private IResultRecord[] m_array;
		private int m_count = 0;
		/// <summary>
		/// Bumped by each content change so enumerators can detect edits; being NonSerialized, it
		/// restarts at 0 in a deserialized collection.
		/// </summary>
		[NonSerialized()] 
		private int m_version = 0;
		/// <summary>
		/// Size used by the parameterless constructor, by Clear, and when growing from a
		/// zero-length array.
		/// </summary>
		private const Int32 DEFAULT_CAPACITY = 16;
		#endregion

		#region Constructors
		public ResultRecordCollection()
		{
			m_array = new IResultRecord[DEFAULT_CAPACITY];
		}

		/// <summary>
		/// A capacity of 0 is accepted and the first Add grows it to DEFAULT_CAPACITY through
		/// EnsureCapacity; a negative value fails at the array allocation.
		/// </summary>
		public ResultRecordCollection(Int32 capacity)
		{
			m_array = new IResultRecord[capacity];
		}

		/// <summary>
		/// Sizes the array to c.Count, but AddRange's &gt;= test still grows it: copying 3 items
		/// calls EnsureCapacity(3), which doubles to 6, and copying an empty collection gives 16. A
		/// null c throws on c.Count.
		/// </summary>
		public ResultRecordCollection(ResultRecordCollection c)
		{
			m_array = new IResultRecord[c.Count];
			AddRange(c);
		}

		/// <summary>
		/// Same sizing as the copy constructor: a 4-element array leads to EnsureCapacity(4) and 8
		/// slots; null entries of a are kept as items.
		/// </summary>
		public ResultRecordCollection(IResultRecord[] a)
		{
			m_array = new IResultRecord[a.Length];
			AddRange(a);
		}

		/// <summary>
		/// Marker type whose only role is to select the storage-less protected constructor.
		/// </summary>
		protected enum Tag { Default }
		
		/// <summary>
		/// Used by the wrapper subclasses; the Tag argument only picks this overload, which leaves
		/// m_array null because the wrappers keep their items in the collection they wrap.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters")]
		protected ResultRecordCollection(Tag t)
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
		public virtual void CopyTo(IResultRecord[] array)
		{
			this.CopyTo(array, 0);
		}
		
		/// <summary>
		/// GetUpperBound(0) + 1 - start is the room left after start: with 5 items, an 8-slot array
		/// and start 4, only 4 slots remain, so ArgumentException is thrown before anything is
		/// copied. Spare slots past m_count are never copied.
		/// </summary>
		public virtual void CopyTo(IResultRecord[] array, Int32 start)
		{
			if (m_count > array.GetUpperBound(0) + 1 - start) { throw new ArgumentException(Support.Support.TextManager.Current[@"hd.error.ArgumentExceptionDestinationArrayWasNotLongEnough"]); }
			System.Array.Copy(m_array, 0, array, start, m_count);
		}
		#endregion

		#region Synchronization
		/// <summary>
		/// Reports the backing array's flag, which is false for an ordinary array; the Synchronized
		/// wrapper overrides this to report true.
		/// </summary>
		public virtual Boolean IsSynchronized
		{
			get { return m_array.IsSynchronized; }
		}

		public virtual Object SyncRoot
		{
			// The collection itself, so the value returned stays the same when growth, Clear and
			// TrimToSize replace m_array.
			get { return this; }
		}
		#endregion
		
		#region Indexer
		/// <summary>
		/// Both accessors check index against m_count rather than the array length, so spare
		/// capacity slots can be neither read nor written.
		/// </summary>
		public virtual IResultRecord this[Int32 index] 
		{
			get 
			{
				ValidateIndex(index);
				return m_array[index]; 
			}
			set 
			{
				ValidateIndex(index); // may throw
				// Bumped only after validation passes, so a rejected index leaves open enumerators
				// usable.
				++m_version; 
				m_array[index] = value; 
			}
		}
		#endregion

		#region Add
		/// <summary>
		/// Returns the slot the item landed in, the old m_count. A full 16-slot array calls
		/// EnsureCapacity(17), which doubles to 32; null items are stored as given.
		/// </summary>
		public virtual Int32 Add(IResultRecord item)
		{
			if (m_count == m_array.Length) EnsureCapacity(m_count + 1);
			m_array[m_count] = item;
			m_version++;
			return m_count++;
		}
		#endregion

		#region Clear
		/// <summary>
		/// Replaces the array instead of clearing it, so capacity returns to 16 and the old items
		/// are released however large the array had grown.
		/// </summary>
		public virtual void Clear()
		{ 
			++m_version;
			m_array = new IResultRecord[DEFAULT_CAPACITY]; 
			m_count = 0;
		}
		#endregion

		#region Clone
		/// <summary>
		/// Shallow copy: the new collection shares the item references in an array sized exactly to
		/// Count. Because it goes through the virtual Count and CopyTo, cloning a Synchronized or
		/// ReadOnly view yields a plain, writable collection of the wrapped items.
		/// </summary>
		public virtual Object Clone()
		{
			ResultRecordCollection newcoll = new ResultRecordCollection(Count);
			CopyTo(newcoll.m_array, 0); 
			newcoll.m_count = Count;
			newcoll.m_version = m_version;
			return newcoll;
		}
		#endregion

		#region Contains
		/// <summary>
		/// Linear scan of the live slots, calling each stored item's Equals with item as argument,
		/// so matching follows the stored objects' equality.
		/// </summary>
		public virtual Boolean Contains(IResultRecord item) 
		{
			for (Int32 i=0; i != m_count; ++i)
				if (m_array[i].Equals(item)) 
					return true;
			return false;
		}
		#endregion

		#region IndexOf
		/// <summary>
		/// Same scan as Contains, returning the first matching position or -1; Remove relies on
		/// that -1.
		/// </summary>
		public virtual Int32 IndexOf(IResultRecord item)
		{
			for (Int32 i=0; i != m_count; ++i)
				if (m_array[i].Equals(item)) 
					return i;
			return -1;
		}
		#endregion

		#region Insert
		/// <summary>
		/// index may equal Count, which appends. With [A,B,C] and index 1, Array.Copy moves B and C
		/// to slots 2 and 3 (it handles the overlap), then the item goes into slot 1.
		/// </summary>
		public virtual void Insert(Int32 index, IResultRecord item)
		{
			ValidateIndex(index, true); // throws
			// Growth must precede the shift, which writes one slot past the current last item.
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
		/// Takes out only the first match found by IndexOf; an absent item throws ArgumentException
		/// instead of being ignored.
		/// </summary>
		public virtual void Remove(IResultRecord item)
		{
			Int32 i = this.IndexOf(item);
			if (i < 0) 
				throw new System.ArgumentException(Support.Support.TextManager.Current[@"hd.error.ArgumentExceptionCannotRemoveSpecifiedItemSinceNotFoundInCollection"]);
			++m_version;
			RemoveAt(i);
		}

		/// <summary>
		/// Decrementing m_count first makes it the index of the vacated last slot: with 4 items and
		/// index 1, slots 2..3 shift down to 1..2, then slot 3 receives temp's default entry.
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
			IResultRecord[] temp = new IResultRecord[1]; 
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
		/// Each call returns a new enumerator positioned before the first item and tied to the
		/// version at that moment.
		/// </summary>
		public virtual IResultRecordCollectionEnumerator GetEnumerator()
		{
			return new Enumerator(this);
		}
		#endregion

		#region Capacity handling
		/// <summary>
		/// The setter never goes below m_count, so live items survive, and an unchanged length does
		/// nothing. A request resolving to 0 on an array of nonzero length gets a fresh
		/// DEFAULT_CAPACITY array. Changing capacity leaves the version alone.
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
						IResultRecord[] temp = new IResultRecord[value]; 
						System.Array.Copy(m_array, temp, m_count); 
						m_array = temp; 
					} 
					else 
					{
						m_array = new IResultRecord[DEFAULT_CAPACITY];;
					}; 
				}; 
			}
		}
		#endregion

		#region AddRange
		/// <summary>
		/// Uses &gt;=, so the array also grows on an exact fit: 10 items plus 6 into 16 slots calls
		/// EnsureCapacity(16), giving 32. Returns the new Count, unlike Add, which returns an
		/// index.
		/// </summary>
		public virtual Int32 AddRange(ResultRecordCollection x)
		{
			if (m_count + x.Count >= m_array.Length) EnsureCapacity(m_count + x.Count);
			// Copies through the source's CopyTo up to its count, so only live entries are
			// taken, and a wrapper passed as x copies the items it wraps.
			x.CopyTo(m_array, m_count);
			m_count += x.Count;
			m_version++;
			return m_count;
		}

		/// <summary>
		/// Adds every element of x, nulls included, growing Count by x.Length; a null x throws on
		/// x.Length.
		/// </summary>
		public virtual Int32 AddRange(IResultRecord[] x)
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
		/// Shrinks to exactly Count through the Capacity setter; an empty collection ends with 16
		/// slots, not 0, because that setter swaps a zero request for DEFAULT_CAPACITY.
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
		/// allowEqualEnd admits i == m_count for Insert's append case; otherwise the top valid
		/// index is m_count - 1, so an empty collection rejects every index.
		/// </summary>
		private void ValidateIndex(Int32 i, Boolean allowEqualEnd)
		{
            Int32 max = (allowEqualEnd) ? (m_count) : (m_count - 1); 
			if (i < 0 || i > max) 
				throw new ArgumentOutOfRangeException(Support.Support.TextManager.Current[@"hd.error.ArgumentOutOfRangeExceptionIndexWasOutOfRangeMustBeNonNegativeAndLessThanSizeOfCollection"], i, Support.Support.TextManager.Current[@"hd.error.ArgumentOutOfRangeExceptionSpecifiedArgumentWasOutOfRangeOfValidValues"]);
		}

		/// <summary>
		/// Doubles the current length, or starts at 16 from a zero-length array, then lifts the
		/// result to min if doubling falls short: a 4-slot array asked for 20 gets 20, not 8.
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
		/// The cast needs an array castable to IResultRecord[]; any other array throws
		/// InvalidCastException before the length check runs.
		/// </summary>
		void System.Collections.ICollection.CopyTo(Array array, Int32 start)
		{ 
			CopyTo((IResultRecord[])array, start);
		}
		#endregion
		
		#region IList specific implementation
		/// <summary>
		/// Object-typed access; the setter's cast throws InvalidCastException for values that are
		/// not IResultRecord, while null passes through and is stored.
		/// </summary>
		Object System.Collections.IList.this[Int32 i]
		{
			get { return this[i]; } 
			set { this[i] = (IResultRecord)value; }
		}

		/// <summary>
		/// These explicit IList members cast and forward to the public virtual overloads, so the
		/// wrapper subclasses' overrides still apply through the non-generic interface.
		/// </summary>
		Int32 System.Collections.IList.Add(Object x)
		{
			return this.Add((IResultRecord)x);
		}

		Boolean System.Collections.IList.Contains(Object x)
		{
			return this.Contains((IResultRecord)x);
		}

		Int32 System.Collections.IList.IndexOf(Object x)
		{
			return this.IndexOf((IResultRecord)x);
		}

		void System.Collections.IList.Insert(Int32 pos, Object x)
		{
			this.Insert(pos, (IResultRecord)x);
		}

		void System.Collections.IList.Remove(Object x)
		{
			this.Remove((IResultRecord)x);
		}

		void System.Collections.IList.RemoveAt(Int32 pos)
		{
			this.RemoveAt(pos);
		}
		#endregion
		
		#region IEnumerable specific implementation
		/// <summary>
		/// The cast holds because the nested Enumerator implements IEnumerator as well as the typed
		/// interface, and the wrappers hand out that same type.
		/// </summary>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{ 
            return (System.Collections.IEnumerator)this.GetEnumerator();
		}
		#endregion
				
		#region Nested enumerator class
		/// <summary>
		/// Keeps a reference to the live collection rather than a snapshot and reads items through
		/// its indexer.
		/// </summary>
		private class Enumerator : System.Collections.IEnumerator, IResultRecordCollectionEnumerator
		{
			#region Private state
			private ResultRecordCollection m_collection;
			private Int32 m_index;
			private Int32 m_version;
			#endregion

			#region Constructor
			internal Enumerator(ResultRecordCollection tc)
			{
				m_collection = tc;
				m_index = -1;
				m_version = tc.m_version;
			}
			#endregion

			#region IEnumerator
			/// <summary>
			/// Goes through the bounds-checked indexer, so reading Current at index -1 before the
			/// first MoveNext, or after MoveNext returned false, throws
			/// ArgumentOutOfRangeException; no version check happens here.
			/// </summary>
			public IResultRecord Current
			{
				get { return m_collection[m_index]; }
			}

			Object System.Collections.IEnumerator.Current
			{ 
				get { return this.Current; }
			}

			/// <summary>
			/// Checks the version before advancing, so after an edit even the call that would have
			/// returned false throws.
			/// </summary>
			public Boolean MoveNext()
			{
				if (m_version != m_collection.m_version) throw new System.InvalidOperationException(Support.Support.TextManager.Current[@"hd.error.InvalidOperationExceptionCollectionWasModifiedEnumerationOperationMayNotExecute"]); 
				++m_index;
				return (m_index < m_collection.Count);
			} 

			/// <summary>
			/// Only rewinds the position; the captured version is kept, so a collection edited
			/// since creation still fails on the next MoveNext.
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
		/// Keeps no items of its own; each forwarding override locks the root captured at
		/// construction, serializing with any other code that locks that same object.
		/// </summary>
		private class SyncResultRecordCollection : ResultRecordCollection
		{
			#region Private state
			private ResultRecordCollection m_collection;
			private Object m_root;
			#endregion 
			
			internal SyncResultRecordCollection(ResultRecordCollection list): base(Tag.Default)
			{
				// The root is read once; wrapping an existing Synchronized view picks up its root,
				// so both layers lock one object.
				m_root = list.SyncRoot;
				m_collection = list;
			}

			#region Type-safe ICollection
			public override void CopyTo(IResultRecord[] array)
			{
				lock(this.m_root)
					m_collection.CopyTo(array);
			}

			public override void CopyTo(IResultRecord[] array, Int32 start)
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
			public override IResultRecord this[Int32 i] 
			{
				get { lock(this.m_root) return m_collection[i]; } 
				set { lock(this.m_root) m_collection[i] = value; }
			}
			
			public override Int32 Add(IResultRecord x)
			{
				lock(this.m_root)
					return m_collection.Add(x);
			}

			public override void Clear()
			{
				lock(this.m_root)
					m_collection.Clear();
			}

			public override Boolean Contains(IResultRecord x)
			{
				lock(this.m_root)
					return m_collection.Contains(x);
			}

			public override Int32 IndexOf(IResultRecord x)
			{
				lock(this.m_root) 
					return m_collection.IndexOf(x);
			}

			public override void Insert(Int32 pos, IResultRecord x)
			{
				lock(this.m_root)
					m_collection.Insert(pos, x);
			}

			public override void Remove(IResultRecord x)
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
			/// These flags are read from the wrapped collection without taking the lock.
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
			/// The lock covers only creating the enumerator; the loop itself runs outside it, so
			/// holding SyncRoot across an enumeration is left to the caller.
			/// </summary>
			public override IResultRecordCollectionEnumerator GetEnumerator()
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
			
			public override Int32 AddRange(ResultRecordCollection x)
			{
				lock(this.m_root) 
					return m_collection.AddRange(x);
			}

			public override Int32 AddRange(IResultRecord[] x)
			{
				lock (this.m_root) 
					return m_collection.AddRange(x);
			}
			#endregion
		}
		#endregion

		#region Nested Read Only Wrapper class
        /// <summary>
        /// Forwards reads to the wrapped collection and throws NotSupportedException from its
        /// mutating overrides; IsFixedSize and IsReadOnly report true even when the wrapped
        /// collection is writable.
        /// </summary>
        private class ReadOnlyResultRecordCollection : ResultRecordCollection
		{
			#region Private state
			private ResultRecordCollection m_collection;
			#endregion 

			internal ReadOnlyResultRecordCollection(ResultRecordCollection list): base(Tag.Default)
			{
				m_collection = list;
			}

			#region Type-safe ICollection
			public override void CopyTo(IResultRecord[] array)
			{
				m_collection.CopyTo(array);
			}
			
			public override void CopyTo(IResultRecord[] array, Int32 start)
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
			/// Shares the wrapped collection's root, so locks taken through the view and through
			/// the original guard the same object.
			/// </summary>
			public override Object SyncRoot 
			{ 
				get { return m_collection.SyncRoot; }
			}
			#endregion
			
			#region Type-safe IList
			public override IResultRecord this[Int32 i] 
			{
				get { return m_collection[i]; }
				set { throw new NotSupportedException(Support.Support.TextManager.Current[@"hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]); }
			}
			
			public override Int32 Add(IResultRecord x)
			{
				throw new NotSupportedException(Support.Support.TextManager.Current[@"hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]); 
			}

			public override void Clear()
			{
				throw new NotSupportedException(Support.Support.TextManager.Current[@"hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]); 
			}

			public override Boolean Contains(IResultRecord x)
			{
				return m_collection.Contains(x);
			}

			public override Int32 IndexOf(IResultRecord x)
			{
				return m_collection.IndexOf(x);
			}

			public override void Insert(Int32 pos, IResultRecord x)
			{
				throw new NotSupportedException(Support.Support.TextManager.Current[@"hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]); 
			}

			public override void Remove(IResultRecord x)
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
			/// Returns the wrapped collection's own enumerator, so an edit made through the
			/// original during enumeration still raises InvalidOperationException.
			/// </summary>
			public override IResultRecordCollectionEnumerator GetEnumerator()
			{
				return m_collection.GetEnumerator();
			}
			#endregion
			
			#region Public Helpers
			// (just to mimic some nice features of ArrayList)
			public override Int32 Capacity 
			{
				get { return m_collection.Capacity; }
				set { throw new NotSupportedException(Support.Support.TextManager.Current[@"hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]);}
			}
			
			public override Int32 AddRange(ResultRecordCollection x)
			{
				throw new NotSupportedException(Support.Support.TextManager.Current[@"hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]); 
			}

			public override Int32 AddRange(IResultRecord[] x)
			{
				throw new NotSupportedException(Support.Support.TextManager.Current[@"hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]); 
			}
			#endregion
		}
		#endregion
	}
	#endregion
}
