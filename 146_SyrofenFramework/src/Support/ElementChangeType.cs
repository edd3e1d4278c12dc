namespace Syrofen.Framework.Support
{
    /// <summary>
    /// Starts at 1, so 0 is not a change type.
    /// </summary>
    public enum ElementChangeType
    {
        ElementsModified = 1,
        ElementsAdded = 2,
        ElementsRemoved = 3,
        ElementsReset = 4,
        ElementsRestored = 5,
        Refresh = 6,
        Modified = ElementsModified, Added = ElementsAdded, Deleted = ElementsRemoved, Reset = ElementsReset, Refreshed = Refresh
    }
}
