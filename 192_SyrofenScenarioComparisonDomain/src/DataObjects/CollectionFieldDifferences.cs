/*
 * Groups lists of CollectionFieldDifference objects by field name and also keeps them in the order
 * the fields were added. Add creates an empty list, registers it in both the map and the ordered
 * list, and returns it for the caller to fill. The indexer and enumeration hand out that same list
 * object, so items added through any of them show up everywhere.
 */
using System.Collections.Generic;

namespace Syrofen.ScenarioComparison.Domain.DataObjects
{
    public class CollectionFieldDifferences
    {
        #region Private Data Members...
        private IDictionary<string, IList<CollectionFieldDifference>>
            diffsByFieldNameMap = new Dictionary<string, IList<CollectionFieldDifference>>();

        private IList<IList<CollectionFieldDifference>> diffsList =
            new List<IList<CollectionFieldDifference>>();
        #endregion

        public CollectionFieldDifferences()
        {
        }

        /// <summary>
        /// The map is updated first, so adding an existing field name throws an ArgumentException
        /// before the ordered list changes, and both collections stay the same length.
        /// </summary>
        public IList<CollectionFieldDifference> Add(string fieldName)
        {
            IList<CollectionFieldDifference> differences =
                new List<CollectionFieldDifference>();
            diffsByFieldNameMap.Add(fieldName, differences);
            diffsList.Add(differences);
            return differences;
        }

        public bool ContainsFieldName(string fieldName)
        {
            return diffsByFieldNameMap.ContainsKey(fieldName);
        }

        public IEnumerator<IList<CollectionFieldDifference>> GetEnumerator()
        {
            return diffsList.GetEnumerator();
        }

        public IList<CollectionFieldDifference> this[string fieldName]
        {
            get
            {
                // An unknown field name throws a KeyNotFoundException, so callers can check
                // ContainsFieldName first.
                return diffsByFieldNameMap[fieldName];
            }
        }

        public int FieldCount
        {
            get
            {
                return diffsByFieldNameMap.Count;
            }
        }
    }
}
