/*
 * Node kinds in a named views tree: root, view and folder.
 */
namespace Syrofen.Framework.Manager
{
    public enum NamedViewNodeType
    {
        Root,
        View,
        Folder
    };
}
