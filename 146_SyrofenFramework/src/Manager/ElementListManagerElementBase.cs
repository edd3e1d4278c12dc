/*
 * Holds what every list element shares: the id passed at construction and the manager that owns
 * the element. Anyone can read ID, only subclasses can change it, and each subclass defines Label.
 */
namespace Syrofen.Framework.Manager
{
    public abstract class ElementListManagerElementBase : IElementListManagerElement
    {
        public ElementListManagerElementBase(int id, IElementListManager manager)
        {
            m_manager = manager;
            m_id = id;
        }

        #region IElementListManagerElement Members

        public virtual int ID
        {
            get
            {
                return m_id;
            }
            protected set
            {
                m_id = value;
            }
        }

        #endregion

        #region IEditLabeled Members

        public abstract string Label
        {
            get;
            set;
        }

        #endregion

        protected IElementListManager Manager
        {
            get { return m_manager; }
        }

        protected IElementListManager m_manager;
        /// <summary>
        /// -1 is only the initializer value; the constructor always overwrites it with the id
        /// argument.
        /// </summary>
        private int m_id = - 1;
    }
}
