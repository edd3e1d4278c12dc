/*
 * Pairs an element type id with a collection of ids, both fixed at construction; the collection is
 * stored as passed, so the caller's later changes to it show through Ids.
 */
using Syrofen.Support.Support;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// The ids of one element type within a selection.
    /// </summary>
    public class SelectionSetItem
    {
        public SelectionSetItem(int elementTypeId, HmIDCollection ids)
        {
            m_elementTypeId = elementTypeId;
            m_ids = ids;
        }

        public int ElementTypeId
        {
            get { return m_elementTypeId; }
        }

        public HmIDCollection Ids
        {
            get { return m_ids; }
        }

        private int m_elementTypeId;
        private HmIDCollection m_ids;
    }
}
