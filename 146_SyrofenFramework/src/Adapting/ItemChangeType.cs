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
        // Changes the logical-control editors (217) raise or tell apart: several items at once, a collection
        // reloaded, items about to go and a new item.
        MultipleItem = 265, RefreshCollection = 266, Deleting = 267, AddNew = 268,
        // The rows of a collection are to be read again after a bulk recompute (217's unit demand collection).
        FilterChanged = 269,
        // The rows were sorted and filtered again (204's headloss report tables).
        FilterSortChanged = 20470,
        // A change that names no items and carries no data (202's Chicago storm form leaves its graph as it is).
        Empty = 20471,
        // A child of the listed items changed and the whole table is read again (202's multiple-elements editor model).
        ChildItemChanged = 20472,
    }
}
