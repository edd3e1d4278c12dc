/*
 * SelectionSet is 0 and the default; Folder is 1.
 */
namespace Syrofen.Domain
{
    public enum SelectionSetElementType
    {
        SelectionSet,
        Folder
    }
}
