/*
 * How a new pick combines with the current selection: replace it, add to it, remove from it or
 * select within it.
 */
namespace Syrofen.Framework.EditorModel
{
    public enum SelectionType
    {
        CreateNewSelection,
        AddToCurrentSelection,
        RemoveFromCurrentSelection,
        SelectInCurrentSelection
    }
}
