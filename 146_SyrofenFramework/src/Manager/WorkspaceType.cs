/*
 * A workspace tree entry is either a workspace or a folder.
 */
namespace Syrofen.Framework.Manager
{
    public enum WorkspaceType
    {
        Workspace,
        Folder,
    };
}
