/*
 * Declares a list manager for tree elements that returns the base elements or the children of a
 * parent ID.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain
{
    public interface ITreeElementManager : IModelingElementManager, IListManager
    {
        ModelingElementCollection BaseElements();
        ModelingElementCollection ChildrenOfElement( int parentID );
    }
}
