/*
 * Tree versions of the element contracts: elements expose a settable parent and their children,
 * and managers expose the top-level elements.
 */
namespace Syrofen.Framework.Manager
{
    public interface ITreeElementListManagerElement : IElementListManagerElement
    {
        IElementListManagerElement Parent {get; set;}
        ElementListManagerElementCollection Children();
    }
    public interface ITreeElementListManager : IElementListManager
    {
        ElementListManagerElementCollection BaseElements();
    }
}
