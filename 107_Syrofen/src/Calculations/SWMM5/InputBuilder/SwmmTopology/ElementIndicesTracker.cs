/*
 * Keeps one ordered list of element IDs for each element category, so an element's position in its
 * list serves as its index. Every category gets its own ElementTracker, created with the owning
 * object and exposed through a read-only property. Callers append entries in the order the
 * elements are written out. They call AddPlaceHolder where a slot must be taken without a real ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology
{
    /// <summary>
    /// This class tracks the element index of each element type.
    /// It keeps a list for every element type, with place holders
    /// for elements that are not supported, so that the indexes
    /// match those of the engine.
    /// </summary>
    public class ElementIndicesTracker
    {
        public ElementTracker Junctions { get { return _JunctionTracker; } }
        public ElementTracker Outfalls { get { return _OutfallTracker; } }
        public ElementTracker StorageUnits { get { return _StorageTracker; } }
        public ElementTracker Dividers { get { return _DividerTracker; } }
        public ElementTracker Conduits { get { return _ConduitTracker; } }
        public ElementTracker Orifices { get { return _OrificeTracker; } }
        public ElementTracker Weirs { get { return _WeirTracker; } }
        public ElementTracker OutletLinks { get { return _OutletLinkTracker; } }
        public ElementTracker Catchments { get { return _CatchmentTracker; } }

        ElementTracker _JunctionTracker = new ElementTracker();
        ElementTracker _OutfallTracker = new ElementTracker();
        ElementTracker _StorageTracker = new ElementTracker();
        ElementTracker _DividerTracker = new ElementTracker();
        ElementTracker _ConduitTracker = new ElementTracker();
        ElementTracker _OrificeTracker = new ElementTracker();
        ElementTracker _OutletLinkTracker = new ElementTracker();
        ElementTracker _WeirTracker = new ElementTracker();
        ElementTracker _CatchmentTracker = new ElementTracker();
    }

    public class ElementTracker : ICollection<int>
    {
        /// <summary>
        /// Stored in place of an ID, so the slot still counts toward Count and shifts later
        /// positions; a real ID of -1 could not be told apart from a placeholder, for example by
        /// Contains.
        /// </summary>
        public const int PLACE_HOLDER_VALUE = -1;


        /// <summary>
        /// Has the same effect as Add: the new entry's index is Count before the call, and
        /// duplicates are kept. For example, AddElement(12), then AddPlaceHolder(), then
        /// AddElement(40) gives [12, -1, 40], so 40 has index 2.
        /// </summary>
        public void AddElement(int id)
        {
            _ElementIDs.Add(id);
        }

        public void AddPlaceHolder()
        {
            _ElementIDs.Add(PLACE_HOLDER_VALUE);
        }

        #region ICollection<int> Members

        public void Add(int item)
        {
            _ElementIDs.Add(item);
        }

        public void Clear()
        {
            _ElementIDs.Clear();
        }

        public bool Contains(int item)
        {
            return _ElementIDs.Contains(item);
        }

        public void CopyTo(int[] array, int arrayIndex)
        {
            _ElementIDs.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _ElementIDs.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Removes only the first matching entry and moves every later entry down one place, which
        /// changes their indexes; Remove(-1) drops one placeholder.
        /// </summary>
        public bool Remove(int item)
        {
            return _ElementIDs.Remove(item);
        }
        #endregion 

        #region IEnumerable<int> Members

        public IEnumerator<int> GetEnumerator()
        {
            return _ElementIDs.GetEnumerator();
        }
        #endregion
        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        /// <summary>
        /// List order is what carries meaning here, because an entry's position is its element
        /// index.
        /// </summary>
        List<int> _ElementIDs = new List<int>();
    }
}
