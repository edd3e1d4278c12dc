/*
 * Adds nothing to DomainElementEventChannel; it is a separately typed channel with the same
 * behavior.
 */
namespace Syrofen.Framework.Support
{
    public class ModelingElementEventChannel : DomainElementEventChannel
    {}
}
