/*
 * Implements a growable int list: an array whose first m_count slots hold the items, plus a
 * version counter. The counter is bumped by the methods that change the array or its items and is
 * checked by the enumerator on every MoveNext. The non-generic IList and ICollection members unbox
 * or cast their arguments to int and forward to the typed methods. Synchronized and ReadOnly wrap
 * an existing instance in a subclass built through the protected Tag constructor, which leaves its
 * own array null. These wrappers forward to the wrapped list, either under a lock on its SyncRoot
 * or by throwing NotSupportedException for writes. Growth goes through EnsureCapacity, which
 * doubles the array via the Capacity setter.
 */
using System;
using System.Collections;
using System.Diagnostics;
namespace Syrofen.Support.Support
{
	[Serializable]
    [DebuggerStepThrough]
    [System.Diagnostics.DebuggerDisplay("Count = {Count}")]
    [System.Diagnostics.DebuggerTypeProxy(typeof(Int32CollectionProxy))]
    public class Int32Collection : ICollection, System.Collections.IList, ICloneable
	{
		/// <summary>
		/// Used by the parameterless constructor, by EnsureCapacity for a zero-length array, and by
		/// the Capacity setter when asked for zero.
		/// </summary>
		private const		int DEFAULT_CAPACITY = 16;
		private				int[] m_array;
		private				int m_count;
		/// <summary>
		/// Excluded from serialization, so a deserialized instance starts with the default value.
		/// </summary>
		[NonSerialized]
		private		int	 m_version = 0;

		#region class Int32Collection

		public interface IInt32CollectionEnumerator
		{
			int Current
			{
				get;
			}

			bool MoveNext();

			void Reset();
		}

		/// <summary>
		/// Exists only to select the protected constructor used by the wrapper classes.
		/// </summary>
		protected enum Tag
		{
			Default
		}

		//--------------------------------------------------

		public static Int32Collection Synchronized(Int32Collection list)
		{
			if (list == null)
				throw new ArgumentNullException("list");
			return new SyncInt32Collection(list);
		}

		public static Int32Collection ReadOnly(Int32Collection list)
		{
			if (list == null)
				throw new ArgumentNullException("list");
			return new ReadOnlyInt32Collection(list);
		}

		//--------------------------------------------------

		public Int32Collection()
		{
			m_array = new int[DEFAULT_CAPACITY];
		}

		public Int32Collection(int capacity)
		{
			m_array = new int[capacity];
		}

		/// <summary>
		/// Because AddRange grows when the sum equals the length, the copy ends with doubled room.
		/// For example, 5 items give capacity 10.
		/// </summary>
		public Int32Collection(Int32Collection c)
		{
			m_array = new int[c.Count];
			AddRange(c);
		}

		public Int32Collection(int[] a)
		{
			m_array = new int[a.Length];
			AddRange(a);
		}

		/// <summary>
		/// Leaves m_array null; the wrappers override the members that read it and delegate to the
		/// wrapped list instead.
		/// </summary>
		protected Int32Collection(Tag t)
		{
			m_array = null;
		}

		public virtual int Count
		{
			get
			{
				return m_count;
			}
		}

		public virtual void CopyTo(int[] array)
		{
			CopyTo(array, 0);
		}

		public virtual void CopyTo(int[] array, int start)
		{
			// The destination must hold m_count items from start. For example, with length 10 and
			// start 4, a count of 7 throws, because 7 > 6.
			if (m_count > array.GetUpperBound(0) + 1 - start)
				throw new ArgumentException(TextManager.Current["supportExceptionDestinationArray_NotLongEnough"]);

			System.Array.Copy(m_array, 0, array, start, m_count);
		}

		public virtual bool IsSynchronized
		{
			get
			{
				// A plain array reports false here.
				return m_array.IsSynchronized;
			}
		}

		public virtual object SyncRoot
		{
			get
			{
				return this;
			}
		}

		//--------------------------------------------------

		public virtual int this[int index]
		{
			get
			{
				ValidateIndex(index);
				return m_array[index];
			}

			set
			{
				ValidateIndex(index);
				// Bumping the version makes any live enumerator throw on its next MoveNext.
				m_version ++;
				m_array[index] = value;
			}
		}

		//--------------------------------------------------

		public virtual int Add(int item)
		{
			if (m_count == m_array.Length)
				EnsureCapacity(m_count + 1);
			m_array[m_count] = item;
			m_version ++;
			// Returns the new item's index, since this is a post-increment.
			return m_count ++;
		}

		public virtual void Clear()
		{
			m_version ++;
			// The old array is dropped and a fresh array of 16 is allocated, whatever the previous
			// capacity was.
			m_array = new int[16];
			m_count = 0;
		}

		/// <summary>
		/// The clone is always a plain Int32Collection with a capacity equal to the count, even
		/// when cloned through a wrapper.
		/// </summary>
		public virtual object Clone()
		{
			int count = Count;
			var clone = new Int32Collection( count );
			CopyTo( clone.m_array, 0 );
			clone.m_count = count;
			clone.m_version = m_version;
			return clone;
		}

		public virtual bool Contains(int item)
		{
			for (int i = 0; i != m_count; i ++)
				if (m_array[i].Equals(item))
					return true;
			return false;
		}

		public virtual int IndexOf(int item)
		{
			for (int i = 0; i != m_count; i ++)
				if (m_array[i].Equals(item))
					return i;
			return -1;
		}

		public virtual void Insert(int index, int item)
		{
			ValidateIndex(index, true); // allow setting at Count, thus working as an append
			if (m_count == m_array.Length)
				EnsureCapacity(m_count + 1);
			// Shifts the tail right by one; Array.Copy handles the overlapping ranges.
			if (index < m_count)
				System.Array.Copy(m_array, index, m_array, index + 1, m_count - index);
			m_array[index] = item;
			m_count ++;
			m_version ++;
		}

		public virtual void Remove(int item)
		{
			int index = IndexOf(item);
			if (index < 0)
				throw new ArgumentException(TextManager.Current["supportExceptionCannotRemoveSpecifiedItem_NotFoundInCollection"]);

			// Throws if the item is absent, and removes only the first match found by IndexOf.
			m_version ++;
			RemoveAt(index);
		}

		public virtual void RemoveAt(int index)
		{
			ValidateIndex(index);
			// After the decrement, m_count indexes the vacated last slot. For example, with count
			// 3 and RemoveAt(0): count becomes 2, items 1 and 2 move to 0 and 1, and slot 2 is
			// zeroed.
			m_count --;
			if (index < m_count)
				System.Array.Copy(m_array, index + 1, m_array, index, m_count - index);

			System.Int32[] empty = new int[1];
			System.Array.Copy(empty, 0, m_array, m_count, 1);
			m_version ++;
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


		//--------------------------------------------------

		public virtual IInt32CollectionEnumerator GetEnumerator()
		{
			return new Enumerator(this);
		}

		//--------------------------------------------------

		public virtual int Capacity
		{
			get
			{
				return m_array.Length;
			}
			set
			{
				// Clamped to the count. A request of zero, which is only possible when empty,
				// allocates DEFAULT_CAPACITY rather than an empty array.
				if (value < m_count)
					value = m_count;

				if (value != m_array.Length)
				{
				    if (value > 0)
					{
						Int32[] temp = new int[value];
						System.Array.Copy(m_array, temp, m_count);
						m_array = temp;
					}
				    else
				        m_array = new int[DEFAULT_CAPACITY];
				}
			}
		}

		//--------------------------------------------------

		public virtual int AddRange(Int32Collection x)
		{
			// Grows even when the items would fit exactly, because of the >= test.
			if (m_count + x.Count >= m_array.Length)
				EnsureCapacity(m_count + x.Count);
			x.CopyTo(m_array, m_count);
			m_count += x.Count;
			m_version ++;
			return m_count;
		}

		public virtual int AddRange(int[] x)
		{
			if (m_count + x.Length >= m_array.Length)
				EnsureCapacity(m_count + x.Length);
			System.Array.Copy(x, 0, m_array, m_count, x.Length);
			m_count += x.Length;
			m_version ++;
			return m_count;
		}

		/// <summary>
		/// Appends item count times; for example, AddRange(7, 3) appends 7, 7, 7.
		/// </summary>
		public virtual int AddRange(int item, int count)
		{
			if (m_count + count >= m_array.Length)
				EnsureCapacity(m_count + count);
			for (int i = 0; i < count; ++i)
				m_array[m_count + i] = item;
			m_count += count;
			m_version ++;
			return m_count;
		}

		//--------------------------------------------------

		/// <summary>
		/// 	<para>This method sets the capacity of the collection to same number as the actual number of elements in it.</para>
		/// </summary>
		/// <seealso cref="Int32Collection.Capacity"/>
		public virtual void TrimToSize()
		{
			// On an empty collection this leaves the capacity at 16, through the Capacity setter.
			Capacity = m_count;
		}
		
		public virtual int[] ToArray()
		{
			int[] array = new int[Count];
			CopyTo(array, 0);
			return array;
		}
		
		//--------------------------------------------------

		private void ValidateIndex(int i)
		{
			ValidateIndex(i, false);
		}

		private void ValidateIndex(int i, bool allowEqualEnd)
		{
			// With allowEqualEnd, index m_count is valid, so Insert can append.
			int max = (allowEqualEnd) ? (m_count) : (m_count - 1);
			if (i < 0 || i > max)
				throw new ArgumentOutOfRangeException(
				                                      TextManager.Current["supportExceptionIndexOutOfRange"],
				                                      i,
				                                      TextManager.Current["supportExceptionSpecifiedArgument_OutOfValidValuesRange"]
			                                     );
		}

		private void EnsureCapacity(int min)
		{
			// For example, length 16 with a need of 17 gives 32, and length 4 with a need of 20
			// gives 20.
			int newCapacity = (m_array.Length == 0) ? DEFAULT_CAPACITY : m_array.Length * 2;
			if (newCapacity < min)
				newCapacity = min;

			Capacity = newCapacity;
		}

		//--------------------------------------------------

		#region Implementation (ICollection, IList, IEnumerable)

		void ICollection.CopyTo(Array array, int start)
		{
			// Throws InvalidCastException unless the target is an int[].
			CopyTo((int[])array, start);
		}

		object IList.this[int i]
		{
			get
			{
				return this[i];
			}
			set
			{
				// The unboxing cast requires a boxed int.
				this[i] = (int)value;
			}
		}

		int IList.Add(object x)
		{
			return Add((int)x);
		}

		bool IList.Contains(object x)
		{
			return Contains((int)x);
		}

		int IList.IndexOf(object x)
		{
			return IndexOf((int)x);
		}

		void IList.Insert(int pos, object x)
		{
			Insert(pos, (int)x);
		}

		void IList.Remove(object x)
		{
			Remove((int)x);
		}

		void IList.RemoveAt(int pos)
		{
			RemoveAt(pos);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return (IEnumerator)GetEnumerator();
		}

		#endregion

		//--------------------------------------------------

		private class Enumerator : IEnumerator, IInt32CollectionEnumerator
		{
			/// <summary>
			/// Starts at -1, and Current reads through the indexer. Reading Current before the
			/// first MoveNext or after the end therefore throws ArgumentOutOfRangeException, and
			/// Reset does not resynchronize the saved version.
			/// </summary>
			private Int32Collection m_collection;
			private int             m_index;
			private int				m_version;

			internal Enumerator(Int32Collection tc)
			{
				m_collection = tc;
				m_index = -1;
				m_version = tc.m_version;
			}

			public int Current
			{
				get
				{
					return (m_collection[m_index]);
				}
			}

			public bool MoveNext()
			{
				if (m_version != m_collection.m_version)
					throw new InvalidOperationException(TextManager.Current["supportExceptionCollectionWasModified_EnumerationOperationMayNotExecute"]);

				m_index ++;
				if (m_index >= m_collection.Count) 
				{
					return false;
				}
				return true;
			}

			public void Reset()
			{
				m_index = -1;
			}

			#region IEnumerator Members

			object IEnumerator.Current
			{
				get
				{
					return Current;
				}
			}
			#endregion
		}

		//--------------------------------------------------

		private class SyncInt32Collection : Int32Collection
		{
			/// <summary>
			/// m_root is the wrapped list's SyncRoot, so every wrapper over the same list locks the
			/// same object.
			/// </summary>
			private Int32Collection		m_collection;
			private object				m_root;

			internal SyncInt32Collection(Int32Collection list) : base(Tag.Default)
			{
				m_root = list.SyncRoot;
				m_collection = list;
			}

			public override void CopyTo(int[] array)
			{
				lock (m_root)
					m_collection.CopyTo(array);
			}

			public override void CopyTo(int[] array, int start)
			{
				lock (m_root)
					m_collection.CopyTo(array, start);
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

			public override int this[int i]
			{
				get
				{
					lock (m_root)
						return m_collection[i];
				}
				set
				{
					lock (m_root)
						m_collection[i] = value;
				}
			}

			public override int Add(int x)
			{
				lock (m_root)
					return m_collection.Add(x);
			}

			public override void Clear()
			{
				lock (m_root)
					m_collection.Clear();
			}

			public override bool Contains(int x)
			{
				lock (m_root)
					return m_collection.Contains(x);
			}

			public override int IndexOf(int x)
			{
				lock (m_root)
					return m_collection.IndexOf(x);
			}

			public override void Insert(int pos, int x)
			{
				lock (m_root)
					m_collection.Insert(pos, x);
			}

			public override void Remove(int x)
			{
				lock (m_root)
					m_collection.Remove(x);
			}

			public override void RemoveAt(int pos)
			{
				lock (m_root)
					m_collection.RemoveAt(pos);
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


			/// <summary>
			/// Only creation happens under the lock; MoveNext and Current on the returned
			/// enumerator run against the wrapped list without it.
			/// </summary>
			public override IInt32CollectionEnumerator GetEnumerator()
			{
				lock (m_root)
					return m_collection.GetEnumerator();
			}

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

			public override int AddRange(Int32Collection x)
			{
				lock (m_root)
					return m_collection.AddRange(x);
			}

			public override int AddRange(int[] x)
			{
				lock (m_root)
					return m_collection.AddRange(x);
			}

			public override int AddRange(int item, int count)
			{
				lock (m_root)
					return m_collection.AddRange(item, count);
			}
		}

		//--------------------------------------------------

		private class ReadOnlyInt32Collection : Int32Collection
		{
			/// <summary>
			/// Reads are forwarded, so later changes made through the wrapped list stay visible.
			/// Every write member throws.
			/// </summary>
			private Int32Collection m_collection;

			internal ReadOnlyInt32Collection(Int32Collection list) : base(Tag.Default)
			{
				m_collection = list;
			}

			public override void CopyTo(int[] array)
			{
				m_collection.CopyTo(array);
			}

			public override void CopyTo(int[] array, int start)
			{
				m_collection.CopyTo(array, start);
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

			public override int this[int i]
			{
				get
				{
					return m_collection[i];
				}
				set
				{
					throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);
				}
			}

			public override int Add(int x)
			{
				throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);
			}

			public override void Clear()
			{
				throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);
			}

			public override bool Contains(int x)
			{
				return m_collection.Contains(x);
			}

			public override int IndexOf(int x)
			{
				return m_collection.IndexOf(x);
			}

			public override void Insert(int pos, int x)
			{
				throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);
			}

			public override void Remove(int x)
			{
				throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);
			}

			public override void RemoveAt(int pos)
			{
				throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);
			}

			public override bool IsFixedSize
			{
				get
				{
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


			public override IInt32CollectionEnumerator GetEnumerator()
			{
				return m_collection.GetEnumerator();
			}

			public override int Capacity
			{
				get
				{
					return m_collection.Capacity;
				}
				set
				{
					throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);
				}
			}

			public override int AddRange(Int32Collection x)
			{
				throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);
			}

			public override int AddRange(int[] x)
			{
				throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);
			}

			public override int AddRange(int item, int count)
			{
				throw new NotSupportedException(TextManager.Current["supportExceptionReadOnlyCollection_CanNotBeModified"]);
			}

		}

		//--------------------------------------------------

		internal class Int32CollectionProxy
		{
			private readonly Int32Collection m_source;

			public Int32CollectionProxy( Int32Collection source )
			{
				m_source = source;
			}

			/// <summary>
			/// Copies through the indexer so the debugger shows only the live items, not spare
			/// capacity.
			/// </summary>
			[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.RootHidden)]
			public int[] Data
			{
				get
				{
					int[] pp = new int[m_source.Count];
					for( int i = 0; i < m_source.Count; ++i )
					{
						pp[i] = m_source[i];
					}
					return pp;
				}
			}
		}
		#endregion
	}
}
