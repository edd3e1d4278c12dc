/*
 * Element base for tree nodes. It keeps the parent passed at construction and lets any caller
 * replace it, while each subclass supplies its own Children collection. Changing Parent only sets
 * this field; it does not add the node to, or remove it from, any Children collection.
 */
namespace Syrofen.Framework.Manager
{
    public abstract class TreeElementListManagerElementBase : ElementListManagerElementBase, ITreeElementListManagerElement
    {
        public TreeElementListManagerElementBase(int id, 
                                                  IElementListManager manager,
                                                    IElementListManagerElement parent)
            : base(id, manager)
        {
            this.parent = parent;
        }

        #region ITreeElementListManagerElement Members

        private IElementListManagerElement parent;
        public virtual IElementListManagerElement Parent
        {
            get
            {
                return parent;
            }
            set
            {
                parent = value;
            }
        }

        public abstract ElementListManagerElementCollection Children();

        #endregion
    }
}
