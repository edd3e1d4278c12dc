/*
 * Base for managers that keep their elements in an ElementListManagerElementCollection and let
 * subclasses decide how elements are made and set up. Add asks NewElement for an object, appends
 * it, then passes its index to InitializeNewElement; Delete and ElementAt work by index on the
 * same collection. A counter, set by SetNextID or InitializeNextID and handed out by GetNextID,
 * gives subclasses a source of element ids.
 */
using System;

namespace Syrofen.Framework.Manager
{
    public abstract class ElementListManagerBase : IElementListManager
    {
        /// <summary>
        /// Capacity only sizes the initial backing array. InitializeSupportedFields is a virtual
        /// call made from this constructor, so it runs before the derived constructor's body, and
        /// fields a subclass assigns there are not yet set. m_supportedFields already exists,
        /// because field initializers run before the constructor body.
        /// </summary>
        public ElementListManagerBase(int capacity)
        {
            m_elementCollection = new ElementListManagerElementCollection(capacity);
            InitializeSupportedFields();
        }

        protected ElementListManagerElementCollection m_elementCollection;

        #region IElementListManager Members

        public int Count
        {
            get { return m_elementCollection.Count; }
        }

        public virtual int Add()
        {
            // The element is appended before InitializeNewElement runs, so the initializer can
            // reach it at index Count - 1, which is also the value returned.
            IElementListManagerElement newElement = NewElement();
            m_elementCollection.Add(newElement);
            InitializeNewElement(Count - 1);
            return Count - 1;
        }

        public void Delete(int index)
        {
            // Later elements shift down one place; an index outside 0..Count-1 throws
            // ArgumentOutOfRangeException.
            m_elementCollection.RemoveAt(index);
        }

        public ElementListManagerElementCollection Elements()
        {
            return m_elementCollection;
        }

        #endregion //IElementListManager Members

        #region Implements IListManager

        protected Syrofen.Support.Support.FieldCollection m_supportedFields = new Syrofen.Support.Support.FieldCollection();
        
        public virtual Syrofen.Support.Support.FieldCollection SupportedFields()
        {
            return m_supportedFields;
        }

        #endregion

        #region IListManager element accessor

        public IElementListManagerElement ElementAt(int position)
        {
            // -1 is accepted as "no element" and yields null; any other out-of-range position
            // throws from the collection indexer.
            if(position == -1)
            {
                return null;
            }
            return Elements()[position];
        }

        #endregion

        #region ID management methods

        private int m_nextID;

        /// <summary>
        /// Gets the next id. This will increment the nextId.
        /// </summary>
        /// <returns>The new Id</returns>
        protected int GetNextID()
        {
            return GetNextID(false);
        }

        /// <summary>
        /// Gets the next id.
        /// </summary>
        /// <param name="suppressIncrement">if set to <c>true</c> [suppress increment].</param>
        /// <returns>The new Id</returns>
        protected int GetNextID(bool suppressIncrement)
        {
            // Post-increment: with m_nextID at 5 the call returns 5 and leaves 6; with
            // suppressIncrement it returns 5 and leaves 5.
            if (suppressIncrement)
                return m_nextID;
            else
                return m_nextID ++;
        }

        /// <summary>
        /// Sets the next id.
        /// </summary>
        /// <param name="id">The id.</param>
        protected void SetNextID(int id)
        {
            m_nextID = id;
        }

        /// <summary>
        /// Sets the counter to one more than the largest element ID, never below 0; IDs 3, 7 and 1
        /// give 8, and an empty list gives 0.
        /// </summary>
        protected virtual void InitializeNextID()
        {
            int maxId = 0;
            for (int i = 0; i < Count; i ++)
            {
                maxId = Math.Max(maxId, this.ElementAt(i).ID  + 1);
            }
            SetNextID(maxId);
        }

        #endregion
        protected abstract void InitializeSupportedFields();
        protected abstract IElementListManagerElement NewElement();
        protected abstract void InitializeNewElement(int position);
    }
}
