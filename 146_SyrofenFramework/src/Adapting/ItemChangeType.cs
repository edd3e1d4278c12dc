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
        Add = ItemsAdded, Delete = ItemsRemoved, Update = ItemsModified, UpdateItems = ItemsModified, AppendItems = ItemsAdded, RemveItems = ItemsRemoved, Reset = ItemsReset, Modified = ItemsModified, Created = ItemsAdded, Deleted = ItemsRemoved, Updated = ItemsModified, Changed = ItemsModified, Reload = ItemsReset, SelectedItemChanged, Added = ItemsAdded, Removed = ItemsRemoved, Structure = ItemsReset, ItemPropertiesUpdate = ItemsModified, ItemsTotalRefresh = ItemsReset, PositionChanged, ItemsRenamed, ItemChangedNoAffect, Order = ItemsRenamed, Default = ItemChangedNoAffect,
        // Other names the mapping part (173) uses.
        Localize = ItemsReset, FullRefresh = ItemsReset, Refresh = ItemsReset, ManagerChanged = ItemsReset, StructureChanged = ItemsReset, Replace = ItemsReset, Cleared = ItemsReset, Remove = ItemsRemoved, RemoveItems = ItemsRemoved, ItemAdded = ItemsAdded, Insert = ItemsAdded, ItemChanged = ItemsModified, AttributeChanged = ItemsModified, SourceItemChanged = ItemsModified,
        // Other names the mapping part (173) uses.
        ElementsUpdated = ItemsModified, ElementsRefreshed = ItemsReset,
        // Other names the hydraulic calculator's forms (067) use.
        Set = ItemsModified, Edit = ItemsModified, ItemsRefreshed = ItemsReset, DataValueChanged = ItemsModified, SortModeChanged = ItemsRenamed, Filter = ItemsReset, Deletion = ItemsRemoved, Count = ItemsAdded, Sort = ItemsRenamed,
        // Other names the custom report editor (223) uses: a property of the item was set.
        ItemSet = ItemsModified, Properties = ItemsModified,
        ShowingNewInformation = 7,
        Value = 8,
    }
}
