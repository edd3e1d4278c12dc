/*
 * A list element in a tree: its parent can be read or reassigned, and its children can be listed.
 */
using Syrofen.Support.Support;
namespace Syrofen.Framework.Manager
{
    public interface ITreeElementListManagerElement : IElementListManagerElement
    {
        IElementListManagerElement Parent { get; set; }
        ElementListManagerElementCollection Children();
    }
}
