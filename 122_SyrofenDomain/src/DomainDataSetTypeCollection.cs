/*
 * A growable, typed list of IDomainDataSetType items that keeps them in an array plus a separate
 * count, and grows by doubling when more room is needed. Each change bumps a version number, and
 * each enumerator compares that number so it fails once the list changes under it. Synchronized
 * and ReadOnly return wrappers that hold another instance and forward calls to it, either under a
 * lock on its SyncRoot or by throwing NotSupportedException for writes. The non-generic IList and
 * ICollection members cast their object arguments and pass them to the typed members.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Syrofen.Support.Support;

namespace Syrofen.Domain
{
	[Serializable, DebuggerStepThrough()]
	public class DomainDataSetTypeCollection : ICollection, IEnumerable, IList, ICloneable
	{
		/// <summary>
		/// Used on first allocation, by Clear, and whenever Capacity is set to zero or below.
		/// </summary>
		private const int DEFAULT_CAPACITY = 16;
		/// <summary>
		/// Slots from m_count to the end hold null, because RemoveAt clears the slot it frees.
		/// </summary>
		private IDomainDataSetType[] m_array;
		private int m_count;
		[NonSerialized()]
		private int m_version;

		public interface IDomainDataSetTypeCollectionEnumerator
		{
			IDomainDataSetType Current { get; }
			bool MoveNext();
			void Reset();
		}

		/// <summary>
		/// Walks the list by index through the collection's own indexer, so it sees every change
		/// made to the list.
		/// </summary>
		private class Enumerator : IEnumerator, IDomainDataSetTypeCollectionEnumerator
		{
			private int m_index;
			private int m_version;
			private DomainDataSetTypeCollection m_collection;

			internal Enumerator(DomainDataSetTypeCollection tc)
			{
				m_collection = tc;
				m_index = -1;
				// Takes the version once at creation; any later Add, Insert, Remove, indexer set,
				// Clear or AddRange makes MoveNext throw.
				m_version = tc.m_version;
			}

			/// <summary>
			/// Goes through the checked indexer, so reading Current before the first MoveNext or
			/// after it returns false throws ArgumentOutOfRangeException.
			/// </summary>
			public IDomainDataSetType Current => m_collection[m_index];

		    public bool MoveNext()
			{
				if (m_version != m_collection.m_version)
				{
					throw new InvalidOperationException(TextManager.Current["hd.error.InvalidOperationExceptionCollectionWasModifiedEnumerationOperationMayNotExecute"]);
				}
				m_index++;
				return m_index < m_collection.Count;
			}

		    public void Reset()
		    {
		        // Does not take the version again, so a list that changed before Reset still fails
		        // on the next MoveNext.
		        m_index = -1;
		    }

		    object IEnumerator.Current => Current;
		}

	    /// <summary>
	    /// Built with the Tag constructor, so its own array stays null and every call it overrides
	    /// is sent to m_collection.
	    /// </summary>
	    private class SyncDomainDataSetTypeCollection : DomainDataSetTypeCollection
		{
			private DomainDataSetTypeCollection m_collection;
			private object m_root;

			internal SyncDomainDataSetTypeCollection(DomainDataSetTypeCollection list) : base(Tag.Default)
			{
				// Locks on the wrapped list's SyncRoot rather than on itself, so wrapping the same
				// list twice gives wrappers that share one lock.
				m_root = list.SyncRoot;
				m_collection = list;
			}
			public override void CopyTo(IDomainDataSetType[] array)
			{
				lock (m_root)
				{
					m_collection.CopyTo(array);
				}
			}

			public override void CopyTo(IDomainDataSetType[] array, int start)
			{
				lock (m_root)
				{
					m_collection.CopyTo(array, start);
				}
			}

			public override int Count
			{
				get
				{
					lock (m_root)
					{
						return m_collection.Count;
					}
				}
			}

			public override bool IsSynchronized => true;

		    public override object SyncRoot => m_root;

		    public override IDomainDataSetType this[int i]
			{
				get
				{
					lock (m_root)
					{
						return m_collection[i];
					}
				}
				set
				{
					lock (m_root)
					{
						m_collection[i] = value;
					}
				}
			}

			public override int Add(IDomainDataSetType x)
			{
				lock (m_root)
				{
					return m_collection.Add(x);
				}
			}

			public override void Clear()
			{
				lock (m_root)
				{
					m_collection.Clear();
				}
			}

			public override bool Contains(IDomainDataSetType x)
			{
				lock (m_root)
				{
					return m_collection.Contains(x);
				}
			}

			public override int IndexOf(IDomainDataSetType x)
			{
				lock (m_root)
				{
					return m_collection.IndexOf(x);
				}
			}

			public override void Insert(int pos, IDomainDataSetType x)
			{
				lock (m_root)
				{
					m_collection.Insert(pos, x);
				}
			}

			public override void Remove(IDomainDataSetType x)
			{
				lock (m_root)
				{
					m_collection.Remove(x);
				}
			}

			public override void RemoveAt(int pos)
			{
				lock (m_root)
				{
					m_collection.RemoveAt(pos);
				}
			}

			public override bool IsFixedSize => m_collection.IsFixedSize;

		    public override bool IsReadOnly => m_collection.IsReadOnly;

		    /// <summary>
		    /// Only creating the enumerator is locked; the iteration that follows runs without the
		    /// lock.
		    /// </summary>
		    public override IDomainDataSetTypeCollectionEnumerator GetEnumerator()
			{
				lock (m_root)
				{
					return m_collection.GetEnumerator();
				}
			}

			public override int Capacity
			{
				get
				{
					lock (m_root)
					{
						return m_collection.Capacity;
					}
				}
				set
				{
					lock (m_root)
					{
						m_collection.Capacity = value;
					}
				}
			}

			public override int AddRange(DomainDataSetTypeCollection x)
			{
				lock (m_root)
				{
					return m_collection.AddRange(x);
				}
			}

			public override int AddRange(IDomainDataSetType[] x)
			{
				lock (m_root)
				{
					return m_collection.AddRange(x);
				}
			}
		}

	    /// <summary>
	    /// Reads pass through to the live list, so changes made directly on the wrapped list still
	    /// show through this view.
	    /// </summary>
	    private class ReadOnlyDomainDataSetTypeCollection : DomainDataSetTypeCollection
		{
			private DomainDataSetTypeCollection m_collection;

			internal ReadOnlyDomainDataSetTypeCollection(DomainDataSetTypeCollection list) : base(Tag.Default)
			{
				m_collection = list;
			}
			public override void CopyTo(IDomainDataSetType[] array)
			{
				m_collection.CopyTo(array);
			}

			public override void CopyTo(IDomainDataSetType[] array, int start)
			{
				m_collection.CopyTo(array, start);
			}

			public override int Count => m_collection.Count;

		    public override bool IsSynchronized => m_collection.IsSynchronized;

		    public override object SyncRoot => m_collection.SyncRoot;

		    public override IDomainDataSetType this[int i]
			{
				get
				{
				    return m_collection[i];
				}
				set
				{
				    throw new NotSupportedException(TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]);
				}
			}

			public override int Add(IDomainDataSetType x)
			{
                throw new NotSupportedException(TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]);
			}

			public override void Clear()
			{
                throw new NotSupportedException(TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]);
            }

			public override bool Contains(IDomainDataSetType x)
			{
				return m_collection.Contains(x);
			}

			public override int IndexOf(IDomainDataSetType x)
			{
				return m_collection.IndexOf(x);
			}

			public override void Insert(int pos, IDomainDataSetType x)
			{
                throw new NotSupportedException(TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]);
			}

			public override void Remove(IDomainDataSetType x)
			{
                throw new NotSupportedException(TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]);
			}

			public override void RemoveAt(int pos)
			{
                throw new NotSupportedException(TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]);
			}

			public override bool IsFixedSize => true;

		    public override bool IsReadOnly => true;

		    /// <summary>
		    /// Hands out the wrapped list's enumerator, which reads elements through the indexer
		    /// and cannot write.
		    /// </summary>
		    public override IDomainDataSetTypeCollectionEnumerator GetEnumerator()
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
                    throw new NotSupportedException(TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]);
				}
			}

			public override int AddRange(DomainDataSetTypeCollection x)
			{
                throw new NotSupportedException(TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]);
			}

			public override int AddRange(IDomainDataSetType[] x)
			{
                throw new NotSupportedException(TextManager.Current["hd.error.NotSupportedExceptionReadOnlyCollectionCanNotBeModified"]);
			}
		}

		public static DomainDataSetTypeCollection Synchronized(DomainDataSetTypeCollection list)
		{
			if (list == null)
			{
                throw new ArgumentNullException(TextManager.Current["hd.error.ArgumentNullExceptionList"]);
			}

			return new SyncDomainDataSetTypeCollection(list);
		}

		public static DomainDataSetTypeCollection ReadOnly(DomainDataSetTypeCollection list)
		{
			if (list == null)
			{
                throw new ArgumentNullException(TextManager.Current["hd.error.ArgumentNullExceptionList"]);
            }

			return new ReadOnlyDomainDataSetTypeCollection(list);
		}

		/// <summary>
		/// Starts with DEFAULT_CAPACITY empty slots and a count of zero.
		/// </summary>
		public DomainDataSetTypeCollection()
		{
			m_array = new IDomainDataSetType[DEFAULT_CAPACITY];
		}

		public DomainDataSetTypeCollection(int capacity)
		{
			// A capacity of zero is allowed; the first Add then grows the array to
			// DEFAULT_CAPACITY. A negative value makes the array creation throw.
			m_array = new IDomainDataSetType[capacity];
		}

		public DomainDataSetTypeCollection(DomainDataSetTypeCollection c)
		{
			// The array starts at exactly the source size, so AddRange's greater-or-equal test
			// still makes it grow once; a source of 4 items ends with 8 slots.
			m_array = new IDomainDataSetType[c.Count];
			AddRange(c);
		}

		public DomainDataSetTypeCollection(IDomainDataSetType[] a)
		{
			m_array = new IDomainDataSetType[a.Length];
			AddRange(a);
		}

		/// <summary>
		/// Leaves the array null for the wrappers, whose overrides never touch their own storage.
		/// </summary>
		protected DomainDataSetTypeCollection(Tag t)
		{
			m_array = null;
		}

		public virtual int Count => m_count;

	    public virtual void CopyTo(IDomainDataSetType[] array)
		{
			CopyTo(array, 0);
		}

		public virtual void CopyTo(IDomainDataSetType[] array, int start)
		{
			// Room is the array length minus start. With 5 items, a target of length 6 and start
			// 2, only 4 slots remain, so this throws.
			if (m_count > array.GetUpperBound(0) + 1 - start)
			{
                throw new ArgumentException(TextManager.Current["hd.error.ArgumentExceptionDestinationArrayWasNotLongEnough"]);
            }
			Array.Copy(m_array, 0, array, start, m_count);
		}

		public virtual bool IsSynchronized => m_array.IsSynchronized;

	    public virtual object SyncRoot => this;

	    public virtual IDomainDataSetType this[int index]
		{
			get
			{
				ValidateIndex(index);
				return m_array[index];
			}
			set
			{
				ValidateIndex(index);
				// The version rises before the store, so an open enumerator fails even if the same
				// item is written back.
				m_version++;
				m_array[index] = value;
			}
		}

		public virtual int Add(IDomainDataSetType item)
		{
			if (m_count == m_array.Length)
			{
				// Only grows when the array is full, so the new item always has a free slot at
				// m_count.
				EnsureCapacity(m_count + 1);
			}
			m_array[m_count] = item;
			m_version++;
			// Returns the index the item was stored at, then moves the count past it.
			return m_count++;
		}

		public virtual void Clear()
		{
			m_version++;
			// Drops the old array instead of clearing it, so any larger capacity falls back to
			// DEFAULT_CAPACITY.
			m_array = new IDomainDataSetType[DEFAULT_CAPACITY];
			m_count = 0;
		}

		public virtual object Clone()
		{
			// Copies only the item references into a new list sized to Count, and keeps the
			// source's version number.
			var newColl = new DomainDataSetTypeCollection(Count);
			CopyTo(newColl.m_array, 0);
			newColl.m_count = Count;
			newColl.m_version = m_version;
			return newColl;
		}

		public virtual bool Contains(IDomainDataSetType item)
		{
			for (int i = 0; i != m_count; ++i)
			{
				// Compares with the stored item's Equals, so the stored item's own equality rules
				// decide the match.
				if (m_array[i].Equals(item))
				{
					return true;
				}
			}
			return false;
		}

		public virtual int IndexOf(IDomainDataSetType item)
		{
			for (int i = 0; i != m_count; ++i)
			{
				if (m_array[i].Equals(item))
				{
					return i;
				}
			}
			return -1;
		}

		public virtual void Insert(int index, IDomainDataSetType item)
		{
			// Passing true allows index equal to Count, so Insert can also append at the end.
			ValidateIndex(index, true);
			if (m_count == m_array.Length)
			{
				EnsureCapacity(m_count + 1);
			}
			if (index < m_count)
			{
				// Moves the tail one slot to the right, starting at index; with 3 items and index
				// 1, items 1 and 2 move to slots 2 and 3.
				Array.Copy(m_array, index, m_array, index + 1, m_count - index);
			}
			m_array[index] = item;
			m_count++;
			m_version++;
		}

		public virtual void Remove(IDomainDataSetType item)
		{
			// Only the first matching item is removed; an item that is not found raises
			// ArgumentException instead of being ignored.
			int i = IndexOf(item);
			if (i < 0)
			{
                throw new ArgumentException(TextManager.Current["hd.error.ArgumentExceptionCannotRemoveSpecifiedItemSinceNotFoundInCollection"]);
            }
			m_version++;
			RemoveAt(i);
		}

		public virtual void RemoveAt(int index)
		{
			ValidateIndex(index);
			m_count--;
			if (index < m_count)
			{
				// Moves the tail left over the removed slot; with 3 items and index 0, items 1 and
				// 2 move to slots 0 and 1.
				Array.Copy(m_array, index + 1, m_array, index, m_count - index);
			}
			var temp = new IDomainDataSetType[1];
			// Copies a null from a one-element array into the freed last slot, so the array stops
			// holding the removed item.
			Array.Copy(temp, 0, m_array, m_count, 1);
			m_version++;
		}

		public virtual bool IsFixedSize => false;

	    public virtual bool IsReadOnly => false;

	    public virtual IDomainDataSetTypeCollectionEnumerator GetEnumerator()
		{
			return new Enumerator(this);
		}

		public virtual int Capacity
		{
			get
			{
				return m_array.Length;
			}
			set
			{
				// Capacity never drops below the count, so setting it can never lose items.
				if (value < m_count)
				{
					value = m_count;
				}
				if (value != m_array.Length)
				{
					if (value > 0)
					{
						var temp = new IDomainDataSetType[value];
						Array.Copy(m_array, temp, m_count);
						m_array = temp;
					}
					else
					{
						m_array = new IDomainDataSetType[DEFAULT_CAPACITY];
					}
				}
			}
		}

		public virtual int AddRange(DomainDataSetTypeCollection x)
		{
			// The test is greater-or-equal, so an exact fit still grows: 14 items plus 2 in a
			// 16-slot array gives EnsureCapacity(16) and then 32 slots.
			if (m_count + x.Count >= m_array.Length)
			{
				EnsureCapacity(m_count + x.Count);
			}
			// The source copies itself in, so a wrapper passed here takes its lock or reads
			// through its own CopyTo.
			x.CopyTo(m_array, m_count);
			m_count += x.Count;
			m_version++;
			return m_count;
		}

		public virtual int AddRange(IDomainDataSetType[] x)
		{
			if (m_count + x.Length >= m_array.Length)
			{
				EnsureCapacity(m_count + x.Length);
			}
			Array.Copy(x, 0, m_array, m_count, x.Length);
			m_count += x.Length;
			m_version++;
			return m_count;
		}

		public virtual void TrimToSize()
		{
			// Shrinks the array to the item count through the Capacity setter, which turns a count
			// of zero into DEFAULT_CAPACITY.
			Capacity = m_count;
		}

		private void ValidateIndex(int i)
		{
			ValidateIndex(i, false);
		}

		private void ValidateIndex(int i, bool allowEqualEnd)
		{
			// With 3 items, index 3 is rejected for reads, writes and RemoveAt but accepted by
			// Insert.
			int max = (allowEqualEnd) ? (m_count) : (m_count - 1);
			if (i < 0 || i > max)
			{
                throw new ArgumentOutOfRangeException(TextManager.Current["hd.error.ArgumentOutOfRangeExceptionIndexWasOutOfRangeMustBeNonNegativeAndLessThanSizeOfCollection"], i, TextManager.Current["hd.error.ArgumentOutOfRangeExceptionSpecifiedArgumentWasOutOfRangeOfValidValues"]);
            }
		}

		private void EnsureCapacity(int min)
		{
			// Doubles the current length, or starts at DEFAULT_CAPACITY from an empty array, and
			// only uses min when doubling falls short: 16 slots and min 40 give 40.
			int newCapacity = ((m_array.Length == 0) ? DEFAULT_CAPACITY : m_array.Length * 2);
			if (newCapacity < min)
			{
				newCapacity = min;
			}
			Capacity = newCapacity;
		}

		void ICollection.CopyTo(Array array, int start)
		{
			// An array that is not IDomainDataSetType[] makes the cast throw InvalidCastException.
			CopyTo((IDomainDataSetType[])array, start);
		}

		object IList.this[int i]
		{
			get
			{
				return (this[i]);
			}
			set
			{
				// A value of another type makes the cast throw before the index is checked or the
				// version changes.
				this[i] = (IDomainDataSetType)value;
			}
		}

		int IList.Add(object x)
		{
			return Add((IDomainDataSetType)x);
		}

		bool IList.Contains(object x)
		{
			return Contains((IDomainDataSetType)x);
		}

		int IList.IndexOf(object x)
		{
			return IndexOf((IDomainDataSetType)x);
		}

		void IList.Insert(int pos, object x)
		{
			Insert(pos, (IDomainDataSetType)x);
		}

		void IList.Remove(object x)
		{
			Remove((IDomainDataSetType)x);
		}

		void IList.RemoveAt(int pos)
		{
			RemoveAt(pos);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			// The cast succeeds because every enumerator handed out here is the private
			// Enumerator, which also implements IEnumerator.
			return (IEnumerator)GetEnumerator();
		}

		/// <summary>
		/// Its only job is to pick the protected constructor that leaves the array unallocated.
		/// </summary>
		protected enum Tag
		{
            Default
		}
	}
}
