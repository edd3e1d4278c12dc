/*
 * A list element that carries a collection of element IDs.
 */
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Support
{
    public interface IElementIdSet : IElementListManagerElement
    {
        HmIDCollection ElementIds { get; }
    }
}
