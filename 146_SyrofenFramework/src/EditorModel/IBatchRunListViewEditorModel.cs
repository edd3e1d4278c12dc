using Syrofen.Domain;
using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.EditorModel
{
    /// <summary>
    /// A type of editor model that holds element instances specifically
    /// for use in the adapter pattern within the list view control and
    /// its column configuration dialog.
    /// </summary>
    public interface IBatchRunListViewEditorModel : IListViewEditorModel
    {
        void Refresh();

        void SelectAll();
        void ClearSelection();

        ModelingElementCollection CheckedItems();
    }
}
