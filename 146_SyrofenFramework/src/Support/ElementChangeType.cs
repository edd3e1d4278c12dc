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
        Modified = ElementsModified, Added = ElementsAdded, Deleted = ElementsRemoved, Reset = ElementsReset, Refreshed = Refresh,
        // Other names the mapping part (173) uses.
        Delete = ElementsRemoved, Element_Deleted = ElementsRemoved, New = ElementsAdded, Change = ElementsModified, Update = ElementsModified, Undelete = ElementsRestored, ChangeDomainElementReferences = ElementsReset, ChangeRename = 7,
        // Other names the mapping part (173) uses.
        Attributes = ElementsModified, Removed = ElementsRemoved, Topology = ElementsReset, HighlightColor = 8, FillPatternColor = 9,
        // Other names the mapping part's Support folder (173) uses.
        Create = ElementsAdded, Modify = ElementsModified,
        // Other names the hydraulic calculator's forms (067) use.
        ElementModify = ElementsModified, UpdateElementsEventHandled = ElementsModified,
        // Other names the drawing domain (142) uses.
        Synchronize = Refresh,
        ExtAppPropertiesChanged = 10,
        PropertiesChanged = 11,
    }
}
