/*
 * Declares an element type with a parent ID and its sub-element types.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain
{
    public interface ITreeElementType : IElementType
    {
        int ParentID { get; }
        HmIDCollection SubElementTypes();
    }
}
