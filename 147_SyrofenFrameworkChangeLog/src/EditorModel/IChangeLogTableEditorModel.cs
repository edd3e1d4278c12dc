/*
 * Describes a change log table model's row count, row-to-domain-element ID mapping, selected
 * domain IDs and sort-and-filter step.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;


namespace Syrofen.Framework.ChangeLog.EditorModel
{
    public interface IChangeLogTableEditorModel
    {
        int DomainElementIDAt( int rowID );

        bool UseDomainElementIDAt { get; set; }

        HmIDCollection DomainSelectedIds { get; set; }

        void ApplySortFilter();

        int Count { get; }
    }
}
