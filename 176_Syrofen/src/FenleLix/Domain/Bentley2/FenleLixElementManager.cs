/*
 * Keeps elements keyed by their Label in one dictionary, so each label maps to at most one
 * element; subclasses reach the same dictionary through DataMap.
 */
using System;
using System.Collections.Generic;
using Syrofen.FenleLix.Domain.SEC;

namespace Syrofen.FenleLix.Domain.Bentley2
{
    public class FenleLixElementManager<T> where T: FenleLixElement
    {
        /// <summary>
        /// Throws KeyNotFoundException for a label that was never added.
        /// </summary>
        public T this[string label]
        {
            get
            {
                return _DataMap[label];
            }
        }

        /// <summary>
        /// A second element with a label already in use is silently ignored, so the first one added
        /// wins.
        /// </summary>
        public virtual void AddElement(T element)
        {
            if (!_DataMap.ContainsKey(element.Label))
            {
                _DataMap.Add(element.Label, element);
            }
        }

        public void AddRange(IEnumerable<T> elements)
        {
            foreach (T element in elements)
            {
                AddElement(element);
            }
        }

        /// <summary>
        /// Labels that are not present are skipped without error.
        /// </summary>
        public void RemoveElements(params T[] elements)
        {
            Array.ForEach(elements, (el) =>
                {
                    DataMap.Remove(el.Label);
                });
        }

        public Int32 Count
        {
            get
            {
                return _DataMap.Count;
            }
        }

        public Boolean ContainsElement(String label)
        {
            return _DataMap.ContainsKey(label);
        }


        /// <summary>
        /// Returns the dictionary's live value collection, which reflects later adds and removes.
        /// </summary>
        public ICollection<T> GetElements()
        {
            return _DataMap.Values;
        }


        protected Dictionary<String, T> DataMap
        {
            get { return _DataMap; }
        }

        Dictionary<String,T> _DataMap = new Dictionary<string,T>();
    }
}
