/*
 * Node kinds in a prototype tree; RootNode is pinned at 2, right after Folder 0 and Element 1.
 */
namespace Syrofen.Framework.EditorModel
{
    public enum PrototypeTreeNodeType
    {
        Folder,
        Element,
        RootNode = 2,
    };
}
