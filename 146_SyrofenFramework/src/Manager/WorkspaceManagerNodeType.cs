/*
 * Node kinds in the workspace manager tree, numbered 0 to 4 in declared order.
 */
namespace Syrofen.Framework.Manager
{
    public enum WorkspaceManagerNodeType
    {
        Root,
        Folder,
        Workspace, Model, TopLevelFolder
    };
}
