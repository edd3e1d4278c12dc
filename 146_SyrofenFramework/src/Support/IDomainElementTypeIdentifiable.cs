/*
 * Anything that can report the ID of its domain element type.
 */
namespace Syrofen.Framework.Support
{
    public interface IDomainElementTypeIdentifiable
    {
        int DomainElementTypeId { get; }
    }
}
