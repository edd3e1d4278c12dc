namespace Syrofen.Framework.Manager
{
    /// <summary>
    /// Starts at 1, so default(WorkspaceManagerType) is 0 and does not name a member.
    /// </summary>
    public enum WorkspaceManagerType
    {
        Shared = 1,
        Project = 2,
        FactoryDefined = 3,
        // Other names the mapping part (173) uses.
        Predefined = FactoryDefined, PendingInventory = 4,
        // Other names the mapping part's Support folder (173) uses.
        ProjectWorkspace = Project, SharedWorkspace = Shared, PredefinedWorkspace = FactoryDefined
    }
}
