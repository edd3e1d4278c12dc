/*
 * Stores each member as a Hashtable key with a null value, so membership follows each object's
 * Equals and GetHashCode.
 */
using System;
using System.Collections;

namespace Syrofen.Support.Support
{
	/// <summary>
	/// A set of objects kept in a hashtable; Add and Remove tell whether the set changed.
	/// </summary>
	public class Hashset : ISet
	{
		private readonly Hashtable m_table;

		public Hashset()
		{
			m_table = new Hashtable();
		}

		public Hashset(int capacity)
		{
			// A negative capacity is clamped to 0 instead of throwing.
			m_table = new Hashtable(Math.Max(capacity, 0));
		}

		public bool Add(object aobject)
		{
			// Hashtable rejects null keys, so adding null throws ArgumentNullException here.
			if (m_table.ContainsKey(aobject))
				return false;
			m_table.Add(aobject, null);
			return true;
		}

		public bool AddAll(ICollection aicollection)
		{
			bool changed = false;
			// |= does not short-circuit, so every item is added even after an earlier one has
			// already changed the set.
			foreach (object item in aicollection)
				changed |= Add(item);
			return changed;
		}

		public void Clear()
		{
			m_table.Clear();
		}

		public bool Contains(object aobject)
		{
			return m_table.ContainsKey(aobject);
		}

		public bool Remove(object aobject)
		{
			if (!m_table.ContainsKey(aobject))
				return false;
			m_table.Remove(aobject);
			return true;
		}

		public bool RemoveAll(ICollection aicollection)
		{
			bool changed = false;
			foreach (object item in aicollection)
				changed |= Remove(item);
			return changed;
		}

		public int Count
		{
			get { return m_table.Count; }
		}

		public bool IsSynchronized
		{
			get { return false; }
		}

		public object SyncRoot
		{
			get { return this; }
		}

		public void CopyTo(Array array, int index)
		{
			m_table.Keys.CopyTo(array, index);
		}

		public IEnumerator GetEnumerator()
		{
			// Yields members in the hashtable's order, not in insertion order.
			return m_table.Keys.GetEnumerator();
		}
	}
}
