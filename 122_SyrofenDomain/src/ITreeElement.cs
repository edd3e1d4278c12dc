/*
 * Declares a labeled element in a parent-child tree; ITreeElement2 adds its depth and a descendant
 * test that reports the number of levels.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain
{
    public interface ITreeElement : IModelingElement, IEditLabeled
    {
        int ParentID { get; set; }
        ModelingElementCollection Children();
    }

    public interface ITreeElement2
    {
        int GetLevelInHierarchy();
        bool IsDescendantOf( ITreeElement treeElement, out int numberOfLevels );
    }
}
