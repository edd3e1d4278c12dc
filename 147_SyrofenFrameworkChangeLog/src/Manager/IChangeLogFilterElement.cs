namespace Syrofen.Framework.ChangeLog.Manager
{
    using Syrofen.Framework.ChangeLog.EditorModel;
    using Syrofen.Support.Support;

    /// <summary>
    /// Represents and implements a single element of the filter manager's lists.
    /// </summary>
    public interface IChangeLogFilterElement : IEditLabeled
    {
        /// <summary>
        /// Gets the <see cref="FilterType"/>.
        /// </summary>
        FilterType FilterType
        {
            get; 
        }

        /// <summary>
        /// Turning a filter off leaves its where clause in place.
        /// </summary>
        bool Enabled { get; set; }

        string WhereClause { get; set; }
        
        string ColumnName { get; }

        string SortColumn { get; }

        bool RequiresRefresh { get; set; }

        /// <summary>
        /// Sets the refresh flag on filters that depend on this one, so their value lists are
        /// rebuilt when this filter changes.
        /// </summary>
        void ResetDependentRequiresRefresh(bool requiresRefresh);

        ChangeLogFilterEditorModelBase NewChangeLogFilterEditorModel();
    }
}
