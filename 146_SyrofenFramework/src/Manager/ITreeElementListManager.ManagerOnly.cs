/*
 * An element list manager that can also return the base elements of its tree.
 */
using Syrofen.Support.Support;
namespace Syrofen.Framework.Manager
{
    public interface ITreeElementListManager : IElementListManager
    {
        ElementListManagerElementCollection BaseElements();
    }
}
