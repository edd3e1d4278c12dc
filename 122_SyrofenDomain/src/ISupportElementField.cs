/*
 * Declares an editable field that exposes its support element type.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain
{
    public interface ISupportElementField : IEditField
    {
        ISupportElementType SupportElementType { get; }
    }
}
