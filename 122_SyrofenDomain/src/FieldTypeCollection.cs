/*
 * Keeps IFieldType items in a growable array, of which only the first m_count slots are in use.
 * Indexed access and changes go through ValidateIndex. Growth goes through EnsureCapacity and the
 * Capacity setter. Each change bumps m_version, which makes a live Enumerator throw on its next
 * MoveNext. The explicit IList and ICollection members cast their object arguments and forward to
 * the typed members.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Syrofen.Support.Support;

namespace Syrofen.Domain
{
	/// <summary>
	/// Typed, growable list of IFieldType, in the form of the other typed collections of this namespace.
	/// </summary>
	[Serializable, DebuggerStepThrough()]
	public class FieldTypeCollection : ICollection, IEnumerable, IList, ICloneable
	{
		/// <summary>
		/// Used as the first size when the array is empty, and as the size Clear and a Capacity of
		/// zero reset to.
		/// </summary>
		private const int DEFAULT_CAPACITY = 16;
		/// <summary>
		/// Only slots below m_count hold items; RemoveAt clears the slot it frees.
		/// </summary>
		private IFieldType[] m_array;
		private int m_count;
		/// <summary>
		/// Not serialized, so a deserialized collection starts counting versions again at 0.
		/// </summary>
		[NonSerialized()]
		private int m_version;

		/// <summary>
		/// Typed counterpart of IEnumerator, so the public GetEnumerator returns IFieldType items
		/// without a cast.
		/// </summary>
		public interface IFieldTypeCollectionEnumerator
		{
			IFieldType Current { get; }
			bool MoveNext();
			void Reset();
		}

		private class Enumerator : IEnumerator, IFieldTypeCollectionEnumerator
		{
			private int m_index;
			private int m_version;
			private FieldTypeCollection m_collection;

			internal Enumerator(FieldTypeCollection tc)
			{
				m_collection = tc;
				m_index = -1;
				// Snapshots the collection's version; MoveNext compares against it to detect
				// changes made since then.
				m_version = tc.m_version;
			}

			/// <summary>
			/// Goes through the indexer, so reading Current before the first MoveNext (index -1) or
			/// after the end throws ArgumentOutOfRangeException.
			/// </summary>
			public IFieldType Current => m_collection[m_index];

		    public bool MoveNext()
			{
				if (m_version != m_collection.m_version)
				{
					throw new InvalidOperationException(TextManager.Current["hd.error.InvalidOperationExceptionCollectionWasModifiedEnumerationOperationMayNotExecute"]);
				}
				m_index++;
				return m_index < m_collection.Count;
			}

		    /// <summary>
		    /// Sets the position back to before the first item but keeps the old version snapshot,
		    /// so a change made before Reset still fails the next MoveNext.
		    /// </summary>
		    public void Reset()
		    {
		        m_index = -1;
		    }

		    object IEnumerator.Current => Current;
		}

		public FieldTypeCollection()
		{
			m_array = new IFieldType[DEFAULT_CAPACITY];
		}

		public FieldTypeCollection(int capacity)
		{
			m_array = new IFieldType[capacity];
		}

		/// <summary>
		/// Sizes the array to exactly c.Count; AddRange then grows it, and an empty source ends
		/// with the default 16 slots (0 + 0 &gt;= 0 calls EnsureCapacity, which picks 16 for a
		/// zero-length array).
		/// </summary>
		public FieldTypeCollection(FieldTypeCollection c)
		{
			m_array = new IFieldType[c.Count];
			AddRange(c);
		}

		public FieldTypeCollection(IFieldType[] a)
		{
			m_array = new IFieldType[a.Length];
			AddRange(a);
		}

		public virtual int Count => m_count;

	    public virtual void CopyTo(IFieldType[] array)
		{
			CopyTo(array, 0);
		}

		public virtual void CopyTo(IFieldType[] array, int start)
		{
			// GetUpperBound(0) + 1 is the array length, so the room after start must fit m_count;
			// for example, 5 items into a length-6 array at start 2 throws (5 > 4).
			if (m_count > array.GetUpperBound(0) + 1 - start)
			{
                throw new ArgumentException(TextManager.Current["hd.error.ArgumentExceptionDestinationArrayWasNotLongEnough"]);
            }
			Array.Copy(m_array, 0, array, start, m_count);
		}

		/// <summary>
		/// Arrays report false here, so the collection is never marked synchronized.
		/// </summary>
		public virtual bool IsSynchronized => m_array.IsSynchronized;

	    public virtual object SyncRoot => this;

	    public virtual IFieldType this[int index]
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

		/// <summary>
		/// Returns the index the item landed at, which is the count before adding.
		/// </summary>
		public virtual int Add(IFieldType item)
		{
			if (m_count == m_array.Length)
			{
				// Doubles the length: a full 16-slot array becomes 32. A zero-length array becomes
				// 16.
				EnsureCapacity(m_count + 1);
			}
			m_array[m_count] = item;
			m_version++;
			return m_count++;
		}

		public virtual void Clear()
		{
			m_version++;
			m_array = new IFieldType[DEFAULT_CAPACITY];
			m_count = 0;
		}

		public virtual object Clone()
		{
			var newColl = new FieldTypeCollection(m_count);
			Array.Copy(m_array, 0, newColl.m_array, 0, m_count);
			newColl.m_count = m_count;
			newColl.m_version = m_version;
			return newColl;
		}

		public virtual bool Contains(IFieldType item)
		{
			for (int i = 0; i != m_count; ++i)
			{
				if (m_array[i].Equals(item))
				{
					return true;
				}
			}
			return false;
		}

		public virtual int IndexOf(IFieldType item)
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

		public virtual void Insert(int index, IFieldType item)
		{
			// Passing true allows index == m_count, which appends at the end.
			ValidateIndex(index, true);
			if (m_count == m_array.Length)
			{
				EnsureCapacity(m_count + 1);
			}
			if (index < m_count)
			{
				// Shifts the tail right by one slot; Array.Copy handles the overlapping source and
				// destination.
				Array.Copy(m_array, index, m_array, index + 1, m_count - index);
			}
			m_array[index] = item;
			m_count++;
			m_version++;
		}

		public virtual void Remove(IFieldType item)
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
				Array.Copy(m_array, index + 1, m_array, index, m_count - index);
			}
			// Copies a null from a one-slot array over the freed last slot, so the array no longer
			// references the removed item.
			var temp = new IFieldType[1];
			Array.Copy(temp, 0, m_array, m_count, 1);
			m_version++;
		}

		public virtual bool IsFixedSize => false;

	    public virtual bool IsReadOnly => false;

	    public virtual IFieldTypeCollectionEnumerator GetEnumerator()
		{
			return new Enumerator(this);
		}

		public virtual int Capacity
		{
			get
			{
				return m_array.Length;
			}
			// A value below m_count is raised to m_count, and a value of zero becomes 16. So
			// TrimToSize on an empty collection gives 16 slots, not 0.
			set
			{
				if (value < m_count)
				{
					value = m_count;
				}
				if (value != m_array.Length)
				{
					if (value > 0)
					{
						var temp = new IFieldType[value];
						Array.Copy(m_array, temp, m_count);
						m_array = temp;
					}
					else
					{
						m_array = new IFieldType[DEFAULT_CAPACITY];
					}
				}
			}
		}

		public virtual int AddRange(FieldTypeCollection x)
		{
			// Example: an empty 16-slot collection given 40 items doubles to 32, which is still
			// short, so EnsureCapacity uses 40.
			if (m_count + x.Count >= m_array.Length)
			{
				EnsureCapacity(m_count + x.Count);
			}
			Array.Copy(x.m_array, 0, m_array, m_count, x.Count);
			m_count += x.Count;
			m_version++;
			return m_count;
		}

		public virtual int AddRange(IFieldType[] x)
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
			// Valid indexes are 0 to m_count-1, or 0 to m_count when allowEqualEnd is set.
			int max = (allowEqualEnd) ? (m_count) : (m_count - 1);
			if (i < 0 || i > max)
			{
                throw new ArgumentOutOfRangeException(TextManager.Current["hd.error.ArgumentOutOfRangeExceptionIndexWasOutOfRangeMustBeNonNegativeAndLessThanSizeOfCollection"], i, TextManager.Current["hd.error.ArgumentOutOfRangeExceptionSpecifiedArgumentWasOutOfRangeOfValidValues"]);
            }
		}

		private void EnsureCapacity(int min)
		{
			int newCapacity = ((m_array.Length == 0) ? DEFAULT_CAPACITY : m_array.Length * 2);
			if (newCapacity < min)
			{
				newCapacity = min;
			}
			Capacity = newCapacity;
		}

		void ICollection.CopyTo(Array array, int start)
		{
			// Casts the Array, so any array that is not an IFieldType array throws
			// InvalidCastException.
			CopyTo((IFieldType[])array, start);
		}

		object IList.this[int i]
		{
			get
			{
				return (this[i]);
			}
			set
			{
				// A value that is not an IFieldType throws InvalidCastException before the typed
				// setter runs.
				this[i] = (IFieldType)value;
			}
		}

		int IList.Add(object x)
		{
			return Add((IFieldType)x);
		}

		bool IList.Contains(object x)
		{
			return Contains((IFieldType)x);
		}

		int IList.IndexOf(object x)
		{
			return IndexOf((IFieldType)x);
		}

		void IList.Insert(int pos, object x)
		{
			Insert(pos, (IFieldType)x);
		}

		void IList.Remove(object x)
		{
			Remove((IFieldType)x);
		}

		void IList.RemoveAt(int pos)
		{
			RemoveAt(pos);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return (IEnumerator)GetEnumerator();
		}
	}
}
