/*
 * Wraps a Dictionary<int, object>. The object-keyed IDictionary members unbox the key to int and
 * forward to the typed members. A private Enumerator walks the dictionary for GetEnumerator, Keys,
 * Values, CopyTo and Clear.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Syrofen.Support.Support
{
	/// <summary>
	/// Hashtable from an int ID to an object. Reading a missing ID gives null. Keys, Values, CopyTo
	/// and Clear go through the virtual members, so they also serve derived tables that keep their
	/// entries elsewhere (ChunkyHmIDToObjectHashtable).
	/// </summary>
	[Serializable]
	public class HmIDToObjectHashtable : IHmIDToObjectDictionary, ICloneable
	{
		private readonly Dictionary<int, object> m_table;

		public HmIDToObjectHashtable() : this(0)
		{
		}

		public HmIDToObjectHashtable(int capacity)
		{
			// Negative capacities are clamped to 0.
			m_table = new Dictionary<int, object>(Math.Max(capacity, 0));
		}

		public virtual void Add(int key, object value)
		{
			// Throws ArgumentException for a key that is already present, whereas the indexer
			// setter overwrites it. Null values are allowed.
			m_table.Add(key, value);
		}

		public virtual void Add(object key, object value)
		{
			Add((int)key, value);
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
			// Enums are accepted because a boxed enum with an int underlying type unboxes to int:
			// ElementIndex.eiAction checks key 55. An enum with another underlying type throws
			// InvalidCastException, and any other non-int key gives false.
			return (key is int || key is Enum) && ContainsKey((int)key);
		}

		public virtual bool ContainsValue(object value)
		{
			return m_table.ContainsValue(value);
		}

		public virtual object this[int key]
		{
			get
			{
				object value;
				// TryGetValue leaves value null on a miss, so a missing key and a stored null both
				// read as null.
				m_table.TryGetValue(key, out value);
				return value;
			}
			set { m_table[key] = value; }
		}

		public virtual object this[object key]
		{
			get { return this[(int)key]; }
			set { this[(int)key] = value; }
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

		public virtual IHmIDToObjectDictionaryEnumerator GetEnumerator()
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
			// Reads this instance's own dictionary directly and always produces a plain
			// HmIDToObjectHashtable. The value objects are shared with the copy, not cloned.
			HmIDToObjectHashtable clone = new HmIDToObjectHashtable(m_table.Count);
			foreach (KeyValuePair<int, object> pair in m_table)
				clone.m_table.Add(pair.Key, pair.Value);
			return clone;
		}

		public ICollection Keys
		{
			get
			{
				ArrayList keys = new ArrayList(Count);
				IHmIDToObjectDictionaryEnumerator e = GetEnumerator();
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
				IHmIDToObjectDictionaryEnumerator e = GetEnumerator();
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
			IHmIDToObjectDictionaryEnumerator e = GetEnumerator();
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
		private class Enumerator : IHmIDToObjectDictionaryEnumerator
		{
			private readonly Dictionary<int, object> m_table;
			/// <summary>
			/// This field is not readonly because Dictionary's enumerator is a struct, and a
			/// readonly field would make each MoveNext advance a copy.
			/// </summary>
			private Dictionary<int, object>.Enumerator m_enumerator;

			internal Enumerator(Dictionary<int, object> table)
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
