using System;
using System.Collections;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// A selection as an ordered list of SelectionSetItems, one per element type.
    /// </summary>
    public class SelectionSetItemCollection : CollectionBase, ICloneable
    {
        public SelectionSetItem this[int index]
        {
            get { return (SelectionSetItem)List[index]; }
            set { List[index] = value; }
        }

        public int Add(SelectionSetItem item)
        {
            return List.Add(item);
        }

        public void Insert(int index, SelectionSetItem item)
        {
            List.Insert(index, item);
        }

        /// <summary>
        /// The number of ids over all items.
        /// </summary>
        public int CountIds()
        {
            int count = 0;
            foreach (SelectionSetItem item in List)
            {
                count += item.Ids.Count;
            }
            return count;
        }

        /// <summary>
        /// A new list of the same items; the items themselves are shared.
        /// </summary>
        public object Clone()
        {
            SelectionSetItemCollection clone = new SelectionSetItemCollection();
            foreach (SelectionSetItem item in List)
            {
                clone.Add(item);
            }
            return clone;
        }
    }
}
