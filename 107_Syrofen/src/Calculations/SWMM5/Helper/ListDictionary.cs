/*
 * Maps each key to a list of values: Add appends to the key's list, and creates that list the
 * first time the key is used. Duplicate values are kept.
 */
using System.Collections.Generic;

namespace Syrofen.Calculations.SWMM5.Helper
{
    public class ListDictionary<TKey, TVal>
    {
        Dictionary<TKey, List<TVal>> _ListDictionary = new Dictionary<TKey, List<TVal>>();

        public void Add(TKey key, TVal val)
        {
            List<TVal> values = null;
            if (!_ListDictionary.ContainsKey(key))
            {
                values = new List<TVal>();
                _ListDictionary.Add(key, values);
            }
            else
            {
                values = this[key];
            }
            values.Add(val);
        }

        public bool ContainsKey(TKey key)
        {
            return _ListDictionary.ContainsKey(key);
        }

        /// <summary>
        /// Throws KeyNotFoundException for a key never added, and returns the stored list itself,
        /// so changes to it change the dictionary.
        /// </summary>
        public List<TVal> this[TKey key]
        {
            get
            {
                return _ListDictionary[key];
            }
        }

        /// <summary>
        /// Throws for an unknown key or for an index outside that key's list.
        /// </summary>
        public TVal this[TKey key, int index]
        {
            get
            {
                return _ListDictionary[key][index];
            }
        }
    }
}
