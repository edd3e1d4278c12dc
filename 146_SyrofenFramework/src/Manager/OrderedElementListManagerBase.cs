/*
 * Adds positional insertion to the list manager base. Insert places a new element at any index
 * from 0 to Count and shifts the later ones up; e.g. Insert(1) turns [A, B, C] into [A, new, B,
 * C], then InitializeNewElement runs on index 1.
 */
namespace Syrofen.Framework.Manager
{
    public abstract class OrderedElementListManagerBase : ElementListManagerBase, Syrofen.Support.Support.IOrderedListManager
    {
        public OrderedElementListManagerBase(int capacity)
            : base(capacity)
        {

        }
        #region IOrderedListManager Members

        public int Insert(int position)
        {
            IElementListManagerElement newElement = NewElement();
            //inserts the element at the end then moves it up an index.
            m_elementCollection.Add(null);
            // The shift overwrites the null placeholder appended above. When position equals the
            // old Count, the loop does nothing and the new element replaces the placeholder
            // itself.
            for (int i = m_elementCollection.Count - 1; i > position; i --)
            {
                m_elementCollection[i] = m_elementCollection[i - 1];
            }
            m_elementCollection[position] = newElement;
            InitializeNewElement(position);
            return position;
        }

        #endregion
    }
}
