namespace Syrofen.Framework.ChangeLog.Manager
{
    using System.Data;

    using Syrofen.Framework.ChangeLog.EditorModel;

    /// <summary>
    /// Represents an <see cref="IChangeLogFilterElement"/> which requires unique value support.
    /// </summary>
    public interface IChangeLogUniqueValuesElement : IChangeLogFilterElement
    {
        /// <summary>
        /// Gets or sets the unique values.
        /// </summary>
        DataTable UniqueValues { get; set; }

        /// <summary>
        /// Gets the unique values where clause.
        /// </summary>
        string UniqueValuesWhereClause { get; }

        /// <summary>
        /// Gets the names of the unique values columns.
        /// </summary>
        string[] UniqueValueColumnName { get; }

        /// <summary>
        /// Gets whether or not the element has a dependent filter.
        /// </summary>
        bool HasDependentFilter { get; }

        /// <summary>
        /// Gets the ID field name.
        /// </summary>
        string IDFieldName { get; }

        /// <summary>
        /// Gets a value indicating whether the element needs a unique values update.
        /// </summary>
        bool NeedsUniqueValuesUpdate { get; }

        /// <summary>
        /// Returns a new <see cref="UniqueValuesListViewEditorModel"/> for this element.
        /// </summary>
        UniqueValuesListViewEditorModel NewUniqueValuesListViewEditorModel();
    }
}
