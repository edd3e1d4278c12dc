/*
 * Event channel that raises changes to domain elements.
 */
namespace Syrofen.Framework.Support
{
    public interface IDomainElementEventChannel : IEventChannel
    {
        event DomainElementsChangeHandler ElementsChanged;
    }
}
