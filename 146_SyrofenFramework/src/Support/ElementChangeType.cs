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
        // Other names the mapping part (173) uses.
        ChangeRename = 7,
        // Other names the mapping part (173) uses.
        HighlightColor = 8, FillPatternColor = 9,
        ExtAppPropertiesChanged = 10,
        PropertiesChanged = 11,
        // The notification after a change has been applied, which the logical-control editors (217) wait for on
        // element types other than their own; no channel here raises it.
        Post = 268,
        // Elements brought up to date from outside an editor (217's logical controls editor listens for it).
        ElementsUpdated = 269,
        // Scenarios were added or deleted (217's SCADA simulator reloads its baseline scenario choices on it).
        StructureReplace = 21710,
    }
}
