/*
 * Wraps a Dictionary<int, double>. The object-taking IDictionary members unbox their arguments and
 * forward to the typed int and double members. A private Enumerator walks the dictionary for
 * GetEnumerator.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Syrofen.Support.Support
{
	/// <summary>
	/// Hashtable from an int ID to a double. Reading a missing ID gives NaN. Keys, Values, CopyTo
	/// and Clear go through the virtual members, so they also serve derived tables that keep their
	/// entries elsewhere (ChunkyHmIDToDoubleHashtable).
	/// </summary>
	[Serializable]
	public class HmIDToDoubleHashtable : IHmIDToDoubleDictionary, ICloneable
	{
		private readonly Dictionary<int, double> m_table;

		public HmIDToDoubleHashtable() : this(0)
		{
		}

		public HmIDToDoubleHashtable(int capacity)
		{
			// Negative capacities are clamped to 0.
			m_table = new Dictionary<int, double>(Math.Max(capacity, 0));
		}

		public virtual void Add(int key, double value)
		{
			// Throws ArgumentException for a key that is already present, whereas the indexer
			// setter overwrites it.
			m_table.Add(key, value);
		}

		public virtual void Add(object key, object value)
		{
			// The unboxing casts need the exact boxed types. A boxed int value such as 2 throws
			// InvalidCastException at (double), so pass 2.0.
			Add((int)key, (double)value);
		}

		public bool Contains(int key)
		{
			return ContainsKey(key);
		}

		public bool Contains(object key)
		{
			return ContainsKey(key);
		}

		public virtual bool ContainsKey(int key)
		{
			return m_table.ContainsKey(key);
		}

		public virtual bool ContainsKey(object key)
		{
			// Gives false for a non-int key rather than throwing. The object indexer and
			// Remove(object) cast their key and do throw.
			return key is int && ContainsKey((int)key);
		}

		public virtual bool ContainsValue(double value)
		{
			return m_table.ContainsValue(value);
		}

		public virtual double this[int key]
		{
			get
			{
				double value;
				// A stored NaN and a missing key both read as NaN; use ContainsKey to tell them
				// apart.
				return m_table.TryGetValue(key, out value) ? value : double.NaN;
			}
			set { m_table[key] = value; }
		}

		public virtual object this[object key]
		{
			get { return this[(int)key]; }
			set { this[(int)key] = (double)value; }
		}

		public virtual void Remove(int key)
		{
			// Removing a missing key does nothing.
			m_table.Remove(key);
		}

		public virtual void Remove(object key)
		{
			Remove((int)key);
		}

		public virtual int Count
		{
			get { return m_table.Count; }
		}

		public virtual IHmIDToDoubleDictionaryEnumerator GetEnumerator()
		{
			return new Enumerator(m_table);
		}

		IDictionaryEnumerator IDictionary.GetEnumerator()
		{
			return GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public virtual object Clone()
		{
			// Reads this instance's own dictionary directly, not through the virtual members, and
			// always produces a plain HmIDToDoubleHashtable.
			HmIDToDoubleHashtable clone = new HmIDToDoubleHashtable(m_table.Count);
			foreach (KeyValuePair<int, double> pair in m_table)
				clone.m_table.Add(pair.Key, pair.Value);
			return clone;
		}

		public ICollection Keys
		{
			get
			{
				ArrayList keys = new ArrayList(Count);
				IHmIDToDoubleDictionaryEnumerator e = GetEnumerator();
				while (e.MoveNext())
					keys.Add(e.Int32Key);
				return keys;
			}
		}

		public ICollection Values
		{
			get
			{
				ArrayList values = new ArrayList(Count);
				IHmIDToDoubleDictionaryEnumerator e = GetEnumerator();
				while (e.MoveNext())
					values.Add(e.Value);
				return values;
			}
		}

		public void Clear()
		{
			// Keys returns a snapshot ArrayList, so the removals inside the loop do not disturb
			// the enumeration.
			foreach (int key in Keys)
				Remove(key);
		}

		public void CopyTo(Array array, int index)
		{
			IHmIDToDoubleDictionaryEnumerator e = GetEnumerator();
			while (e.MoveNext())
				array.SetValue(e.Entry, index++);
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public bool IsFixedSize
		{
			get { return false; }
		}

		public bool IsSynchronized
		{
			get { return false; }
		}

		public object SyncRoot
		{
			get { return this; }
		}

		[Serializable]
		private class Enumerator : IHmIDToDoubleDictionaryEnumerator
		{
			private readonly Dictionary<int, double> m_table;
			/// <summary>
			/// This field is not readonly because Dictionary's enumerator is a struct. With a
			/// readonly field, each MoveNext would advance a copy, and the enumeration would never
			/// move.
			/// </summary>
			private Dictionary<int, double>.Enumerator m_enumerator;

			internal Enumerator(Dictionary<int, double> table)
			{
				m_table = table;
				m_enumerator = table.GetEnumerator();
			}

			public int Int32Key
			{
				get { return m_enumerator.Current.Key; }
			}

			public object Key
			{
				get { return m_enumerator.Current.Key; }
			}

			public double DoubleValue
			{
				get { return m_enumerator.Current.Value; }
			}

			public object Value
			{
				get { return m_enumerator.Current.Value; }
			}

			public DictionaryEntry Entry
			{
				get { return new DictionaryEntry(m_enumerator.Current.Key, m_enumerator.Current.Value); }
			}

			public object Current
			{
				get { return Entry; }
			}

			public bool MoveNext()
			{
				return m_enumerator.MoveNext();
			}

			public void Reset()
			{
				// Restarts by taking a fresh enumerator from the same table.
				m_enumerator = m_table.GetEnumerator();
			}
		}
	}
}
