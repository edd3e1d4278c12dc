/*
 * Element list manager base for tree-shaped lists; each subclass decides which elements
 * BaseElements returns as the top level.
 */
namespace Syrofen.Framework.Manager
{
    public abstract class TreeElementListManagerBase : ElementListManagerBase, ITreeElementListManager
    {
        public TreeElementListManagerBase(int capacity)
            : base(capacity)
        {

        }
        public abstract ElementListManagerElementCollection BaseElements();
    }
}
