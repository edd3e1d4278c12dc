/*
 * A growable array list of IDomainDataSet with typed members, plus IList members that cast object
 * arguments and forward to the typed ones. Items live in the first m_count slots of m_array. Add,
 * Insert and AddRange grow it through EnsureCapacity, which sets the Capacity property to a new
 * length. Every change to the contents increments m_version. An enumerator remembers the version
 * it started with, and MoveNext throws once the two differ.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Syrofen.Support.Support;

namespace Syrofen.Domain
{
	/// <summary>
	/// Typed, growable list of IDomainDataSet, in the form of the other typed collections of this namespace.
	/// </summary>
	[Serializable, DebuggerStepThrough()]
	public class DomainDataSetCollection : ICollection, IEnumerable, IList, ICloneable
	{
		private const int DEFAULT_CAPACITY = 16;
		private IDomainDataSet[] m_array;
		private int m_count;
		/// <summary>
		/// Not serialized, so a deserialized collection starts again at version 0.
		/// </summary>
		[NonSerialized()]
		private int m_version;

		/// <summary>
		/// foreach binds to the public GetEnumerator that returns this interface, so loops get a
		/// typed Current without a cast.
		/// </summary>
		public interface IDomainDataSetCollectionEnumerator
		{
			IDomainDataSet Current { get; }
			bool MoveNext();
			void Reset();
		}

		private class Enumerator : IEnumerator, IDomainDataSetCollectionEnumerator
		{
			private int m_index;
			private int m_version;
			private DomainDataSetCollection m_collection;

			internal Enumerator(DomainDataSetCollection tc)
			{
				m_collection = tc;
				// Starting at -1 makes the first MoveNext land on slot 0; reading Current before
				// that goes through the indexer's ValidateIndex and throws
				// ArgumentOutOfRangeException.
				m_index = -1;
				m_version = tc.m_version;
			}

			public IDomainDataSet Current => m_collection[m_index];

		    public bool MoveNext()
			{
				// Only MoveNext checks the version; Current and Reset do not, and Reset keeps the
				// old version, so a changed collection keeps failing here.
				if (m_version != m_collection.m_version)
				{
					throw new InvalidOperationException(TextManager.Current["hd.error.InvalidOperationExceptionCollectionWasModifiedEnumerationOperationMayNotExecute"]);
				}
				m_index++;
				return m_index < m_collection.Count;
			}

		    public void Reset()
		    {
		        m_index = -1;
		    }

		    object IEnumerator.Current => Current;
		}

		public DomainDataSetCollection()
		{
			m_array = new IDomainDataSet[DEFAULT_CAPACITY];
		}

		/// <summary>
		/// A capacity of 0 is accepted: the first Add finds Count equal to Length 0, and
		/// EnsureCapacity then grows the array to 16 slots.
		/// </summary>
		public DomainDataSetCollection(int capacity)
		{
			m_array = new IDomainDataSet[capacity];
		}

		public DomainDataSetCollection(DomainDataSetCollection c)
		{
			// AddRange then grows the array past this exact size: for 3 items, 0 + 3 >= 3 calls
			// EnsureCapacity(3), which doubles to 6; for 0 items the array becomes 16 slots.
			m_array = new IDomainDataSet[c.Count];
			AddRange(c);
		}

		public DomainDataSetCollection(IDomainDataSet[] a)
		{
			m_array = new IDomainDataSet[a.Length];
			AddRange(a);
		}

		public virtual int Count => m_count;

	    public virtual void CopyTo(IDomainDataSet[] array)
		{
			CopyTo(array, 0);
		}

		public virtual void CopyTo(IDomainDataSet[] array, int start)
		{
			// GetUpperBound(0) + 1 is the destination length; for example, length 10, start 4 and
			// 7 items gives 7 > 6, so it throws.
			if (m_count > array.GetUpperBound(0) + 1 - start)
			{
                throw new ArgumentException(TextManager.Current["hd.error.ArgumentExceptionDestinationArrayWasNotLongEnough"]);
            }
			Array.Copy(m_array, 0, array, start, m_count);
		}

		public virtual bool IsSynchronized => m_array.IsSynchronized;

	    public virtual object SyncRoot => this;

	    public virtual IDomainDataSet this[int index]
		{
			get
			{
				ValidateIndex(index);
				return m_array[index];
			}
			set
			{
				ValidateIndex(index);
				m_version++;
				m_array[index] = value;
			}
		}

		public virtual int Add(IDomainDataSet item)
		{
			if (m_count == m_array.Length)
			{
				EnsureCapacity(m_count + 1);
			}
			m_array[m_count] = item;
			m_version++;
			// The post-increment returns the index of the slot just filled.
			return m_count++;
		}

		public virtual void Clear()
		{
			m_version++;
			m_array = new IDomainDataSet[DEFAULT_CAPACITY];
			m_count = 0;
		}

		public virtual object Clone()
		{
			var newColl = new DomainDataSetCollection(m_count);
			// Only references are copied, so the clone and the original share the same data set
			// objects.
			Array.Copy(m_array, 0, newColl.m_array, 0, m_count);
			newColl.m_count = m_count;
			newColl.m_version = m_version;
			return newColl;
		}

		public virtual bool Contains(IDomainDataSet item)
		{
			for (int i = 0; i != m_count; ++i)
			{
				// Equals is called on each stored item, so these lookups need every slot below
				// Count to hold a non-null item.
				if (m_array[i].Equals(item))
				{
					return true;
				}
			}
			return false;
		}

		public virtual int IndexOf(IDomainDataSet item)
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

		public virtual void Insert(int index, IDomainDataSet item)
		{
			// Passing true lets index equal Count, which appends.
			ValidateIndex(index, true);
			if (m_count == m_array.Length)
			{
				EnsureCapacity(m_count + 1);
			}
			if (index < m_count)
			{
				// This shifts the tail right by one; for example, with 4 items and index 1, slots
				// 1..3 move to 2..4.
				Array.Copy(m_array, index, m_array, index + 1, m_count - index);
			}
			m_array[index] = item;
			m_count++;
			m_version++;
		}

		public virtual void Remove(IDomainDataSet item)
		{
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
				// This shifts the tail left over the removed slot; for example, with 4 items and
				// index 1, slots 2..3 move to 1..2.
				Array.Copy(m_array, index + 1, m_array, index, m_count - index);
			}
			var temp = new IDomainDataSet[1];
			// Copying from a fresh one-slot array nulls the vacated last slot, so the array no
			// longer holds the removed item.
			Array.Copy(temp, 0, m_array, m_count, 1);
			m_version++;
		}

		public virtual bool IsFixedSize => false;

	    public virtual bool IsReadOnly => false;

	    public virtual IDomainDataSetCollectionEnumerator GetEnumerator()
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
				// Clamping to Count means shrinking never drops items.
				if (value < m_count)
				{
					value = m_count;
				}
				if (value != m_array.Length)
				{
					if (value > 0)
					{
						var temp = new IDomainDataSet[value];
						Array.Copy(m_array, temp, m_count);
						m_array = temp;
					}
					else
					{
						// A capacity of 0 is turned into a fresh 16-slot array, so TrimToSize on
						// an empty list leaves 16 slots, not 0.
						m_array = new IDomainDataSet[DEFAULT_CAPACITY];
					}
				}
			}
		}

		public virtual int AddRange(DomainDataSetCollection x)
		{
			// Example: with 16 slots, 10 items and 8 more, 18 >= 16 calls EnsureCapacity(18),
			// which picks the larger of 32 and 18.
			if (m_count + x.Count >= m_array.Length)
			{
				EnsureCapacity(m_count + x.Count);
			}
			Array.Copy(x.m_array, 0, m_array, m_count, x.Count);
			m_count += x.Count;
			m_version++;
			return m_count;
		}

		public virtual int AddRange(IDomainDataSet[] x)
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
			Capacity = m_count;
		}

		private void ValidateIndex(int i)
		{
			ValidateIndex(i, false);
		}

		private void ValidateIndex(int i, bool allowEqualEnd)
		{
			int max = (allowEqualEnd) ? (m_count) : (m_count - 1);
			if (i < 0 || i > max)
			{
                throw new ArgumentOutOfRangeException(TextManager.Current["hd.error.ArgumentOutOfRangeExceptionIndexWasOutOfRangeMustBeNonNegativeAndLessThanSizeOfCollection"], i, TextManager.Current["hd.error.ArgumentOutOfRangeExceptionSpecifiedArgumentWasOutOfRangeOfValidValues"]);
            }
		}

		private void EnsureCapacity(int min)
		{
			// A zero-length array comes only from the capacity or array constructors given 0.
			int newCapacity = ((m_array.Length == 0) ? DEFAULT_CAPACITY : m_array.Length * 2);
			if (newCapacity < min)
			{
				newCapacity = min;
			}
			Capacity = newCapacity;
		}

		void ICollection.CopyTo(Array array, int start)
		{
			// The cast throws InvalidCastException unless the array is an IDomainDataSet[].
			CopyTo((IDomainDataSet[])array, start);
		}

		object IList.this[int i]
		{
			get
			{
				return (this[i]);
			}
			set
			{
				this[i] = (IDomainDataSet)value;
			}
		}

		int IList.Add(object x)
		{
			return Add((IDomainDataSet)x);
		}

		bool IList.Contains(object x)
		{
			return Contains((IDomainDataSet)x);
		}

		int IList.IndexOf(object x)
		{
			return IndexOf((IDomainDataSet)x);
		}

		void IList.Insert(int pos, object x)
		{
			Insert(pos, (IDomainDataSet)x);
		}

		void IList.Remove(object x)
		{
			Remove((IDomainDataSet)x);
		}

		void IList.RemoveAt(int pos)
		{
			RemoveAt(pos);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			// The cast holds because Enumerator implements both IEnumerator and the typed
			// interface.
			return (IEnumerator)GetEnumerator();
		}
	}
}
