/*
 * Event channel that raises availability changes of domain elements.
 */
namespace Syrofen.Framework.Support
{
    public interface IDomainElementAvailabilityEventChannel : IEventChannel
    {
        event DomainElementAvailabilityChangeHandler ElementAvailabilityChanged;
    }
}
