namespace Syrofen.Framework.Adapting
{
    /// <summary>
    /// Kind of change reported through ItemsChangedEventHandler; ItemsReset means the whole list
    /// must be reloaded.
    /// </summary>
    public enum ItemChangeType
    {
        ItemsAdded,
        ItemsRemoved,
        ItemsModified,
        ItemsReset,

        // Other names the callers use for the members above.
        PositionChanged, Sort, ItemChangedNoAffect,
        ShowingNewInformation = 7,
        Value = 8,
    }
}
