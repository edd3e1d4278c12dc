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
        PendingInventory = 4,
    }
}
