/*
 * Static sink for one bulk load at a time. The caller sets it up with either an ID collection or a
 * set of dictionaries, feeds each row through AddRecord, then calls Uninitialize. All state lives
 * in static fields, so two loads cannot overlap.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DaoInterop
{
	class DaoBulkLoadLibrary
	{
		private static Syrofen.Support.Support.IHmIDToObjectDictionary[] m_objDictionaries = null;
		private static Syrofen.Support.Support.IHmIDToDoubleDictionary[] m_dblDictionaries = null;
		private static Syrofen.Support.Support.HmIDCollection m_ids = null;
		private static bool[] m_blnIsDblDictionary = null;

		public static void Initialize(Syrofen.Support.Support.HmIDCollection ids)
		{
			m_ids = ids;
		}
		public static void Initialize(IDictionary[] dictionaries) 
		{
			m_objDictionaries = new Syrofen.Support.Support.IHmIDToObjectDictionary[dictionaries.Length];
			m_dblDictionaries = new Syrofen.Support.Support.IHmIDToDoubleDictionary[dictionaries.Length];
			m_blnIsDblDictionary = new bool[dictionaries.Length];
			for(int i = 0; i < dictionaries.Length; i++)
			{
				IHmIDToDoubleDictionary dblDictionary = dictionaries[i] as IHmIDToDoubleDictionary;
				if(dblDictionary != null)
				{
					m_dblDictionaries[i] = dblDictionary;
					m_blnIsDblDictionary[i] = true;
				}
				else
				{
					// A dictionary that implements neither the double nor the object interface
					// fails this cast with InvalidCastException.
					IHmIDToObjectDictionary objDictionary = (Syrofen.Support.Support.IHmIDToObjectDictionary) dictionaries[i];
					m_objDictionaries[i] = objDictionary;
					m_blnIsDblDictionary[i] = false;
				}
			}
		}
		/// <summary>
		/// Adds one record read by a bulk load: its ID (the first value) to the ID collection, or each
		/// later value to the dictionary at its position less one, under the ID. Null values are left out.
		/// </summary>
		public static void AddRecord(object[] values)
		{
			int id = Convert.ToInt32(values[0]);
			// ID mode wins: once m_ids is set, a row contributes only its ID, and any dictionaries
			// set up earlier are ignored until Uninitialize.
			if (m_ids != null)
			{
				m_ids.Add(id);
				return;
			}
			// Dictionary i pairs with value i+1. For example, values {7, 2.5, DBNull, "x"} with
			// three dictionaries sets dict0[7]=2.5, skips dict1 and sets dict2[7]="x". A short row
			// stops early. If neither Initialize overload has run, m_blnIsDblDictionary is null
			// and this line throws.
			for (int i = 0; i < m_blnIsDblDictionary.Length && i + 1 < values.Length; i++)
			{
				if (values[i + 1] is DBNull)
					continue;
				if (m_blnIsDblDictionary[i])
					m_dblDictionaries[i][id] = Convert.ToDouble(values[i + 1]);
				else
					m_objDictionaries[i][id] = values[i + 1];
			}
		}

		public static void Uninitialize()
		{
			// Clears both modes, so the next load starts with neither IDs nor dictionaries.
			m_ids = null;
			m_objDictionaries = null;
			m_dblDictionaries = null;

			m_blnIsDblDictionary=null;
		}

	}

}
