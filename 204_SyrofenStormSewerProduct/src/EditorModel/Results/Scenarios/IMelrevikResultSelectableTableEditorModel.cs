/*
 * Contract for a table model that takes element ids through UpdateElementIDs and reports a second
 * collection of selected ids.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.StormSewerProduct.EditorModel.Results.Scenarios
{
    public interface IMelrevikResultSelectableTableEditorModel
    {
        void UpdateElementIDs(HmIDCollection ids);
        HmIDCollection AlternativeSelectedIds();
    }
}
