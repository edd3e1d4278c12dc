/*
 * Declares a table model with arrays of sort and filter contexts and two ApplySortFilter
 * overloads, one taking a domain query element. It also has events named for before and after
 * sorting and filtering, and a default-sort option.
 */
using System;

namespace Syrofen.Framework.Adapting
{
    public interface ISelectableTableEditorModel
    {
        TableEditorSortContext[] SortContext { get; set; }
        TableEditorFilterContext[] FilterContext { get; set; }

        void ApplySortFilter();
        void ApplySortFilter(Syrofen.Framework.Manager.DomainQueryElement queryElement);

        bool IsSelectable(IFieldDefinition fieldDefinition);

        event EventHandler BeforeSortAndFilter;
        event EventHandler AfterSortAndFilter;
        void OnAfterGlobalEdit(IDomainFieldDefinition dfd);

        bool AllowSaveSortAsDefault { get; }
        bool ApplyDefaultSort();

    }
}
