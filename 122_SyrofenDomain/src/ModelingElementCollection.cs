/*
 * Keeps IModelingElement references in a growable array: slots 0 to m_count-1 hold the live items,
 * and EnsureCapacity goes through the Capacity setter to swap in a larger copy when an insert
 * would not fit. Each member that changes the contents increments m_version. The nested Enumerator
 * records that number when it is created and throws from MoveNext once it differs, so the list
 * must not change while it is enumerated. The static Synchronized and ReadOnly factories return
 * private subclasses built through the Tag constructor. These hold the original list and forward
 * to it, either under a lock on its SyncRoot or rejecting changes with NotSupportedException. The
 * explicit ICollection and IList members cast their object arguments and call the typed members.
 */
#region Using directives

using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Syrofen.Support.Support;
#endregion

#pragma warning disable 1591

namespace Syrofen.Domain
{
	/// <summary>A collection that stores <see cref='IModelingElement'/> objects.</summary>
	/// <seealso cref='ModelingElementCollection'/>
	[Serializable()]
	[DebuggerStepThrough()]
	public class ModelingElementCollection : ICollection, IList, ICloneable
	{
		//-------------------------------------------------------------------------------------
		public static ModelingElementCollection Synchronized(ModelingElementCollection list)
		{
			// A null list fails here, before a wrapper can be built around a missing target.
			if (list == null)
				throw new ArgumentNullException(TextManager.Current["hd.error.ArgumentNullExceptionList"]) ;

			// The wrapper locks on list.SyncRoot. For a plain list that is the list itself, and
			// wrapping a wrapper reuses the same lock object.
			return new SyncModelingElementCollection(list) ;
		}
		//-------------------------------------------------------------------------------------
		public static ModelingElementCollection ReadOnly(ModelingElementCollection list)
		{
			if (list == null)
				throw new ArgumentNullException(TextManager.Current["hd.error.ArgumentNullExceptionList"]) ;

			// The wrapper shares the list rather than copying it, so later changes made through
			// the original list show up through the read-only view.
			return new ReadOnlyModelingElementCollection(list) ;
		}

		#region Constructors

		// NOTE: In order for collection to serialize, everything in this region
		// must follow the serialization specification.

		//-------------------------------------------------------------------------------------
		public ModelingElementCollection()
		{
			// Starts with 16 empty slots, so the first 16 Adds fill existing slots without
			// reallocating.
			m_array = new IModelingElement[DEFAULT_CAPACITY] ;
		}

		//-------------------------------------------------------------------------------------
		public ModelingElementCollection(int capacity)
		{
			// A capacity of 0 is accepted. The first Add then reaches EnsureCapacity, which sees a
			// zero-length array and grows it to DEFAULT_CAPACITY.
			m_array = new IModelingElement[capacity] ;
		}

		//-------------------------------------------------------------------------------------
		public ModelingElementCollection(ModelingElementCollection c)
		{
			// Sizes the array exactly to the source count. AddRange's check uses >=, so it still
			// calls EnsureCapacity: with 5 items the array becomes 10 long, and with 0 items it
			// becomes 16 long.
			m_array = new IModelingElement[c.Count] ;
			AddRange(c) ;
		}

		//-------------------------------------------------------------------------------------
		public ModelingElementCollection(IModelingElement[] a)
		{
			// As with the copy constructor, the array is sized to a.Length and then AddRange grows
			// it again, for example 4 elements give capacity 8.
			m_array = new IModelingElement[a.Length] ;
			AddRange(a) ;
		}

		//-------------------------------------------------------------------------------------
		/*NOTE: Tag is needed to avoid signature conflict with the copy constructor */
		protected ModelingElementCollection(Tag t)
		{
			// Leaves the array unset for the wrapper subclasses, which keep their items in the
			// wrapped list and forward their overridden members to it rather than touching this
			// array.
			m_array = null ;
		}

		//-------------------------------------------------------------------------------------
		protected enum Tag
		{
			Default = 0
		}
		#endregion

		//-------------------------------------------------------------------------------------
		public virtual int Count
		{
			get { return m_count ; }
		}

		//-------------------------------------------------------------------------------------
		public virtual void CopyTo(IModelingElement[] array)
		{
			this.CopyTo(array, 0) ;
		}

		//-------------------------------------------------------------------------------------
		public virtual void CopyTo(IModelingElement[] array, int start)
		{
			// GetUpperBound(0) + 1 is the destination length. With a 10-slot array, start 8 and 3
			// items, 3 > 2 and the call throws before anything is copied.
			if (m_count > array.GetUpperBound(0) + 1 - start)
				throw new ArgumentException(TextManager.Current["hd.error.ArgumentExceptionDestinationArrayWasNotLongEnough"]) ;

			// Only the first m_count slots are copied, so unused capacity never reaches the
			// caller's array.
			Array.Copy(m_array, 0, array, start, m_count) ;
		}

		//-------------------------------------------------------------------------------------
		public virtual bool IsSynchronized
		{
			// Arrays always report false here, so a plain list is never marked synchronized. Only
			// the Synchronized wrapper returns true.
			get { return m_array.IsSynchronized ;}
		}

		//-------------------------------------------------------------------------------------
		public virtual object SyncRoot
		{
			// The list itself is the lock object the Synchronized wrapper takes, so callers
			// locking on SyncRoot and the wrapper share one monitor.
			get { return this ;}
		}

		#region List

		//-------------------------------------------------------------------------------------
		public virtual IModelingElement this[int index]
		{
			get
			{
				// Checks against m_count rather than the array length, so slots past the live
				// items can't be read even though the array holds them.
				ValidateIndex(index) ; 
				return m_array[index] ;
			}
			set
			{
				ValidateIndex(index) ;
				// Replacing an item counts as a change, so an open enumerator throws on its next
				// MoveNext.
				++m_version ;
				m_array[index] = value ; 
			}
		}

		//-------------------------------------------------------------------------------------
		public virtual int Add(IModelingElement item)
		{
			// Grows only when every slot is used. With 16 items in 16 slots, EnsureCapacity(17)
			// doubles the array to 32.
			if (m_count == m_array.Length)
				EnsureCapacity(m_count + 1) ;

			m_array[m_count] = item ;
			++m_version ;
			// Post-increment returns the slot the item was just written to, so the first Add
			// returns 0.
			return m_count++ ;
		}

		//-------------------------------------------------------------------------------------
		public virtual void Clear()
		{
			++m_version ;
			
			// Swaps in a fresh 16-slot array instead of clearing the old one, so Capacity drops
			// back to 16 whatever it was before.
			m_array = new IModelingElement[DEFAULT_CAPACITY] ;
			m_count = 0 ;
		}

		//-------------------------------------------------------------------------------------
		public virtual object Clone()
		{
			// The copy's capacity equals Count. The items are copied as references, so both lists
			// point to the same elements.
			ModelingElementCollection newColl = new ModelingElementCollection(Count) ;
			
			CopyTo(newColl.m_array, 0) ;
			newColl.m_count = Count ;
			// Carrying the version over keeps the copy's counter in step with the source at the
			// moment of cloning.
			newColl.m_version = m_version ;
			
			return newColl ;
		}

		//-------------------------------------------------------------------------------------
		public virtual bool Contains(IModelingElement item)
		{
			// Compares by calling Equals on each stored element in order and stops at the first
			// match.
			for (int i = 0 ; i != m_count ; ++i)
				if (m_array[i].Equals(item))
					return true ;

			return false ;
		}
		
		//-------------------------------------------------------------------------------------
		public virtual int IndexOf(IModelingElement item)
		{
			for (int i = 0 ; i != m_count ; ++i)
				if (m_array[i].Equals(item))
					return i ;

			return -1 ;
		}
		
		//-------------------------------------------------------------------------------------
		public virtual void Insert(int index, IModelingElement item)
		{
			// Passing true makes index == m_count valid, which appends. With 3 items, indexes 0 to
			// 3 are accepted.
			ValidateIndex(index, true) ; // allow setting at end
	
			// Growth happens before the shift so the copy below always has room for one more slot.
			if (m_count == m_array.Length)
				EnsureCapacity(m_count + 1) ;

			if (index < m_count)
			{
				// Moves the tail right by one. Inserting at 1 into 3 items copies slots 1 to 2
				// into 2 to 3, which frees slot 1.
				Array.Copy(m_array, index, m_array, index + 1, m_count - index) ;
			}

			m_array[index] = item ;
			++m_count ;
			++m_version ;
		}

		//-------------------------------------------------------------------------------------
		public virtual void Remove(IModelingElement item)
		{
			// IndexOf finds the first match, so when duplicates exist only the earliest one is
			// removed.
			int i = IndexOf(item) ;
			if (i < 0)
				throw new ArgumentException(TextManager.Current["hd.error.ArgumentExceptionCannotRemoveSpecifiedItemSinceNotFoundInCollection"]) ;

			// Together with the increment inside RemoveAt, one Remove raises m_version by two. Any
			// change in value is enough for enumerators to detect it.
			++m_version ;
			RemoveAt(i) ;
		}
		
		//-------------------------------------------------------------------------------------
		public virtual void RemoveAt(int index)
		{
			// Validation runs before m_count is decremented, so an index equal to the count is
			// rejected.
			ValidateIndex(index) ;
			// Decrementing first makes m_count the index of the last slot in use. The copy length
			// and the slot cleared below both rely on this.
			--m_count ;
			
			if (index < m_count)
			{
				// Shifts the tail left over the removed slot. Removing index 1 from 4 items leaves
				// m_count 3 and copies 2 items from slots 2 to 3 into 1 to 2.
				Array.Copy(m_array, index + 1, m_array, index, m_count - index) ;
			}

			// We can't set the deleted entry equal to null, because it might be a value type.
			// Instead, we'll create an empty IModelingElement in the same location as the entry to
			// "destroy": 

			IModelingElement[] temp = new IModelingElement[1] ;
			// Writes the default element over the vacated slot at the new m_count, so the array no
			// longer keeps the moved-down reference in two places.
			Array.Copy(temp, 0, m_array, m_count, 1) ;

			++m_version ;
		}

		//-------------------------------------------------------------------------------------
		public virtual bool IsFixedSize
		{
			get { return false ;}
		}

		//-------------------------------------------------------------------------------------
		public virtual bool IsReadOnly
		{
			get { return false ;}
		}
		#endregion
		#region IModelingElementCollectionEnumerator

		//-------------------------------------------------------------------------------------
		public virtual IModelingElementCollectionEnumerator GetEnumerator()
		{
			// Each call returns a fresh enumerator positioned before the first item and tied to
			// the current version.
			return new Enumerator(this) ;
		}

		#region Supporting Interfaces

		//-------------------------------------------------------------------------------------
		public interface IModelingElementCollectionEnumerator
		{
			IModelingElement Current { get ;}
			bool MoveNext() ;
			void Reset() ;
		}

		#endregion
		#region Supporting Classes

		//-------------------------------------------------------------------------------------
		private class Enumerator : IEnumerator, IModelingElementCollectionEnumerator
		{
			#region Fields

			/// <summary>
			/// The enumerator reads through this list's indexer, so it always sees the live array,
			/// not a snapshot.
			/// </summary>
			ModelingElementCollection m_collection ;
			int m_index ;
			/// <summary>
			/// Version captured at construction. Reset does not refresh it, so after a change the
			/// enumerator stays invalid even once it is reset.
			/// </summary>
			int m_version ;

			#endregion
			#region Constructor

			internal Enumerator(ModelingElementCollection tc)
			{
				m_collection = tc ;
				m_index = -1 ;
				m_version = tc.m_version ;
			}

			#endregion
			#region IModelingElementCollectionEnumerator

			public IModelingElement Current
			{
				// Goes through the checked indexer, so reading Current before the first MoveNext
				// (index -1) or after the end throws ArgumentOutOfRangeException.
				get { return m_collection[m_index] ;}
			}

			public bool MoveNext()
			{
				// The version check runs on every MoveNext, including the call after the last
				// item, so a change is reported even at the end.
				if (m_version != m_collection.m_version)
					throw new InvalidOperationException(TextManager.Current["hd.error.InvalidOperationExceptionCollectionWasModifiedEnumerationOperationMayNotExecute"]) ;

				++m_index ;
				// Returns false once the index passes the last item. With 2 items, the third call
				// moves to index 2 and returns false.
				return (m_index < m_collection.Count) ;
			}

			public void Reset()
			{ 
				m_index = -1 ;
			}

			#endregion
			#region IEnumerator

			object IEnumerator.Current
			{
				get { return Current ;}
			}

			#endregion
		}
		#endregion
		#endregion
		#region Properties

		//-------------------------------------------------------------------------------------
		public virtual int Capacity
		{
			get { return m_array.Length ;}
			set
			{
				// Values below the live count are raised to it, so shrinking can never drop items.
				if (value < m_count) value = m_count ;

				if (value != m_array.Length)
				{
					// Nothing is reallocated when the requested size equals the current length.
					if (value > 0)
					{
						IModelingElement[] newArray = new IModelingElement[value] ;
						Array.Copy(m_array, newArray, m_count) ;
						m_array = newArray ;
					}
					else
					{
						// A requested size of 0 (only possible when the list is empty) becomes 16
						// slots rather than an empty array, so TrimToSize on an empty list leaves
						// capacity 16.
						m_array = new IModelingElement[DEFAULT_CAPACITY] ;
					}
				}
			}
		}

		#endregion
		#region AddRange

		//-------------------------------------------------------------------------------------
		public virtual int AddRange(ModelingElementCollection x)
		{
			// Uses >= rather than ==, so it also grows when the items would exactly fill the
			// array. With 3 of 4 slots used and 1 item added, capacity becomes 8.
			if (m_count + x.Count >= m_array.Length)
				EnsureCapacity(m_count + x.Count) ;

			// Goes through x.CopyTo, so when x is a wrapper the read is forwarded, and locked for
			// a synchronized one.
			x.CopyTo(m_array, m_count) ;
			m_count += x.Count ;
			++m_version ;
			return m_count ;
		}

		//-------------------------------------------------------------------------------------
		public virtual int AddRange(IModelingElement[] x)
		{
			// Same growth rule as the collection overload. An empty array with m_count equal to
			// the length still triggers EnsureCapacity.
			if (m_count + x.Length >= m_array.Length)
				EnsureCapacity(m_count + x.Length) ;
			
			Array.Copy(x, 0, m_array, m_count, x.Length) ;
			m_count += x.Length ;
			++m_version ;
			return m_count ;
		}

		#endregion
		#region TrimToSize

		//-------------------------------------------------------------------------------------
		public virtual void TrimToSize()
		{
			// Relies on the Capacity setter's clamping. Trimming 5 items gives 5 slots, and
			// trimming 0 items gives 16.
			this.Capacity = m_count ;
		}

		#endregion
		#region Private Methods

		//-------------------------------------------------------------------------------------
		private void ValidateIndex(int i)
		{
			ValidateIndex(i, false) ;
		}

		//-------------------------------------------------------------------------------------
		private void ValidateIndex(int i, bool allowEqualEnd)
		{
			// Indexer, Get and RemoveAt accept 0 to m_count-1, while Insert accepts 0 to m_count.
			// On an empty list max is -1, so every read index fails.
			int max = (allowEqualEnd) ? (m_count) : (m_count - 1) ;
			if (i < 0 || i > max)
				throw new ArgumentOutOfRangeException(TextManager.Current["hd.error.ArgumentOutOfRangeExceptionIndexWasOutOfRangeMustBeNonNegativeAndLessThanSizeOfCollection"], i, TextManager.Current["hd.error.ArgumentOutOfRangeExceptionSpecifiedArgumentWasOutOfRangeOfValidValues"]) ;
		}

		//-------------------------------------------------------------------------------------
		private void EnsureCapacity(int min)
		{
			// Doubles the current length, or starts at 16 from a zero-length array, and then takes
			// min when that is larger. 16 slots with min 40 gives 40, not 32.
			int newCapacity = ((m_array.Length == 0) ? (DEFAULT_CAPACITY) : (m_array.Length * 2)) ;
			if (newCapacity < min) newCapacity = min ;
			this.Capacity = newCapacity ;
		}

		#endregion
		//-------------------------------------------------------------------------------------
		void ICollection.CopyTo(Array array, int start)
		{
			// The cast throws InvalidCastException when the array's element type is not
			// IModelingElement.
			CopyTo((IModelingElement[])array, start) ;
		}

		//-------------------------------------------------------------------------------------
		object IList.this[int i]
		{
			get { return this[i] ;}
			// Values that aren't IModelingElement fail at the cast before the typed indexer runs.
			set { this[i] = (IModelingElement)value ;}
		}

		//-------------------------------------------------------------------------------------
		int IList.Add (object x)
		{
			return Add((IModelingElement)x) ;
		}

		//-------------------------------------------------------------------------------------
		bool IList.Contains (object x)
		{
			return Contains((IModelingElement)x) ;
		}

		//-------------------------------------------------------------------------------------
		int IList.IndexOf (object x)
		{
			return IndexOf((IModelingElement)x) ;
		}

		//-------------------------------------------------------------------------------------
		void IList.Insert (int pos, object x)
		{
			Insert(pos, (IModelingElement)x) ;
		}

		//-------------------------------------------------------------------------------------
		void IList.Remove (object x)
		{
			Remove((IModelingElement)x) ;
		}

		//-------------------------------------------------------------------------------------
		void IList.RemoveAt (int pos)
		{
			RemoveAt(pos) ;
		}

		//-------------------------------------------------------------------------------------
		IEnumerator IEnumerable.GetEnumerator ()
		{
			return (IEnumerator)GetEnumerator() ;
		}

		#region Member Variables

		//-------------------------------------------------------------------------------------
		private const int DEFAULT_CAPACITY = 16 ;
		/// <summary>
		/// Slots from m_count up to Length-1 are spare capacity and are not treated as items.
		/// </summary>
		private IModelingElement[] m_array ;
		private int m_count = 0 ;
		/// <summary>
		/// Not serialized, so a deserialized list restarts its version at 0.
		/// </summary>
		[NonSerialized]
		private int m_version = 0 ;

		#endregion
		#region Implementation Classes

		//-------------------------------------------------------------------------------------
		private class SyncModelingElementCollection : ModelingElementCollection
		{
			internal SyncModelingElementCollection(ModelingElementCollection list) : base(Tag.Default)
			{
				// Stores the target's SyncRoot, not the target itself, so nested wrappers all lock
				// on the innermost list's monitor.
				m_root = list.SyncRoot ;
				m_collection = list ;
			}

			//-------------------------------------------------------------------------------------
			public override void CopyTo(IModelingElement[] array)
			{
				lock (m_root)
					m_collection.CopyTo(array) ;
			}
			//-------------------------------------------------------------------------------------
			public override void CopyTo(IModelingElement[] array, int start)
			{
				lock (m_root)
					m_collection.CopyTo(array, start) ;
			}
			//-------------------------------------------------------------------------------------
			public override int Count
			{
				// Each forwarded call takes the lock only for its own duration, so a Count read
				// followed by an indexer call is two separate locked steps.
				get { lock (m_root) return m_collection.Count ;}
			}
			//-------------------------------------------------------------------------------------
			public override bool IsSynchronized
			{
				// Always true for this wrapper, unlike the wrapped list, which reports its array's
				// value.
				get { return true ;}
			}
			//-------------------------------------------------------------------------------------
			public override object SyncRoot
			{
				get { return m_root ;}
			}
			//-------------------------------------------------------------------------------------
			public override IModelingElement this[int i]
			{
				get { lock (m_root) return m_collection[i] ;}
				set { lock (m_root) m_collection[i] = value ;}
			}
			//-------------------------------------------------------------------------------------
			public override int Add(IModelingElement x)
			{
				lock (m_root) return m_collection.Add(x) ;
			}
			//-------------------------------------------------------------------------------------
			public override void Clear()
			{
				lock (m_root) m_collection.Clear() ;
			}
			//-------------------------------------------------------------------------------------
			public override bool Contains(IModelingElement x)
			{
				lock (m_root) return m_collection.Contains(x) ;
			}
			//-------------------------------------------------------------------------------------
			public override int IndexOf(IModelingElement x)
			{
				lock (m_root) return m_collection.IndexOf(x) ;
			}
			//-------------------------------------------------------------------------------------
			public override void Insert(int pos, IModelingElement x)
			{
				lock (m_root) m_collection.Insert(pos, x) ;
			}
			//-------------------------------------------------------------------------------------
			public override void Remove(IModelingElement x)
			{
				lock (m_root) m_collection.Remove(x) ;
			}
			//-------------------------------------------------------------------------------------
			public override void RemoveAt(int pos)
			{
				lock (m_root) m_collection.RemoveAt(pos) ;
			}
			//-------------------------------------------------------------------------------------
			public override bool IsFixedSize
			{
				get { return m_collection.IsFixedSize ;}
			}
			//-------------------------------------------------------------------------------------
			public override bool IsReadOnly
			{
				get { return m_collection.IsReadOnly ;}
			}
			//-------------------------------------------------------------------------------------
			public override IModelingElementCollectionEnumerator GetEnumerator()
			{
				// The lock covers only creating the enumerator. Its MoveNext and Current calls
				// then run against the wrapped list without this wrapper.
				lock (m_root) return m_collection.GetEnumerator() ;
			}
			//-------------------------------------------------------------------------------------
			public override int Capacity
			{
				get { lock (m_root) return m_collection.Capacity ;}
				set { lock (m_root) m_collection.Capacity = value ;}
			}
			//-------------------------------------------------------------------------------------
			public override int AddRange(ModelingElementCollection x)
			{
				lock (m_root) return m_collection.AddRange(x) ;
			}
			//-------------------------------------------------------------------------------------
			public override int AddRange(IModelingElement[] x)
			{
				lock (m_root) return m_collection.AddRange(x) ;
			}

			#region Implementation
			private ModelingElementCollection m_collection ;
			private object m_root ;
			#endregion
		}

		//-------------------------------------------------------------------------------------
		private class ReadOnlyModelingElementCollection : ModelingElementCollection
		{
			internal ReadOnlyModelingElementCollection(ModelingElementCollection list) : base(Tag.Default)
			{
				// No copy is made, so this view tracks whatever the original list later holds.
				m_collection = list ;
			}

			//-------------------------------------------------------------------------------------
			public override void CopyTo(IModelingElement[] array)
			{
				m_collection.CopyTo(array) ;
			}
			//-------------------------------------------------------------------------------------
			public override void CopyTo(IModelingElement[] array, int start)
			{
				m_collection.CopyTo(array, start) ;
			}
			//-------------------------------------------------------------------------------------
			public override int Count
			{
				get { return m_collection.Count ;}
			}
			//-------------------------------------------------------------------------------------
			public override bool IsSynchronized
			{
				// Reports the wrapped list's value, so a read-only view over a Synchronized
				// wrapper reports true.
				get { return m_collection.IsSynchronized ;}
			}
			//-------------------------------------------------------------------------------------
			public override object SyncRoot
			{
				get { return m_collection.SyncRoot ;}
			}
			//-------------------------------------------------------------------------------------
			public override IModelingElement this[int i]
			{
				get { return m_collection[i] ;}
				// Every mutator in this wrapper throws NotSupportedException, while reads and
				// enumeration forward to the wrapped list.
				set { throw new NotSupportedException(TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]) ;}
			}
			//-------------------------------------------------------------------------------------
			public override int Add(IModelingElement x)
			{
				throw new NotSupportedException(TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]) ;
			}
			//-------------------------------------------------------------------------------------
			public override void Clear()
			{
				throw new NotSupportedException(TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]) ;
			}
			//-------------------------------------------------------------------------------------
			public override bool Contains(IModelingElement x)
			{
				return m_collection.Contains(x) ;
			}
			//-------------------------------------------------------------------------------------
			public override int IndexOf(IModelingElement x)
			{
				return m_collection.IndexOf(x) ;
			}
			//-------------------------------------------------------------------------------------
			public override void Insert(int pos, IModelingElement x)
			{
				throw new NotSupportedException(TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]) ;
			}
			//-------------------------------------------------------------------------------------
			public override void Remove(IModelingElement x)
			{
				throw new NotSupportedException(TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]) ;
			}
			//-------------------------------------------------------------------------------------
			public override void RemoveAt(int pos)
			{
				throw new NotSupportedException(TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]) ;
			}
			//-------------------------------------------------------------------------------------
			public override bool IsFixedSize
			{
				// True even though the wrapped list can still grow through its own reference.
				get { return true ;}
			}
			//-------------------------------------------------------------------------------------
			public override bool IsReadOnly
			{
				get { return true ;}
			}
			//-------------------------------------------------------------------------------------
			public override IModelingElementCollectionEnumerator GetEnumerator()
			{
				return m_collection.GetEnumerator() ;
			}
			//-------------------------------------------------------------------------------------
			public override int Capacity
			{
				get { return m_collection.Capacity ;}
				set { throw new NotSupportedException(TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]) ;}
			}
			//-------------------------------------------------------------------------------------
			public override int AddRange(ModelingElementCollection x)
			{
				throw new NotSupportedException(TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]) ;
			}
			//-------------------------------------------------------------------------------------
			public override int AddRange(IModelingElement[] x)
			{
				throw new NotSupportedException(TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]) ;
			}

			#region Implementation
			private ModelingElementCollection m_collection ;
			#endregion
		}
		#endregion
#pragma warning restore 1591
	}
}
