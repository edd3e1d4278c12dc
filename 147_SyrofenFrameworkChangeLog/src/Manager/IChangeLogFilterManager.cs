namespace Syrofen.Framework.ChangeLog.Manager
{
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Manager;
    using Syrofen.Support.Support;

    /// <summary>
    /// Defines behavior of a manager for filter element lists.
    /// </summary>
    public interface IChangeLogFilterManager : IObjectListManager
    {
        /// <summary>
        /// Occurs when the manager lists have changed.
        /// </summary>
        event ItemsChangedEventHandler ItemsChanged;

        /// <summary>
        /// When ignoreEnabled is false, the flag is set only on enabled filters.
        /// </summary>
        void SetRequiresRefresh(bool requiresRefresh, bool ignoreEnabled);

        /// <summary>
        /// Clears cached unique values so each element loads them again.
        /// </summary>
        void ResetUniqueValuesState();

        /// <summary>
        /// Raises ItemsChanged for listeners of the manager lists.
        /// </summary>
        void NotifyItemsChanged();

        /// <summary>
        /// Gets the <see cref="IChangeLogFilterElement"/> at the specified position.
        /// </summary>
        IChangeLogFilterElement FilterAt(int position);

        /// <summary>
        /// Gets the <see cref="IChangeLogFilterElement"/> of the specified filter.
        /// </summary>
        IChangeLogFilterElement FilterAt(FilterType filter);
    }
}
