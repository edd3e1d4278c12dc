namespace Syrofen.Framework.Manager
{
    /// <summary>
    /// Workspace is 0, so an unset WorkspaceType reads as Workspace, not Folder.
    /// </summary>
    public enum WorkspaceType
    {
        Workspace,
        Folder,
        // Other names the mapping part (173) uses.
        View = Workspace,
        // Other names the mapping part's Support folder (173) uses: a workspace, and the folder that holds no tooltips of its own.
        BaseWorkspace = Workspace, Global = Folder
    };
}
