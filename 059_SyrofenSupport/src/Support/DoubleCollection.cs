using System;
using System.Collections;
using System.Diagnostics;
namespace Syrofen.Support.Support
{
	/// <summary>
	/// A growable double array, the double counterpart of Int32Collection.
	/// </summary>
	[Serializable]
	[DebuggerDisplay("Count = {Count}")]
	public class DoubleCollection : ICollection, IList, ICloneable
	{
		private const		int DEFAULT_CAPACITY = 16;
		private				double[] m_array;
		/// <summary>
		/// The number of live items. Slots from m_count to the end of the array are spare and hold
		/// 0.0.
		/// </summary>
		private				int m_count;

		//--------------------------------------------------

		public DoubleCollection()
		{
			m_array = new double[DEFAULT_CAPACITY];
		}

		public DoubleCollection(int capacity)
		{
			// A capacity of 0 is allowed, because EnsureCapacity grows an empty array to 16 on the
			// first Add.
			m_array = new double[capacity];
		}

		public DoubleCollection(DoubleCollection c)
		{
			// The array is sized exactly to the source. An empty source therefore gives a
			// zero-length array, which the first Add grows to 16.
			m_array = new double[c.Count];
			AddRange(c);
		}

		public DoubleCollection(double[] a)
		{
			m_array = new double[a.Length];
			AddRange(a);
		}

		public int Count
		{
			get
			{
				return m_count;
			}
		}

		public void CopyTo(double[] array, int start)
		{
			// GetUpperBound(0) + 1 - start is the room left after start. With a 10-slot array,
			// start 4 and 7 items, 7 > 6, so the call throws.
			if (m_count > array.GetUpperBound(0) + 1 - start)
				throw new ArgumentException(TextManager.Current["supportExceptionDestinationArray_NotLongEnough"]);

			System.Array.Copy(m_array, 0, array, start, m_count);
		}

		//--------------------------------------------------

		public double this[int index]
		{
			get
			{
				ValidateIndex(index, false);
				return m_array[index];
			}

			set
			{
				ValidateIndex(index, false);
				m_array[index] = value;
			}
		}

		//--------------------------------------------------

		public int Add(double item)
		{
			if (m_count == m_array.Length)
				EnsureCapacity(m_count + 1);
			m_array[m_count] = item;
			// Returns the index the item was stored at, then bumps the count.
			return m_count ++;
		}

		public void Clear()
		{
			// Replaces the array rather than zeroing it, so a cleared collection starts again at
			// capacity 16.
			m_array = new double[DEFAULT_CAPACITY];
			m_count = 0;
		}

		public object Clone()
		{
			return new DoubleCollection(this);
		}

		public bool Contains(double item)
		{
			return IndexOf(item) >= 0;
		}

		public int IndexOf(double item)
		{
			// Uses double.Equals rather than ==, so searching for NaN finds a stored NaN, which ==
			// would never match.
			for (int i = 0; i != m_count; i ++)
				if (m_array[i].Equals(item))
					return i;
			return -1;
		}

		public void Insert(int index, double item)
		{
			// Index Count is allowed, so inserting at the end acts as an append.
			ValidateIndex(index, true);
			if (m_count == m_array.Length)
				EnsureCapacity(m_count + 1);
			// Shifts the tail right by one slot to make room. When index equals Count, nothing
			// moves.
			if (index < m_count)
				System.Array.Copy(m_array, index, m_array, index + 1, m_count - index);
			m_array[index] = item;
			m_count ++;
		}

		public void Remove(double item)
		{
			int index = IndexOf(item);
			if (index < 0)
				throw new ArgumentException(TextManager.Current["supportExceptionCannotRemoveSpecifiedItem_NotFoundInCollection"]);
			RemoveAt(index);
		}

		public void RemoveAt(int index)
		{
			ValidateIndex(index, false);
			m_count --;
			if (index < m_count)
				System.Array.Copy(m_array, index + 1, m_array, index, m_count - index);
			// Zeroes the vacated last slot so that spare slots stay 0.0.
			m_array[m_count] = 0.0;
		}

		//--------------------------------------------------

		public int AddRange(DoubleCollection x)
		{
			// Grows only when needed. The target is the exact total, and EnsureCapacity raises it
			// to double the old size when that is larger.
			if (m_count + x.Count >= m_array.Length)
				EnsureCapacity(m_count + x.Count);
			System.Array.Copy(x.m_array, 0, m_array, m_count, x.Count);
			m_count += x.Count;
			return m_count;
		}

		public int AddRange(double[] x)
		{
			if (m_count + x.Length >= m_array.Length)
				EnsureCapacity(m_count + x.Length);
			System.Array.Copy(x, 0, m_array, m_count, x.Length);
			m_count += x.Length;
			return m_count;
		}

		/// <summary>
		/// Adds count copies of item.
		/// </summary>
		public int AddRange(double item, int count)
		{
			if (m_count + count >= m_array.Length)
				EnsureCapacity(m_count + count);
			// For example, AddRange(0.0, 3) on 2 items writes slots 2 to 4 and returns 5.
			for (int i = 0; i < count; ++i)
				m_array[m_count + i] = item;
			m_count += count;
			return m_count;
		}

		public double[] ToArray()
		{
			double[] array = new double[m_count];
			System.Array.Copy(m_array, 0, array, 0, m_count);
			return array;
		}

		public IEnumerator GetEnumerator()
		{
			// Enumerates a copy made by ToArray, so changing the collection inside a foreach
			// neither throws nor shows up in the loop.
			return ToArray().GetEnumerator();
		}

		//--------------------------------------------------

		private void ValidateIndex(int i, bool allowEqualEnd)
		{
			// With 3 items, reads, writes and RemoveAt accept 0 to 2, while Insert passes true and
			// accepts 0 to 3.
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
			// Doubles the capacity, or starts at 16 from empty; the exact need wins if larger.
			int newCapacity = (m_array.Length == 0) ? DEFAULT_CAPACITY : m_array.Length * 2;
			if (newCapacity < min)
				newCapacity = min;

			double[] temp = new double[newCapacity];
			// Copies only the live items; the rest of the new array starts at 0.0.
			System.Array.Copy(m_array, temp, m_count);
			m_array = temp;
		}

		//--------------------------------------------------

		#region Implementation (ICollection, IList)

		bool ICollection.IsSynchronized
		{
			get
			{
				return false;
			}
		}

		object ICollection.SyncRoot
		{
			get
			{
				return this;
			}
		}

		void ICollection.CopyTo(Array array, int start)
		{
			// The cast throws InvalidCastException for any array that is not a double[].
			CopyTo((double[])array, start);
		}

		bool IList.IsFixedSize
		{
			get
			{
				return false;
			}
		}

		bool IList.IsReadOnly
		{
			get
			{
				return false;
			}
		}

		object IList.this[int i]
		{
			get
			{
				return this[i];
			}
			set
			{
				this[i] = Convert.ToDouble(value);
			}
		}

		int IList.Add(object x)
		{
			return Add(Convert.ToDouble(x));
		}

		bool IList.Contains(object x)
		{
			return Contains(Convert.ToDouble(x));
		}

		int IList.IndexOf(object x)
		{
			return IndexOf(Convert.ToDouble(x));
		}

		void IList.Insert(int pos, object x)
		{
			Insert(pos, Convert.ToDouble(x));
		}

		void IList.Remove(object x)
		{
			Remove(Convert.ToDouble(x));
		}

		#endregion
	}
}
