/*
 * Declares the setter for a tree element type's parent ID.
 */
namespace Syrofen.Domain
{
    public interface ITreeElementTypeUpdatable
    {
        void SetParentID( int newParentID );
    }
}
