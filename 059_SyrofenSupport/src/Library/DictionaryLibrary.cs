/*
 * Factory methods that choose a dictionary implementation from the requested capacity. Below the
 * LargeObjectHeapItemsThreshold of the matching chunky type, they return the ordinary Dictionary
 * or hashtable. At or above it, they return the chunky variant. Callers get back only the
 * interface, so both choices look the same to them.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Support.Library
{
	/// <summary>
	/// This class is for Creation and Manipulation of .NET Generic Dictionaries, as well as other types of dictionaries.
	/// </summary>
	public sealed class DictionaryLibrary
	{
		#region Constructors

		private DictionaryLibrary()
		{}
		
		#endregion


		public static IDictionary<TKey, TValue> NewDictionary<TKey, TValue>(int capacity)
		{
			// A capacity exactly equal to the threshold takes the chunky branch, because the test
			// is strictly less-than.
			if (capacity < ChunkyDictionary<TKey, TValue>.LargeObjectHeapItemsThreshold)
				return new Dictionary<TKey, TValue>(capacity);

            return new ChunkyDictionary<TKey, TValue>(capacity);
		}

		public static IHmIDToDoubleDictionary NewHmIDToDoubleDictionary(int capacity)
		{
			if (capacity < ChunkyHmIDToDoubleHashtable.LargeObjectHeapItemsThreshold)
				return new HmIDToDoubleHashtable(capacity);

            return new ChunkyHmIDToDoubleHashtable(capacity);
		}

		public static IHmIDToObjectDictionary NewHmIDToObjectDictionary(int capacity)
		{
			if (capacity < ChunkyHmIDToObjectHashtable.LargeObjectHeapItemsThreshold)
				return new HmIDToObjectHashtable(capacity);

            return new ChunkyHmIDToObjectHashtable(capacity);
		}
	}
}
