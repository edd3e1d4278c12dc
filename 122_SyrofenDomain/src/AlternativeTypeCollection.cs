/*
 * Keeps IAlternativeType items in a growable array plus a separate count, and exposes typed
 * members and IList/ICollection members over the same storage. Every mutation bumps a version
 * counter. The nested enumerator captures that counter when it is created and checks it on each
 * MoveNext, so changing the collection during a pass makes the next MoveNext throw. Synchronized
 * and ReadOnly return subclasses built through the protected Tag constructor, which forward each
 * member to the wrapped collection. The synchronized one locks around each call, and the read-only
 * one throws NotSupportedException from each mutator. Growth goes through EnsureCapacity, which
 * doubles the array by way of the Capacity setter.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Domain
{
	[Serializable,System.Diagnostics.DebuggerStepThrough()]
	public class AlternativeTypeCollection:ICollection,IList,ICloneable
		{
			// Implementation
			private IAlternativeType[] m_array;
			/// <summary>
			/// Number of live items; slots from m_count up to m_array.Length - 1 are spare.
			/// </summary>
			private int m_count = 0;
			/// <summary>
			/// Incremented by mutations and compared by enumerators; being NonSerialized, a
			/// deserialized collection starts again at 0.
			/// </summary>
			[NonSerialized] private int m_version = 0;
			private const int DEFAULT_CAPACITY = 16;
			
			// Static Wrappers
			public static AlternativeTypeCollection Synchronized(AlternativeTypeCollection list)
				{
					if (list == null){
						throw(new ArgumentNullException(TextManager.Current["hd.error.ArgumentNullExceptionList"]));}
						return new SyncAlternativeTypeCollection(list);}
			
			public static AlternativeTypeCollection ReadOnly(AlternativeTypeCollection list)
				{
					if (list == null){
						throw(new ArgumentNullException(TextManager.Current["hd.error.ArgumentNullExceptionList"]));}
						return new ReadOnlyAlternativeTypeCollection(list);}
			
			// Constructors
			public AlternativeTypeCollection()
				{
					m_array = new IAlternativeType[DEFAULT_CAPACITY];
				}
			
			public AlternativeTypeCollection(int capacity)
				{
					m_array = new IAlternativeType[capacity];
				}
			
			/// <summary>
			/// The array starts at exactly c.Count, and AddRange then sees m_count + x.Count &gt;=
			/// length and calls EnsureCapacity. For example, 5 items give an array of 10, and an
			/// empty c gives 16.
			/// </summary>
			public AlternativeTypeCollection(AlternativeTypeCollection c)
				{
					m_array = new IAlternativeType[c.Count];
					AddRange(c);
				}
			
			public AlternativeTypeCollection(IAlternativeType[] a)
				{
					// Same sizing path as the copy constructor: 3 items end in an array of 6, and
					// an empty array ends in 16.
					m_array = new IAlternativeType[a.Length];
					AddRange(a);
				}
			
			protected AlternativeTypeCollection(Tag t)
				{
					// Leaves m_array null; the wrapper subclasses override the members that read
					// it and send them to their wrapped collection instead.
					m_array = null;
				}
			
			// Type-safe Enumerator
			public interface IAlternativeTypeCollectionEnumerator
				{
					IAlternativeType Current { get; }
					bool MoveNext();
				void Reset();
			}
			
			
			// Private Enumerator implementation
			private class Enumerator:IEnumerator,IAlternativeTypeCollectionEnumerator
			{
				private AlternativeTypeCollection m_collection;
				private int m_index;
				/// <summary>
				/// Snapshot of the collection's m_version taken at construction, checked by every
				/// MoveNext.
				/// </summary>
				private int m_version;
				
				internal Enumerator(AlternativeTypeCollection tc)
				{
					m_collection = tc;
					// Starts one before the first item, so the first MoveNext moves to index 0.
					m_index = -1 ;
					m_version = tc.m_version;
				}
				
				public IAlternativeType Current
				{
					// Reads through the indexer, so Current before the first MoveNext or past the
					// end throws ArgumentOutOfRangeException from ValidateIndex.
					get { return(m_collection[m_index]);}
				}
				
				public bool MoveNext()
				{
					// Any Add, Insert, Remove, Clear, AddRange or indexed set since construction
					// makes this throw on the next call.
					if (m_version != m_collection.m_version){
						throw (new InvalidOperationException(TextManager.Current["hd.error.InvalidOperationExceptionCollectionWasModifiedEnumerationOperationMayNotExecute"]));}
						m_index++;
					return(m_index < m_collection.Count);
				}
				
				public void Reset()
				{
					// Only the position is reset; the version snapshot is kept, so a reset
					// enumerator over a modified collection still throws.
					m_index = -1;
				}
				
				object System.Collections.IEnumerator.Current
				{
					get { return(Current);}
				}
			}
			
			
			// Type-safe Synchronized Wrapper implementation
			private class SyncAlternativeTypeCollection:AlternativeTypeCollection
			{
				private AlternativeTypeCollection m_collection;
				private object m_root;
				
				/// <summary>
				/// Tag.Default selects the base constructor that allocates no array; all state
				/// lives in the wrapped list.
				/// </summary>
				internal SyncAlternativeTypeCollection(AlternativeTypeCollection list):base(Tag.Default)
				{
					// Locks on the wrapped list's SyncRoot, which for a plain collection is the
					// collection itself, so this wrapper and code locking the list directly
					// exclude each other.
					m_root = list.SyncRoot;
					m_collection = list;
				}
				
				// ICollection implementation
				public override void CopyTo(IAlternativeType[] array)
				{lock(m_root){m_collection.CopyTo(array);}}
				
				public override void CopyTo(IAlternativeType[] array, int start)
				{lock (m_root){m_collection.CopyTo(array, start);}}
				
				public override int Count
				{
					get {lock (m_root){return(m_collection.Count);}}
				}
				
				public override bool IsSynchronized
				{
					get { return(true);}
				}
				
				public override object SyncRoot
				{
					get { return(m_root);}
				}
				
				public override IAlternativeType this[int i]
				{
					get {lock (m_root){return(m_collection[i]);}}
					set {lock (m_root){m_collection[i] = value;}}
				}
				
				// IList implementation
				public override int Add(IAlternativeType x)
				{
					lock (m_root){return(m_collection.Add(x));}
				}
				
				public override void Clear()
				{lock (m_root){m_collection.Clear();}}
				
				public override bool Contains(IAlternativeType x)
				{lock (m_root){return(m_collection.Contains(x));}}
				
				public override int IndexOf(IAlternativeType x)
				{lock (m_root){return(m_collection.IndexOf(x));}}
				
				public override void Insert(int pos, IAlternativeType x)
				{lock (m_root)
					{m_collection.Insert(pos, x);}}
				
				public override void Remove(IAlternativeType x)
				{lock (m_root){m_collection.Remove(x);}}
				
				public override void RemoveAt(int pos)
				{lock (m_root){m_collection.RemoveAt(pos);}}
				
				public override bool IsFixedSize
				{
					get { return(m_collection.IsFixedSize);}
				}
				
				public override bool IsReadOnly
				{
					get { return(m_collection.IsReadOnly);}
				}
				
				// IEnumerable
				public override AlternativeTypeCollection.IAlternativeTypeCollectionEnumerator GetEnumerator()
				{lock (m_root){return(m_collection.GetEnumerator());}}
				
				// IAlternativeTypeCollection
				public override int Capacity
				{
					get { lock (m_root){return(m_collection.Capacity);}}
					set {lock (m_root){m_collection.Capacity = value;}}
				}
				
				public override int AddRange(AlternativeTypeCollection x)
				{lock (m_root){return(m_collection.AddRange(x));}}
				
				public override int AddRange(IAlternativeType[] x)
				{lock (m_root){return(m_collection.AddRange(x));}}
			}
			
			
			// Type-safe Read Only Wrapper implementation
			private class ReadOnlyAlternativeTypeCollection:AlternativeTypeCollection
			{
				private AlternativeTypeCollection m_collection;
				
				/// <summary>
				/// Holds a reference, not a copy, so later changes made through the original list
				/// show through this view.
				/// </summary>
				internal ReadOnlyAlternativeTypeCollection(AlternativeTypeCollection list):base(Tag.Default)
				{m_collection = list;}
				
				// ICollection implementation
				public override void CopyTo(IAlternativeType[] array)
				{m_collection.CopyTo(array);}
				
				public override void CopyTo(IAlternativeType[] array, int start)
				{m_collection.CopyTo (array, start);}
				
				public override int Count
				{
					get { return(m_collection.Count);}
				}
				
				public override bool IsSynchronized
				{
					// Lock information is the wrapped list's, so a read-only view over a
					// synchronized wrapper shares its lock object.
					get { return(m_collection.IsSynchronized);}
				}
				
				public override object SyncRoot
				{
					get { return(m_collection.SyncRoot);}
				}
				
				public override IAlternativeType this[int i]
				{
					get { return(m_collection[i]);}
					set {
						throw(new NotSupportedException(TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]));}
										
				}
				
				// IList implementation
				public override int Add(IAlternativeType x)
				{
					throw(new NotSupportedException(TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]));}
				
				public override void Clear()
				{
					throw(new NotSupportedException(TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]));}
				
				public override bool Contains(IAlternativeType x)
				{return(m_collection.Contains(x));}
				
				public override int IndexOf(IAlternativeType x)
				{
				return(m_collection.IndexOf(x));}
				
				public override void Insert(int pos, IAlternativeType x)
				{
					throw(new NotSupportedException(TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]));}
				
				public override void Remove(IAlternativeType x)
				{
					throw(new NotSupportedException(TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]));}
				
				public override void RemoveAt(int pos)
				{
					throw(new NotSupportedException(TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]));}
				
				public override bool IsFixedSize
				{
					// Reports fixed size and read-only whatever the wrapped list reports, since
					// every size-changing member here throws.
					get { return(true);}
				}
				
				public override bool IsReadOnly
				{
					get { return(true);}
				}
				
				// IEnumerable
				public override AlternativeTypeCollection.IAlternativeTypeCollectionEnumerator GetEnumerator()
				{return(m_collection.GetEnumerator());}
				
				// IAlternativeTypeCollection
				public override int Capacity
				{
					get { return(m_collection.Capacity);}
					set {
						throw(new NotSupportedException(TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]));}
				
				}
				
				public override int AddRange(AlternativeTypeCollection x)
				{
					throw(new NotSupportedException(TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]));}
				
				public override int AddRange(IAlternativeType[] x)
				{
					throw(new NotSupportedException(TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]));}
			}
			
			// IAlternativeTypeCollection
			
			public virtual int Count
			{
				get {return(m_count);}
			}
			
			public virtual void CopyTo(IAlternativeType[] array)
			{this.CopyTo(array, 0);}
			
			public virtual void CopyTo(IAlternativeType[] array, int start)
			{
				// GetUpperBound(0) + 1 is the array length, so this checks that m_count items fit
				// from start onward. For example, length 10, start 7 and m_count 4 gives 4 > 3,
				// which throws.
				if (m_count > array.GetUpperBound(0) + 1 - start){
					throw(new ArgumentException(TextManager.Current["hd.error.ArgumentExceptionDestinationArrayWasNotLongEnough"]));}
				System.Array.Copy(m_array, 0, array, start, m_count);
			}
			
			public virtual bool IsSynchronized
			{
				// A plain array reports false here; only the synchronized wrapper reports true.
				get { return m_array.IsSynchronized;}
			}
			
			public virtual object SyncRoot
			{
				// The collection itself, so the lock object stays the same when the backing array is
				// replaced (Clear, Capacity, growth).
				get { return this;}
			}
			
			public virtual IAlternativeType this[int index]
			{
				get { ValidateIndex(index); return(m_array[index]);}
				// The setter bumps the version too, so replacing an item by index also ends any
				// running enumeration.
				set { ValidateIndex(index); ++m_version; m_array[index] = value;}
			}
			
			public virtual int Add(IAlternativeType item)
			{
				// Grows only when full; EnsureCapacity doubles, for example from 16 to 32.
				if (m_count == m_array.Length) EnsureCapacity(m_count + 1);
					m_array[m_count] = item;
				m_version++;
				// Returns the index the item was stored at and then increments the count: with 3
				// items it returns 3 and leaves the count at 4.
				return m_count++;
			}
			
			public virtual void Clear()
			{
				++m_version;
				// Replaces the array instead of clearing it, so capacity drops back to
				// DEFAULT_CAPACITY.
				m_array	= new IAlternativeType[DEFAULT_CAPACITY];
				m_count = 0;
			}
			
			public virtual object Clone()
			{
				// Shallow copy: the new array holds the same item references and has capacity
				// equal to Count. An empty clone gets a zero-length array, which its first Add
				// grows to 16.
				AlternativeTypeCollection temp = new AlternativeTypeCollection(Count);
				CopyTo(temp.m_array, 0);
				temp.m_count = Count;
				// The clone starts with the same version number as this collection.
				temp.m_version = m_version;
				return( temp );
			}
			
			public virtual bool Contains(IAlternativeType item)
			{
				// Linear scan over the live slots only, calling each stored item's Equals with the
				// argument.
				for (int i = 0; i != m_count; ++i){
					if (m_array[i].Equals(item)){
						return(true);}}
				return(false);
			}
			
			public virtual int IndexOf(IAlternativeType item)
			{
				// Returns the first matching position, or -1 when nothing matches.
				for (int i = 0; i != m_count; ++i){
					if (m_array[i].Equals(item)){
						return(i);}}
				return(-1);
			}
			
			public virtual void Insert(int index, IAlternativeType item)
			{
				// allowEqualEnd lets index equal m_count, which appends at the end.
				ValidateIndex(index, true);
				if (m_count == m_array.Length){this.EnsureCapacity(m_count + 1);}
					// Shifts the tail up by one. For example, with 5 items, inserting at 2 copies
					// the items at 2..4 to 3..5 before storing at 2.
					if (index < m_count){System.Array.Copy(m_array, index, m_array, index + 1, m_count - index);}
						m_array[index] = item;
					m_count++;
					m_version++;
			}
			
			public virtual void Remove(IAlternativeType item)
			{
				// Removes only the first match, and throws ArgumentException when there is none
				// instead of ignoring the call.
				int i = IndexOf(item);
				if (i < 0){
					throw(new ArgumentException(TextManager.Current["hd.error.ArgumentExceptionCannotRemoveSpecifiedItemSinceNotFoundInCollection"]));}
				m_version++;
				RemoveAt(i);
			}
			
			public virtual void RemoveAt(int index)
			{
				ValidateIndex(index);
				// The count drops first, so m_count - index is the number of items after the
				// removed one. With 5 items, removing at 1 copies 3 items from 2..4 down to 1..3.
				m_count--;
				if (index < m_count){
					System.Array.Copy(m_array, index + 1, m_array, index, m_count - index);}
					// Copies a single null element into the now unused last slot, so the array no
					// longer holds the reference that the shift left behind.
					IAlternativeType[] temp = new IAlternativeType[1];
				Array.Copy(temp, 0, m_array, m_count, 1);
				m_version++;
			}
			
			
			public virtual bool IsFixedSize
			{
				get { return false;}
			}
			
			public virtual bool IsReadOnly
			{
				get { return false;}
			}
			
			public virtual AlternativeTypeCollection.IAlternativeTypeCollectionEnumerator GetEnumerator()
			{return(new AlternativeTypeCollection.Enumerator(this));}
			
			public virtual int Capacity
			{
				get { return m_array.Length;}
				set {
					// Clamped to the item count so that live items are never cut off.
					if( value < m_count ){value = m_count;}
					if( value != m_array.Length ){
						// A value of 0, possible only when empty, gives a fresh default array of
						// 16, not a zero-length one.
						if( value > 0 ){
							IAlternativeType[] temp = new IAlternativeType[value];
							System.Array.Copy(m_array, temp, m_count);
							m_array = temp;
						} else {
							m_array	= new IAlternativeType[DEFAULT_CAPACITY];
						}
					}
				}
			}
			
			public virtual int AddRange(AlternativeTypeCollection x)
			{
				// Grows to fit the combined count before copying; returns the new count, not the
				// index of the first added item.
				if (m_count + x.Count >= m_array.Length){
					this.EnsureCapacity(m_count + x.Count);}
					// Copies through x's CopyTo, so a wrapper passed here copies the items it wraps.
					x.CopyTo(m_array, m_count);
				m_count += x.Count;
				m_version++;
				return( m_count );
			}
			
			public virtual int AddRange(IAlternativeType[] x)
			{
				// Same growth rule as the other AddRange; the items are copied by reference from
				// x.
				if (m_count + x.Length >= m_array.Length){
					this.EnsureCapacity(m_count + x.Length);}
					System.Array.Copy(x, 0, m_array, m_count, x.Length);
				m_count += x.Length;
				m_version++;
				return( m_count );
			}
			
			public virtual void TrimToSize()
			{
				// Shrinks to the live count, but an empty collection ends with 16 slots because of
				// the Capacity setter.
				this.Capacity = m_count;
			}
			
			// Protected
			protected enum Tag
			{
				/// <summary>
				/// Sole member; it only serves to pick the protected constructor.
				/// </summary>
				Default
			}
			
			// Private
			private void ValidateIndex(int i)
			{
				ValidateIndex(i, false);
			}
			
			private void ValidateIndex(int i, bool allowEqualEnd)
			{
				// With 4 items, indexes 0..3 are valid for reads, writes and removal, and 0..4 for
				// Insert.
				int max = (allowEqualEnd)?(m_count):(m_count-1);
				if (i < 0 || i > max){
					throw( new ArgumentOutOfRangeException(TextManager.Current["hd.error.ArgumentOutOfRangeExceptionIndexWasOutOfRangeMustBeNonNegativeAndLessThanSizeOfCollection"], i, TextManager.Current["hd.error.ArgumentOutOfRangeExceptionSpecifiedArgumentWasOutOfRangeOfValidValues"] ) );}
			}
		
			private void EnsureCapacity(int min)
			{
				// Doubles the current length, or uses 16 for a zero-length array, and takes min if
				// that is larger: a length of 16 with min 40 gives 40.
				int newCapacity = (m_array.Length == 0)?(DEFAULT_CAPACITY):(m_array.Length * 2);
				if (newCapacity < min){newCapacity = min;}
					Capacity = newCapacity;
			}
			// Explicit Interface Implementation
			void ICollection.CopyTo(Array array, int start)
			{
				// The cast requires an IAlternativeType[]; any other array type throws
				// InvalidCastException.
				this.CopyTo((IAlternativeType[])array, start);
			}
			
			
			object IList.this[int i] 
			{
				get { return(this[i]);}
				// Objects that are not IAlternativeType fail the cast; the IList members below
				// follow the same pattern.
				set { this[i] = (IAlternativeType)value;}
			}
			
			int IList.Add(object x)
			{
				return(this.Add((IAlternativeType)x));
			}
			
			bool IList.Contains(object x)
			{
				return(this.Contains((IAlternativeType)x));
			}
			
			int IList.IndexOf(object x)
			{
				return(this.IndexOf((IAlternativeType)x));
			}
			
			void IList.Insert(int pos, object x)
			{
				this.Insert(pos, (IAlternativeType)x);
			}

			void IList.Remove(object x)
			{
				this.Remove((IAlternativeType)x);
			}
			
			void IList.RemoveAt(int pos)
			{
				this.RemoveAt(pos);
			}
			
			IEnumerator IEnumerable.GetEnumerator()
			{
				// The typed enumerator is an Enumerator instance, which also implements
				// IEnumerator, so this cast holds.
				return (IEnumerator)this.GetEnumerator();
			} 

	}
}
